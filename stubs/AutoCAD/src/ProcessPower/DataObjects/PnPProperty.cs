// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>A property of a class (a column of a class table); two are equal when class and property names are (without case).</summary>
    public abstract class PnPProperty
    {
        protected PnPProperty(string className, string propertyName)
        {
            ClassName = className;
            PropertyName = propertyName;
        }

        public string ClassName { get; }

        public string PropertyName { get; }

        public override bool Equals(object obj) => obj is PnPProperty other
            && string.Equals(other.ClassName, ClassName, StringComparison.OrdinalIgnoreCase)
            && string.Equals(other.PropertyName, PropertyName, StringComparison.OrdinalIgnoreCase);

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ClassName ?? string.Empty) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(PropertyName ?? string.Empty);

        public override string ToString() => ClassName + "." + PropertyName;

        public static bool operator ==(PnPProperty a, PnPProperty b) => ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);

        public static bool operator !=(PnPProperty a, PnPProperty b) => !(a == b);
    }
}
