/*
 * Builds a new read-only history tab for the properties palette. It holds two group rows,
 * "created" and "modified", and each is followed by two property rows flagged as history-tab
 * properties. Row order matters: each group row is added before the property rows listed under it.
 * A new tab is built on every call, so callers can change it without affecting others.
 */
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    public static class HistoryTabGenerator
    {
        public static CommonPropertyTab Generate()
        {
            var historyTab = new CommonPropertyTab
            {
                TabName = PlantToolsResources.ChangeLog_PP_HistoryTab,
            };

            // For group rows, the name and the display name are both the localized caption, so the
            // group's name depends on the current language.
            var row = new CommonPropertyRow(name: PlantToolsResources.CategoryDisplayName_Created, displayName: PlantToolsResources.CategoryDisplayName_Created, rowType: RowTypes.Group, isClassRelated: false, className: string.Empty);
            historyTab.Rows.Add(row);
            
            // Formatting the enum value with "{0}" gives the member's name, e.g. "CreatedAt". This
            // keeps the row name the same in every language, while the display name is localized.
            var row1 = new CommonPropertyRow(
                name: string.Format("{0}", ChangeLoggingHistoryProperty.CreatedAt),
                displayName: PlantToolsResources.PropertyDisplayName_CcreatedAt,
                rowType: RowTypes.Property, isClassRelated: false, className: string.Empty)
            {
                IsHistoryTabProperty = true
            };
            var row2 = new CommonPropertyRow(
                name: string.Format("{0}", ChangeLoggingHistoryProperty.CreatedBy),
                displayName: PlantToolsResources.PropertyDisplayName_CreatedBy,
                rowType: RowTypes.Property, isClassRelated: false, className: string.Empty)
            {
                IsHistoryTabProperty = true
            };
            // Each property row is added right after its group row, so it appears under that
            // group.
            historyTab.Rows.Add(row1);
            historyTab.Rows.Add(row2);
            
            var row3 = new CommonPropertyRow(name: PlantToolsResources.CategoryDisplayName_Modified, displayName: PlantToolsResources.CategoryDisplayName_Modified, rowType: RowTypes.Group, isClassRelated: false, className: string.Empty);
            historyTab.Rows.Add(row3);
            
            var row4 = new CommonPropertyRow(
                name: string.Format("{0}", ChangeLoggingHistoryProperty.ModifiedAt),
                displayName: PlantToolsResources.PropertyDisplayName_ModifiedAt,
                rowType: RowTypes.Property, isClassRelated: false, className: string.Empty)
            {
                IsHistoryTabProperty = true
            };
            var row5 = new CommonPropertyRow(
                name: string.Format("{0}", ChangeLoggingHistoryProperty.ModifiedBy),
                displayName: PlantToolsResources.PropertyDisplayName_ModifiedBy,
                rowType: RowTypes.Property, isClassRelated: false, className: string.Empty)
            {
                IsHistoryTabProperty = true
            };
            historyTab.Rows.Add(row4);
            historyTab.Rows.Add(row5);
            // The result holds six rows: Created, CreatedAt, CreatedBy, Modified, ModifiedAt,
            // ModifiedBy.
            return historyTab;
        }
    }
}
