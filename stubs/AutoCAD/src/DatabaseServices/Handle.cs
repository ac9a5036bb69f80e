// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>The persistent number of an object in its drawing (shown in hexadecimal).</summary>
    public struct Handle : IEquatable<Handle>
    {
        public Handle(long value)
        {
            Value = value;
        }

        public long Value { get; }

        public bool Equals(Handle other) => Value == other.Value;

        public override bool Equals(object obj) => obj is Handle other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString("X");

        public static bool operator ==(Handle a, Handle b) => a.Value == b.Value;

        public static bool operator !=(Handle a, Handle b) => a.Value != b.Value;
    }
}
