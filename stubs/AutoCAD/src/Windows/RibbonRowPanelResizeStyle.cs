// Stand-in for the CAD host's API (Autodesk.Windows, the ribbon): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.Windows
{
    /// <summary>How a row panel of the ribbon behaves when space runs short.</summary>
    public enum RibbonRowPanelResizeStyle
    {
        NoResize = 0,
        AllowCollapse,
    }
}
