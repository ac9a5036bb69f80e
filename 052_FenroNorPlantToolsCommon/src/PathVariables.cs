using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Resolves paths written with variables in brackets, e.g. "[PP]\Backup\[PN].zip". A variable
    /// is defined first, then given its value. A path variable stands for a folder and may only
    /// begin a path.
    /// </summary>
    public class PathVariables
    {
        private static readonly Regex VariableRegex = new Regex(@"\[([^\[\]]+)\]", RegexOptions.Compiled);

        private readonly Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _pathVariables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The number of defined variables.
        /// </summary>
        public int Count
        {
            get { return _values.Count; }
        }

        /// <summary>The defined variables and their values (null when not set).</summary>
        public Dictionary<string, string> GetVariables()
        {
            return new Dictionary<string, string>(_values, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>The process's environment variables, by name.</summary>
        public Dictionary<string, string> GetEnvironmentVariables()
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (System.Collections.DictionaryEntry entry in Environment.GetEnvironmentVariables())
            {
                result[(string)entry.Key] = (string)entry.Value;
            }
            return result;
        }

        /// <summary>
        /// The environment variables that name an absolute folder, by folder (so a path can be
        /// written with %NAME%); <paramref name="names"/> lists their names.
        /// </summary>
        public Dictionary<string, string> GetEnvironmentPathVariables(out List<string> names)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            names = new List<string>();
            foreach (KeyValuePair<string, string> variable in GetEnvironmentVariables())
            {
                string value = variable.Value?.TrimEnd('\\', '/');
                if (!string.IsNullOrEmpty(value) && Path.IsPathRooted(value) && Directory.Exists(value) && !result.ContainsKey(value))
                {
                    result[value] = variable.Key;
                    names.Add(variable.Key);
                }
            }
            return result;
        }

        public void DefineVariable(string name)
        {
            if (!_values.ContainsKey(name))
            {
                _values.Add(name, null);
            }
        }

        public void DefinePathVariable(string name)
        {
            DefineVariable(name);
            _pathVariables.Add(name);
        }

        /// <summary>
        /// Sets the value of a defined variable; an undefined one is an error.
        /// </summary>
        public void SetVariableValue(string name, string value)
        {
            if (!_values.ContainsKey(name))
            {
                throw new ArgumentException($"The variable [{name}] is not defined.", nameof(name));
            }
            _values[name] = value;
        }

        /// <summary>
        /// Replaces the variables of <paramref name="path"/> by their values. An unknown variable, a
        /// variable without value or a path variable that doesn't begin the path is an error. With
        /// <paramref name="doGetFullName"/> the result is a file name: it gets
        /// <paramref name="extension"/> if it has none, and a rooted result is made a full path.
        /// </summary>
        public string SolvePath(string path, bool doGetFullName, string extension)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            string result = VariableRegex.Replace(path, match =>
            {
                string name = match.Groups[1].Value;
                if (!_values.TryGetValue(name, out string value) && !TryGetDateTime(name, out value))
                {
                    throw new ArgumentException($"Unknown variable [{name}] in <{path}>.", nameof(path));
                }
                if (value == null)
                {
                    throw new ArgumentException($"The variable [{name}] has no value.", nameof(path));
                }
                if (_pathVariables.Contains(name) && match.Index != 0)
                {
                    throw new ArgumentException($"The path variable [{name}] must begin the path <{path}>.", nameof(path));
                }
                return value;
            });

            if (doGetFullName)
            {
                if (!string.IsNullOrEmpty(extension) && string.IsNullOrEmpty(Path.GetExtension(result)))
                {
                    result += "." + extension.TrimStart('.');
                }
                if (Path.IsPathRooted(result))
                {
                    result = Path.GetFullPath(result);
                }
            }
            return result;
        }

        /// <summary>
        /// [D:format] and [T:format]: the current date (YYYY or YY, MM, DD) or time (HH, MM, SS)
        /// in the format; other characters are kept, e.g. [D:YYMMDD]-[T:HHMM] gives 240131-0905.
        /// </summary>
        private static bool TryGetDateTime(string name, out string value)
        {
            value = null;
            if (name.Length < 3 || name[1] != ':' || (name[0] != 'D' && name[0] != 'T'))
            {
                return false;
            }

            string[] tokens = name[0] == 'D' ? new[] { "YYYY", "YY", "MM", "DD" } : new[] { "HH", "MM", "SS" };
            string[] formats = name[0] == 'D' ? new[] { "yyyy", "yy", "MM", "dd" } : new[] { "HH", "mm", "ss" };
            DateTime now = DateTime.Now;
            var text = new System.Text.StringBuilder();
            for (int i = 2; i < name.Length;)
            {
                int k = Array.FindIndex(tokens, t => string.CompareOrdinal(name, i, t, 0, t.Length) == 0);
                text.Append(k < 0 ? name[i].ToString() : now.ToString(formats[k], System.Globalization.CultureInfo.InvariantCulture));
                i += k < 0 ? 1 : tokens[k].Length;
            }
            value = text.ToString();
            return true;
        }
    }
}
