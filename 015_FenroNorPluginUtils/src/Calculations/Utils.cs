using System.Collections.Generic;
using System.Linq;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PluginUtils.Calculations
{
    /// <summary>
    /// Helpers of the calculation functions.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The script parameters of the 3D part in the row <paramref name="rowId"/> of the current
        /// project's Piping part, as "name=value" pairs joined by ',': the row's non-empty values.
        /// Empty when there is no current project, no Piping part or no such row.
        /// </summary>
        public static string GetDimensionsString(int rowId)
        {
            Project piping = PlantApplication.CurrentProject?.ProjectParts["Piping"];
            PnPRow row = piping?.DataLinksManager?.GetPnPDatabase()?.GetRow(rowId);
            if (row == null)
                return string.Empty;

            var pairs = new List<string>();
            foreach (PnPColumn column in row.Table.Columns)
            {
                object value = row[column.Name];
                if (value != null && value != System.DBNull.Value && !string.IsNullOrEmpty(value.ToString()))
                    pairs.Add(column.Name + "=" + value);
            }

            return string.Join(",", pairs);
        }
    }
}
