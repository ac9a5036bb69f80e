using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace FenroNor.AcPlant
{
    /// <summary>
    /// What a P&amp;ID symbol style tells about its symbol: its class, whether it is scaled on insert,
    /// its insertion base and its numbered connection points (relative to the base).
    /// </summary>
    public class SymbolInfo
    {
        public string SymbolName { get; set; }

        public string ClassName { get; set; }

        public bool ScaleOnInsert { get; set; }

        public Point3d InsertBase { get; set; } = Point3d.Origin;

        public Dictionary<int, Point2d> ConnectionPoints { get; } = new Dictionary<int, Point2d>();

        public IEnumerable<int> ConnectionPointNumbers => ConnectionPoints.Keys;

        /// <summary>Whether the symbol has a connection point of that number.</summary>
        public bool IsValidPoint2d(int connectionPointNumber) => ConnectionPoints.ContainsKey(connectionPointNumber);

        /// <summary>Distance of the connection point from the insertion base (0 for an unknown point).</summary>
        public double GetDistanceToBase(int connectionPointNumber) =>
            ConnectionPoints.TryGetValue(connectionPointNumber, out Point2d p) ? System.Math.Sqrt((p.X - InsertBase.X) * (p.X - InsertBase.X) + (p.Y - InsertBase.Y) * (p.Y - InsertBase.Y)) : 0.0;
    }
}
