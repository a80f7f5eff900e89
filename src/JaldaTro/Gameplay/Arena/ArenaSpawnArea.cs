/*
 * Deals out its spawn points without repeats. GetSpawnPoint removes a random point from a working
 * copy of spawnPoints until Reset refills that copy, and ArenaControllerV2 resets each area at
 * round start.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro.Gameplay.Arena
{
    /// Agrupación de puntos donde los enemigos pueden aparecer
    [System.Serializable]
    public class ArenaSpawnArea
    {
        public List<Transform> spawnPoints = new List<Transform>();
        private List<Transform> spawnPointsAvailable;
        public Transform GetSpawnPoint(){
            // Filled on first use, so a fresh area works without an explicit Reset.
            if(spawnPointsAvailable == null){
                Reset();
            }
      
            int randomIndex = Random.Range(0, spawnPointsAvailable.Count);
            Transform point = spawnPointsAvailable[randomIndex];
            spawnPointsAvailable.RemoveAt(randomIndex);

            return point;
        }
        public void Reset(){
            spawnPointsAvailable = new List<Transform>();
            foreach (Transform point in spawnPoints)
            {
                spawnPointsAvailable.Add(point);
            }
        }
    }
}
