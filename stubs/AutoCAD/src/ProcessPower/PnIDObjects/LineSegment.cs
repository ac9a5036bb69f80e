// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.ProcessPower.PnIDObjects
{
    /// <summary>A P&amp;ID line (SLine): a polyline of vertices with the objects placed on it.</summary>
    public class LineSegment : Curve
    {
        public Point3dCollection Vertices { get; } = new Point3dCollection();

        /// <summary>The line style (a style object of the drawing) the line is drawn with.</summary>
        public ObjectId StyleID { get; set; }

        /// <summary>Redraws the line after its style changed; the stand-in draws nothing.</summary>
        public static void RefreshSline(ObjectId lineId)
        {
        }

        protected override System.Collections.Generic.IList<Point3d> CurvePoints => Vertices;

        /// <summary>The objects on the line (inline objects and the end objects).</summary>
        public LineObjectCollection LineObjects { get; } = new LineObjectCollection();

        /// <summary>The objects on the line; a filter names the class of those wanted (null: all).</summary>
        public LineObjectCollection GetLineObjectCollection(Type filter)
        {
            var result = new LineObjectCollection();
            foreach (LineObject lineObject in LineObjects)
            {
                if (filter == null || filter.IsInstanceOfType(lineObject)) result.Add(lineObject);
            }
            return result;
        }

        /// <summary>Index of the vertex at the point (within tolerance), or -1; with segments, of the segment that holds it.</summary>
        public int GetIndexAtPoint(bool segments, Point3d point, double tolerance)
        {
            for (int i = 0; i < Vertices.Count; i++)
            {
                if (Vertices[i].DistanceTo(point) <= tolerance) return i;
            }
            if (segments)
            {
                for (int i = 1; i < Vertices.Count; i++)
                {
                    double along = Vertices[i - 1].DistanceTo(point) + point.DistanceTo(Vertices[i]);
                    if (Math.Abs(along - Vertices[i - 1].DistanceTo(Vertices[i])) <= tolerance) return i - 1;
                }
            }
            return -1;
        }

        /// <summary>Points where the segments of the two lines cross; false when there are none.</summary>
        public bool GetCurveIntersectionPoints(LineSegment other, out Point3dCollection points)
        {
            points = new Point3dCollection();
            for (int i = 1; i < Vertices.Count; i++)
            {
                for (int j = 1; other != null && j < other.Vertices.Count; j++)
                {
                    if (Intersect(Vertices[i - 1], Vertices[i], other.Vertices[j - 1], other.Vertices[j], out Point3d p)) points.Add(p);
                }
            }
            return points.Count > 0;
        }

        private static bool Intersect(Point3d a, Point3d b, Point3d c, Point3d d, out Point3d p)
        {
            p = Point3d.Origin;
            double den = (b.X - a.X) * (d.Y - c.Y) - (b.Y - a.Y) * (d.X - c.X);
            if (Math.Abs(den) < 1e-12) return false;
            double t = ((c.X - a.X) * (d.Y - c.Y) - (c.Y - a.Y) * (d.X - c.X)) / den;
            double u = ((c.X - a.X) * (b.Y - a.Y) - (c.Y - a.Y) * (b.X - a.X)) / den;
            if (t < 0 || t > 1 || u < 0 || u > 1) return false;
            p = new Point3d(a.X + t * (b.X - a.X), a.Y + t * (b.Y - a.Y), a.Z);
            return true;
        }
    }
}
