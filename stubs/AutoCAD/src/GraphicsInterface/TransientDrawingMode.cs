// Stand-in for the CAD host's API (Autodesk.AutoCAD.GraphicsInterface): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.GraphicsInterface
{
    public enum TransientDrawingMode
    {
        Main = 0,
        DirectTopmost = 1,
    }
}
