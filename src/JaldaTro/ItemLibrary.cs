/*
 * Copies the inspector-assigned item list into a static list on Awake, so GetItemByName can look
 * up item definitions by exact title from any code.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace JaldaTro
{
    public class ItemLibrary : MonoBehaviour
    {        
        public string itemsDataPath = "/Assets/Data/MaxRaider/Items";
        public static List<ItemBase> itemList;
        public List<ItemBase> availableItems;

        void Awake ()
        {
            itemList = availableItems;
        }

        /// <summary>
        /// Linear scan that returns the first item whose title matches exactly, or null. itemList
        /// is set only in Awake.
        /// </summary>
        public static ItemBase GetItemByName (string title)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].title == title)
                    return itemList[i];
            }

            return null;
        }
        
    }
}
