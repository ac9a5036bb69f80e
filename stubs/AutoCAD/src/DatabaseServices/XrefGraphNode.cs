// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A drawing of an xref graph: the host drawing or an attached one.</summary>
    public class XrefGraphNode : GraphNode
    {
        internal XrefGraphNode(Database database, ObjectId blockTableRecordId, XrefStatus status)
        {
            Database = database;
            BlockTableRecordId = blockTableRecordId;
            XrefStatus = status;
        }

        public Database Database { get; }

        public ObjectId BlockTableRecordId { get; }

        public XrefStatus XrefStatus { get; }
    }
}
