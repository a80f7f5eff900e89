/*
 * Points a character's vehicle field at this trigger's vehicle while the character stands inside
 * the trigger. On entry the field is set only if the character is not already in a vehicle. On
 * exit it is cleared only if it still points at this vehicle, so leaving one of two overlapping
 * triggers does not wipe the other's assignment.
 */
using UnityEngine;

namespace Sydetec
{
    public class TriggerVehicleEnter : MonoBehaviour
    {
        public Vehicle vehicle;

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Character")
            {
                CharacterController controller = other.gameObject.GetComponent<CharacterController>();
                if (controller != null)
                {
                    if (!controller.inVehicle)
                    {
                        controller.vehicle = vehicle;
                    }
                }
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "Character")
            {
                CharacterController controller = other.gameObject.GetComponent<CharacterController>();
                if (controller != null)
                {
                    if (!controller.inVehicle)
                    {
                        if (controller.vehicle == vehicle) {
                            controller.vehicle = null;
                        }
                    }
                }
            }
        }
    }
}
