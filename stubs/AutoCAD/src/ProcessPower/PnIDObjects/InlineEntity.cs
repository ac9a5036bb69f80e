// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.ProcessPower.PnIDObjects
{
    /// <summary>An object that a line runs through (an inline asset, a segment break): where the line enters and leaves it.</summary>
    public class InlineEntity : EndlineObject
    {
        public Point3d StartPoint { get; set; }

        public Point3d EndPoint { get; set; }
    }
}
