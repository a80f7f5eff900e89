using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro.MaxRaider
{
    /// <summary>
    /// One entry of a spawn group: a single entity at spawnPoint, or quantity entities at distinct
    /// points of spawnPointList; made from characterData, else characterRandom, else prefab.
    /// </summary>
    [System.Serializable]
    public class SpawnEntity
    {
        public bool single;
        public Transform spawnPoint;
        public int quantity = 1;
        public List<Transform> spawnPointList = new List<Transform>();
        public CharacterData characterData;
        public CharacterRandom characterRandom;
        public GameObject prefab;
    }
}
