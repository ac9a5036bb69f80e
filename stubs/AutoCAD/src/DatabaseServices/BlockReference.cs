// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>An insert of a block definition at a position, scaled, with its attributes.</summary>
    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
        }

        public Point3d Position { get; set; }

        public ObjectId BlockTableRecord { get; set; }

        /// <summary>Name of the inserted block.</summary>
        public string Name => (BlockTableRecord.Database?.Lookup(BlockTableRecord) as SymbolTableRecord)?.Name;

        public Scale3d ScaleFactors { get; set; } = new Scale3d(1, 1, 1);

        public double Rotation { get; set; }

        public AttributeCollection AttributeCollection { get; } = new AttributeCollection();

        public override Extents3d GeometricExtents => new Extents3d(Position, Position);
    }
}
