/*
 * Counts player entries into this trigger and starts the next arena run through ArenaControllerV2
 * once the count reaches value, then resets the count. Start registers this object on the
 * controller, which hides and reshows it around intermissions.
 */
using UnityEngine;

namespace JaldaTro.Gameplay.Arena
{
    public class TriggerArenaRound : MonoBehaviour
    {
        public int value = 4;
        public int counter = 0;
        private void Start()
        {
            ArenaControllerV2.instance.triggerArenaRound = this.gameObject;
        }

        private void OnTriggerEnter(Collider co)
        {
            CharacterController character = co.gameObject.transform.root.GetComponentInChildren<CharacterController>();
            
            if(character == null || character.GetComponent<PlayerController>() == null)
            {
                return;
            }

            counter++;

            if (counter >= value)
            {
                ArenaControllerV2.instance.StartArena();
                counter = 0;
            }

        }
    }
}
