using UnityEngine;

namespace JaldaTro
{
    /// <summary>
    /// A hit collider (head, limb) that sends its hits to damageController with a multiplier.
    /// </summary>
    public class DamagePoint : MonoBehaviour
    {
        public float damageMultiplier = 1f;
        public DamageController damageController;
    }
}
