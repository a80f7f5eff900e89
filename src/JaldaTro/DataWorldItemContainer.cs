using System.Collections.Generic;

namespace JaldaTro
{
    /// <summary>
    /// Saved contents of an item container, keyed by the container's title.
    /// </summary>
    [System.Serializable]
    public class DataWorldItemContainer
    {
        public string title;
        public List<ItemRef> inventory;

        public DataWorldItemContainer(string title, List<ItemRef> inventory)
        {
            this.title = title;
            this.inventory = inventory;
        }
    }
}
