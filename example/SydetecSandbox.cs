// The Sydetec level "sandbox" (MainMenuController's start scene): its SceneController loads "game" alongside when no
// GameManager exists. Scene links, the floor, a friendly and a hostile NPC, world items and a clue.
// Top-down camera of the game scene: world (x, z) is at screen pixel (960 + 50x, 540 + 50z).
using Sydetec;
using UnityEngine;
using static SydetecParts;

public static partial class SydetecSandbox
{
    public static void Build()
    {
        SceneController scene = new GameObject("SceneController").AddComponent<SceneController>();
        scene.sceneLinks.Add(Child(scene.gameObject, "Link0", Vector3.zero).transform);
        Transform link1 = Child(scene.gameObject, "Link1", new Vector3(0f, 0f, -8f)).transform;
        link1.rotation = Quaternion.Euler(0f, 180f, 0f);
        scene.sceneLinks.Add(link1);

        Floor();

        SelectableObject civilian = Npc(null, "Civilian", Factions.Civilians, 20, new Vector3(-6f, 0f, 5f), 90f, 5f).GetComponent<SelectableObject>();
        civilian.flowchart = Blocks(civilian.gameObject,
            ("Talk", ActivityMsgType.Help, "Civilian: Evening, detective. Mind the man by the crates."),
            ("Look", ActivityMsgType.Help, "A nervous local in a grey coat."));
        civilian.dialogNode = "Talk";
        civilian.lookAtNode = "Look";
        Npc(null, "Criminal", Factions.Criminals, 10, new Vector3(6f, 0f, 6f), 225f, 5f);

        PlaceItem(101, "Pistol", new Vector3(2f, 0f, -2f));
        PlaceItem(102, "Medkit", new Vector3(-2f, 0f, -2f));
        PlaceItem(103, "Notebook", new Vector3(4f, 0f, -3f));
        PlaceItem(104, "BearTrap", new Vector3(-4f, 0f, -3f));

        GameObject photo = new GameObject("Photo");
        photo.transform.position = new Vector3(0f, 0f, 4f);
        photo.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
        SelectableObject clue = MakeSelectable(photo, SelectableType.Object, "Photo");
        clue.mesh = photo.AddComponent<MeshRenderer>();
        clue.isClue = true;
        clue.flowchart = Blocks(photo, ("Look", ActivityMsgType.Clue, "Photo of the victim, torn at one corner"));
        clue.lookAtNode = "Look";
        BuildPeople();
    }
}
