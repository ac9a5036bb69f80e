using System;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantDataManager
{
    /// <summary>Whether a cell text matches what the user searches (see <see cref="FindReplaceInfo"/>).</summary>
    internal static class FindUtils
    {
        /// <summary>
        /// True when <paramref name="text"/> holds the searched text, or equals it with
        /// <see cref="FindOptions.MatchWholeField"/>; case counts only with <see cref="FindOptions.MatchCase"/>.
        /// </summary>
        public static bool IsMatch(string text, FindReplaceInfo findInfo)
        {
            if (text == null || findInfo == null || string.IsNullOrEmpty(findInfo.FindString)) return false;
            StringComparison comparison = (findInfo.Options & FindOptions.MatchCase) != 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            return (findInfo.Options & FindOptions.MatchWholeField) != 0
                ? string.Equals(text, findInfo.FindString, comparison)
                : text.IndexOf(findInfo.FindString, comparison) >= 0;
        }
    }
}
