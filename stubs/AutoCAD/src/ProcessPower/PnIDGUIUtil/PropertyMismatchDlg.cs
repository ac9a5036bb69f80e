// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDGUIUtil): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
#if NETFRAMEWORK
using System.Windows.Forms;

namespace Autodesk.ProcessPower.PnIDGUIUtil
{
    /// <summary>
    /// The host's dialog that lists the properties of a drawing's objects that differ from the
    /// project's when the drawing is opened. The stand-in keeps no such properties in drawings and
    /// never shows it on its own; it is the window that plug-ins look for among the open forms.
    /// </summary>
    public class PropertyMismatchDlg : Form
    {
    }
}
#endif
