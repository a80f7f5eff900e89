using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace JaldaTro
{
    /// <summary>
    /// Follows a target and re-paths when it moves more than one unit; succeeds within
    /// attackDistance.
    /// </summary>
    [Category("JaldaTro")]
    public class CharacterMoveToTargetTaskAction : ActionTask 
    {
        [BlackboardOnly, RequiredField]
        public BBParameter<CharacterController> character;
        [BlackboardOnly, RequiredField]
        public BBParameter<Transform> target;
        [RequiredField]
        public BBParameter<float> attackDistance = 1;
        /// <summary>
        /// Seconds the target may be missing before the task fails.
        /// </summary>
        public BBParameter<float> lostTargetTimer = 1;

         bool success = true; // did we find it or not
         float counter;
         Transform _target;
         Vector3 pos;
         bool done;

        public MoveSpeed moveSpeed;

        protected override string info {
            get { return "Move character to target"; }
        }

        protected override void OnExecute()
        {
            // Copies the target so the distance checks below use this copy.
            _target = target.value;
            IssueCommand();
            counter = 0;
        }

        protected override void OnUpdate()
        {
            if(target.value == null && !done) // but dont do this if its done!
            {
                counter += Time.deltaTime;
                if(counter > lostTargetTimer.value)
                {
                    EndAction(false);
                    return;
                }
            }
            else
            {
                counter = 0; // reset our counter too.
            }
            // if we come within attack distance of target then instead of not being sucessfull, we should be successful as we found it
            if(_target != null && Vector3.Distance(character.value.transform.position, _target.position) < attackDistance.value)
            {
                EndAction(true);
                return;
            }

            // Lets chceck for if the target moves to a new position.
            if(_target != null && Vector3.Distance(_target.position, pos) > 1 && !done) // lets give it a bit of leeway whne checking for distances sp micors movements dont matter
            {
                // The old listener is removed before IssueCommand adds a new one, so End is
                // subscribed only once.
                GenericEvents.StopListening(character.value.unique_name + "-ArrivedInPositionAction", End);
                IssueCommand();
                done = false;
            }
        }
        protected override void OnStop()
        {
            // Stop pathing and listening for the arrive in position action:
            GenericEvents.StopListening(character.value.unique_name + "-ArrivedInPositionAction", End);
            // We cant just cancel move command or we'll cancel camera look too 
            CommandInvoker.AddCommand(new MaxRaider.CharacterStopMoveCommand(character.value)); // We have a move command...lets cancel that
        }

        void End() {
            EndAction(success);
        }

        void IssueCommand() {
            float moveValue = 1.25f; // walk
            float forwardScaleValue = 1; // forward always 1
            if(moveSpeed == MoveSpeed.run)
            {
                moveValue = 3.5f; // run
                forwardScaleValue = 2; // forward 2x
            }
            // The target position is saved so later frames can tell when it has moved.
            pos = _target.position;
            // Here we are setting up an event, as we can have child invokes from this task, so we have to make sure they dont get confused
            GenericEvents.StartListening(character.value.unique_name + "-ArrivedInPositionAction", End);

            CommandInvoker.AddCommand(new CharacterMoveToPositionCommand(character.value, pos, moveValue, forwardScaleValue, attackDistance.value));
        }
    }
}
