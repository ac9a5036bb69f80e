namespace FenroNor.AcPlant.AcadRibbon
{
    /// <summary>A ribbon tab; plug-ins that name the same tab id share it.</summary>
    public class MenuMacroRibbonTab : MenuMacro
    {
        public MenuMacroRibbonTab(string id, string title, string resourceKey, string keyTip, bool visible)
            : base(id, resourceKey, null, visible)
        {
            Title = title;
            KeyTip = keyTip;
        }

        public string Title { get; }

        public string KeyTip { get; }
    }
}
