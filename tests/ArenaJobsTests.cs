/*
 * Drives the JaldaTro example's scenes through the test engine loop to check arena rounds in both
 * versions, run statistics and the scoreboard, console commands, screen-recording tools,
 * analytics, scene snapshots across exits, procedural levels and the soundtrack. Each test begins
 * with Load, which restarts the loop through Drive.Load and then fixes the pistol's aim. It then
 * feeds input through Drive's helpers and the local Key, ShootAll, EnterArena and Travel, and lets
 * simulated time pass with EngineLoop.Run before asserting on scene objects, statistics and
 * on-screen texts. Static state outside the loop, the mixpanel tracked list and the game-over
 * event, is cleared or unsubscribed by the test that uses it.
 */
using System.Collections.Generic;
using System.Linq;
using DungeonArchitect;
using JaldaTro;
using JaldaTro.Gameplay.Arena;
using JaldaTro.MaxRaider;
using JaldaTro.Utilities;
using QFSW.QC;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.Drive;
using CharacterController = JaldaTro.CharacterController;

namespace Game.Tests
{
    /// Issue 9: arena V1/V2, statistics and scoreboard, procedural levels, save snapshot, audio, console and tools.
    public class ArenaJobsTests
    {
        /// <summary>
        /// Evaluated on every use rather than cached, so after each Load it gives whatever
        /// JaldaTroLevel.ArenaV2 returns for the newly loaded scene.
        /// </summary>
        static ArenaControllerV2 Arena => JaldaTroLevel.ArenaV2;

        /// The scene loaded, its pistol straight and without criticals, so each shot hits where it is aimed.
        static void Load(string scene)
        {
            // Qualified on purpose: the local Load(string) hides the one imported with using
            // static, so an unqualified call here would call itself without end.
            Drive.Load(scene);
            // Set only after the load, so the values land on the pistol of the scene just loaded.
            JaldaTroLevel.Pistol.accuracy = 100f;
            JaldaTroLevel.Pistol.criticalChanceModifier = -1;
        }

        /// <summary>
        /// The key is held for one frame and released for one, so each call is a single press and
        /// back-to-back calls, such as the eight X presses below, register separately.
        /// </summary>
        static void Key(KeyCode key)
        {
            Input.SetKey(key, true);
            EngineLoop.Step(F);
            Input.SetKey(key, false);
            EngineLoop.Step(F);
        }

        /// <summary>
        /// Equips slot 1, waits half a second, then clicks each target's position once, so passing
        /// the same character n times fires n shots at it.
        /// </summary>
        static void ShootAll(List<CharacterController> targets)
        {
            Press("Equip 1");
            EngineLoop.Run(0.5f);
            // Iterates a copy, so the passed list, which may be the arena's live
            // spawnedCharacters, can change while targets die without breaking the loop.
            foreach (CharacterController target in targets.ToList())
                Click(target.transform.position);
        }

        /// <summary>
        /// Strips rich-text tags from the command's reply, so "&lt;b&gt;Runs - 1&lt;/b&gt;"
        /// compares as "Runs - 1".
        /// </summary>
        static string Console(string line) => System.Text.RegularExpressions.Regex.Replace(QuantumConsole.Instance.InvokeCommand(line), "<[^>]*>", "");

        /// <summary>
        /// Titles of the store's stock, in inventory order, so the assertions also check the order.
        /// </summary>
        static string[] Stock() => JaldaTroLevel.Store.itemContainer.inventory.Select(i => i.item.title).ToArray();

        /// <summary>
        /// Walks the hero up for 1.5 s, onto the round trigger as the gate assertions show, then
        /// lets 2 s pass for the round to start and spawn.
        /// </summary>
        static void EnterArena()
        {
            Hold("move-up", 1.5f);
            EngineLoop.Run(2f);
        }

