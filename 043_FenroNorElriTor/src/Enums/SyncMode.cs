namespace FenroNor.ElriTor.Enums
{
    /// <summary>
    /// Never turns synchronisation off, and each other value names the event that starts it.
    /// </summary>
    public enum SyncMode
    {
        Never,
        OnProjectLoad,
        OnDrawingOpen,
        OnInterval,
        OnDrawingSave
    }
}
