namespace FenroNor.AcPlant.AcadRibbon
{
    /// <summary>How a ribbon button is shown: its size, and whether its text is shown.</summary>
    public enum RibbonButtonStyle
    {
        /// <summary>The host's usual button: small, with text.</summary>
        Default,
        SmallWithText,
        SmallWithoutText,
        LargeWithText
    }
}
