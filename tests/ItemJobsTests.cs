/*
 * Drives the town scene through mouse and keyboard state set on Input, to check items, container
 * windows, drag and drop, loot, trading, menus, travel, roofs and graphics settings. Each test
 * loads the town fresh, sets pointer, buttons or keys, and advances EngineLoop by single steps or
 * by runs of seconds so that UI, coroutines and dialogue trees react before anything is asserted.
 * The helpers wrap the common gestures: a click, a drag, a two-key walk, and a talk with the
 * trader that hands back the running trade task. Containers are read back by item title, so counts
 * add up every stack of one item.
 */
using System.Linq;
using JaldaTro;
using JaldaTro.MaxRaider;
using NodeCanvas.DialogueTrees;
using NodeCanvas.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.Drive;
using CharacterController = JaldaTro.CharacterController;
using L = JaldaTroLevel;

namespace Game.Tests
{
    /// Issue 8: items, windows, drag and drop, loot, trading, menus, scene change, roofs and settings in the JaldaTro town.
    public class ItemJobsTests
    {
        /// <summary>
        /// The hero's first ItemContainer is read as the backpack and its second as the toolbelt,
        /// so these two depend on the order of the components on the hero.
        /// </summary>
        static ItemContainer Backpack => L.Hero.GetComponent<ItemContainer>();
        static ItemContainer Toolbelt => L.Hero.GetComponents<ItemContainer>()[1];
        /// <summary>
        /// First throws when no ItemContainerUi in the scene has that title, so a missing window
        /// fails the test at the lookup.
        /// </summary>
        static ItemContainerUi Window(string title) => Object.FindObjectsOfType<ItemContainerUi>().First(w => w.containerTitle == title);
        /// <summary>
        /// Adds up the quantity of every entry with that title, so two separate Pistol entries of 1
        /// count as 2 and an absent item counts as 0.
        /// </summary>
        static int Count(ItemContainer c, string title) => c.inventory.Where(i => i.item.title == title).Sum(i => i.quantity);
        /// <summary>
        /// GameObject.Find sees only active objects, so a hidden or missing name gives null and
        /// reading its transform throws.
        /// </summary>
        static Vector3 At(string name) => GameObject.Find(name).transform.position;
        /// Where a slot is on screen when the pointer gets there: a window that follows its container moves as the camera leads.
        static System.Func<Vector3> At(ItemContainerUi window, int slot) => () => window.itemSlots[slot].transform.position;

        static void Load(string scene = L.TownName) => Drive.Load(scene);

        /// <summary>
        /// The pointer is placed and a frame stepped before the press, so the press happens where
        /// the pointer already is; press and release each get their own frame, and the closing 0.3
        /// s lets whatever the click started run before the caller asserts.
        /// </summary>
        static void Click(Vector3 at, int button = 0)
        {
            Input.SetMousePosition(at);
            EngineLoop.Step(F);
            Input.SetMouseButton(button, true);
            EngineLoop.Step(F);
            Input.SetMouseButton(button, false);
            EngineLoop.Run(0.3f);
        }

        /// <summary>
        /// The start point is read once, before the press; the end point stays a function so it can
        /// be re-read while the pointer travels after 0.1 s of holding. The button is released only
        /// after the pointer has been moved for six frames.
        /// </summary>
        static void Drag(System.Func<Vector3> from, System.Func<Vector3> to)
        {
            Input.SetMousePosition(from());
            EngineLoop.Step(F);
            Input.SetMouseButton(0, true);
            EngineLoop.Run(0.1f);
            Pointer(to, 6 * F);
            Input.SetMouseButton(0, false);
            EngineLoop.Run(0.1f);
        }

        /// <summary>
        /// Both keys are held together for a diagonal walk and released together; the final step
        /// lets the released keys be seen before the next assertion.
        /// </summary>
        static void Walk(KeyCode a, KeyCode b, float seconds)
        {
            Input.SetKey(a, true);
            Input.SetKey(b, true);
            EngineLoop.Run(seconds);
            Input.SetKey(a, false);
            Input.SetKey(b, false);
            EngineLoop.Step(F);
        }

