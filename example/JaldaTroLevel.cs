// Scene builder: a JaldaTro level as the editor would hold it. Managers, the hero built by CharacterGenerator from the
// "player-character" asset with its KeyboardMapper, markers and cameras, an enemy "bandit", item assets in an ItemLibrary,
// MOP2 pools, the HUD (toolbelt and loot windows, health bars, floating values, cursor, pause menu), world items, a loot
// box, the floor and walls, and the arrival point of the town's exit. Only scene data: the game's own classes do the rest.
// The managers, assets, cameras, HUD and hero are the lasting part, built once by the first JaldaTro scene loaded and
// kept by the GlobalManager's object (the hero's root by its JaldaTro component); later scenes add only their own content.
// The lasting part is the same whichever JaldaTro scene builds it: managers (the DataManager among them), assets and
// models, cameras, the HUD with the town's windows and menus (TownUi); what a scene shows of its own sits on its own
// canvas (ScreenCanvas) and goes with it.
// Other builder files extend it: call Base(start) for the floor and the lasting part (and Player() when Base() built it;
// else the kept hero is handed the start), then Character()/Spawner()/WorldItem()/Box()/ItemWindow()/Menu()/Ui() to add
// what that scene holds.
using System.Collections.Generic;
using Cinemachine;
using JaldaTro;
using JaldaTro.MaxRaider;
using NodeCanvas.Framework;
using QFSW.MOP2;
using QFSW.QC;
using RootMotion.Demos;
using RootMotion.Dynamics;
using RootMotion.FinalIK;
using SensorToolkit;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CharacterController = JaldaTro.CharacterController;

public static partial class JaldaTroLevel
{
    public const string Name = "jaldatro-level";
    public const int IgnoreRaycast = 2, BulletLayer = 8;

    // What Base() and Build() made, for tests and for builders that extend the scene.
    public static GameObject Global, Managers, Canvas, CharacterTemplate, SceneStatistics;
    public static ItemLibrary Library;
    public static Faction PlayerFaction, EnemyFaction;
    public static ItemBaseFirearm Pistol;
    public static ItemBaseAmmo Ammo;
    public static ItemBaseHandWeapon Machete;
    public static ItemBaseInstantEffect Medkit, FocusPills;
    public static ItemBase Money;
    public static CharacterController Hero;
    public static KeyboardMapper Mapper;
    public static WorldItemContainer LootBox;
    public static readonly Dictionary<string, PhysicMaterial> Materials = new Dictionary<string, PhysicMaterial>();

    public static void Build()
    {
        if (Base(Vector3.zero))
        {
            Hero = Player(Asset("player-character", "", PlayerFaction, 70, 2, new ItemRef(Ammo, 8), new ItemRef(Money, 10)), Vector3.zero);
            ItemContainer toolbelt = Hero.GetComponents<ItemContainer>()[1];
            toolbelt.AddItem(new ItemFirearmRef(Pistol, 1, Ammo, Pistol.ammoCapacity, 0, 1000));
            toolbelt.AddItem(new ItemRef(Medkit, 2, 1000));
            toolbelt.AddItem(new ItemRef(FocusPills, 1, 1000));
        }
        Link("town", new Vector3(-9f, 0f, 0f), 90f);
        Spawner(Asset("bandit", "01", EnemyFaction, 100, 6, new ItemRef(Money, 25), new ItemRef(Ammo, 8)), new Vector3(0f, 0f, 6f), Quaternion.Euler(0f, 180f, 0f));
        WorldItem(Machete, 1, new Vector3(2f, 0f, 1f));
        WorldItem(Ammo, 8, new Vector3(-1f, 0f, -2f));
        LootBox = Box("Loot Box", new Vector3(-2f, 0f, 2f), new ItemRef(Medkit, 1, 1000), new ItemRef(Ammo, 16));
    }

