/*
 * Defines the data a circular city build works with. Each cell records a grid position, a cell
 * type, a rotation, a block size and an optional marker name. The model keeps its config and two
 * road graphs.
 */
using UnityEngine;
using DungeonArchitect;
using DungeonArchitect.RoadNetworks;

namespace DungeonArchitect.Builders.CircularCity
{
    public class CircularCityCell
    {
        public IntVector Position;
        public CircularCityCellType CellType;
        public Quaternion Rotation;
        public Vector3 BlockSize = new Vector3(1, 0, 1);
        public string MarkerNameOverride;
    }

    public class CircularCityDungeonModel : DungeonModel
    {
        [HideInInspector]
        public CircularCityDungeonConfig Config;

        public RoadGraph roadGraph;
        public RoadGraph layoutGraph;
    }
}
