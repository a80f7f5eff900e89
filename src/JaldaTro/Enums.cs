namespace JaldaTro
{
    /// <summary>
    /// Item categories; misc covers money and everything else that falls to a default branch.
    /// </summary>
    public enum ItemType { misc, firearm, handWeapon, ammo, instantEffect }

    public enum Race { human }

    public enum Gender { male, female }

    public enum ModelType { body, head, face }

    public enum MoveSpeed { walk, run }

    /// <summary>
    /// The value is sent as the animator int "Position".
    /// </summary>
    public enum StillPositions { stand, sit, lie }

    public enum FirearmType { pistol, rifle, shotgun }

    public enum TradeType { Buy, Sell }

    /// <summary>
    /// DropItem comes first, so rules left unset (firearms and hand weapons) drop their items.
    /// </summary>
    public enum ItemDropRule { DropItem, RewardPlayer, DoNothing }

    public enum HandWeaponType { blade, blunt }

    public enum SFXClipType { sfx, ui, voice }

    public enum SFXSpace { GameWorld, Interface }
}
