/*
 * Describes rows stacked in one item of a row. CreateItem turns ResizeStyle into collapsibility
 * and copies Width, Enabled and Visible onto the host's row panel.
 */
namespace FenroNor.AcPlant.AcadRibbon
{
    /// <summary>Rows stacked inside one item of a row.</summary>
    public class MenuMacroRibbonRowPanel : MenuMacro
    {
        public MenuMacroRibbonRowPanel(string id, string resourceKey, string toolTip, RibbonRowPanelResizeStyle resizeStyle, int width, bool enabled, bool visible)
            : base(id, resourceKey, toolTip, visible)
        {
            ResizeStyle = resizeStyle;
            Width = width;
            Enabled = enabled;
        }

        public RibbonRowPanelResizeStyle ResizeStyle { get; }

        public int Width { get; }

        public bool Enabled { get; }
    }
}
