using UnityEngine;
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace JaldaTro
{
    // This task will listen for damage and store where it came from.
    [Category("JaldaTro")]
    public class CharacteCheckDamageTaskAction : ActionTask 
    {
        [BlackboardOnly]
        public BBParameter<Transform> target;
        [BlackboardOnly]
        public BBParameter<Vector3> targetPosition;

        float waitTime;
        float counter;
        ItemBaseFirearm firearm;
        
        int burstCount;

        protected override string info {
            get { return "Check for damage"; }
        }

        /// <summary>
        /// Subscribes on execute and stays running until any damage event fires.
        /// </summary>
        protected override void OnExecute()
        {
            DamageEvents.OnDamage += OnDamage;
        }

        protected override void OnStop()
        {
            DamageEvents.OnDamage -= OnDamage;
        }

        private void OnDamage(DamageData damageData)
        {
            // Unsubscribes first so one task run handles exactly one damage event.
            DamageEvents.OnDamage -= OnDamage;
            // If we had a target, we should continue to look at the main character:
            if(target.value != null)
            {
                EndAction(true);
                return;
            }

            // Stores where the damage came from so other tasks can move toward it.
            targetPosition.value = damageData.sourcePosition;
            EndAction(true);
        }
    }
}
