// The Sydetec "game" scene: GameManager and its managers, the player, camera, UI (toolbelt, inventory, barter panels,
// tooltip, context menu, activity feed, health bars, cursor, dialogs, in-game menu, fade curtain), the item catalogue
// and the Input buttons the code reads. Levels load it additively (SceneController); it stays across level loads.
using Fungus;
using Sydetec;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SydetecParts;
using CharacterController = Sydetec.CharacterController;
using ContextMenu = Sydetec.ContextMenu;
using DontDestroyOnLoad = Sydetec.DontDestroyOnLoad;

public static partial class SydetecGame
{
    /// <summary>
    /// Everything here is created in code in dependency order: buttons, GameManager and its
    /// managers, catalogue, camera, player, then the UI and the story, which both read fields set
    /// earlier.
    /// </summary>
    public static void Build()
    {
        Input.MapButton("Walk", KeyCode.LeftShift);
        Input.MapButton("Action", KeyCode.E);
        Input.MapButton("AlwaysAttack", KeyCode.Space);
        // Builds "Equip 1" to "Equip 4" on the number-row keys 1 to 4, because the KeyCode digit
        // values are consecutive from Alpha0.
        for (int i = 1; i <= 4; i++)
        {
            // Four buttons, the same count as the toolbelt slots made in BuildUi.
            Input.MapButton("Equip " + i, KeyCode.Alpha0 + i);
        }

        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.questSystem = Child(gm.gameObject, "QuestSystem", Vector3.zero).AddComponent<QuestSystem>();
        gm.dataManager = Child(gm.gameObject, "DataManager", Vector3.zero).AddComponent<DataManager>();
        gm.storyController = Child(gm.gameObject, "StoryController", Vector3.zero).AddComponent<StoryController>();
        gm.vehicleManager = Child(gm.gameObject, "VehicleManager", Vector3.zero).AddComponent<VehicleManager>();
        gm.factionManager = Child(gm.gameObject, "FactionManager", Vector3.zero).AddComponent<FactionManager>();
        // Rows and columns in Factions order (Player, Civilians, Criminals): criminals and the others are hostile.
        bool[][] stances = { new[] { false, false, true }, new[] { false, false, true }, new[] { true, true, false } };
        for (int i = 0; i < stances.Length; i++)
        {
            // The cast relies on Factions listing Player, Civilians, Criminals as 0, 1, 2,
            // matching the rows; adding a faction needs a new row and a new column in every row.
            gm.factionManager.factionList.Add(new FactionData { faction = (Factions)i, stance = new System.Collections.Generic.List<bool>(stances[i]) });
        }
        gm.itemLibrary = Child(gm.gameObject, "ItemLibrary", Vector3.zero).AddComponent<ItemLibrary>();
        gm.itemLibrary.items.AddRange(Items());
        gm.soundTringerPrefab = SoundTriggerPrefab();
        gm.friendColor = new Color(0f, 1f, 0f, 1f);
        gm.enemyColor = new Color(1f, 0f, 0f, 1f);
        gm.objectColor = new Color(1f, 1f, 1f, 1f);
        gm.clueColor = new Color(1f, 0.8f, 0f, 1f);

        GameObject rig = new GameObject("CameraRig");
        // The rig and the camera under it are kept when levels load.
        rig.AddComponent<DontDestroyOnLoad>();
        // The key headings are offsets on the rig's yaw: at 225, Vertical walks towards +z, the top of the screen.
        rig.transform.rotation = Quaternion.Euler(0f, 225f, 0f);
        GameObject camObj = Child(rig, "MainCamera", Vector3.zero);
        camObj.tag = "MainCamera";
        // Twenty units straight above the rig, looking down; the rig's yaw then turns the view on
        // screen.
        camObj.transform.position = new Vector3(0f, 20f, 0f);
        camObj.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Camera cam = camObj.AddComponent<Camera>();
        // Straight down, 50 screen pixels a unit: world (x, z) is at screen (960 + 50x, 540 + 50z).
        cam.orthographic = true;
        // Half the view height in units: 21.6 units over 1080 pixels gives the 50 pixels a unit
        // used above.
        cam.orthographicSize = 10.8f;
        camObj.AddComponent<EasyOutlineSystem>();

        CharacterController player = NewCharacter(null, "Player", Factions.Player, 100, Vector3.zero, 0f);
        player.gameObject.layer = PlayerLayer;
        PlayerController pc = player.gameObject.AddComponent<PlayerController>();
        pc.character = player;
        pc.behavior = player.gameObject.AddComponent<BehaviorBase>();
        pc.behavior.character = player;
        pc.camera = cam;
        pc.cameraRig = rig;
        // Every layer but Ignore Raycast and the player's own, so the player's pointer rays pass
        // through its own body, bullets and sound triggers.
        pc.raycastLayerMask = ~((1 << IgnoreRaycastLayer) | (1 << PlayerLayer));
        pc.Marker = new GameObject("MovementMarker");
        pc.Marker.AddComponent<PlayerMovementMarker>();
        pc.Marker.AddComponent<MeshRenderer>();
        pc.markerPointer = new GameObject("MarkerPointer");
        // Only the pointer gets DontDestroyOnLoad here; the marker itself is a plain scene object.
        pc.markerPointer.AddComponent<DontDestroyOnLoad>();
        gm.playerCharacter = player;
        gm.playerController = pc;

        // BuildUi comes before BuildStory, which is handed gm.uiManager.
        gm.uiManager = BuildUi(gm, pc);
        BuildStory(gm, gm.uiManager);
    }

