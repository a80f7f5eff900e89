namespace Fungus
{
    /// <summary>
    /// The JaldaTro item-container panel that Open/CloseItemContainer address by title.
    /// </summary>
    public enum ItemContainerType
    {
        BuyItems,
        SellItems,
        PlayerInventory,
        Toolbelt
    }
}
