// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// The rows of the items of a project: each item is a row of its part's PnPDrawings table
    /// (matched on PnPDrawingGuid, added where missing), and its id is that row's id; for a project
    /// kept on a document server the row holds the item's server state (CloudMasterId, CloudSequenceId,
    /// CloudCheckedOut for the cloud service, VaultFileMasterId, -1 when not on the server, for Vault).
    /// A row that names its file (Path, as 001's MiscUtils.AddFile registers one, with PnPType, Dwg Name, Title,
    /// PnPRelativePath, PnPUnc and its folder's PnPParentGuid) is an item of the part too (see <see cref="ProjectItemTree"/>).
    /// </summary>
    internal static class ProjectItemRows
    {
        private const string TableName = "PnPDrawings";

        private static readonly object[] Columns =
        {
            "PnPDrawingGuid", typeof(string), null,
            "PnPTimestampGuid", typeof(Guid), null,
            "CloudMasterId", typeof(string), null,
            "CloudSequenceId", typeof(long), null,
            "CloudCheckedOut", typeof(string), null,
            "VaultFileMasterId", typeof(int), -1,
            "PnPType", typeof(string), null,
            "Dwg Name", typeof(string), null,
            "Title", typeof(string), null,
            "Path", typeof(string), null,
            "PnPRelativePath", typeof(string), null,
            "PnPUnc", typeof(string), null,
            "PnPParentGuid", typeof(string), null,
        };

        /// <summary>Gives a part's database, new or read from its data file, the PnPDrawings table with these columns where missing, as the host's part schema has them.</summary>
        public static void AddDrawingsTable(PnPDatabase database)
        {
            PnPTable table = database.Tables[TableName];
            if (table == null)
            {
                table = new PnPTable(TableName, database.Tables[PnPDatabase.PnPBase], false);
                database.Tables.Add(table);
            }
            for (int i = 0; i < Columns.Length; i += 3)
            {
                if (!table.Columns.Contains((string)Columns[i]))
                {
                    table.Columns.Add(new PnPColumn((string)Columns[i], (Type)Columns[i + 1], Columns[i + 2]));
                }
            }
        }

        /// <summary>
        /// The id of the row of the item (matched on its global id) in the part's database; where the row lacks them, it gets
        /// what the host keeps of the item: its kind (PnPType: DWG, FOLDER, SPEC, MISC for any other file), Dwg Name,
        /// PnPRelativePath and its folder's PnPParentGuid.
        /// </summary>
        public static int RowIdOf(Project part, PnPProjectItem item)
        {
            PnPTable table = part.DataLinksManager.GetPnPDatabase().Tables[TableName];
            PnPRow row = table.Select().FirstOrDefault(r => string.Equals(Convert.ToString(r["PnPDrawingGuid"]), item.Guid, StringComparison.OrdinalIgnoreCase));
            if (row == null)
            {
                row = table.NewRow();
                row["PnPDrawingGuid"] = item.Guid;
                table.Rows.Add(row);
            }
            var file = item as PnPProjectFile;
            Fill(row, "PnPType", item is PnPProjectFolder ? "FOLDER" : item is PnPProjectDrawing ? "DWG" : item is PnPProjectSpecItem ? "SPEC" : "MISC");
            Fill(row, "Dwg Name", file != null ? Path.GetFileName(file.AbsoluteFileName) : item.Name);
            Fill(row, "PnPRelativePath", file?.RelativeFileName ?? (item as PnPProjectFolder)?.RelativeFolderPath);
            Fill(row, "PnPParentGuid", item.ParentFolder?.Guid);
            return row.RowId;
        }

        private static void Fill(PnPRow row, string column, string value)
        {
            if (value != null && row[column] == DBNull.Value)
            {
                row[column] = value;
            }
        }

        /// <summary>Deletes the row of an item taken out of its part, and writes the data file.</summary>
        public static void DeleteRow(PnPProjectItem item)
        {
            PnPDatabase database = item.OwnerProject.DataLinksManager.GetPnPDatabase();
            database.DeleteRows(new PnPRowIdArray(new[] { item.Id }));
            database.AcceptChanges();
        }

        /// <summary>The global id of the row whose PnPRelativePath is the path, or null.</summary>
        public static string GuidOfRowNaming(Project part, string relativePath)
        {
            PnPRow row = part.DataLinksManager.GetPnPDatabase().Tables[TableName]?.Select()
                .FirstOrDefault(r => string.Equals(Convert.ToString(r["PnPRelativePath"]).Replace('\\', '/'), relativePath.Replace('\\', '/'), StringComparison.OrdinalIgnoreCase));
            return row == null ? null : Convert.ToString(row["PnPDrawingGuid"]);
        }

        /// <summary>
        /// Writes an item's place to its row: its folder's PnPParentGuid and, for a file moved to another directory, its
        /// PnPRelativePath; then writes the data file.
        /// </summary>
        public static void SetPlace(PnPProjectItem item, bool moved)
        {
            PnPRow row = RowOf(item);
            if (row == null)
            {
                return;
            }

            row["PnPParentGuid"] = item.ParentFolder?.Guid;
            if (moved && item is PnPProjectFile file)
            {
                row["PnPRelativePath"] = file.RelativeFileName;
            }

            row.Table.Database.AcceptChanges();
        }

        private static PnPRow RowOf(PnPProjectItem item) => item?.OwnerProject?.DataLinksManager.GetPnPDatabase().Tables[TableName]?.Rows.Find(item.Id);

        /// <summary>Writes the item's server state (its entry, or its folder's id; null: not on the server) to its row.</summary>
        public static void SetServerState(PnPProjectItem item, bool vault, DocumentStoreEntry entry, string folderId = null)
        {
            PnPRow row = RowOf(item);
            if (row == null)
            {
                return;
            }
            if (vault)
            {
                row["VaultFileMasterId"] = entry?.Id ?? (folderId != null ? 0 : -1);
                return;
            }
            row["CloudMasterId"] = entry?.Id.ToString() ?? folderId;
            row["CloudSequenceId"] = entry == null ? DBNull.Value : (object)(long)entry.Version;
            row["CloudCheckedOut"] = entry?.CheckedOutBy;
        }
    }
}
