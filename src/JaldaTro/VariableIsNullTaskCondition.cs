/*
 * Condition that is true when a blackboard variable holds null. For a non-nullable value type T,
 * variable.value == null is always false, so the condition never passes.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace JaldaTro
{
    [Category("JaldaTro")]
    public class VariableIsNullTaskCondition<T> : ConditionTask
    {
        public BBParameter<T> variable;

        protected override string info
        {
            get { return variable + " == NULL"; }
        }

		protected override bool OnCheck()
        {
            if(variable.value == null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
