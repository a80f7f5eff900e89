using UnityEngine;

namespace Fungus
{
    [CommandInfo("Flow", "Break", "Force a loop to terminate immediately.")]
    [AddComponentMenu("")]
    public class Break : Command
    {
        /// <summary>
        /// Jumps past the End that closes the nearest While above this command at a lower indent (the loop that holds
        /// it, not a closed inner loop before it). For example, with
        /// While at 2, Break at 5 and End at 8, execution resumes at 9.
        /// </summary>
        public override void OnEnter()
        {
            int whileIndex = -1;
            int whileIndentLevel = -1;
            for (int i = CommandIndex - 1; i >= 0; i--)
            {
                While whileCommand = ParentBlock.CommandList[i] as While;
                if (whileCommand != null && whileCommand.IndentLevel < IndentLevel)
                {
                    whileIndex = i;
                    whileIndentLevel = whileCommand.IndentLevel;
                    break;
                }
            }

            // With no While above, Break does nothing and simply continues.
            if (whileIndex == -1)
            {
                Continue();
                return;
            }

            for (int i = whileIndex + 1; i < ParentBlock.CommandList.Count; i++)
            {
                End endCommand = ParentBlock.CommandList[i] as End;
                if (endCommand != null && endCommand.IndentLevel == whileIndentLevel)
                {
                    // If the matching End comes before this Break, the Break is outside that loop
                    // and just continues.
                    if (CommandIndex <= whileIndex || CommandIndex >= endCommand.CommandIndex)
                    {
                        break;
                    }

                    Continue(endCommand.CommandIndex + 1);
                    return;
                }
            }

            Continue();
        }

        public override Color GetButtonColor()
        {
            return new Color32(253, 253, 150, 255);
        }
    }
}
