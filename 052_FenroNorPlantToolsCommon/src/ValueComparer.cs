using System;
using System.Globalization;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Compares property values as the tools store and show them: null, DBNull and the empty string
    /// are the same (no value), and values of different types are equal when they read the same
    /// (e.g. 5 and "5").
    /// </summary>
    public static class ValueComparer
    {
        public static bool AreValuesEqual(object value1, object value2)
        {
            bool empty1 = IsEmpty(value1);
            bool empty2 = IsEmpty(value2);
            if (empty1 || empty2)
            {
                return empty1 && empty2;
            }

            if (value1.Equals(value2))
            {
                return true;
            }

            return string.Equals(Convert.ToString(value1, CultureInfo.InvariantCulture),
                Convert.ToString(value2, CultureInfo.InvariantCulture), StringComparison.Ordinal);
        }

        private static bool IsEmpty(object value)
        {
            return value == null || value is DBNull || (value is string text && text.Length == 0);
        }
    }
}
