/*
 * Describes one panel of a ribbon tab; RibbonInit builds a host panel from it and uses its Title
 * when the resources have no name.
 */
namespace FenroNor.AcPlant.AcadRibbon
{
    /// <summary>A panel of a ribbon tab.</summary>
    public class MenuMacroRibbonPanel : MenuMacro
    {
        public MenuMacroRibbonPanel(string id, string title, string resourceKey, string toolTip, bool visible)
            : base(id, resourceKey, toolTip, visible)
        {
            Title = title;
        }

        public string Title { get; }
    }
}