        /// A click on the trader: its dialogue tree opens Buy Items, then Sell Items once that closes (for a sale the Buy
        /// window is cancelled first). The tree's trade task of that type.
        static DialogueTradeTaskAction Trade(TradeType type)
        {
            // Qualified with Drive so the trader's world position does not go to this class's
            // Click, which puts its argument straight into the mouse position.
            Drive.Click(L.Trader.transform.position);
            if (type == TradeType.Sell)
                Click(At("CancelButton"));
            // The tree's actions are indexed by the TradeType value, so the enum order has to
            // match the order of the trade actions in the tree.
            DialogueTree tree = L.Trader.GetComponent<Blackboard>().GetVariableValue<DialogueTree>("dialogueTree");
            // Checking for Running makes the test fail here if the talk never reached the
            // requested trade.
            Assert.Equal(Status.Running, tree.actions[(int)type].status);
            return (DialogueTradeTaskAction)tree.actions[(int)type];
        }

        [Fact]
        public void TheLibraryFindsItemsByTitleAndContainersStackRemoveAndUpdateByTitle()
        {
            Load();
            Assert.Same(L.Medkit, ItemLibrary.GetItemByName("Medkit"));
            Assert.Null(ItemLibrary.GetItemByName("Gold"));
            ItemContainer box = L.Trader.GetComponents<ItemContainer>()[1];
            int updates = 0;
            // Only updates raised for box are counted, since other containers may raise the same
            // event during these calls.
            System.Action<ItemContainer> count = c => updates += c == box ? 1 : 0;
            ItemContainerEvents.OnUpdate += count;
            box.AddItem("Medkit", 2);
            box.AddItem(new ItemRef(L.Medkit, 3));
            box.AddItem(new ItemRef(L.Pistol, 1));
            box.AddItem(new ItemRef(L.Pistol, 1));
            // The handler comes off before the asserts because OnUpdate is reached through the
            // type and would keep counting in later tests.
            ItemContainerEvents.OnUpdate -= count;
            Assert.Equal(4, updates);
            // Four adds raise four updates but leave three entries: the two Medkit adds stack to 2
            // + 3 = 5, while each Pistol stays an entry of its own.
            Assert.Equal(new[] { "Medkit:5", "Pistol:1", "Pistol:1" }, box.inventory.Select(i => i.item.title + ":" + i.quantity));
            Assert.True(box.HasItem("Medkit", 5) && !box.HasItem("Medkit", 6) && !box.HasItem("Machete"));

            box.RemoveItem(new ItemRef(L.Medkit, 2));
            Assert.Equal(3, Count(box, "Medkit"));
            // Removing 9 from a stack of 3 removes the stack outright, and removing one Pistol of
            // 1 takes away one of the two Pistol entries.
            box.RemoveItem(new ItemRef(L.Medkit, 9));
            box.RemoveItem(new ItemRef(L.Pistol, 1));
            Assert.Equal(new[] { "Pistol" }, box.inventory.Select(i => i.item.title));
            // UpdateItem sets the quantity of the existing entry; a quantity of 0 removes the
            // entry, leaving the container empty.
            box.UpdateItem(new ItemRef(L.Pistol, 3));
            Assert.Equal(3, box.GetItem(L.Pistol).quantity);
            box.UpdateItem(new ItemRef(L.Pistol, 0));
            Assert.Empty(box.inventory);
        }

        [Fact]
        public void TheToolbeltWindowShowsQuantityAndCooldownAndRedrawsOnChange()
        {
            Load();
            ItemContainerUi toolbelt = Window("Toolbelt");
            Assert.True(toolbelt.itemContainerPanel.activeSelf);
            // Slot 1 holds the toolbelt's two Medkits, so its label reads 2.
            Assert.Equal("2", toolbelt.itemSlots[1].quantityUi.text);
            float curtain = toolbelt.itemSlots[2].curtainTransform.sizeDelta.y;
            Assert.InRange(curtain, 40f, 45f);
            EngineLoop.Run(2f);
            // The curtain starts between 40 and 45 and is about 15 lower after 2 s, then reaches 0
            // within 5 s more; the Medkit slot's curtain is 0 by then as well.
            Assert.InRange(toolbelt.itemSlots[2].curtainTransform.sizeDelta.y, curtain - 16f, curtain - 14f);
            EngineLoop.Run(5f);
            Assert.Equal(0f, toolbelt.itemSlots[2].curtainTransform.sizeDelta.y);
            Assert.Equal(0f, toolbelt.itemSlots[1].curtainTransform.sizeDelta.y);

            Toolbelt.RemoveItem(new ItemRef(L.Medkit, 1));
            Assert.Equal("1", toolbelt.itemSlots[1].quantityUi.text);
            // Taking the Pistol out redraws the slots compacted: the Medkit moves up to slot 0 and
            // the last slot is cleared with its icon hidden.
            Toolbelt.RemoveItem(new ItemRef(L.Pistol, 1));
            Assert.Equal("Medkit", toolbelt.itemSlots[0].itemRef.item.title);
            Assert.Null(toolbelt.itemSlots[2].itemRef);
            Assert.False(toolbelt.itemSlots[2].iconUi.enabled);
        }

