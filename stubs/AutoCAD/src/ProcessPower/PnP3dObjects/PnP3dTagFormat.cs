// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>Tag helpers of the 3D piping part.</summary>
    public static class PnP3dTagFormat
    {
        /// <summary>
        /// Row id of the line group of the current project's piping part whose tag (its Tag, else its
        /// LineNumberTag) is the value; 0 when there is none.
        /// </summary>
        public static int findLineGroupByTagValue(string tagValue)
        {
            if (string.IsNullOrEmpty(tagValue))
            {
                return 0;
            }

            PnPTable table = PlantApplication.ProjectPart("Piping")?.DataLinksManager?.GetPnPDatabase()?.Tables["P3dLineGroup"];
            if (table == null)
            {
                return 0;
            }

            foreach (PnPRow row in table.Select())
            {
                foreach (string column in new[] { "Tag", "LineNumberTag" })
                {
                    if (table.Columns.Contains(column) && string.Equals(row[column]?.ToString(), tagValue, StringComparison.Ordinal))
                    {
                        return row.RowId;
                    }
                }
            }

            return 0;
        }
    }
}
