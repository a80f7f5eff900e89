using UnityEngine;

namespace JaldaTro.MaxRaider
{
    /// <summary>
    /// The player on the global map; currentEncounter is the encounter the next level spawns.
    /// </summary>
    public class GMapPlayerController : MonoBehaviour
    {
        public static RandomEncounterData currentEncounter;
    }
}
