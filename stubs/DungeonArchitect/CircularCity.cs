// Stand-in for Dungeon Architect: the types and namespaces that the copies under src/DungeonArchitect use but do not declare.
namespace DungeonArchitect.RoadNetworks
{
    [System.Serializable]
    public class RoadGraph
    {
    }
}

namespace DungeonArchitect.Builders.CircularCity
{
    public enum CircularCityCellType
    {
        Road
    }
}

namespace DungeonArchitect.Landscaping
{
    public enum CircularCityLandscapeTextureType
    {
        Fill = 0,
        Park = 2
    }
}

namespace DungeonArchitect.Frameworks.CircularCity
{
    // Declares the namespace that CircularCityHelper.cs imports; nothing else lives here.
    public static class NamespaceMarker
    {
    }
}
