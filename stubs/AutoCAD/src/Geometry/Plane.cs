// Stand-in for the CAD host's API (Autodesk.AutoCAD.Geometry): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Geometry
{
    public class Plane
    {
        public Plane(Point3d origin, Vector3d normal)
        {
            PointOnPlane = origin;
            Normal = normal;
        }

        public Point3d PointOnPlane { get; }

        public Vector3d Normal { get; }
    }
}
