// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDGUIUtil): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.PnIDGUIUtil
{
    /// <summary>Tag helpers of the P&amp;ID editor.</summary>
    public static class TagUtil
    {
        /// <summary>
        /// Whether no row other than the one linked to <paramref name="objectId"/> carries the tag
        /// <paramref name="tagValue"/>; <paramref name="count"/> gets the number of other rows that do.
        /// </summary>
        public static bool isUnique(string tagValue, ref int count, ref UniqueStatus status, DataLinksManager dataLinksManager, ObjectId objectId)
        {
            int ownRowId = dataLinksManager.ObjectIdToRowId(objectId);
            count = 0;
            PnPDatabase database = dataLinksManager.GetPnPDatabase();
            foreach (PnPTable table in database.Tables)
            {
                if (!table.DataTable.Columns.Contains("Tag"))
                {
                    continue;
                }

                foreach (System.Data.DataRow row in table.DataTable.Rows)
                {
                    if (row.RowState != System.Data.DataRowState.Deleted && !(row[PnPDatabase.PnPID] is int id && id == ownRowId)
                        && string.Equals(row["Tag"] as string, tagValue, StringComparison.OrdinalIgnoreCase))
                    {
                        count++;
                    }
                }
            }

            status = count == 0 ? UniqueStatus.Unique : UniqueStatus.NotUnique;
            return count == 0;
        }
    }
}
