/*
 * Fungus command that writes one value under a key into the game manager's story controller, the
 * same controller GetStoryVar reads from, then continues. The chosen type decides which of the
 * four value slots is sent and which setter is called; the other slots are ignored.
 */
using UnityEngine;
using Sydetec;

namespace Fungus
{
    [CommandInfo("Variable", "Set StoryVar", "Set a bool, string, int or float variable in the StoryController")]
    public class SetStoryVar : Command
    {
        [SerializeField]
        protected StoryVarType variable;

        [SerializeField]
        protected StringData keyName = new StringData("");

        [SerializeField]
        protected BooleanData booleanValue = new BooleanData(true);

        [SerializeField]
        protected StringData stringValue = new StringData("");

        [SerializeField]
        protected IntegerData integerValue = new IntegerData(0);

        [SerializeField]
        protected FloatData floatValue = new FloatData(0f);

        public override void OnEnter()
        {
            // The key is passed on even when it is empty, since only the summary flags that. A
            // type outside the four writes nothing and still continues.
            switch (variable)
            {
                case StoryVarType.Boolean:
                    GameManager.instance.storyController.SetBool(keyName.Value, booleanValue.Value);
                    break;
                case StoryVarType.String:
                    GameManager.instance.storyController.SetString(keyName.Value, stringValue.Value);
                    break;
                case StoryVarType.Integer:
                    GameManager.instance.storyController.SetInt(keyName.Value, integerValue.Value);
                    break;
                case StoryVarType.Float:
                    GameManager.instance.storyController.SetFloat(keyName.Value, floatValue.Value);
                    break;
            }

            Continue();
        }

        public override string GetSummary()
        {
            // An empty key is reported before the type is checked.
            if (keyName.Value == "")
            {
                return "Error: Missing key name!";
            }

            switch (variable)
            {
                case StoryVarType.Boolean:
                    // Shows the slot's current value through ToString rather than a description.
                    // For example, key "met" with Boolean true gives "Set met to True".
                    return "Set " + keyName.Value + " to " + booleanValue.Value.ToString();
                case StoryVarType.String:
                    return "Set " + keyName.Value + " to " + stringValue.Value;
                case StoryVarType.Integer:
                    return "Set " + keyName.Value + " to " + integerValue.Value.ToString();
                case StoryVarType.Float:
                    // Float ToString follows the current culture, so 1.5 may show as "1,5".
                    return "Set " + keyName.Value + " to " + floatValue.Value.ToString();
                default:
                    // Types outside the four give an empty summary.
                    return "";
            }
        }

        public override Color GetButtonColor()
        {
            return new Color32(253, 253, 150, 255);
        }
    }
}
