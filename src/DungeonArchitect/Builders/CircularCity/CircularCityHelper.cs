/*
 * Declares serializable settings for landscaping a circular city. A texture layer has diffuse and
 * normal maps, a metallic value, a curve, and a tiling size and offset. A foliage entry pairs a
 * grass index with a density. A foliage theme groups those entries under its own curve, density
 * and texture type, which defaults to Park.
 */
using UnityEngine;
using DungeonArchitect;
using DungeonArchitect.Frameworks.CircularCity;
using DungeonArchitect.RoadNetworks;
using DungeonArchitect.Landscaping;

namespace DungeonArchitect.Builders.CircularCity
{
    [System.Serializable]
    public class CircularCityLandscapeTexture
    {
        public CircularCityLandscapeTextureType textureType;
        public Texture2D diffuse;
        public Texture2D normal;
        public float metallic;
        public AnimationCurve curve;
        public Vector2 size = new Vector2(15, 15);
        public Vector2 offset = Vector2.zero;
    }

    [System.Serializable]
    public class CircularCityFoliageEntry
    {
        public int grassIndex;
        public float density;
    }

    [System.Serializable]
    public class CircularCityFoliageTheme
    {
        public CircularCityFoliageEntry[] foliageEntries;
        public AnimationCurve curve;
        public float density;
        public CircularCityLandscapeTextureType textureType = CircularCityLandscapeTextureType.Park;
    }
}
