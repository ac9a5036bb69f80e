using System;
using System.Globalization;
using Autodesk.AutoCAD.Geometry;

namespace FenroNor.AcPlant.Extensions
{
    /// <summary>A point as the text the settings files store: "X,Y,Z" in invariant culture.</summary>
    public static class Point3dExtensions
    {
        public static string ToStringValue(this Point3d point)
        {
            return string.Join(",",
                point.X.ToString("R", CultureInfo.InvariantCulture),
                point.Y.ToString("R", CultureInfo.InvariantCulture),
                point.Z.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>The point of "X,Y,Z" (a missing Z is 0); empty text gives the origin, malformed text throws FormatException.</summary>
        public static Point3d FromStringValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return Point3d.Origin;
            }

            string[] parts = value.Split(',');
            if (parts.Length < 2 || parts.Length > 3)
            {
                throw new FormatException("Not a point (X,Y,Z): " + value);
            }

            double Coordinate(int i) => i < parts.Length ? double.Parse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture) : 0.0;
            return new Point3d(Coordinate(0), Coordinate(1), Coordinate(2));
        }
    }
}
