// Stand-in for the CAD host's API (Autodesk.AutoCAD.Geometry): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Geometry
{
    /// <summary>Scale factors along the three axes.</summary>
    public struct Scale3d
    {
        public Scale3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }
    }
}
