/*
 * Serializable encounter entry with a scene, a base probability in the range 0–100 and the name of
 * the spawn group that SpawnerV2 uses.
 */
using UnityEngine;

namespace JaldaTro.MaxRaider
{
    [System.Serializable]
    public class RandomEncounterData
    {
        public string title;
        public string sceneName;
        public string sceneLink;
        [Range(0.0f, 100.0f)]
        public float baseProbability = 10.0f;
        public string spawnGroup = "";
    }
}
