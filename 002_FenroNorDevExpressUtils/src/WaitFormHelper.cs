using System.Windows.Forms;
using DevExpress.XtraSplashScreen;

namespace FenroNor.DevExpressUtils
{
    /// <summary>
    /// Shows and closes the module's wait form (WaitFormDlg) over a window, with a description of
    /// what is being waited for.
    /// </summary>
    public static class WaitFormHelper
    {
        /// <summary>
        /// Shows the wait form over the window of the control (or updates the description of the one
        /// already shown).
        /// </summary>
        public static void ShowWaitForm(Control owner, string description)
        {
            if (SplashScreenManager.Default == null || !SplashScreenManager.Default.IsSplashFormVisible)
            {
                SplashScreenManager.ShowForm(owner?.FindForm(), typeof(WaitFormDlg), true, true, false);
            }

            if (!string.IsNullOrEmpty(description))
            {
                SplashScreenManager.Default?.SetWaitFormDescription(description);
            }
        }

        public static void CloseWaitForm()
        {
            SplashScreenManager.CloseForm(false);
        }
    }
}
