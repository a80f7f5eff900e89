/*
 * Weapon item data; Firearm copies isAutomatic, bulletPrefab, damage and firingSpeed from it at
 * Start.
 */
using UnityEngine;

namespace Sydetec
{
    [CreateAssetMenu(fileName = "Item", menuName = "Game/Items/ItemWeapon", order = 2)]
    public class ItemWeapon : ItemHoldable
    {
        public bool isAutomatic;
        public GameObject bulletPrefab;
        public int damage = 1;
        public float firingSpeed = 0.2f;
        public float reloadSpeed = 1.5f;
    }
}