    /// The floor and walls of a JaldaTro level and, built by the first JaldaTro scene loaded, the lasting part under the
    /// GlobalManager's object, which keeps it across loads: managers, buttons, assets, pools, cameras, markers, HUD,
    /// event system and transition curtain (the hero is added by the scene, see Player). True when it built the lasting
    /// part: the scene then adds the hero and what else it keeps. Else the kept hero is handed the scene's start, as an
    /// arrival hands him its point (a link's point, if he arrives by one, comes after it).
    public static bool Base(Vector3 start)
    {
        foreach (string m in new[] { "Concrete", "Flesh", "Wood", "Metal" })
            Materials[m] = new PhysicMaterial(m);
        Cube("Floor", new Vector3(0f, -0.5f, 0f), new Vector3(30f, 1f, 30f), "Concrete").tag = "Floor";
        Cube("Wall North", new Vector3(0f, 1.5f, 12f), new Vector3(24f, 3f, 1f), "Concrete");
        Cube("Wall South", new Vector3(0f, 1.5f, -12f), new Vector3(24f, 3f, 1f), "Concrete");
        Cube("Wall East", new Vector3(12f, 1.5f, 0f), new Vector3(1f, 3f, 24f), "Concrete");
        Cube("Wall West", new Vector3(-12f, 1.5f, 0f), new Vector3(1f, 3f, 24f), "Concrete");
        // The statistics are the scene's: their persistent ones are saved when it unloads and loaded with the next.
        SceneStatistics = new GameObject("Statistics");
        Statistics statistics = SceneStatistics.AddComponent<Statistics>();
        foreach (string title in new[] { "ShotsFired", "ShotsHit" })
            statistics.data.Add(new StatisticData { title = title, category = StatisticType.integer });
        if (Object.FindObjectOfType<GlobalManager>() != null)
        {
            PlayerEvents.SetPlayerPosition(start, Quaternion.identity);
            return false;
        }

        Input.MapButton("move-up", KeyCode.W, KeyCode.UpArrow);
        Input.MapButton("move-down", KeyCode.S, KeyCode.DownArrow);
        Input.MapButton("move-left", KeyCode.A, KeyCode.LeftArrow);
        Input.MapButton("move-right", KeyCode.D, KeyCode.RightArrow);
        Input.MapButton("Walk", KeyCode.LeftShift);
        Input.MapButton("Reload", KeyCode.R);
        for (int i = 1; i <= 5; i++)
            Input.MapButton("Equip " + i, KeyCode.Alpha0 + i);

        Global = new GameObject("GlobalManager");
        Global.AddComponent<GlobalManager>();
        Global.AddComponent<DataManager>();
        Keep(new GameObject("Quantum Console")).AddComponent<QuantumConsole>();
        Managers = Keep(new GameObject("Game"));
        Managers.AddComponent<GameController>();
        Managers.AddComponent<CommandInvoker>();
        Managers.AddComponent<CharacterManager>();
        Library = Managers.AddComponent<ItemLibrary>();

        Items();

        FactionsManager factions = Managers.AddComponent<FactionsManager>();
        PlayerFaction = Faction("Player", "Bandits");
        EnemyFaction = Faction("Bandits", "Player");
        factions.factions.AddRange(new[] { PlayerFaction, EnemyFaction });

        MasterObjectPooler pooler = Managers.AddComponent<MasterObjectPooler>();
        foreach (string fx in new[] { "MuzzleFx", "ImpactFx", "BloodSpillFx" })
            pooler.AddPool(ObjectPool.Create(Fx(fx), fx));
        pooler.AddPool(ObjectPool.Create(BulletPrefab(), Ammo.bulletPrefabPool));

        CharacterGenerator generator = Keep(new GameObject("Character Generator")).AddComponent<CharacterGenerator>();
        ModelData model = ScriptableObject.CreateInstance<ModelData>();
        model.name = "Body A";
        model.mesh = new Mesh { name = "Body A" };
        model.materials.Add(new Material(Shader.Find("Standard")) { name = "Skin A" });
        generator.modelList.Add(model);
        ModelData bodyB = ScriptableObject.CreateInstance<ModelData>();
        bodyB.name = "Body B";
        bodyB.mesh = new Mesh { name = "Body B" };
        bodyB.materials.Add(new Material(Shader.Find("Standard")) { name = "Skin B1" });
        bodyB.materials.Add(new Material(Shader.Find("Standard")) { name = "Skin B2" });
        generator.modelList.Add(bodyB);
        generator.attachmentList.Add(Prefab.Create("Hat"));
        generator.attachmentList.Add(Prefab.Create("Glasses"));
        generator.characterTemplatePrefab = CharacterTemplate = Template();

        Vector3 vcamPosition = new Vector3(0f, 15f, 0f);
        GameObject camera = Keep(new GameObject("MainCamera"));
        camera.tag = "MainCamera";
        camera.transform.position = vcamPosition;
        camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        camera.AddComponent<Camera>();
        camera.AddComponent<CinemachineBrain>();
        GameObject vcam = Keep(new GameObject("CM_vcam"));
        vcam.transform.position = vcamPosition;
        vcam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        vcam.AddComponent<CinemachineVirtualCamera>();
        vcam.AddComponent<CinemachineFramingTransposer>().m_CameraDistance = 15f;
        vcam.AddComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain = 0f;
        vcam.AddComponent<CameraShake>();
        Keep(new GameObject("CameraTargetGroup")).AddComponent<CinemachineTargetGroup>();
        Hud();
        Keep(new GameObject("EventSystem")).AddComponent<UnityEngine.EventSystems.EventSystem>();
        Object.FindObjectOfType<CursorController>().pointerImage.raycastTarget = false;
        Transition();
        return true;
    }

