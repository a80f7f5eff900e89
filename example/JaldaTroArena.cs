// Scene builders (issue 9): JaldaTro scenes built on Base() for the arena V2 ("jaldatro-arena": waves from a difficulty
// budget, a store restocked at intermissions, doors and the round trigger, statistics, scoreboard, soundtrack, screen
// recording tools, analytics), the arena V1 ("jaldatro-arena-v1": rounds from an ArenaData asset), and three scenes joined
// by exits with a DataManager keeping each scene's snapshot ("jaldatro-outpost", "jaldatro-procedural" with the themed
// ProceduralLevelControllerV2, "jaldatro-procedural-v1" with the older ProceduralLevelController). The arena's title,
// scoreboard, recording tools and analytics are the scene's, on its own objects. Only scene data.
using Cinemachine;
using DungeonArchitect;
using DungeonArchitect.Builders.Grid;
using DungeonArchitect.Graphs;
using JaldaTro;
using JaldaTro.Gameplay.Arena;
using JaldaTro.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using CharacterController = JaldaTro.CharacterController;
using PlayerController = JaldaTro.PlayerController;

public static partial class JaldaTroLevel
{
    public const string ArenaName = "jaldatro-arena", ArenaV1Name = "jaldatro-arena-v1", OutpostName = "jaldatro-outpost",
        ProceduralName = "jaldatro-procedural", ProceduralV1Name = "jaldatro-procedural-v1";

    /// <summary>
    /// Each builder sets these as it runs, so they hold the objects of the arena or travel scene
    /// built last. Both arena builders reassign Grunt, and only the V2 builder sets Brute, Store,
    /// RoundTrigger and Gate.
    /// </summary>
    public static ArenaControllerV2 ArenaV2;
    public static ArenaController ArenaV1;
    public static CharacterRandom Grunt, Brute;
    public static CharacterController Store;
    public static GameObject RoundTrigger, Gate;
    public static Soundtrack Track;

    /// Register the scenes of this file (one line in Scenes.Register).
    public static void RegisterArenaScenes()
    {
        // Each scene name is paired with the builder that fills that scene. The names are the
        // constants above, which Exit() and Link() also use to route between scenes.
        UnityEngine.SceneManagement.SceneManager.RegisterScene(ArenaName, BuildArena);
        UnityEngine.SceneManagement.SceneManager.RegisterScene(ArenaV1Name, BuildArenaV1);
        UnityEngine.SceneManagement.SceneManager.RegisterScene(OutpostName, BuildOutpost);
        UnityEngine.SceneManagement.SceneManager.RegisterScene(ProceduralName, BuildProcedural);
        UnityEngine.SceneManagement.SceneManager.RegisterScene(ProceduralV1Name, BuildProceduralV1);
    }

