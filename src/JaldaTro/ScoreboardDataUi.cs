using TMPro;
using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// One row of the scoreboard: a statistic's title and its value.
    /// </summary>
    public class ScoreboardDataUi : MonoBehaviour
    {
        public TextMeshProUGUI titleText;
        public TextMeshProUGUI valueText;

        public void Setup(string title, string value)
        {
            titleText.text = title;
            valueText.text = value;
        }
    }
}
