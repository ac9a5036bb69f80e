namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Sort direction of a column or sort level.
    /// </summary>
    public enum SortOrderType
    {
        None = 0,
        Ascending = 1,
        Descending = 2,
    }
}
