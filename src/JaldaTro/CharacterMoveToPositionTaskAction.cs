using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace JaldaTro
{
    [Category("JaldaTro")]
    public class CharacterMoveToPositionTaskAction : ActionTask 
    {
        [BlackboardOnly, RequiredField]
        public BBParameter<CharacterController> character;
        [BlackboardOnly, RequiredField]
        public BBParameter<Vector3> position;
        [RequiredField]
        public BBParameter<float> stoppingDistance = 1;

        public MoveSpeed moveSpeed;

        protected override string info {
            get { return "Move character to position"; }
        }

        protected override void OnExecute()
        {
            // Walk speed 1.25 with forward scale 1; run uses 3.5 and scale 2.
            float moveValue = 1.25f; // walk
            float forwardScaleValue = 1; // forward always 1
            if(moveSpeed == MoveSpeed.run)
            {
                moveValue = 3.5f; // run
                forwardScaleValue = 2; // forward 2x
            }

            // Here we are setting up an event, as we can have child invokes from this task, so we have to make sure they dont get confused
            GenericEvents.StartListening(character.value.unique_name + "-ArrivedInPositionAction", End);

            CommandInvoker.AddCommand(new CharacterMoveToPositionCommand(character.value, position.value, moveValue, forwardScaleValue, stoppingDistance.value));
        }

        protected override void OnUpdate()
        {
            // Ends by distance too, in case the arrival event does not come.
            if(Vector3.Distance(character.value.transform.position, position.value) < stoppingDistance.value)
            {
                End();
            }
        }
        protected override void OnStop()
        {
            End();
        }

        /// <summary>
        /// Stopping only movement keeps camera look active, unlike a full cancel.
        /// </summary>
        void End() {
            GenericEvents.StopListening(character.value.unique_name + "-ArrivedInPositionAction", End);
            // We cant just cancel move command or we'll cancel camera look too 
            CommandInvoker.AddCommand(new MaxRaider.CharacterStopMoveCommand(character.value)); // We have a move command...lets cancel that
            EndAction(true);
        }
    }
}
