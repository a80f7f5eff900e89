using System.Collections.Generic;
using System.Linq;
using Fungus;
using Sydetec;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.Drive;
using CharacterController = Sydetec.CharacterController;

namespace Game.Tests
{
    /// Dialogue, trading, quests, story values, scene changes, menus and the car in the Sydetec scenes, driven by the
    /// start's input lines. Top-down camera: world (x, z) is at screen pixel (960 + 50x, 540 + 50z). The informant
    /// stands at (-9, 1) (bubble next button at y 665, 615 after one extra bubble), the trader at (-14, -5); menu
    /// choice i is at (960, 490 - 40 i).
    public class SydetecStoryJobsTests
    {
        /// <summary>
        /// By the camera mapping, 610 590 is world (-7, 1), two units right of the informant at
        /// (-9, 1), and 860 590 is (-2, 1), outside the zone. 360 290 is (-12, -5), two units from
        /// the trader at (-14, -5).
        /// </summary>
        const string Informant = "mouse 610 590", AwayFromInformant = "mouse 860 590", Trader = "mouse 360 290";
        /// <summary>
        /// Each extra bubble moves the next button 50 px down the screen, from 665 to 615.
        /// </summary>
        const string Next = "mouse 510 665", NextAfterExtra = "mouse 510 615";

        /// <summary>
        /// Choices count from 1: Choice(1) is 450, the top option, and Choice(6) is 250.
        /// </summary>
        static string Choice(int i) => "mouse 960 " + (490 - 40 * i);

        static void Choose(int i) => Type(Choice(i), "click", "frames 2");

        static string Text(string name) => Get<TextMeshProUGUI>(name).text;

        /// Walks into the informant's zone and clicks through to the menu.
        static void TalkToInformant() => Type(Informant, "click", "wait 5", Next, "click", NextAfterExtra, "click");

        /// <summary>
        /// Leaving the zone first stops the talk, so coming back starts it again from the top and
        /// reaches the menu.
        /// </summary>
        static void TalkAgain() => Type(AwayFromInformant, "click", "wait 2", Informant, "click", "wait 2", Next, "click", NextAfterExtra, "click");

        static void TalkToTrader() => Type(Trader, "click", "wait 7");


        static string[] Messages() => GameManager.instance.activityMessageController.messages.Select(m => m.text).ToArray();

        // ---- jobs ----

        [Fact]
        public void DialogueZoneSaysInBubblesExtraBubblesInOrderAndAChoiceRunsItsBlock()
        {
            GameManager gm = Start();
            // The dialogue controller shares the UI manager's dialogs, so checks through either
            // one see the same objects.
            Assert.Same(gm.uiManager.sayDialog, JaldaTro.DialogueController.instance.sayDialog);
            Assert.Same(gm.uiManager.menuDialog, JaldaTro.DialogueController.instance.menuDialog);
            Type(Informant, "click", "wait 5");
            Assert.Equal("Evening, detective. Got a minute?", Text("SayText"));
            // The bubble sits at the informant's screen point, since (-9, 1) maps to (510, 590).
            // The tolerance absorbs float rounding.
            Assert.True(Vector2.Distance(new Vector2(510f, 590f), Get<SpeechBuble>("SayBubble").rectTransform.position) < 0.01f);
            Type(Next, "click", NextAfterExtra, "click");
            Transform lines = Get<SpeechBuble>("SayBubble").extraBublesContainer;
            // The extra-bubble container lists the lines in the order they were said and ends with
            // the Next button.
            Assert.Equal(new[] { "Evening, detective. Got a minute?", "Word is the photo was taken on Dock Street.", "What do you need?", "Next" },
                lines.Cast<Transform>().Select(c => c.GetComponentInChildren<TextMeshProUGUI>().text));
            Assert.Equal(new[] { "Any work for me?", "What do you remember?", "I found the photographer.", "I'm dropping the case.", "Show me the case file.", "Take me downtown." },
                gm.uiManager.menuDialog.OptionTexts);
            Choose(1);
            Assert.Equal("Find who took that photo. Fifty if you do.", Text("SayText"));
            Assert.Empty(gm.uiManager.menuDialog.OptionTexts);
            // Choosing clears the extra bubbles along with the menu.
            Assert.DoesNotContain(lines.Cast<Transform>(), c => c.name.StartsWith("ExtraBubble"));
        }

