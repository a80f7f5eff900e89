// Stand-in for NodeCanvas.DialogueTrees: the dialogue tree asset, held by character data and passed to a blackboard.
using UnityEngine;

namespace NodeCanvas.DialogueTrees
{
    public class DialogueTree : ScriptableObject { }
}
