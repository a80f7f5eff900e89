// Scene builders: two JaldaTro levels with NPCs, built on JaldaTroLevel.Base() (managers, assets, cameras, HUD).
// "jaldatro-zombie": the hero, a zombie (BehaviorZombie with vision, hearing, claws and ZombieSounds) that idles out of
// sight and earshot, and an EnemySpawner that copies a saved zombie to its spawn points.
// "jaldatro-npcs": the hero, a guard on the hand-written state machine (BehaviorCharacter) holding a pistol, a
// villager in a relaxed idle and a still pose (BehaviorSimple, StillAnimator), a ranger whose behaviour is a NodeCanvas
// graph (its blackboard; the graph asset is editor data) followed by the AI debug overlay, and the spawners:
// SpawnerSingle from a CharacterData (model, material, attachments, items, hit points), a corpse with saved bones and a
// random character, and SpawnerV2 groups (one on start, one twice with the same id, one waiting for an encounter).
// Only scene data: the game's own classes do the rest.
using System.Collections.Generic;
using JaldaTro;
using JaldaTro.MaxRaider;
using NodeCanvas.Framework;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using CharacterController = JaldaTro.CharacterController;

public static partial class JaldaTroLevel
{
    public const string ZombieScene = "jaldatro-zombie", NpcScene = "jaldatro-npcs";

    public static CharacterController Zombie, Guard, Villager, Ranger;
    public static GameObject ZombiePrefab;
    public static CharacterData MerchantData;
    public static CharacterRandom RaiderTemplate;
    public static BehaviorDebugerUi DebugOverlay;

    public static void BuildZombie()
    {
        if (Base(new Vector3(0f, 0f, -8f)))
        {
            Hero = Player(Asset("player-character", "", PlayerFaction, 100, 2, new ItemRef(Ammo, 16)), new Vector3(0f, 0f, -8f));
            Hero.GetComponents<ItemContainer>()[1].AddItem(new ItemFirearmRef(Pistol, 1, Ammo, Pistol.ammoCapacity, 0, 1000));
        }
        Zombie = ZombieCharacter(Asset("zombie", "01", EnemyFaction, 40, 0), new Vector3(0f, 0f, 1f));

        // The zombie the spawner copies, saved inactive in the scene.
        ZombiePrefab = ZombieCharacter(Asset("crawler", "", EnemyFaction, 40, 0), new Vector3(0f, 0f, 30f)).transform.root.gameObject;
        ZombiePrefab.SetActive(false);
        EnemySpawner spawner = new GameObject("Enemy Spawner").AddComponent<EnemySpawner>();
        spawner.enemyPrefab = ZombiePrefab;
        spawner.quantity = 2;
        foreach (Vector3 point in new[] { new Vector3(-9f, 0f, 9f), new Vector3(9f, 0f, 9f), new Vector3(9f, 0f, 2f) })
            spawner.spawnPoints.Add(Point("Zombie Spawn", point));
    }

    /// The zombie's animator controller: each claw (AttackL, AttackR, Attack) lands with its Hit event.
    static readonly RuntimeAnimatorController ZombieAnimations = Scenes.Controller(
        Scenes.Clip("AttackL", 1f, false, (0.5f, "Hit")),
        Scenes.Clip("AttackR", 1f, false, (0.5f, "Hit")),
        Scenes.Clip("Attack", 1f, false, (0.5f, "Hit")));

    /// A zombie: agent, eyes (SensorVision, 6 units), ears (trigger + kinematic body), BehaviorZombie and ZombieSounds.
    static CharacterController ZombieCharacter(CharacterData data, Vector3 position)
    {
        CharacterController zombie = Npc(data, position, Quaternion.Euler(0f, 180f, 0f), 1.5f);
        zombie.animator.runtimeAnimatorController = ZombieAnimations;
        SensorVision vision = Eyes(zombie, 6f);
        GameObject ears = Part(zombie.animator.gameObject, "Ears", Vector3.up);
        ears.AddComponent<SphereCollider>().isTrigger = true;
        ears.AddComponent<Rigidbody>().isKinematic = true;
        BehaviorZombie behavior = zombie.gameObject.AddComponent<BehaviorZombie>();
        behavior.character = zombie;
        behavior.sensorVision = vision;
        behavior.sensorHearing = ears.AddComponent<SensorHearing>();
        behavior.attackDistance = 0.9f;
        ZombieSounds sounds = zombie.gameObject.AddComponent<ZombieSounds>();
        sounds.character = zombie;
        sounds.damageController = zombie.damageController;
        sounds.attackSounds.Add(AudioClip.Create("zombie-attack", 22050, 1, 44100, false));
        sounds.injurySounds.Add(AudioClip.Create("zombie-injury", 22050, 1, 44100, false));
        sounds.deathSounds.Add(AudioClip.Create("zombie-death", 22050, 1, 44100, false));
        return zombie;
    }

