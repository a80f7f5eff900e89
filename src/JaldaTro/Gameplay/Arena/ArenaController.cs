/*
 * Runs scripted arena rounds from an ArenaData asset. Each round executes its configured actions,
 * which may call the static SpawnCharacter to add enemies, and Update ends a KillAllEnemies round
 * once every spawned character is dead. The round counter is 1-based and indexes arenaData.rounds
 * at round - 1. The betweenRounds, spawning and done flags each pause the per-frame check: during
 * the wait after a round, while a spawn chain is still running, and after the last round. After
 * round numberOfRounds ends, the controller stops and raises VictoryEvent if victoryEventOnEnd is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro.Gameplay.Arena
{
    public class ArenaController : MonoBehaviour
    {
        public static ArenaController instance;
        public ArenaData arenaData;
        public int round
        {
            get
            {
                return _round;
            }
        }
        private int _round;
        public int numberOfRounds = 20;
        public Transform pointOfInterest;
        public float timeBetweenRounds = 2f;
        public bool victoryEventOnEnd = true;
        [Space]
        public List<ArenaSpawnArea> spawnAreas;
        /// <summary>
        /// Random order of spawnAreas indexes, rebuilt every round. SpawnCharacter's spawner
        /// argument is a position in this list, so the same spawner number lands in a different
        /// area from round to round.
        /// </summary>
        public List<int> spawnAreasScrambled;
        public List<CharacterController> spawnedCharacters = new List<CharacterController>();
        // State
        private bool betweenRounds = false;
        private bool spawning = false;
        private bool done = false;

        #region Basic
        private void Awake()
        {
            // Singleton
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                // Destroy(this) removes only this component from the duplicate, so the first
                // registered controller stays as instance.
                Destroy(this);
            }
        }

        private void Start()
        {
            _round = 1;
            var roundData = arenaData.rounds[round - 1];
            StartArenaRound(roundData);
        }

        private void Update()
        {
            if (done)
            {
                return;
            }
            if (betweenRounds)
            {
                return;
            }
            if (spawning)
            {
                return;
            }

            // Only KillAllEnemies rounds are ended from here; Timer and Trigger rounds have no end
            // condition in this method.
            switch (arenaData.rounds[round - 1].roundRule)
            {
                case (ArenaRoundType.KillAllEnemies):
                    if (CheckIfEnemiesAreDead())
                    {
                        EndArenaRound();
                    }
                    break;

                case (ArenaRoundType.Timer):
                    break;

                case (ArenaRoundType.Trigger):
                    break;
            }
        }
        #endregion
        #region Rounds
        private void StartArenaRound(ArenaRoundData roundData)
        {
            ScrambleSpawnPoints();
            foreach (IArenaAction action in roundData.arenaActions)
            {
                action.Execute();
            }
        }

        private void EndArenaRound()
        {
            _round++;

            // Example with numberOfRounds 20: ending round 20 makes round 21, which fails this
            // test and finishes the arena.
            if (round <= numberOfRounds)
            {
                // Keeps Update idle during the timeBetweenRounds wait, so the emptied enemy list
                // is not read as another finished round.
                betweenRounds = true;
                StartCoroutine(Timer.Start(timeBetweenRounds, false, () =>
                {
                    instance.betweenRounds = false;
                    var roundData = instance.arenaData.rounds[round - 1];
                    StartArenaRound(roundData);
                }));
            }
            else
            {
                Debug.Log("Mission Acomplished!");
                done = true;
                if (victoryEventOnEnd)
                {
                    GenericEvents.Trigger("VictoryEvent");
                }
            }
        }
        #endregion
        #region Characters
        /// <summary>
        /// Spawns quantity characters one at a time, 0.2 seconds apart, by rescheduling itself;
        /// spawning stays true until the last one is made or skipped.
        /// </summary>
        public static void SpawnCharacter(CharacterData characterData, CharacterRandom characterRandom, int spawner, int quantity)
        {
            if (instance == null)
            {
                return;
            }

            // Set before the first delay, so Update does not see the still-empty spawnedCharacters
            // list as all dead and end the round early.
            instance.spawning = true;
            instance.StartCoroutine(Timer.Start(0.2f, false, () =>
            {
                // spawner must be below spawnAreasScrambled.Count, which equals spawnAreas.Count
                // after ScrambleSpawnPoints.
                int areaIndex = instance.spawnAreasScrambled[spawner];
                Transform spawnPoint = instance.spawnAreas[areaIndex].GetSpawnPoint();
                if (characterData == null)
                {
                    characterData = characterRandom.Generate();
                }
                CharacterController character = CharacterGenerator.Create(characterData, spawnPoint.position, spawnPoint.rotation);
                // Create returns null for data whose body model is missing; that unit is skipped.
                if (character != null)
                {
                    instance.spawnedCharacters.Add(character);

                    character.GetComponent<NodeCanvas.Framework.Blackboard>().SetVariableValue("targetPosition", instance.pointOfInterest.position);
                }

                quantity--;
                if (quantity > 0)
                {
                    // Only modify characterData if it's a unique character, otherwise it continues to create a randomize unit
                    if (characterRandom != null)
                    {
                        characterData = null;
                    }
                    // Each call waits another 0.2 seconds, so quantity 3 spawns at about 0.2, 0.4
                    // and 0.6 seconds, and only the third call clears spawning.
                    SpawnCharacter(characterData, characterRandom, spawner, quantity);
                }
                else
                {
                    instance.spawning = false;
                }
            }));
        }

        private bool CheckIfEnemiesAreDead()
        {
            for (int i = 0; i < spawnedCharacters.Count; i++)
            {
                if (!spawnedCharacters[i].IsDead())
                {
                    return false;
                }
            }
            // An empty list also returns true. Replacing the list after a full wipe means the next
            // round counts only its own spawns.
            spawnedCharacters = new List<CharacterController>();
            return true;
        }
        #endregion
        #region Spawn Points
        /// <summary>
        /// Builds a random permutation of 0 to spawnAreas.Count - 1 by drawing without replacement;
        /// for three areas it might give [2, 0, 1].
        /// </summary>
        private void ScrambleSpawnPoints()
        {
            spawnAreasScrambled = new List<int>();
            List<int> availableSpawners = new List<int>();
            for (int i = 0; i < spawnAreas.Count; i++)
            {
                availableSpawners.Add(i);
            }

            while (availableSpawners.Count > 0)
            {
                int pick = availableSpawners[UnityEngine.Random.Range(0, availableSpawners.Count)];
                availableSpawners.Remove(pick);
                spawnAreasScrambled.Add(pick);
            }
        }
        #endregion
    }
}
