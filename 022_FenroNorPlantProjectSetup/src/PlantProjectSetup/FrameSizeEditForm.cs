/*
 * A fixed-size modal dialog that is filled with a frame size's starting values and returns the
 * trimmed texts and the imperial flag through properties. Width and height are free text. Only the
 * name is checked, and only for being non-blank, which keeps OK disabled until it is filled.
 * AcceptButton and CancelButton tie Enter and Escape to OK and Cancel, and each button's
 * DialogResult closes the form with that result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// Asks for a frame size of the revision tables: its name, width, height and whether the
    /// sizes are imperial. OK needs a name.
    /// </summary>
    public class FrameSizeEditForm : XtraFormWithHelpButton
    {
        private readonly TextEdit _teName = new TextEdit { Name = "_teName" };
        private readonly TextEdit _teWidth = new TextEdit { Name = "_teWidth" };
        private readonly TextEdit _teHeight = new TextEdit { Name = "_teHeight" };
        private readonly CheckEdit _ceImperial = new CheckEdit { Name = "_ceImperial" };
        private readonly SimpleButton _btnOk = new SimpleButton { Name = "_btnOk", DialogResult = DialogResult.OK };
        private readonly SimpleButton _btnCancel = new SimpleButton { Name = "_btnCancel", DialogResult = DialogResult.Cancel };

        public FrameSizeEditForm(string caption, string frameSizeName, string frameWidth, string frameHeight, bool isImperial)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 170);

            // Labels sit in an auto-sized first column and editors fill the rest. Row 3 holds the
            // checkbox and row 4 the buttons, which span both columns.
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 5, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(layout, 0, PlantToolsResources.RevisionTable_FrameSize_Name, _teName);
            AddRow(layout, 1, PlantToolsResources.RevisionTable_FrameSize_Width, _teWidth);
            AddRow(layout, 2, PlantToolsResources.RevisionTable_FrameSize_Height, _teHeight);
            _ceImperial.Text = PlantToolsResources.RevisionTable_FrameSize_Imperial;
            // The checkbox carries its own text, so its label cell stays empty.
            layout.Controls.Add(_ceImperial, 1, 3);

            // Right-to-left flow places Cancel, added first, at the right edge and OK to its left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            _btnCancel.Text = PlantToolsResources.Cancel;
            _btnOk.Text = PlantToolsResources.OK;
            buttons.Controls.Add(_btnCancel);
            buttons.Controls.Add(_btnOk);
            layout.Controls.Add(buttons, 0, 4);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);
            AcceptButton = _btnOk;
            CancelButton = _btnCancel;

            // Null starting values become empty text.
            _teName.Text = frameSizeName ?? string.Empty;
            _teWidth.Text = frameWidth ?? string.Empty;
            _teHeight.Text = frameHeight ?? string.Empty;
            _ceImperial.Checked = isImperial;
            // The handler is attached after the starting text is set, and UpdateOkButton then runs
            // once for the starting state; a null name leaves OK disabled.
            _teName.TextChanged += (s, e) => UpdateOkButton();
            UpdateOkButton();
        }

        private static void AddRow(TableLayoutPanel layout, int row, string label, Control editor)
        {
            layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            editor.Dock = DockStyle.Fill;
            layout.Controls.Add(editor, 1, row);
        }

        private void UpdateOkButton()
        {
            // A name made only of spaces counts as empty.
            _btnOk.Enabled = !string.IsNullOrWhiteSpace(_teName.Text);
        }

        /// <summary>
        /// Example: "  A4 " comes back as "A4".
        /// </summary>
        public string FrameSizeName => _teName.Text?.Trim();

        public string FrameWidth => _teWidth.Text?.Trim();

        public string FrameHeight => _teHeight.Text?.Trim();

        public bool IsImperial => _ceImperial.Checked;
    }
}