    public static void BuildArena()
    {
        // ArenaBase() must come first: Unit() and Asset() read the CharacterGenerator that Base()
        // creates on the first load.
        ArenaBase();
        // The trader is built directly into the scene, not by a spawner. Its faction lists the
        // Bandits as enemies. It stands at (9, 0, -9), under the roof that ScreenRecording() adds.
        Store = Character(Asset("trader", "01", Faction("Traders", "Bandits"), 100, 0), new Vector3(9f, 0f, -9f), Quaternion.identity);
        // The second ItemContainer is the one Template() adds and titles "Toolbelt"; here it is
        // renamed for the trader.
        Store.GetComponents<ItemContainer>()[1].title = "Trader Toolbelt";

        ArenaV2 = new GameObject("Arena").AddComponent<ArenaControllerV2>();
        ArenaV2.transform.position = new Vector3(0f, 0f, 5f);
        // onStart is off. The RoundTrigger below is handed over as triggerArenaRound.
        ArenaV2.onStart = false;
        ArenaV2.numberOfRounds = 2;
        ArenaV2.roundsPerBreak = 1;
        // For scale, the budget range of 90 to 180 equals two to four Grunts (45 each), or nine to
        // eighteen Rats (10 each), in the scores set below.
        ArenaV2.difficultyPointsMin = 90;
        ArenaV2.difficultyPointsMax = 180;
        ArenaV2.difficultyCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        // The position is never set, so the centre object stays at the world origin.
        ArenaV2.pointOfInterest = new GameObject("Arena Center").transform;
        ArenaV2.waitBeforeStart = 1f;
        ArenaV2.timeBetweenRounds = 2f;
        ArenaV2.titleTime = 2f;
        // Asset() gives a character the unique name "name_id", so "trader_01" matches the Store
        // built above from Asset("trader", "01").
        ArenaV2.storeCharacterName = "trader_01";
        // This matches the doorName of the DoorController created below.
        ArenaV2.doorName = "Arena Gate";
        ArenaV2.startRoundSFX = Sfx("Round Start", false);
        // Sfx() gave this a half-second clip (22050 samples at 44100 Hz). Here it is replaced with
        // 44100 × 3 samples, which is a three-second mono clip. endRoundSFX keeps the half-second
        // clip.
        ArenaV2.startRoundSFX.clip = AudioClip.Create("Round Start", 44100 * 3, 1, 44100, false);
        ArenaV2.endRoundSFX = Sfx("Round End", false);
        // The array initializer assigns Grunt and Brute before the loop body runs, so the
        // reference comparisons find them. Rat and Boss are told apart by name: Grunt 45, Brute
        // 60, Rat 10, Boss 100.
        foreach (CharacterRandom unit in new[] { Grunt = Unit("Grunt"), Brute = Unit("Brute"), Unit("Rat"), Unit("Boss") })
            ArenaV2.enemyData.Add(new ArenaEnemyData { template = unit, score = unit == Grunt ? 45 : unit == Brute ? 60 : unit.name == "Rat" ? 10 : 100 });
        // The list gets three entries in this order, and the first one is null.
        ArenaV2.storeConfigurations.Add(null);
        ArenaV2.storeConfigurations.Add(StoreConfig(Pistol, Ammo, Medkit));
        ArenaV2.storeConfigurations.Add(StoreConfig(Machete, FocusPills));
        // Two areas are built: a = 0 places its points at z = 1, and a = 1 at z = 1 + 3 = 4. Each
        // area gets its own SpawnPointsController that points back at this arena.
        for (int a = 0; a < 2; a++)
        {
            SpawnPointsController spawner = new GameObject("Spawn Area " + a).AddComponent<SpawnPointsController>();
            spawner.arenaController = ArenaV2;
            spawner.spawnArea = SpawnArea(spawner.transform, 1f + 3f * a);
        }

        RoundTrigger = new GameObject("RoundTrigger");
        // The trigger is a 4 × 2 × 1 box at z = -5. It lies beyond the gate at z = -7.5, counting
        // from the hero's start at z = -10.
        RoundTrigger.transform.position = new Vector3(0f, 1f, -5f);
        BoxCollider zone = RoundTrigger.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.size = new Vector3(4f, 2f, 1f);
        RoundTrigger.AddComponent<TriggerArenaRound>().value = 3;
        StatisticChangeInteger thrown = RoundTrigger.AddComponent<StatisticChangeInteger>();
        thrown.statisticName = "RoundTriggersUsed";
        // This bumps RoundTriggersUsed by 1 on the OnDisable trigger. Stats() registers that
        // statistic, and it must, or the name matches nothing.
        thrown.trigger = StatisticChangeIntegerTrigger.OnDisable;
        thrown.number = 1;
        ArenaV2.triggerArenaRound = RoundTrigger;

        DoorController door = new GameObject("Arena Gate").AddComponent<DoorController>();
        door.doorName = "Arena Gate";
        // The gate is a 4 × 3 × 0.5 metal block across x = -2…2 at z = -7.5. It sits between the
        // start and the round trigger. Gate and door.door receive the same object.
        door.door = Gate = Cube("Gate", new Vector3(0f, 1.5f, -7.5f), new Vector3(4f, 3f, 0.5f), "Metal");

        // Sorting order 1 places this scene's canvas over the kept HUD (order 0). The canvas
        // belongs to this scene and unloads with it.
        GameObject canvas = ScreenCanvas("Arena HUD", 1);
        ArenaTitle(canvas);

        Scoreboard(canvas);
        // ScreenRecording() returns the tools' own object, so Analytics is attached there.
        ScreenRecording(canvas).AddComponent<Analytics>();
        Soundtrack(new Vector3(0f, 0f, 0f));
    }

