using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The base of the modules' dialogs: a skinned form with a help button in its caption. The
    /// help button and F1 raise <see cref="Form.HelpButtonClicked"/> and
    /// <see cref="Control.HelpRequested"/>, which the dialogs answer with their help page.
    /// </summary>
    public class XtraFormWithHelpButton : XtraForm
    {
        #region Constructors

        public XtraFormWithHelpButton()
        {
            HelpButton = true;
            MinimizeBox = false;
            MaximizeBox = false;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// F1 opens the help also where the system does not send help requests: the help button
        /// handlers run first and may cancel, then the help request is raised.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                var cancel = new CancelEventArgs();
                OnHelpButtonClicked(cancel);
                if (!cancel.Cancel)
                {
                    OnHelpRequested(new HelpEventArgs(MousePosition));
                }
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
    }
}