    /// A simple item, a weapon, a consumable, a trap and a camera.
    public static Item[] Catalogue()
    {
        ItemWeapon pistol = NewItem<ItemWeapon>("Pistol", ItemType.weapon, 250, "A snub-nosed revolver.");
        pistol.damage = 5;
        pistol.firingSpeed = 0.5f;
        pistol.holdablePrefab = HeldPistolPrefab();
        pistol.bulletPrefab = BulletPrefab();
        pistol.handPosition = new Vector3(0f, 0f, 0.02f);
        pistol.handScale = new Vector3(0.1f, 0.1f, 0.1f);
        return new Item[]
        {
            NewItem<Item>("Notebook", ItemType.simple, 5, "Notes on the case."),
            pistol,
            NewItem<Item>("Medkit", ItemType.consumable, 40, "Heals wounds."),
            NewItem<Item>("BearTrap", ItemType.trap, 60, "Snaps shut on whoever steps in."),
            NewItem<Item>("Camera", ItemType.simple, 60, "A photographer's camera.")
        };
    }

    static GameObject HeldPistolPrefab()
    {
        // A true result means the prefab was built by an earlier call and is returned whole; a
        // false one gives a new empty object for the rest of the method to fill, so each prefab is
        // built once.
        if (MadeBefore("PistolInHand", out GameObject prefab))
        {
            return prefab;
        }
        prefab.AddComponent<MeshRenderer>();
        HoldableItem holdable = prefab.AddComponent<HoldableItem>();
        holdable.itemName = "Pistol";
        holdable.useIK = true;
        // The IK target is placed by this Grip child, so moving it changes where the hand holds
        // the pistol.
        holdable.targetIK = Child(prefab, "Grip", new Vector3(0f, -0.1f, 0.1f)).transform;
        Firearm firearm = prefab.AddComponent<Firearm>();
        firearm.itemName = "Pistol";
        // Clear of the holder's capsule, so the bullet leaves it.
        firearm.barrel = Child(prefab, "Barrel", new Vector3(0f, 0f, 0.5f)).transform;
        return prefab;
    }

    static GameObject BulletPrefab()
    {
        if (MadeBefore("Bullet", out GameObject prefab))
        {
            return prefab;
        }
        prefab.tag = "Bullet";
        // On Ignore Raycast, which the player's mask leaves out, so a flying bullet never catches
        // a click.
        prefab.layer = IgnoreRaycastLayer;
        // Without gravity the bullet keeps a straight line from the barrel.
        prefab.AddComponent<Rigidbody>().useGravity = false;
        prefab.AddComponent<SphereCollider>().radius = 0.05f;
        prefab.AddComponent<Bullet>();
        return prefab;
    }

    static GameObject SoundTriggerPrefab()
    {
        if (MadeBefore("SoundTrigger", out GameObject prefab))
        {
            return prefab;
        }
        prefab.tag = "Sound";
        prefab.layer = IgnoreRaycastLayer;
        // A trigger collider only reports overlaps; it never pushes characters.
        prefab.AddComponent<SphereCollider>().isTrigger = true;
        prefab.AddComponent<SoundTrigger>();
        return prefab;
    }

