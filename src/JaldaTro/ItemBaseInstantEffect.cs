/*
 * Usable item asset carrying a status effect serialized by reference, so subclasses survive
 * serialization, plus an optional cooldown time.
 */
using UnityEngine;

namespace JaldaTro
{
    [CreateAssetMenu(fileName = "Item", menuName = "JaldaTro/Items/Intant Effect Item", order = 5)]
    public class ItemBaseInstantEffect : ItemBase
    {
        [SerializeReference]
        public IStatusEffect statusEffect;

        public bool hasCooldown = true;
        public float cooldownTime = 5;
    }
}
