/*
 * Component holding two inspector-editable lists: stocked item references and needed item assets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaldaTro
{
    public class BarterController : MonoBehaviour
    {
        public List<ItemRef> storeItems = new List<ItemRef>();
        public List<ItemBase> neededItems = new List<ItemBase>();
    }
}
