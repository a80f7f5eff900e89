/*
 * Holds the definition of a global-map tile as a ScriptableObject asset: its prefab, whether it
 * blocks movement or marks a location, the scene-change data and the encounters it can roll.
 * GMapTileData pairs one tile type with a grid cell and, once spawned, with its world tile object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro.MaxRaider
{
    [CreateAssetMenu(fileName = "GMapTile", menuName = "JaldaTro/MaxRaider/Global Map Tile", order = 1)]
    public class GMapTile : ScriptableObject
    {
        public string title;
        public GameObject prefab;
        public bool obstacle;
        public bool isLocation;
        public SceneChangeData sceneChangeData;
        public string locationName;
        public bool randomLocation;
        public List<RandomEncounterData> randomEncounters = new List<RandomEncounterData>();
    }

    public class GMapTileData
    {
        public GMapTile tileType;
        public int x;
        public int z;
        /// <summary>
        /// The spawned flag and worldTile are never set by this constructor; they start false and
        /// null.
        /// </summary>
        public bool spawned;
        public GMapWorldTile worldTile;

        public GMapTileData(int x, int z, GMapTile tileType)
        {
            this.x = x;
            this.z = z;
            this.tileType = tileType;
        }
    }
}
