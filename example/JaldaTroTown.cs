// Scene builder: a JaldaTro town (Base() plus the hero, a trader, loot and HUD windows) as the editor would hold it: the
// Inventory, Buy Items and Sell Items windows with their slots, BarterControllerUi, drag and drop, the main menu and
// options panels (tabs, GraphicsConfigurationUI), a Fungus flowchart behind the Bag button (kept with the HUD, which
// every first JaldaTro scene builds), an exit zone to the level (link "town"), a house whose roof hides while the hero is inside, a random loot crate and a mailbox that
// hands its items on by category. The trader (BehaviorSimple) has a dialogue tree in its data: Buy Items, then Sell Items.
// Only scene data: the game's own classes do the rest.
using Fungus;
using JaldaTro;
using JaldaTro.Utilities;
using NodeCanvas.DialogueTrees;
using NodeCanvas.Framework;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CharacterController = JaldaTro.CharacterController;

public static partial class JaldaTroLevel
{
    /// <summary>
    /// The scene's registered name; Scenes.Register pairs it with BuildTown.
    /// </summary>
    public const string TownName = "jaldatro-town";

    /// <summary>
    /// Set by BuildTown and TownUi each time they run, so they hold the objects of the last build.
    /// </summary>
    public static CharacterController Trader;
    public static ItemContainerUi InventoryUi, BuyUi, SellUi;
    public static BarterControllerUi Barter;
    public static WorldItemContainer Crate, Mailbox;
    public static GameObject Roof;

    /// <summary>
    /// Hero and its toolbelt are made only when Base returns true; otherwise the mailbox transfer
    /// below reads the Hero already assigned.
    /// </summary>
    public static void BuildTown()
    {
        if (Base(Vector3.zero))
        {
            Hero = Player(Asset("player-character", "", PlayerFaction, 70, 2, new ItemRef(Ammo, 8), new ItemRef(Money, 100)), Vector3.zero);
            // The second ItemContainer on the hero serves as the toolbelt, so this depends on the
            // order in which Player adds its containers; with fewer than two, the index throws.
            ItemContainer toolbelt = Hero.GetComponents<ItemContainer>()[1];
            toolbelt.AddItem(new ItemFirearmRef(Pistol, 1, Ammo, Pistol.ammoCapacity, 0, 1000));
            toolbelt.AddItem(new ItemRef(Medkit, 2, 1000));
            toolbelt.AddItem(new ItemRef(FocusPills, 1, 4));
        }

        CharacterData trader = Asset("trader", "01", PlayerFaction, 100, 0, new ItemRef(Medkit, 20, 1000), new ItemRef(Ammo, 50), new ItemRef(Machete, 1, 1000), new ItemRef(Pistol, 1, 1000));
        // A fresh in-memory tree; the order of the two Add calls is the order of the trade
        // actions, Buy before Sell.
        trader.dialogueTree = ScriptableObject.CreateInstance<DialogueTree>();
        trader.dialogueTree.actions.Add(new DialogueTradeTaskAction { tradeType = TradeType.Buy });
        trader.dialogueTree.actions.Add(new DialogueTradeTaskAction { tradeType = TradeType.Sell });
        Trader = Character(trader, new Vector3(3f, 0f, 2f), Quaternion.Euler(0f, 180f, 0f));
        // The title must match the "Sell Items" window built in TownUi, because that window is
        // linked to its container by title; renaming only one of them breaks the link.
        Trader.GetComponents<ItemContainer>()[1].title = "Sell Items";
        // Puts the controller on the trader's blackboard under "character", where graph tasks can
        // read it.
        Trader.GetComponent<Blackboard>().AddVariable<CharacterController>("character", Trader);
        Trader.gameObject.AddComponent<BehaviorSimple>().character = Trader;

        WorldItem(Machete, 1, new Vector3(0f, 0f, 2f));
        GameObject shelf = new GameObject("Shelf");
        Crate = Box("Crate", new Vector3(2f, 0f, -2f));
        // SetParent keeps world position by default, so the crate stays at (2, 0, -2) under Shelf.
        Crate.transform.SetParent(shelf.transform);
        RandomItems loot = Crate.gameObject.AddComponent<RandomItems>();
        // Rolled items go into the crate's own container.
        loot.itemContainer = Crate.itemContainer;
        loot.items.Add(new RandomItem { item = Medkit, probability = 100, quantity = new Vector2(1, 3) });
        loot.items.Add(new RandomItem { item = Pistol, probability = 100 });
        loot.items.Add(new RandomItem { item = Machete, probability = 50 });
        loot.items.Add(new RandomItem { item = FocusPills, probability = -1 });
        Mailbox = Box("Mailbox", new Vector3(-2.5f, 0f, 0.5f), new ItemRef(Ammo, 12), new ItemRef(Money, 5), new ItemRef(Machete, 1, 1000), new ItemRef(FocusPills, 1, 1000));
        TransferItems transfer = Mailbox.gameObject.AddComponent<TransferItems>();
        transfer.sourceItemContainer = Mailbox.itemContainer;
        // GetComponent returns the hero's first container, the inventory, not the toolbelt at
        // index 1.
        transfer.targetItemContainer = Hero.GetComponent<ItemContainer>();
        // Per the header, the mailbox hands items on by category, and these flags choose the
        // categories: ammo and money go to the hero, hand weapons do not.
        transfer.transferHandWeapons = false;
        transfer.transferAmmo = true;
        transfer.transferMoney = true;

        GameObject house = Cube("House", new Vector3(-6f, 1f, -6f), new Vector3(4f, 2f, 4f), "Wood");
        // A trigger rather than a solid collider, so the hero can walk into the house and set off
        // the roof toggle.
        house.GetComponent<BoxCollider>().isTrigger = true;
        Roof = new GameObject("Roof");
        // worldPositionStays is false, so the roof keeps a zero local offset and sits at the
        // house's centre.
        Roof.transform.SetParent(house.transform, false);
        Roof.AddComponent<MeshRenderer>();
        house.AddComponent<TriggerToogleObject>().targetobject = Roof;
        GameObject exit = Cube("Exit Zone", new Vector3(9f, 1f, 0f), new Vector3(2f, 2f, 4f), "Concrete");
        exit.GetComponent<BoxCollider>().isTrigger = true;
        TriggerSceneChange change = exit.AddComponent<TriggerSceneChange>();
        // Leads to the level scene, arriving at its "town" link.
        change.goToScene.sceneName = Name;
        change.goToScene.sceneLink = "town";
        change.fadeOutTime = 0.5f;
    }

