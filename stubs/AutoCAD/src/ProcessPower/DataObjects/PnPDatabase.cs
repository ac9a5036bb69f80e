// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using Autodesk.ProcessPower.DataObjects.DbEngine;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>
    /// A project part's data held in memory: class tables (each derived from a base table, the root
    /// being PnPBase) with rows that carry a project-wide row id (PnPID) and a global id (PnPGuid).
    /// Each table holds the columns of its whole base chain, so a row sits in its own class table
    /// only. Stored as a DataSet XML file with schema.
    /// </summary>
    public class PnPDatabase : IDisposable
    {
        public const string PnPID = "PnPID";
        public const string PnPGuid = "PnPGuid";

        /// <summary>The length of a new string column.</summary>
        public const int DefaultStringValueLength = 255;
        public const string PnPBase = "PnPBase";

        /// <summary>Name of the column attribute that holds a column's display name.</summary>
        public const string DisplayNameAttribute = "DISPLAYNAME";

        internal const string BaseTableProperty = "BaseTable";

        private readonly Dictionary<int, DataRow> _rowsById = new Dictionary<int, DataRow>();
        private int _lastRowId;

        public PnPDatabase()
        {
            DataSet = new DataSet("PnPDatabase");
            Tables = new PnPTables(this);
            DBEngine = new PnPDbEngine(this);
            Tables.Add(new PnPTable(PnPBase, null, true));
        }

        internal DataSet DataSet { get; private set; }

        public PnPTables Tables { get; }

        /// <summary>Raised when a table or a column of the schema changes.</summary>
        public event PnPSchemaChangedEventHandler SchemaChanged;

        internal void RaiseSchemaChanged(PnPSchemaChangedEventArgs e) => SchemaChanged?.Invoke(this, e);

        private PnPXDbReferenceManager _xDbReferenceManager;

        /// <summary>The external-data references (XDb) of this database: data sources and the references that extend its tables.</summary>
        public PnPXDbReferenceManager XDbReferenceManager => _xDbReferenceManager ?? (_xDbReferenceManager = new PnPXDbReferenceManager(this));

        public PnPDbEngine DBEngine { get; }

        public PnPRelationshipTypes RelationshipTypes => _relationshipTypes ?? (_relationshipTypes = new PnPRelationshipTypes(this));

        private PnPRelationshipTypes _relationshipTypes;

        /// <summary>The relationships (of every type) that the row takes part in, each as the row ids of its roles.</summary>
        public List<int[]> SelectRowRelationships(int rowId)
        {
            var result = new List<int[]>();
            foreach (PnPRelationshipType type in RelationshipTypes)
            {
                foreach (PnPRelationship relationship in type.Select())
                {
                    int[] ids = type.RoleTypes.ConvertAll(role => relationship[role.Name]).ToArray();
                    if (Array.IndexOf(ids, rowId) >= 0)
                    {
                        result.Add(ids);
                    }
                }
            }

            return result;
        }

        /// <summary>File the database was read from or last saved to (null while only in memory).</summary>
        public string FileName { get; private set; }

        /// <summary>Engine class of a SQL Server database.</summary>
        public const string MsSQLEngineClass = "SqlServer";

        /// <summary>Engine class of a file database.</summary>
        public const string SQLiteEngineClass = "SQLite";

        /// <summary>The link to this (file) database.</summary>
        public PnPDatabaseLink GetDatabaseLink()
        {
            var link = new PnPDatabaseLink(SQLiteEngineClass);
            link.Add("Data Source", FileName);
            return link;
        }

        /// <summary>Reads a database written by <see cref="SaveAs"/>.</summary>
        public static PnPDatabase Open(string fileName)
        {
            var db = new PnPDatabase();
            var dataSet = new DataSet("PnPDatabase");
            dataSet.ReadXml(fileName, XmlReadMode.ReadSchema);
            // The rows read are the accepted state: changes are counted from here.
            dataSet.AcceptChanges();
            db.DataSet = dataSet;
            db.FileName = Path.GetFullPath(fileName);
            db.Tables.Reload();
            db._relationshipTypes = null;
            db.RebuildIndex();
            return db;
        }

        /// <summary>Raised before the database is written (the part's pick lists are put into it).</summary>
        internal event Action Saving;

        public void SaveAs(string fileName)
        {
            Saving?.Invoke();
            DataSet.WriteXml(fileName, XmlWriteMode.WriteSchema);
            FileName = Path.GetFullPath(fileName);
        }

        public void Save()
        {
            if (FileName != null)
            {
                SaveAs(FileName);
            }
        }

        /// <summary>Schema changes take effect at once here; accepting them only keeps the file in step.</summary>
        public void AcceptSchemaChanges() => Save();

        /// <summary>Writes the changes to the database file and makes them the accepted state (all of them: the stand-in accepts no single rows).</summary>
        public void AcceptChanges()
        {
            if (_transactionDepth == 0)
            {
                Save();
                DataSet.AcceptChanges();
            }
        }

        public void AcceptChanges(PnPRowIdArray rowIds) => AcceptChanges();

        /// <summary>
        /// Drops the changes of the rows made since the changes were last accepted: a row added since is
        /// removed, a changed one takes its accepted values back (a deleted row is gone: the stand-in
        /// removes rows at once).
        /// </summary>
        public void RejectChanges(PnPRowIdArray rowIds)
        {
            foreach (int rowId in rowIds)
            {
                if (!_rowsById.TryGetValue(rowId, out DataRow row) || row.RowState == DataRowState.Unchanged || row.RowState == DataRowState.Detached)
                {
                    continue;
                }

                PnPTable table = Tables[row.Table.TableName];
                if (row.RowState == DataRowState.Added)
                {
                    row.Table.Rows.Remove(row);
                    _rowsById.Remove(rowId);
                    table?.RaiseRowDeleted(rowId);
                }
                else
                {
                    row.RejectChanges();
                    table?.RaiseRowChanged(rowId);
                }
            }
        }

        private int _transactionDepth;

        /// <summary>True between StartTransaction and the matching CommitTransaction.</summary>
        public bool IsInTransaction => _transactionDepth > 0;

        /// <summary>Starts a (nestable) transaction: changes are written when the outermost one commits.</summary>
        public void StartTransaction() => _transactionDepth++;

        public void CommitTransaction()
        {
            if (_transactionDepth == 0)
            {
                throw new InvalidOperationException("No transaction to commit.");
            }

            if (--_transactionDepth == 0)
            {
                Save();
            }
        }

        /// <summary>Starts a group of edits: like a transaction, the changes are written when the outermost group ends.</summary>
        public void BeginEdits() => StartTransaction();

        public void EndEdits() => CommitTransaction();

        /// <summary>The name of the database: its file name without extension (or "PnPDatabase" while only in memory).</summary>
        public string Name => FileName == null ? DataSet.DataSetName : Path.GetFileNameWithoutExtension(FileName);

        /// <summary>Closes the database; the stand-in holds no file open, so nothing remains to release.</summary>
        public void Close() => Dispose();

        /// <summary>Whether a row of that id is in the database.</summary>
        public bool RowExists(int rowId) => GetRow(rowId) != null;

        public PnPRow GetRow(int rowId) => GetRow(rowId, null);

        /// <summary>The row with this id in whichever class table holds it, or null.</summary>
        public PnPRow GetRow(int rowId, StringCollection columns)
        {
            return _rowsById.TryGetValue(rowId, out DataRow row) && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached
                ? new PnPRow(Tables[row.Table.TableName], row)
                : null;
        }

        public void DeleteRows(PnPRowIdArray rowIds)
        {
            foreach (int rowId in rowIds)
            {
                if (_rowsById.TryGetValue(rowId, out DataRow row))
                {
                    PnPTable table = Tables[row.Table.TableName];
                    row.Table.Rows.Remove(row);
                    _rowsById.Remove(rowId);
                    table?.RaiseRowDeleted(rowId);
                }
            }
        }

        /// <summary>A row id not used yet (rows and relationships share the numbering).</summary>
        internal int NewRowId() => ++_lastRowId;

        /// <summary>The highest row id given so far: it grows with each row added, and only then.</summary>
        internal int LastRowId => _lastRowId;

        internal void Register(DataRow row)
        {
            int rowId = row[PnPID] is int id && id > 0 ? id : NewRowId();
            _lastRowId = Math.Max(_lastRowId, rowId);
            row[PnPID] = rowId;
            if (row[PnPGuid] == DBNull.Value)
            {
                row[PnPGuid] = Guid.NewGuid();
            }

            _rowsById[rowId] = row;
        }

        internal void RebuildIndex()
        {
            _rowsById.Clear();
            foreach (DataTable table in DataSet.Tables)
            {
                if (!table.Columns.Contains(PnPID))
                {
                    foreach (DataRow relationship in table.Rows)
                    {
                        _lastRowId = Math.Max(_lastRowId, (int)relationship[PnPRelationshipType.RelationshipIdColumn]);
                    }

                    continue;
                }

                foreach (DataRow row in table.Rows)
                {
                    int rowId = (int)row[PnPID];
                    _rowsById[rowId] = row;
                    _lastRowId = Math.Max(_lastRowId, rowId);
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