    /// The UI root: a screen canvas kept across loads, with every panel, dialog and controller UiManager names.
    public static UiManager BuildUi(GameManager gm, PlayerController pc)
    {
        GameObject root = new GameObject("UI", typeof(RectTransform));
        RectTransform rootRect = (RectTransform)root.transform;
        rootRect.sizeDelta = new Vector2(Screen.width, Screen.height);
        // The root spans the screen and its centre is at half its width and height, for example
        // (960, 540) on 1920 by 1080.
        rootRect.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        Canvas canvas = root.AddComponent<Canvas>();
        GraphicRaycaster raycaster = root.AddComponent<GraphicRaycaster>();
        root.AddComponent<UiController>();
        root.AddComponent<DontDestroyOnLoad>();
        UiManager ui = root.AddComponent<UiManager>();
        ui.uiCanvas = new[] { canvas };
        Transform t = root.transform;
        // The EventSystem is a child of the UI root.
        EventSystem eventSystem = Ui(t, "EventSystem", 0f, 0f, 0f, 0f).AddComponent<EventSystem>();

        ui.inventoryUi = Ui(t, "InventoryUi", 0f, 0f, 0f, 0f).AddComponent<InventoryUi>();
        InventoryUi inv = ui.inventoryUi;
        // InventoryUi is handed the root canvas's raycaster and this EventSystem for its hit
        // tests.
        inv.m_Raycaster = raycaster;
        inv.m_EventSystem = eventSystem;
        pc.inventory = inv;
        ui.toolbelt = Panel(t, "Toolbelt", 960f, 60f, 440f, 100f);
        for (int i = 0; i < 4; i++)
        {
            // Four slots 100 pixels apart: x = 810, 910, 1010, 1110, centred on the panel's 960.
            inv.toolbeltSlots.Add(Slot(ui.toolbelt.transform, "ToolbeltSlot" + (i + 1), 810f + 100f * i, 60f));
        }
        ui.inventory = Panel(t, "Inventory", 1600f, 300f, 440f, 320f);
        for (int i = 0; i < 8; i++)
        {
            // Two rows of four: i % 4 picks the column (x 1450 to 1750), i / 4 the row (y 400,
            // then 300); slot 5 sits at (1450, 300).
            inv.inventorySlots.Add(Slot(ui.inventory.transform, "InventorySlot" + (i + 1), 1450f + 100f * (i % 4), 400f - 100f * (i / 4)));
        }
        inv.creditsText = Label(ui.inventory.transform, "Credits", 1600f, 180f, 300f, 40f, "");

        ui.sellItems = Panel(t, "SellItems", 300f, 300f, 300f, 200f);
        for (int i = 0; i < 2; i++)
        {
            // Two slots at x 250 and 350, centred on the panel's 300.
            inv.sellSlots.Add(Slot(ui.sellItems.transform, "SellSlot" + (i + 1), 250f + 100f * i, 300f));
        }
        ui.buyItems = Panel(t, "BuyItems", 300f, 650f, 300f, 300f);
        ui.barterUi = Ui(t, "Barter", 0f, 0f, 0f, 0f).AddComponent<BarterUi>();
        ui.barterUi.sellPanelTitle = Label(ui.sellItems.transform, "SellTitle", 300f, 370f, 280f, 40f, "");
        ui.barterUi.buyPanelTitle = Label(ui.buyItems.transform, "BuyTitle", 300f, 770f, 280f, 40f, "");
        GameObject buySlots = Ui(ui.buyItems.transform, "BuySlots", 300f, 640f, 280f, 200f);
        buySlots.AddComponent<VerticalLayoutGroup>();
        ui.barterUi.buySlotsContainer = buySlots.transform;
        // One object serves as both the slot container and the content container.
        ui.barterUi.buyContentContainer = buySlots.transform;

        BuildTooltip(ui, t);
        BuildContextMenu(ui, t);

        ui.activityMessages = Ui(t, "ActivityMessages", 400f, 980f, 600f, 160f);
        ui.activityMessages.AddComponent<VerticalLayoutGroup>();
        gm.activityMessageController = ui.activityMessages.AddComponent<ActivityMessageController>();
        gm.activityMessageController.activityMessagesContainer = ui.activityMessages.transform;
        gm.activityMessageController.activityMessageUiPrefab = ActivityMessagePrefab();

        ui.barChartManager = Ui(t, "BarCharts", 960f, 540f, 0f, 0f).AddComponent<UiBarChartManager>();
        ui.barChartManager.barChartPrefab = BarChartPrefab();

        ui.sayDialog = Dialog<SayDialog>(t, "SayDialog");
        ui.thinkDialog = Dialog<SayDialog>(t, "ThinkDialog");
        ui.slideshowDialog = Dialog<SayDialog>(t, "SlideshowDialog");
        ui.menuDialog = Dialog<MenuDialog>(t, "MenuDialog");

        GameObject menu = Ui(t, "InGameMenu", 960f, 540f, 400f, 300f);
        // The menu has its own Canvas, which is what ui.inGameMenu holds; a nested canvas needs
        // its own GraphicRaycaster for its buttons to get clicks.
        ui.inGameMenu = menu.AddComponent<Canvas>();
        menu.AddComponent<GraphicRaycaster>();
        UiButton(menu.transform, "ResumeButton", 960f, 580f, 300f, 60f, "Resume", ui.ActionResumeGame);
        UiButton(menu.transform, "QuitButton", 960f, 500f, 300f, 60f, "Quit", ui.ActionQuitApplication);

        gm.transitionController = Ui(t, "Transition", 960f, 540f, 0f, 0f).AddComponent<TransitionController>();
        GameObject curtain = Ui(gm.transitionController.transform, "Curtain", 960f, 540f, Screen.width, Screen.height);
        Img(curtain, true);
        // The curtain covers the whole screen; it starts fully transparent and inactive, so it
        // neither shows nor takes clicks until something turns it on.
        gm.transitionController.curtain = curtain.AddComponent<CanvasGroup>();
        gm.transitionController.curtain.alpha = 0f;
        curtain.SetActive(false);

        inv.itemCursorImage = Img(Ui(t, "ItemCursor", 0f, 0f, 80f, 80f), false);
        // The item cursor image is hidden at start.
        inv.itemCursorImage.gameObject.SetActive(false);

        // Added last, so it is the last sibling of the root and draws over the other panels built
        // before it.
        ui.cursorController = Ui(t, "Cursor", 0f, 0f, 0f, 0f).AddComponent<CursorController>();
        BuildCursor(ui.cursorController);
        return ui;
    }

