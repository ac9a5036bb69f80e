// Host program of the CAD host stand-in: does the CAD host's part for a plug-in (load, Initialize, run commands, Terminate) and no more.
using System.Linq;
using System.Threading;

namespace AcadHost
{
    /// <summary>
    /// Keeps a message loop going while a command's modeless window is open (WinForms on the .NET
    /// Framework host only). Only top-level windows count: a form made a page of another window
    /// (TopLevel false) shows only inside it, also when its Show failed and it was left behind.
    /// </summary>
    public static class ModelessWindows
    {
        public static void Wait()
        {
#if NETFRAMEWORK
            while (System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Any(f => f.TopLevel && f.Visible))
            {
                System.Windows.Forms.Application.DoEvents();
                Autodesk.AutoCAD.ApplicationServices.Core.Application.RaiseIdle();
                Thread.Sleep(20);
            }
#endif
        }
    }
}
