/*
 * Tests PelberaDataTable, its rows and PelberaDataView. PumpTable fills a three-row Pump table
 * between BeginPopulatingTable and EndPopulatingTable, and ties each row to a placed
 * PlantObjectId. The tests then edit values and restore their backups, ask rows which columns
 * belong to their plant object, and sort a view and check that it follows a deleted row.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenroNor.ElriTor;
using Xunit;

namespace FenroNor.Tests.Part043
{
    /// <summary>The object tables that the data views fill and the grids show.</summary>
    public class DataTableTests
    {
        private static PelberaDataTable PumpTable()
        {
            var table = new PelberaDataTable("Pump");
            table.Columns.Add(new PelberaDataColumn("Tag", typeof(string)));
            // Line_Tag is built with the extra true argument; it is the column later checked to be
            // related, and a clone of it stays related.
            table.Columns.Add(new PelberaDataColumn("Line_Tag", typeof(string), true) { ReadOnly = true });
            table.BeginPopulatingTable();
            // The object ids 7, 3 and 9 and the tags are deliberately not in sorted order, so the
            // sort test can see the rows move.
            foreach (var (id, tag, line) in new[] { (7, "P-2", "L-1"), (3, "P-10", "L-2"), (9, "P-1", "L-1") })
            {
                PelberaDataRow row = table.NewRow();
                row.PlantObjectId = new PlantObjectId(id, PlantObjectType.Placed, "Pump");
                row["Tag"] = tag;
                row["Line_Tag"] = line;
                table.Rows.Add(row);
            }
            table.EndPopulatingTable();
            return table;
        }

        [Fact]
        public void ChangedRowsKeepTheirOriginalValuesUntilRestored()
        {
            PelberaDataTable table = PumpTable();
            // Backups are switched on before any edit, so the value stored at population time is
            // the one kept.
            table.BackupOriginalValuesForChangedRows = true;
            PelberaDataRow row = table.GetRows(new PlantObjectId(3, PlantObjectType.Placed)).Single();

            row["Tag"] = "P-10A";
            // After two edits, restoring must go back to the value from before both edits, not to
            // the value in between.
            row["Tag"] = "P-10B";
            Assert.Equal("P-10B", row["Tag"]);
            row.RestoreBackupValues();

            Assert.Equal("P-10", row["Tag"]);
            // RowId is the number from the row's PlantObjectId.
            Assert.Equal(3, row.RowId);
            // Lookup also matches the object type, so the same number 3 with another type finds no
            // row.
            Assert.Empty(table.GetRows(new PlantObjectId(3, PlantObjectType.NonGraphicalNotPlaced)));
        }

        [Fact]
        public void RowsTellWhichColumnsAreTheirObjects()
        {
            PelberaDataTable table = PumpTable();
            PelberaDataRow row = (PelberaDataRow)table.Rows[0];
            var tag = (PelberaDataColumn)table.Columns["Tag"];
            var line = (PelberaDataColumn)table.Columns["Line_Tag"];
            var perRow = new PelberaDataColumn("Size", typeof(string)) { HasPerRowSourceProperties = true };
            table.Columns.Add(perRow);

            // Before any object column is added, the related column Line_Tag counts as belonging
            // to the row's object.
            Assert.True(row.DoesColumnBelongToPlantObject(line));
            row.AddObjectColumn("Tag");
            Assert.True(row.DoesColumnBelongToPlantObject(tag));
            // Once Tag is added as an object column, Tag belongs to the object and Line_Tag no
            // longer does.
            Assert.False(row.DoesColumnBelongToPlantObject(line));
            Assert.Equal("Tag", row.GetSourceObjectProperty(tag));
            // A per-row column has no source property until one is set for that row.
            Assert.Null(row.GetSourceObjectProperty(perRow));
            row.SetPerRowSourceProperty("Size", "NominalDiameter");
            Assert.Equal("NominalDiameter", row.GetSourceObjectProperty(perRow));
            Assert.True(line.Clone().IsRelatedColumn);
        }

        [Fact]
        public void ViewSortsTheRowsAndFollowsTheTable()
        {
            PelberaDataTable table = PumpTable();
            var view = new PelberaDataView(table);
            var generated = new List<List<PelberaRowView>>();
            view.RowsGenerated += (s, rows) => generated.Add(rows);

            view.ApplySort(new List<KeyValuePair<string, ListSortDirection>>
            {
                new KeyValuePair<string, ListSortDirection>("Line_Tag", ListSortDirection.Ascending),
                new KeyValuePair<string, ListSortDirection>("Tag", ListSortDirection.Descending),
            });
            // Line_Tag ascending puts the two L-1 rows first; among them Tag descending gives
            // "P-2" before "P-1"; "P-10" on L-2 comes last.
            Assert.Equal(new[] { "P-2", "P-1", "P-10" }, Enumerable.Range(0, view.Count).Select(i => (string)view[i]["Tag"]));

            // Rows[1] in insertion order is P-10; deleting it is expected to shrink the view from
            // 3 to 2 rows.
            table.Rows[1].Delete();
            Assert.Equal(2, view.Count);
            // The event must have fired twice, and the sort and the delete are the only changes
            // since the handler was attached.
            Assert.Equal(2, generated.Count);
            // Through ITypedList the view exposes table columns as property descriptors by name,
            // which is what grid binding reads.
            Assert.Equal("Tag", ((ITypedList)view).GetItemProperties(null)["Tag"].Name);
        }
    }
}
