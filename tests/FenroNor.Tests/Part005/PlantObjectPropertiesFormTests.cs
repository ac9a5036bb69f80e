/*
 * Drives the object properties form on a fake pump and checks its grid: the value cell of the Tag
 * row opens a modal tag editing form, and the Material row is an acquisition pick list cell.
 * ShowProperties opens the form on the UI thread, hands the grid to a test callback once the form
 * is shown, then closes it; any other form that comes up on top goes to a second callback. The
 * tests read results back from PumpObject, whose fakes store what the form writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenroNor.PlantCommonUI;
using FenroNor.PlantToolsCommon;
using FenroNor.Tests.Part017;
using Xunit;

namespace FenroNor.Tests.Part005
{
    /// <summary>
    /// The properties form of one object (under Xvfb): one row per property; the Tag row opens the
    /// tag editing form, acquisition properties get acquisition cells.
    /// </summary>
    public class PlantObjectPropertiesFormTests
    {
        /// <summary>
        /// The form holds one grid whose rows follow the class's property order, so row 0 is Tag
        /// and row 3 is Material.
        /// </summary>
        private static DataGridView Grid(Form form) => WinFormsThread.Find<DataGridView>(form).First();

        /// <summary>Opens the properties form of the pump and runs <paramref name="onShown"/> in it.</summary>
        private static void ShowProperties(PumpObject pump, Action<PlantObjectPropertiesForm, DataGridView> onShown, Action<Form> onOtherForm)
        {
            WinFormsThread.Run(() =>
            {
                using (var form = new PlantObjectPropertiesForm("Tests", pump.Part, pump.Tags, pump.Acquisition, pump.Data))
                {
                    form.SetCurrentObject(pump.Id, pump.Class);
                    form.Shown += (s, e) =>
                    {
                        // Closing in finally makes ShowDialog return even when onShown fails, so
                        // the test does not hang on an open dialog.
                        try { onShown(form, Grid(form)); }
                        finally { form.Close(); }
                    };
                    form.ShowDialog();
                }
            }, top => { if (!(top is PlantObjectPropertiesForm)) onOtherForm(top); });
        }

        [Fact]
        public void TheTagRowOpensTheTagEditingFormWhichValidatesAndAssignsTheTag()
        {
            var pump = new PumpObject();
            string duplicateTag = null, withEmptyPart = null, finalTag = null, tagCellAfter = null;
            object tagAtWarning = null;
            List<string> existing = null, warning = null;
            // step orders the callback's visits: 0 before the duplicate tag is tried, 1 while its
            // warning is pending, 2 when the editing form comes back after the warning, and 3 once
            // the final tag is assigned, so later visits do nothing.
            int step = 0;

            ShowProperties(pump, (form, grid) =>
            {
                grid.CurrentCell = grid[1, 0];
                // BeginEdit on the tag cell returns only after the tag editing form has closed, so
                // the value read next is the tag assigned there.
                grid.BeginEdit(true);   // the tag row: the tag editing form, modal
                tagCellAfter = grid[1, 0].Value?.ToString();
            }, top =>
            {
                // Any form not named TagEditingForm is taken as the warning raised when the
                // assigned tag is not unique.
                if (top.Name != "TagEditingForm")
                {
                    // The warning about the tag that is not unique.
                    warning = WinFormsThread.Texts(top);
                    // Read while the warning is still open, so the value shows that the refused
                    // tag was not written.
                    tagAtWarning = pump.Values["Tag"];
                    top.Close();
                    step = 2;
                    return;
                }
                // The tag part boxes are the TextBoxes with a Tag set; for the format
                // Type^AA-Number^NNN they hold PU and 101, with the number box at index 1.
                TextBox[] parts = WinFormsThread.Find<TextBox>(top).Where(t => t.Tag != null).ToArray();
                TextBox tag = WinFormsThread.Find<TextBox>(top).Single(t => t.Name == "m_tagValueTextBox");
                SimpleButton assign = WinFormsThread.Find<SimpleButton>(top).Single(b => b.Name == "m_assignBtn");
                if (step == 0)
                {
                    existing = WinFormsThread.Find<DataGridView>(top).Single().Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value?.ToString()).ToList();
                    Assert.Equal(new[] { "PU", "101" }, parts.Select(p => p.Text));
                    // Number 102 makes the tag PU-102, which the fake IsTagUnique rejects because
                    // it is in OtherTags, so assigning it must raise the warning.
                    parts[1].Text = "102";
                    duplicateTag = tag.Text;
                    step = 1;
                    // The click is queued with BeginInvoke so it runs after this callback returns,
                    // letting the warning open as its own top form instead of inside this call.
                    top.BeginInvoke(new Action(assign.PerformClick));
                }
                else if (step == 2)
                {
                    // Clearing the number shows how an incomplete tag is rendered (PU-?); 7 then
                    // pads to PU-007 through the NNN part format.
                    parts[1].Text = string.Empty;
                    withEmptyPart = tag.Text;
                    parts[1].Text = "7";
                    finalTag = tag.Text;
                    step = 3;
                    top.BeginInvoke(new Action(assign.PerformClick));
                }
            });

            Assert.Equal(new[] { "PU-102" }, existing);
            Assert.Equal("PU-102", duplicateTag);
            Assert.NotNull(warning);
            Assert.Equal("PU-101", tagAtWarning);      // refused: nothing written
            Assert.Equal("PU-?", withEmptyPart);       // an empty part leaves the tag incomplete
            Assert.Equal("PU-007", finalTag);          // the part's format pads the number
            Assert.Equal("PU-007", pump.Values["Tag"]);
            Assert.Equal("7", pump.Values["Number"]);
            Assert.Equal("PU-007", tagCellAfter);
        }

        [Fact]
        public void TheAcquisitionPickListCellShowsAndSwitchesItsAcquisitionState()
        {
            var pump = new PumpObject();
            AcquisitionMode shownMode = AcquisitionMode.None, afterOverride = AcquisitionMode.None;
            bool readOnlyAcquired = false, readOnlyOverridden = true;
            int corner = 0, rest = 0;

            ShowProperties(pump, (form, grid) =>
            {
                // Column 1 of row 3 is Material, the only property the fake database marks as an
                // acquisition property.
                var cell = (DataGridViewAcquisitionCustomComboBoxCell)grid[1, 3];
                shownMode = cell.AcquisitionMode;
                readOnlyAcquired = cell.ReadOnly;

                // The current acquisition cell draws its state button in its right corner.
                grid.CurrentCell = cell;
                System.Drawing.Rectangle bounds = grid.GetCellDisplayRectangle(1, 3, false);
                using (var image = new System.Drawing.Bitmap(grid.Width, grid.Height))
                {
                    grid.DrawToBitmap(image, new System.Drawing.Rectangle(System.Drawing.Point.Empty, grid.Size));
                    // The last 22 pixels of the cell should hold the state button with many
                    // colours, while the sample 40 pixels in holds plain text and should have
                    // fewer.
                    corner = Distinct(image, new System.Drawing.Rectangle(bounds.Right - 22, bounds.Top, 22, bounds.Height));
                    rest = Distinct(image, new System.Drawing.Rectangle(bounds.Left + 40, bounds.Top + 2, 30, bounds.Height - 4));
                }

                // The state menu switches the property to Override: the cell becomes editable.
                var menu = (ToolStripMenuItem)typeof(PlantObjectPropertiesForm)
                    .GetField("m_overrideToolStripMenuItem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                // The menu item is private and read through reflection; clicking it reaches
                // SetAcquisitionMode, whose fake stores Override in MaterialMode.
                menu.PerformClick();
                afterOverride = pump.MaterialMode;
                readOnlyOverridden = grid[1, 3].ReadOnly;
            }, top => top.Close());

            Assert.Equal(AcquisitionMode.Acquire, shownMode);
            Assert.True(readOnlyAcquired);
            Assert.True(corner > rest, $"state button {corner} colours, text area {rest}");
            Assert.Equal(AcquisitionMode.Override, afterOverride);
            Assert.False(readOnlyOverridden);
        }

        [Fact]
        public void AReadOnlyAcquisitionPropertyInOverrideStaysReadOnly()
        {
            var pump = new PumpObject { MaterialMode = AcquisitionMode.Override };
            // Mock.Get recovers the Material property's mock to mark it read-only; the cell must
            // stay read-only even though Override mode makes it editable otherwise.
            Moq.Mock.Get(pump.Class.AllProperties[3]).Setup(p => p.ReadOnly).Returns(true);
            bool readOnly = false;

            ShowProperties(pump, (form, grid) => readOnly = grid[1, 3].ReadOnly, top => top.Close());

            Assert.True(readOnly);
        }

        /// <summary>
        /// Counts the different ARGB colours in the area, clipped to the bitmap; an area wholly
        /// outside it yields 0.
        /// </summary>
        private static int Distinct(System.Drawing.Bitmap image, System.Drawing.Rectangle area)
        {
            var colours = new HashSet<int>();
            for (int x = Math.Max(0, area.Left); x < Math.Min(image.Width, area.Right); x++)
                for (int y = Math.Max(0, area.Top); y < Math.Min(image.Height, area.Bottom); y++)
                    colours.Add(image.GetPixel(x, y).ToArgb());
            return colours.Count;
        }
    }
}
