// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>Group codes of typed values.</summary>
    public enum DxfCode
    {
        Start = 0,
        Text = 1,
        LayerName = 8,
        ExtendedDataRegAppName = 1001,
    }
}
