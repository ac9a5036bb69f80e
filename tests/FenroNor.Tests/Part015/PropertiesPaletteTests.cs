/*
 * Exercises property-palette UI pieces on real WinForms windows. It checks the rows
 * HistoryTabGenerator produces, how a VerticalTabHeaderControl sizes itself, which of its clicks
 * raise CloseClicked or TabClicked, and the change history popup's Restore Value item acting on a
 * grid cell's property. Clicks are driven by calling protected handlers directly or through
 * reflection. Modal confirmations are answered by a WinForms timer that sets Yes on any visible
 * GenericDialogForm. ClickableHeader exposes a click at a point, and CellProperty records the mode
 * and value the popup writes back.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PluginUtils.PropertiesPalette;
using Xunit;

namespace FenroNor.Tests.Part015
{
    /// <summary>The properties palette: its History tab, the change history popup and its vertical tab headers (under Xvfb).</summary>
    public class PropertiesPaletteTests
    {
        [Fact]
        public void TheHistoryTabListsCreatedAndModifiedUnderTheNamesTheChangeLogReaderAnswers()
        {
            // The tab is expected to hold two groups, each followed by two properties: created at
            // and by, then modified at and by.
            CommonPropertyTab tab = HistoryTabGenerator.Generate();

            Assert.Equal(new[] { RowTypes.Group, RowTypes.Property, RowTypes.Property, RowTypes.Group, RowTypes.Property, RowTypes.Property },
                tab.Rows.Select(r => r.RowType).ToArray());
            // Property rows carry the ChangeLoggingHistoryProperty members' ToString names, the
            // same names the change log reader answers, so renaming either side breaks this match.
            Assert.Equal(
                new[] { ChangeLoggingHistoryProperty.CreatedAt, ChangeLoggingHistoryProperty.CreatedBy, ChangeLoggingHistoryProperty.ModifiedAt, ChangeLoggingHistoryProperty.ModifiedBy }.Select(p => p.ToString()).ToArray(),
                tab.Rows.Where(r => r.RowType == RowTypes.Property).Select(r => r.Name).ToArray());
            // Group rows must not be flagged as history-tab properties, and every property row
            // must be.
            Assert.All(tab.Rows, r => Assert.Equal(r.RowType == RowTypes.Property, r.IsHistoryTabProperty));
        }

        [Fact]
        public void ATabHeaderIsAsWideAsTheStripAndAsTallAsItsText()
        {
            using (var form = new Form())
            {
                // The arguments are the tab name, a strip width of 20 and two flags; the fourth
                // flag is the one IsInherited reports.
                var header = new VerticalTabHeaderControl("General", 20, false, true);
                form.Controls.Add(header);
                // Showing the form gives the header a window handle before its size is read.
                form.Show();

                Assert.Equal("General", header.TabName);
                Assert.True(header.IsInherited);
                Assert.Equal(20, header.Width);
                // Width equals the strip width given, while height follows the vertical text: more
                // than twice the width for General, and more again for a longer name.
                Assert.True(header.Height > 2 * header.Width);
                var longer = new VerticalTabHeaderControl("General properties", 20, false, true);
                form.Controls.Add(longer);
                Assert.True(longer.Height > header.Height);
            }
        }

        private sealed class ClickableHeader : VerticalTabHeaderControl
        {
            public ClickableHeader(bool isInherited) : base("General", 20, false, isInherited) { }

            public void ClickAt(Point point)
            {
                // The cursor is moved as well as passed in the event arguments, so the header sees
                // the pointer at the same spot either way. Mouse enter is raised before the click,
                // as a real pointer would raise it.
                Cursor.Position = PointToScreen(point);
                OnMouseEnter(EventArgs.Empty);
                OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            }
        }

        [Fact]
        public void OnlyATabHeaderThatDrawsTheCloseButtonRaisesCloseWhenItsBottomIsClicked()
        {
            using (var form = new Form())
            {
                var own = new ClickableHeader(false);
                // Left = 40 keeps the second header clear of the first one, which is 20 wide, so
                // the moved cursor lands on the intended control.
                var inherited = new ClickableHeader(true) { Left = 40 };
                form.Controls.Add(own);
                form.Controls.Add(inherited);
                form.Show();
                var clicks = new System.Collections.Generic.List<string>();
                foreach (var header in new[] { own, inherited })
                {
                    header.CloseClicked += (s, e) => clicks.Add("close");
                    header.TabClicked += (s, e) => clicks.Add("tab");
                    // The middle of the header, three pixels above its bottom edge, is the spot
                    // tested. The header built with isInherited false is expected to raise close
                    // there, and the inherited one only a tab click.
                    header.ClickAt(new Point(header.Width / 2, header.Height - 3));
                }

                Assert.Equal(new[] { "close", "tab" }, clicks);
            }
        }

        [Fact]
        public void ATabHeaderNeedsAName()
        {
            // An empty name is rejected the same way as null, with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new VerticalTabHeaderControl("", 20, false, false));
            Assert.Throws<ArgumentNullException>(() => new VerticalTabHeaderControl(null, 20, false, false));
        }

        /// <summary>A grid cell's property, as the data manager's grids hand it to the history popup.</summary>
        private sealed class CellProperty : IDataGridCellAccessor
        {
            /// <summary>
            /// Public fields let the test set the starting mode and value and read back what the
            /// popup wrote.
            /// </summary>
            public AcquisitionMode Mode;
            public string Value;
            public AcquisitionMode GetPropertyAcquisitionMode() => Mode;
            public string GetPropertyValue() => Value;
            public void SetPropertyAcquisitionMode(AcquisitionMode mode) => Mode = mode;
            /// <summary>
            /// The popup is expected to pass a string; any other type would make this cast throw.
            /// </summary>
            public void SetPropertyValue(object value) => Value = (string)value;
            public bool IsPropertyReadOnly() => false;
            public bool IsPropertyTag() => false;
        }

        /// <summary>
        /// Restore Value on a history row that holds no acquisition mode (a value logged without
        /// one), the question answered Yes: an acquired property takes the value in Override, an
        /// overridden one takes the value.
        /// </summary>
        [Theory]
        [InlineData(AcquisitionMode.Acquire)]
        [InlineData(AcquisitionMode.Override)]
        public void RestoreValueWritesTheValueOfAHistoryRowWithoutAcquisitionMode(AcquisitionMode current)
        {
            // The starting value CS150 differs from the history row's SS300, so the final
            // assertions show which one was written.
            var property = new CellProperty { Mode = current, Value = "CS150" };
            var history = new DataTable();
            // The columns are named by the same resource strings the popup reads them by.
            foreach (string column in new[] { PlantToolsResources.ChangeLog_PP_Version, PlantToolsResources.ChangeLog_PP_AcquisitionMode,
                PlantToolsResources.ChangeLog_PP_Value, PlantToolsResources.ChangeLog_PP_DateTime, PlantToolsResources.ChangeLog_PP_User })
                history.Columns.Add(column);
            // Version, acquisition mode and date are left empty, so the row carries only a value
            // and a user; the empty mode is the case under test.
            history.Rows.Add("", "", "SS300", "", "alice");
            int resets = 0;
            // The confirmation is modal and blocks PerformClick, so a timer on the same thread,
            // pumped by the dialog's own message loop, answers Yes every 50 ms.
            var yes = new Timer { Interval = 50 };
            yes.Tick += (s, e) =>
            {
                foreach (GenericDialogForm dialog in Application.OpenForms.OfType<GenericDialogForm>().Where(f => f.Visible).ToList())
                    dialog.DialogResult = DialogResult.Yes;
            };
            using (var form = new Form())
            using (var popup = new DataGridChangeHistoryPopup(property))
            {
                form.Controls.Add(popup);
                form.Show();
                popup.ValueReset += (s, e) => resets++;
                popup.SetDataSource(history);
                popup.Show(form.PointToScreen(Point.Empty));
                // Pumping messages lets the popup and its grid lay out before cell rectangles are
                // read.
                Application.DoEvents();

                // A right click on the row's value cell, then the menu's Restore Value.
                var grid = (GridControl)typeof(ChangeHistoryPopup).GetField("_gridControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
                // The menu handler below captures the Restore Value item and cancels the menu, so
                // no real context menu opens while the item can still be clicked.
                DXMenuItem restore = null;
                ((GridView)grid.MainView).PopupMenuShowing += (s, e) =>
                {
                    restore = e.Menu.Items.SingleOrDefault(i => i.Caption == PlantToolsResources.ChangeLog_PP_RestoreValue);
                    e.Allow = false;
                };
                // The value column's index is found through each column's Tag, which holds the
                // grid column and its field name; the right click then goes into row 0 of that
                // column.
                int valueColumn = grid.Columns.Cast<DataGridViewColumn>().Single(c => ((GridColumn)c.Tag).FieldName == PlantToolsResources.ChangeLog_PP_Value).Index;
                Rectangle cell = grid.GetCellDisplayRectangle(valueColumn, 0, false);
                // OnMouseUp is protected on Control, so reflection raises a right-button release 5
                // pixels inside the cell, which fires the menu event captured above.
                typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Right, 1, cell.X + 5, cell.Y + 5, 0) });
                Assert.NotNull(restore);
                // The timer runs only around the click, so it answers just this one confirmation.
                yes.Start();
                restore.PerformClick();
                yes.Stop();
            }

            // For either starting mode the property must end in Override with the row's value, and
            // ValueReset must fire exactly once.
            Assert.Equal(AcquisitionMode.Override, property.Mode);
            Assert.Equal("SS300", property.Value);
            Assert.Equal(1, resets);
        }
    }
}
