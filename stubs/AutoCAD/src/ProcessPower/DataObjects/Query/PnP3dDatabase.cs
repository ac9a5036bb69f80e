// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The Plant database with the names of its standard tables and columns.</summary>
    public class PnP3dDatabase : PnPDatabase
    {
        public const string PnPDrawings = "PnPDrawings";
        public const string PnPDrawingGuid = "PnPDrawingGuid";
        public const string PnPDataLinks = "PnPDataLinks";
        public const string PipeLines = "PipeLines";
        public const string PipeLineGroup = "PipeLineGroup";
        public const string SignalLineGroup = "SignalLineGroup";
        public const string Nozzles = "Nozzles";
        public const string Equipment = "Equipment";
    }
}
