/*
 * Builds a fresh history tab for the properties palette with a fixed layout on every call. The
 * layout is a Created group row followed by created-at and created-by property rows, then a
 * Modified group row followed by modified-at and modified-by rows. Captions come from the current
 * language's resources, and all rows are writable and start with an empty value.
 */
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PropertiesPalette;

/// <summary>
/// Hard coded implementation of history tab structure.
/// </summary>
public static class HistoryTabGenerator
{
    /// <summary>
    /// Generate the history tag.
    /// </summary>
    /// <returns>A <see cref="CommonPropertyTab"/>.</returns>
    public static CommonPropertyTab Generate()
    {
        // A new tab object is built on each call; nothing is cached between calls.
        CommonPropertyTab historyTab = new CommonPropertyTab()
        {
            TabName = Resources.PlantToolsResources.ChangeLog_PP_HistoryTab,
        };

        // Group rows use the same localized caption as both their group name and their row text.
        CommonPropertyRow createdRow = new CommonPropertyRow(
            groupName: Resources.PlantToolsResources.CategoryDisplayName_Created,
            row: Resources.PlantToolsResources.CategoryDisplayName_Created,
            rowType: RowTypes.Group,
            isReadOnly: false,
            rowValue: string.Empty);
        historyTab.Rows.Add(createdRow);

        // Property rows take their group name from the string form of the
        // ChangeLoggingHistoryProperty member rather than a localized text, and only these rows
        // carry IsHistoryTabProperty.
        var createdAtRow = new CommonPropertyRow(
            groupName: $"{ChangeLoggingHistoryProperty.CreatedAt}",
            row: Resources.PlantToolsResources.PropertyDisplayName_CcreatedAt,
            rowType: RowTypes.Property,
            isReadOnly: false,
            rowValue: string.Empty)
        {
            IsHistoryTabProperty = true,
        };

        var createdByRow = new CommonPropertyRow(
            groupName: $"{ChangeLoggingHistoryProperty.CreatedBy}",
            row: Resources.PlantToolsResources.PropertyDisplayName_CreatedBy,
            rowType: RowTypes.Property,
            isReadOnly: false,
            rowValue: string.Empty)
        {
            IsHistoryTabProperty = true,
        };

        // Added right after their group row, so each group header precedes its two properties in
        // the list.
        historyTab.Rows.Add(createdAtRow);
        historyTab.Rows.Add(createdByRow);

        CommonPropertyRow modifiedRow = new CommonPropertyRow(
            groupName: Resources.PlantToolsResources.CategoryDisplayName_Modified,
            row: Resources.PlantToolsResources.CategoryDisplayName_Modified,
            rowType: RowTypes.Group,
            isReadOnly: false,
            rowValue: string.Empty);
        // Comes after the created rows, giving the order Created, created-at, created-by,
        // Modified, modified-at, modified-by.
        historyTab.Rows.Add(modifiedRow);

        var modifiedAtRow = new CommonPropertyRow(
            groupName: $"{ChangeLoggingHistoryProperty.ModifiedAt}",
            row: Resources.PlantToolsResources.PropertyDisplayName_ModifiedAt,
            rowType: RowTypes.Property,
            isReadOnly: false,
            rowValue: string.Empty)
        {
            IsHistoryTabProperty = true,
        };

        var modifiedByRow = new CommonPropertyRow(
            groupName: $"{ChangeLoggingHistoryProperty.ModifiedBy}",
            row: Resources.PlantToolsResources.PropertyDisplayName_ModifiedBy,
            rowType: RowTypes.Property,
            isReadOnly: false,
            rowValue: string.Empty)
        {
            IsHistoryTabProperty = true,
        };

        historyTab.Rows.Add(modifiedAtRow);
        historyTab.Rows.Add(modifiedByRow);

        return historyTab;
    }
}