        [Fact]
        public void ArenaV2TriggerLocksTheDoorsAndSpendsTheRoundBudgetOnGruntsAtTheSpawnPoints()
        {
            Load(JaldaTroLevel.ArenaName);
            EngineLoop.Run(0.5f);
            Assert.Equal(new[] { "Pistol", "9mm Rounds", "Medkit" }, Stock());
            // The gate starts open, so its being active after EnterArena shows the trigger closed
            // it.
            Assert.False(JaldaTroLevel.Gate.activeSelf);
            EnterArena();

            Assert.True(JaldaTroLevel.Gate.activeSelf);
            Assert.False(JaldaTroLevel.RoundTrigger.activeSelf);
            Assert.Equal(135, Arena.difficultyPoints); // 90 + 90 x curve(1/2)
            Assert.Equal(3, Arena.spawnedCharacters.Count); // 3 x 45 points; rats (10) and bosses (100) are out of range
            // Every spawn position from every SpawnPointsController in the scene, gathered as one
            // array.
            Vector3[] points = Object.FindObjectsOfType<SpawnPointsController>().SelectMany(s => s.spawnArea.spawnPoints).Select(p => p.position).ToArray();
            // Each spawned character must stand exactly on one of those points, not merely near
            // one.
            Assert.All(Arena.spawnedCharacters, c => Assert.Contains(c.transform.position, points));
            Assert.All(Arena.spawnedCharacters, c => Assert.Equal("Bandits", c.faction.title));
            Assert.Contains("WAVE 1", Texts());
            Assert.Equal(1, Statistic("Rounds"));
            Assert.Equal(1, Statistic("RoundTriggersUsed"));
            // Single also proves there is exactly one source with the Round Start clip.
            AudioSource sfx = Object.FindObjectsOfType<AudioSource>().Single(a => a.clip.name == "Round Start");
            Assert.Equal(Arena.transform.position, sfx.transform.position);
            Assert.NotEmpty(sfx.Played);
        }

        [Fact]
        public void ArenaV2ClearedRoundGivesAnIntermissionThatRestocksAndOpensThenTheLastRoundWinsAndTheScoreboardOpens()
        {
            Load(JaldaTroLevel.ArenaName);
            EnterArena();
            // Clearing wave 1 of 2 leads to an intermission rather than to victory.
            ShootAll(Arena.spawnedCharacters);
            EngineLoop.Run(2.5f);
            Assert.Equal(2, Arena.round);
            Assert.Contains("INTERMISSION", Texts());
            Assert.Equal(new[] { "Machete", "Focus Pills" }, Stock());
            // Two more seconds open the gate again; the trigger's value is then 4.
            EngineLoop.Run(2f);
            Assert.False(JaldaTroLevel.Gate.activeSelf);
            Assert.Equal(4, JaldaTroLevel.RoundTrigger.GetComponent<TriggerArenaRound>().value);

            // Walks off the trigger, so EnterArena can step back onto it and start wave 2.
            Hold("move-down", 1.5f);
            EnterArena();
            Assert.Contains("WAVE 2", Texts());
            // The last round takes the whole curve: 90 + 90 = 180, against 135 for the first.
            Assert.Equal(180, Arena.difficultyPoints);
            ShootAll(Arena.spawnedCharacters);
            EngineLoop.Run(4f);

            // Round moves past the last, to 3, once the final wave is cleared.
            Assert.Equal(3, Arena.round);
            string[] texts = Texts();
            // The scoreboard rows show the run's numbers: two rounds and a perfect hit rate.
            foreach (string row in new[] { "Rounds", "2", "Enemies Killed", "Accuracy", "100%", "Damage Taken", "Elapsed Time" })
                Assert.Contains(row, texts);
            // Both counters read zero once the scoreboard is up, so they are reset after being
            // shown.
            Assert.Equal(0, Statistic("EnemiesKilled"));
            Assert.Equal(0, Statistic("Rounds"));
        }

