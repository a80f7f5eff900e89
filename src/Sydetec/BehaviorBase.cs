using UnityEngine;

namespace Sydetec
{
    /// <summary>
    /// Runs one action of its character against a selectable object: walks within reach of the
    /// target, faces it and acts. hasAction stays true from ExecuteAction until the action is done,
    /// stopped or given up.
    /// </summary>
    public class BehaviorBase : MonoBehaviour
    {
        public CharacterController character;
        public float actionDistance = 1.5f;
        public float attackDistance = 10f;
        public float walkSpeed = 2f;
        public bool hasAction;
        public CharacterActions action;
        public SelectableObject target;
        public GameObject targetObject;

        public void ExecuteAction(CharacterActions newAction, SelectableObject newTarget, GameObject newTargetObject)
        {
            // The player does only what the target offers (its default action on an object that
            // offers nothing is the enum's first value); NPCs choose their own actions.
            if (character == GameManager.instance.playerCharacter && !newTarget.availableActions.Contains(newAction))
            {
                return;
            }
            action = newAction;
            target = newTarget;
            targetObject = newTargetObject;
            hasAction = true;
            if (!InReach())
            {
                character.MoveToPosition(targetObject.transform.position, walkSpeed);
            }
        }

        public void StopAction()
        {
            if (hasAction)
            {
                hasAction = false;
                character.StopAll();
            }
        }

        /// <summary>
        /// Attacks reach attackDistance, every other action actionDistance, measured on the ground
        /// plane.
        /// </summary>
        bool InReach()
        {
            float reach = action == CharacterActions.RangedAttack ? attackDistance : actionDistance;
            Vector3 offset = targetObject.transform.position - character.transform.position;
            return new Vector3(offset.x, 0f, offset.z).magnitude <= reach;
        }

        protected virtual void Update()
        {
            if (!hasAction)
            {
                return;
            }
            if (targetObject == null || character.isDead)
            {
                StopAction();
                return;
            }
            if (!InReach())
            {
                // The walk ended short of the target (path end or a key move), so the action is
                // given up.
                if (character.navMeshAgent.isStopped)
                {
                    hasAction = false;
                }
                return;
            }
            hasAction = false;
            character.StopAll();
            character.RotateToPoint(new Vector3(targetObject.transform.position.x, character.transform.position.y, targetObject.transform.position.z));
            PlayerController player = character.GetComponent<PlayerController>();
            if (player != null)
            {
                // The player's idle turning keeps the new facing.
                player.SetDirection(character.transform.eulerAngles.y);
            }
            DoAction();
        }

        void DoAction()
        {
            switch (action)
            {
                case CharacterActions.Dialog:
                    // A dead character speaks its dead block; a running conversation is not
                    // restarted.
                    if (!target.flowchart.HasExecutingBlocks())
                    {
                        GameManager.instance.uiManager.menuDialog.Clear();
                        bool dead = target.character != null && target.character.isDead;
                        target.flowchart.ExecuteBlock(dead ? target.deadNode : target.dialogNode);
                    }
                    break;
                case CharacterActions.LookAt:
                    if (!target.flowchart.HasExecutingBlocks())
                    {
                        target.flowchart.ExecuteBlock(target.lookAtNode);
                    }
                    break;
                case CharacterActions.PickupItem:
                    character.PickupItem();
                    if (target.character != null)
                    {
                        // A dead character is looted: its whole inventory goes to the actor.
                        character.inventory.AddRange(target.character.inventory);
                        target.character.inventory.Clear();
                    }
                    else
                    {
                        character.itemInReach = targetObject.GetComponent<WorldItem>();
                        character.GetItem();
                    }
                    break;
                case CharacterActions.RangedAttack:
                    character.Fire();
                    break;
                case CharacterActions.EnterVehicle:
                    GameManager.instance.vehicleManager.EnterVehicle(target.vehicle, character);
                    break;
            }
        }
    }
}