    static T Dialog<T>(Transform parent, string name) where T : MonoBehaviour
    {
        // Every dialog shares one box, 800 by 200, centred at (960, 200).
        GameObject go = Ui(parent, name, 960f, 200f, 800f, 200f);
        T dialog = go.AddComponent<T>();
        // The component is added while the object is still active, and the dialog is hidden
        // afterwards.
        go.SetActive(false);
        return dialog;
    }

    static void BuildTooltip(UiManager ui, Transform t)
    {
        ui.tooltip = Ui(t, "Tooltip", 1600f, 650f, 400f, 250f);
        Img(ui.tooltip, false);
        TooltipController tip = ui.tooltip.AddComponent<TooltipController>();
        ui.tooltipController = tip;
        Transform tt = ui.tooltip.transform;
        tip.titleText = Label(tt, "TooltipTitle", 1600f, 750f, 380f, 40f, "");
        tip.itemImage = Img(Ui(tt, "TooltipImage", 1460f, 660f, 100f, 100f), false);
        tip.dataPanel = Ui(tt, "TooltipData", 1660f, 660f, 260f, 120f);
        // Data rows step down 30 pixels from the top of the data panel: 705, 675, 645, 615.
        tip.damageData = Ui(tip.dataPanel.transform, "DamageRow", 1660f, 705f, 260f, 30f);
        tip.damageText = Label(tip.damageData.transform, "DamageText", 1660f, 705f, 260f, 30f, "");
        tip.speedData = Ui(tip.dataPanel.transform, "SpeedRow", 1660f, 675f, 260f, 30f);
        tip.speedText = Label(tip.speedData.transform, "SpeedText", 1660f, 675f, 260f, 30f, "");
        tip.reloadData = Ui(tip.dataPanel.transform, "ReloadRow", 1660f, 645f, 260f, 30f);
        tip.reloadText = Label(tip.reloadData.transform, "ReloadText", 1660f, 645f, 260f, 30f, "");
        tip.valueData = Ui(tip.dataPanel.transform, "ValueRow", 1660f, 615f, 260f, 30f);
        tip.valueText = Label(tip.valueData.transform, "ValueText", 1660f, 615f, 260f, 30f, "");
        tip.descriptionPanel = Ui(tt, "TooltipDescription", 1600f, 560f, 380f, 60f);
        tip.descriptionText = Label(tip.descriptionPanel.transform, "DescriptionText", 1600f, 560f, 380f, 60f, "");
        // Position 1 above the toolbelt (inventory closed), 2 above the inventory, 3 above that during a dialog.
        tip.tooltipPosition1 = Ui(t, "TooltipPosition1", 960f, 260f, 0f, 0f).transform;
        tip.tooltipPosition2 = Ui(t, "TooltipPosition2", 1600f, 650f, 0f, 0f).transform;
        tip.tooltipPosition3 = Ui(t, "TooltipPosition3", 1600f, 850f, 0f, 0f).transform;
    }

