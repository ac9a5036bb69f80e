using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The files of a folder, as the symbols palette lists a custom folder: all of them, or those
    /// that match its content filter.
    /// </summary>
    public static class PathUtils
    {
        /// <summary>
        /// The files directly in the folder (not in its sub-folders), sorted by path; none when
        /// the folder doesn't exist.
        /// </summary>
        public static List<string> GetAllFiles(string folder)
        {
            return FilterFiles(folder, "*").ToList();
        }

        /// <summary>
        /// The files directly in the folder that match any of the patterns ("*.dwg", "Pump*.png"),
        /// each once, sorted by path; all of them when no pattern is given, none when the folder
        /// doesn't exist.
        /// </summary>
        public static IEnumerable<string> FilterFiles(string folder, params string[] patterns)
        {
            if (string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder))
            {
                return Enumerable.Empty<string>();
            }

            // Patterns match file names without regard to case, as on Windows ("*.DWG" finds "a.dwg").
            List<Regex> filters = (patterns ?? new string[0]).Where(o => !string.IsNullOrWhiteSpace(o))
                .Select(o => new Regex("^" + Regex.Escape(o.Trim()).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase))
                .ToList();
            return Directory.GetFiles(folder, "*", SearchOption.TopDirectoryOnly)
                .Where(o => filters.Count == 0 || filters.Any(f => f.IsMatch(Path.GetFileName(o))))
                .OrderBy(o => o, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }
    }
}
