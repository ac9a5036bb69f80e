// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Windows
{
    /// <summary>What happened to a palette set.</summary>
    public enum StateEventIndex
    {
        Show = 0,
        Hide = 1,
    }
}