        [Fact]
        public void ArenaV1RunsTheRoundsOfItsArenaDataAndEndsInVictory()
        {
            // The static game-over event is caught in a local, so the test can read the cause
            // afterwards.
            GameOverCause? cause = null;
            System.Action<GameOverCause> over = c => cause = c;
            GamePlayEvents.OnGameOver += over;
            try
            {
                Load(JaldaTroLevel.ArenaV1Name);
                EngineLoop.Run(1f);
                ArenaController arena = JaldaTroLevel.ArenaV1;
                Assert.Contains("ROUND 1", Texts());
                Assert.Equal(2, arena.spawnedCharacters.Count);
                Assert.Single(arena.spawnedCharacters.Select(c => c.transform.position.z).Distinct()); // one area
                ShootAll(arena.spawnedCharacters);
                EngineLoop.Run(3f);
                Assert.Equal(2, arena.round);
                Assert.Contains("ROUND 2", Texts());
                // Round 2 of this arena data spawns a single character, the boss.
                Assert.Equal("bandit_boss", arena.spawnedCharacters.Single().unique_name);
                ShootAll(arena.spawnedCharacters);
                EngineLoop.Run(1f);
                // Clearing the last round of the V1 data raises game over with Victory.
                Assert.Equal(GameOverCause.Victory, cause);
            }
            finally
            {
                // Unsubscribed in finally, so a failed assertion cannot leave the handler attached
                // to the static event for later tests.
                GamePlayEvents.OnGameOver -= over;
            }
        }

        /// Units whose body model the generator lacks are skipped, so the round with none spawned still ends.
        [Fact]
        public void ArenaUnitsWithAMissingBodySpawnNothingAndTheRoundStillEnds()
        {
            Load(JaldaTroLevel.ArenaV1Name);
            // A ModelData made in the test and given as the grunt's only body, so the generator
            // has no matching model.
            ModelData missing = ScriptableObject.CreateInstance<ModelData>();
            missing.name = "Body C";
            JaldaTroLevel.Grunt.bodyModelList = new List<ModelData> { missing };
            // No shot is fired: round 1 must end on its own since none of its grunts spawned.
            EngineLoop.Run(4f);
            // Round 2 is reached and its boss still spawns, as the boss does not use the grunt's
            // body list.
            Assert.Equal(2, JaldaTroLevel.ArenaV1.round);
            Assert.Equal("bandit_boss", JaldaTroLevel.ArenaV1.spawnedCharacters.Single().unique_name);

            Load(JaldaTroLevel.ArenaName);
            // Both grunts and brutes lose their bodies, so no allowed V2 unit can spawn.
            JaldaTroLevel.Grunt.bodyModelList = JaldaTroLevel.Brute.bodyModelList = new List<ModelData> { missing };
            EnterArena();
            EngineLoop.Run(2.5f);
            Assert.Empty(Arena.spawnedCharacters);
            // An empty wave still counts as cleared and leads to the intermission.
            Assert.Contains("INTERMISSION", Texts());
        }

        [Fact]
        public void ArenaBudgetFollowsTheCurveInFloatingPointAndUnitsFitBetweenASixthAndAThirdOfIt()
        {
            Load(JaldaTroLevel.ArenaName);
            // Thirty rounds, so round 30 is the last and round 15 is halfway.
            Arena.numberOfRounds = 30;
            // SetRound then StartArenaRound starts a round at once, without walking onto the
            // trigger.
            Arena.SetRound(30);
            Arena.StartArenaRound();
            Assert.Equal(180, Arena.difficultyPoints); // the last round gets the whole curve
            EngineLoop.Run(1.5f);
            Assert.Equal(3, Arena.spawnedCharacters.Count); // 60-point brutes or 45-point grunts: 180 spent in 3 or 4
            Arena.SetRound(15);
            // Raising the maximum moves the budget: round 15 of 30 now gives 270 instead of a
            // value near 135.
            Arena.difficultyPointsMax = 450;
            Arena.StartArenaRound();
            // By the sixth-to-third rule in the test name, 270 allows units from 270/6 = 45 to
            // 270/3 = 90 points.
            Assert.Equal(270, Arena.difficultyPoints); // units of 45..90 points: grunts and brutes, no rats or bosses
            // Any unit other than a grunt or a brute counts 1000, which pushes the sum out of the
            // range below.
            int spent = Arena.spawnList.Sum(u => u == JaldaTroLevel.Grunt ? 45 : u == JaldaTroLevel.Brute ? 60 : 1000);
            // Spending stops only when even a 45-point grunt no longer fits, so at most 44 points
            // are left over.
            Assert.InRange(spent, 270 - 44, 270); // spent until no allowed unit fits the rest
        }

