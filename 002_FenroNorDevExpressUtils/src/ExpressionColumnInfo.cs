namespace FenroNor.DevExpressUtils
{
    using System;

    /// <summary>
    /// Pairs the internal column name stored in saved expressions with the label shown while
    /// editing. Conversion is plain replacement of bracketed text, so each DisplayName should be
    /// unique and must not equal another column's Name.
    /// </summary>
    public class ExpressionColumnInfo
    {
        /// <summary>
        /// Initializes a new instance of the ExpressionColumnInfo class with the specified values.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="displayName"></param>
        /// <param name="type"></param>
        /// <param name="description"></param>
        public ExpressionColumnInfo(string name, string displayName, Type type, string description = null)
        {
            this.Name = name;
            this.DisplayName = displayName;
            this.Type = type;
            // Description may stay null; it is passed on to the editor as is.
            this.Description = description;
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the column's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the expression editor's display name.
        /// </summary>
        /// <remarks>
        /// The display name is shown in the Expression Editor dialog.
        /// </remarks>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the column's data type.
        /// </summary>
        public Type Type { get; set; }

        /// <summary>
        /// Gets or sets the column's description.
        /// </summary>
        public string Description { get; set; }
     
        #endregion // Public Properties
    }
}
