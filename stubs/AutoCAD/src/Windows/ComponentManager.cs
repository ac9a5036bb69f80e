// Stand-in for the CAD host's ribbon API (Autodesk.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.Windows
{
    /// <summary>The host's user interface components: its ribbon, there from the start.</summary>
    public static class ComponentManager
    {
        public static RibbonControl Ribbon { get; } = new RibbonControl();
    }
}
