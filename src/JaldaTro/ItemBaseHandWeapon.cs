/*
 * Melee item asset extending a holdable item with weapon type, damage, attack reach and attack
 * sound.
 */
using UnityEngine;

namespace JaldaTro
{
    [CreateAssetMenu(fileName = "Item", menuName = "JaldaTro/Items/Hand Weapon Item", order = 4)]
    public class ItemBaseHandWeapon : ItemBaseHoldable
    {
        public HandWeaponType weaponType;
        public int damage = 1;
        public float attackDistance = 1.3f;
        public SFXClip attackSound;
    }
}
