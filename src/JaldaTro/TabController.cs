using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JaldaTro
{
    /// <summary>
    /// A group of tabs: opening one shows it, hides the others and colours its button as selected.
    /// </summary>
    public class TabController : MonoBehaviour
    {
        public List<GameObject> tabs = new List<GameObject>();
        public List<Image> tabButtons = new List<Image>();
        public Color selectedColor = Color.white;
        public Color normalColor = Color.gray;

        public void OpenTab(GameObject tab, Image tabButtonImage)
        {
            for (int i = 0; i < tabs.Count; i++)
            {
                tabs[i].SetActive(tabs[i] == tab);
            }
            tab.SetActive(true);

            for (int i = 0; i < tabButtons.Count; i++)
            {
                tabButtons[i].color = tabButtons[i] == tabButtonImage ? selectedColor : normalColor;
            }
        }
    }
}