    public static void BuildArenaV1()
    {
        ArenaBase();
        ArenaV1 = new GameObject("ArenaV1").AddComponent<ArenaController>();
        // A new, empty ArenaData instance is created for each build. The rounds are added to it
        // below.
        ArenaV1.arenaData = ScriptableObject.CreateInstance<ArenaData>();
        ArenaV1.numberOfRounds = 2;
        ArenaV1.pointOfInterest = new GameObject("Arena Center").transform;
        // Both areas are parented to the ArenaV1 object at the origin. Their list order gives the
        // spawner indices used below: 0 is the row at z = 1, and 1 is the row at z = 4.
        ArenaV1.spawnAreas.Add(SpawnArea(ArenaV1.transform, 1f));
        ArenaV1.spawnAreas.Add(SpawnArea(ArenaV1.transform, 4f));
        // Round 1 shows its title and then spawns two random Grunts at area 0. It also reassigns
        // the static Grunt.
        ArenaV1.arenaData.rounds.Add(Round("Round 1", new ArenaActionShowTitle { title = "ROUND 1" },
            new ArenaActionSpawnCharacter { characterRandom = Grunt = Unit("Grunt"), spawner = 0, quantity = 2 }));
        // Round 2 spawns a single bandit "boss" with 1 hit point, taken from a fixed CharacterData
        // rather than a random template, at area 1.
        ArenaV1.arenaData.rounds.Add(Round("Round 2", new ArenaActionShowTitle { title = "ROUND 2" },
            new ArenaActionSpawnCharacter { characterData = Asset("bandit", "boss", EnemyFaction, 1, 0), spawner = 1 }));
        GameObject canvas = ScreenCanvas("Arena HUD", 1);
        ArenaTitle(canvas);
        Scoreboard(canvas);
    }

    static void ArenaTitle(GameObject canvas)
    {
        // The panel is 600 × 120 and centred 300 units above the canvas middle. The title text
        // fills the whole panel.
        GameObject titlePanel = Ui("Arena Title Panel", canvas.transform, new Vector2(0f, 300f), new Vector2(600f, 120f));
        ArenaUi arenaUi = canvas.AddComponent<ArenaUi>();
        arenaUi.titlePanel = titlePanel;
        arenaUi.titleText = Ui("Arena Title", titlePanel.transform, Vector2.zero, new Vector2(600f, 120f)).AddComponent<TextMeshProUGUI>();
        // The panel starts hidden. ArenaUi holds references to it and to its text.
        titlePanel.SetActive(false);
    }

    /// Base(), the statistics the arena code reads and their counters, and the hero at the south with a loaded pistol.
    static void ArenaBase()
    {
        // Base() places both the floor and the kept hero's arrival at (0, 0, -10), the south end.
        // Base() returns true only when it built the lasting part.
        bool first = Base(new Vector3(0f, 0f, -10f));
        // Stats() runs on every build, because Base() creates a new scene Statistics object each
        // time.
        Stats();
        if (first)
        {
            // The hero is created only with the lasting part. This one has 70 of 100 hit points,
            // and his backpack holds 32 rounds and 10 money.
            Hero = Player(Asset("player-character", "", PlayerFaction, 70, 0, new ItemRef(Ammo, 32), new ItemRef(Money, 10)), new Vector3(0f, 0f, -10f));
            // Index 1 is the toolbelt container. The pistol's magazine size, 8, comes from
            // Pistol.ammoCapacity.
            Hero.GetComponents<ItemContainer>()[1].AddItem(new ItemFirearmRef(Pistol, 1, Ammo, Pistol.ammoCapacity, 0, 1000));
            Hero.GetComponents<ItemContainer>()[1].AddItem(new ItemRef(Medkit, 1, 1000));
        }
        // The machete is scene content, so it is placed on every build, 2 units east of the start.
        // Picking it up destroys the world object, which fires OnDestroy and increments the
        // persistent ItemsPickedUp statistic.
        var machete = WorldItem(Machete, 1, new Vector3(2f, 0f, -10f));
        StatisticChangeInteger picked = machete.gameObject.AddComponent<StatisticChangeInteger>();
        picked.statisticName = "ItemsPickedUp";
        picked.trigger = StatisticChangeIntegerTrigger.OnDestroy;
        picked.number = 1;
    }