    public static void BuildNpcs()
    {
        if (Base(new Vector3(0f, 0f, -4f)))
            Hero = Player(Asset("player-character", "", PlayerFaction, 100, 20, new ItemRef(Ammo, 16)), new Vector3(0f, 0f, -4f));

        // The guard is saved holding its pistol (equipped in the editor with the game's own command).
        Guard = Npc(Asset("guard", "01", EnemyFaction, 100, 2, new ItemRef(Pistol, 1), new ItemRef(Ammo, 8)), new Vector3(-8f, 0f, 4f), Quaternion.Euler(0f, 135f, 0f), 1.25f);
        SensorVision eyes = Eyes(Guard, 25f);
        eyes.raycastTimer = 0f;
        BehaviorCharacter behavior = Guard.gameObject.AddComponent<BehaviorCharacter>();
        behavior.character = Guard;
        behavior.sensorVision = eyes;
        new EquipItemCommand(Guard.itemContainer.GetItem(Pistol), Guard).Execute();

        Villager = Npc(Asset("villager", "01", EnemyFaction, 100, 0), new Vector3(-10f, 0f, -4f), Quaternion.identity, 1.25f);
        Villager.gameObject.AddComponent<BehaviorSimple>().character = Villager;
        StillAnimator still = Villager.gameObject.AddComponent<StillAnimator>();
        still.animator = Villager.animator;
        still.stillPosition = StillPositions.sit;

        Ranger = Npc(Asset("ranger", "01", EnemyFaction, 100, 2, new ItemRef(Pistol, 1), new ItemRef(Ammo, 16), new ItemRef(Machete, 1)), new Vector3(4f, 0f, -10f), Quaternion.identity, 1.25f);
        Blackboard bb = Ranger.GetComponent<Blackboard>();
        bb.SetVariableValue("character", Ranger);
        bb.SetVariableValue("target", Hero.transform);
        bb.SetVariableValue("targetPosition", Vector3.zero);
        bb.SetVariableValue("position", new Vector3(4f, 0f, -4f));
        bb.SetVariableValue("attackDistance", 16f);
        bb.AddVariable<ItemRef>("itemRef", Ranger.itemContainer.GetItem(Pistol));
        bb.SetVariableValue("round", 0);
        bb.SetVariableValue("currentState", "Idle");
        DebugOverlay = Overlay(ScreenCanvas("AI Debug Canvas", 1));
        DebugOverlay.Initialize(Ranger);

        CharacterGenerator generator = Object.FindObjectOfType<CharacterGenerator>(true);
        ModelData bodyB = generator.modelList[1];

        MerchantData = Asset("merchant", "01", EnemyFaction, 80, 3, new ItemRef(Pistol, 1), new ItemRef(Money, 40));
        MerchantData.maxHitpoints = 120;
        MerchantData.bodyModelData = bodyB;
        MerchantData.bodyMaterialNumber = 1;
        MerchantData.headAttachmentPrefab = generator.attachmentList[0];
        MerchantData.faceAttachmentPrefab = generator.attachmentList[1];
        Spawner(MerchantData, new Vector3(4f, 0f, 10f), Quaternion.Euler(0f, 180f, 0f));

        CharacterData corpse = Asset("corpse", "01", EnemyFaction, 0, 0);
        corpse.isDead = true;
        corpse.bones.Add(new DataBone("Head", new Vector3(-4f, 0.2f, 10.5f), Quaternion.Euler(90f, 0f, 0f)));
        Spawner(corpse, new Vector3(-4f, 0f, 10f), Quaternion.identity);

        RaiderTemplate = ScriptableObject.CreateInstance<CharacterRandom>();
        RaiderTemplate.name = "Raider";
        RaiderTemplate.faction = EnemyFaction;
        RaiderTemplate.hitpoints = RaiderTemplate.maxHitpoints = 60;
        RaiderTemplate.armor = 1;
        RaiderTemplate.bodyModelList.AddRange(generator.modelList);
        RaiderTemplate.headAttachmentPrefabList.Add(generator.attachmentList[0]);
        RaiderTemplate.randomFirearm.Add(Pistol);
        RaiderTemplate.randomMeleeWeapon.Add(Machete);
        RaiderTemplate.randomItems.Add(new RandomItem { item = Medkit, probability = 100, quantity = new Vector2(1, 2) });
        SpawnerSingle random = new GameObject("Spawner Raider").AddComponent<SpawnerSingle>();
        random.transform.position = new Vector3(10f, 0f, 10f);
        random.characterRandom = RaiderTemplate;
        random.id = "r1";

        CharacterData patrol = Asset("patrol", "01", EnemyFaction, 100, 2);
        GroupSpawner("Spawner Patrol", "patrol-1", true, "patrol", patrol, new Vector3(-10f, 0f, 10f), new Vector3(10f, 0f, 6f), new Vector3(10f, 0f, 2f), new Vector3(0f, 0f, 11f));
        GroupSpawner("Spawner Patrol Again", "patrol-1", true, "patrol", patrol, new Vector3(-10f, 0f, 8f), new Vector3(8f, 0f, 6f), new Vector3(8f, 0f, 2f), new Vector3(-2f, 0f, 11f));
        CharacterData ambush = Asset("ambusher", "01", EnemyFaction, 100, 2);
        GroupSpawner("Spawner Ambush", "ambush-1", false, "ambush", ambush, new Vector3(11f, 0f, -11f));
    }

