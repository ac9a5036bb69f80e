// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Styles): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.ProcessPower.Styles
{
    /// <summary>Style of an annotation (a tag label) placed with an object.</summary>
    public class AnnotationStyle : Style
    {
        public int AnnotationAutoInsertOptions { get; set; }
        public bool Linked { get; set; }
        public Vector3d PositionalOffset { get; set; }
        public double ScaleFactor { get; set; } = 1.0;
        public string ScaleMode { get; set; }
        public bool ScaleOnInsert { get; set; }
        public bool UseTargetProps { get; set; }
    }
}
