namespace JaldaTro
{
    /// <summary>
    /// An entry of a MenuController, run by its name.
    /// </summary>
    public interface IMenuItem
    {
        void Execute();
        string GetName();
    }
}
