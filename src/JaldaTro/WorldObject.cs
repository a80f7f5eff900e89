using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Sits on the root of a world object; for a character it points at its controller.
    /// </summary>
    public class WorldObject : MonoBehaviour
    {
        public CharacterController character;

        public bool IsCharacter()
        {
            return character != null;
        }
    }
}
