namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The properties of the History tab of the properties palette: when and by whom an object
    /// was created and last modified (from the change log). Rows are named by these names.
    /// </summary>
    public enum ChangeLoggingHistoryProperty
    {
        CreatedAt,
        CreatedBy,
        ModifiedAt,
        ModifiedBy,
    }
}
