// The talking people of the "sandbox" level: the informant (dialogue, the case's task, story values, the case file,
// a ride downtown) and the trader (buy, sell, the wares list), each with a dialogue zone; the way out to "downtown".
using Fungus;
using Sydetec;
using UnityEngine;
using static SydetecParts;

public static partial class SydetecSandbox
{
    /// <summary>
    /// Places the informant and the trader as civilian NPCs with their own talks, then a walk-in
    /// exit box that changes to the "downtown" scene with link 0.
    /// </summary>
    static void BuildPeople()
    {
        // Each builder gets the NPC's GameObject, so the flowchart and dialogue zone it adds
        // become children of the NPC and move with it.
        BuildInformant(Npc(null, "Informant", Factions.Civilians, 20, new Vector3(-9f, 0f, 1f), 90f, 3f).gameObject);
        BuildTrader(Npc(null, "Trader", Factions.Civilians, 20, new Vector3(-14f, 0f, -5f), 90f, 3f).gameObject);
        Exit("ToDowntown", new Vector3(17f, 0f, -4f), "downtown", 0);
    }

    static void BuildInformant(GameObject informant)
    {
        Flowchart talk = Talk(informant);
        // A trigger sphere of radius 2.5 around the informant runs this flowchart when the player
        // enters it.
        Zone(informant, talk, 2.5f);
        Block start = talk.AddBlock("Start"), work = talk.AddBlock("Work"), memory = talk.AddBlock("Memory"), found = talk.AddBlock("Found");
        Block drop = talk.AddBlock("Drop"), keep = talk.AddBlock("Keep"), file = talk.AddBlock("File"), downtown = talk.AddBlock("Downtown");
        Line(start, DialogUiType.Say, "Evening, detective. Got a minute?", true);
        // extra is true here and on the next line, so each line opens a new bubble under the
        // greeting instead of replacing it.
        Line(start, DialogUiType.Say, "Word is the photo was taken on Dock Street.", true, true);
        // This line does not wait for a click, so the menu choices that follow appear with it; the
        // six choices match the six buttons BuildStory creates in the menu dialog.
        Line(start, DialogUiType.Say, "What do you need?", false, true);
        Choice(start, "Any work for me?", work);
        Choice(start, "What do you remember?", memory);
        Choice(start, "I found the photographer.", found);
        Choice(start, "I'm dropping the case.", drop);
        Choice(start, "Show me the case file.", file);
        Choice(start, "Take me downtown.", downtown);

        // Tasks() builds its array once and caches it, so the add, complete and cancel commands
        // here all refer to the same "Find the photographer" asset, the task whose find rule is an
        // external trigger.
        Task task = SydetecGame.Tasks()[0];
        Cmd<QuestTask>(work, "action", TaskAction.Add, "task", task);
        // These four commands overwrite the defaults BuildStory seeds in the story controller
        // (false, "nobody", 0, 0) with true, "the docks", 50 and 0.75.
        Cmd<SetStoryVar>(work, "variable", StoryVarType.Boolean, "keyName", new StringData("hired"), "booleanValue", new BooleanData(true));
        Cmd<SetStoryVar>(work, "variable", StoryVarType.String, "keyName", new StringData("contact"), "stringValue", new StringData("the docks"));
        Cmd<SetStoryVar>(work, "variable", StoryVarType.Integer, "keyName", new StringData("fee"), "integerValue", new IntegerData(50));
        Cmd<SetStoryVar>(work, "variable", StoryVarType.Float, "keyName", new StringData("trust"), "floatValue", new FloatData(0.75f));
        Cmd<Fungus.ActivityMessage>(work, "messageType", ActivityMsgType.Help, "textValue", new StringData("Ask around Dock Street."));
        Line(work, DialogUiType.Say, "Find who took that photo. Fifty if you do.", false);

        // The story values land in this flowchart's variables, which the thought shows.
        Cmd<GetStoryVar>(memory, "variable", StoryVarType.Boolean, "keyName", new StringData("hired"), "booleanValue", new BooleanData { booleanRef = talk.AddVariable<BooleanVariable>("hired") });
        Cmd<GetStoryVar>(memory, "variable", StoryVarType.String, "keyName", new StringData("contact"), "stringValue", new StringData { stringRef = talk.AddVariable<StringVariable>("contact") });
        Cmd<GetStoryVar>(memory, "variable", StoryVarType.Integer, "keyName", new StringData("fee"), "integerValue", new IntegerData { integerRef = talk.AddVariable<IntegerVariable>("fee") });
        Cmd<GetStoryVar>(memory, "variable", StoryVarType.Float, "keyName", new StringData("trust"), "floatValue", new FloatData { floatRef = talk.AddVariable<FloatVariable>("trust") });
        // Each {$name} is filled from the flowchart variable of that name read just above; before
        // Work is chosen this shows the BuildStory defaults, after it, for example, Fee: 50.
        Line(memory, DialogUiType.Think, "Hired: {$hired}. Contact: {$contact}. Fee: {$fee}. Trust: {$trust}.", false);

        Cmd<QuestTask>(found, "action", TaskAction.Complete, "task", task);
        Line(found, DialogUiType.Say, "Good work, detective.", false);

        // A last chance: the option goes away once the thought is clicked on.
        Choice(drop, "Wait, I'll keep at it.", keep);
        // The Keep choice is added first so it is already on screen while this thought waits for
        // its click; picking it leads to the Keep block, otherwise the menu is cleared and the
        // task cancelled.
        Line(drop, DialogUiType.Think, "(Last chance to change my mind.)", true);
        Cmd<ClearMenu>(drop);
        Cmd<QuestTask>(drop, "action", TaskAction.Cancel, "task", task);
        Line(drop, DialogUiType.Say, "Suit yourself.", false);
        Line(keep, DialogUiType.Say, "Good. Keep at it.", false);

        // The file is read with the HUD hidden; the loop's Break leaves it after the last page.
        Cmd<ToogleUI>(file, "action", ToogleUiAction.Hide);
        // The two pages and the Break sit at indent level 1, which makes them the loop's body; End
        // at level 0 closes it, so the HUD's Show runs only after Break.
        Cmd<While>(file);
        Cmd<Say>(file, "setSayDialog", DialogUiType.Slideshow, "storyText", "Case file, page 1: a photo, torn at one corner.", "indentLevel", 1);
        Cmd<Say>(file, "setSayDialog", DialogUiType.Slideshow, "storyText", "Case file, page 2: taken on Dock Street.", "indentLevel", 1);
        Cmd<Break>(file, "indentLevel", 1);
        Cmd<End>(file);
        Cmd<ToogleUI>(file, "action", ToogleUiAction.Show);

        // This ride passes link 1, while the walk-in exit to the same scene passes link 0.
        Cmd<LoadScene>(downtown, "_sceneName", new StringData("downtown"), "_sceneLink", new IntegerData(1));
    }

