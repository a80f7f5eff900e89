/*
 * A quest asset, created from the Unity asset menu, that holds an id, a title, and lists of clues,
 * tasks and states. `QuestState` is a serializable entry with a title.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sydetec
{
    [CreateAssetMenu(fileName = "Quest", menuName = "Game/Quest", order = 2)]
    public class Quest : ScriptableObject
    {
        public int id;
        public string title = "New Quest";
        public List<Clue> clues = new List<Clue>();
        public List<Task> tasks = new List<Task>();
        public List<QuestState> states = new List<QuestState>();

    }

    [System.Serializable]
    public class QuestState
    {
        public string title = "New State";

    }

}
