// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Windows
{
    /// <summary>Icon of a notification bubble.</summary>
    public enum IconType
    {
        None = 0,
        Information = 1,
        Warning = 2,
        Critical = 3,
    }
}
