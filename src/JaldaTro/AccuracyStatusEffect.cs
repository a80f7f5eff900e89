/*
 * Timed status effect that raises the accuracy value of the Firearm found under the controller's
 * object, then puts the old value back. StatusEffectsController calls Start once and Update every
 * frame. End runs on expiry and removes the effect from the controller's list.
 */
using UnityEngine;

namespace JaldaTro
{
    [System.Serializable]
    public class AccuracyStatusEffect : IStatusEffect
    {
        public float accuracyModifier = 5f;
        public float effectDuration = 20;

        private StatusEffectsController statusEffectsController;
        private Firearm firearm;
        private ItemFirearmRef itemFirearmRef;
        /// <summary>
        /// Value read from itemFirearmRef before the boost, written back by End or on a weapon
        /// change: 10 becomes 15 with the default modifier and returns to 10.
        /// </summary>
        private float originalAccuracy;
        float total;

        public void Start(StatusEffectsController statusEffectsController)
        {
            total = 0;
            this.statusEffectsController = statusEffectsController;
        }

        public void Update()
        {
            // The expiry check comes first, and Update stops after End, so no weapon is boosted
            // after removal.
            total += Time.deltaTime;
            if (total > effectDuration)
            {
                End();
                return;
            }

            // Runs while no firearm is held, including after the held one is destroyed; the old
            // reference is restored before a new weapon is searched for and boosted.
            if (firearm == null)
            {
                if (itemFirearmRef != null)
                {
                    itemFirearmRef.accuracyModifier = originalAccuracy;
                }
                firearm = statusEffectsController.GetComponentInChildren<Firearm>();
                if (firearm != null)
                {
                    itemFirearmRef = firearm.itemFirearmRef;
                    originalAccuracy = itemFirearmRef.accuracyModifier;

                    itemFirearmRef.accuracyModifier += accuracyModifier;
                }
            }
        }

        public void End()
        {
            statusEffectsController.Remove(this);
            if (itemFirearmRef != null)
            {
                itemFirearmRef.accuracyModifier = originalAccuracy;
            }
        }
    }
}
