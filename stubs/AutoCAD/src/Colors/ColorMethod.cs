// Stand-in for the CAD host's API (Autodesk.AutoCAD.Colors): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod
    {
        ByLayer = 0,
        ByBlock = 1,
        ByColor = 2,
        ByAci = 3,
        None = 4,
    }
}
