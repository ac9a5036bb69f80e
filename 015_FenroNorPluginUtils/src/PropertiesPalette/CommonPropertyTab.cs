/*
 * Names one editor tab and holds its rows. The parameterless constructor gives an empty name and
 * an empty list. The other constructor stores the caller's list reference, so later changes to
 * that list appear in the tab.
 */
using System.Collections.Generic;

using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    /// <summary>
    /// Represents a tab in the Properties Editor window
    /// </summary>
    public class CommonPropertyTab
    {
        public CommonPropertyTab()
        {
            TabName = string.Empty;
            Rows = new List<CommonPropertyRow>();
        }

        public CommonPropertyTab(string tabName, List<CommonPropertyRow> commonRows)
        {
            TabName = tabName;
            Rows = commonRows;
        }

        public string TabName { get; set; }
        public List<CommonPropertyRow> Rows { get; set; }
    }
}
