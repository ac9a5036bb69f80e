namespace FenroNor.ElriTor.RuleOperator
{
    /// <summary>
    /// Fetches the value of a drawing category property.
    /// Eg. drawing.PIP.Date
    /// In the example "drawing" is literal, "PIP" is the category and "Date" is the property name within the category.
    /// </summary>
    public class DrawingPropertyOperator : CategoryPropertyOperator
    {
        /// <summary>
        /// The "drawing" prefix is shown only by this type; storage and checks are in the base
        /// class.
        /// </summary>
        public DrawingPropertyOperator(string category, string property)
            : base(category, property)
        {
        }
    }
}