    /// The statistics the code reads (plus runs and pick-ups kept across restarts) and their counters.
    static void Stats()
    {
        Statistics statistics = SceneStatistics.GetComponent<Statistics>();
        Stat(statistics, "GameRunElapsedTime", StatisticType.time, false);
        // These join ShotsFired and ShotsHit, which Base() registers. They are non-persistent, so
        // they start fresh with each scene.
        foreach (string title in new[] { "Rounds", "EnemiesKilled", "InocentsKilled", "DamageTaken", "HealedHitpoints", "RoundTriggersUsed" })
            Stat(statistics, title, StatisticType.integer, false);
        // Only Runs, ItemsPickedUp and LastTheme are persistent. Base() notes that such statistics
        // are saved when the scene unloads and loaded with the next.
        Stat(statistics, "Runs", StatisticType.integer, true);
        Stat(statistics, "ItemsPickedUp", StatisticType.integer, true);
        Stat(statistics, "LastTheme", StatisticType.text, true);
        SceneStatistics.AddComponent<StatisticElapsedTime>().statisticName = "GameRunElapsedTime";
        SceneStatistics.AddComponent<StatisticsDamage>();
        SceneStatistics.AddComponent<StatisticsKills>();
        // This increments Runs by 1 on the OnStart trigger, once for each built scene that calls
        // Stats().
        StatisticChangeInteger runs = SceneStatistics.AddComponent<StatisticChangeInteger>();
        runs.statisticName = "Runs";
        runs.trigger = StatisticChangeIntegerTrigger.OnStart;
        runs.number = 1;
    }

    static void Stat(Statistics statistics, string title, StatisticType category, bool persistent)
    {
        statistics.data.Add(new StatisticData { title = title, category = category, persistent = persistent });
    }

    /// A random enemy of the bandits' faction with one hit point.
    static CharacterRandom Unit(string name)
    {
        CharacterRandom unit = ScriptableObject.CreateInstance<CharacterRandom>();
        unit.name = name;
        unit.faction = EnemyFaction;
        unit.hitpoints = unit.maxHitpoints = 1;
        // The true argument lets FindObjectOfType return an inactive CharacterGenerator too.
        // Without any generator this line fails, so Unit() must run after Base().
        unit.bodyModelList.Add(Object.FindObjectOfType<CharacterGenerator>(true).modelList[0]);
        return unit;
    }

    static ArenaStoreConfig StoreConfig(params ItemBase[] items)
    {
        ArenaStoreConfig config = ScriptableObject.CreateInstance<ArenaStoreConfig>();
        config.items.AddRange(items);
        return config;
    }

    /// Four spawn points in a row across the arena at z.
    static ArenaSpawnArea SpawnArea(Transform parent, float z)
    {
        // The area is a plain object, not a component. Only its four points enter the scene.
        ArenaSpawnArea area = new ArenaSpawnArea();
        for (int i = 0; i < 4; i++)
        {
            Transform point = new GameObject("Spawn Point " + z + "/" + i).transform;
            point.SetParent(parent, false);
            // With i = 0…3 the points sit at x = -6, -2, 2 and 6, spaced 4 apart and inside the
            // walls at ±12.
            point.position = new Vector3(-6f + 4f * i, 0f, z);
            // A yaw of 180 faces each point toward -z, the south end where the hero starts.
            point.rotation = Quaternion.Euler(0f, 180f, 0f);
            area.spawnPoints.Add(point);
        }
        return area;
    }

    static ArenaRoundData Round(string name, params IArenaAction[] actions)
    {
        // Every round built here uses the KillAllEnemies rule. Its actions keep the order in which
        // they were passed.
        ArenaRoundData round = new ArenaRoundData { name = name, roundRule = ArenaRoundType.KillAllEnemies };
        round.arenaActions.AddRange(actions);
        return round;
    }

    /// The "Scoreboard" panel (rows of title and value), its menu under the scene's MenuManager, and its controller.
    static void Scoreboard(GameObject canvas)
    {
        GameObject panel = Ui("Scoreboard Panel", canvas.transform, Vector2.zero, new Vector2(600f, 500f));
        panel.AddComponent<UiAnimator>();
        GameObject rows = Ui("Scoreboard Rows", panel.transform, Vector2.zero, new Vector2(600f, 480f));
        // Rows are stacked by the layout group inside a 600 × 480 area of the 600 × 500 panel.
        rows.AddComponent<VerticalLayoutGroup>();
        panel.SetActive(false);
        MenuController menu = canvas.AddComponent<MenuController>();
        menu.panelName = "Scoreboard";
        menu.panel = panel;
        // This MenuManager is added directly to the scene's canvas, not looked up as in Menu(). It
        // manages only the Scoreboard menu, and it leaves with the scene.
        canvas.AddComponent<MenuManager>().menuControllers.Add(menu);
        // This is a prefab row, not a scene object; ScoreboardController receives it below as its
        // row template.
        GameObject row = UiPrefab("Scoreboard Row", 600f, 40f);
        ScoreboardDataUi rowUi = row.AddComponent<ScoreboardDataUi>();
        // UiChild() copies the row's 600 × 40 size onto the Title and Value children.
        rowUi.titleText = UiChild(row, "Title").AddComponent<TextMeshProUGUI>();
        rowUi.valueText = UiChild(row, "Value").AddComponent<TextMeshProUGUI>();
        ScoreboardController scoreboard = canvas.AddComponent<ScoreboardController>();
        scoreboard.scoreboardDataPrefab = row;
        scoreboard.scoreaboardUiContainer = rows.transform;
    }

