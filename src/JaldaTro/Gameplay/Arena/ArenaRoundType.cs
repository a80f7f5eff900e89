namespace JaldaTro.Gameplay.Arena
{
    /// <summary>
    /// How an ArenaController round ends.
    /// </summary>
    public enum ArenaRoundType
    {
        KillAllEnemies,
        Timer,
        Trigger
    }
}
