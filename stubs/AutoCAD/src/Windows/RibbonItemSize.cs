// Stand-in for the CAD host's ribbon API (Autodesk.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.Windows
{
    public enum RibbonItemSize
    {
        Standard,
        Large
    }
}
