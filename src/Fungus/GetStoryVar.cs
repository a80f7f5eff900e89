/*
 * Fungus command that reads a story value by key from the game manager's story controller into one
 * of four value slots, picked by the chosen type, then continues. Only the slot for the chosen
 * type is written, and the other three keep their values. All four types share the one key name.
 */
using UnityEngine;
using Sydetec;

namespace Fungus
{
    [CommandInfo("Variable", "Get StoryVar", "Get a bool, string, int or float variable from the StoryController")]
    public class GetStoryVar : Command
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
            // If the type is none of the four, nothing is read and the block still continues.
            switch (variable)
            {
                case StoryVarType.Boolean:
                    booleanValue.Value = GameManager.instance.storyController.GetBool(keyName.Value);
                    break;
                case StoryVarType.String:
                    stringValue.Value = GameManager.instance.storyController.GetString(keyName.Value);
                    break;
                case StoryVarType.Integer:
                    integerValue.Value = GameManager.instance.storyController.GetInt(keyName.Value);
                    break;
                case StoryVarType.Float:
                    floatValue.Value = GameManager.instance.storyController.GetFloat(keyName.Value);
                    break;
            }

            Continue();
        }

        public override string GetSummary()
        {
            // An empty key is reported before the type is checked, whatever slot is chosen.
            if (keyName.Value == "")
            {
                return "Error: Missing key name!";
            }

            switch (variable)
            {
                case StoryVarType.Boolean:
                    // The summary shows the target slot's description, not a value, because the
                    // value is only known after the read. For example, key "gold" with Integer
                    // gives "Set gold and set it to " followed by the integer slot's description.
                    return "Get " + keyName.Value + " and set it to " + booleanValue.GetDescription();
                case StoryVarType.String:
                    return "Set " + keyName.Value + " and set it to " + stringValue.GetDescription();
                case StoryVarType.Integer:
                    return "Set " + keyName.Value + " and set it to " + integerValue.GetDescription();
                case StoryVarType.Float:
                    return "Set " + keyName.Value + " and set it to " + floatValue.GetDescription();
                // Types outside the four give an empty summary.
                default:
                    return "";
            }
        }

        public override Color GetButtonColor()
        {
            return new Color32(253, 253, 150, 255);
        }
    }
}