        [Fact]
        public void StatisticsCountTimeLifecycleChangesHealingAndKillsByFactionAndKeepPersistentOnesOverARestart()
        {
            Load(JaldaTroLevel.ArenaName);
            EngineLoop.Run(1f);
            // One simulated second plus the two loading frames, with a little tolerance.
            Assert.InRange(Statistics.GetData("GameRunElapsedTime").GetTime(), 0.9f, 1.2f);
            Assert.Equal(1, Statistic("Runs"));
            Click(new Vector3(2f, 0f, -10f)); // picks up the machete
            Assert.Equal(1, Statistic("ItemsPickedUp"));
            EnterArena();
            // Six shots at the trader, enough to kill it as the next assertion shows.
            ShootAll(Enumerable.Repeat(JaldaTroLevel.Store, 6).ToList());
            Assert.True(JaldaTroLevel.Store.IsDead());
            Assert.Equal(0, Statistic("EnemiesKilled"));
            Assert.Equal(1, Statistic("InocentsKilled")); // the trader's faction is no enemy of the player's

            Press("Equip 2"); // medkit: 10 HP at each full second of its 3 s
            EngineLoop.Run(4.5f);
            // Only 20 healed hit points are counted, and the hero ends at 90 HP.
            Assert.Equal(20, Statistic("HealedHitpoints"));
            Assert.Equal(90, Hero.damageController.HP);

            // The first living spawned character, taken as the grunt for the blows below.
            CharacterController grunt = Arena.spawnedCharacters.First(c => !c.IsDead());
            // The hero is hit once by the grunt's right-fist emitter; the next two lines hit the
            // grunt twice with the hero's.
            Hero.damageController.Damage(grunt.animator.transform.Find("Fist_R").GetComponent<DamageEmitter>(), Hero.transform.position);
            grunt.damageController.Damage(Hero.animator.transform.Find("Fist_R").GetComponent<DamageEmitter>(), grunt.transform.position);
            grunt.damageController.Damage(Hero.animator.transform.Find("Fist_R").GetComponent<DamageEmitter>(), grunt.transform.position);
            Assert.Equal(8, Statistic("DamageTaken")); // the grunt's blow on the player only
            Assert.Equal(1, Statistic("EnemiesKilled")); // once a victim

            // Reloaded through SceneManager rather than Drive.Load, so the engine loop is not
            // reset and the statistics survive as in a restart.
            SceneManager.LoadScene(JaldaTroLevel.ArenaName);
            EngineLoop.Step(F);
            EngineLoop.Step(F);
            // Runs goes up and ItemsPickedUp keeps its 1, while EnemiesKilled starts again from
            // zero.
            Assert.Equal(2, Statistic("Runs"));
            Assert.Equal(1, Statistic("ItemsPickedUp"));
            Assert.Equal(0, Statistic("EnemiesKilled"));
        }

        [Fact]
        public void ConsoleSetsTheArenaRoundGivesAndListsItemsAndPrintsStatistics()
        {
            Load(JaldaTroLevel.Name);
            // The command replies with this message when the loaded scene has no running arena.
            Assert.Equal("Arena Controller is not running", Console("arena-setround 3"));
            Load(JaldaTroLevel.ArenaName);
            Assert.Equal("Next round will be 3", Console("arena-setround 3"));
            // The round changes at once, though the reply speaks of the next round.
            Assert.Equal(3, Arena.round);

            Assert.Equal("Added 2x Medkit to player inventory.", Console("item-get Medkit 2"));
            Assert.Equal(2, Hero.itemContainer.GetItem(JaldaTroLevel.Medkit).quantity);
            // For a firearm the quantity goes into the weapon's ammo, read below as 5.
            Console("item-get Pistol 5");
            Assert.Equal(5, ((ItemFirearmRef)Hero.itemContainer.GetItem(JaldaTroLevel.Pistol)).ammo);
            Assert.Equal("Item \"Rocket\" could not be found!", Console("item-get Rocket"));
            string items = Console("item-list");
            // Only the start of the list is fixed; the rest may hold more items.
            Assert.StartsWith("9mm Rounds, Pistol, Machete", items);
            // A second call gives the same text, so listing changes nothing.
            Assert.Equal(items, Console("item-list"));
            Assert.Contains("Runs - 1", Console("statistics-print"));
        }

