using System;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantCommonUI;
using Xunit;

namespace FenroNor.Tests.Part005
{
    /// <summary>
    /// A grid column of pick list cells that share the column's pick list (under Xvfb): the editor
    /// lists the pick list, and an item picked stores its value.
    /// </summary>
    public class CustomComboBoxColumnTests
    {
        [Fact]
        public void AValueTypedOutsideThePickListLeavesTheOtherCellsPickingValues()
        {
            object typed = null, picked = null;
            string[] listed = null;
            Exception error = null;
            using (var form = new Form())
            {
                var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
                grid.Columns.Add(new DataGridViewCustomComboBoxColumn
                {
                    CellTemplate = new DataGridViewCustomComboBoxCell(),
                    Picklist = new PicklistItemCollection { new PicklistItem("P1", "Pump"), new PicklistItem("V1", "Valve") }
                });
                grid.Columns.Add("Note", "Note");
                grid.Rows.Add(2);
                form.Controls.Add(grid);
                form.Shown += (s, e) =>
                {
                    try
                    {
                        // Mono makes the grid's binding context at the first item list read, which ends an edit begun before.
                        Assert.NotNull(grid.BindingContext);
                        // Row 0: a value that is not in the pick list is typed, then the user leaves the editor.
                        grid.CurrentCell = grid[0, 0];
                        grid.BeginEdit(true);
                        var editor = (ComboBox)grid.EditingControl;
                        editor.Focus();
                        editor.Text = "XYZ";
                        grid.NotifyCurrentCellDirty(true);
                        grid.CurrentCell = grid[1, 0];
                        typed = grid[0, 0].Value;
                        // Row 1: the valve is picked from the list.
                        grid.CurrentCell = grid[0, 1];
                        grid.BeginEdit(true);
                        editor = (ComboBox)grid.EditingControl;
                        listed = editor.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                        editor.Focus();
                        editor.SelectedIndex = Array.IndexOf(listed, "V1 - Valve");
                        grid.NotifyCurrentCellDirty(true);
                        grid.CurrentCell = grid[1, 1];
                        picked = grid[0, 1].Value;
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        form.Close();
                    }
                };
                form.ShowDialog();
            }

            Assert.Null(error);
            Assert.Equal("XYZ", typed);
            Assert.Equal(new[] { "", "P1 - Pump", "V1 - Valve" }, listed);
            Assert.Equal("V1", picked);
        }
    }
}
