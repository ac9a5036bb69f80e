/*
 * Data holder for one Properties Editor row or section heading: its name, display name, row kind
 * and optional class link. The constructor sets these and leaves RelatedPidEnabled false;
 * IsHistoryTabProperty and OwnerClass are set later through their public setters.
 */
namespace FenroNor.PluginUtils.PropertiesPalette
{
    /// <summary>
    /// Represents a property to be edited, or a section of grouped properties
    /// </summary>
    public class CommonPropertyRow
    {
        public CommonPropertyRow(string name, string displayName, RowTypes rowType, bool isClassRelated = false, string className = null)
        {
            Name = name;
            DisplayName = displayName;
            RowType = rowType;
            IsClassRelated = isClassRelated;
            ClassName = className;
            RelatedPidEnabled = false;
        }

        public string Name { get; set; }
        public string DisplayName { get; set; }
        public RowTypes RowType { get; set; }
        public bool IsClassRelated { get; set; }
        public bool IsHistoryTabProperty { get; set; }
        public string ClassName { get; set; }
        public bool RelatedPidEnabled { get; set; }
        public string OwnerClass { get; set; }
    }
}
