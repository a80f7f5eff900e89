// The story parts of the Sydetec "game" scene: speech bubbles in the say, think and slideshow dialogs, the menu's
// choice buttons, the JaldaTro DialogueController and CommandInvoker, the barter slots, a JaldaTro item-container window,
// story defaults and the case's clues and tasks. Plus the flowchart helpers the levels build their talks with.
using System.Collections.Generic;
using Fungus;
using Sydetec;
using UnityEngine;
using UnityEngine.UI;
using static SydetecParts;

public static partial class SydetecParts
{
    /// A command of type T at the end of block, with its inspector fields set (name, value, name, value...).
    public static T Cmd<T>(Block block, params object[] fields) where T : Command
    {
        T command = block.AddCommand<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Set(command, (string)fields[i], fields[i + 1]);
        }
        return command;
    }

    /// A Say line in the given dialog; extra puts it in a new bubble under the previous one.
    public static Say Line(Block block, DialogUiType dialog, string text, bool waitForClick, bool extra = false) =>
        Cmd<Say>(block, "setSayDialog", dialog, "storyText", text, "waitForClick", waitForClick, "extraSpeechBuble", extra);

    public static Menu Choice(Block block, string text, Block target) => Cmd<Menu>(block, "text", text, "targetBlock", target);

    /// A flowchart on a child of owner (commands run on that object, so bubbles point at the owner's place).
    public static Flowchart Talk(GameObject owner) => Child(owner, owner.name + "Flowchart", Vector3.zero).AddComponent<Flowchart>();

    /// A zone around owner that runs the flowchart's "Start" block when the player walks in.
    public static TriggerFlowchart Zone(GameObject owner, Flowchart flowchart, float radius)
    {
        GameObject zone = Child(owner, owner.name + "Zone", Vector3.zero);
        zone.layer = IgnoreRaycastLayer;
        SphereCollider sphere = zone.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = radius;
        TriggerFlowchart trigger = zone.AddComponent<TriggerFlowchart>();
        trigger.flowchart = flowchart;
        trigger.onTriggerEnter = true;
        trigger.character = owner.GetComponent<Sydetec.CharacterController>();
        return trigger;
    }

    /// A trigger box that changes scene when the player walks in.
    public static TriggerSceneTransition Exit(string name, Vector3 position, string scene, int link)
    {
        GameObject go = new GameObject(name);
        go.layer = IgnoreRaycastLayer;
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(2f, 2f, 3f);
        TriggerSceneTransition exit = go.AddComponent<TriggerSceneTransition>();
        exit.goToScene = new SceneTransitionData { sceneName = scene, sceneLink = link };
        return exit;
    }
}

public static partial class SydetecGame
{
    static Item[] catalogue;
    static Clue[] clues;
    static Task[] tasks;

    /// The item assets, made once (assets outlive scenes): the library and the trader's stock share them.
    public static Item[] Items() => catalogue ?? (catalogue = Catalogue());

    public static Item ItemNamed(string name) => System.Array.Find(Items(), i => i.name == name);

    /// Clues: the torn photo, Dock Street, the camera.
    public static Clue[] Clues()
    {
        if (clues == null)
        {
            clues = new Clue[3];
            string[] titles = { "Torn photo", "Dock Street", "Camera" };
            for (int i = 0; i < 3; i++)
            {
                clues[i] = ScriptableObject.CreateInstance<Clue>();
                clues[i].title = titles[i];
                ((Object)clues[i]).name = titles[i];
            }
        }
        return clues;
    }

    /// Tasks: [0] "Find the photographer" (given in dialogue, done when Dock Street AND the camera are found);
    /// [1] "Search Dock Street" (opens when the photo OR Dock Street is found, done with the camera).
    public static Task[] Tasks()
    {
        if (tasks == null)
        {
            Clue[] c = Clues();
            tasks = new[] { NewTask("Find the photographer", TaskRule.ExternalTrigger), NewTask("Search Dock Street", TaskRule.Clues) };
            tasks[0].completeClues.Add(new ClueTrigger { operation = ClueTriggerType.AND, clues = new List<Clue> { c[1], c[2] } });
            tasks[1].showClues.Add(new ClueTrigger { operation = ClueTriggerType.OR, clues = new List<Clue> { c[0], c[1] } });
            tasks[1].completeClues.Add(new ClueTrigger { operation = ClueTriggerType.OR, clues = new List<Clue> { c[2] } });
        }
        return tasks;
    }

    static Task NewTask(string title, TaskRule findRule)
    {
        Task task = ScriptableObject.CreateInstance<Task>();
        task.title = title;
        ((Object)task).name = title;
        task.text = title;
        task.findRule = findRule;
        task.completeRule = TaskRule.Clues;
        return task;
    }

