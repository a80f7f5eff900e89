// Stand-in for Fungus.MenuDialog: holds the options added by Menu commands, shows them on its child Buttons (text and
// interactable) and, when one is chosen (a Button click or host ChooseOption(i)), clears the menu, hides it and
// executes the option's target block.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fungus
{
    public class MenuDialog : MonoBehaviour
    {
        public static MenuDialog ActiveMenuDialog { get; set; }

        protected class MenuOption
        {
            public string text;
            public bool interactable;
            public Block targetBlock;
        }

        protected readonly List<MenuOption> options = new List<MenuOption>();
        protected Button[] cachedButtons;

        public static MenuDialog GetMenuDialog()
        {
            if (ActiveMenuDialog == null)
            {
                ActiveMenuDialog = FindObjectOfType<MenuDialog>();
            }
            return ActiveMenuDialog;
        }

        public virtual Button[] CachedButtons
        {
            get
            {
                if (cachedButtons == null)
                {
                    cachedButtons = GetComponentsInChildren<Button>(true);
                }
                return cachedButtons;
            }
        }

        /// <summary>Host side: the texts of the shown options, in order.</summary>
        public virtual List<string> OptionTexts
        {
            get { return options.ConvertAll(o => o.text); }
        }

        public virtual void SetActive(bool state)
        {
            gameObject.SetActive(state);
        }

        /// <summary>Adds an option (a hidden one is accepted but not shown).</summary>
        public virtual bool AddOption(string text, bool interactable, bool hideOption, Block targetBlock)
        {
            if (hideOption)
            {
                return true;
            }
            int index = options.Count;
            options.Add(new MenuOption { text = text, interactable = interactable, targetBlock = targetBlock });
            if (index < CachedButtons.Length)
            {
                Button button = CachedButtons[index];
                button.gameObject.SetActive(true);
                button.interactable = interactable;
                var textAdapter = new TextAdapter();
                textAdapter.InitFromGameObject(button.gameObject, true);
                textAdapter.Text = text;
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => ChooseOption(index));
            }
            return true;
        }

        public virtual void Clear()
        {
            options.Clear();
            foreach (Button button in CachedButtons)
            {
                button.onClick.RemoveAllListeners();
                button.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Chooses the shown option at index: returns false when there is none or it is not interactable; otherwise
        /// clears the menu, lets the say dialog fade, hides this dialog and executes the target block.
        /// </summary>
        public virtual bool ChooseOption(int index)
        {
            if (index < 0 || index >= options.Count || !options[index].interactable)
            {
                return false;
            }
            Block block = options[index].targetBlock;
            Clear();
            SayDialog sayDialog = SayDialog.GetSayDialog();
            if (sayDialog != null)
            {
                sayDialog.FadeWhenDone = true;
            }
            if (block != null)
            {
                gameObject.SetActive(false);
                block.GetFlowchart().ExecuteBlock(block);
            }
            return true;
        }
    }
}