        [Fact]
        public void TheBagButtonsFlowchartOpensTheInventoryAndItsCloseButtonClosesIt()
        {
            Load();
            Assert.False(L.InventoryUi.itemContainerPanel.activeSelf);
            Click(At("BagButton"));
            Assert.True(L.InventoryUi.itemContainerPanel.activeSelf);
            Assert.Equal("Backpack", L.InventoryUi.windowTitleText.text);
            // Only slots that hold an item are read, in slot order, with the quantity as each
            // slot's label shows it.
            Assert.Equal(new[] { "9mm Rounds:20", "Old Dollars:105", "Focus Pills:1" },
                L.InventoryUi.itemSlots.Where(s => s.itemRef != null).Select(s => s.itemRef.item.title + ":" + s.quantityUi.text));
            Click(At("CloseButton"));
            Assert.False(L.InventoryUi.itemContainerPanel.activeSelf);
        }

        [Fact]
        public void DragMovesAnItemToAnEmptySlotSendsItBackElsewhereOnTheUiAndDropsItOutside()
        {
            Load();
            // Clicks 0.4 above the crate's origin in the world; the loot window then opens under
            // the GenericItemContainer title.
            Drive.Click(L.Crate.transform.position + Vector3.up * 0.4f);
            ItemContainerUi loot = Window("GenericItemContainer");
            Assert.True(loot.itemContainerPanel.activeSelf);
            int medkits = Count(L.Crate.itemContainer, "Medkit");

            // Dropping on an empty loot slot moves the whole stack, so both toolbelt Medkits go
            // into the crate.
            Drag(At(Window("Toolbelt"), 1), At(loot, 5));
            Assert.Equal(medkits + 2, Count(L.Crate.itemContainer, "Medkit"));
            Assert.Equal(0, Count(Toolbelt, "Medkit"));

            // A drag from one loot slot onto another leaves the crate's counts as they were, and
            // the test expects the Medkit entry to end up last in its inventory.
            Drag(At(loot, 0), At(loot, 1));
            Assert.Equal(medkits + 2, Count(L.Crate.itemContainer, "Medkit"));
            Assert.Equal("Medkit", L.Crate.itemContainer.inventory.Last().item.title);

            // A drop away from every window removes the Focus Pills from the toolbelt and puts a
            // WorldItem of quantity 1 at the hero's position.
            Drag(At(Window("Toolbelt"), 1), () => new Vector3(700f, 300f, 0f));
            Assert.Equal(0, Count(Toolbelt, "Focus Pills"));
            WorldItem dropped = Object.FindObjectsOfType<WorldItem>().Single(w => w.itemName == "Focus Pills");
            Assert.Equal(1, dropped.quantity);
            Assert.Equal(L.Hero.transform.position, dropped.transform.position);
        }

