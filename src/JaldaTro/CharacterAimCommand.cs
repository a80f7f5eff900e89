/*
 * Points a character's aim at a target: Execute sets the target on any AimIK solver and
 * AimController found under the character, gives the controller full weight, then queues a turn
 * action.
 */
using UnityEngine;
using RootMotion.FinalIK;

namespace JaldaTro
{
    /// <summary>
    /// Points the character's aim (AimIK and AimController) at the target and turns toward it.
    /// </summary>
    public class CharacterAimCommand : ICommand
    {
        private CharacterController character;
        private Transform target;

        public CharacterAimCommand(CharacterController character, Transform target)
        {
            this.character = character;
            this.target = target;
        }

        public void Execute()
        {
            AimIK aimIK = character.GetComponentInChildren<AimIK>();
            if (aimIK != null)
            {
                aimIK.solver.target = target;
            }
            AimController aimController = character.GetComponentInChildren<AimController>();
            if (aimController != null)
            {
                aimController.target = target;
                aimController.weight = 1f;
            }
            // The turn heads for the target's position at this moment; AddAction ends any turn
            // action already running.
            character.GetComponent<ActionController>().AddAction(new CharacterTurnAction(character, target.position));
        }
    }
}
