using UnityEngine;

namespace Fungus
{
    /// <summary>
    /// Under an item container's root: tells whether its dialogue has the buy or the sell panel
    /// open, as set by Open/CloseItemContainer.
    /// </summary>
    public class TriggerDialogue : MonoBehaviour
    {
        public bool isBuying;
        public bool isSelling;
    }
}
