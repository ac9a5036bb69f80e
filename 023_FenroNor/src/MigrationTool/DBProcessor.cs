/*
 * Copies a SQLite database into a database created through MsSqlHelper. GetSqliteData reads every
 * table with its distinct unique names, appends one schema table describing all views, and closes
 * the SQLite connection. SetSqlData takes that list, writes a connection file derived from the
 * project's .dcf file, and creates the target database. It then replays each DataTable as
 * create-and-insert or create-view commands, raising OnTableCreated after each. Because views come
 * last in the list, their base tables already exist when they are created.
 */
using FenroNor.MigrationTool;
using FenroNor.PlantReporter.Revisions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;

namespace MigrationTool
{
    class DBProcessor
    {
        SqliteHelper _sqliteHelper;
        MsSqlHelper _sqlHelper;
        /// <summary>
        /// Raised with each DataTable's TableName after its commands have run, so callers can
        /// advance progress once per list entry.
        /// </summary>
        public event Action<string> OnTableCreated;
        readonly string _user;
        readonly string _password;

        public DBProcessor(string sqlitePath, string user, string password)
        {
            _sqliteHelper = new SqliteHelper(sqlitePath);
            _user = user;
            _password = password;
        }

        public void CreateDatabaseBackup()
        {
        }
        public List<DataTable> GetSqliteData()
        {
            List<DataTable> result = new List<DataTable>();

            var tableList = _sqliteHelper.GetTableOrViewNames(true);
            var viewList = _sqliteHelper.GetTableOrViewNames(false);

            // Every table is read in full; isTable marks it so SetSqlData chooses the
            // create-and-insert path rather than view creation.
            foreach (var tableName in tableList)
            {
                var sql = string.Format("SELECT * FROM {0}", _sqliteHelper.DecorateNameForSqlQuery(tableName));
                var t = _sqliteHelper.GetData(sql);
                t.ExtendedProperties.Add("isTable", true);
                result.Add(t);
                var uniques = _sqliteHelper.GetUniques(tableName);
                List<string> uniqueList = new List<string>();
                // Rows sharing a name are collapsed, so each distinct name appears once, in
                // first-seen order.
                foreach (DataRow row in uniques.Rows)
                {
                    if (!uniqueList.Contains(row["name"].ToString()))
                        uniqueList.Add(row["name"].ToString());
                }
                t.ExtendedProperties.Add("unique", uniqueList);
            }
            // All views travel as one DataTable from the Views schema, one row per view, whose
            // TABLE_NAME and VIEW_DEFINITION columns SetSqlData reads; nothing is added when there
            // are no views.
            if(viewList != null && viewList.Count > 0)
            {
                var t = _sqliteHelper.GetSchema("Views");
                t.ExtendedProperties.Add("isTable", false);
                result.Add(t);
            }
                
                _sqliteHelper.CloseConnection();

            return result;
        }

        /// <summary>
        /// Returns the path of the connection file written next to dbName, for example "Plant"
        /// gives "Plant.sql". On any failure the error is shown, both the connection file and
        /// bakFileName are deleted, and the exception is passed on to the caller.
        /// </summary>
        public string SetSqlData(string projectFolder, string dbName, List<DataTable> tables, List<TableViewInfo> tablesInfo, bool deleteDatabaseIfExists, string bakFileName)
        {
            // Example: dbName "Plant" gives "Plant.sql", and the copied .dcf gets that file's name
            // without extension, "Plant", in its database name.
            string connectionPath = dbName + ".sql";
            CreateDbFileCopyAsSQLConnection(projectFolder, connectionPath);
            try
            {
                _sqlHelper = new MsSqlHelper(connectionPath, _user, _password);
                // Create database instance
                _sqlHelper.CreateDatabase(deleteDatabaseIfExists);

                // Add tables
                List<DbCommand> cmds = new List<DbCommand>();
                foreach (var item in tables)
                {
                    // Takes the first TableViewInfo with the same name; a null list or no match
                    // leaves tableInfo null and the defaults below apply.
                    TableViewInfo tableInfo = null;
                    if(tablesInfo != null)
                    {
                        foreach (var t in tablesInfo)
                        {
                            if(t.TableName == item.TableName)
                            {
                                tableInfo = t;
                                break;
                            }
                        }
                    }
                    if(!(bool)item.ExtendedProperties["isTable"])
                    {
                        // cmds is reused across iterations, so it is cleared before each
                        // DataTable; every view in this table goes through one
                        // ExecuteNonQueryTransaction call.
                        cmds.Clear();
                        foreach (DataRow r in item.Rows)
                        {
                            cmds.AddRange(_sqlHelper.CreateView(r["TABLE_NAME"].ToString(), r["VIEW_DEFINITION"].ToString()));
                        }
                        _sqlHelper.ExecuteNonQueryTransaction(cmds);
                        if (OnTableCreated != null)
                            OnTableCreated(item.TableName);
                    }
                    else
                    {
                        cmds.Clear();
                        // Without a match the table is built with no seed, no clustered key and
                        // primary keys kept; each table's commands run in their own
                        // ExecuteNonQueryTransaction call.
                        if (tableInfo != null)
                            cmds.AddRange(_sqlHelper.CreateAndInsertTableCommands(item, tableInfo.AutoIncrementSeed, tableInfo.ClusteredPrimaryKey, tableInfo.IgnorePrimaryKeys, true));
                        else
                            cmds.AddRange(_sqlHelper.CreateAndInsertTableCommands(item, null, false, false, true));

                        _sqlHelper.ExecuteNonQueryTransaction(cmds);
                        if (OnTableCreated != null)
                            OnTableCreated(item.TableName);
                    }

                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                File.Delete(connectionPath);
                File.Delete(bakFileName);
                throw;
            }
            return connectionPath;
        }
        /// <summary>
        /// Loads the .dcf file in projectFolder, replaces "PnId" in its Initial Catalog with
        /// destination's name minus extension, and saves the result as destination. Example:
        /// catalog "PnId" with destination "Plant.sql" becomes "Plant". Errors are shown in a
        /// message box and not rethrown, so SetSqlData goes on to open MsSqlHelper with whatever
        /// file, if any, exists at destination.
        /// </summary>
        public static void CreateDbFileCopyAsSQLConnection(string projectFolder, string destination)
        {
            // Load DCF
            string dcfPath = Path.Combine(projectFolder, "ProcessPower.dcf");

            try
            {

                DataLink dcf = DataLink.FromXmlFile(dcfPath);

                // Change the database name
                string initialCatalog = dcf.GetParameter("Initial Catalog").ToString();
                initialCatalog = initialCatalog.Replace("PnId", Path.GetFileNameWithoutExtension(destination));
                dcf.SetParameter("Initial Catalog", initialCatalog);

                // Save DCF
                dcf.ToXmlFile(destination);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// Per-table overrides passed to SetSqlData and matched to DataTables by TableName; their
    /// values go to CreateAndInsertTableCommands.
    /// </summary>
    class TableViewInfo
    {
        public TableViewInfo(string tableName, long? autoIncrementSeed, bool clusteredPrimaryKey, bool ignorePrimaryKeys)
        {
            this.TableName = tableName;
            this.AutoIncrementSeed = autoIncrementSeed;
            this.ClusteredPrimaryKey = clusteredPrimaryKey;
            this.IgnorePrimaryKeys = ignorePrimaryKeys;
        }

        public string TableName { get; set; }
        public long? AutoIncrementSeed { get; set; }
        public bool ClusteredPrimaryKey { get; set; }
        public bool IgnorePrimaryKeys { get; set; }
    }
}
