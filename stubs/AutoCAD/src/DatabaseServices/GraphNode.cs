// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A node of a graph, with its outgoing edges.</summary>
    public class GraphNode
    {
        internal List<GraphNode> Outgoing { get; } = new List<GraphNode>();

        public int NumOut => Outgoing.Count;

        public GraphNode Out(int index) => Outgoing[index];
    }
}
