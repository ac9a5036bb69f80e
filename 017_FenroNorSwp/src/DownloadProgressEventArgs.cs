namespace FenroNor.Swp
{
    /// <summary>
    /// Delegate for the Download progress status events.
    /// </summary>
    /// <param name="progInfo">Download progress information.</param>
    public delegate void DownloadProgressEventHandler(ProgressInfo progInfo);
}
