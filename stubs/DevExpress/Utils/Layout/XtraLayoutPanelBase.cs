// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System.Windows.Forms;

namespace DevExpress.Utils.Layout
{
    /// <summary>The base of the layout panels that arrange their child controls (see <see cref="StackPanel"/>).</summary>
    public abstract class XtraLayoutPanelBase : FlowLayoutPanel
    {
    }
}