        [Fact]
        public void TheCrateRollsItsLootTheMailboxHandsOnByCategoryAndBoxesStandAlone()
        {
            Load();
            Assert.Null(L.Crate.transform.parent);
            ItemRef medkit = L.Crate.itemContainer.GetItem(L.Medkit);
            Assert.InRange(medkit.quantity, 1, 3);
            Assert.True(medkit.lastUsed >= 10000f);
            ItemFirearmRef pistol = (ItemFirearmRef)L.Crate.itemContainer.GetItem(L.Pistol);
            // Rolled pistols come with their rounds set, 8 here.
            Assert.Equal(8, pistol.ammo);
            Assert.Null(L.Crate.itemContainer.GetItem(L.FocusPills));

            Assert.Equal(new[] { "Machete" }, L.Mailbox.itemContainer.inventory.Select(i => i.item.title));
            Assert.Equal(20, Count(Backpack, "9mm Rounds"));
            Assert.Equal(105, Count(Backpack, "Old Dollars"));
            Assert.Equal(1, Count(Backpack, "Focus Pills"));
            // An item put into the mailbox is found in the backpack one frame later, while the
            // Machete stays behind as the mailbox's only entry.
            L.Mailbox.itemContainer.AddItem(new ItemRef(L.Medkit, 1));
            EngineLoop.Step(F);
            Assert.Equal(1, Count(Backpack, "Medkit"));
            Assert.Single(L.Mailbox.itemContainer.inventory);
        }

        [Fact]
        public void TalkingToTheTraderOpensBuyingThatFillsTheCartWithinTheMoneyAndConfirmTradesClosesAndGoesOnToSelling()
        {
            Load();
            DialogueTradeTaskAction task = Trade(TradeType.Buy);
            Assert.True(L.BuyUi.itemContainerPanel.activeSelf);
            ItemSlotUi medkit = L.BuyUi.itemSlots[0], ammo = L.BuyUi.itemSlots[1];
            // Slot 0 is the Medkit, 20 in stock at $40; slot 1 is the ammunition.
            Assert.Equal(new[] { "20", "$40" }, new[] { medkit.quantityUi.text, medkit.priceUi.text });

            // Three clicks with $105 buy only two Medkits: 2 x 40 = 80 fits, but a third would
            // make 120.
            for (int i = 0; i < 3; i++)
                Click(medkit.transform.position);
            Assert.Equal(2, medkit.quantityToBuy);
            // With LeftControl held, one click adds 10 rounds.
            Input.SetKey(KeyCode.LeftControl, true);
            Click(ammo.transform.position);
            Input.SetKey(KeyCode.LeftControl, false);
            Assert.Equal(10, ammo.quantityToBuy);
            // A right click (button 1) and a middle click (button 2) together take the rounds from
            // 10 to 9.
            Click(ammo.transform.position, 1);
            Click(ammo.transform.position, 2);
            Assert.Equal(9, ammo.quantityToBuy);
            // The stock label shows what stays with the trader, 50 - 9 = 41, and the title totals
            // 2 x $40 + 9 x $1 = $89.
            Assert.Equal(new[] { "41", "9x" }, new[] { ammo.quantityUi.text, ammo.valueUI.text });
            Assert.Equal("Buy Items ($89)", L.BuyUi.windowTitleText.text);

            // Confirming pays 105 - 89 = 16, adds 2 Medkits and 20 + 9 = 29 rounds to the
            // backpack, leaves the trader 18 and 41, closes Buy with the task succeeded, and opens
            // Sell.
            Click(At("ConfirmButton"));
            Assert.Equal(16, Count(Backpack, "Old Dollars"));
            Assert.Equal(2, Count(Backpack, "Medkit"));
            Assert.Equal(29, Count(Backpack, "9mm Rounds"));
            Assert.Equal(18, Count(L.Trader.itemContainer, "Medkit"));
            Assert.Equal(41, Count(L.Trader.itemContainer, "9mm Rounds"));
            Assert.False(L.BuyUi.itemContainerPanel.activeSelf);
            Assert.Equal(Status.Success, task.status);
            Assert.True(L.SellUi.itemContainerPanel.activeSelf);
            // Keep closes the Sell window, so the next talk starts again at Buy.
            Click(At("KeepButton"));

            // A buy that is cancelled after one Medkit was chosen still ends the task with Success
            // and spends nothing.
            task = Trade(TradeType.Buy);
            Click(medkit.transform.position);
            Click(At("CancelButton"));
            Assert.Equal(Status.Success, task.status);
            Assert.False(L.BuyUi.itemContainerPanel.activeSelf);
            Assert.Equal(16, Count(Backpack, "Old Dollars"));
            Click(At("KeepButton"));
        }

