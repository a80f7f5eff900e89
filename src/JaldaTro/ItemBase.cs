/*
 * Item definition asset: category, title used to match entries in containers, value used in barter
 * price totals, stackable flag, prefab, icon, image and description.
 */
using UnityEngine;

namespace JaldaTro
{
    [CreateAssetMenu(fileName = "Item", menuName = "JaldaTro/Items/Item", order = 1)]
    public class ItemBase : ScriptableObject
    {
        [Space]
        public ItemType category;
        public string title;
        public int value;
        public bool stackble = false;
        public GameObject prefab;
        public Sprite icon;
        [Space]
        public Sprite image;
        [TextArea(4, 5)]
        public string description;
    }
}
