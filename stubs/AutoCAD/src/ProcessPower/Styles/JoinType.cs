// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Styles): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.Styles
{
    /// <summary>How an asset symbol joins the line it is placed on.</summary>
    public enum JoinType
    {
        /// <summary>Placed in the line; the line runs on through it.</summary>
        Inline,
        /// <summary>Breaks the line into two lines.</summary>
        HardBreak,
        /// <summary>Breaks the line into two segments of one line.</summary>
        SegmentBreaker
    }
}
