using UnityEngine;

namespace Sydetec
{
    /// <summary>
    /// On a held-item prefab: names its catalogue item and, with useIK, the grip point the left
    /// hand reaches for.
    /// </summary>
    public class HoldableItem : MonoBehaviour
    {
        public string itemName;
        public bool useIK;
        public Transform targetIK;
    }
}
