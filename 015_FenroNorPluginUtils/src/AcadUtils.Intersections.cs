using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace FenroNor.PluginUtils
{
  public static partial class AcadUtils
  {
    /// <summary>
    /// The points where the two curves cross (neither extended); false when they don't.
    /// </summary>
    public static bool GetCurveIntersectionPoints(this Curve cv1, Curve cv2, out Point3dCollection intersectionPoints)
    {
      intersectionPoints = new Point3dCollection();
      cv1.IntersectWith(cv2, Intersect.OnBothOperands, intersectionPoints, System.IntPtr.Zero, System.IntPtr.Zero);
      return intersectionPoints.Count > 0;
    }
  }
}
