namespace FenroNor.PluginUtils.PropertiesPalette
{
    /// <summary>
    /// Columns of the properties palette grid, in the order the rows are added: the property or
    /// group name, the value, the expand/collapse image of a group row.
    /// </summary>
    public enum GridColumns
    {
        PropertyName = 0,
        PropertyValue = 1,
        GroupImage = 2
    }
}