        [Fact]
        public void AShopSlotAllowsWhatTheMoneyCoversAndCtrlTakesTenOrWhatIsLeft()
        {
            Load();
            // Leaves 105 - 50 = $55, too little for the Pistol, so its slot is not interactable
            // and a click on it adds nothing.
            Backpack.RemoveItem(new ItemRef(L.Money, 50));
            DialogueTradeTaskAction task = Trade(TradeType.Buy);
            ItemSlotUi pistol = L.BuyUi.itemSlots[3], ammo = L.BuyUi.itemSlots[1];
            Assert.False(pistol.GetComponent<UnityEngine.UI.Button>().interactable);
            Click(pistol.transform.position);
            Assert.Equal(0, pistol.quantityToBuy);
            Input.SetKey(KeyCode.LeftControl, true);
            // Five ctrl-clicks at 10 each reach 50 rounds, which $55 covers at $1 each; a ctrl
            // right-click takes 10 back off, leaving 40.
            for (int i = 0; i < 5; i++)
                Click(ammo.transform.position);
            Assert.Equal(50, ammo.quantityToBuy);
            Click(ammo.transform.position, 1);
            Assert.Equal(40, ammo.quantityToBuy);
            Input.SetKey(KeyCode.LeftControl, false);
            // With 55 - 40 = $15 left, a Medkit at $40 cannot be added.
            Click(L.BuyUi.itemSlots[0].transform.position);
            Assert.Equal(0, L.BuyUi.itemSlots[0].quantityToBuy);
            Click(At("CancelButton"));
            Assert.Equal(Status.Success, task.status);
            Click(At("KeepButton"));
        }

        [Fact]
        public void SellingTotalsTheSellWindowPaysOnConfirmAndCancelReturnsTheItems()
        {
            Load();
            DialogueTradeTaskAction task = Trade(TradeType.Sell);
            ItemContainer sellBox = L.Trader.GetComponents<ItemContainer>()[1];
            // The toolbelt compacts after the first drag, so the same slot index 1 gives the next
            // item for the second sell slot.
            Drag(At(Window("Toolbelt"), 1), At(L.SellUi, 0));
            Drag(At(Window("Toolbelt"), 1), At(L.SellUi, 1));
            Assert.Equal("Sell Items ($110)", L.SellUi.windowTitleText.text);
            Click(At("SellButton"));
            // Selling for $110 takes the backpack from 105 to 215 and empties the trader's sell
            // container.
            Assert.Equal(215, Count(Backpack, "Old Dollars"));
            Assert.Empty(sellBox.inventory);
            Assert.False(L.SellUi.itemContainerPanel.activeSelf);
            Assert.Equal(Status.Success, task.status);

            task = Trade(TradeType.Sell);
            // The Pistol from toolbelt slot 0 is offered for $150 and then kept.
            Drag(At(Window("Toolbelt"), 0), At(L.SellUi, 0));
            Assert.Equal("Sell Items ($150)", L.SellUi.windowTitleText.text);
            Click(At("KeepButton"));
            Assert.Equal(Status.Success, task.status);
            Assert.Empty(sellBox.inventory);
            // The kept Pistol comes back to the backpack with its 8 rounds, and no money changes
            // hands.
            Assert.Equal(8, ((ItemFirearmRef)Backpack.GetItem(L.Pistol)).ammo);
            Assert.Equal(215, Count(Backpack, "Old Dollars"));
        }

