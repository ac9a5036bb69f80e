// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Writes and reads lengths: decimal ("12.5"), scientific ("1.25E+01"), fractional
    /// ("12 1/2"), engineering (feet and decimal inches, "1'-0.5"") and architectural (feet and
    /// fractional inches, "1'-0 1/2""). The precision is the number of decimals, or for fractions
    /// the power of two of the smallest denominator.
    /// </summary>
    public static class Converter
    {
        public static string DistanceToString(double value, DistanceUnitFormat format, int precision)
        {
            switch (format)
            {
                case DistanceUnitFormat.Scientific:
                    return value.ToString("E" + precision, CultureInfo.InvariantCulture);
                case DistanceUnitFormat.Fractional:
                    return Fraction(value, precision);
                case DistanceUnitFormat.Engineering:
                case DistanceUnitFormat.Architectural:
                    string sign = value < 0 ? "-" : string.Empty;
                    double abs = Math.Abs(value);
                    int feet = (int)Math.Floor(abs / 12);
                    double inches = abs - feet * 12;
                    string inchText = format == DistanceUnitFormat.Engineering
                        ? inches.ToString("F" + precision, CultureInfo.InvariantCulture)
                        : Fraction(inches, precision);
                    return sign + (feet > 0 ? feet + "'-" : string.Empty) + inchText + "\"";
                // DistanceUnitFormat.Current falls through to here in this stub and is written as
                // a plain decimal, unlike the CAD host, which writes it in the units set by its
                // current LUNITS setting.
                default:
                    return value.ToString("F" + precision, CultureInfo.InvariantCulture);
            }
        }

        public static double StringToDistance(string value, DistanceUnitFormat format)
        {
            string text = value.Trim();
            bool negative = text.StartsWith("-");
            text = negative ? text.Substring(1) : text;
            double feet = 0;
            Match m = Regex.Match(text, @"^(\d+(?:\.\d+)?)'-?\s*(.*)$");
            if (m.Success)
            {
                feet = double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                text = m.Groups[2].Value;
            }

            double inches = 0;
            foreach (string part in text.TrimEnd('"').Split(new[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] fraction = part.Split('/');
                inches += double.Parse(fraction[0], NumberStyles.Float, CultureInfo.InvariantCulture)
                    / (fraction.Length == 2 ? double.Parse(fraction[1], CultureInfo.InvariantCulture) : 1);
            }

            double result = feet * 12 + inches;
            return negative ? -result : result;
        }

        private static string Fraction(double value, int precision)
        {
            int denominator = 1 << Math.Max(0, Math.Min(precision, 8));
            long units = (long)Math.Round(Math.Abs(value) * denominator);
            long whole = units / denominator, numerator = units % denominator;
            while (numerator > 0 && numerator % 2 == 0)
            {
                numerator /= 2;
                denominator /= 2;
            }

            string text = numerator == 0 ? whole.ToString(CultureInfo.InvariantCulture)
                : whole == 0 ? numerator + "/" + denominator
                : whole + " " + numerator + "/" + denominator;
            return (value < 0 && units > 0 ? "-" : string.Empty) + text;
        }
    }
}
