/*
 * Modal dialog that edits one text value. The caller's display name becomes the field label and
 * the current value seeds the text box; after the dialog closes, the caller reads NewValue. Ok and
 * Enter close it with DialogResult.OK, while Cancel and Escape close it with DialogResult.Cancel.
 * Text longer than 255 characters shows an error and disables Ok, which also blocks Enter. A
 * subscription to the language-changed event reruns Localize while the form is alive.
 */
using System;
using FenroNor.PlantToolLogger;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;
using FenroNor.ElriTor;
using FenroNor.AcPlant;
using DevExpress.LookAndFeel;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantDataManager.Reports
{
    public partial class ReportDataEditor : XtraFormWithHelpButton
    {
        private static log4net.ILog Log {
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        public ReportDataEditor(PlantObjectId objId, string propertyName, string propertyDisplayName, 
                                string value)
        {
            // Connect the language changed event handler.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();
            // Localize runs after InitializeComponent so the designer's default texts are
            // replaced. The label is then overwritten below with the caller's display name.
            Localize();

            // Set the skin.
            if (!string.IsNullOrEmpty(PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin))
            {
                UserLookAndFeel.Default.SetSkinStyle(PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin);
            }

            // Set the controls.
            _propertyNameLbl.Text = propertyDisplayName;
            _valueTextBox.Text = value;
            _valueTextBox.Focus();
        }

        /// <summary>
        /// New value entered by the user.
        /// </summary>
        public object NewValue
        {
            // Reads the text box at call time, whether Ok or Cancel closed the dialog.
            get { return _valueTextBox.Text; }
        }

        /// <summary>
        /// Utility to set all user facing strings in the UI.
        /// </summary>
        private void Localize()
        {
            Text = PlantToolsResources.ReportDataEditor_Title;
            _propertyNameLbl.Text = PlantToolsResources.ReportDataEditor_Value;
            _okBtn.Text = PlantToolsResources.OK;
            _cancelBtn.Text = PlantToolsResources.Cancel;
        }

        /// <summary>
        /// Handler for LanguageChanged event.
        /// Occurs when the application sets language resources to a new culture. 
        /// Event arises in context of UI thread, so no need for invocation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            // Setting DialogResult makes ShowDialog return OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OnTextBox_EditValueChanged(object sender, EventArgs e)
        {
            var text = _valueTextBox.Text;
            if (text != null)
            {
                // Example: pasting 256 characters sets the error and disables Ok. Deleting one
                // character to reach 255 clears the error with an empty message and enables Ok
                // again.
                if (text.Length > 255)
                {
                    dxErrorProvider.SetError(_valueTextBox, PlantToolsResources.DataValidation_ValueExceedsLimit);
                    _okBtn.Enabled = false;
                }
                else
                {
                    dxErrorProvider.SetError(_valueTextBox, "");
                    _okBtn.Enabled = true;
                }
            }
        }

        private void OnForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form see Enter and Escape before the text box does. Enter while
            // Ok is disabled is left unhandled and does nothing here.
            if (e.KeyCode == Keys.Enter)
            {
                if (_okBtn.Enabled)
                {
                    OnOkBtn_Click(this, EventArgs.Empty);
                    e.Handled = true;
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                OnCancelBtn_Click(this, EventArgs.Empty);
                e.Handled = true;
            }
        }
    }
}
