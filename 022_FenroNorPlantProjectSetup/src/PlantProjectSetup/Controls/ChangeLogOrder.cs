namespace FenroNor.PlantProjectSetup.PlantProjectSetup.Controls
{
    /// <summary>
    /// Determines the order in which the change log entries are listed.
    /// </summary>
    public enum ChangeLogOrder
    {
        /// <summary>
        /// Newest entries are listed first.
        /// </summary>
        NewToOld,
        OldToNew
    }
}