    static void BuildContextMenu(UiManager ui, Transform t)
    {
        ui.contextMenu = Panel(t, "ContextMenu", 960f, 540f, 200f, 120f);
        // The menu's top-left corner goes to the mouse; its buttons stack downwards, 40 pixels each.
        ((RectTransform)ui.contextMenu.transform).pivot = new Vector2(0f, 1f);
        ui.contextMenu.AddComponent<VerticalLayoutGroup>();
        ui.contextMenuController = ui.contextMenu.AddComponent<ContextMenu>();
        ui.contextMenuController.buttonsContainer = ui.contextMenu.transform;
        // Kept under a fixed path, so a later call reuses the button prefab instead of building a
        // second one.
        GameObject prefab = Prefab.Get("Sydetec/ContextMenuButton");
        if (prefab == null)
        {
            prefab = Prefab.Create("Sydetec/ContextMenuButton");
            prefab.name = "ContextMenuButton";
            // The button is as wide as the 200-pixel menu.
            prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(200f, 40f);
            Img(prefab, true);
            ContextMenuButton button = prefab.AddComponent<ContextMenuButton>();
            prefab.AddComponent<Button>().onClick.AddListener(button.OnClick);
            button.buttonText = Label(prefab.transform, "ButtonText", 0f, 0f, 200f, 40f, "");
        }
        ui.contextMenuController.buttonPrefab = prefab;
    }

    static GameObject ActivityMessagePrefab()
    {
        if (MadeBefore("ActivityMessage", out GameObject prefab))
        {
            return prefab;
        }
        prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(600f, 50f);
        ActivityMessageUi message = prefab.AddComponent<ActivityMessageUi>();
        message.buttonImage = Img(prefab, true);
        prefab.AddComponent<Button>().onClick.AddListener(message.OnClick);
        message.textUi = Label(prefab.transform, "MessageText", 0f, 0f, 600f, 50f, "");
        return prefab;
    }

    static GameObject BarChartPrefab()
    {
        if (MadeBefore("BarChart", out GameObject prefab))
        {
            return prefab;
        }
        UiBarChart bar = prefab.AddComponent<UiBarChart>();
        bar.rectTransform = prefab.AddComponent<RectTransform>();
        bar.rectTransform.sizeDelta = new Vector2(100f, 12f);
        bar.backgroundImg = Img(Ui(prefab.transform, "BarBackground", 0f, 0f, 100f, 12f), false);
        bar.backgroundObj = bar.backgroundImg.rectTransform;
        // Background and foreground start the same size, 100 by 12, over each other.
        bar.foregroundImg = Img(Ui(prefab.transform, "BarForeground", 0f, 0f, 100f, 12f), false);
        bar.foregroundObj = bar.foregroundImg.rectTransform;
        return prefab;
    }

    static void BuildCursor(CursorController cursor)
    {
        cursor.mousePointerImage = Img(Ui(cursor.transform, "MousePointer", 0f, 0f, 32f, 32f), false);
        cursor.cancelCursor = Tex("cursor cancel");
        cursor.clueCursor = Tex("cursor clue");
        cursor.crosshairCursor = Tex("cursor crosshair");
        // Half the 32-pixel pointer image each way.
        cursor.crosshairCursorPosition = new Vector2(-16f, 16f);
        cursor.defaultCursor = Tex("cursor default");
        cursor.dialogCursor = Tex("cursor dialog");
        cursor.hackCursor = Tex("cursor hack");
        cursor.keyCursor = Tex("cursor key");
        cursor.lockpickCursor = Tex("cursor lockpick");
        cursor.lookCursor = Tex("cursor look");
        cursor.pickCursor = Tex("cursor pick");
        cursor.pickpocketCursor = Tex("cursor pickpocket");
        cursor.useCursor = Tex("cursor use");
    }
}