    /// The hero's windows and menus, kept with the HUD.
    static void TownUi(CharacterController hero)
    {
        // Kept with the HUD like the flowchart, so drag and drop exists wherever that HUD does.
        GameObject drag = Keep(ScreenCanvas("Drag Canvas", 10));
        drag.AddComponent<MouseInputUIBlocker>();
        DragAndDropItem dnd = drag.AddComponent<DragAndDropItem>();
        // Raycasts use the main Canvas, which holds the windows and slots, not the drag canvas the
        // cursor lives on.
        dnd.m_Raycaster = Canvas.GetComponent<GraphicRaycaster>();
        dnd.m_EventSystem = Object.FindObjectOfType<EventSystem>();
        dnd.itemCursorImage = Ui("Item Cursor", drag.transform, Vector2.zero, new Vector2(64f, 64f)).AddComponent<Image>();
        dnd.itemCursorImage.gameObject.SetActive(false);

        // This plain slot is shared by the Inventory and Sell Items windows; only the buy window
        // uses sale slots.
        GameObject itemSlot = ShopSlot("Item Slot", false);
        // Six slots give a panel 90·6 + 60 = 600 pixels wide.
        InventoryUi = Window("Inventory", 6, false, new Vector2(-600f, 100f), itemSlot);
        Flowchart flow = Keep(new GameObject("Flowchart")).AddComponent<Flowchart>();
        // Both blocks target the hero's first container; the buttons below run them by block name,
        // so those strings must match.
        Fungus(flow.AddBlock("Open Inventory").AddCommand<OpenItemContainer>(), ItemContainerType.PlayerInventory, hero.GetComponent<ItemContainer>());
        Fungus(flow.AddBlock("Close Inventory").AddCommand<CloseItemContainer>(), ItemContainerType.PlayerInventory, hero.GetComponent<ItemContainer>());
        UiButton("Close", InventoryUi.itemContainerPanel.transform, new Vector2(0f, -70f), () => flow.ExecuteBlock("Close Inventory"));
        UiButton("Bag", Canvas.transform, new Vector2(-740f, 500f), () => flow.ExecuteBlock("Open Inventory"));
        BroadcastEvent roofs = Canvas.AddComponent<BroadcastEvent>();
        roofs.eventName = "Toogle Roofs";
        roofs.triggerType = ComponentTriggerType.Timer;
        // With the wait at float.MaxValue the timer never fires during play, so the event goes out
        // only when the Roofs button calls SendEvent.
        roofs.waitTime = float.MaxValue;
        UiButton("Roofs", Canvas.transform, new Vector2(-600f, 500f), roofs.SendEvent);

        Barter = Canvas.AddComponent<BarterControllerUi>();
        // Buy slots add to and remove from the cart on click and cannot be dragged (see ShopSlot).
        Barter.buyItemSlotPrefab = ShopSlot("Shop Slot", true);
        Barter.buyUi = BuyUi = Window("Buy Items", 4, true, Vector2.zero, Barter.buyItemSlotPrefab);
        Barter.sellUi = SellUi = Window("Sell Items", 4, true, Vector2.zero, itemSlot);
        UiButton("Confirm", BuyUi.itemContainerPanel.transform, new Vector2(-90f, -70f), Barter.ConcludePurchase);
        UiButton("Cancel", BuyUi.itemContainerPanel.transform, new Vector2(90f, -70f), Barter.CancelPurchase);
        UiButton("Sell", SellUi.itemContainerPanel.transform, new Vector2(-90f, -70f), Barter.ConcludeSale);
        UiButton("Keep", SellUi.itemContainerPanel.transform, new Vector2(90f, -70f), Barter.CancelSale);
        SFXClip tick = Sfx("UI Tick", false);
        // The chained assignment gives all six barter sounds the same tick clip.
        Barter.sfxAddItem = Barter.sfxRemoveItem = Barter.sfxConfirm = Barter.sfxCancel = Barter.sfxNegative = Barter.sfxOpenWindow = tick;

        MenuController main = Menu("Main Menu", Panel("Main Menu", new Vector2(400f, 420f)),
            new OpenPanelMenuItem { name = "Options", panelName = "Options" },
            new ChangeSceneMenuItem { name = "Travel", loadSceneName = Name, menuControllerName = "Main Menu" },
            new EndGameMenuItem { name = "End Game", menuControllerName = "Current Panel" },
            new ExitGameMenuItem { name = "Exit" });
        // These strings must match the item names given to Menu above, because each button runs
        // its item by name.
        string[] mainItems = { "Options", "Travel", "End Game", "Exit" };
        for (int i = 0; i < mainItems.Length; i++)
        {
            // A local per iteration, so each button's lambda keeps its own item rather than
            // sharing the loop counter.
            string item = mainItems[i];
            // Buttons stack 80 pixels apart: y = 120, 40, -40, -120.
            UiButton(item, main.panel.transform, new Vector2(0f, 120f - 80f * i), () => main.Execute(item));
        }
        // closePreviousPanel is false, so opening the main menu leaves the HUD in place.
        MenuController hud = Menu("HUD", Canvas, new OpenPanelMenuItem { name = "Menu", panelName = "Main Menu", closePreviousPanel = false });
        UiButton("Menu", Canvas.transform, new Vector2(-880f, 500f), () => hud.Execute("Menu"));

        GameObject optionsPanel = Panel("Options", new Vector2(600f, 500f));
        TabController tabs = optionsPanel.AddComponent<TabController>();
        GameObject graphics = Ui("Graphics Tab", optionsPanel.transform, Vector2.zero, new Vector2(500f, 300f));
        GameObject controls = Ui("Controls Tab", optionsPanel.transform, Vector2.zero, new Vector2(500f, 300f));
        Ui("Controls Text", controls.transform, Vector2.zero, new Vector2(500f, 40f)).AddComponent<TextMeshProUGUI>().text = "WASD move, Shift walk, R reload, 1-5 toolbelt, Esc pause";
        // Only the Graphics tab starts visible.
        controls.SetActive(false);
        // The list order must line up with tabNames, because the loop pairs tabs.tabs[i] with
        // tabNames[i].
        tabs.tabs.AddRange(new[] { graphics, controls });
        MenuController options = Menu("Options", optionsPanel, new OpenPanelMenuItem { name = "Back", panelName = "Previous Panel" });
        string[] tabNames = { "Graphics", "Controls" };
        for (int i = 0; i < 2; i++)
        {
            string name = tabNames[i];
            // Tab buttons sit at x = -100 and 100; the Image is kept as the tab's button image.
            Image tabButton = UiButton(name, optionsPanel.transform, new Vector2(-100f + 200f * i, 200f), () => options.Execute(name)).GetComponent<Image>();
            tabs.tabButtons.Add(tabButton);
            // Added after Menu is created, so the options menu ends up with Back plus the two tab
            // items.
            options.menuItems.Add(new ChangeTabMenuItem { name = name, tab = tabs.tabs[i], tabController = tabs, tabButtonImage = tabButton });
        }
        UiButton("Back", optionsPanel.transform, new Vector2(0f, -200f), () => options.Execute("Back"));

        GraphicsConfigurationUI settings = graphics.AddComponent<GraphicsConfigurationUI>();
        settings.graphicsQualityDropdown = Dropdown("Quality", graphics.transform, 80f);
        // The quality list is filled from QualitySettings.names, while the resolution dropdown
        // gets no options here.
        foreach (string quality in QualitySettings.names)
            settings.graphicsQualityDropdown.options.Add(new TMP_Dropdown.OptionData(quality));
        settings.resolutionDropdown = Dropdown("Resolution", graphics.transform, 0f);
        GameObject fullscreen = Ui("Fullscreen", graphics.transform, new Vector2(0f, -80f), new Vector2(300f, 40f));
        fullscreen.AddComponent<Image>();
        settings.fullscreenToggle = fullscreen.AddComponent<Toggle>();
        Ui("Fullscreen Label", fullscreen.transform, Vector2.zero, new Vector2(300f, 40f)).AddComponent<TextMeshProUGUI>().text = "Fullscreen";
    }

