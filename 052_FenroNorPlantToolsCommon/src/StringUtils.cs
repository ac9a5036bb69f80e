using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// String helpers shared by all modules: debug start/end messages, natural sort order,
    /// decorated column names, folder prefixes, date and size formatting.
    /// </summary>
    public static class StringUtils
    {
        #region Fields

        /// <summary>
        /// A column name decorated with its class, as the data views name their columns: "Class_Column".
        /// </summary>
        private const char DecorationSeparator = '_';

        /// <summary>
        /// A column name qualified with its table: "Table.Column" or "[Table].[Column]".
        /// </summary>
        private const char QualifierSeparator = '.';

        private static readonly Regex _naturalChunks = new Regex(@"(\d+)|(\D+)", RegexOptions.Compiled);

        #endregion

        #region Debug messages

        /// <summary>
        /// Formats a debug message that marks the start (<paramref name="bStart"/> true) or the end
        /// (false) of a step; without the flag the message is a plain step message.
        /// </summary>
        public static string DebuStartEndMsg(string msg, bool? bStart = null)
        {
            if (bStart == null)
            {
                return "... " + msg;
            }
            return (bStart.Value ? ">>> Start: " : "<<< End: ") + msg;
        }

        #endregion

        #region Compare

        /// <summary>
        /// Compares two strings in natural order: runs of digits compare by their number value,
        /// so "A2" comes before "A10". The split of each string is kept in
        /// <paramref name="sortDict"/> when one is given, for repeated calls of one sort.
        /// </summary>
        public static int NaturalCompare(string x, string y, Dictionary<string, string[]> sortDict = null)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }

            string[] xParts = SplitNatural(x, sortDict);
            string[] yParts = SplitNatural(y, sortDict);
            int count = Math.Min(xParts.Length, yParts.Length);
            for (int i = 0; i < count; i++)
            {
                string xp = xParts[i];
                string yp = yParts[i];
                int result;
                bool xNum = char.IsDigit(xp[0]);
                bool yNum = char.IsDigit(yp[0]);
                if (xNum && yNum)
                {
                    string xt = xp.TrimStart('0');
                    string yt = yp.TrimStart('0');
                    result = xt.Length != yt.Length ? xt.Length.CompareTo(yt.Length) : string.CompareOrdinal(xt, yt);
                    if (result == 0)
                    {
                        result = xp.Length.CompareTo(yp.Length);
                    }
                }
                else
                {
                    result = string.Compare(xp, yp, StringComparison.CurrentCulture);
                }
                if (result != 0)
                {
                    return result;
                }
            }
            return xParts.Length.CompareTo(yParts.Length);
        }

        /// <summary>
        /// True when both strings are equal under <paramref name="comparison"/>; null and empty are equal.
        /// </summary>
        public static bool CompareStrings(this string first, string second, StringComparison comparison)
        {
            return string.Equals(first ?? string.Empty, second ?? string.Empty, comparison);
        }

        /// <summary>
        /// True when both strings hold the same GUID, whatever their format ("D", "B", case).
        /// </summary>
        public static bool AreGuidsEqual(string first, string second)
        {
            if (Guid.TryParse(first, out Guid firstGuid) && Guid.TryParse(second, out Guid secondGuid))
            {
                return firstGuid == secondGuid;
            }
            return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Column names

        /// <summary>
        /// True when the column name carries its class ("Class_Column", "Table.Column" or "[Column]").
        /// </summary>
        public static bool IsColumnNameDecorated(this string columnName)
        {
            if (string.IsNullOrEmpty(columnName))
            {
                return false;
            }
            return columnName.IndexOf(DecorationSeparator) >= 0 || columnName.IndexOf(QualifierSeparator) >= 0 || (columnName.StartsWith("[") && columnName.EndsWith("]"));
        }

        /// <summary>
        /// Returns the plain column name of a decorated one ("Class_Column" and "Table.Column" give "Column").
        /// </summary>
        public static string GetUndecoratedColumnName(this string columnName)
        {
            if (!IsColumnNameDecorated(columnName))
            {
                return columnName;
            }
            int qualifier = columnName.LastIndexOf(QualifierSeparator);
            string name = qualifier >= 0 ? columnName.Substring(qualifier + 1) : columnName.Substring(columnName.IndexOf(DecorationSeparator) + 1);
            return name.Trim('[', ']');
        }

        #endregion

        #region Folders

        /// <summary>
        /// True when <paramref name="path"/> is the folder <paramref name="folder"/> or lies inside it.
        /// </summary>
        public static bool StartsWithFolder(string path, string folder, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(folder))
            {
                return false;
            }
            string normPath = NormalizeFolder(path);
            string normFolder = NormalizeFolder(folder);
            return normPath.StartsWith(normFolder, comparison);
        }

        /// <summary>
        /// True when both paths name the same folder (trailing separators ignored).
        /// </summary>
        public static bool EqualWithFolder(string first, string second)
        {
            if (first == null || second == null)
            {
                return first == second;
            }
            return string.Equals(NormalizeFolder(first), NormalizeFolder(second), StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Formatting

        /// <summary>
        /// Returns <paramref name="indentLevel"/> times <paramref name="indentSize"/> blanks.
        /// </summary>
        public static string GenerateIndent(int indentLevel, int indentSize = 4)
        {
            return new string(' ', Math.Max(0, indentLevel) * Math.Max(0, indentSize));
        }

        /// <summary>
        /// Formats a date and/or time in the current culture's short patterns.
        /// </summary>
        public static string FormatDateTimeByCurrentCulture(DateTime dateTime, bool withDate, bool withTime)
        {
            DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
            var parts = new List<string>();
            if (withDate)
            {
                parts.Add(dateTime.ToString(format.ShortDatePattern, CultureInfo.CurrentCulture));
            }
            if (withTime)
            {
                parts.Add(dateTime.ToString(format.LongTimePattern, CultureInfo.CurrentCulture));
            }
            return string.Join(" ", parts);
        }

        /// <summary>
        /// Formats a byte count with its unit (B, KB, MB, GB, TB).
        /// </summary>
        public static string FormatByteSize(long bytes)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double size = bytes;
            int unit = 0;
            while (Math.Abs(size) >= 1024 && unit < units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            return unit == 0 ? $"{bytes} {units[0]}" : string.Format(CultureInfo.CurrentCulture, "{0:0.##} {1}", size, units[unit]);
        }

        /// <summary>
        /// Parses "true"/"false", "1"/"0", "yes"/"no"; anything else gives <paramref name="defaultValue"/>.
        /// </summary>
        public static bool StringToBool(this string value, bool defaultValue)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return defaultValue;
            }
            string v = value.Trim();
            if (bool.TryParse(v, out bool result))
            {
                return result;
            }
            if (v == "1" || v.Equals("yes", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (v == "0" || v.Equals("no", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return defaultValue;
        }

        /// <summary>
        /// Returns a numeric edit mask with <paramref name="digits"/> decimals, allowing negative
        /// numbers when <paramref name="allowNegative"/> is set.
        /// </summary>
        public static string GetNumberMaskString(bool allowNegative, int digits)
        {
            var mask = new StringBuilder("#,##0");
            if (digits > 0)
            {
                mask.Append('.').Append('0', digits);
            }
            string positive = mask.ToString();
            return allowNegative ? positive + ";-" + positive : positive;
        }

        #endregion

        #region Private methods

        private static string[] SplitNatural(string value, Dictionary<string, string[]> sortDict)
        {
            if (sortDict != null && sortDict.TryGetValue(value, out string[] cached))
            {
                return cached;
            }
            var parts = new List<string>();
            foreach (Match match in _naturalChunks.Matches(value))
            {
                parts.Add(match.Value);
            }
            string[] result = parts.ToArray();
            if (sortDict != null)
            {
                sortDict[value] = result;
            }
            return result;
        }

        private static string NormalizeFolder(string path)
        {
            string normalized = path.Replace('/', '\\').TrimEnd('\\');
            return normalized + "\\";
        }

        #endregion
    }
}
