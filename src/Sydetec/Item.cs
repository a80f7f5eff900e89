/*
 * Designer-created asset holding an item's category, value, prefab, sprites and description; its
 * name field hides the object name and is what ItemLibrary searches.
 */
using UnityEngine;

namespace Sydetec
{
    [CreateAssetMenu(fileName = "Item", menuName = "Game/Items/Item", order = 1)]
    public class Item : ScriptableObject
    {
        public ItemType category;

        new public string name;
        public int value;
        public GameObject prefab;
        public Sprite icon;
        public Sprite image;

        [TextArea(3, 5)]
        public string description;
    }
}