    /// A lasting object goes under the GlobalManager's object.
    static GameObject Keep(GameObject go)
    {
        go.transform.SetParent(Global.transform);
        return go;
    }

    /// The transition curtain: TransitionController fades it over everything while the scene changes.
    static void Transition()
    {
        GameObject fade = Keep(Ui("Transition", null, new Vector2(960f, 540f), new Vector2(1920f, 1080f)));
        fade.AddComponent<Canvas>().sortingOrder = 20;
        TransitionController transition = fade.AddComponent<TransitionController>();
        transition.curtain = Ui("Curtain", fade.transform, Vector2.zero, new Vector2(1920f, 1080f)).AddComponent<CanvasGroup>();
        transition.curtain.alpha = 0f;
        transition.curtain.gameObject.AddComponent<Image>().sprite = Sprite.Create(new Texture2D(8, 8) { name = "curtain" }, new Rect(0, 0, 8, 8), Vector2.zero);
        transition.curtain.gameObject.SetActive(false);
    }

    /// The arrival point of a scene change by the given link.
    static void Link(string sceneLink, Vector3 position, float yaw)
    {
        GameObject point = new GameObject("Link " + sceneLink);
        point.transform.position = position;
        point.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        point.AddComponent<SceneLinkPoint>().sceneLink = sceneLink;
    }

    // ---- assets ----

    static void Items()
    {
        impactSfx = Sfx("Impact", false);
        Ammo = Item<ItemBaseAmmo>("9mm Rounds", ItemType.ammo, 1, true);
        Ammo.bulletPrefabPool = "Bullet9mm";
        Ammo.bulletSpeed = 40f;
        Ammo.lifetime = 2f;
        Ammo.armorPiercing = 2;

        Pistol = Item<ItemBaseFirearm>("Pistol", ItemType.firearm, 150, false);
        Pistol.firearmType = FirearmType.pistol;
        Pistol.ammoType = Ammo;
        Pistol.ammoCapacity = 8;
        Pistol.damage = 20;
        Pistol.firingSpeed = 0.3f;
        Pistol.accuracy = 90f;
        Pistol.shootSound = Sfx("Pistol Shot", true);
        Pistol.emptySound = Sfx("Pistol Empty", false);
        Pistol.reloadSound = Sfx("Pistol Reload", false);
        Pistol.holdablePrefab = Held("PistolHeld", false);

        Machete = Item<ItemBaseHandWeapon>("Machete", ItemType.handWeapon, 60, false);
        Machete.damage = 15;
        Machete.holdablePrefab = Held("MacheteHeld", true);

        Medkit = Item<ItemBaseInstantEffect>("Medkit", ItemType.instantEffect, 40, true);
        Medkit.statusEffect = new HealingStatusEffect { healPerSecond = 10, effectDuration = 3 };
        FocusPills = Item<ItemBaseInstantEffect>("Focus Pills", ItemType.instantEffect, 30, true);
        FocusPills.hasCooldown = true;
        FocusPills.cooldownTime = 10f;
        FocusPills.statusEffect = new AccuracyStatusEffect { accuracyModifier = 10, effectDuration = 5 };
        Money = Item<ItemBase>("Old Dollars", ItemType.misc, 1, true);
        foreach (ItemBase item in Library.availableItems)
            item.prefab = WorldItemPrefab(item.title);
    }

