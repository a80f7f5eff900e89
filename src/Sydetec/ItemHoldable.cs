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
        /// Scales the held pose by scaleMultiplier, e.g. a handPosition of (0, 1, 0) with
        /// multiplier 2 puts it at (0, 2, 0).
        /// </summary>
        public void Setup(GameObject obj, float scaleMultiplier)
        {
            obj.transform.localPosition = handPosition * scaleMultiplier;
            obj.transform.localRotation = Quaternion.Euler(handRotation.x, handRotation.y, handRotation.z);
            obj.transform.localScale = handScale * scaleMultiplier;
            //Destroy rididbody and box collider if present
            Rigidbody rigidbody = obj.GetComponent<Rigidbody>();
            if (rigidbody != null) { Destroy(rigidbody); }
            BoxCollider boxCollider = obj.GetComponent<BoxCollider>();
            if (boxCollider != null) { Destroy(boxCollider); }
        }
    }
}
