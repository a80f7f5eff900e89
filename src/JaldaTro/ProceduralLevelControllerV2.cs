/*
 * Builds one of several authored dungeon levels. Each ProceduralLevel bundles a Dungeon Architect
 * theme graph, a generator seed, a spawn transform, marker area objects and a post-process
 * profile. Start restores the saved level index from DataManager, or picks a random level while
 * avoiding the last theme stored in Statistics. BuildLevel then tears down the old dungeon,
 * enables only the chosen level's areas, moves the spawn point, sets the seed and theme, builds,
 * bakes the nav mesh, swaps the post-process profile and records the index. BuildRandomLevel
 * forces a random pick for a one-off rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using DungeonArchitect;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;
using DungeonArchitect.Builders.Grid;
using DungeonArchitect.Graphs;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    public class ProceduralLevelControllerV2 : SerializedMonoBehaviour
    {
        [Tooltip("Generate random seed")]
        public bool generateRandomSeed = true;
        /// <summary>
        /// Index into levels that BuildLevel uses as it stands; GetSeed replaces it only when
        /// generateRandomSeed is true.
        /// </summary>
        public int currentLevel;
        [Space]
        public List<ProceduralLevel> levels = new List<ProceduralLevel>();
        public Transform playerSpawnPoint;
        public NavMeshSurface navMeshSurface;

        public Dungeon levelGenerator;
        public GridDungeonConfig generatorConfig;
        public PostProcessVolume postProcessVolume;

        bool isDone;

        /// <summary>
        /// Only chooses a level and records its theme; it does not build anything.
        /// </summary>
        public void RandomSeed ()
        {
            GetSeed();
        }

        public bool IsDone ()
        {
            return isDone;
        }

        //GetSeed is used for picking a seed OR shuffling it if the last theme is the same
        int GetSeed ()
        {
            // If the LastTheme entry is missing, lastTheme is null. The reroll test then never
            // matches and no theme is saved.
            string lastTheme = Statistics.GetData("LastTheme")?.GetText();
            if (generateRandomSeed)
            {
                // The int overload excludes the maximum, so the result is 0 to levels.Count - 1.
                currentLevel = UnityEngine.Random.Range(0, levels.Count);
            }
            
            // Picks again while the theme matches the last one played; needs at least two levels
            // and one of them with another theme.
            if (generateRandomSeed && levels.Count > 1 && lastTheme != "" && lastTheme == levels[currentLevel].theme.name && levels.Exists(level => level.theme.name != lastTheme))
            {
                // Each recursive call rolls again. For example, with themes A, A, B and a last
                // theme of A, each roll has a 1 in 3 chance of ending. Only random picks are
                // rerolled, so a saved or fixed currentLevel keeps a repeated theme.
                return GetSeed ();
            }
            else
            {
                // Records the chosen theme so the next pick can avoid it.
                Statistics.GetData("LastTheme")?.SetText(levels[currentLevel].theme.name);
                return currentLevel;
            }
        }

        public void DestroyLevel ()
        {
            levelGenerator.DestroyDungeon();
        }

        /// <summary>
        /// Builds from currentLevel, so GetSeed has to run first if a new pick is wanted. The old
        /// dungeon is destroyed first so builds do not stack. All areas of every level are turned
        /// off before the chosen level's areas are turned on.
        /// </summary>
        public void BuildLevel ()
        {
            levelGenerator.DestroyDungeon();
            ResetLevelMarkers();

            for (int i = 0; i < levels[currentLevel].areas.Count; i++)
            {
                levels[currentLevel].areas[i].SetActive(true);
            }

            playerSpawnPoint.position = levels[currentLevel].playerStartPosition.position;

            generatorConfig.Seed = (uint)levels[currentLevel].seed;
            // Only the first theme slot is replaced, so levelGenerator.dungeonThemes needs at
            // least one entry.
            levelGenerator.dungeonThemes[0] = levels[currentLevel].theme;
            levelGenerator.Build();
            // Baked after Build so the surface covers the new geometry.
            navMeshSurface.BuildNavMesh();

            postProcessVolume.profile = levels[currentLevel].postProcessProfile;

            //Add to data for save state
            if (DataManager.instance != null)
            {
                DataManager.instance.currentSceneData.proceduralMapBuild = true;
                DataManager.instance.currentSceneData.proceduralMapSeed = currentLevel;
            }
            

            isDone = true;
        }

        /// <summary>
        /// Forces a random pick even after Start has switched randomness off for a saved map, then
        /// restores the flag.
        /// </summary>
        public void BuildRandomLevel ()
        {
            bool savedGenerateRandomSeed = generateRandomSeed;
            generateRandomSeed = true;
            GetSeed();
            BuildLevel();
            generateRandomSeed = savedGenerateRandomSeed;
        }

        /// <summary>
        /// When a saved map exists, its index is used and random picking stays off for this
        /// component. GetSeed then keeps the index and only records its theme.
        /// </summary>
        void Start ()
        {
            //Add to data for save state
            if (DataManager.instance != null)
            {
                if (DataManager.instance.currentSceneData.proceduralMapBuild)
                {                    
                    currentLevel = DataManager.instance.currentSceneData.proceduralMapSeed;
                    generateRandomSeed = false;                    
                }
            }

            GetSeed();
            BuildLevel();
        }

        void ResetLevelMarkers ()
        {
            for (int i = 0; i < levels.Count; i++)
            {
                for (int j = 0; j < levels[i].areas.Count; j++)
                {
                    levels[i].areas[j].SetActive(false);
                }
            }
        }
    }

    
    /// <summary>
    /// Inspector data for one selectable level; areas lists the marker objects that are active only
    /// while this level is built.
    /// </summary>
    [System.Serializable]
    public class ProceduralLevel 
    {
        public string description = "Level";
        public Graph theme;
        public int seed;
        public Transform playerStartPosition;
        [Space]
        public List<GameObject> areas = new List<GameObject>();
        public PostProcessProfile postProcessProfile;
    }       
}
