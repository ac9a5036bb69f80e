// Stand-in for the CAD host's API (Autodesk.AutoCAD.Geometry): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    /// <summary>A 4x4 transformation matrix (row-major, points as columns). The default value is the identity.</summary>
    public struct Matrix3d
    {
        private readonly double[] _m;

        private Matrix3d(double[] m)
        {
            _m = m;
        }

        public static Matrix3d Identity => new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });

        private double[] M => _m ?? Identity._m;

        public double this[int row, int column] => M[row * 4 + column];

        public static Matrix3d Displacement(Vector3d vector)
        {
            double[] m = Identity.M;
            m[3] = vector.X;
            m[7] = vector.Y;
            m[11] = vector.Z;
            return new Matrix3d(m);
        }

        /// <summary>Reflection in the line (in the XY plane): in the plane through the line, upright to XY.</summary>
        public static Matrix3d Mirroring(Line3d line)
        {
            Vector3d direction = line.EndPoint - line.StartPoint;
            return Mirroring(new Plane(line.StartPoint, new Vector3d(-direction.Y, direction.X, 0)));
        }

        /// <summary>Reflection in the plane through the point with the given normal.</summary>
        public static Matrix3d Mirroring(Plane plane)
        {
            Vector3d n = plane.Normal;
            double len = n.Length;
            double a = n.X / len, b = n.Y / len, c = n.Z / len;
            Point3d p = plane.PointOnPlane;
            double d = -(a * p.X + b * p.Y + c * p.Z);
            return new Matrix3d(new[]
            {
                1 - 2 * a * a, -2 * a * b, -2 * a * c, -2 * a * d,
                -2 * a * b, 1 - 2 * b * b, -2 * b * c, -2 * b * d,
                -2 * a * c, -2 * b * c, 1 - 2 * c * c, -2 * c * d,
                0, 0, 0, 1,
            });
        }

        public bool IsEqualTo(Matrix3d other)
        {
            double[] a = M, b = other.M;
            for (int i = 0; i < 16; i++)
            {
                if (Math.Abs(a[i] - b[i]) > Tolerance.Global.EqualVector)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>The inverse (Gauss-Jordan); a singular matrix gives the identity.</summary>
        public Matrix3d Inverse()
        {
            double[] a = (double[])M.Clone();
            double[] inv = Identity.M;
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < 4; r++)
                {
                    if (Math.Abs(a[r * 4 + col]) > Math.Abs(a[pivot * 4 + col]))
                    {
                        pivot = r;
                    }
                }

                if (Math.Abs(a[pivot * 4 + col]) < 1e-15)
                {
                    return Identity;
                }

                for (int k = 0; k < 4; k++)
                {
                    Swap(a, col * 4 + k, pivot * 4 + k);
                    Swap(inv, col * 4 + k, pivot * 4 + k);
                }

                double f = a[col * 4 + col];
                for (int k = 0; k < 4; k++)
                {
                    a[col * 4 + k] /= f;
                    inv[col * 4 + k] /= f;
                }

                for (int r = 0; r < 4; r++)
                {
                    if (r == col)
                    {
                        continue;
                    }

                    double g = a[r * 4 + col];
                    for (int k = 0; k < 4; k++)
                    {
                        a[r * 4 + k] -= g * a[col * 4 + k];
                        inv[r * 4 + k] -= g * inv[col * 4 + k];
                    }
                }
            }

            return new Matrix3d(inv);
        }

        /// <summary>This matrix times the other (the other's transformation applied first).</summary>
        public Matrix3d PostMultiplyBy(Matrix3d rightSide) => this * rightSide;

        /// <summary>The other matrix times this one (this transformation applied first).</summary>
        public Matrix3d PreMultiplyBy(Matrix3d leftSide) => leftSide * this;

        public static Matrix3d operator *(Matrix3d left, Matrix3d right)
        {
            double[] a = left.M, b = right.M, r = new double[16];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        r[i * 4 + j] += a[i * 4 + k] * b[k * 4 + j];
                    }
                }
            }

            return new Matrix3d(r);
        }

        internal Point3d Apply(Point3d p)
        {
            double[] m = M;
            return new Point3d(
                m[0] * p.X + m[1] * p.Y + m[2] * p.Z + m[3],
                m[4] * p.X + m[5] * p.Y + m[6] * p.Z + m[7],
                m[8] * p.X + m[9] * p.Y + m[10] * p.Z + m[11]);
        }

        internal Vector3d Apply(Vector3d v)
        {
            double[] m = M;
            return new Vector3d(
                m[0] * v.X + m[1] * v.Y + m[2] * v.Z,
                m[4] * v.X + m[5] * v.Y + m[6] * v.Z,
                m[8] * v.X + m[9] * v.Y + m[10] * v.Z);
        }

        private static void Swap(double[] a, int i, int j)
        {
            double t = a[i];
            a[i] = a[j];
            a[j] = t;
        }
    }
}
