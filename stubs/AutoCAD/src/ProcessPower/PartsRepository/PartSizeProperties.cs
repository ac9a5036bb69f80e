// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PartsRepository): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;

namespace Autodesk.ProcessPower.PartsRepository
{
    /// <summary>The size properties of a part (spec, nominal diameter, part guid …), by name.</summary>
    public class PartSizeProperties
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public string PartGuid { get; set; }

        public string Spec { get; set; }

        public string Type { get; set; }

        public NominalDiameter NominalDiameter { get; set; } = new NominalDiameter("mm", 0);

        /// <summary>The unit of the part's lengths (mm, in).</summary>
        public string LinearUnit { get; set; }

        public object PropValue(string name) => _values.TryGetValue(name, out object value) ? value : null;

        public void SetPropValue(string name, object value)
        {
            _values[name] = value;
            if (string.Equals(name, "NominalDiameter", StringComparison.OrdinalIgnoreCase) && value is IConvertible)
            {
                NominalDiameter = new NominalDiameter(NominalDiameter?.Units ?? "mm", Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }
}
