using System;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Date comparisons that ignore the kind (UTC/local/unspecified) and sub-second noise of a stored value.
    /// </summary>
    public static class DateTimeUtils
    {
        /// <summary>
        /// Compares two moments to the second: less than 0, 0 or greater than 0 like <see cref="DateTime.Compare"/>.
        /// </summary>
        public static int Compare(DateTime first, DateTime second)
        {
            long a = first.Ticks / TimeSpan.TicksPerSecond;
            long b = second.Ticks / TimeSpan.TicksPerSecond;
            return a.CompareTo(b);
        }
    }
}
