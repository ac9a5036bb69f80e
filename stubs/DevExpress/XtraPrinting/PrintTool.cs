// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.XtraPrinting
{
    /// <summary>The base of the tools that preview and print a document.</summary>
    public abstract class PrintTool
    {
        public abstract void ShowPreview();

        public abstract void ShowPreviewDialog();
    }
}
