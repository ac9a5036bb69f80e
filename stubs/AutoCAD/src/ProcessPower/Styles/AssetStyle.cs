// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Styles): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.Styles
{
    /// <summary>Style of an asset symbol (equipment, valve, instrument).</summary>
    public class AssetStyle : Style
    {
        public JoinType JoinType { get; set; }
        public string ScaleMode { get; set; }
        public bool RotateOnInsert { get; set; }
        public bool ScaleOnInsert { get; set; }
        public bool MirrorOnInsert { get; set; }
        public double ScaleFactor { get; set; } = 1.0;
        public bool AutoNozzle { get; set; }
        public ObjectId AutoNozzleStyleId { get; set; }
    }
}
