namespace FenroNor.ElriTor.RuleOperator
{
    /// <summary>
    /// Fetches the value of a project category property.
    /// Eg. PROJECT.PIP.PIPID
    /// In the example "PROJECT" is literal, "PIP" is the category and "PIPID" is the property name within the category.
    /// </summary>
    public class ProjectPropertyOperator : CategoryPropertyOperator
    {
        /// <summary>
        /// The "PROJECT" prefix is shown only by this type; storage and checks are in the base
        /// class.
        /// </summary>
        public ProjectPropertyOperator(string category, string property)
            : base(category, property)
        {
        }
    }
}
