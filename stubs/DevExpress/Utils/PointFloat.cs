// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System.Drawing;

namespace DevExpress.Utils
{
    /// <summary>A point with float coordinates (report units).</summary>
    public struct PointFloat
    {
        public PointFloat(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }

        public static implicit operator PointF(PointFloat point) => new PointF(point.X, point.Y);
    }
}
