using UnityEngine;

namespace Sydetec
{
    public class VehicleManager : MonoBehaviour
    {
        /// <summary>
        /// The character stops, moves to the vehicle and is listed in it, the first one as driver.
        /// A character already in it is not entered again.
        /// </summary>
        public void EnterVehicle(Vehicle vehicle, CharacterController character)
        {
            if (vehicle.characters.Contains(character.gameObject))
            {
                return;
            }
            character.StopAll();
            character.transform.position = vehicle.transform.position;
            character.vehicle = vehicle;
            character.inVehicle = true;
            vehicle.characters.Add(character.gameObject);
        }
    }
}