        [Fact]
        public void LeavingTheZoneClearsTheMenuAndStopsTheTalk()
        {
            GameManager gm = Start();
            TalkToInformant();
            Flowchart talk = Get<Flowchart>("InformantFlowchart");
            Assert.Equal(6, gm.uiManager.menuDialog.OptionTexts.Count);
            Assert.True(gm.uiManager.sayDialog.gameObject.activeSelf);
            Type(AwayFromInformant, "click", "wait 2");
            Assert.Empty(gm.uiManager.menuDialog.OptionTexts);
            Assert.False(talk.HasExecutingBlocks());
            Assert.False(gm.uiManager.sayDialog.gameObject.activeSelf);
        }

        [Fact]
        public void ClearMenuTakesBackTheLastChanceAndTheCaseIsDropped()
        {
            GameManager gm = Start();
            TalkToInformant();
            Choose(1);
            TalkAgain();
            Choose(4);
            Assert.Equal(new[] { "Wait, I'll keep at it." }, gm.uiManager.menuDialog.OptionTexts);
            Assert.Equal("(Last chance to change my mind.)", Text("ThinkText"));
            // Moving past the think line without choosing takes the last-chance option back, and
            // the drop goes ahead.
            Type(Next, "click");
            Assert.Empty(gm.uiManager.menuDialog.OptionTexts);
            Assert.Empty(gm.questSystem.openTasks);
            Assert.Equal("Suit yourself.", Text("SayText"));
        }

        [Fact]
        public void CaseFileSlideshowHidesTheHudAndBreakLeavesTheLoop()
        {
            GameManager gm = Start();
            TalkToInformant();
            Choose(5);
            Assert.False(gm.uiManager.toolbelt.activeSelf);
            Assert.Equal("Case file, page 1: a photo, torn at one corner.", Text("SlideshowText"));
            Type(Next, "click");
            Assert.Equal("Case file, page 2: taken on Dock Street.", Text("SlideshowText"));
            Type(Next, "click");
            Assert.True(gm.uiManager.toolbelt.activeSelf);
            Assert.False(Get<Flowchart>("InformantFlowchart").HasExecutingBlocks());

            // A Break after a closed inner loop leaves the loop that holds it.
            Flowchart flowchart = Get<Flowchart>("InformantFlowchart");
            Block loop = flowchart.AddBlock("Loop");
            SydetecParts.Cmd<While>(loop);
            SydetecParts.Cmd<Say>(loop, "setSayDialog", DialogUiType.Slideshow, "storyText", "Case file, again.", "indentLevel", 1);
            // The inner While has a false condition, so it ends at once at its End on indent 1.
            // The Break after it is therefore still in the outer loop's body, and the flowchart
            // can only stop if that Break leaves the outer loop.
            SydetecParts.Cmd<While>(loop, "condition", new BooleanData(false), "indentLevel", 1);
            SydetecParts.Cmd<End>(loop, "indentLevel", 1);
            SydetecParts.Cmd<Break>(loop, "indentLevel", 1);
            SydetecParts.Cmd<End>(loop);
            flowchart.ExecuteBlock("Loop");
            // Two frames let the slideshow Say show before Next is clicked; that click is the only
            // way past it.
            Type("frames 2", Next, "click");
            Assert.False(flowchart.HasExecutingBlocks());
        }

