// Stand-in for Dungeon Architect: the dungeon component and its config/model bases. Build() and DestroyDungeon() do
// nothing: the generator is not rebuilt.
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

        public void Build() { }

        public void DestroyDungeon() { }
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
