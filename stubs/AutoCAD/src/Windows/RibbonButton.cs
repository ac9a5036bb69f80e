// Stand-in for the CAD host's ribbon API (Autodesk.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.Windows
{
    /// <summary>A ribbon button; the host sends its command parameter (a command macro) to the command line when it is clicked.</summary>
    public class RibbonButton : RibbonItem
    {
        public object CommandParameter { get; set; }
    }
}