        [Fact]
        public void ScreenRecordingToolsHideTheUiZoomSwapToAFreeCameraAndFlipTheRoofs()
        {
            Load(JaldaTroLevel.ArenaName);
            // U does nothing before the tools are switched on by the console command.
            Key(KeyCode.U);
            Assert.True(JaldaTroLevel.Canvas.activeSelf);
            Assert.Equal("Screen Recording Utilities has been activated", Console("ToggleScreenRecordingUtilities"));
            Key(KeyCode.U);
            Assert.False(JaldaTroLevel.Canvas.activeSelf);
            Cinemachine.CinemachineFramingTransposer transposer = GameObject.Find("CM_vcam").GetComponent<Cinemachine.CinemachineFramingTransposer>();
            // One Z press lowers the minimum distance from 15 to 14, the value restored at the
            // end.
            Key(KeyCode.Z);
            Assert.Equal(14f, transposer.m_MinimumDistance);
            // Eight presses reach the cap, so the maximum distance stops at 20.
            for (int i = 0; i < 8; i++)
                Key(KeyCode.X);
            Assert.Equal(20f, transposer.m_MaximumDistance); // maxZoom
            Key(KeyCode.F);
            // GameObject.Find sees only active objects, so the player's virtual camera is switched
            // off or gone once the free camera is on.
            Assert.False(GameObject.Find("CM_vcam") != null);
            Assert.NotNull(Object.FindObjectOfType<FreeCameraController>());
            GameObject roof = GameObject.Find("Roof");
            Key(KeyCode.O);
            Assert.False(roof.activeSelf);
            // Switching the tools off undoes all of them: canvas, camera and zoom.
            Console("ToggleScreenRecordingUtilities");
            Assert.True(JaldaTroLevel.Canvas.activeSelf);
            Assert.True(GameObject.Find("CM_vcam") != null); // the player camera back, at its zoom from before
            Assert.Equal(15f, transposer.m_MinimumDistance);
        }

        [Fact]
        public void AnalyticsInitialisesMixpanelAndTracksWhenTrackingIsOn()
        {
            // The tracked list is static and outlives a scene load, so it is cleared before
            // counting.
            mixpanel.Mixpanel.Tracked.Clear();
            Load(JaldaTroLevel.ArenaName);
            Assert.True(mixpanel.Mixpanel.Initialized);
            Analytics.Track("Arena Round Start");
            // With tracking off, the later Track call leaves no entry.
            Analytics.instance.trackEvents = false;
            Analytics.Track("Hidden");
            Assert.Equal(new[] { "Arena Round Start" }, mixpanel.Mixpanel.Tracked.Select(t => t.Key));
        }

        // ---- scenes joined by exits: snapshot, procedural levels, soundtrack ----

        static void Travel(string direction, float seconds = 3.8f)
        {
            // Holds the direction long enough to reach an exit, then gives 2 s for the next scene
            // to load.
            Hold(direction, seconds);
            EngineLoop.Run(2f);
        }

        [Fact]
        public void LeavingSavesTheSceneAndComingBackRestoresDeadCharactersMovedItemsAndContainers()
        {
            Load(JaldaTroLevel.OutpostName);
            EngineLoop.Run(0.5f);
            Press("Equip 1");
            // One shot kills bandit_02; drifter_01 is left alive.
            Click(CharacterManager.GetCharacter("bandit_02").transform.position);
            Assert.True(CharacterManager.GetCharacter("bandit_02").IsDead());
            Click(Object.FindObjectsOfType<WorldItem>().Single(w => w.itemName == "Machete").transform.position);
            // Removes the first item of the loot box, so only 9mm Rounds remain in it.
            JaldaTroLevel.LootBox.itemContainer.RemoveItem(JaldaTroLevel.LootBox.itemContainer.inventory[0]);
            Travel("move-right");
            Assert.Equal(JaldaTroLevel.ProceduralName, SceneManager.GetActiveScene().name);
            SceneData outpost = DataManager.instance.GetSceneData(JaldaTroLevel.OutpostName);
            // The saved character entries carry the names without their numbered suffix, sorted
            // for the comparison.
            Assert.Equal(new[] { "bandit", "drifter" }, outpost.characterDataList.Select(c => c.name).OrderBy(n => n));
            // The picked-up machete is gone from the saved world items.
            Assert.Equal(new[] { "9mm Rounds" }, outpost.worldItemsData.Select(i => i.itemName));
            Assert.Empty(DataManager.instance.currentSceneData.characterDataList); // each scene its own

            Travel("move-left", 4.6f); // from the chosen level's start, 4 m east at most
            // Visited is 2 after coming back, so the scene data counts each entry.
            Assert.Equal(2, DataManager.instance.currentSceneData.visited);
            Assert.True(CharacterManager.GetCharacter("bandit_02").IsDead());
            Assert.False(CharacterManager.GetCharacter("drifter_01").IsDead());
            Assert.Equal(new[] { "9mm Rounds" }, Object.FindObjectsOfType<WorldItem>().Select(w => w.itemName));
            Assert.Equal(new[] { "9mm Rounds" }, JaldaTroLevel.LootBox.itemContainer.inventory.Select(i => i.item.title));
        }

