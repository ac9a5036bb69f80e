namespace FenroNor.AcPlant.AcadRibbon
{
    /// <summary>Whether the host may collapse a row panel when the ribbon gets narrow.</summary>
    public enum RibbonRowPanelResizeStyle
    {
        NoResize,
        AllowCollapse
    }
}
