// Stand-in for the CAD host's  API (Autodesk.AutoCAD.Geometry): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Geometry
{
    /// <summary>The line through two points.</summary>
    public class Line3d
    {
        public Line3d(Point3d point1, Point3d point2)
        {
            StartPoint = point1;
            EndPoint = point2;
        }

        public Point3d StartPoint { get; }

        public Point3d EndPoint { get; }
    }
}
