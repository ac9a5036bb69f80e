// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Windows
{
    public class TrayItemCollection : List<TrayItem>
    {
    }
}
