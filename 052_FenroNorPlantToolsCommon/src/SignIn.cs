/*
 * Builds a small modal sign-in dialog in code and shows it. The entered user and password reach
 * the caller through the ref parameters only when the dialog is confirmed.
 */
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>Asks for the user and password of a project's server database.</summary>
    public class SignIn
    {
        /// <summary>
        /// Shows the sign-in dialog for <paramref name="projectName"/>, filled with the given user
        /// and password. True with the entered values when confirmed, false (values unchanged) when
        /// cancelled.
        /// </summary>
        public bool Do(string projectName, ref string user, ref string password)
        {
            using (var form = new Form())
            {
                form.Text = projectName;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ClientSize = new Size(320, 110);

                var userLabel = new Label { Text = PlantToolsResources.User, Location = new Point(10, 14), AutoSize = true };
                // A null user or password shows as an empty box. After confirming, the caller then
                // gets an empty string, not null.
                var userBox = new TextBox { Text = user ?? string.Empty, Location = new Point(110, 10), Width = 200 };
                var passwordLabel = new Label { Text = PlantToolsResources.Password, Location = new Point(10, 44), AutoSize = true };
                var passwordBox = new TextBox { Text = password ?? string.Empty, Location = new Point(110, 40), Width = 200, UseSystemPasswordChar = true };
                // Setting DialogResult on each button makes a click close the modal form with that
                // result, so no click handlers are needed.
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(154, 75) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 75) };
                form.Controls.AddRange(new Control[] { userLabel, userBox, passwordLabel, passwordBox, ok, cancel });
                // Enter confirms and Esc cancels.
                form.AcceptButton = ok;
                form.CancelButton = cancel;

                // Closing the window from its title bar also yields Cancel, so it returns false as
                // well.
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                // Read before the using block disposes the form and its text boxes.
                user = userBox.Text;
                password = passwordBox.Text;
                return true;
            }
        }
    }
}
