// Stand-in for Dungeon Architect: the dungeon component and its config/model bases. Build() records the seed and
// themes it was asked to build with and marks the layout built; the generator itself is not rebuilt.
using System.Collections.Generic;
using UnityEngine;
using DungeonArchitect.Graphs;

namespace DungeonArchitect
{
    public struct IntVector
    {
    }

    public class DungeonConfig : MonoBehaviour
    {
        public uint Seed = 0;
    }

    public class DungeonModel : MonoBehaviour
    {
    }

    public class Dungeon : MonoBehaviour
    {
        public List<Graph> dungeonThemes = new List<Graph>();

        // Host side: what the last Build() used.
        public uint BuiltSeed;
        public List<Graph> BuiltThemes = new List<Graph>();

        public bool IsLayoutBuilt { get; private set; }

        public DungeonConfig Config
        {
            get { return GetComponent<DungeonConfig>(); }
        }

        public void Build()
        {
            BuiltSeed = Config.Seed;
            BuiltThemes = new List<Graph>(dungeonThemes);
            IsLayoutBuilt = true;
        }

        public void DestroyDungeon()
        {
            IsLayoutBuilt = false;
        }
    }
}

namespace DungeonArchitect.Graphs
{
    // A theme asset.
    public class Graph : ScriptableObject
    {
    }
}

namespace DungeonArchitect.Builders.Grid
{
    public class GridDungeonConfig : DungeonConfig
    {
    }

    // A box volume whose transform scale gives the platform's size.
    public class PlatformVolume : MonoBehaviour
    {
    }
}
