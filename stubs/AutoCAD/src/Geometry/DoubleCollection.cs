// Stand-in for the CAD host's API (Autodesk.AutoCAD.Geometry): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Geometry
{
    public class DoubleCollection : List<double>
    {
    }
}
