// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>A port of a part, named by the part's object id and the port.</summary>
    public class Pair
    {
        public ObjectId ObjectId { get; set; }

        public Port Port { get; set; }

        public bool IsSame(Pair other) => other != null && other.ObjectId == ObjectId && other.Port?.Name == Port?.Name;
    }
}
