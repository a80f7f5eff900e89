/*
 * An asset that holds a clue's title and multi-line description, made from the Create menu under
 * Game/Clue.
 */
using UnityEngine;

namespace Sydetec
{
    [CreateAssetMenu(fileName = "Clue", menuName = "Game/Clue", order = 1)]
    public class Clue : ScriptableObject
    {
        [Tooltip("The clue title needs to be a unique name")]
        public string title = "New Clue";
        [TextArea(2, 4)]
        public string description = "";
    }
}
