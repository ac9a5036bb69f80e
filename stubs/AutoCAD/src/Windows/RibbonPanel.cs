// Stand-in for the CAD host's ribbon API (Autodesk.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.Windows
{
    /// <summary>A panel of a ribbon tab; its items are those of its source.</summary>
    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }

        public bool IsEnabled { get; set; } = true;

        public bool IsVisible { get; set; } = true;
    }
}
