// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Windows
{
    /// <summary>An icon in the host's status bar tray, which can show notification bubbles.</summary>
    public class TrayItem
    {
        public string ToolTipText { get; set; }

#if NETFRAMEWORK
        public System.Drawing.Icon Icon { get; set; }
#endif

        /// <summary>Shows the bubble: its title and text go to the host's console, and it closes when the host is next idle.</summary>
        public void ShowBubbleWindow(TrayItemBubbleWindow bubble) => bubble.Show();
    }
}
