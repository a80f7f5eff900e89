namespace JaldaTro
{
    /// <summary>
    /// Which value of a StatisticData is used and saved.
    /// </summary>
    public enum StatisticType
    {
        time,
        integer,
        text
    }
}
