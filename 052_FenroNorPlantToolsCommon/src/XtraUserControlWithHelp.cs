using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The base of the modules' palettes and panels: a skinned user control that raises
    /// <see cref="Control.HelpRequested"/> on F1, which the control answers with its help page.
    /// </summary>
    public class XtraUserControlWithHelp : XtraUserControl
    {
        #region Protected methods

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                OnHelpRequested(new HelpEventArgs(MousePosition));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
    }
}
