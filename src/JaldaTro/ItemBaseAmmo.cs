/*
 * Ammunition asset holding a bullet prefab, pool name, speed and lifetime, plus accuracy and
 * damage modifiers that ItemBaseFirearm adds to its own stats.
 */
using UnityEngine;

namespace JaldaTro
{
    [CreateAssetMenu(fileName = "Item", menuName = "JaldaTro/Items/Ammo Item", order = 4)]
    public class ItemBaseAmmo : ItemBase
    {
        public GameObject bulletPrefab;

        public string bulletPrefabPool = "";
        public float bulletSpeed = 10;
        public float lifetime = 3;
        public float accuracyModifier;
        public int damageModifier;
        public int armorPiercing;
    }
}