    /// A SpawnerV2 (useId) with one group: the data's character at the first point, two random raiders at the others.
    static SpawnerV2 GroupSpawner(string name, string id, bool onStart, string group, CharacterData data, params Vector3[] points)
    {
        SpawnerV2 spawner = new GameObject(name).AddComponent<SpawnerV2>();
        spawner.useId = true;
        spawner.spawnerId = id;
        spawner.spawnOnStart = onStart;
        spawner.spawnGroupName = onStart ? group : "";
        SpawnGroup spawnGroup = new SpawnGroup { name = group };
        spawnGroup.spawnEntities.Add(new SpawnEntity { single = true, spawnPoint = Point(name + " Point", points[0]), characterData = data });
        if (points.Length > 1)
        {
            SpawnEntity raiders = new SpawnEntity { quantity = 2, characterRandom = RaiderTemplate };
            for (int i = 1; i < points.Length; i++)
                raiders.spawnPointList.Add(Point(name + " Point", points[i]));
            spawnGroup.spawnEntities.Add(raiders);
        }
        spawner.spawnGroupsList.Add(spawnGroup);
        return spawner;
    }

    /// A character made by the generator with a NavMeshAgent of the given speed.
    static CharacterController Npc(CharacterData data, Vector3 position, Quaternion rotation, float speed)
    {
        CharacterController npc = Character(data, position, rotation);
        npc.navMeshAgent = npc.gameObject.AddComponent<NavMeshAgent>();
        npc.navMeshAgent.speed = speed;
        return npc;
    }

    /// SensorVision at eye height, raycasting against the Default layer.
    static SensorVision Eyes(CharacterController character, float viewDistance)
    {
        SensorVision vision = Part(character.animator.gameObject, "Eyes", Vector3.up).AddComponent<SensorVision>();
        vision.visionCharacter = character;
        vision.viewDistance = viewDistance;
        vision.raycastLayerMask = 1;
        return vision;
    }

    static Transform Point(string name, Vector3 position)
    {
        GameObject point = new GameObject(name);
        point.transform.position = position;
        return point.transform;
    }

    /// The AI debug panel: a title and a column of rows (label, value) made from its row prefab.
    static BehaviorDebugerUi Overlay(GameObject canvas)
    {
        GameObject panel = Ui("AI Debug", canvas.transform, Vector2.zero, new Vector2(260f, 140f));
        BehaviorDebugerUi debug = panel.AddComponent<BehaviorDebugerUi>();
        debug.windowTransform = panel.transform;
        debug.titleUi = Ui("AI Debug Title", panel.transform, new Vector2(0f, 55f), new Vector2(260f, 30f)).AddComponent<TextMeshProUGUI>();
        debug.dataContainer = Ui("AI Debug Rows", panel.transform, new Vector2(0f, -15f), new Vector2(260f, 110f)).transform;
        debug.dataContainer.gameObject.AddComponent<VerticalLayoutGroup>();
        GameObject row = UiPrefab("AI Debug Row", 260f, 25f);
        BehaviorDebugerDataUi data = row.AddComponent<BehaviorDebugerDataUi>();
        data.labelText = UiChild(row, "Label").AddComponent<TextMeshProUGUI>();
        data.valueText = UiChild(row, "Value").AddComponent<TextMeshProUGUI>();
        debug.behaviorDataUiPrefab = row;
        debug.whiteColor = Color.white;
        debug.redColor = Color.red;
        debug.blueColor = Color.blue;
        debug.greenColor = Color.green;
        debug.grayColor = Color.gray;
        debug.magentaColor = Color.magenta;
        return debug;
    }
}
