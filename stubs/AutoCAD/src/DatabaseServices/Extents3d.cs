// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>An axis-aligned box given by its lowest and highest corners.</summary>
    public struct Extents3d
    {
        public Extents3d(Point3d min, Point3d max)
        {
            MinPoint = min;
            MaxPoint = max;
        }

        public Point3d MinPoint { get; private set; }

        public Point3d MaxPoint { get; private set; }

        /// <summary>Transforms the eight corners and takes the box around them.</summary>
        public void TransformBy(Matrix3d matrix)
        {
            Point3d lo = new Point3d(double.MaxValue, double.MaxValue, double.MaxValue);
            Point3d hi = new Point3d(double.MinValue, double.MinValue, double.MinValue);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Point3d((i & 1) == 0 ? MinPoint.X : MaxPoint.X, (i & 2) == 0 ? MinPoint.Y : MaxPoint.Y, (i & 4) == 0 ? MinPoint.Z : MaxPoint.Z).TransformBy(matrix);
                lo = new Point3d(Math.Min(lo.X, corner.X), Math.Min(lo.Y, corner.Y), Math.Min(lo.Z, corner.Z));
                hi = new Point3d(Math.Max(hi.X, corner.X), Math.Max(hi.Y, corner.Y), Math.Max(hi.Z, corner.Z));
            }

            MinPoint = lo;
            MaxPoint = hi;
        }
    }
}
