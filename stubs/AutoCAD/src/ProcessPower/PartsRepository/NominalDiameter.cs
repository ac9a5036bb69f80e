// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PartsRepository): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Globalization;
using System.Linq;

namespace Autodesk.ProcessPower.PartsRepository
{
    /// <summary>
    /// A nominal pipe size: a value in millimetres ("mm", shown as "100") or inches ("in", shown
    /// as 4"). The alternative size in the other unit follows the standard pairs of metric and
    /// imperial sizes (DN 100 and NPS 4); sizes between pairs scale by 25 mm an inch.
    /// </summary>
    public class NominalDiameter
    {
        private static readonly double[,] Pairs =
        {
            { 6, 0.125 }, { 8, 0.25 }, { 10, 0.375 }, { 15, 0.5 }, { 20, 0.75 }, { 25, 1 }, { 32, 1.25 }, { 40, 1.5 },
            { 50, 2 }, { 65, 2.5 }, { 80, 3 }, { 90, 3.5 }, { 100, 4 }, { 125, 5 }, { 150, 6 }, { 200, 8 }, { 250, 10 },
            { 300, 12 }, { 350, 14 }, { 400, 16 }, { 450, 18 }, { 500, 20 }, { 550, 22 }, { 600, 24 }, { 650, 26 },
            { 700, 28 }, { 750, 30 }, { 800, 32 }, { 850, 34 }, { 900, 36 }, { 1000, 40 }, { 1050, 42 }, { 1200, 48 },
        };

        public NominalDiameter(string units, double value)
        {
            Units = units;
            Value = value;
        }

        /// <summary>"mm" or "in".</summary>
        public string Units { get; set; }

        public double Value { get; set; }

        public Units EUnits => string.Equals(Units, "in", StringComparison.OrdinalIgnoreCase) ? PartsRepository.Units.Inch
            : string.Equals(Units, "mm", StringComparison.OrdinalIgnoreCase) ? PartsRepository.Units.Millimeter
            : PartsRepository.Units.Undefined;

        /// <summary>Reads "100", "100 mm", 4", "4 in", "1 1/2"" or "1-1/2""; a size without a unit is in millimetres. Null when it is no size.</summary>
        public static NominalDiameter FromDisplayString(NominalDiameterMap map, string display)
        {
            if (string.IsNullOrWhiteSpace(display))
            {
                return null;
            }

            string text = display.Trim();
            string units = "mm";
            if (text.EndsWith("\"") || text.EndsWith("in", StringComparison.OrdinalIgnoreCase))
            {
                units = "in";
                text = text.TrimEnd('"').Trim();
                text = text.EndsWith("in", StringComparison.OrdinalIgnoreCase) ? text.Substring(0, text.Length - 2).Trim() : text;
            }
            else if (text.EndsWith("mm", StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(0, text.Length - 2).Trim();
            }

            double value = 0;
            foreach (string part in text.Replace('-', ' ').Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fraction = part.Split('/');
                double numerator, denominator = 1;
                if (!double.TryParse(fraction[0], NumberStyles.Float, CultureInfo.InvariantCulture, out numerator)
                    || (fraction.Length == 2 && !double.TryParse(fraction[1], NumberStyles.Float, CultureInfo.InvariantCulture, out denominator))
                    || fraction.Length > 2 || denominator == 0)
                {
                    return null;
                }

                value += numerator / denominator;
            }

            return new NominalDiameter(units, value);
        }

        public string ToDisplayString(NominalDiameterMap map)
        {
            string value = Value.ToString(CultureInfo.InvariantCulture);
            return EUnits == PartsRepository.Units.Inch ? value + "\"" : value;
        }

        /// <summary>The same size in the other unit.</summary>
        /// <summary>The diameter as text, in its own unit.</summary>
        public string ToDisplayString() => ToDisplayString(null);

        /// <summary>Whether no diameter is set (zero).</summary>
        public bool IsNull => Value == 0;

        public NominalDiameter GetAlternativeND(NominalDiameterMap map)
        {
            bool toInch = EUnits != PartsRepository.Units.Inch;
            int from = toInch ? 0 : 1, to = toInch ? 1 : 0;
            for (int i = 0; i < Pairs.GetLength(0); i++)
            {
                if (Math.Abs(Pairs[i, from] - Value) < 1e-9)
                {
                    return new NominalDiameter(toInch ? "in" : "mm", Pairs[i, to]);
                }
            }

            return new NominalDiameter(toInch ? "in" : "mm", toInch ? Value / 25 : Value * 25);
        }

        public override bool Equals(object obj) => obj is NominalDiameter other && other.EUnits == EUnits && Math.Abs(other.Value - Value) < 1e-9;

        public override int GetHashCode() => EUnits.GetHashCode() ^ Value.GetHashCode();

        public override string ToString() => ToDisplayString(null);
    }
}
