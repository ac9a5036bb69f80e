// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A path of straight segments through its vertices (the stand-in draws every curve straight).</summary>
    public abstract class Curve : Entity
    {
        protected abstract IList<Point3d> CurvePoints { get; }

        public Point3d StartPoint => CurvePoints.Count > 0 ? CurvePoints[0] : Point3d.Origin;

        public Point3d EndPoint => CurvePoints.Count > 0 ? CurvePoints[CurvePoints.Count - 1] : Point3d.Origin;

        /// <summary>The point of the curve nearest to the given one.</summary>
        public Point3d GetClosestPointTo(Point3d point, bool extend)
        {
            Point3d best = StartPoint;
            double bestDistance = double.MaxValue;
            for (int i = 1; i < CurvePoints.Count; i++)
            {
                Point3d candidate = ClosestOnSegment(CurvePoints[i - 1], CurvePoints[i], point);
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
            for (int i = 1; i < CurvePoints.Count; i++)
            {
                Point3d a = CurvePoints[i - 1], b = CurvePoints[i];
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
                foreach (Point3d p in CurvePoints)
                {
                    extents = new Extents3d(
                        new Point3d(Math.Min(extents.MinPoint.X, p.X), Math.Min(extents.MinPoint.Y, p.Y), Math.Min(extents.MinPoint.Z, p.Z)),
                        new Point3d(Math.Max(extents.MaxPoint.X, p.X), Math.Max(extents.MaxPoint.Y, p.Y), Math.Max(extents.MaxPoint.Z, p.Z)));
                }

                return extents;
            }
        }

        /// <summary>
        /// Adds to <paramref name="points"/> the points where the segments of this curve cross those
        /// of the other (in the XY plane, at this curve's height); no curve is extended.
        /// </summary>
        public void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
        {
            if (!(entityPointer is Curve other))
            {
                return;
            }

            for (int i = 1; i < CurvePoints.Count; i++)
            {
                for (int j = 1; j < other.CurvePoints.Count; j++)
                {
                    Point3d a = CurvePoints[i - 1], b = CurvePoints[i], c = other.CurvePoints[j - 1], d = other.CurvePoints[j];
                    double denominator = (b.X - a.X) * (d.Y - c.Y) - (b.Y - a.Y) * (d.X - c.X);
                    if (Math.Abs(denominator) < 1e-12)
                    {
                        continue;
                    }

                    double t = ((c.X - a.X) * (d.Y - c.Y) - (c.Y - a.Y) * (d.X - c.X)) / denominator;
                    double u = ((c.X - a.X) * (b.Y - a.Y) - (c.Y - a.Y) * (b.X - a.X)) / denominator;
                    if (t >= 0 && t <= 1 && u >= 0 && u <= 1)
                    {
                        points.Add(new Point3d(a.X + t * (b.X - a.X), a.Y + t * (b.Y - a.Y), a.Z + t * (b.Z - a.Z)));
                    }
                }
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
