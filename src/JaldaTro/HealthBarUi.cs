/*
 * A health bar widget that follows its target on screen and hides itself after a timeout. Setup
 * records the damage controller's transform, HP and max HP, and restarts the timer. Update places
 * the bar 2.2 units above the target each frame and resizes the foreground. After hideTime seconds
 * without another Setup, the object deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JaldaTro
{
    public class HealthBarUi : MonoBehaviour
    {
        public Transform target;
        public RectTransform rectTransform;
        public RectTransform foregroundObj;
        public RectTransform backgroundObj;
        public Image foregroundImg;
        public Image backgroundImg;
        public float valueForeground = 50f;
        public float valueBackground = 150f;
        public float hideTime = 2;
        /// <summary>
        /// Seconds since the last Setup. It is reset by Setup and when the bar hides.
        /// </summary>
        private float hideTimeCounter;

        public void Setup(DamageController damageController)
        {
            hideTimeCounter = 0;
            target = damageController.transform;
            // HP values are copied here, so the bar changes only when Setup is called again, not
            // as HP changes in between.
            valueForeground = damageController.HP;
            valueBackground = damageController.maxHP;
        }

        public void Update()
        {
            //Constantly update position with target's position
            if (target != null && rectTransform != null)
            {
                Vector3 posToFollow = new Vector3(target.position.x, target.position.y + 2.2f, target.position.z);
                Vector3 targetPosition = Camera.main.WorldToScreenPoint(posToFollow);
                rectTransform.position = targetPosition;
                SetPercentage();
            }
            
            //Increment timer to deacrivate this object on timeout
            hideTimeCounter += Time.deltaTime;
            // The timer runs even without a target, so an unassigned bar still hides after
            // hideTime.
            if (hideTimeCounter >= hideTime) 
            {
                hideTimeCounter = 0;
                gameObject.SetActive(false);
            }
        }

        private void SetPercentage()
        {
            float maxWidth = backgroundObj.rect.width;
            // The foreground takes the HP fraction of the background width, clamped to that width
            // and zero. For example, HP 30 of 120 on a 200 wide background gives 50.
            float newWidth = maxWidth * valueForeground / valueBackground;
            if (newWidth > maxWidth)
            {
                newWidth = maxWidth;
            }
            if (newWidth < 0)
            {
                newWidth = 0;
            }
            
            foregroundObj.sizeDelta = new Vector2(newWidth, backgroundObj.rect.height);
        }
    }
}
