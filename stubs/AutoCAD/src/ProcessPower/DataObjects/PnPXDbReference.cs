// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>
    /// A reference from a class table (its foreign-key columns) to an external table (its primary
    /// key) of a data source; as an extension, the mapped external columns show as columns of the
    /// class. The referenced values are kept in a working table, one row per object, keyed by PnPID.
    /// The stand-in holds no external database driver: a fill reads no external rows.
    /// </summary>
    public class PnPXDbReference
    {
        private readonly DataTable _dataTable;

        public PnPXDbReference(string name)
        {
            Name = name;
            _dataTable = new DataTable(name);
            _dataTable.Columns.Add(PnPDatabase.PnPID, typeof(int));
            _dataTable.PrimaryKey = new[] { _dataTable.Columns[0] };
        }

        public string Name { get; }

        public bool IsExtension { get; set; }

        public PnPXDbReferencing Referencing { get; } = new PnPXDbReferencing();

        public PnPXDbReferenced Referenced { get; } = new PnPXDbReferenced();

        public List<PnPXDbColumnMapEntry> ColumnMap { get; } = new List<PnPXDbColumnMapEntry>();

        /// <summary>The manager whose references hold this one, else null.</summary>
        public PnPXDbReferenceManager Manager { get; internal set; }

        /// <summary>Checks the reference against its database and data sources.</summary>
        public PnPXDbValidationResult Validate()
        {
            PnPDatabase database = Manager?.Database;
            if (database != null && !database.Tables.Contains(Referencing.TableName))
            {
                return PnPXDbValidationResult.ClassMissing;
            }

            if (Manager != null && !Manager.Datasources.Contains(Referenced.DatasourceName))
            {
                return PnPXDbValidationResult.ExternalConnectionUnknown;
            }

            if (string.IsNullOrEmpty(Referenced.TableName))
            {
                return PnPXDbValidationResult.ExternalTableMissing;
            }

            if (IsExtension && ColumnMap.Count == 0)
            {
                return PnPXDbValidationResult.NoExtensionColumnsDefined;
            }

            if (Referencing.ForeignKey.Count == 0)
            {
                return PnPXDbValidationResult.ForeignKeyInvalid;
            }

            if (Referenced.PrimaryKey.Count != Referencing.ForeignKey.Count)
            {
                return PnPXDbValidationResult.PrimaryKeyInvalid;
            }

            if (ColumnMap.Any(m => string.IsNullOrEmpty(m.LocalColumn) || string.IsNullOrEmpty(m.ExternalColumn)))
            {
                return PnPXDbValidationResult.ColumnMapInvalid;
            }

            return PnPXDbValidationResult.Valid;
        }

        /// <summary>Fills the working table for every row of the referencing class.</summary>
        public void Fill()
        {
            PnPTable table = Manager?.Database?.Tables[Referencing.TableName];
            RetrieveReferencedXDbRows(table?.Select() ?? new PnPRow[0], true);
        }

        /// <summary>The working table (looked up by reflection by the plug-ins).</summary>
        private DataTable GetDataTable() => _dataTable;

        /// <summary>Makes sure the working table holds a row for each given object and the mapped external columns.</summary>
        private void RetrieveReferencedXDbRows(PnPRow[] rows, bool clear)
        {
            foreach (PnPXDbColumnMapEntry map in ColumnMap)
            {
                if (!_dataTable.Columns.Contains(map.ExternalColumn))
                {
                    _dataTable.Columns.Add(map.ExternalColumn, typeof(object));
                }
            }

            foreach (PnPRow row in rows)
            {
                if (_dataTable.Rows.Find(row.RowId) == null)
                {
                    _dataTable.Rows.Add(row.RowId);
                }
            }
        }
    }
}
