/*
 * Creates up to quantity copies of an enemy prefab at random spawn points during Awake and keeps
 * them inactive. Start then activates them all. Each spawn point that is picked is removed from
 * the list, so no point is used twice. Once the list is empty, the remaining loop passes do
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Random=UnityEngine.Random;

namespace JaldaTro.MaxRaider
{
    public class EnemySpawner : MonoBehaviour
    {
        public GameObject enemyPrefab;
        public List<Transform> spawnPoints = new List<Transform>();
        public int quantity = 10;

        List<GameObject> spawnedEnemies = new List<GameObject>();
        // Use this for initialization
        void Awake()
        {
            Spawn();
        }

        void Start()
        {
            for (int i = 0; i < spawnedEnemies.Count; i++)
            {
                spawnedEnemies[i].SetActive(true);
            }
        }

        void Spawn()
        {
            for (int i = 0; i < quantity; i++)
            {
                if (spawnPoints.Count > 0)
                {
                    int index = Random.Range(0, spawnPoints.Count);
                    GameObject newEnemy = Instantiate(enemyPrefab, spawnPoints[index].position, spawnPoints[index].rotation);
                    newEnemy.SetActive(false);
                    spawnedEnemies.Add(newEnemy);
                    // Removing the point caps the spawn count at the number of points. For
                    // example, quantity 10 with 4 points gives 4 enemies and an empty list.
                    spawnPoints.RemoveAt(index);
                }
            }
        }
    }
}
