// Stand-in for the CAD host's ribbon API (Autodesk.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.Windows
{
    /// <summary>A ribbon button that stays pressed (checked) until clicked again.</summary>
    public class RibbonToggleButton : RibbonButton
    {
        public bool IsChecked { get; set; }
    }
}
