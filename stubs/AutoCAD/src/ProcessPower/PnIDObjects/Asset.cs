// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.ProcessPower.PnIDObjects
{
    /// <summary>A P&amp;ID symbol placed in a drawing (equipment, instrument, valve …), scaled like a block.</summary>
    public class Asset : InlineEntity
    {
        public Scale3d ScaleFactors { get; set; } = new Scale3d(1, 1, 1);

        public AssetType Type { get; set; }

        /// <summary>Name of the class of the symbol.</summary>
        public string ClassName { get; set; }

        /// <summary>The symbol style (an AssetStyle).</summary>
        public ObjectId StyleId { get; set; }

        public Matrix3d BlockTransform { get; set; } = Matrix3d.Identity;

        /// <summary>Points (in the drawing) where lines attach to the symbol.</summary>
        public Point3dCollection AttachmentPoints { get; } = new Point3dCollection();

        /// <summary>The line segments attached to the symbol.</summary>
        public ObjectIdCollection LineSegmentIds { get; } = new ObjectIdCollection();

        /// <summary>The asset that owns this one (a nozzle's equipment), or ObjectId.Null.</summary>
        public ObjectId OwnerAssetId { get; set; }

        /// <summary>The assets that this one owns (an equipment's nozzles).</summary>
        public ObjectIdCollection OwnedAssets { get; } = new ObjectIdCollection();

        /// <summary>End rotation of each attachment point, in its order.</summary>
        public List<double> EndRotations { get; } = new List<double>();

        /// <summary>Hands out the end points (the attachment points) and the rotation at each.</summary>
        public void getEndCodePointsAndRotations(Point3dCollection points, DoubleCollection rotations)
        {
            for (int i = 0; i < AttachmentPoints.Count; i++)
            {
                points.Add(AttachmentPoints[i]);
                rotations.Add(i < EndRotations.Count ? EndRotations[i] : 0.0);
            }
        }

        /// <summary>Moves (rotates, scales) the symbol by the matrix.</summary>
        public void TransformBy(Matrix3d transform)
        {
            Position = Position.TransformBy(transform);
            BlockTransform = transform * BlockTransform;
        }
    }
}
