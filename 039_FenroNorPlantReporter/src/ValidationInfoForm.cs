using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// Lists what makes a query or report configuration invalid: one line per failed field of the
    /// <see cref="ValidationException"/> (its message when it names no field).
    /// </summary>
    public class ValidationInfoForm : XtraForm
    {
        public ValidationInfoForm(ValidationException validationException)
        {
            Text = PlantToolsResources.ApplicationPR_Name;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(480, 240);
            MinimizeBox = false;
            MaximizeBox = false;

            var infos = validationException?.ValidationExceptionInfos;
            Messages = infos != null && infos.Count > 0
                ? infos.Select(info => info.UserErrorMessage).ToArray()
                : new[] { validationException?.Message ?? string.Empty };

            var text = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Dock = DockStyle.Fill,
                Text = string.Join(System.Environment.NewLine, Messages),
            };
            var ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(text);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>The lines shown, one per validation failure.</summary>
        public string[] Messages { get; }
    }
}
