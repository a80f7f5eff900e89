using System;
using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// Messages about the player: the object under the mouse, its position, and where to place it.
    /// </summary>
    public class PlayerEvents
    {
        public static event Action<GameObject> OnHoverTarget;
        public static event Action<Vector3> OnPositionChange;
        public static event Action<Vector3, Quaternion> OnSetPlayerPosition;

        public static void HoverTarget(GameObject target)
        {
            if (OnHoverTarget != null)
                OnHoverTarget(target);
        }

        public static void PositionChange(Vector3 position)
        {
            if (OnPositionChange != null)
                OnPositionChange(position);
        }

        public static void SetPlayerPosition(Vector3 position, Quaternion rotation)
        {
            if (OnSetPlayerPosition != null)
                OnSetPlayerPosition(position, rotation);
        }
    }
}
