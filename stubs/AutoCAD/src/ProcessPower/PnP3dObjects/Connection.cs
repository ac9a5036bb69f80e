// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>Two connected ports (of two parts).</summary>
    public class Connection
    {
        public Connection(Pair pair1, Pair pair2)
        {
            Pair1 = pair1;
            Pair2 = pair2;
        }

        public Pair Pair1 { get; }

        public Pair Pair2 { get; }

        public ObjectId ObjectId1 => Pair1.ObjectId;

        public ObjectId ObjectId2 => Pair2.ObjectId;

        public Port Port1 => Pair1.Port;

        public Port Port2 => Pair2.Port;
    }
}