    static SFXClip impactSfx;

    public static T Item<T>(string title, ItemType category, int value, bool stackable) where T : ItemBase
    {
        T item = ScriptableObject.CreateInstance<T>();
        item.name = item.title = title;
        item.category = category;
        item.value = value;
        item.stackble = stackable;
        item.icon = Sprite.Create(new Texture2D(32, 32) { name = "icon-" + title }, new Rect(0, 0, 32, 32), Vector2.zero);
        if (item is ItemBaseHoldable holdable)
            holdable.handScale = Vector3.one;
        Library.availableItems.Add(item);
        return item;
    }

    public static SFXClip Sfx(string name, bool heard)
    {
        SFXClip sfx = ScriptableObject.CreateInstance<SFXClip>();
        sfx.name = name;
        sfx.clip = AudioClip.Create(name, 22050, 1, 44100, false);
        sfx.sensorDetection = heard;
        sfx.soundRadius = 10f;
        return sfx;
    }

    public static Faction Faction(string title, string enemy)
    {
        Faction faction = ScriptableObject.CreateInstance<Faction>();
        faction.name = faction.title = title;
        faction._relations.Add(new FactionRelation(enemy, true));
        faction.defaultRelationIsEnemy = false;
        return faction;
    }

    /// A CharacterData asset; its asset name and id make the character's unique name ("name_id").
    public static CharacterData Asset(string name, string id, Faction faction, int hitpoints, int armor, params ItemRef[] items)
    {
        CharacterData data = ScriptableObject.CreateInstance<CharacterData>();
        data.name = data.characterName = name;
        data.id = id;
        data.faction = faction;
        data.age = 30;
        data.hitpoints = hitpoints;
        data.maxHitpoints = 100;
        data.armor = armor;
        data.bodyModelData = Object.FindObjectOfType<CharacterGenerator>(true).modelList[0];
        data.vision = data.hearing = false;
        data.itemList.AddRange(items);
        return data;
    }

    // ---- prefabs ----

    static GameObject Fx(string name)
    {
        GameObject fx = Prefab.Create(name);
        fx.AddComponent<ParticleSystem>();
        FxController controller = fx.AddComponent<FxController>();
        controller.fxName = name;
        controller.removeTime = 1f;
        return fx;
    }

    static GameObject BulletPrefab()
    {
        GameObject prefab = Prefab.Create("Bullet");
        prefab.tag = "Bullet";
        prefab.layer = BulletLayer;
        prefab.AddComponent<SphereCollider>().radius = 0.05f;
        prefab.AddComponent<Rigidbody>().useGravity = false;
        Bullet bullet = prefab.AddComponent<Bullet>();
        bullet.muzzlePrefabPool = "MuzzleFx";
        bullet.hitPrefabPool = "ImpactFx";
        bullet.concreteSFX = bullet.dirtSFX = bullet.fleshSFX = bullet.grassSFX = bullet.metalSFX = impactSfx;
        bullet.mudSFX = bullet.sandSFX = bullet.stoneSFX = bullet.woodSFX = impactSfx;
        return prefab;
    }

    /// What the hand holds: a firearm with barrel/aim/grip, or a hand weapon whose trigger deals damage during a swing.
    static GameObject Held(string name, bool handWeapon)
    {
        GameObject prefab = Prefab.Create(name);
        prefab.layer = IgnoreRaycast;
        BoxCollider box = prefab.AddComponent<BoxCollider>();
        box.size = new Vector3(0.1f, 0.1f, 0.4f);
        if (!handWeapon)
        {
            Firearm firearm = prefab.AddComponent<Firearm>();
            firearm.barrel = Prefab.CreateChild(prefab, "Barrel").transform;
            firearm.barrel.localPosition = new Vector3(0f, 0.1f, 0.3f);
            firearm.aim = Prefab.CreateChild(prefab, "Aim").transform;
            firearm.grip = Prefab.CreateChild(prefab, "Grip").transform;
            return prefab;
        }
        CapsuleCollider blade = prefab.AddComponent<CapsuleCollider>();
        blade.isTrigger = true;
        blade.direction = 2;
        blade.center = new Vector3(0f, 0f, 0.5f);
        blade.height = 1f;
        blade.radius = 0.1f;
        HandWeapon weapon = prefab.AddComponent<HandWeapon>();
        weapon.weaponCollider = box;
        weapon.damageTrigger = blade;
        prefab.AddComponent<DamageEmitter>().hitSFXGroup = HitSfx();
        return prefab;
    }

