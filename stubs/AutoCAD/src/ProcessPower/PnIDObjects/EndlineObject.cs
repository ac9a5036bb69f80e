// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PnIDObjects
{
    /// <summary>An object at the end of a line segment: an asset, or the end of another segment.</summary>
    public class EndlineObject : LineObject
    {
        public bool IsAsset => this is Asset;

        /// <summary>Set for the end of another line segment (a branch that ends on a line).</summary>
        public bool IsLineSegment { get; set; }
    }
}
