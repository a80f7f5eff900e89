/*
 * Keeps a UI panel on screen at yDistance world units above the item container that
 * ItemContainerUi currently targets, but only while the panel is active.
 */
using UnityEngine;

namespace JaldaTro
{
    public class FollowWorldPosition : MonoBehaviour
    {
        public ItemContainerUi ItemContainerUi;
        public GameObject panel;
        public float yDistance = 2;
        private Transform target;

        void OnEnable() { }

        // Update is called once per frame
        void Update()
        {
            if (panel.activeSelf)
            {
                target = ItemContainerUi.targetItemContainer.transform;

                if (target != null)
                {
                    Vector3 posToFollow = new Vector3(target.position.x, target.position.y + yDistance, target.position.z);
                    // The point is projected through the main camera every frame. For example, a
                    // container at y 1 with yDistance 2 is tracked at world y 3.
                    Vector3 targetPosition = Camera.main.WorldToScreenPoint(posToFollow);
                    // The screen point's depth is overwritten with 100 before it is applied to the
                    // RectTransform.
                    targetPosition.z = 100;
                    panel.GetComponent<RectTransform>().position = targetPosition;
                }
            }
        }
    }
}
