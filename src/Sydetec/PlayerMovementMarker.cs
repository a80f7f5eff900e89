using UnityEngine;

namespace Sydetec
{
    public class PlayerMovementMarker : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            // Only the marker referenced by the persistent player survives; copies shipped with a
            // scene are removed.
            if (GameManager.instance.playerCharacter.GetComponent<PlayerController>().Marker != gameObject)
            {
                Destroy(gameObject);
            }

        }
    }
}
