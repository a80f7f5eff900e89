/*
 * Keeps a hand-held weapon from dealing damage at startup. Start disables its damage trigger
 * collider and, if present, its DamageEmitter; both stay off until something enables them.
 */
using UnityEngine;

namespace JaldaTro
{
    public class HandWeapon : MonoBehaviour
    {
        public GameObject particleSystemGroup;
        public Collider weaponCollider, damageTrigger;

        private void Start()
        {
            damageTrigger.enabled = false;

            DamageEmitter damageEmitter = gameObject.GetComponent<DamageEmitter>();
            if (damageEmitter != null)
            {
                damageEmitter.enabled = false;
            }
        }
    }
}