    /// <summary>
    /// Sets two non-public instance fields looked up on the command's runtime type; if either name
    /// is not found there, GetField returns null and SetValue throws.
    /// </summary>
    static void Fungus(Command command, ItemContainerType type, ItemContainer container)
    {
        const System.Reflection.BindingFlags field = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        command.GetType().GetField("itemContainerType", field).SetValue(command, type);
        command.GetType().GetField("targetItemContainer", field).SetValue(command, container);
    }

    /// A menu panel: hidden, scaled in and out by its UiAnimator, catching the pointer so clicks stay off the world.
    static GameObject Panel(string name, Vector2 size)
    {
        // The object name gets a " Panel" suffix, for example "Options Panel".
        GameObject panel = Ui(name + " Panel", Canvas.transform, Vector2.zero, size);
        panel.AddComponent<Image>();
        panel.AddComponent<MouseInputUIBlocker>();
        panel.AddComponent<UiAnimator>();
        // Panels start hidden until a menu item opens them.
        panel.SetActive(false);
        return panel;
    }

    static TMP_Dropdown Dropdown(string name, Transform parent, float y)
    {
        // Centred horizontally; y is the vertical offset within the parent, which gives Quality 80
        // and Resolution 0 on the graphics tab.
        GameObject go = Ui(name, parent, new Vector2(0f, y), new Vector2(300f, 40f));
        go.AddComponent<Image>();
        TMP_Dropdown dropdown = go.AddComponent<TMP_Dropdown>();
        dropdown.captionText = Ui(name + " Caption", go.transform, Vector2.zero, new Vector2(300f, 40f)).AddComponent<TextMeshProUGUI>();
        return dropdown;
    }