        [Fact]
        public void BuyingPicksItemsPaysCreditsAndPutsThemInTheToolbelt()
        {
            GameManager gm = Start();
            TalkToTrader();
            Choose(1);
            Assert.True(gm.uiManager.buyItems.activeSelf);
            Assert.Equal(new[] { "$60", "$50" }, gm.uiManager.barterUi.buySlots.Select(s => s.priceText.text));
            // Buy rows are 50 px apart: 355 is the first slot (camera) and 305 is the second
            // (medkit).
            Type("mouse 260 355", "click", "frames 1");
            Assert.Equal("Buy Items ($60)", gm.uiManager.barterUi.buyPanelTitle.text);
            Choose(1);
            // Credits start at 100: 100 - 60 for the camera leaves 40.
            Assert.Equal(40, gm.playerController.credits);
            Assert.Equal("Camera", gm.uiManager.inventoryUi.toolbeltSlots[0].itemRef.item.name);
            Assert.True(Get<Flowchart>("TraderFlowchart").GetBooleanVariable("buySuccess"));
            Assert.False(gm.uiManager.buyItems.activeSelf);
            // The only camera was sold: the rebuilt panel offers the medkit alone.
            Assert.Equal(new[] { "Medkit" }, gm.uiManager.barterUi.buySlots.Select(s => s.barterItem.item.name));
            // The medkit costs 50 and 40 credits are left, so its button stays disabled.
            Assert.False(gm.uiManager.barterUi.buySlots[0].button.interactable);
        }

        [Fact]
        public void SellingADraggedItemPaysItsValueAndTheTraderStocksIt()
        {
            GameManager gm = Start();
            Type("mouse 860 410", "click", "wait 3", "key E", "frames 1");
            TalkToTrader();
            Choose(2);
            // The drag runs from the first toolbelt slot at (810, 60) onto the trader's sell slot.
            // Toolbelt slots are 50 px apart, so the second one is at 910.
            Type("mouse 810 60", "mousedown", "mouse 210 290", "mouseup", "frames 1");
            Assert.Equal("Sell Items ($40)", gm.uiManager.barterUi.sellPanelTitle.text);
            Assert.Equal("$40", Text("SellSlot1Price"));
            Choose(1);
            // 100 + 40 for the medkit gives 140.
            Assert.Equal(140, gm.playerController.credits);
            BarterItem medkit = Get<BarterController>("TraderFlowchart").storeItems.Single(b => b.item.name == "Medkit");
            // The trader's one medkit plus the one just sold makes 2.
            Assert.Equal(2, medkit.quantity);
            Assert.Null(gm.uiManager.inventoryUi.sellSlots[0].itemRef);
            Assert.False(gm.uiManager.sellItems.activeSelf);
            // Buying from the two gives one for the price of one and leaves one.
            Type("mouse 860 290", "click", "wait 2");
            TalkToTrader();
            Choose(1);
            Type("mouse 260 305", "click", "frames 1");
            Choose(1);
            // 140 - 50 for one medkit gives 90.
            Assert.Equal(90, gm.playerController.credits);
            Assert.Equal(1, gm.uiManager.inventoryUi.toolbeltSlots[0].itemRef.quantity);
            Assert.Equal(1, medkit.quantity);
            // A stack of two bear traps sells for both.
            Get<WorldItem>("BearTrap").quantity = 2;
            Type("mouse 760 390", "click", "wait 6");
            TalkToTrader();
            Choose(2);
            // The medkit bought back fills toolbelt slot 0, so the trap lies in slot 1, at 910.
            Type("mouse 910 60", "mousedown", "mouse 210 290", "mouseup", "frames 1");
            // The two traps go for 60 each, so the title shows 2 x 60 = 120.
            Assert.Equal("Sell Items ($120)", gm.uiManager.barterUi.sellPanelTitle.text);
            Choose(1);
            // 90 + 120 gives 210.
            Assert.Equal(210, gm.playerController.credits);
        }