        [Fact]
        public void ProceduralV2BuildsALevelOfAnotherThemeThanLastAndKeepsItForTheNextVisitAndTheSoundtrackFades()
        {
            Load(JaldaTroLevel.OutpostName);
            AudioSource music = Object.FindObjectOfType<SountrackManager>().audioSource;
            EngineLoop.Run(1f);
            Assert.True(music.isPlaying);
            Assert.InRange(music.volume, 0.4f, 0.6f);
            // Set before leaving, so the generator must choose a theme other than Desert.
            Statistics.GetData("LastTheme").SetText("Desert");
            Travel("move-right", 3.2f);
            // Volume is 0 after the travel, so the soundtrack faded out on leaving.
            Assert.Equal(0f, music.volume);
            ProceduralLevelControllerV2 levels = Object.FindObjectOfType<ProceduralLevelControllerV2>();
            Assert.Equal(levels.playerSpawnPoint.position, Hero.transform.root.position); // the level's start, (0, 0, 0)
            Dungeon dungeon = levels.levelGenerator;
            Assert.Equal(1, levels.currentLevel); // the only level not themed Desert
            Assert.Equal("Ruins", dungeon.BuiltThemes[0].name);
            // The generator is built with seed 1001.
            Assert.Equal(1001u, dungeon.BuiltSeed);
            // Find sees only active objects: the Ruins area is present and the Desert one is not.
            Assert.True(GameObject.Find("Area Ruins 1") != null && GameObject.Find("Area Desert 0") == null);
            Assert.Equal("Ruins Look", levels.postProcessVolume.profile.name);
            // The built theme is written back, ready for the next pick.
            Assert.Equal("Ruins", Statistics.GetData("LastTheme").GetText());

            Travel("move-left", 3.2f);
            Assert.Equal(new Vector3(8f, 0f, 0f), Hero.transform.root.position); // the outpost's point for this link
            Travel("move-right");
            // The seed is the same on the next visit, so the scene keeps its chosen level.
            Assert.Equal(1001u, Object.FindObjectOfType<Dungeon>().BuiltSeed);

            // Every level of the last theme: a random pick keeps one of them.
            levels = Object.FindObjectOfType<ProceduralLevelControllerV2>();
            levels.levels[1].theme = levels.levels[0].theme;
            Statistics.GetData("LastTheme").SetText("Desert");
            // With both levels themed Desert, the pick still builds one of them.
            levels.BuildRandomLevel();
            Assert.Equal("Desert", levels.levelGenerator.BuiltThemes[0].name);
        }

        [Fact]
        public void ProceduralV1PlacesTheChosenLayoutBuildsItAndKeepsItForTheNextVisit()
        {
            Load(JaldaTroLevel.OutpostName);
            Travel("move-left");
            ProceduralLevelController levels = Object.FindObjectOfType<ProceduralLevelController>();
            int seed = levels.levelSeed;
            // The built seed is 500 plus the level seed; with seed 3 it would be 503.
            Assert.Equal((uint)(500 + seed), levels.levelGenerator.BuiltSeed);
            // With seed 3 the platform is "Platform 3" and its volume is scaled (5, 1, 5).
            Assert.Equal(new Vector3(2f + seed, 1f, 2f + seed), GameObject.Find("Platform " + seed).GetComponentInChildren<DungeonArchitect.Builders.Grid.PlatformVolume>().transform.localScale);
            Assert.True(DataManager.instance.currentSceneData.proceduralMapBuild);
            Travel("move-right");
            Travel("move-left");
            // The same seed is found after leaving and returning, so the layout is kept.
            Assert.Equal(seed, Object.FindObjectOfType<ProceduralLevelController>().levelSeed);
        }

