// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Styles): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.Styles
{
    /// <summary>The kinds of style a class may name.</summary>
    public enum StyleType
    {
        Symbol,
        Annotation,
        P3DAnnotation,
        StyledSymbol,
        Asset,
        AssetStyle,
        /// <summary>Any style that draws an object (symbol, asset or line style), not annotations.</summary>
        GraphicalStyle
    }
}
