/*
 * Runs a procedurally generated wave arena. Each round turns its number into a point budget
 * through difficultyCurve, fills spawnList with random enemies whose scores fit that budget, and
 * spawns them one every 0.2 seconds. The waiting flag keeps Update from checking for a wipe until
 * the last unit is placed. When every spawned character is dead the round ends, and after every
 * roundsPerBreak rounds an intermission restocks a store character and reopens a door, with
 * TriggerArenaRound starting the next wave. VictoryEvent is raised after round numberOfRounds
 * ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro.Gameplay.Arena
{
    public class ArenaControllerV2 : MonoBehaviour
    {
        // Instance
        public static ArenaControllerV2 instance;
        // State
        private int _round;
        public int round
        
        {
            get
            {
                return _round;
            }
        }
        public bool onStart = true;
        public int numberOfRounds = 20;
        public int difficultyPointsMin = 100;
        public int difficultyPointsMax = 1000;
        public int difficultyPoints;
        public AnimationCurve difficultyCurve;
        public Transform pointOfInterest;

        [Space]
        public List<ArenaSpawnArea> spawnAreas;
        [Space]
        public List<ArenaEnemyData> enemyData;
        [Space]
        public List<CharacterRandom> spawnList; // Characters to be spawned
        /// <summary>
        /// Rebuilt in SetSpawnList and shrunk as units stop fitting the remaining budget.
        /// </summary>
        private List<ArenaEnemyData> availableUnits; // Variance of enemies to pick from

        [Space]
        public List<ArenaStoreConfig> storeConfigurations = new List<ArenaStoreConfig>(); 

        public GameObject triggerArenaRound;
        public SFXClip startRoundSFX;
        public SFXClip endRoundSFX;


        [Space]
        public List<CharacterController> spawnedCharacters = new List<CharacterController>();
        public float waitBeforeStart = 2f;
        public float timeBetweenRounds = 3f;
        public float titleTime = 3.5f;
        public string titlePrefix = "WAVE";
        public string storeCharacterName = "Character Unique Name";
        public string doorName = "Door 001";
        public int roundsPerBreak = 4;
        // State
        private bool waiting = false;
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
                Destroy(this);
            }
        }

        private void Start()
        {
            // Adds to _round instead of setting it, so a value already given through SetRound is
            // advanced by one.
            _round += 1;
            waiting = true;

            if(onStart){
                StartArena();
            }

            if(triggerArenaRound != null && onStart){ // If ArenaStart is not called on start, we need to evoque it later via script            
                triggerArenaRound.SetActive(false);
            }
            // Stocks the store for the opening round; with round 1 the config index is 1 /
            // roundsPerBreak, which is 0 for any roundsPerBreak above 1.
            instance.StartCoroutine(Timer.Start(0.5f, false, SetStoreItems));
        }

        private void Update()
        {
            if (waiting)
            {
                return;
            }
           
            // An empty spawnedCharacters list also counts as dead, so waiting must stay true until
            // SpawnCharacters has placed every unit.
            if (CheckIfEnemiesAreDead())
            {
                EndArenaRound();
            }
        }

        #endregion
        #region Difficulty
        /// <summary>
        /// Worked example: numberOfRounds 20 and round 5 give 100 / 20 * 5 = 25, then 0.25. If the
        /// curve returns 0.5 there, points are ceil(900 * 0.5 + 100) = 550 with the default min 100
        /// and max 1000.
        /// </summary>
        private void SetDifficulty()
        {
            // current round / total rounds = percentage
            float difficultyPercentage = 100f / numberOfRounds * round;
            // actual percentage
            difficultyPercentage /= 100f;
            // Evaluate it into de difficulty curve
            float difficultyOutput = difficultyCurve.Evaluate(difficultyPercentage);
            int difficultyRange = difficultyPointsMax - difficultyPointsMin;
            // Setting difficulty points, curve multipied by the max minus min points allowed, all of this adjusted to al difficulty minimum score
            difficultyPoints = Mathf.CeilToInt(difficultyRange * difficultyOutput + difficultyPointsMin);
        }

        private void SetSpawnList()
        {
            // First we get all units the odds permit us to use, we wouldn't want a 50-80 score unit appearing on round 1    
            availableUnits = new List<ArenaEnemyData>();
            for (int i = 0; i < enemyData.Count; i++)
            {
                // Keeps units costing at most a third of the budget and at least a sixth of it.
                // With 550 points that is up to 550 / 3 = 183 (integer division) and down to 92,
                // since 92 * 6 = 552 reaches 550 and 91 * 6 = 546 does not.
                if (enemyData[i].score <= difficultyPoints/3 && enemyData[i].score*6 >= difficultyPoints)
                {
                    availableUnits.Add(enemyData[i]);
                }
            }

            // Here we prepare the spawnList randomizing during difficultyPoints is above 0
            // and there's  avaialble units
            spawnList = new List<CharacterRandom>();
            int remainingPoints = difficultyPoints;
            // Units may repeat. A pick that no longer fits is dropped from availableUnits, so the
            // loop ends once the budget is spent or nothing fits. Example: 550 points with only a
            // 150 unit adds it three times (100 left), then the fourth pick removes it.
            while (availableUnits.Count > 0 && remainingPoints > 0)
            {

                ArenaEnemyData selectedUnit = null;
                selectedUnit = availableUnits[UnityEngine.Random.Range(0, availableUnits.Count)];
                if (selectedUnit.score <= remainingPoints)
                {
                    spawnList.Add(selectedUnit.template);
                    remainingPoints -= selectedUnit.score;
                }
                else
                {
                    
                    availableUnits.Remove(selectedUnit);
                } 
            }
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
            spawnedCharacters = new List<CharacterController>();
            return true;
        }
        #endregion
        #region Rounds
        public void StartArena()
        {
            DoorController.Trigger(doorName, DoorState.Locked);
            StartCoroutine(Timer.Start(waitBeforeStart, false, StartArenaRound));
        }

        /// <summary>
        /// Order matters: spawn areas are refilled before spawning, difficultyPoints must be set
        /// before SetSpawnList reads it, and SpawnCharacters consumes the list just built. The door
        /// is locked again here because a round that follows a regular round comes straight from
        /// EndArenaRound without StartArena.
        /// </summary>
        public void StartArenaRound()
        {
            ResetAreas();
            SetDifficulty();
            SetSpawnList();
            SpawnCharacters();
            ArenaUi.ShowTitle(titlePrefix + " " + round.ToString(), titleTime);
            DoorController.Trigger(doorName, DoorState.Locked);
            if(triggerArenaRound != null){ // Throw away this spawner
                triggerArenaRound.SetActive(false);
            }
            Statistics.GetData("Rounds").AddInteger(1);
            SoundController.EmmitSound(startRoundSFX, transform.position);

            GenericEvents.Trigger("Arena Round Start", round);

        }

        private void EndArenaRound()
        {
            // Raised with the number of the round just finished, before the counter moves on.
            GenericEvents.Trigger("Arena Round End", round);
            _round++;
            StartCoroutine(Timer.Start(1f, false,()=>{
                SoundController.EmmitSound(endRoundSFX, transform.position);
            }));
            // Keeps Update idle through the delay, so the emptied list is not taken as another
            // finished round.
            waiting = true;
            if (round <= numberOfRounds)
            {
                // if the round we just finished modulos the break rounds = there's a break next
                if((round-1) % roundsPerBreak==0){
                    // Example with roundsPerBreak 4: finishing round 4 gives round 5 and (5 - 1) %
                    // 4 == 0, so an intermission follows; finishing round 1 gives 1 % 4, which
                    // goes straight to round 2.
                    StartCoroutine(Timer.Start(timeBetweenRounds, false, StartIntermission));
                }
                else
                {
                    StartCoroutine(Timer.Start(timeBetweenRounds, false, StartArenaRound));
                    }
                }
            else
            {
                Debug.Log("Mission Acomplished!");
                GenericEvents.Trigger("VictoryEvent");
            }
        }       
        private void StartIntermission(){ 
            // Passes the break count: after round 4 ends, round is 5, and 5 / 4 gives 1.
            GenericEvents.Trigger("Arena Intermission", round/roundsPerBreak);
            ArenaUi.ShowTitle("INTERMISSION", titleTime);
            SetStoreItems();
            StartCoroutine(Timer.Start(titleTime, false, () => {       
                // After the title has shown, the door opens and the trigger comes back with its
                // count set. Reaching that count calls StartArena, which locks the door and starts
                // the next round.
                DoorController.Trigger(doorName, DoorState.LockedOpen);
                if(triggerArenaRound != null){
                    triggerArenaRound.GetComponent<TriggerArenaRound>().value = 4; // The number of clicks to make the arena round start over again
                    triggerArenaRound.SetActive(true);
                }
            }));

        }
        #endregion
        #region Characters
        private void SpawnCharacters()
        {
            instance.StartCoroutine(Timer.Start(0.2f, false, () =>
            {
                // Each pick removes a point from that area until ResetAreas runs at the next round
                // start.
                Transform spawnPoint = spawnAreas[UnityEngine.Random.Range(0, spawnAreas.Count)].GetSpawnPoint();
                // Consumes spawnList from the front; the method reschedules itself every 0.2
                // seconds until the list is empty.
                CharacterData characterData = spawnList[0].Generate();
                spawnList.RemoveAt(0);
                CharacterController character = CharacterGenerator.Create(characterData, spawnPoint.position, spawnPoint.rotation);
                // Create returns null for data whose body model is missing; that unit is skipped.
                if (character != null)
                {
                    spawnedCharacters.Add(character);

                    NodeCanvas.Framework.Blackboard characterBlackboard = character.GetComponent<NodeCanvas.Framework.Blackboard>();
                    // targetPosition is set to the character's own spawn position, and the point
                    // of interest is passed as the Transform currentWaypoint rather than as a
                    // position.
                    characterBlackboard.SetVariableValue("targetPosition", character.transform.position);


                    characterBlackboard.SetVariableValue("currentWaypoint", instance.pointOfInterest);
                }

                if(spawnList.Count > 0)
                {
                    SpawnCharacters();
                }
                else
                {
                    waiting = false;
                }
            }));

        }
        private void ResetAreas()
        {
            foreach (ArenaSpawnArea area in spawnAreas)
            {
                area.Reset();
            }
        }


        #endregion
        #region Setters
        public void SetRound(int newRound)
        {
            _round = newRound;
        }
        private void SetStoreItems(){
            CharacterController storeCharacter = CharacterManager.GetCharacter(storeCharacterName);
            if(storeCharacter==null){
                Debug.LogError("Could not find character '" + storeCharacterName + "' registered in CharacterManager");
            }
            else{
                // The inventory is cleared before the config lookup, so a null config leaves the
                // store empty.
                storeCharacter.itemContainer.inventory.Clear();
                // The index counts breaks reached: with roundsPerBreak 4, round 1 gives 0 and
                // round 5 gives 1.
                ArenaStoreConfig config = storeConfigurations[round / roundsPerBreak];
                if(config == null){
                    return;
                }
                foreach (ItemBase item in config.items)
                {
                    if(item.category==ItemType.firearm){
                        // Items in the firearm category must be ItemBaseFirearm for this cast;
                        // their ammo type and capacity go into the reference.
                        ItemBaseFirearm firearmType = (ItemBaseFirearm) item;
                        ItemFirearmRef firearm = new ItemFirearmRef(item, 1, firearmType.ammoType, firearmType.ammoCapacity, 0, 0);
                        storeCharacter.itemContainer.AddItem(firearm);
                    }
                    else if(item.category==ItemType.ammo){
                        // Ammo gets a random value from 30 to 249, since the int overload of
                        // Random.Range excludes its upper bound; other items get 1.
                        ItemRef ammo = new ItemRef(item, UnityEngine.Random.Range(30, 250), 0);
                        storeCharacter.itemContainer.AddItem(ammo);
                    }
                    else{
                        ItemRef otherItem = new ItemRef(item, 1, 0);
                        storeCharacter.itemContainer.AddItem(otherItem);
                    }
                }
            }
        }
        #endregion
    }

}
