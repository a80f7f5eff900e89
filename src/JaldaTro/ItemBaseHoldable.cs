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
        /// Places obj in the hand, scaling position and scale but not rotation. Destroys any
        /// Rigidbody and BoxCollider so the held copy has no physics; Destroy runs after the
        /// current frame.
        /// </summary>
        public void Setup (GameObject obj, float scaleMultiplier)
        {
            obj.transform.localPosition = handPosition * scaleMultiplier;
            obj.transform.localRotation = Quaternion.Euler (handRotation.x, handRotation.y, handRotation.z);
            obj.transform.localScale = handScale * scaleMultiplier;

            Rigidbody p = obj.GetComponent<Rigidbody>();
            if (p != null)
                GameObject.Destroy (p);

            BoxCollider coll = obj.GetComponent<BoxCollider>();
            if (coll != null)
                GameObject.Destroy (coll);
        }
    }
}
