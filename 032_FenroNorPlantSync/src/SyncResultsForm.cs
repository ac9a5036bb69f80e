/*
 * Fills a details ListView from a list of ProjectSyncResult values and shows it above an OK
 * button. Each project row leaves the category column empty and each category row leaves the
 * project column empty, so the category rows read as belonging to the project row above them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Shows the outcome of a synchronisation: one line a target project, followed by one line a
    /// category of that project, each with its result and description (or error).
    /// </summary>
    internal class SyncResultsForm : Form
    {
        public SyncResultsForm(List<ProjectSyncResult> results)
        {
            Text = PlantToolsResources.ApplicationPS_Name;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(720, 400);

            var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add("Project", 220);
            list.Columns.Add("Category", 180);
            list.Columns.Add("Result", 100);
            list.Columns.Add("Description", 200);

            // A null list gives an empty table instead of an exception.
            foreach (ProjectSyncResult result in results ?? new List<ProjectSyncResult>())
            {
                list.Items.Add(new ListViewItem(new[] { result.TargetProjectName, string.Empty, result.ResultType.ToString(), result.Exception?.Message ?? string.Empty }));
                foreach (CategorySyncResult category in result.CategoriesResults)
                {
                    // An exception message takes precedence over the description; with neither,
                    // the cell stays empty.
                    list.Items.Add(new ListViewItem(new[] { string.Empty, category.CategoryName, category.ResultType.ToString(), category.Exception?.Message ?? category.ResultDescription ?? string.Empty }));
                }
            }

            var close = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            // The Fill-docked list is added first, so the bottom-docked button is laid out before
            // it and the list takes only the space above the button.
            Controls.Add(list);
            Controls.Add(close);
            AcceptButton = close;
        }
    }
}
