namespace JaldaTro.Gameplay.Arena
{
    /// <summary>
    /// One step of an arena round, run when the round starts.
    /// </summary>
    public interface IArenaAction
    {
        void Execute();
    }
}
