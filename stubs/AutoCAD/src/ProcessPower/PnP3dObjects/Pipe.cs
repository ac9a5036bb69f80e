// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>A straight pipe: a part between two points.</summary>
    public class Pipe : Part
    {
        public Point3d StartPoint { get; set; }

        public Point3d EndPoint { get; set; }
    }
}