    static void BuildStory(GameManager gm, UiManager ui)
    {
        Transform t = ui.transform;
        foreach (SayDialog dialog in new[] { ui.sayDialog, ui.thinkDialog, ui.slideshowDialog })
        {
            Bubble(dialog);
        }
        // The choice buttons stack downwards from y 450, 40 pixels each.
        GameObject menu = ui.menuDialog.gameObject;
        ((RectTransform)menu.transform).sizeDelta = new Vector2(400f, 280f);
        menu.transform.position = new Vector3(960f, 330f, 0f);
        menu.AddComponent<VerticalLayoutGroup>();
        for (int i = 0; i < 6; i++)
        {
            Button choice = UiButton(menu.transform, "Choice" + (i + 1), 960f, 450f - 40f * i, 400f, 40f, "", null);
            choice.gameObject.AddComponent<MouseInputUIBlocker>();
            choice.gameObject.SetActive(false);
        }
        foreach (Button button in ui.inGameMenu.GetComponentsInChildren<Button>(true))
        {
            button.gameObject.AddComponent<MouseInputUIBlocker>();
        }
        JaldaTro.DialogueController dialogues = Ui(t, "Dialogues", 0f, 0f, 0f, 0f).AddComponent<JaldaTro.DialogueController>();
        dialogues.sayDialog = ui.sayDialog;
        dialogues.thinkDialog = ui.thinkDialog;
        dialogues.slideshowDialog = ui.slideshowDialog;
        dialogues.menuDialog = ui.menuDialog;
        Child(gm.gameObject, "CommandInvoker", Vector3.zero).AddComponent<JaldaTro.CommandInvoker>();

        ui.barterUi.buyItemSlotPrefab = BuySlotPrefab();
        foreach (InventorySlotUi slot in ui.inventoryUi.sellSlots)
        {
            BarterItemUi sell = slot.gameObject.AddComponent<BarterItemUi>();
            sell.slot = slot;
            sell.priceText = Label(slot.transform, slot.name + "Price", slot.transform.position.x, slot.transform.position.y + 30f, 80f, 30f, "");
            sell.priceText.gameObject.SetActive(false);
        }

        // The JaldaTro window a flowchart opens by the title "Buy Items".
        GameObject window = Ui(t, "WaresWindow", 1500f, 800f, 300f, 200f);
        JaldaTro.ItemContainerUi wares = window.AddComponent<JaldaTro.ItemContainerUi>();
        wares.containerTitle = "Buy Items";
        wares.generateSlots = false;
        wares.itemContainerPanel = Panel(window.transform, "WaresPanel", 1500f, 800f, 300f, 200f);
        wares.windowTitleText = Label(wares.itemContainerPanel.transform, "WaresTitle", 1500f, 880f, 280f, 40f, "");
        wares.itemContainerPanel.SetActive(false);

        gm.storyController.booleans["hired"] = false;
        gm.storyController.strings["contact"] = "nobody";
        gm.storyController.integers["fee"] = 0;
        gm.storyController.floats["trust"] = 0f;
        foreach (Clue clue in Clues())
        {
            gm.questSystem.currentClues[clue] = false;
        }
        gm.questSystem.availableTasks.Add(Tasks()[1]);
    }

    /// A speech bubble in the dialog: its bottom centre follows the speaker; the main text, extra bubbles and the
    /// next button (which continues the writer) stack downwards from its top, 50 pixels each.
    static void Bubble(SayDialog dialog)
    {
        string name = dialog.name.Replace("Dialog", "");
        dialog.writer = dialog.gameObject.AddComponent<Writer>();
        GameObject go = Ui(dialog.transform, name + "Bubble", 960f, 200f, 400f, 150f);
        SpeechBuble bubble = go.AddComponent<SpeechBuble>();
        bubble.rectTransform = (RectTransform)go.transform;
        bubble.rectTransform.pivot = new Vector2(0.5f, 0f);
        GameObject lines = Ui(go.transform, name + "Lines", 960f, 200f, 400f, 150f);
        ((RectTransform)lines.transform).pivot = new Vector2(0.5f, 0f);
        lines.transform.localPosition = Vector3.zero;
        lines.AddComponent<VerticalLayoutGroup>();
        bubble.extraBublesContainer = lines.transform;
        bubble.textUi = Label(lines.transform, name + "Text", 960f, 325f, 400f, 50f, "");
        Button next = UiButton(lines.transform, name + "Next", 960f, 275f, 400f, 50f, "Next", dialog.writer.OnNextLineEvent);
        next.gameObject.AddComponent<MouseInputUIBlocker>();
        bubble.nextButton = next.gameObject;
        GameObject prefab = Prefab.Get("Sydetec/ExtraBubble");
        if (prefab == null)
        {
            prefab = Prefab.Create("Sydetec/ExtraBubble");
            prefab.name = "ExtraBubble";
            prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(400f, 50f);
            Label(prefab.transform, "ExtraText", 0f, 0f, 400f, 50f, "");
            prefab.SetActive(false);
        }
        bubble.extraBublePrefab = prefab;
    }

    /// A buy slot: background button (selects it), icon, price; the slot reference the barter code reads.
    static GameObject BuySlotPrefab()
    {
        if (MadeBefore("BuySlot", out GameObject prefab))
        {
            return prefab;
        }
        prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(280f, 50f);
        BarterItemUi slot = prefab.AddComponent<BarterItemUi>();
        slot.buySlot = true;
        slot.bgActive = Icon("slot");
        slot.bgSuccess = Icon("slot selected");
        slot.slotBgImage = Img(prefab, true, slot.bgActive);
        slot.button = prefab.AddComponent<Button>();
        slot.button.onClick.AddListener(slot.ClickBuyItem);
        prefab.AddComponent<MouseInputUIBlocker>();
        slot.itemIconImage = Img(Ui(prefab.transform, "BuyIcon", -100f, 0f, 40f, 40f), false);
        slot.priceText = Label(prefab.transform, "BuyPrice", 60f, 0f, 120f, 40f, "");
        slot.slot = Ui(prefab.transform, "BuySlotRef", 0f, 0f, 0f, 0f).AddComponent<InventorySlotUi>();
        return prefab;
    }
}
