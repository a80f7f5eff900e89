using TMPro;
using UnityEngine;

namespace JaldaTro.Gameplay.Arena
{
    /// <summary>
    /// Shows the arena's big titles ("WAVE 3", "INTERMISSION") for a number of seconds.
    /// </summary>
    public class ArenaUi : MonoBehaviour
    {
        public static ArenaUi instance;
        public GameObject titlePanel;
        public TextMeshProUGUI titleText;
        private float timeLeft;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Only logs when the scene has no ArenaUi.
        /// </summary>
        public static void ShowTitle(string text, float seconds)
        {
            if (instance == null)
            {
                Debug.Log("No ArenaUi to show title: " + text);
                return;
            }
            instance.titleText.text = text;
            instance.titlePanel.SetActive(true);
            instance.timeLeft = seconds;
        }

        void Update()
        {
            if (titlePanel.activeSelf)
            {
                timeLeft -= Time.deltaTime;
                if (timeLeft <= 0)
                {
                    titlePanel.SetActive(false);
                }
            }
        }
    }
}
