/*
 * Pairs an item with a price multiplier and a quantity.
 */
using Sydetec;
using UnityEngine;

namespace Sydetec
{
    [System.Serializable]
    public class BarterItem
    {
        public Item item;
        public float priceModifier;
        /// <summary>
        /// Rounds down: value 10 with modifier 0.75 gives 7.
        /// </summary>
        public int price { get { return Mathf.FloorToInt(item.value * priceModifier); } }
        public int quantity = 1;
    }
}
