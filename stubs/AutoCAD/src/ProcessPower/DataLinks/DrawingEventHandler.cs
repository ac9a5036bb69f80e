// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>Handler of <see cref="DataLinksManager.DrawingEventOccurred"/>.</summary>
    public delegate void DrawingEventHandler(object sender, DrawingEventArgs e);
}
