/*
 * Builds a level on Start from one of several authored layouts. It picks a layout index, moves
 * each preset area and object to its recorded transform, gives the Dungeon Architect generator
 * that layout's seed, builds the dungeon and then the nav mesh. It stores the index in
 * DataManager, so the same layout is chosen when the scene is built again. IsDone turns true only
 * after all of this finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DungeonArchitect;
using DungeonArchitect.Builders.Grid;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    public class ProceduralLevelController : SerializedMonoBehaviour
    {
        public bool generateRandomSeed = true;
        public bool searchForNavMeshSurfaces;
        public List<ProceduralLevelData> proceduralData = new List<ProceduralLevelData>();
        public NavMeshSurface floorNavMesh;

        public Dungeon levelGenerator;
        public GridDungeonConfig generatorConfig;
        public int levelSeed;

        bool isDone;

        /// <summary>
        /// levelSeed is an index into proceduralData, not a generator seed. A saved layout takes
        /// priority over a random one, and with generateRandomSeed off and nothing saved, the
        /// inspector value is used. Random.Range with ints excludes the maximum, so 3 entries give
        /// 0, 1 or 2; proceduralData needs at least one entry.
        /// </summary>
        public void BuildLevel ()
        {
            if (DataManager.instance != null)
            {
                if (DataManager.instance.currentSceneData.proceduralMapBuild == true )
                    levelSeed = DataManager.instance.currentSceneData.proceduralMapSeed;
                else if (generateRandomSeed)                            
                    levelSeed = Random.Range(0, proceduralData.Count);
            }
            else if (generateRandomSeed)
                levelSeed = Random.Range(0, proceduralData.Count);

            for (int i = 0; i < proceduralData[levelSeed].areas.Count; i++)
            {                
                ProceduralLevelArea area = proceduralData[levelSeed].areas[i];

                // Areas are placed before generation. Each areaGameObject needs a PlatformVolume
                // child, which gets the recorded scale.
                area.areaGameObject.transform.position = area.position;

                PlatformVolume areaDimmensions = area.areaGameObject.GetComponentInChildren<PlatformVolume>();
                areaDimmensions.transform.localScale = area.scale;

                for (int j = 0; j < area.areaObjects.Count; j++)
                {
                    area.areaObjects[j].obj.transform.position = area.areaObjects[j].position;
                    area.areaObjects[j].obj.transform.rotation = area.areaObjects[j].rotation;
                    area.areaObjects[j].obj.transform.localScale = area.areaObjects[j].scale;
                }      
            }

            // The generator seed comes from the chosen entry's seed field, so one index always
            // gives the same dungeon.
            generatorConfig.Seed = (uint)proceduralData[levelSeed].seed;
            levelGenerator.Build();

            // The nav mesh is baked after Build so it covers the generated geometry.
            BuildNavMesh();

            if (DataManager.instance != null)
            {
                DataManager.instance.currentSceneData.proceduralMapBuild = true;
                DataManager.instance.currentSceneData.proceduralMapSeed = levelSeed;
            }

            isDone = true;
        }

        void Start ()
        {
            BuildLevel();
        }

        public bool IsDone ()
        {
            return isDone;
        }

        /// <summary>
        /// With searchForNavMeshSurfaces, every active NavMeshSurface in the scene is rebuilt.
        /// Otherwise only floorNavMesh is rebuilt, if it is assigned.
        /// </summary>
        void BuildNavMesh ()
        {
            if (searchForNavMeshSurfaces)
            {

                NavMeshSurface[] navMeshes = FindObjectsOfType(typeof(NavMeshSurface)) as NavMeshSurface[];               
                foreach (NavMeshSurface navMesh in navMeshes)
                {
                    navMesh.BuildNavMesh();
                }
            }
            else
            {
                if (floorNavMesh != null)
                    floorNavMesh.BuildNavMesh();
            }
            
        }        
    }    
}
