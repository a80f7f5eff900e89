using UnityEngine;
using TMPro;

namespace JaldaTro
{
    /// <summary>
    /// One row of the AI debug panel: a label and a coloured value.
    /// </summary>
    public class BehaviorDebugerDataUi : MonoBehaviour
    {
        public TextMeshProUGUI labelText;
        public TextMeshProUGUI valueText;

        public void Setup(string label, string value, Color color)
        {
            labelText.text = label;
            valueText.text = value;
            valueText.color = color;
        }
    }
}
