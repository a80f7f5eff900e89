/*
 * Finds an item by a linear search over items, comparing each entry's own name field; the first
 * match wins, and no match returns null.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace Sydetec
{
    public class ItemLibrary : SerializedMonoBehaviour //Sirenix allows for putting dictionaries on inspector
    {
        public List<Item> items;

        public Item GetItemByName(string name)
        {
            for(int i = 0; i < items.Count; i++)
            {
                if(items[i].name == name)
                {
                    return items[i];
                }
            }
            return null;
        }

    }
}
