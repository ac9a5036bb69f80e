// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System.Windows.Forms;

namespace DevExpress.XtraGrid
{
    /// <summary>The find panel of a grid (its search box); the stand-in grid shows none.</summary>
    public class FindControl : UserControl
    {
    }
}
