/*
 * An arena round action that logs its title and shows it on the arena UI for time seconds.
 */
using UnityEngine;

namespace JaldaTro.Gameplay.Arena
{
    [System.Serializable]
    public class ArenaActionShowTitle : IArenaAction
    {
        public string title = "Wave 1";
        public float time = 2f;

        public void Execute()
        {
            Debug.Log("ArenaActionShowTitle: " + title);
            ArenaUi.ShowTitle(title, time);
        }
    }
}