        [Fact]
        public void FlowchartOpensAndClosesTheJaldaTroWaresWindow()
        {
            Start();
            TalkToTrader();
            Choose(3);
            TriggerDialogue dialogue = Get<TriggerDialogue>("TraderZone");
            Assert.True(Get<RectTransform>("WaresPanel").gameObject.activeSelf);
            Assert.Equal("Trader's wares", Text("WaresTitle"));
            Assert.True(dialogue.isBuying);
            Choose(1);
            Assert.False(Get<RectTransform>("WaresPanel").gameObject.activeSelf);
            Assert.False(dialogue.isBuying);
        }

        [Fact]
        public void QuestTaskAddsAndCompletesWithActivityMessages()
        {
            GameManager gm = Start();
            Task task = SydetecGame.Tasks()[0];
            TalkToInformant();
            Choose(1);
            Assert.Equal(new[] { task }, gm.questSystem.openTasks);
            Assert.Contains("<size=30><sprite=7></size> Find the photographer", Messages());
            TalkAgain();
            Choose(3);
            Assert.Empty(gm.questSystem.openTasks);
            Assert.Equal(new[] { task }, gm.questSystem.completedTasks);
            Assert.Equal("<size=30><sprite=8></size> <s>Find the photographer</s>", Messages().Last());
            // Completing rewrites the existing feed entry instead of adding a second one.
            Assert.Equal(1, Object.FindObjectsOfType<ActivityMessageUi>().Count(m => m.textUi.text.Contains("<s>Find the photographer</s>")));
        }

        [Fact]
        public void FoundCluesOpenAndCompleteTasks()
        {
            GameManager gm = Start();
            Clue[] clues = SydetecGame.Clues();
            Task[] tasks = SydetecGame.Tasks();
            gm.questSystem.OnClueFound(clues[0]);
            // A found clue takes effect by the next frame.
            Type("frames 1");
            Assert.Equal(new[] { tasks[1] }, gm.questSystem.openTasks);
            gm.questSystem.OnClueFound(clues[2]);
            Type("frames 1");
            Assert.Equal(new[] { tasks[1] }, gm.questSystem.completedTasks);
        }

        [Fact]
        public void ActivityFeedShowsFadesInHidesCluesAndKeepsHelpUntilClicked()
        {
            GameManager gm = Start();
            TalkToInformant();
            Choose(1);
            Type("mouse 960 740", "click", "wait 4");
            ActivityMessageUi clue = Object.FindObjectsOfType<ActivityMessageUi>().Single(m => m.message.category == ActivityMsgType.Clue);
            // After 4 seconds the clue entry has fully faded in.
            Assert.Equal(1f, clue.textUi.color.a, 1);
            Type("wait 6");
            // Six seconds later clue entries hide by themselves. Help entries stay until clicked.
            Assert.DoesNotContain(Object.FindObjectsOfType<ActivityMessageUi>(), m => m.message.category == ActivityMsgType.Clue);
            ActivityMessageUi help = Object.FindObjectsOfType<ActivityMessageUi>().Single(m => m.message.category == ActivityMsgType.Help);
            Vector3 at = help.transform.position;
            Type("mouse " + at.x + " " + at.y, "click", "wait 1");
            Assert.DoesNotContain(Object.FindObjectsOfType<ActivityMessageUi>(), m => m.message.category == ActivityMsgType.Help);
            // Entries leave the feed, but the messages stay logged: all 3 of them.
            Assert.Equal(3, gm.activityMessageController.messages.Count);
            // The task's entry clicked away, then the task completed: the changed message sets up no gone entry.
            at = Object.FindObjectsOfType<ActivityMessageUi>().Single(m => m.message.category == ActivityMsgType.NewTask).transform.position;
            Type("mouse " + at.x + " " + at.y, "click", "wait 1");
            TalkAgain();
            Choose(3);
            Assert.Equal(ActivityMsgType.CompletedTask, gm.activityMessageController.messages.Last().category);
            // The clicked-away entry must not leave a null behind when its message changes.
            Assert.DoesNotContain(gm.activityMessageController.activeMessages, m => m == null);
        }

