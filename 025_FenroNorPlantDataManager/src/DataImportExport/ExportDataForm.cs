/*
 * Builds a fixed dialog in code for choosing an export target: a path box with a browse button, an
 * include-child-nodes check box, and OK and Cancel. The browse button opens a save dialog that
 * starts from the current path and its extension, and a confirmed choice replaces ExportFilePath.
 * The check box is copied into _includeChildNodes only when OK is clicked, so after Cancel the
 * field keeps its earlier value.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantDataManager.DataImportExport
{
    /// <summary>
    /// Asks where to export the selected view node (an .xlsx or .csv file, browsed from the current
    /// project folder) and whether its child nodes are exported too.
    /// </summary>
    public class ExportDataForm : XtraFormWithHelpButton
    {
        private readonly TextBox _filePathTextBox = new TextBox { Dock = DockStyle.Fill };
        private readonly Button _browseButton = new Button { Text = "...", AutoSize = true };
        private readonly CheckBox _includeChildNodesCheckBox = new CheckBox { AutoSize = true };
        private readonly Button _okButton = new Button { DialogResult = DialogResult.OK, AutoSize = true };
        private readonly Button _cancelButton = new Button { DialogResult = DialogResult.Cancel, AutoSize = true };

        /// <summary>Whether the child nodes of the selected node are exported too (set on OK).</summary>
        internal bool _includeChildNodes;

        public ExportDataForm()
        {
            Text = PlantToolsResources.ExportDataFormTitle;
            _includeChildNodesCheckBox.Text = PlantToolsResources.IncludeAllChildNodes;
            _okButton.Text = PlantToolsResources.OKBtn;
            _cancelButton.Text = PlantToolsResources.CancelBtn;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            Width = 560;
            Height = 190;

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4, Padding = new Padding(10) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.Controls.Add(new Label { Text = PlantToolsResources.ExportDataFormTitle_MainInstruction, AutoSize = true }, 0, 0);
            // The instruction label spans both columns; it is fetched back by its cell position
            // because no field holds it.
            layout.SetColumnSpan(layout.GetControlFromPosition(0, 0), 2);
            layout.Controls.Add(_filePathTextBox, 0, 1);
            layout.Controls.Add(_browseButton, 1, 1);
            layout.Controls.Add(_includeChildNodesCheckBox, 0, 2);
            // With right-to-left flow, Cancel, added first, sits at the right edge and OK sits to
            // its left.
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            buttons.Controls.Add(_cancelButton);
            buttons.Controls.Add(_okButton);
            layout.Controls.Add(buttons, 0, 3);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);

            _browseButton.Click += OnBrowseButton_Click;
            // Runs on the OK click, before ShowDialog returns OK, so the field already holds the
            // check state by then.
            _okButton.Click += (s, e) => _includeChildNodes = _includeChildNodesCheckBox.Checked;
        }

        /// <summary>The folder that the browse dialog starts in.</summary>
        public string CurrrentProjectPath { get; set; }

        /// <summary>The file to export to.</summary>
        public string ExportFilePath
        {
            get => _filePathTextBox.Text;
            set => _filePathTextBox.Text = value;
        }

        private void OnBrowseButton_Click(object sender, EventArgs e)
        {
            // An initial directory is set only when CurrrentProjectPath names an existing folder;
            // the file name starts as the name part of the current path, for example
            // "C:\out\pipes.csv" gives "pipes.csv".
            using (var dialog = new SaveFileDialog
            {
                Filter = "Excel (*.xlsx)|*.xlsx|CSV (*.csv)|*.csv",
                InitialDirectory = Directory.Exists(CurrrentProjectPath) ? CurrrentProjectPath : string.Empty,
                FileName = Path.GetFileName(ExportFilePath ?? string.Empty),
                OverwritePrompt = true,
            })
            {
                // A current path ending in .csv, in any case, selects the second filter, CSV;
                // otherwise the dialog opens on Excel.
                if (ExportFilePath != null && ExportFilePath.EndsWith(".csv", StringComparison.InvariantCultureIgnoreCase))
                    dialog.FilterIndex = 2;
                // Only a confirmed choice replaces the path, so cancelling keeps the typed text;
                // OverwritePrompt asks before an existing file is taken.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ExportFilePath = dialog.FileName;
            }
        }
    }
}