        [Fact]
        public void MenusOpenPanelsByNameGoBackChangeTabsEndTheGameAndExit()
        {
            Load();
            MenuManager menus = Object.FindObjectOfType<MenuManager>();
            Click(At("MenuButton"));
            Assert.Equal("Main Menu", menus.currentMenu.panelName);
            Assert.True(menus.currentMenu.panel.activeSelf);
            GameObject main = menus.currentMenu.panel;
            Click(At("OptionsButton"));
            Assert.Equal("Options", menus.currentMenu.panelName);
            Assert.False(main.activeSelf);
            // GameObject.Find sees only active objects, so the graphics tab is looked up while it
            // is shown and the controls tab is taken from the TabController's list.
            GameObject graphics = GameObject.Find("Graphics Tab"), controls = menus.currentMenu.panel.GetComponent<TabController>().tabs[1];
            Click(At("ControlsButton"));
            Assert.True(controls.activeSelf && !graphics.activeSelf);
            // The button of the tab no longer shown is greyed.
            Assert.Equal(Color.gray, GameObject.Find("GraphicsButton").GetComponent<UnityEngine.UI.Image>().color);
            Click(At("BackButton"));
            Assert.Equal("Main Menu", menus.currentMenu.panelName);
            Assert.Equal("Options", menus.previousMenu.panelName);
            Assert.True(main.activeSelf);

            // Nullable, so an event that never fires leaves null and fails the Quit check.
            GameOverCause? over = null;
            System.Action<GameOverCause> onOver = c => over = c;
            GamePlayEvents.OnGameOver += onOver;
            Click(At("EndGameButton"));
            GamePlayEvents.OnGameOver -= onOver;
            Assert.Equal(GameOverCause.Quit, over);
            Assert.Null(menus.currentMenu);
            Assert.False(main.activeSelf);
            // Ending the game also hides the toolbelt window.
            Assert.False(Window("Toolbelt").itemContainerPanel.activeSelf);

            Click(At("MenuButton"));
            Click(At("ExitButton"));
            Assert.True(Application.HasQuit);
        }

        [Fact]
        public void TravelFadesTheCurtainAndLoadsTheLevel()
        {
            Load();
            // The handler keeps the fade time passed to OnFadeIn. The click's own 0.3 s plus the
            // 0.6 s run afterwards makes 0.9 s, past the 0.7 s fade, by which time the level is
            // active.
            float fadeIn = 0f;
            System.Action<float> onFade = t => fadeIn = t;
            TransitionEvents.OnFadeIn += onFade;
            Click(At("MenuButton"));
            Click(At("TravelButton"));
            TransitionEvents.OnFadeIn -= onFade;
            Assert.Equal(0.7f, fadeIn);
            Assert.Equal(L.TownName, SceneManager.GetActiveScene().name);
            EngineLoop.Run(0.6f);
            Assert.Equal(L.Name, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void WalkingUnderTheRoofHidesItTheRoofsButtonFlipsItAndTheExitZoneTakesTheHeroToTheLevel()
        {
            Load();
            // Walking A and S for 2.5 s takes the hero under the roof, which hides it; the Roofs
            // button then shows it again, and walking back out with W and D leaves it shown.
            Walk(KeyCode.A, KeyCode.S, 2.5f);
            Assert.False(L.Roof.activeSelf);
            Click(At("RoofsButton"));
            Assert.True(L.Roof.activeSelf);
            Walk(KeyCode.W, KeyCode.D, 2.5f);
            Assert.True(L.Roof.activeSelf);
            Click(At("RoofsButton"));
            Assert.False(L.Roof.activeSelf);
            int flips = 0;
            System.Action flip = () => flips++;
            // The event name is used exactly as the broadcaster sends it.
            GenericEvents.StartListening("Toogle Roofs", flip);
            Object.FindObjectOfType<JaldaTro.Utilities.BroadcastEvent>().waitTime = 0.5f; // a timer past its time fires once
            EngineLoop.Run(1f);
            GenericEvents.StopListening("Toogle Roofs", flip);
            // One broadcast in the second of running flips the roof from hidden back to shown.
            Assert.Equal(1, flips);
            Assert.True(L.Roof.activeSelf);

            // The backpack and its round count are taken in the town, to compare after the scene
            // change.
            ItemContainer backpack = Backpack;
            int rounds = Count(backpack, "9mm Rounds");
            // A trade window is left open so that the load can be seen to close it.
            Trade(TradeType.Sell);
            // Three seconds of walking right reach the exit zone; the extra second lets the level
            // load finish.
            Walk(KeyCode.D, KeyCode.RightArrow, 3f);
            EngineLoop.Run(1f);
            Assert.Equal(L.Name, SceneManager.GetActiveScene().name);
            Assert.False(L.SellUi.itemContainerPanel.activeSelf); // the trader's tree stopped with him
            // The same hero, with what he carried, at the level's point for the town's link; the markers once each.
            Assert.Same(backpack, Backpack);
            Assert.Equal(rounds, Count(Backpack, "9mm Rounds"));
            Assert.Equal(new Vector3(-9f, 0f, 0f), L.Hero.transform.root.position);
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "PointerMarker");
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "CameraMarker");
        }

