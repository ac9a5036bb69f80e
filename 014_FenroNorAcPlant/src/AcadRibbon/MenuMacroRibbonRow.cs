namespace FenroNor.AcPlant.AcadRibbon
{
    /// <summary>A row of a panel (or of a row panel): its items side by side.</summary>
    public class MenuMacroRibbonRow : MenuMacro
    {
        public MenuMacroRibbonRow(string id, string resourceKey, string toolTip, bool visible)
            : base(id, resourceKey, toolTip, visible)
        {
        }
    }
}