    public static GameObject UiButton(string label, Transform parent, Vector2 position, UnityAction onClick)
    {
        // Spaces are stripped from the object name, so "End Game" becomes "EndGameButton", while
        // the label keeps the spaced text.
        GameObject go = Ui(label.Replace(" ", "") + "Button", parent, position, new Vector2(120f, 50f));
        go.AddComponent<Image>();
        go.AddComponent<Button>().onClick.AddListener(onClick);
        go.AddComponent<MouseInputUIBlocker>();
        TextMeshProUGUI text = Ui(label + " Label", go.transform, Vector2.zero, new Vector2(120f, 50f)).AddComponent<TextMeshProUGUI>();
        text.text = label;
        // The label ignores raycasts, so clicks reach the button's Image underneath.
        text.raycastTarget = false;
        // The object is returned so callers can read other components, as the tab loop does with
        // Image.
        return go;
    }

    /// A container window as the editor holds it: the window listens for its title; the panel (title, slots) is hidden
    /// until opened; the slots are instances of the slot prefab laid in a row under the panel.
    static ItemContainerUi Window(string title, int slots, bool price, Vector2 position, GameObject slotPrefab)
    {
        // The window root has zero size and only carries ItemContainerUi; the panel under it is
        // the visible part.
        GameObject window = Ui(title + " Window", Canvas.transform, position, Vector2.zero);
        ItemContainerUi ui = window.AddComponent<ItemContainerUi>();
        ui.containerTitle = title;
        // generateSlots is off because the slots are instantiated right here.
        ui.generateSlots = false;
        ui.itemSlotCount = slots;
        ui.showPrice = price;
        ui.itemSlotPrefab = slotPrefab;
        // Width is 90 per slot plus 60 of margin; four slots give 420.
        ui.itemContainerPanel = Ui(title + " Panel", window.transform, Vector2.zero, new Vector2(90f * slots + 60f, 220f));
        ui.itemContainerPanel.AddComponent<Image>();
        ui.itemContainerPanel.AddComponent<MouseInputUIBlocker>();
        ui.windowTitleText = Ui(title + " Title", ui.itemContainerPanel.transform, new Vector2(0f, 80f), new Vector2(300f, 30f)).AddComponent<TextMeshProUGUI>();
        ui.slotsContainer = ui.itemContainerPanel.transform;
        for (int i = 0; i < slots; i++)
        {
            GameObject slot = Object.Instantiate(slotPrefab, ui.slotsContainer);
            slot.name = title.Replace(" ", "") + "Slot" + (i + 1);
            // Slots are centred, 90 apart: for four, x = -135, -45, 45, 135.
            slot.transform.localPosition = new Vector3(45f * (1 - slots) + 90f * i, 10f, 0f);
            // The prefab must carry ItemSlotUi, as ShopSlot's do; otherwise null is added to the
            // list.
            ui.itemSlots.Add(slot.GetComponent<ItemSlotUi>());
        }
        ui.itemContainerPanel.SetActive(false);
        return ui;
    }

