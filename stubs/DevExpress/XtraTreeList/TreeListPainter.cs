// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.XtraTreeList
{
    /// <summary>The tree's painter: its default cell drawing.</summary>
    public class TreeListPainter
    {
        public TreeListPaintHelper DefaultPaintHelper { get; } = new TreeListPaintHelper();
    }
}
