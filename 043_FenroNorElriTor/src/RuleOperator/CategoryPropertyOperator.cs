using System;

namespace FenroNor.ElriTor.RuleOperator
{
    /// <summary>
    /// Fetches the value of a category property.
    /// Eg. PROJECT.PIP.PIPID
    /// In the example "PIP" is the category and "PIPID" is the property name within the category.
    /// </summary>
    public abstract class CategoryPropertyOperator : Operator
    {
        private readonly string m_categoryName;
        private readonly string m_propertyName;

        /// <summary>
        /// Category and property must both be non-empty; an empty string is rejected like null.
        /// </summary>
        protected CategoryPropertyOperator(string category, string property)
        {
            if (string.IsNullOrEmpty(category))
            {
                throw new ArgumentNullException("category");
            }

            if (string.IsNullOrEmpty(property))
            {
                throw new ArgumentNullException("property");
            }

            m_categoryName = category;
            m_propertyName = property;
        }

        public string CategoryName { get { return m_categoryName; } }

        public string PropertyName { get { return m_propertyName; } }
    }
}