    /// A slot prefab: icon, quantity, price, key and cooldown curtain; shop slots add to the cart on a left click and
    /// take away on a right click, and are not dragged.
    static GameObject ShopSlot(string name, bool forSale)
    {
        // A 75×75 prefab that Window copies into each slot.
        GameObject slot = UiPrefab(name, 75f, 75f);
        slot.AddComponent<Image>();
        slot.AddComponent<Button>();
        ItemSlotUi slotUi = slot.AddComponent<ItemSlotUi>();
        slotUi.iconUi = UiImage(slot, "Icon", null);
        slotUi.quantityUi = UiChild(slot, "Quantity").AddComponent<TextMeshProUGUI>();
        slotUi.priceUi = UiChild(slot, "Price").AddComponent<TextMeshProUGUI>();
        slotUi.valueUI = UiChild(slot, "Key").AddComponent<TextMeshProUGUI>();
        slotUi.curtainTransform = (RectTransform)UiChild(slot, "Cooldown").transform;
        slotUi.forSaleItem = forSale;
        // Sale slots are never draggable; plain slots always are.
        slotUi.draggable = !forSale;
        if (forSale)
        {
            ButtonClick click = slot.AddComponent<ButtonClick>();
            click.leftClick.AddListener(slotUi.AddToCart);
            click.rightClick.AddListener(slotUi.RemoveFromCart);
        }
        return slot;
    }
}
