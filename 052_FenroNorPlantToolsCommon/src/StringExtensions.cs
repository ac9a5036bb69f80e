namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// String helpers used when settings objects are copied.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Returns an own copy of the string; null stays null.
        /// </summary>
        public static string StringCopy(this string value)
        {
            return value == null ? null : string.Copy(value);
        }
    }
}
