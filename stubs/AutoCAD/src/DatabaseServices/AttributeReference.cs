// Stand-in for the CAD host's  API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>An attribute of a block reference: its tag and text.</summary>
    public class AttributeReference : DBText
    {
        public string Tag { get; set; }

        /// <summary>The extents of the attribute, or null when it has none.</summary>
        public Extents3d? Bounds => GeometricExtents;
    }
}
