namespace FenroNor.DataCacheLibrary
{
    /// <summary>
    /// The user's choice when the current user's data cache is in use elsewhere: open the project
    /// read-only, or close it.
    /// </summary>
    public enum CannotUseDataCacheDialogResult
    {
        OpenReadOnly,
        ForceClose
    }
}
