/*
 * Copies the current round of ArenaControllerV2.instance into a blackboard int and succeeds. With
 * no arena controller, it leaves round unchanged and does not end the action.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using JaldaTro.Gameplay.Arena;

namespace JaldaTro
{
    [Category("JaldaTro")]
    public class GetArenaRoundTaskAction : ActionTask
    {
        [BlackboardOnly]
        [RequiredField]
        public BBParameter<int> round;

        protected override void OnExecute()
        {
            ArenaControllerV2 arenaController = ArenaControllerV2.instance;
            if(arenaController == null)
            {
                return;
            }

            round.value = arenaController.round;
            EndAction(true);
        }
    }
}
