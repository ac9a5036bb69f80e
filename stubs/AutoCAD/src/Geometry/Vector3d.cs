// Stand-in for the CAD host's API (Autodesk.AutoCAD.Geometry): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    /// <summary>
    /// A 3D vector of three doubles: Length is the Euclidean norm, and IsEqualTo compares the
    /// difference's length with a tolerance's EqualVector (Tolerance.Global by default), while ==
    /// compares components exactly.
    /// </summary>
    public struct Vector3d
    {
        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3d XAxis => new Vector3d(1, 0, 0);

        public static Vector3d YAxis => new Vector3d(0, 1, 0);

        public static Vector3d ZAxis => new Vector3d(0, 0, 1);

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        public bool IsEqualTo(Vector3d other, Tolerance tolerance) => (this - other).Length <= tolerance.EqualVector;

        public bool IsEqualTo(Vector3d other) => IsEqualTo(other, Tolerance.Global);

        public Vector3d TransformBy(Matrix3d matrix) => matrix.Apply(this);

        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static Vector3d operator *(double s, Vector3d v) => new Vector3d(s * v.X, s * v.Y, s * v.Z);

        public static bool operator ==(Vector3d a, Vector3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;

        public static bool operator !=(Vector3d a, Vector3d b) => !(a == b);

        public override bool Equals(object obj) => obj is Vector3d v && this == v;

        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();

        public override string ToString() => "(" + X + "," + Y + "," + Z + ")";
    }
}
