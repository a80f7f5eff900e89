using UnityEngine;

namespace JaldaTro { 
    /// <summary>
    /// Shoots the visible target, reloads at zero ammo, and waits two seconds when no spare ammo is
    /// found.
    /// </summary>
    public class CharacterShootState : State
    {
        private StateMachine stateMachine;
        private BehaviorCharacter behavior;

        bool reloadDone = true;
        bool outOfAmmo = false;

        float counter;

        public CharacterShootState(StateMachine stateMachine, BehaviorCharacter behavior)
        {
            this.stateMachine = stateMachine;
            this.behavior = behavior;
        }

        public void Enter()
        {
            CommandInvoker.AddCommand(new CancelAtionsCommand(behavior.character));
            CommandInvoker.AddCommand(new CharacterAimCommand(behavior.character, behavior.visualTarget));
        }
        public void Update()
        {
            // If we have a visual target:
            if(behavior.visualTarget == null)
            {
                return;
            }

            // lets turn to it and shoot it
            CommandInvoker.AddCommand(new TurnCommand(behavior.character, behavior.visualTarget.position));
            
             // Lets get our weapon just in case we need it to attack.
            ItemFirearmRef item = behavior.character.GetEquipedItem() as ItemFirearmRef;

            // Shoots only while a firearm is held, there is ammo and no reload is pending.
            if(item != null && item.ammo > 0 && reloadDone)
            {
                CommandInvoker.AddCommand(new ShootCommand(behavior.character));
            }
            else if(item != null && item.ammo <= 0 && reloadDone && !outOfAmmo) // Lets reload our weapon and wait some time, lets do this so we attack with a delay
            {
                // No matching ammo in the container flags out of ammo, but a reload command is
                // still queued.
                if(behavior.character.GetComponent<ItemContainer>().GetItem(item.ammoType) == null)
                {
                    outOfAmmo = true;
                }
                reloadDone = false;
                CommandInvoker.AddCommand(new CharacterReloadFirearmCommand(behavior.character, item));
                // reloadDone stays false until the "-ReloadDone" event arrives for this character.
                GenericEvents.StartListening(behavior.character.unique_name + "-ReloadDone", ReloadDone);
            }
            else if(outOfAmmo)
            {
                counter += Time.deltaTime;
                // After more than 2 seconds out of ammo the flag clears and the reload path is
                // tried again.
                if(counter > 2)
                {
                    counter = 0;
                    outOfAmmo = false;
                }
            }
            

            // If we have a visual target:
            if(stateMachine.CheckForStateChange("CharacterAimState"))
            {
                return;
            }
            if(stateMachine.CheckForStateChange("CharacterMoveState"))
            {
                return;
            }
            if(stateMachine.CheckForStateChange("CharacterIdleState"))
            {
                return;
            }
            
        }
        private void ReloadDone() {
            // Disable listener:
            GenericEvents.StopListening(behavior.character.unique_name + "-ReloadDone", ReloadDone);
            reloadDone = true;
        }
        public void Exit()
        {
            CommandInvoker.AddCommand(new CancelAtionsCommand(behavior.character));
        }
        
        public bool StateCheck()
        {
            if(behavior.visualTarget != null)
            {
                float distance = Vector3.Distance(behavior.character.transform.position, behavior.visualTarget.position); // If we are too far from target
                // True only when the target is visible and strictly closer than attackDistance.
                if(distance < behavior.attackDistance)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }
}