    static SFXGroup HitSfx()
    {
        SFXGroup group = ScriptableObject.CreateInstance<SFXGroup>();
        group.clips["Flesh"] = Sfx("Melee Hit", false);
        return group;
    }

    static GameObject WorldItemPrefab(string title)
    {
        GameObject prefab = Prefab.Create(title + " (world)");
        BoxCollider box = prefab.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.1f, 0f);
        box.size = new Vector3(0.6f, 0.2f, 0.6f);
        box.material = Materials["Metal"];
        box.isTrigger = true; // walked over, while the pointer's ray still finds it
        prefab.AddComponent<WorldItem>().itemName = title;
        return prefab;
    }

    /// The character template CharacterGenerator instantiates: root (WorldObject) > Body (controller, damage, actions,
    /// inventory + toolbelt containers, effects, loot drop, corpse removal, capsule) > Animator (rig "Rig 1": hands, fists,
    /// head, sensors, puppet) and IK.
    static GameObject Template()
    {
        GameObject root = Prefab.Create("Character Template");
        GameObject body = Prefab.CreateChild(root, "Body");
        CharacterController character = body.AddComponent<CharacterController>();
        root.AddComponent<WorldObject>().character = character;
        DamageController damage = body.AddComponent<DamageController>();
        damage.character = character;
        character.damageController = damage;
        body.AddComponent<ActionController>();
        character.itemContainer = body.AddComponent<ItemContainer>();
        body.AddComponent<ItemContainer>().title = "Toolbelt";
        body.AddComponent<StatusEffectsController>();
        body.AddComponent<Blackboard>();
        Rigidbody rigidbody = body.AddComponent<Rigidbody>();
        rigidbody.useGravity = false;
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        CapsuleCollider capsule = body.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0f, 0.8f, 0f);
        capsule.height = 1.6f;
        capsule.radius = 0.3f;
        capsule.material = Materials["Flesh"];
        DamagePoint torso = body.AddComponent<DamagePoint>();
        torso.damageController = damage;
        torso.damageMultiplier = 1.5f;
        DropItemsOnDeath drop = body.AddComponent<DropItemsOnDeath>();
        drop.itemContainer = character.itemContainer;
        drop.damageController = damage;
        body.AddComponent<RemoveBody>().waitTime = 10f;

        SkinRig rig = new SkinRig { name = "Rig 1" };
        GameObject rigObject = Prefab.CreateChild(body, "Animator");
        rig.animator = rigObject.AddComponent<Animator>();
        rig.animator.runtimeAnimatorController = HumanAnimations;
        rigObject.AddComponent<CharacterAnimator>();
        rig.rootBone = Prefab.CreateChild(rigObject, "Hips");
        rig.meshRenderer = Prefab.CreateChild(rigObject, "Mesh").AddComponent<SkinnedMeshRenderer>();
        rig.head = Part(rigObject, "Head", new Vector3(0f, 1.75f, 0f));
        BoxCollider head = rig.head.AddComponent<BoxCollider>();
        head.size = new Vector3(0.3f, 0.3f, 0.3f);
        head.material = Materials["Flesh"];
        DamagePoint headPoint = rig.head.AddComponent<DamagePoint>();
        headPoint.damageController = damage;
        headPoint.damageMultiplier = 2f;
        rig.rightHand = Part(rigObject, "Hand_R", new Vector3(0.15f, 1.2f, 0.3f));
        rig.leftHand = Part(rigObject, "Hand_L", new Vector3(-0.15f, 1.2f, 0.3f));
        rig.rightUnarmedObject = Fist(rigObject, "Fist_R", new Vector3(0.15f, 1.2f, 0.6f), character);
        rig.leftUnarmedObject = Fist(rigObject, "Fist_L", new Vector3(-0.15f, 1.2f, 0.35f), character);
        GameObject vision = Part(rigObject, "Vision", Vector3.up);
        vision.AddComponent<SphereCollider>().isTrigger = true;
        rig.visionSensor = vision.AddComponent<TriggerSensor>();
        rig.hearingSensor = Part(rigObject, "Hearing", Vector3.up).AddComponent<RangeSensor>();
        rig.puppetMasterObject = Part(body, "PuppetMaster", Vector3.zero);
        rig.puppetMasterObject.AddComponent<PuppetMaster>();
        SkinRigger rigger = body.AddComponent<SkinRigger>();
        rigger.character = character;
        rigger.skinRigs.Add(rig);

        GameObject ik = Prefab.CreateChild(body, "IK");
        SetAimIK setAim = ik.AddComponent<SetAimIK>();
        setAim.character = character;
        setAim.aimIK = ik.AddComponent<AimIK>();
        setAim.aimIK.solver.bones = new[] { new IKSolver.Bone(), new IKSolver.Bone(), new IKSolver.Bone(), new IKSolver.Bone() };
        setAim.limbIK = ik.AddComponent<LimbIK>();
        setAim.aimController = ik.AddComponent<AimController>();
        setAim.secondHandOnGun = ik.AddComponent<SecondHandOnGun>();
        return root;
    }

    /// The human animator controller: a melee or unarmed swing on the Attack trigger, and the walk cycle of the hero
    /// (Speed) and of the others (Forward).
    static readonly RuntimeAnimatorController HumanAnimations = Scenes.Controller(
        Scenes.Clip("Attack", 0.7f, false, (0.45f, "MeleeEnd")),
        Scenes.Clip("Speed", 0.8f, true, (0.2f, "FootL"), (0.6f, "FootR")),
        Scenes.Clip("Forward", 0.8f, true, (0.2f, "FootL"), (0.6f, "FootR")));

    static GameObject Part(GameObject parent, string name, Vector3 position)
    {
        GameObject part = Prefab.CreateChild(parent, name);
        part.transform.localPosition = position;
        part.layer = name == "Head" ? 0 : IgnoreRaycast;
        return part;
    }

    static GameObject Fist(GameObject parent, string name, Vector3 position, CharacterController character)
    {
        GameObject fist = Part(parent, name, position);
        SphereCollider sphere = fist.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 0.15f;
        DamageEmitter emitter = fist.AddComponent<DamageEmitter>();
        emitter.character = character;
        emitter.damage = 8;
        emitter.hitSFXGroup = HitSfx();
        return fist;
    }

    // ---- scene objects ----

    /// A character CharacterGenerator makes from its asset while the scene is edited (the generator's editor use: the
    /// generator's instance is the one of this scene, and it has the value it had after); the character is saved in the scene.
    public static CharacterController Character(CharacterData data, Vector3 position, Quaternion rotation)
    {
        CharacterGenerator kept = CharacterGenerator.instance;
        CharacterGenerator.instance = Object.FindObjectOfType<CharacterGenerator>(true);
        CharacterController character = CharacterGenerator.Create(data, position, rotation);
        CharacterGenerator.instance = kept;
        return character;
    }

    /// A SpawnerSingle that has CharacterGenerator make the character from its asset when the level starts.
    public static SpawnerSingle Spawner(CharacterData data, Vector3 position, Quaternion rotation)
    {
        SpawnerSingle spawner = new GameObject("Spawner " + data.name).AddComponent<SpawnerSingle>();
        spawner.transform.position = position;
        spawner.transform.rotation = rotation;
        spawner.characterData = data;
        return spawner;
    }

    /// The hero (his PlayerController marks him for the triggers, his inventory is the Backpack), his root kept across
    /// loads by the JaldaTro component, with its KeyboardMapper (markers, cameras, toolbelt); GameController owns both; and the windows and menus of the HUD that act on his containers (TownUi).
    /// Part of the lasting part: a scene calls it when Base() built that.
    public static CharacterController Player(CharacterData data, Vector3 position)
    {
        CharacterController hero = Character(data, position, Quaternion.identity);
        hero.transform.root.gameObject.AddComponent<global::JaldaTro.JaldaTro>();
        hero.gameObject.AddComponent<PlayerController>();
        hero.GetComponent<ItemContainer>().title = "Backpack";
        GameObject pointerMarker = Marker(hero, "PointerMarker"), cameraMarker = Marker(hero, "CameraMarker");
        Mapper = Keep(new GameObject("Player Input")).AddComponent<KeyboardMapper>();
        Mapper.character = hero;
        Mapper.toolbeltItemContainer = hero.GetComponents<ItemContainer>()[1];
        Mapper.pointerMaker = pointerMarker;
        Mapper.cameraMaker = cameraMarker;
        Mapper.raycastLayerMask = 1;
        Mapper.objCamera = GameObject.Find("MainCamera");
        Mapper.objCameraVirtual = GameObject.Find("CM_vcam");
        Mapper.objCameraTargetGroup = GameObject.Find("CameraTargetGroup");
        // The camera follows the group of the hero and the camera marker, so it looks ahead toward the cursor.
        CinemachineTargetGroup group = Mapper.objCameraTargetGroup.GetComponent<CinemachineTargetGroup>();
        group.AddMember(hero.transform, 1f, 0.5f);
        group.AddMember(Mapper.cameraMaker.transform, 0.5f, 0.5f);
        Mapper.objCameraVirtual.GetComponent<CinemachineVirtualCamera>().Follow = group.transform;
        FootstepsController footsteps = hero.gameObject.AddComponent<FootstepsController>();
        footsteps.character = hero;
        footsteps.footsteps["Concrete"] = Sfx("Footstep Concrete", false);
        GameController game = Managers.GetComponent<GameController>();
        game.heroCharacter = hero;
        game.playerController = Mapper;
        TownUi(hero);
        return hero;
    }

    /// A marker built under the hero's root, which MoveToRoot makes a root object of its own at Start.
    static GameObject Marker(CharacterController hero, string name)
    {
        GameObject marker = new GameObject(name);
        marker.transform.SetParent(hero.transform.root, false);
        marker.AddComponent<MoveToRoot>();
        return marker;
    }

    public static WorldItem WorldItem(ItemBase item, int quantity, Vector3 position)
    {
        WorldItem worldItem = Object.Instantiate(item.prefab, position, Quaternion.identity).GetComponent<WorldItem>();
        worldItem.name = item.title;
        worldItem.quantity = quantity;
        return worldItem;
    }

    public static WorldItemContainer Box(string title, Vector3 position, params ItemRef[] items)
    {
        GameObject box = Cube(title, position + new Vector3(0f, 0.4f, 0f), new Vector3(1f, 0.8f, 0.6f), "Wood");
        WorldItemContainer container = box.AddComponent<WorldItemContainer>();
        container.itemContainer = box.AddComponent<ItemContainer>();
        container.itemContainer.title = title;
        container.itemContainer.inventory.AddRange(items);
        return container;
    }

    public static GameObject Cube(string name, Vector3 position, Vector3 size, string material)
    {
        GameObject cube = new GameObject(name);
        cube.transform.position = position;
        BoxCollider box = cube.AddComponent<BoxCollider>();
        box.size = size;
        box.material = Materials[material];
        return cube;
    }

    // ---- HUD ----

    static void Hud()
    {
        Canvas = Keep(ScreenCanvas("HUD", 0));
        ItemWindow("Toolbelt", 5, true, new Vector2(0f, -480f));
        ItemContainerUi loot = ItemWindow("GenericItemContainer", 8, false, new Vector2(0f, 100f));
        FollowWorldPosition follow = loot.gameObject.AddComponent<FollowWorldPosition>();
        follow.ItemContainerUi = loot;
        follow.panel = loot.itemContainerPanel;
        UiButton("Close", loot.itemContainerPanel.transform, new Vector2(0f, -70f), loot.CloseWindow);

        GameObject bar = UiPrefab("HealthBar", 100f, 10f);
        HealthBarUi healthBar = bar.AddComponent<HealthBarUi>();
        healthBar.rectTransform = (RectTransform)bar.transform;
        healthBar.backgroundObj = (RectTransform)UiImage(bar, "HealthBar Back", "healthbar-back").transform;
        healthBar.foregroundObj = (RectTransform)UiImage(bar, "HealthBar Fill", "healthbar-fill").transform;
        HealthBarController bars = Canvas.AddComponent<HealthBarController>();
        bars.healthBarUiPrefab = bar;
        bars.canvasParent = Canvas.transform;

        GameObject value = UiPrefab("FloatingValue", 120f, 30f);
        value.AddComponent<FloatingValueUi>().valueText = value.AddComponent<TextMeshProUGUI>();
        FloatingValuesController values = Canvas.AddComponent<FloatingValuesController>();
        values.floatingValueUiPrefab = value;
        values.canvasParent = Canvas.transform;

        CursorController cursor = Canvas.AddComponent<CursorController>();
        cursor.pointerImage = Ui("Cursor", Canvas.transform, Vector2.zero, new Vector2(32f, 32f)).AddComponent<Image>();
        cursor.defaultCursor = new Texture2D(32, 32) { name = "cursor-default" };
        cursor.crosshairCursor = new Texture2D(32, 32) { name = "cursor-crosshair" };
        cursor.pickCursor = new Texture2D(32, 32) { name = "cursor-pick" };
        cursor.dialogCursor = new Texture2D(32, 32) { name = "cursor-dialog" };

        GameObject pause = Ui("Pause Menu Panel", Canvas.transform, Vector2.zero, new Vector2(600f, 400f));
        pause.AddComponent<UiAnimator>();
        Ui("Pause Title", pause.transform, new Vector2(0f, 150f), new Vector2(400f, 60f)).AddComponent<TextMeshProUGUI>().text = "PAUSED";
        pause.SetActive(false);
        Menu("Pause Menu", pause, new PauseGameMenuItem { name = "Pause Game", openPanelName = "Pause Menu" },
            new ResumeGameMenuItem { name = "Resume Game", closePanelName = "Pause Menu" });
    }

    /// A menu panel driven by MenuManager (one per scene, made with the first menu).
    public static MenuController Menu(string panelName, GameObject panel, params IMenuItem[] items)
    {
        MenuManager manager = Object.FindObjectOfType<MenuManager>() ?? Canvas.AddComponent<MenuManager>();
        MenuController menu = Keep(new GameObject(panelName)).AddComponent<MenuController>();
        menu.panelName = panelName;
        menu.panel = panel;
        menu.menuItems.AddRange(items);
        manager.menuControllers.Add(menu);
        return menu;
    }

    /// An ItemContainerUi window for the container title the code opens (Toolbelt, GenericItemContainer, ...); numbered
    /// slots show their key (JaldaTroTown.cs: Window, ShopSlot).
    public static ItemContainerUi ItemWindow(string title, int slots, bool numbered, Vector2 position)
    {
        ItemContainerUi ui = Window(title, slots, false, position, ShopSlot(title + " Slot", false));
        ui.showValueText = numbered;
        return ui;
    }

    /// A canvas over the whole screen that catches the pointer, scaled to the screen from 1920x1080: the HUD (0), a
    /// scene's own over it (1, going with the scene), the drag canvas over both (10).
    public static GameObject ScreenCanvas(string name, int sortingOrder)
    {
        GameObject canvas = Ui(name, null, new Vector2(960f, 540f), new Vector2(1920f, 1080f));
        canvas.AddComponent<Canvas>().sortingOrder = sortingOrder;
        CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.referenceResolution = new Vector2(1920f, 1080f);
        canvas.AddComponent<GraphicRaycaster>();
        return canvas;
    }

    public static GameObject Ui(string name, Transform parent, Vector2 position, Vector2 size)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rect = (RectTransform)go.transform;
        rect.SetParent(parent, false);
        rect.sizeDelta = size;
        rect.localPosition = position;
        return go;
    }

    static GameObject UiPrefab(string name, float width, float height)
    {
        GameObject prefab = Prefab.Create(name);
        ((RectTransform)prefab.AddComponent<RectTransform>()).sizeDelta = new Vector2(width, height);
        return prefab;
    }

    static GameObject UiChild(GameObject parent, string name)
    {
        GameObject child = Prefab.CreateChild(parent, name);
        RectTransform rect = child.AddComponent<RectTransform>();
        rect.sizeDelta = ((RectTransform)parent.transform).sizeDelta;
        return child;
    }

    static Image UiImage(GameObject parent, string name, string sprite)
    {
        Image image = UiChild(parent, name).AddComponent<Image>();
        if (sprite != null)
            image.sprite = Sprite.Create(new Texture2D(8, 8) { name = sprite }, new Rect(0, 0, 8, 8), Vector2.zero);
        return image;
    }
}
