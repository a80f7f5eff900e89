namespace JaldaTro
{
    /// <summary>
    /// The lifecycle message on which StatisticChangeInteger adds its number.
    /// </summary>
    public enum StatisticChangeIntegerTrigger
    {
        OnStart,
        OnDisable,
        OnDestroy
    }
}
