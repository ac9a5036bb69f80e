/*
 * Looks up rows in a Plant PnP database by id or by GUID. GetRowGuid reads a row's GUID and, as a
 * side effect, fills an empty PET_GUID column with it. GetRowId builds a prepared select on the
 * PnPBase table through CreateSelectCommand to map a GUID string back to its PnPID.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.DbEngine;

namespace FenroNor.AcPlant.Extensions
{
    public static class PnPDatabaseExtension
    {
        private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        public static string GetRowGuid(this PnPDatabase db, int rowId)
        {
            // Only the PnPGuid column is requested; when GetRow returns null the method returns
            // null.
            PnPRow pnpBaseRow = db.GetRow(rowId, new StringCollection { "PnPGuid" });
            if (pnpBaseRow != null)
            {
                string pnpGuid = pnpBaseRow.RowGuid.ToString();
                
                if (pnpBaseRow.Table.Columns.Contains("PET_GUID"))
                {
                    var petGuid = pnpBaseRow["PET_GUID"];
                    // The GUID is written only when PET_GUID is null, DBNull or whitespace, so an
                    // existing PET_GUID value is never overwritten.
                    if (petGuid == null || petGuid == DBNull.Value || string.IsNullOrWhiteSpace(petGuid.ToString()))
                        pnpBaseRow.SetPropertyValue("PET_GUID", pnpGuid);
                }
                
                return pnpGuid;
            }

            return null;
        }
        
        /// <summary>
        /// Gets the Database Id from the RowGuid
        /// </summary>
        /// <param name="pnpDatabase">The current PnP Database</param>
        /// <param name="rowGuid">The RowGuid found inside the database</param>
        /// <returns></returns>
        public static long GetRowId(this PnPDatabase pnpDatabase, string rowGuid)
        {
            long rowId = -1;
            // Returns the first PnPID read that is not -1, or -1 when no row matches; the finally
            // closes the reader on the early return as well.
            var reader = CreateSelectCommand(pnpDatabase, rowGuid).Execute();
            try
            {
                while (reader.Read())
                {
                    // Column 0 is PnPID because it is listed first in the selected columns.
                    rowId = reader.GetInt64(0);
                    if (rowId != -1)
                        return rowId;
                }
            }
            finally
            {
                reader.Close();
            }
            return rowId;
        }
        
        private static PnPDbSelectCommand CreateSelectCommand(PnPDatabase pnpDatabase, string rowGuid)
        {
            const string query = "PnPGuid=:PnPGuid";
            StringCollection columnsNames = new StringCollection { "PnPID", "PnPGuid" };
            PnPDbSelectCommand command = pnpDatabase.DBEngine.CreateSelectCommand("PnPBase", query, columnsNames, false, null);
            command.Prepare();
            command.AddParameter("PnPGuid", typeof(System.Guid), -1);
            // Guid.Parse throws FormatException for a string that is not a GUID, before any query
            // runs.
            command.SetParameterValue("PnPGuid", System.Guid.Parse(rowGuid));
            return command;
        }
    }
}
