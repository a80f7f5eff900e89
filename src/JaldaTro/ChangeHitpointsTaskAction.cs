/*
 * Heals the game controller's hero character through its DamageController by hitpoints and spawns
 * fxPrefab at that character's position and rotation. A hitpoints value of zero or less changes
 * nothing but still ends in success, and a missing DamageController ends the action in failure.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace JaldaTro
{
    public class ChangeHitpointsTaskAction : ActionTask 
    {
        [BlackboardOnly]
        public BBParameter<CharacterController> character;
        public int hitpoints;
        public GameObject fxPrefab;

        protected override string info {
            get { return "Change Hitpoints (" + hitpoints + ")"; }
        }

        protected override void OnExecute()
        {
            DamageController damageController = MaxRaider.GameController.instance.heroCharacter.GetComponent<DamageController>();
            if(damageController == null)
            {
                EndAction(false);
                return;
            }
            if(hitpoints > 0)
            {
                damageController.Heal(hitpoints);
                Object.Instantiate(fxPrefab, damageController.transform.position, damageController.transform.rotation);
            }
            EndAction(true);
        }
    }
}
