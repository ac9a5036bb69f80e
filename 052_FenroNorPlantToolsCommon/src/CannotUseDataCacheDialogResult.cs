// Kept in FenroNor.PlantToolsCommon (the lowest assembly that its callers and Cloud.Dialogs reach)
// under the namespace of the data cache library, which its callers import.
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
