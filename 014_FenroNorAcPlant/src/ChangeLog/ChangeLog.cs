/*
 * Keeps a project's property-change log as a single table in a database file under the project's
 * tools folder, reached through a processor that is opened on first use. InitializeDb creates
 * whatever is missing of the database, the table, its columns and its indexes, picking SQLite or
 * SQL Server column types. Log calls it before every write, so writers need no setup step.
 * GetAsDataTable creates nothing and returns an empty table when no log exists yet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.AcPlant.ChangeLog
{
    /// <summary>
    /// The project's change log: one table (ChangeLog) of property changes in the change log
    /// database of the project's tools folder (ACPlantTools/ACPChangeLog.dcf).
    /// </summary>
    public class ChangeLog
    {
        public const string TableName = "ChangeLog";
        public const string DatabaseFileName = "ACPChangeLog.dcf";

        /// <summary>
        /// Named Log_ because Log is the method that writes changes.
        /// </summary>
        private static ILog Log_ => LogHelper.Log();

        /// <summary>Columns, in order, with their types in SQLite and in SQL Server.</summary>
        private static readonly (string Name, string SQLiteType, string SqlServerType)[] Columns =
        {
            ("PnPID", "INTEGER", "int"),
            ("PnPGuid", "TEXT", "nvarchar(64)"),
            ("GUID", "TEXT", "nvarchar(64)"),
            ("PlantToolsName", "TEXT", "nvarchar(max)"),
            ("Function", "TEXT", "nvarchar(max)"),
            ("ObjectType", "TEXT", "nvarchar(16)"),
            ("ProjectPart", "TEXT", "nvarchar(32)"),
            ("ClassName", "TEXT", "nvarchar(max)"),
            ("Tag", "TEXT", "nvarchar(max)"),
            ("PropertyName", "TEXT", "nvarchar(max)"),
            ("OldValue", "TEXT", "nvarchar(max)"),
            ("NewValue", "TEXT", "nvarchar(max)"),
            ("AcquisitionModeOldValue", "TEXT", "nvarchar(32)"),
            ("AcquisitionModeNewValue", "TEXT", "nvarchar(32)"),
            ("Status", "TEXT", "nvarchar(32)"),
            ("ChangeUser", "TEXT", "nvarchar(max)"),
            ("User", "TEXT", "nvarchar(max)"),
            ("TimeStamp", "TEXT", "nvarchar(64)"),
            ("Drawing", "GUID", "uniqueidentifier"),
            ("PCName", "TEXT", "nvarchar(max)"),
        };

        /// <summary>Indexed columns: the object lookups of the history views go by them.</summary>
        private static readonly string[] IndexedColumns = { "PnPGuid", "PnPID" };

        private readonly string _databasePath;
        private readonly string _user;
        private readonly string _password;
        /// <summary>
        /// Created on the first read of DbProcessor and kept for the object's lifetime.
        /// </summary>
        private IADBProcessor _dbProcessor;

        public ChangeLog(string projectFolder, string user, string password)
        {
            _databasePath = Path.Combine(projectFolder, StringConstants.ACPlantToolsFolderName, DatabaseFileName);
            _user = user;
            _password = password;
        }

        /// <summary>Raised with the index name before an index is built (which can take a while on a large log).</summary>
        public event EventHandler<string> CreatingIndex;

        /// <summary>The processor of the change log database, opened on first use.</summary>
        public IADBProcessor DbProcessor => _dbProcessor ?? (_dbProcessor = ADBProcessor.GetProcessor(_databasePath, _user, _password));

        /// <summary>Creates the database, the table, missing columns and the indexes, as far as they don't exist yet.</summary>
        public void InitializeDb()
        {
            IADBProcessor db = DbProcessor;
            if (!db.IsDBExists())
            {
                // The folder is created first because a project may not have its tools folder yet.
                Directory.CreateDirectory(Path.GetDirectoryName(_databasePath));
                db.CreateDataBase();
            }

            bool sqlite = db.IsSQLite();
            if (!db.IsTableExists(TableName))
            {
                var columns = new Dictionary<string, string>();
                foreach (var column in Columns)
                {
                    columns[column.Name] = sqlite ? column.SQLiteType : column.SqlServerType;
                }

                db.CreateTable(TableName, columns);
            }
            else
            {
                // On an existing table, only columns missing by name are added, and existing
                // columns keep their type.
                foreach (var column in Columns)
                {
                    if (!db.ContainsColumn(TableName, column.Name))
                    {
                        db.AddColumn(TableName, column.Name, sqlite ? column.SQLiteType : column.SqlServerType);
                    }
                }
            }

            foreach (string column in IndexedColumns)
            {
                // For PnPGuid the index is named "IDX_ChangeLog_PnPGuid".
                string indexName = "IDX_" + TableName + "_" + column;
                if (!db.IsIndexed(TableName, column, indexName))
                {
                    // Raised only when the index is missing, just before it is built.
                    CreatingIndex?.Invoke(this, indexName);
                    db.CreateIndex(TableName, column, indexName);
                }
            }
        }

        /// <summary>Writes the changes in one transaction (creating the log first when needed).</summary>
        public void Log(List<ChangeLogObject> changes)
        {
            // A null or empty list returns before InitializeDb, so no database is created.
            if (changes == null || changes.Count == 0)
            {
                return;
            }

            // The existence checks run again on every call.
            InitializeDb();
            var records = new List<Dictionary<string, object>>();
            foreach (ChangeLogObject change in changes)
            {
                // The change's GUID fills the PnPGuid column. A Drawing value that does not parse
                // as a Guid, such as null or an empty string, is stored as DBNull.
                records.Add(new Dictionary<string, object>
                {
                    ["PnPID"] = change.PnPID,
                    ["PnPGuid"] = change.GUID,
                    ["PlantToolsName"] = change.PlantToolsName,
                    ["Function"] = change.Function,
                    ["ObjectType"] = change.ObjectType,
                    ["ProjectPart"] = change.ProjectPart,
                    ["ClassName"] = change.ClassName,
                    ["Tag"] = change.Tag,
                    ["PropertyName"] = change.PropertyName,
                    ["OldValue"] = change.OldValue,
                    ["NewValue"] = change.NewValue,
                    ["AcquisitionModeOldValue"] = change.AcquisitionModeOldValue,
                    ["AcquisitionModeNewValue"] = change.AcquisitionModeNewValue,
                    ["Status"] = change.Status,
                    ["ChangeUser"] = change.ChangeUser,
                    ["User"] = change.User,
                    ["TimeStamp"] = change.TimeStamp,
                    ["Drawing"] = Guid.TryParse(change.Drawing, out Guid drawing) ? (object)drawing : DBNull.Value,
                    ["PCName"] = change.PCName,
                });
            }

            // All records of the call go into one transaction, which is committed only after
            // Insert returns.
            using (IDBTransactionScope transaction = DbProcessor.BeginTransaction())
            {
                DbProcessor.Insert(TableName, records);
                transaction.Commit();
            }

            Log_.Debug($"[ChangeLog.Log] {records.Count} change(s) logged");
        }

        /// <summary>The whole log; an empty table when nothing has been logged yet.</summary>
        public DataTable GetAsDataTable()
        {
            IADBProcessor db = DbProcessor;
            // Only reads, and creates neither the database nor the table.
            if (!db.IsDBExists() || !db.IsTableExists(TableName))
            {
                return new DataTable(TableName);
            }

            return db.ExecuteQuery("SELECT * FROM " + TableName);
        }
    }
}
