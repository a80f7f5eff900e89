/*
 * Firearm asset extending a holdable item with ammo type, magazine capacity, fire and reload
 * timings, accuracy, critical bonus, distance bands and sounds. Damage and accuracy are computed
 * by combining the firearm's own values with its ammo type's modifiers.
 */
using UnityEngine;

namespace JaldaTro
{
    [CreateAssetMenu(fileName = "Item", menuName = "JaldaTro/Items/Weapon Item", order = 3)]
    public class ItemBaseFirearm : ItemBaseHoldable
    {
        public FirearmType firearmType;
        public bool isAutomatic;
        public ItemBaseAmmo ammoType;
        public int ammoCapacity;

        public int damage = 1;
        public int burstFire = 1;
        public float firingSpeed = 0.2f;
        public float reloadSpeed = 1.5f;
        public int bulletsPerShot = 1;
        [Tooltip("Weapon acuracy ranges perfect accuracy at 100% to total random directions at 0%")]
        [Range (0,100)]
        public float accuracy;
        [Tooltip("Adds this percentage to the critial hit chance at each bullet hit")]
        [Range (0,100)]
        public float criticalChanceModifier = 3;
        public float minDistance = 1.5f;
        public float halfDistance = 12;
        public float maxDistance = 20;
        public SFXClip shootSound, emptySound, reloadSound;

        /// <summary>
        /// Returns base damage plus ammoType.damageModifier, for example 1 + 2 = 3; ammoType must
        /// be assigned.
        /// </summary>
        public int CalculateDamage (ItemFirearmRef firearmRef, Vector3 firearmPos, Vector3 impactPos)
        {
            return damage + ammoType.damageModifier;
        }

        /// <summary>
        /// Example: accuracy 80 with modifier -10 gives 70; the sum is returned without clamping to
        /// the 0 to 100 range that applies to the field.
        /// </summary>
        public float Accuracy (ItemFirearmRef firearmRef)
        {
            return accuracy + ammoType.accuracyModifier;
        }
    }
}