    /// ScreenRecordingUtilities with its hotkeys (U hide UI, Z/X zoom in/out, F free camera, O roofs), a roof the
    /// "Toogle Roofs" event flips, the tooltip and UI manager it hides (the HUD and the scene's canvas); their object.
    static GameObject ScreenRecording(GameObject canvas)
    {
        ScreenRecordingUtilities tools = new GameObject("Screen Recording").AddComponent<ScreenRecordingUtilities>();
        tools.toggleUiKey = KeyCode.U;
        tools.zoomInKey = KeyCode.Z;
        tools.zoomOutKey = KeyCode.X;
        tools.freeCameraKey = KeyCode.F;
        // Zoom runs from 10 to 20 around the fixed 15 below.
        tools.minZoom = 10f;
        tools.maxZoom = 20f;
        // This reaches the kept CM_vcam through Mapper, which Player() sets. So a hero must exist,
        // built by this scene or an earlier one.
        CinemachineFramingTransposer transposer = Mapper.objCameraVirtual.GetComponent<CinemachineFramingTransposer>();
        // Setting minimum and maximum to 15 pins the framing distance to the 15 that Base() gives
        // the vcam.
        transposer.m_MinimumDistance = transposer.m_MaximumDistance = 15f;
        // The free camera is a prefab that the tools hold as freeCameraPrefab. Its own vcam uses
        // the same distance of 15.
        GameObject free = Prefab.Create("Free Camera");
        FreeCameraController freeCamera = free.AddComponent<FreeCameraController>();
        GameObject freeVcam = Prefab.CreateChild(free, "Free vcam");
        freeCamera.virtualCamera = freeVcam.AddComponent<CinemachineVirtualCamera>();
        freeVcam.AddComponent<CinemachineFramingTransposer>().m_CameraDistance = 15f;
        tools.freeCameraPrefab = free;

        // The roof is a 5 × 5 wooden slab 3.2 units up, centred over the trader at (9, 0, -9).
        GameObject roof = Cube("Roof", new Vector3(9f, 3.2f, -9f), new Vector3(5f, 0.2f, 5f), "Wood");
        TriggerToogleObject roofToggle = new GameObject("Roof Trigger").AddComponent<TriggerToogleObject>();
        roofToggle.targetobject = roof;

        // The tooltip sits on the scene's canvas, 700 right and 300 up from its centre.
        GameObject tooltip = Ui("Tooltip", canvas.transform, new Vector2(700f, 300f), new Vector2(300f, 200f));
        tooltip.AddComponent<Sydetec.TooltipController>();
        Sydetec.UiManager ui = tools.gameObject.AddComponent<Sydetec.UiManager>();
        // The UiManager starts disabled. Its list holds the kept HUD canvas (the static Canvas
        // from Hud()) and this scene's canvas.
        ui.enabled = false;
        ui.uiCanvas = new[] { Canvas.GetComponent<Canvas>(), canvas.GetComponent<Canvas>() };
        return tools.gameObject;
    }

    static void Soundtrack(Vector3 position)
    {
        SountrackManager music = new GameObject("SoundtrackManager").AddComponent<SountrackManager>();
        music.audioSource = music.gameObject.AddComponent<AudioSource>();
        music.audioSource.loop = true;
        // The source loops and starts at volume 0. The track below is flagged fadeIn, with a
        // fadeTime of 2 seconds.
        music.audioSource.volume = 0f;
        // Each call creates a new Soundtrack and overwrites Track.
        Track = ScriptableObject.CreateInstance<Soundtrack>();
        Track.name = "Dust Theme";
        // This is 44100 × 60 samples, a one-minute stereo clip at 44.1 kHz.
        Track.audioClip = AudioClip.Create("dust-theme", 44100 * 60, 2, 44100, false);
        Track.fadeIn = true;
        Track.fadeTime = 2f;
        SoundtrackTrigger trigger = new GameObject("Soundtrack Trigger").AddComponent<SoundtrackTrigger>();
        trigger.transform.position = position;
        trigger.soundtrack = Track;
    }

