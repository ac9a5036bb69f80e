// Stand-in for the CAD host's API (Autodesk.AutoCAD.Geometry): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    /// <summary>
    /// A 3D point of three doubles: DistanceTo takes the length of the difference vector, and
    /// IsEqualTo compares that distance with a tolerance's EqualPoint, while == compares
    /// coordinates exactly.
    /// </summary>
    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Point3d Origin => new Point3d(0, 0, 0);

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public double DistanceTo(Point3d other) => (this - other).Length;

        public bool IsEqualTo(Point3d other, Tolerance tolerance) => DistanceTo(other) <= tolerance.EqualPoint;

        public bool IsEqualTo(Point3d other) => IsEqualTo(other, Tolerance.Global);

        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;

        public static bool operator !=(Point3d a, Point3d b) => !(a == b);

        public override bool Equals(object obj) => obj is Point3d p && p == this;

        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31) ^ (Z.GetHashCode() * 17);

        public Point3d TransformBy(Matrix3d matrix) => matrix.Apply(this);

        public Vector3d GetAsVector() => new Vector3d(X, Y, Z);

        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);

        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);

        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public override string ToString() => "(" + X + "," + Y + "," + Z + ")";
    }
}
