// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>Factors between drawing units.</summary>
    public static class UnitsConverter
    {
        /// <summary>The factor that turns a length in <paramref name="from"/> into <paramref name="to"/>.</summary>
        public static double GetConversionFactor(UnitsValue from, UnitsValue to)
        {
            return MillimetersPer(from) / MillimetersPer(to);
        }

        private static double MillimetersPer(UnitsValue unit)
        {
            switch (unit)
            {
                case UnitsValue.Inches: return 25.4;
                case UnitsValue.Feet: return 304.8;
                case UnitsValue.Millimeters: return 1.0;
                case UnitsValue.Centimeters: return 10.0;
                case UnitsValue.Meters: return 1000.0;
                default: throw new ArgumentOutOfRangeException(nameof(unit), unit, null);
            }
        }
    }
}