    /// <summary>
    /// Builds the trader: a flowchart carrying a barter controller with two wares, a dialogue zone,
    /// an item container for the wares list, and Start choices for buying, selling and the list,
    /// each opened in one block and closed in the next.
    /// </summary>
    static void BuildTrader(GameObject trader)
    {
        Flowchart talk = Talk(trader);
        talk.AddVariable<BooleanVariable>("buySuccess");
        BarterController barter = talk.gameObject.AddComponent<BarterController>();
        // The items come from the cached catalogue the library also uses; the Medkit's price
        // modifier is 1.25 against the Camera's 1.
        barter.storeItems.Add(new BarterItem { item = SydetecGame.ItemNamed("Camera"), priceModifier = 1f });
        barter.storeItems.Add(new BarterItem { item = SydetecGame.ItemNamed("Medkit"), priceModifier = 1.25f });
        TriggerFlowchart zone = Zone(trader, talk, 2.5f);
        // The zone is a child of the trader, so this TriggerDialogue sits under the root that
        // holds the ItemContainer added next.
        zone.gameObject.AddComponent<TriggerDialogue>();
        JaldaTro.ItemContainer wares = trader.AddComponent<JaldaTro.ItemContainer>();
        wares.title = "Trader's wares";

        Block start = talk.AddBlock("Start"), buy = talk.AddBlock("Buy"), pay = talk.AddBlock("Pay"), noBuy = talk.AddBlock("NoBuy");
        Block sell = talk.AddBlock("Sell"), sold = talk.AddBlock("Sold"), noSell = talk.AddBlock("NoSell");
        Block list = talk.AddBlock("Wares"), closeList = talk.AddBlock("CloseWares");
        Line(start, DialogUiType.Say, "Looking to buy or sell?", false);
        Choice(start, "Buy", buy);
        Choice(start, "Sell", sell);
        Choice(start, "Show me your wares list.", list);

        // The buy window stays open while Pay or Never mind is on screen; both answers close it,
        // but only Pay passes _exchange true, and the sell side below mirrors this.
        Cmd<Barter>(buy, "action", barterAction.buy, "windowAction", barterWindowAction.open);
        Choice(buy, "Pay", pay);
        Choice(buy, "Never mind", noBuy);
        Cmd<Barter>(pay, "action", barterAction.buy, "windowAction", barterWindowAction.close, "_exchange", new BooleanData(true));
        Line(pay, DialogUiType.Say, "Pleasure doing business.", false);
        Cmd<Barter>(noBuy, "action", barterAction.buy, "windowAction", barterWindowAction.close);

        Cmd<Barter>(sell, "action", barterAction.sell, "windowAction", barterWindowAction.open);
        Choice(sell, "Sell these", sold);
        Choice(sell, "Never mind", noSell);
        Cmd<Barter>(sold, "action", barterAction.sell, "windowAction", barterWindowAction.close, "_exchange", new BooleanData(true));
        Cmd<Barter>(noSell, "action", barterAction.sell, "windowAction", barterWindowAction.close);

        Cmd<OpenItemContainer>(list, "itemContainerType", ItemContainerType.BuyItems, "targetItemContainer", wares);
        Choice(list, "Close the list", closeList);
        Cmd<CloseItemContainer>(closeList, "itemContainerType", ItemContainerType.BuyItems, "targetItemContainer", wares);
    }
}
