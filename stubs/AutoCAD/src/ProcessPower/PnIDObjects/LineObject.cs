// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.ProcessPower.PnIDObjects
{
    /// <summary>A P&amp;ID object that sits on or at the end of a line: its insertion point.</summary>
    public class LineObject : Entity
    {
        public Point3d Position { get; set; }
    }
}
