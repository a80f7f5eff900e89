using UnityEngine;

namespace JaldaTro
{
    [CreateAssetMenu(fileName = "Holdable Item", menuName = "JaldaTro/Items/Holdable Item", order = 2)]
    public class ItemBaseHoldable : ItemBase
    {
        public GameObject holdablePrefab;
        public int animationMode = 1;
        public Vector3 handPosition;
        public Vector3 handRotation;
        public Vector3 handScale;

        /// <summary>
        /// Places heldObject in the hand, scaling position and scale but not rotation. Destroys any
        /// Rigidbody and BoxCollider so the held copy has no physics; Destroy runs after the
        /// current frame.
        /// </summary>
        public void Setup (GameObject heldObject, float scaleMultiplier)
        {
            heldObject.transform.localPosition = handPosition * scaleMultiplier;
            heldObject.transform.localRotation = Quaternion.Euler (handRotation.x, handRotation.y, handRotation.z);
            heldObject.transform.localScale = handScale * scaleMultiplier;

            Rigidbody body = heldObject.GetComponent<Rigidbody>();
            if (body != null)
                GameObject.Destroy (body);

            BoxCollider coll = heldObject.GetComponent<BoxCollider>();
            if (coll != null)
                GameObject.Destroy (coll);
        }
    }
}
