// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Windows
{
    /// <summary>The host's status bar (the stand-in draws none: it keeps the tray items).</summary>
    public class StatusBar
    {
        public TrayItemCollection TrayItems { get; } = new TrayItemCollection();

        public void Update()
        {
        }
    }
}
