// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A polyline in the XY plane; bulges and widths are kept but its segments are straight.</summary>
    public class Polyline : Curve
    {
        private readonly List<Point2d> _points = new List<Point2d>();

        public bool Closed { get; set; }

        public int NumberOfVertices => _points.Count;

        protected override IList<Point3d> CurvePoints
        {
            get
            {
                var points = _points.Select(p => new Point3d(p.X, p.Y, 0)).ToList();
                if (Closed && points.Count > 1)
                {
                    points.Add(points[0]);
                }

                return points;
            }
        }

        public void AddVertexAt(int index, Point2d point, double bulge, double startWidth, double endWidth)
        {
            _points.Insert(index, point);
        }
    }
}
