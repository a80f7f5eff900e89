namespace JaldaTro
{
    /// <summary>
    /// Single plays Soundtrack.audioClip; Layered has its layers in audioClips.
    /// </summary>
    public enum SoundtrackType
    {
        Single,
        Layered
    }
}
