/*
 * Placeholder wizard: the constructor ignores its report, and Run returns Cancel without showing
 * anything, so callers never receive OK.
 */
using System.Windows.Forms;

using DevExpress.XtraReports.UI;
using log4net;

namespace FenroNor.PlantReporter
{
    internal class CustomWizard
    {
	    private static ILog Log
	    {
		    get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
	    }

		public CustomWizard(XtraReport report) {
		}

		public DialogResult Run() {
			DialogResult dialogResult = DialogResult.Cancel;

			return dialogResult;
		}
	}
}
