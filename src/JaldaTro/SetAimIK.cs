/*
 * Drives a character's Final IK aim and limb solvers from its equipped firearm. While no aim
 * target is set, each Update checks for an equipped firearm-category item while not reloading.
 * When one is found, it points the aim solver at the Firearm's aim transform, sets the limb
 * solver's target to its grip, and enables both solvers; otherwise both stay disabled. Reload
 * events named after the character's unique_name clear the target and turn off SecondHandOnGun
 * until the done event. Subscriptions follow OnEnable and OnDisable, so character must be assigned
 * before the component is enabled.
 */
using RootMotion.Demos;
using RootMotion.FinalIK;
using UnityEngine;

namespace JaldaTro
{
    public class SetAimIK : MonoBehaviour
    {
        public Transform weaponAimIK;
        public CharacterController character;
        public AimController aimController;
        public AimIK aimIK;
        public LimbIK limbIK;
        public SecondHandOnGun secondHandOnGun;
        private bool isRealoding;

        private void OnEnable()
        {
            GenericEvents.StartListening(character.unique_name + "-Reloading", Reloading);
            GenericEvents.StartListening(character.unique_name + "-ReloadDone", ReloadDone);
        }

        private void OnDisable()
        {
            GenericEvents.StopListening(character.unique_name + "-Reloading", Reloading);
            GenericEvents.StopListening(character.unique_name + "-ReloadDone", ReloadDone);
        }

        private void Update()
        {
            // Once a target is set it is not rechecked until Reloading clears it.
            if (weaponAimIK == null)
            {
                if (character.HasEquipedItem() && !isRealoding && character.GetEquipedItem().item.category == ItemType.firearm)
                {
                    Firearm firearm = character.GetEquipedGameObject().GetComponent<Firearm>();
                    weaponAimIK = firearm.aim;
                    aimIK.solver.transform = weaponAimIK;
                    limbIK.solver.target = firearm.grip;
                    aimIK.enabled = true;
                    limbIK.enabled = true;
                }
                else
                {
                    aimIK.enabled = false;
                    limbIK.enabled = false;
                }
            }
        }

        private void Reloading()
        {
            isRealoding = true;
            // Clearing the target lets the next Update disable both solvers, because isRealoding
            // blocks reattaching.
            weaponAimIK = null;
            if (secondHandOnGun == null)
            {
                return;
            }
            secondHandOnGun.enabled = false;
        }

        private void ReloadDone()
        {
            // The target is not restored here; the next Update finds the firearm again and
            // re-enables the solvers.
            isRealoding = false;
            if (secondHandOnGun == null)
            {
                return;
            }
            secondHandOnGun.enabled = true;
        }
    }
}