        /// Issue 22: the trader's tree runs the same trade tasks on every talk; each talk's window closes when he goes.
        [Fact]
        public void ASecondTalksTradeWindowClosesWhenTheHeroLeavesTheTown()
        {
            Load();
            // Sell then Keep ends the first talk; the Buy window of the second talk is the one
            // that has to close when the hero leaves.
            Trade(TradeType.Sell);
            Click(At("KeepButton"));
            Trade(TradeType.Buy);
            Walk(KeyCode.D, KeyCode.RightArrow, 3f);
            EngineLoop.Run(1f);
            Assert.Equal(L.Name, SceneManager.GetActiveScene().name);
            Assert.False(L.BuyUi.itemContainerPanel.activeSelf);
        }

        /// Issue 25: a smaller resolution scales the HUD to the screen, and its buttons still open the menus.
        [Fact]
        public void AtASmallerResolutionTheHudIsScaledToTheScreenAndItsButtonsStillWork()
        {
            Load();
            Click(At("MenuButton"));
            Click(At("OptionsButton"));
            // The resolution is picked by its option text through Drive's Type, and two frames
            // follow.
            Type("choose Resolution 1280 x 720 @ 60Hz", "frames 2");
            // Each HUD button has to lie inside the 1280 x 720 screen; the failure message names
            // the button and its position.
            Assert.All(new[] { "MenuButton", "BagButton", "RoofsButton" }, b => Assert.True(At(b).x > 0f && At(b).x < 1280f && At(b).y > 0f && At(b).y < 720f, b + " " + At(b)));
            Click(At("BackButton"));
            // Back and End Game close the menus, so the HUD buttons are clicked again at the
            // smaller size.
            Click(At("EndGameButton"));
            Click(At("BagButton"));
            Assert.True(L.InventoryUi.itemContainerPanel.activeSelf);
            Click(At("MenuButton"));
            Assert.NotNull(GameObject.Find("Main Menu Panel"));

            Click(At("OptionsButton"));
            Type("choose Resolution 1920 x 1080 @ 60Hz", "frames 2");
            // At 1920 x 1080 the menu button sits at (80, 1040), 40 below the top edge.
            Assert.Equal(new Vector3(80f, 1040f, 0f), At("MenuButton"));
        }

        [Fact]
        public void GraphicsSettingsApplyAreKeptInPlayerPrefsAndAreReappliedAtLoad()
        {
            Load();
            Click(At("MenuButton"));
            Click(At("OptionsButton"));
            GraphicsConfigurationUI settings = Object.FindObjectOfType<GraphicsConfigurationUI>();
            // Quality level 5 is selected when the options open.
            Assert.Equal(5, settings.graphicsQualityDropdown.value);
            settings.graphicsQualityDropdown.value = 2;
            Click(At("Fullscreen"));
            // The option index is looked up by its text, so this holds whatever order the
            // resolutions are listed in.
            settings.resolutionDropdown.value = settings.resolutionDropdown.options.FindIndex(o => o.text == "1280 x 720 @ 60Hz");
            Assert.Equal((2, false, 1280), (QualitySettings.GetQualityLevel(), Screen.fullScreen, Screen.width));
            // All three changes are applied at once and written to PlayerPrefs, with windowed
            // stored as 0; the defaults of -1 and empty make a missing key fail the check.
            Assert.Equal((2, 0, "1280 x 720 @ 60Hz"), (PlayerPrefs.GetInt("GraphicsQualityLevel", -1), PlayerPrefs.GetInt("Fullscreen", -1), PlayerPrefs.GetString("GraphicsResolution", "")));

            // A fresh engine with quality 1 and windowed seeded in PlayerPrefs, then the town is
            // loaded again, so the values seen afterwards can only come from the load.
            EngineLoop.Reset();
            PlayerPrefs.SetInt("GraphicsQualityLevel", 1);
            PlayerPrefs.SetInt("Fullscreen", 0);
            Scenes.Register();
            SceneManager.LoadScene(L.TownName);
            EngineLoop.Step(F);
            EngineLoop.Step(F);
            Assert.Equal((1, false), (QualitySettings.GetQualityLevel(), Screen.fullScreen));
        }
    }
}
