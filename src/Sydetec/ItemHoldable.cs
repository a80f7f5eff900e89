/*
 * An item that can be held, adding a holdable prefab, a hand pose and an animationMode value.
 */
using UnityEngine;

namespace Sydetec
{
    public class ItemHoldable : Item
    {
        public GameObject holdablePrefab;
        public Vector3 handPosition;
        public Vector3 handRotation;
        public Vector3 handScale;
        public int animationMode = 1;

        /// <summary>
        /// Position and scale are multiplied by scaleMultiplier, while rotation is applied
        /// unscaled; a multiplier of 2 doubles handPosition. Any Rigidbody and BoxCollider on the
        /// held object are then destroyed.
        /// </summary>
        public void Setup(GameObject holdableObj, float scaleMultiplier)
        {
            holdableObj.transform.localPosition = handPosition * scaleMultiplier;
            holdableObj.transform.localRotation = Quaternion.Euler(handRotation.x, handRotation.y, handRotation.z);
            holdableObj.transform.localScale = handScale * scaleMultiplier;
            //Destroy rididbody and box collider if present
            Rigidbody rigidbody = holdableObj.GetComponent<Rigidbody>();
            if (rigidbody != null) { Destroy(rigidbody); }
            BoxCollider boxCollider = holdableObj.GetComponent<BoxCollider>();
            if (boxCollider != null) { Destroy(boxCollider); }
        }
    }
}