        [Fact]
        public void StoryValuesAreSetByOneTalkAndReadIntoAnotherFlowchartsVariables()
        {
            GameManager gm = Start();
            TalkToInformant();
            Choose(2);
            Assert.Equal("Hired: False. Contact: nobody. Fee: 0. Trust: 0.", Text("ThinkText"));
            TalkAgain();
            Choose(1);
            TalkAgain();
            Choose(2);
            Assert.Equal("Hired: True. Contact: the docks. Fee: 50. Trust: 0.75.", Text("ThinkText"));
            Flowchart talk = Get<Flowchart>("InformantFlowchart");
            Assert.Equal(50, talk.GetVariable<IntegerVariable>("fee").Value);
            // 0.75 is exact in binary, so plain equality holds.
            Assert.Equal(0.75f, talk.GetVariable<FloatVariable>("trust").Value);
            Assert.True(gm.storyController.GetBool("hired"));
            Assert.Equal("the docks", gm.storyController.GetString("contact"));
        }

        [Fact]
        public void LoadSceneAndExitZonesChangeLevelsAndThePlayerArrivesAtTheLink()
        {
            GameManager gm = Start();
            TalkToInformant();
            Choose(6);
            Type("wait 1");
            Assert.Equal("downtown", SceneManager.GetActiveScene().name);
            // Arriving by a link puts the player on that link's position.
            Assert.Equal(new Vector3(-10f, 0f, 4f), gm.playerCharacter.transform.position);
            // 135 340 is world (-16.5, -4), the west exit, and 1785 340 is (16.5, -4), the east
            // one.
            Type("mouse 135 340", "click", "wait 10");
            Assert.Equal("sandbox", gm.GetCurrentSceneName());
            Assert.Equal(new Vector3(0f, 0f, -8f), gm.playerCharacter.transform.position);
            Type("mouse 1785 340", "click", "wait 9");
            Assert.Equal("downtown", gm.GetCurrentSceneName());
            Assert.Equal(Vector3.zero, gm.playerCharacter.transform.position);
        }

        [Fact]
        public void DroppedItemsAndKilledCharactersAreRestoredOnReturn()
        {
            GameManager gm = Start();
            CharacterController criminal = Get<CharacterController>("Criminal");
            Type("mouse 1060 440", "click", "wait 2", "button Equip 1");
            // Two shots are what it takes to kill the criminal, which the checks below rely on.
            for (int shot = 0; shot < 2; shot++)
            {
                Mouse(criminal.transform.position, F);
                Type("click", "wait 0.5");
            }
            // The medkit goes into the second toolbelt slot, after the pistol. Dragging it to
            // (1600, 200), away from the inventory, drops it into the world.
            Type("mouse 860 410", "click", "wait 3", "key E", "frames 1", "key I", "mouse 910 60", "mousedown", "mouse 1600 200", "mouseup", "key I");
            Vector3 dropped = Object.FindObjectsOfType<WorldItem>().Single(w => w.itemName == "Medkit").transform.position;
            // This goes out through the east exit and back through the west one, which reloads the
            // level.
            Type("mouse 1785 340", "click", "wait 9", "mouse 135 340", "click", "wait 10");
            // The dropped one came back under its new id (5: after the level's four).
            WorldItem medkit = Object.FindObjectsOfType<WorldItem>().Single(w => w.id == 5);
            Assert.Equal("Medkit", medkit.itemName);
            Assert.Equal(dropped, medkit.transform.position);
            Assert.DoesNotContain(Object.FindObjectsOfType<WorldItem>(), w => w.itemName == "Pistol"); // picked up, it lies here no more
            criminal = Get<CharacterController>("Criminal");
            Assert.True(criminal.isDead);
            Assert.True(criminal.animator.GetBool("Dead"));
            Assert.False(criminal.GetComponent<BehaviorBasic>().enabled);
        }

