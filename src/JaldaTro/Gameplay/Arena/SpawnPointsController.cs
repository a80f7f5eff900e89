/*
 * At Start, adds its spawn area to the assigned ArenaControllerV2's spawnAreas only when the
 * controller, the area and a non-empty point list are all present. Any missing piece is logged and
 * the area is skipped. Areas are appended, so they join any already set in the inspector.
 */
using UnityEngine;

namespace JaldaTro.Gameplay.Arena
{
    public class SpawnPointsController : MonoBehaviour
    {
        public ArenaControllerV2 arenaController;
        public ArenaSpawnArea spawnArea;

        private void Start()
        {
            if (arenaController == null)
            {
                Debug.LogError("Missing arenaController reference in SpawnPointController", this.gameObject);
                return;
            }
            if (spawnArea == null)
            {
                Debug.Log("Missing ArenaSpawnArea data in SpawnPointController", this.gameObject);
                return;
            }
            if(spawnArea.spawnPoints == null)
            {
                Debug.Log("Missing spawnPoints data in ArenaSpawnArea field in SpawnPointController", this.gameObject);
                return;
            }
            if(spawnArea.spawnPoints.Count == 0) {
                Debug.Log("Empty spawnPoints in ArenaSpawnArea field in SpawnPointController", this.gameObject);
                return;
            }
            arenaController.spawnAreas.Add(spawnArea);
        }

    }
}
