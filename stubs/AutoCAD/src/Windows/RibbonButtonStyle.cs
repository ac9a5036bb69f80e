// Stand-in for the CAD host's API (Autodesk.Windows, the ribbon): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.Windows
{
    /// <summary>Size of a ribbon button and whether it shows its text.</summary>
    public enum RibbonButtonStyle
    {
        Default = 0,
        LargeWithText,
        SmallWithText,
        SmallWithoutText,
    }
}
