namespace JaldaTro.Utilities
{
    /// <summary>
    /// When a scene component fires: on Start, or after its wait time.
    /// </summary>
    public enum ComponentTriggerType
    {
        OnAwake,
        Timer
    }
}