    // ---- scenes joined by exits, with a snapshot each ----

    public static void BuildOutpost()
    {
        // Travel() also adds the serializers that let this scene's characters and items save
        // themselves.
        Travel(new Vector3(0f, 0f, 0f));
        // This is the arrival point for coming back from the procedural scene. It sits at x = 8, 2
        // units west of the east exit at x = 10. A yaw of 270 faces west, into the room.
        Link(ProceduralName, new Vector3(8f, 0f, 0f), 270f);
        Link(ProceduralV1Name, new Vector3(-8f, 0f, 0f), 90f);
        // Both spawned characters have 1 hit point. The drifter's faction treats the Bandits as
        // enemies.
        Spawner(Asset("bandit", "02", EnemyFaction, 1, 0), new Vector3(0f, 0f, 6f), Quaternion.Euler(0f, 180f, 0f));
        Spawner(Asset("drifter", "01", Faction("Drifters", "Bandits"), 1, 0), new Vector3(-4f, 0f, 6f), Quaternion.Euler(0f, 180f, 0f));
        WorldItem(Machete, 1, new Vector3(2f, 0f, 1f));
        WorldItem(Ammo, 8, new Vector3(-1f, 0f, -2f));
        LootBox = Box("Outpost Crate", new Vector3(-2f, 0f, 2f), new ItemRef(Medkit, 1, 1000), new ItemRef(Ammo, 16));
        // Giving the crate its own serializer includes its contents in the scene's snapshot,
        // alongside the serializers Travel() adds.
        LootBox.gameObject.AddComponent<SerializerWorldItemContainer>();
        // Going east loads the procedural scene with link OutpostName, and that scene's
        // playerSpawnPoint carries the same link. Its west exit returns with link ProceduralName,
        // which lands the hero at the point set at x = 8.
        Exit("Exit East", new Vector3(10f, 1f, 0f), ProceduralName, OutpostName);
        Exit("Exit West", new Vector3(-10f, 1f, 0f), ProceduralV1Name, OutpostName);
        Soundtrack(Vector3.zero);
    }

    public static void BuildProcedural()
    {
        Travel(Vector3.zero);
        GameObject dungeonObject = new GameObject("Dungeon");
        Dungeon dungeon = dungeonObject.AddComponent<Dungeon>();
        // The Dungeon's own theme list gets a single null entry. Each level below carries its own
        // theme graph.
        dungeon.dungeonThemes.Add(null);
        ProceduralLevelControllerV2 levels = dungeonObject.AddComponent<ProceduralLevelControllerV2>();
        levels.levelGenerator = dungeon;
        levels.generatorConfig = dungeonObject.AddComponent<GridDungeonConfig>();
        levels.navMeshSurface = dungeonObject.AddComponent<NavMeshSurface>();
        levels.postProcessVolume = dungeonObject.AddComponent<PostProcessVolume>();
        levels.playerSpawnPoint = new GameObject("Player Spawn Point").transform;
        // The spawn point carries the link the outpost's east exit sends, so arrival from the
        // outpost lands here.
        levels.playerSpawnPoint.gameObject.AddComponent<SceneLinkPoint>().sceneLink = OutpostName;
        // "Desert" appears twice, but each entry gets its own Graph and profile instances.
        string[] themes = { "Desert", "Ruins", "Desert" };
        for (int i = 0; i < themes.Length; i++)
        {
            Graph theme = ScriptableObject.CreateInstance<Graph>();
            theme.name = themes[i];
            // For i = 0, 1, 2 this gives "Desert 0" with seed 1000, "Ruins 1" with seed 1001 and
            // "Desert 2" with seed 1002.
            ProceduralLevel level = new ProceduralLevel { description = themes[i] + " " + i, theme = theme, seed = 1000 + i };
            level.playerStartPosition = new GameObject("Start " + i).transform;
            // The starts lie at x = -4, 0 and 4.
            level.playerStartPosition.position = new Vector3(-4f + 4f * i, 0f, 0f);
            level.areas.Add(new GameObject("Area " + themes[i] + " " + i));
            level.postProcessProfile = ScriptableObject.CreateInstance<PostProcessProfile>();
            level.postProcessProfile.name = themes[i] + " Look";
            levels.levels.Add(level);
        }
        Exit("Exit West", new Vector3(-10f, 1f, 0f), OutpostName, ProceduralName);
    }