        [Fact]
        public void PlayerUiAndManagersSurviveLoadsAndDuplicatesDestroyThemselves()
        {
            GameManager gm = Start();
            // This second copy of the game scene brings duplicate managers and player UI, which
            // must destroy themselves and leave the originals.
            SceneManager.LoadScene("game", LoadSceneMode.Additive);
            Type("frames 3");
            Assert.Same(gm, Object.FindObjectsOfType<GameManager>().Single());
            Assert.Single(Object.FindObjectsOfType<UiController>());
            Assert.Single(Object.FindObjectsOfType<PlayerController>());
            Type("mouse 1785 340", "click", "wait 9");
            Assert.Same(gm, GameManager.instance);
            Assert.Same(gm.uiManager, Object.FindObjectsOfType<UiManager>().Single());
            Assert.Same(gm.playerCharacter, Object.FindObjectsOfType<PlayerController>().Single().character);
        }

        [Fact]
        public void MainMenuFadesInOpensTheWebsiteStartsTheGameAndQuits()
        {
            Start("sydetec-menu");
            CanvasGroup curtain = Get<CanvasGroup>("Curtain");
            Type("wait 0.5");
            // A wide range keeps frame timing from failing the fade check. The curtain is gone by
            // 1.2 seconds.
            Assert.InRange(curtain.alpha, 0.3f, 0.7f);
            Type("wait 0.7");
            Assert.False(curtain.gameObject.activeSelf);
            Type("mouse 960 520", "click");
            Assert.Equal(new[] { "http://gamestudio.example" }, Application.OpenedURLs);
            Type("mouse 960 600", "click", "wait 0.3");
            // The scene change waits out a delay, so it has not happened yet after 0.3 seconds.
            Assert.Equal("sydetec-menu", SceneManager.GetActiveScene().name);
            Type("wait 0.5");
            Assert.Equal("sandbox", SceneManager.GetActiveScene().name);
            Assert.NotNull(GameManager.instance);
            Start("sydetec-menu");
            // The wait lets the curtain finish before quit is clicked.
            Type("wait 1.2", "mouse 960 440", "click");
            Assert.True(Application.HasQuit);
        }

        [Fact]
        public void EscapePausesWithTheInGameMenuAndResumeGoesOn()
        {
            GameManager gm = Start();
            Type("key Escape");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(gm.uiManager.inGameMenu.gameObject.activeSelf);
            Type("mouse 960 580", "click");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(gm.uiManager.inGameMenu.gameObject.activeSelf);
            Assert.False(gm.isPaused);
        }

        [Fact]
        public void CarZoneOffersTheCarAndActionEntersItAndClickingItAgainListsTheDriverOnce()
        {
            GameManager gm = Start("downtown");
            Vehicle car = Get<Vehicle>("Car");
            // 1235 740 is world (5.5, 4), inside the car's zone, and 1360 740 is (8, 4), on the
            // car itself.
            Type("mouse 1235 740", "click", "wait 4");
            Assert.Same(car, gm.playerCharacter.vehicle);
            Type("key E");
            Assert.True(gm.playerCharacter.inVehicle);
            Assert.Equal(new List<GameObject> { gm.playerCharacter.gameObject }, car.characters);
            Assert.Equal(car.transform.position, gm.playerCharacter.transform.position);
            Type("mouse 1360 740", "click", "wait 1");
            // Clicking the car again must not add the driver a second time.
            Assert.Equal(new List<GameObject> { gm.playerCharacter.gameObject }, car.characters);
        }

        // ---- rules ----

