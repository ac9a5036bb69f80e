// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Styles): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.Styles
{
    /// <summary>Style of a line (pipe line, signal line).</summary>
    public class LineStyle : Style
    {
        public int GapPriority { get; set; }
        public bool ShowFlowDirection { get; set; }
        public ObjectId FlowArrowStyleId { get; set; }
        public string FlagType { get; set; }
        public string SlineType { get; set; }
        public ObjectId MlineStyleId { get; set; }
    }
}
