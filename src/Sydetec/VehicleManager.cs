using UnityEngine;

namespace Sydetec
{
    public class VehicleManager : MonoBehaviour
    {
        /// <summary>
        /// The character stops, moves to the vehicle and is listed in it, the first one as driver.
        /// </summary>
        public void EnterVehicle(Vehicle vehicle, CharacterController character)
        {
            character.StopAll();
            character.transform.position = vehicle.transform.position;
            character.vehicle = vehicle;
            character.inVehicle = true;
            vehicle.characters.Add(character.gameObject);
        }
    }
}
