/*
 * Holds public settings with default values for a circular city builder, extending DungeonConfig:
 * ring and ray counts, a start and end radius, two road strengths, two road removal probabilities,
 * a side lane angle offset and two spacing sizes. Nothing here reads or checks them.
 */
using UnityEngine;
using DungeonArchitect;

namespace DungeonArchitect.Builders.CircularCity
{
    public class CircularCityDungeonConfig : DungeonConfig
    {
        public MeshFilter roadMesh;
        public int numRings = 5;
        public int numRays = 7;
        public float startRadius = 50;
        public int endRadius = 200;

        public float mainRoadStrength = 4;

        public float sideRoadStrength = 2;

        public float mainRoadRemovalProbability = 0.1f;

        public float sideRoadRemovalProbability = 0.2f;

        public float randomSideLaneOffsetAngle = 3;

        public float interNodeDistance = 6;

        public float buildingSize = 4;
    }
}