    public static void BuildProceduralV1()
    {
        Travel(Vector3.zero);
        GameObject dungeonObject = new GameObject("Dungeon");
        ProceduralLevelController levels = dungeonObject.AddComponent<ProceduralLevelController>();
        levels.levelGenerator = dungeonObject.AddComponent<Dungeon>();
        levels.generatorConfig = dungeonObject.AddComponent<GridDungeonConfig>();
        levels.floorNavMesh = dungeonObject.AddComponent<NavMeshSurface>();
        // Each platform has a PlatformVolume child. With i = 0…2, the platforms sit at x = 0, 3
        // and 6 (z = 4), use seeds 500…502, and have sizes 2×2, 3×3 and 4×4.
        for (int i = 0; i < 3; i++)
        {
            GameObject areaObject = new GameObject("Platform " + i);
            GameObject volume = new GameObject("Volume " + i);
            volume.transform.SetParent(areaObject.transform, false);
            volume.AddComponent<PlatformVolume>();
            ProceduralLevelData data = new ProceduralLevelData { seed = 500 + i };
            data.areas.Add(new ProceduralLevelArea { areaName = "Platform", areaGameObject = areaObject, position = new Vector3(3f * i, 0f, 4f), scale = new Vector3(2f + i, 1f, 2f + i) });
            levels.proceduralData.Add(data);
        }
        // This is the arrival from the outpost's west exit, which sends link OutpostName. It lies
        // 3 units west of this scene's east exit and faces west.
        Link(OutpostName, new Vector3(7f, 0f, 0f), 270f);
        Exit("Exit East", new Vector3(10f, 1f, 0f), OutpostName, ProceduralV1Name);
    }

    /// Base() and, in the lasting part, the hero (no serializer); the characters and world items of these scenes, spawned
    /// or dropped after him, save themselves: their template and prefabs get serializers when a scene of these is built
    /// (once).
    static void Travel(Vector3 heroPosition)
    {
        // The Base() and Stats() steps here are the same as in ArenaBase(), but the hero starts at
        // the given point.
        bool first = Base(heroPosition);
        Stats();
        if (first)
        {
            // The travel hero has 100 hit points and no spare ammunition. Only the loaded pistol
            // is added to his toolbelt.
            Hero = Player(Asset("player-character", "", PlayerFaction, 100, 0, new ItemRef(Money, 10)), heroPosition);
            Hero.GetComponents<ItemContainer>()[1].AddItem(new ItemFirearmRef(Pistol, 1, Ammo, Pistol.ammoCapacity, 0, 1000));
        }
        // A serializer already on the kept template means an earlier travel scene added the
        // serializers, so they are not added twice. The hero was instantiated before this point,
        // so he never gets one.
        if (CharacterTemplate.GetComponentInChildren<SerializerCharacter>() != null)
            return;
        // CharacterGenerator instantiates this template, so characters spawned afterwards carry
        // SerializerCharacter on their Body.
        CharacterTemplate.transform.Find("Body").gameObject.AddComponent<SerializerCharacter>();
        // Each library item's world prefab gets a SerializerWorldItem, so WorldItem() copies and
        // dropped items carry one.
        foreach (ItemBase item in Library.availableItems)
            item.prefab.AddComponent<SerializerWorldItem>();
    }

    /// An exit zone to the scene, arriving there by the link.
    static void Exit(string name, Vector3 position, string scene, string sceneLink)
    {
        GameObject exit = new GameObject(name);
        exit.transform.position = position;
        BoxCollider box = exit.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // The trigger box is thin along x and 4 wide along z. At x = ±10 it spans 9.5…10.5, inside
        // the walls at ±12.
        box.size = new Vector3(1f, 2f, 4f);
        // sceneLink names the SceneLinkPoint in the target scene where the hero arrives.
        exit.AddComponent<TriggerSceneChange>().goToScene = new SceneChangeData { sceneName = scene, sceneLink = sceneLink };
    }
}
