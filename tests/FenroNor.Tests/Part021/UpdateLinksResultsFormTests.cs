/*
 * Checks UpdateLinksResultsForm by showing it modally and inspecting it from its Shown event.
 * ShowAndClose runs the check, always closes the form so ShowDialog returns, and rethrows any
 * failure afterwards. The tests read the grid's rows and the overall status label, and count red
 * pixels in a drawing of the grid to see which rows are marked as failed. They also check that a
 * resized dialog comes back at that size, putting the layout file back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using FenroNor.ElriTor;
using FenroNor.PlantLinkCommon;
using Xunit;

namespace FenroNor.Tests.Part021
{
    /// <summary>
    /// The results dialog of a links update (under Xvfb), shown as the PlantDataManager shows it:
    /// ShowResults, then ShowDialog; the test looks at the open dialog and closes it.
    /// </summary>
    public class UpdateLinksResultsFormTests
    {
        private static readonly string LayoutFile = Path.Combine(ProjectConstants.GeneralWorkspaceManagerPath, "PET.UpdateLinksResultsForm.xml");

        /// <summary>Shows the dialog modally, runs <paramref name="look"/> once it is shown, then closes it.</summary>
        private static void ShowAndClose(UpdateLinksResultsForm form, Action<UpdateLinksResultsForm> look)
        {
            Exception error = null;
            form.Shown += (s, e) =>
            {
                // Handles pending layout and paint messages before the check reads the form.
                Application.DoEvents();
                // A failing check is kept rather than thrown, so the form is still closed;
                // otherwise ShowDialog would not return.
                try { look(form); }
                catch (Exception ex) { error = ex; }
                form.Close();
            };
            form.ShowDialog();
            if (error != null) throw new Exception("while the dialog was open", error);
        }

        /// <summary>
        /// Each row becomes an array of its cells' formatted texts in column order; a null value
        /// stays null.
        /// </summary>
        private static List<string[]> Rows(GridControl grid) =>
            grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.FormattedValue?.ToString()).ToArray()).ToList();

        private static int RedPixels(Bitmap image, Rectangle area)
        {
            int count = 0;
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                {
                    Color c = image.GetPixel(x, y);
                    // Only strongly red pixels count: (200, 40, 40) counts, while (200, 100, 40)
                    // does not because its green is 90 or more.
                    if (c.R > 150 && c.G < 90 && c.B < 90) count++;
                }
            return count;
        }

        [Fact]
        public void ListsEachLinkWithItsStatusAndMarksTheFailedOnes()
        {
            var results = new UpdateLinksResult { Message = "1 of 2 links updated" };
            results.AddResult("Pumps from Excel", new InvalidOperationException("Sheet 'Pumps' not found"));
            results.AddResult("Equipment list", "Updated 12 rows", false);

            var dialog = new UpdateLinksResultsForm();
            dialog.ShowResults(results);
            ShowAndClose(dialog, form =>
            {
                GridControl grid = form.Controls.Find("_gccResult", true).OfType<GridControl>().Single();
                // The successful link is expected in the first row, though it was added second.
                Assert.Equal(new[] { new[] { "Equipment list", "Updated 12 rows" }, new[] { "Pumps from Excel", "Sheet 'Pumps' not found" } }, Rows(grid));
                // A hidden label contributes null, so the message must be on a visible label.
                Assert.Contains("1 of 2 links updated", form.Controls.Find("_lblOverallStatus", true).Select(c => c.Visible ? c.Text : null));

                // The failed row (the second, not focused) gets the error icon in its indicator and a red
                // status; the other none.
                using (var image = new Bitmap(grid.Width, grid.Height))
                {
                    grid.DrawToBitmap(image, new Rectangle(Point.Empty, grid.Size));
                    // Column -1 is the row header, where the indicator icon is drawn; rows 1 and 0
                    // are the failed and the successful link.
                    Rectangle failedHeader = grid.GetCellDisplayRectangle(-1, 1, false), okHeader = grid.GetCellDisplayRectangle(-1, 0, false);
                    Rectangle failedStatus = grid.GetCellDisplayRectangle(1, 1, false), okStatus = grid.GetCellDisplayRectangle(1, 0, false);
                    // More than 10 red pixels marks the failed row; the successful one must have
                    // none at all.
                    Assert.True(RedPixels(image, failedHeader) > 10);
                    Assert.Equal(0, RedPixels(image, okHeader));
                    Assert.True(RedPixels(image, failedStatus) > 10);
                    Assert.Equal(0, RedPixels(image, okStatus));
                }
            });
        }

        [Fact]
        public void WithoutMessageTheOverallStatusIsHidden()
        {
            var results = new UpdateLinksResult();
            results.AddResult("Valves", "Updated 3 rows", false);
            var dialog = new UpdateLinksResultsForm();
            dialog.ShowResults(results);
            ShowAndClose(dialog, form =>
            {
                Assert.False(form.Controls.Find("_lblOverallStatus", true).Single().Visible);
            });
        }

        [Fact]
        public void TheDialogReopensWithTheSizeItWasClosedWith()
        {
            // The stored layout is kept as bytes so it can be put back exactly; null means there
            // was none.
            byte[] saved = File.Exists(LayoutFile) ? File.ReadAllBytes(LayoutFile) : null;
            try
            {
                // Closing after the resize is expected to write the layout file checked below.
                ShowAndClose(new UpdateLinksResultsForm(), form => form.Size = new Size(700, 520));
                Assert.True(File.Exists(LayoutFile));
                Size reopened = Size.Empty;
                ShowAndClose(new UpdateLinksResultsForm(), form => reopened = form.Size);
                Assert.Equal(new Size(700, 520), reopened);
            }
            finally
            {
                if (saved != null) File.WriteAllBytes(LayoutFile, saved);
                else File.Delete(LayoutFile);
            }
        }
    }
}
