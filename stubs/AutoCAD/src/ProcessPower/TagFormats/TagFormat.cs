// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.TagFormats): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.TagFormats
{
    /// <summary>A tag format held in the symbol and style drawing: how a class's tags are built.</summary>
    public class TagFormat : DBObject
    {
        public string Name { get; set; }
        public string ClassName { get; set; }
        public string Description { get; set; }
        public string FormatString { get; set; }
        public int FlagValue { get; set; }
    }
}
