// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A single line of text.</summary>
    public class DBText : Entity
    {
        public Point3d Position { get; set; }

        public Point3d AlignmentPoint { get; set; }

        public double Height { get; set; } = 2.5;

        public string TextString { get; set; } = string.Empty;

        /// <summary>The box from the position, as wide as the text at about 0.7 of its height a character.</summary>
        public override Extents3d GeometricExtents =>
            new Extents3d(Position, new Point3d(Position.X + (TextString?.Length ?? 0) * Height * 0.7, Position.Y + Height, Position.Z));
    }
}
