namespace Sydetec
{
    /// <summary>
    /// A stack of one catalogue item, as held in inventories, slots and saved character data.
    /// </summary>
    [System.Serializable]
    public class ItemRef
    {
        public Item item;
        public int quantity;
    }
}
