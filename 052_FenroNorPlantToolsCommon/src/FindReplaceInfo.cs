namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// What the user searches (and replaces) in the data views: the text, the replacement,
    /// whether all fields are searched, and the match options.
    /// </summary>
    public class FindReplaceInfo
    {
        public string FindString { get; set; }

        public string ReplaceString { get; set; }

        /// <summary>True to search all fields, false to search the current column only.</summary>
        public bool SearchAllFields { get; set; }

        public FindOptions Options { get; set; }
    }
}
