// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System.ComponentModel;

namespace DevExpress.XtraReports.UI
{
    /// <summary>Handles the BeforePrint event of a report control; setting Cancel skips the control.</summary>
    public delegate void BeforePrintEventHandler(object sender, CancelEventArgs e);
}
