// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>The drawings a drawing references, as a graph from the host drawing.</summary>
    public class XrefGraph
    {
        internal XrefGraph(XrefGraphNode root)
        {
            RootNode = root;
        }

        public XrefGraphNode RootNode { get; }
    }
}
