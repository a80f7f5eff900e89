/*
 * Spawns one floating text popup under canvasParent for every damage, heal and floating message
 * event. Each popup is placed at the world position of the affected object. Damage shows a minus
 * sign and heal a plus sign, and both pass 0.7 to Setup, while messages pass 1.2.
 */
using UnityEngine;

namespace JaldaTro
{
    public class FloatingValuesController : MonoBehaviour
    {
        public GameObject floatingValueUiPrefab;
        public Transform canvasParent;

        /// <summary>
        /// Subscribing here and removing in OnDisable means no popups are created while this
        /// component is disabled.
        /// </summary>
        void OnEnable()
        {
            DamageEvents.OnDamage += OnDamage;
            DamageEvents.OnHeal += OnHeal;
            FloatingMessageEvents.OnMessage += OnMessage;
        }

        void OnDisable()
        {
            DamageEvents.OnDamage -= OnDamage;
            DamageEvents.OnHeal -= OnHeal;
            FloatingMessageEvents.OnMessage -= OnMessage;
        }

        private void OnDamage(DamageData damageData)
        {
            //Instantiate floating value
            FloatingValueUi floatingVal = Instantiate(floatingValueUiPrefab, canvasParent).GetComponent<FloatingValueUi>();
            // Each event makes a new instance, and this class keeps no reference to it afterwards.
            floatingVal.Setup(damageData.damageController.transform.position, "-" + damageData.damage.ToString(), 0.7f);
        }

        private void OnHeal(DamageController damageController, int heal)
        {
            //Instantiate floating value
            FloatingValueUi floatingVal = Instantiate(floatingValueUiPrefab, canvasParent).GetComponent<FloatingValueUi>();
            floatingVal.Setup(damageController.transform.position, "+" + heal.ToString(), 0.7f);
        }

        private void OnMessage(string message, GameObject targetObj)
        {
            //Instantiate floating message
            FloatingValueUi messagePopup = Instantiate(floatingValueUiPrefab, canvasParent).GetComponent<FloatingValueUi>();
            // targetObj is read directly, so a message event needs a non-null object to anchor to.
            messagePopup.Setup(targetObj.transform.position, message, 1.2f);
        }
    }
}
