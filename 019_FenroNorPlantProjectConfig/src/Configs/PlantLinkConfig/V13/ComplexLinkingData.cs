#region UsingDirectives

using System.Collections.Generic;
using FenroNor.PlantToolsCommon;

#endregion UsingDirectives

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig.V13
{
    /// <summary>
    /// Older-format complex link: a condition with lists of class properties and external columns;
    /// CloneAs turns it into the current format.
    /// </summary>
    public class ComplexLinkingData
    {
        public string Condition { get; set; }
        public List<string> ClassProperties { get; set; }
        public List<string> ExternalColumns { get; set; }

        /// <summary>
        /// Gets a clone of of <see cref="ComplexLinkingData"/> in the current format.
        /// </summary>
        /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
        /// <returns>the cloned new complexLinkingData</returns>
        public PlantLinkConfig.ComplexLinkingData CloneAs(bool makeSaveCopy = false)
        {
            PlantLinkConfig.ComplexLinkingData clone = new PlantLinkConfig.ComplexLinkingData();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Assigns the specified instance.
        /// </summary>
        /// <param name="clone">The clone.</param>
        /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
        public void AssignAs(PlantLinkConfig.ComplexLinkingData clone, bool makeSaveCopy = false)
        {
            // The condition string is assigned directly, while the list items are copied one by
            // one.
            clone.Condition = this.Condition;

            // A null source list stays null in the clone instead of becoming empty.
            clone.ClassProperties = null;

            if (ClassProperties != null)
            {
                clone.ClassProperties = new List<string>();
                foreach (string item in this.ClassProperties)
                {
                    clone.ClassProperties.Add(item.StringCopy());
                }
            }

            clone.ExternalColumns = null;

            if (ExternalColumns != null)
            {
                clone.ExternalColumns = new List<string>();
                foreach (string item in this.ExternalColumns)
                {
                    clone.ExternalColumns.Add(item.StringCopy());
                }
            }
        }
    }
}
