// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>What happened to a project drawing, as reported by <see cref="DataLinksManager.DrawingEventOccurred"/>.</summary>
    public enum DrawingEventType
    {
        Open,
        Save,
        Close,
        DrawingCheckIn,
        DrawingClose,
        /// <summary>A close of the drawing was cancelled.</summary>
        ClosingAborted
    }
}
