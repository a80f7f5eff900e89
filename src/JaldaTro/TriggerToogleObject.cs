/*
 * Hides targetobject while the player is inside this trigger and shows it again on exit. It also
 * flips the object whenever the "Toogle Roofs" generic event is raised. Start applies startActive
 * as the initial state.
 */
using UnityEngine;

namespace JaldaTro
{
    public class TriggerToogleObject : MonoBehaviour
    {
        public GameObject targetobject;
        public bool startActive = true;

        void OnEnable()
        {
            GenericEvents.StartListening("Toogle Roofs", OnToggleRoofs);
        }
        void OnDisable()
        {
            GenericEvents.StopListening("Toogle Roofs", OnToggleRoofs);
        }
        void Start()
        {
            targetobject.SetActive(startActive);
        }
        private void OnTriggerEnter(Collider co)
        {
            // Colliders may sit on child objects, so the search starts from the root; only a
            // CharacterController whose own GameObject also has a PlayerController counts as the
            // player.
            CharacterController character = co.gameObject.transform.root.GetComponentInChildren<CharacterController>();

            if (character == null)
            {
                return;
            }

            if (character.GetComponent<PlayerController>() == null)
            {
                return;
            }

            targetobject.SetActive(false);
        }

        private void OnTriggerExit(Collider co)
        {
            CharacterController character = co.gameObject.transform.root.GetComponentInChildren<CharacterController>();
            if (character == null)
            {
                return;
            }

            if (character.GetComponent<PlayerController>() == null)
            {
                return;
            }

            targetobject.SetActive(true);

        }
        void OnToggleRoofs()
        {
            // Flips relative to the current state, while the trigger's next enter or exit still
            // sets an absolute value.
            targetobject.SetActive(!targetobject.activeSelf);
        }

    }
}
