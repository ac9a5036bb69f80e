// Stand-in for the CAD host's API (Autodesk.AutoCAD.Geometry): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Geometry
{
    /// <summary>How close two points (EqualPoint) or two vectors (EqualVector) must be to count as equal.</summary>
    public struct Tolerance
    {
        public Tolerance(double equalVector, double equalPoint)
        {
            EqualVector = equalVector;
            EqualPoint = equalPoint;
        }

        public static Tolerance Global { get; set; } = new Tolerance(1e-12, 1e-10);

        public double EqualVector { get; }

        public double EqualPoint { get; }
    }
}
