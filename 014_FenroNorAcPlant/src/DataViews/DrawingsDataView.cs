using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.ComponentModel;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolsCommon;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// The drawings of a project part database as a table: one row per drawing (PnPDrawings), with
    /// the columns, filters and sort order of the given column infos, limited to the drawings
    /// added by GUID (all drawings when none is added).
    /// </summary>
    public class DrawingsDataView : SimpleDataView
    {
        private readonly List<ColumnInfo> _columns = new List<ColumnInfo>();
        private readonly List<string> _drawingGuids = new List<string>();
        private const string PnPType = "PnPType";

        public DrawingsDataView(IDatabase_ database, INPOUtils npoxUtils)
            : base(database, true, DataViewObjectType.Placed, npoxUtils)
        {
        }

        public void AddColumnsInfo(IEnumerable<ColumnInfo> columnInfos)
        {
            _columns.AddRange(columnInfos);
        }

        /// <summary>Limits the view to the drawing with this GUID (PnPDrawingGuid).</summary>
        public void AddDrawing(string drawingGuid)
        {
            _drawingGuids.Add(drawingGuid);
        }

        public override PelberaDataTable GetDataTable()
        {
            var queryDef = new PnPQueryDefinition
            {
                QuerySpecification = new PnPTableQuerySpecification(PnP3dDatabase.PnPDrawings),
                SelectList = new StringCollection(),
            };
            var filters = new List<string>();
            if (_drawingGuids.Count > 0)
            {
                filters.Add(PnP3dDatabase.PnPDrawings + "." + PnP3dDatabase.PnPDrawingGuid + " IN (" +
                    string.Join(",", _drawingGuids.Select(g => "'" + (g ?? string.Empty).Replace("'", "''") + "'")) + ")");
            }

            var sorted = new List<ColumnInfo>();
            foreach (ColumnInfo col in _columns)
            {
                queryDef.SelectList.Add(PnP3dDatabase.PnPDrawings + "." + col.ColumnName);
                if (!string.IsNullOrEmpty(col.Filter))
                {
                    filters.Add("(" + PnP3dDatabase.PnPDrawings + "." + col.ColumnName + " " + col.Filter + ")");
                }

                if (col.SortOrder == SortOrderType.Ascending || col.SortOrder == SortOrderType.Descending)
                {
                    sorted.Add(col);
                }
            }

            // The drawing's kind (PnPType: DWG, FOLDER …) is read of every row by the reporter, which keeps the drawings.
            if (!_columns.Any(c => c.ColumnName == PnPType))
            {
                queryDef.SelectList.Add(PnP3dDatabase.PnPDrawings + "." + PnPType);
            }

            if (filters.Count > 0)
            {
                queryDef.Filter = string.Join(" AND ", filters);
            }

            if (sorted.Count > 0)
            {
                sorted.Sort((a, b) => a.SortIndex.CompareTo(b.SortIndex));
                queryDef.OrderBy = new List<PnPSortItem>();
                foreach (ColumnInfo col in sorted)
                {
                    queryDef.OrderBy.Add(new PnPSortItem
                    {
                        SortColumn = PnP3dDatabase.PnPDrawings + "." + col.ColumnName,
                        SortDirection = col.SortOrder == SortOrderType.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending,
                    });
                }
            }

            using (var view = new PnPDataView(new PnPQuery(Database.PnPDatabase, queryDef)))
            {
                // Its columns take the names of the drawing's columns (PnPType, PnPDrawingGuid …), as the reporter reads them.
                PelberaDataTable table = GetDataTable(view, PnP3dDatabase.PnPDrawings, true, false, null, null);
                foreach (System.Data.DataColumn column in table.Columns)
                {
                    column.ColumnName = column.ColumnName.Substring(PnP3dDatabase.PnPDrawings.Length + 1);
                }

                return table;
            }
        }
    }
}
