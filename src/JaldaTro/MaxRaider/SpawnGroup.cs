/*
 * Named, serializable list of spawn entities. SpawnerV2 spawns every entity in each group whose
 * name matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro.MaxRaider
{
    [System.Serializable]
    public class SpawnGroup
    {
        public string name;
        public List<SpawnEntity> spawnEntities = new List<SpawnEntity>();
    }
}
