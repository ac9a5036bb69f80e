/*
 * A modal editor for SQL text: the caller sets SqlText, shows the form and reads SqlText back when
 * the result is OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.PlantProjectConfig.Configs.PLSettings
{
    /// <summary>Edits an SQL script: its text in a box, kept with OK, dropped with Cancel.</summary>
    public class EditSqlForm : DevExpress.XtraEditors.XtraForm
    {
        private readonly TextBox _sqlTextBox;

        public EditSqlForm()
        {
            Text = "SQL";
            Size = new Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;

            // Because the box accepts Return and Tab, Enter starts a new line instead of pressing
            // OK.
            _sqlTextBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, AcceptsReturn = true, AcceptsTab = true, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f) };
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 80 };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Width = 80 };
            // Right-to-left flow puts Cancel, added first, at the right edge and OK to its left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);

            // Docking lays out the controls added last first, so the bottom panel takes its strip
            // and the box fills the rest.
            Controls.Add(_sqlTextBox);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>The script's text.</summary>
        public string SqlText
        {
            get => _sqlTextBox.Text;
            set => _sqlTextBox.Text = value;
        }
    }
}
