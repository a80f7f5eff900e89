using UnityEngine;

namespace JaldaTro.Gameplay.Arena
{
    public enum DoorState
    {
        Locked,
        LockedOpen
    }

    /// <summary>
    /// A named door: Locked shows its blocking object, LockedOpen hides it. Every door with the
    /// same name follows a Trigger.
    /// </summary>
    public class DoorController : MonoBehaviour
    {
        public string doorName;
        public DoorState state = DoorState.LockedOpen;
        public GameObject door;

        void Start()
        {
            SetState(state);
        }

        public static void Trigger(string doorName, DoorState state)
        {
            foreach (DoorController doorController in FindObjectsOfType<DoorController>())
            {
                if (doorController.doorName == doorName)
                {
                    doorController.SetState(state);
                }
            }
        }

        public void SetState(DoorState newState)
        {
            state = newState;
            door.SetActive(state == DoorState.Locked);
        }
    }
}
