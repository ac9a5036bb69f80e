// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>A window of the host (its main window, a document window). The stand-in has no windows of its own: the handle is zero.</summary>
    public class Window
#if NETFRAMEWORK
        : System.Windows.Forms.IWin32Window
#endif
    {
        public IntPtr Handle => IntPtr.Zero;

        public string Text { get; set; }
    }
}