        [Fact]
        public void ClueTriggerOrNeedsOneClueAndNeedsAllAndEmptyNeverFires()
        {
            Clue a = ScriptableObject.CreateInstance<Clue>(), b = ScriptableObject.CreateInstance<Clue>();
            var found = new Dictionary<Clue, bool> { { a, true }, { b, false } };
            Assert.True(new ClueTrigger { operation = ClueTriggerType.OR, clues = { a, b } }.Trigger(found));
            Assert.False(new ClueTrigger { operation = ClueTriggerType.AND, clues = { a, b } }.Trigger(found));
            found[b] = true;
            Assert.True(new ClueTrigger { operation = ClueTriggerType.AND, clues = { a, b } }.Trigger(found));
            // A trigger with no clues never fires, even though every clue is found.
            Assert.False(new ClueTrigger { operation = ClueTriggerType.AND }.Trigger(found));
        }

        [Fact]
        public void TaskListsGivenTasksSkipAvailableCompleteOnAllCluesAndCancelFromBoth()
        {
            GameManager gm = Start();
            Clue[] clues = SydetecGame.Clues();
            Task[] tasks = SydetecGame.Tasks();
            QuestSystem quests = gm.questSystem;
            quests.AddTask(tasks[0]);
            quests.OnClueFound(clues[1]);
            Type("frames 2");
            // Compared as sets because the order of open tasks is not fixed. clues[1] opens
            // tasks[1] next to the task given by hand.
            Assert.Equal(new[] { tasks[1], tasks[0] }.ToHashSet(), quests.openTasks.ToHashSet());
            // A task that was given or opened no longer counts as available.
            Assert.Empty(quests.availableTasks);
            quests.CancelTask(tasks[1]);
            quests.OnClueFound(clues[2]);
            Type("frames 1");
            // tasks[1] was cancelled, so only tasks[0] lands among the completed tasks.
            Assert.Equal(new[] { tasks[0] }, quests.completedTasks);
            Assert.Empty(quests.openTasks);
        }

        [Fact]
        public void StoryValuesKeepOneDictionaryPerTypeAndAGetWritesOnlyItsType()
        {
            GameManager gm = Start();
            StoryController story = gm.storyController;
            story.SetInt("hired", 3);
            // An int under "hired" leaves the bool of that name unset.
            Assert.False(story.GetBool("hired"));
            Assert.Equal(3, story.GetInt("hired"));
            Flowchart talk = Get<Flowchart>("InformantFlowchart");
            talk.GetVariable<StringVariable>("contact").Value = "unchanged";
            talk.FindBlock("Memory").Execute();
            // Memory overwrites the variable with the stored value, "nobody", even though it
            // already held something.
            Assert.Equal("nobody", talk.GetVariable<StringVariable>("contact").Value);
            Assert.False(talk.GetVariable<BooleanVariable>("hired").Value);
        }

        [Fact]
        public void ArrivalWithoutALinkKeepsThePlayerAndTheGameSceneNeverCountsAsCurrent()
        {
            GameManager gm = Start("downtown");
            // -1 means the player arrived without a link, so the position is left alone.
            Assert.Equal(-1, gm.nextSceneLink);
            Assert.Equal(Vector3.zero, gm.playerCharacter.transform.position);
            Assert.Equal("downtown", gm.GetCurrentSceneName());
            SceneManager.LoadScene("game", LoadSceneMode.Additive);
            Type("frames 2");
            // The additive game scene is never reported as the current scene.
            Assert.Equal("downtown", gm.GetCurrentSceneName());
        }

        [Fact]
        public void ZoneStartsNothingForADeadOwner()
        {
            Start();
            TalkToInformant();
            Flowchart talk = Get<Flowchart>("InformantFlowchart");
            Type(AwayFromInformant, "click", "wait 2");
            Get<CharacterController>("Informant").isDead = true;
            Type(Informant, "click", "wait 2");
            Assert.False(talk.HasExecutingBlocks());
            // The count stays at the 1 from the first talk, since a dead owner's zone starts
            // nothing.
            Assert.Equal(1, talk.FindBlock("Start").GetExecutionCount());
        }
    }
}