        /// Issue 21: the lasting part is built once, whichever scene comes first; a scene loaded after another does its
        /// jobs on its own objects, and the kept hero starts at its start.
        [Fact]
        public void JaldaTroScenesLoadedAfterAnotherDoTheirJobsAndTheKeptHeroStartsAtTheirStart()
        {
            Load(JaldaTroLevel.Name);
            // Each Type line runs through Program.Execute; a line that steps no frames itself gets
            // one.
            Type("scene " + JaldaTroLevel.NpcScene, "wait 0.5");
            foreach (string name in new[] { "merchant_01", "corpse_01", "_r1", "patrol_01" })
                Assert.Contains(CharacterManager.instance.sceneCharacters, c => c.unique_name == name);
            // The kept hero is moved to the NPC scene's start, and then to the zombie scene's.
            Assert.Equal(new Vector3(0f, 0f, -4f), Hero.transform.root.position);
            Type("scene " + JaldaTroLevel.ZombieScene, "wait 0.2");
            Assert.Equal(new Vector3(0f, 0f, -8f), Hero.transform.root.position);

            Type("scene " + JaldaTroLevel.TownName, "wait 0.2");
            Assert.All(new[] { "BagButton", "MenuButton", "RoofsButton" }, b => Assert.NotNull(GameObject.Find(b)));
            Click(JaldaTroLevel.Trader.transform.position);
            Assert.True(JaldaTroLevel.BuyUi.itemContainerPanel.activeSelf);

            // Two scene lines with no wait between them, each followed by just one frame.
            Type("scene " + JaldaTroLevel.ArenaV1Name, "scene " + JaldaTroLevel.ArenaName);
            // Reset by hand, so the next assertion shows that this load initialises it again.
            mixpanel.Mixpanel.Initialized = false;
            Type("scene " + JaldaTroLevel.ArenaName, "wait 0.5");
            Assert.True(mixpanel.Mixpanel.Initialized);
            Assert.Equal(new[] { "Pistol", "9mm Rounds", "Medkit" }, Stock());
            EnterArena();
            Assert.Equal(3, Arena.spawnedCharacters.Count);
            Assert.Contains("WAVE 1", Texts());
            ShootAll(Arena.spawnedCharacters);
            EngineLoop.Run(4.5f);
            // Steps off the trigger and back on for wave 2, as in the V2 test.
            Hold("move-down", 1.5f);
            EnterArena();
            ShootAll(Arena.spawnedCharacters);
            EngineLoop.Run(4f);
            // Row titles are compared in order.
            Assert.Equal(new[] { "Elapsed Time", "Rounds", "Enemies Killed", "Allies Killed", "Shots Fired", "Accuracy", "Damage Taken", "Healed Hitpoints" },
                Object.FindObjectsOfType<ScoreboardDataUi>().Select(r => r.titleText.text));

            Assert.Equal("Screen Recording Utilities has been activated", Console("ToggleScreenRecordingUtilities"));
            Key(KeyCode.U);
            Assert.False(JaldaTroLevel.Canvas.activeSelf);
            // The arena HUD is hidden along with the canvas.
            Assert.False(GameObject.Find("Arena HUD") != null);
            GameObject roof = GameObject.Find("Roof");
            Key(KeyCode.O);
            Assert.False(roof.activeSelf);

            // Loaded while the free camera has switched the kept virtual camera off, it is built whole.
            Key(KeyCode.F);
            // The arena is loaded again while the free camera has the virtual camera switched off.
            mixpanel.Mixpanel.Initialized = false;
            Type("scene " + JaldaTroLevel.ArenaName, "wait 0.5");
            Assert.True(mixpanel.Mixpanel.Initialized);
            // The activation message again shows that the tools start off in the newly loaded
            // scene.
            Assert.Equal("Screen Recording Utilities has been activated", Console("ToggleScreenRecordingUtilities"));
        }
    }
}
