/*
 * Builds a fixed modal sign-in dialog in code, with a user field and a masked password field. Both
 * fields start with the values passed in, with null shown as empty, and User and Password read
 * them back after the dialog closes.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.MigrationTool
{
    /// <summary>
    /// Asks for the SQL Server user and password of a project whose database link does not use
    /// integrated security. The fields start with the values given, so a repeated sign-in keeps
    /// the earlier input.
    /// </summary>
    public class SignInForm : XtraForm
    {
        private readonly TextEdit _userTextEdit;
        private readonly TextEdit _passwordTextEdit;

        public SignInForm(string projectName, string user, string password)
        {
            Text = projectName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 110);

            var userLabel = new LabelControl { Name = "_userLabel", Text = PlantToolsResources.User, Location = new Point(10, 14) };
            _userTextEdit = new TextEdit { Name = "_userTextEdit", Text = user ?? string.Empty, Location = new Point(110, 10), Width = 200 };
            var passwordLabel = new LabelControl { Name = "_passwordLabel", Text = PlantToolsResources.Password, Location = new Point(10, 44) };
            _passwordTextEdit = new TextEdit { Name = "_passwordTextEdit", Text = password ?? string.Empty, Location = new Point(110, 40), Width = 200 };
            _passwordTextEdit.Properties.UseSystemPasswordChar = true;
            // OK and Cancel close the dialog through their DialogResult, and AcceptButton and
            // CancelButton let Enter and Esc press them.
            var okButton = new SimpleButton { Name = "_okButton", Text = PlantToolsResources.OK, DialogResult = DialogResult.OK, Location = new Point(154, 75) };
            var cancelButton = new SimpleButton { Name = "_cancelButton", Text = PlantToolsResources.CancelBtn, DialogResult = DialogResult.Cancel, Location = new Point(235, 75) };
            Controls.AddRange(new Control[] { userLabel, _userTextEdit, passwordLabel, _passwordTextEdit, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Read from the field at call time, so it holds the typed text after Cancel too; only the
        /// dialog result tells whether the entry was confirmed.
        /// </summary>
        public string User => _userTextEdit.Text;

        /// <summary>
        /// Like User, the typed text in plain form, whatever button closed the dialog.
        /// </summary>
        public string Password => _passwordTextEdit.Text;
    }
}
