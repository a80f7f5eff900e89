/*
 * Timed status effect that heals the DamageController on the controller's object about once a
 * second until effectDuration has passed. It can spawn a prefab parented to that object at Start.
 */
using UnityEngine;

namespace JaldaTro
{
    [System.Serializable]
    public class HealingStatusEffect : IStatusEffect
    {
        public float healPerSecond = 1;
        public float effectDuration = 20;

        public GameObject healingFxPrefab;

        private StatusEffectsController statusEffectsController;
        private DamageController damageController;
        float counter;
        float total;

        public void Start(StatusEffectsController statusEffectsController)
        {
            counter = 0;
            total = 0;
            this.statusEffectsController = statusEffectsController;
            damageController = statusEffectsController.GetComponent<DamageController>();
            if (healingFxPrefab != null)
            {
                Transform target = damageController.transform;
                GameObject.Instantiate(healingFxPrefab, target.position, target.rotation, target);
            }
        }

        public void Update()
        {
            // counter drives the heal ticks and total drives the expiry; a tick fires once counter
            // exceeds one second and resets it to zero, so 20 seconds gives about 19 to 20 heals.
            counter += Time.deltaTime;
            total += Time.deltaTime;

            if (counter > 1)
            {
                // The per-second amount is truncated to an int, so 1.9 heals 1 HP per tick.
                damageController.Heal((int)healPerSecond);
                counter = 0;
            }

            if (total > effectDuration)
            {
                End();
            }
        }

        public void End()
        {
            statusEffectsController.Remove(this);
        }
    }
}
