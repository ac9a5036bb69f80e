/*
 * Small helpers: a check that text parses as a given primitive type, and colour helpers that rate
 * brightness by a weighted RGB luminance from 0 to 1.
 */
using System;
using System.Runtime.InteropServices;


namespace FenroNor.PlantDataManagerCommon
{
    public static class Utils
    {
        /// <summary>
        /// Only bool, int and double are actually parsed; string and every other type always match.
        /// Parsing uses the current culture.
        /// </summary>
        public static  bool IsDataTypeMatch(string text, Type type)
        {
            if( type == typeof (string)) return true;
            if (type == typeof (bool))
            {
                return Boolean.TryParse(text, out bool _);
            }
            if (type == typeof (int))
            {
                return Int32.TryParse(text, out var resInt);
            }
            if (type == typeof (double))
            {
                return Double.TryParse(text, out var resDouble);
            }
            return true;
        }


        public static System.Drawing.Color ContrastColor(System.Drawing.Color color)
        {
            // Example: white (255,255,255) has luminance 1.0 and gets black, while pure red has
            // 0.299 and gets white.
            int d = Luminance(color) > 0.5 ? 0 : 255;
            return System.Drawing.Color.FromArgb(d, d, d);
        }


        public static bool IsLight(System.Drawing.Color color)
        {
            return Luminance(color) > 0.5;
        }


        private static double Luminance(System.Drawing.Color color)
        {
            return (0.299 * color.R + 0.587 * color.G + 0.114 * color.B) / 255;
        }
    }
}
