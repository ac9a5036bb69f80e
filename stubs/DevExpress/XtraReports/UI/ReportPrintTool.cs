// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    /// <summary>Shows the preview of a report; the stand-in prints the report into its pages of text.</summary>
    public class ReportPrintTool : PrintTool
    {
        private readonly XtraReport _report;

        public ReportPrintTool(XtraReport report)
        {
            _report = report;
        }

        public override void ShowPreview() => _report.ShowPreview();

        public override void ShowPreviewDialog() => _report.ShowPreviewDialog();
    }
}
