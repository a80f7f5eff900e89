/*
 * Spawns the entities of one named spawn group. This happens in Start when spawnOnStart is set. If
 * nothing has spawned yet, Update tries on every frame while the global map has a current
 * encounter, using that encounter's spawn group. With useId set, spawning is skipped whenever
 * CharacterManager already reports this spawnerId as registered; without useId it always spawns,
 * but still registers the id. Each entity goes either to its single spawn point or to random
 * points drawn without replacement, and appears as a generated character or a prefab instance.
 */
using System.Collections.Generic;
using JaldaTro.Events;
using JaldaTro.Utilities;
using UnityEngine;

namespace JaldaTro.MaxRaider
{
    public class SpawnerV2 : MonoBehaviour
    {
        public bool useId;
        public string spawnerId;
        public bool spawnOnStart;
        public string spawnGroupName;
        public List<SpawnGroup> spawnGroupsList = new List<SpawnGroup>();
        /// <summary>
        /// Set after the first spawn so that Update stops checking. If the registration check
        /// fails, it stays false and Update keeps checking on every frame.
        /// </summary>
        bool spawned;

        /// <summary>
        /// Gives the spawner a new 12-character random id. That id is what the registration check
        /// looks up when useId is set.
        /// </summary>
        public void RandomizeId()
        {
            spawnerId = Tools.RandomString(12);
        }
        
        void Start()
        {
            if (spawnOnStart)
            {
                // Spawning goes ahead when the id is not yet registered or when useId is off.
                if (!CharacterManager.spawnerIsRegistered(spawnerId) || !useId)
                {
                    Spawn(spawnGroupName);
                    spawned = true;
                    CharacterManager.RegisterSpawner(spawnerId);
                }
            }
        }

        void Update()
        {
            if (!spawned)
            {
                if (GMapPlayerController.currentEncounter != null)
                {
                    if (!CharacterManager.spawnerIsRegistered(spawnerId) || !useId)
                    {
                        RandomEncounterData encounter = GMapPlayerController.currentEncounter;
                        // Replaces the configured group name with the encounter's, so the group to
                        // spawn is decided by the encounter.
                        spawnGroupName = encounter.spawnGroup;
                        Spawn(spawnGroupName);
                        spawned = true;
                        CharacterManager.RegisterSpawner(spawnerId);
                    }
                }
            }
        }

        /// <summary>
        /// Every group with a matching name is spawned, so duplicate names spawn more than once. A
        /// name that matches no group spawns nothing.
        /// </summary>
        void Spawn(string title)
        {
            for (int i = 0; i < spawnGroupsList.Count; i++)
            {
                SpawnGroup spawnGroup = spawnGroupsList[i];
                if (spawnGroup.name == title)
                {
                    for (int e = 0; e < spawnGroup.spawnEntities.Count; e++)
                    {
                        SpawnEntities(spawnGroup.spawnEntities[e]);
                    }
                }
            }
        }

        /// <summary>
        /// A single entity spawns once at spawnPoint and ignores quantity. Otherwise each of up to
        /// quantity spawns takes a random point out of spawnPointList. For example, quantity 5 with
        /// 3 points spawns 3 and leaves the list empty for any later call.
        /// </summary>
        void SpawnEntities(SpawnEntity spawnEntity)
        {
            if (spawnEntity.single)
            {
                Vector3 position = spawnEntity.spawnPoint.position;
                Quaternion rotation = spawnEntity.spawnPoint.rotation;
                SpawnEntity(spawnEntity, position, rotation);
            }
            else
            {
                for (int i = 0; i < spawnEntity.quantity; i++)
                {
                    if (spawnEntity.spawnPointList.Count > 0)
                    {
                        int index = Random.Range(0, spawnEntity.spawnPointList.Count);
                        Vector3 position = spawnEntity.spawnPointList[index].position;
                        Quaternion rotation = spawnEntity.spawnPointList[index].rotation;
                        spawnEntity.spawnPointList.RemoveAt(index);
                        SpawnEntity(spawnEntity, position, rotation);
                    }
                }
            }
        }

        /// <summary>
        /// The first source that is not null is used: fixed character data, then a random character
        /// generator, then a prefab. An entity with none of these spawns nothing.
        /// </summary>
        void SpawnEntity(SpawnEntity spawnEntity, Vector3 position, Quaternion rotation)
        {
            if (spawnEntity.characterData != null)
            {
                CharacterGenerator.Create(spawnEntity.characterData, position, rotation);
            }
            else if (spawnEntity.characterRandom != null)
            {
                CharacterGenerator.Create(spawnEntity.characterRandom.Generate(), position, rotation);
            }
            else if (spawnEntity.prefab != null)
            {
                Instantiate(spawnEntity.prefab, position, rotation);
            }
        }
    }
}
