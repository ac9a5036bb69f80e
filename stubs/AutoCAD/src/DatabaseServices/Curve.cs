// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A path of straight segments through its vertices (the stand-in draws every curve straight).</summary>
    public abstract class Curve : Entity
    {
        protected abstract IList<Point3d> Vertices { get; }

        public Point3d StartPoint => Vertices.Count > 0 ? Vertices[0] : Point3d.Origin;

        public Point3d EndPoint => Vertices.Count > 0 ? Vertices[Vertices.Count - 1] : Point3d.Origin;

        /// <summary>The point of the curve nearest to the given one.</summary>
        public Point3d GetClosestPointTo(Point3d point, bool extend)
        {
            Point3d best = StartPoint;
            double bestDistance = double.MaxValue;
            for (int i = 1; i < Vertices.Count; i++)
            {
                Point3d candidate = ClosestOnSegment(Vertices[i - 1], Vertices[i], point);
                double distance = candidate.DistanceTo(point);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = candidate;
                }
            }

            return best;
        }

        /// <summary>Length along the curve from its start to the point (which must lie on it).</summary>
        public double GetDistAtPoint(Point3d point)
        {
            double length = 0;
            for (int i = 1; i < Vertices.Count; i++)
            {
                Point3d a = Vertices[i - 1], b = Vertices[i];
                if (Math.Abs(a.DistanceTo(point) + point.DistanceTo(b) - a.DistanceTo(b)) <= Tolerance.Global.EqualPoint)
                {
                    return length + a.DistanceTo(point);
                }

                length += a.DistanceTo(b);
            }

            throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Point is not on the curve");
        }

        public override Extents3d GeometricExtents
        {
            get
            {
                var extents = new Extents3d(StartPoint, StartPoint);
                foreach (Point3d p in Vertices)
                {
                    extents = new Extents3d(
                        new Point3d(Math.Min(extents.MinPoint.X, p.X), Math.Min(extents.MinPoint.Y, p.Y), Math.Min(extents.MinPoint.Z, p.Z)),
                        new Point3d(Math.Max(extents.MaxPoint.X, p.X), Math.Max(extents.MaxPoint.Y, p.Y), Math.Max(extents.MaxPoint.Z, p.Z)));
                }

                return extents;
            }
        }

        private static Point3d ClosestOnSegment(Point3d a, Point3d b, Point3d p)
        {
            Vector3d ab = b - a;
            double lengthSquared = ab.X * ab.X + ab.Y * ab.Y + ab.Z * ab.Z;
            if (lengthSquared == 0)
            {
                return a;
            }

            Vector3d ap = p - a;
            double t = Math.Max(0, Math.Min(1, (ap.X * ab.X + ap.Y * ab.Y + ap.Z * ab.Z) / lengthSquared));
            return a + t * ab;
        }
    }
}
