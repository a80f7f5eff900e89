/*
 * Drives the Animator integer "Position" from the stillPosition enum. It sets it once in Start and
 * again in Update whenever the field changes.
 */
using UnityEngine;

namespace JaldaTro
{
    public class StillAnimator : MonoBehaviour
    {
        public Animator animator;
        public StillPositions stillPosition;
        private StillPositions previousPosition;

        void Start()
        {
            // Convert.ToInt32 on an enum gives its underlying numeric value.
            int animationLayer = System.Convert.ToInt32(stillPosition);
            animator.SetInteger("Position", animationLayer);
            previousPosition = stillPosition;
        }

        void Update()
        {
            // Compared with the cached value so the parameter is written only on change.
            if(stillPosition != previousPosition)
            {
                previousPosition = stillPosition;
                int animationLayer = System.Convert.ToInt32(stillPosition);
                animator.SetInteger("Position", animationLayer);
            }
        }
    }
}
