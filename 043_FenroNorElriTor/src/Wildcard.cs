using System;
using System.Text.RegularExpressions;

namespace FenroNor.ElriTor
{
    /// <summary>
    /// Represents a wildcard running on the
    /// <see cref="System.Text.RegularExpressions.Regex"/> engine.
    /// </summary>
    public class Wildcard : Regex
    {
        /// <summary>
        /// Initializes a wildcard with the given search pattern.
        /// </summary>
        /// <param name="pattern">The wildcard pattern to match.</param>
        public Wildcard(string pattern)
            : base(WildcardToRegex(pattern))
        {
        }

        /// <summary>
        /// Initializes a wildcard with the given search pattern and options.
        /// </summary>
        /// <param name="pattern">The wildcard pattern to match.</param>
        /// <param name="options">A combination of one or more
        /// <see cref="System.Text.RegularExpressions.RegexOptions"/>.</param>
        public Wildcard(string pattern, RegexOptions options)
            : base(WildcardToRegex(pattern), options)
        {
        }

        /// <summary>
        /// Converts a wildcard to a regex.
        /// </summary>
        /// <param name="pattern">The wildcard pattern to convert.</param>
        /// <returns>A regex equivalent of the given wildcard.</returns>
        public static String WildcardToRegex(String pattern)
        {
            // Escapes regex metacharacters first, then turns the escaped * into .* and ? into a
            // single character, anchored to the whole input. For example "P-1*" becomes ^P-1.*$
            // and matches "P-101" but not "XP-1".
            return "^" + Escape(pattern). Replace("\\*", ".*"). Replace("\\?", ".") + "$";
        }
    }
}
