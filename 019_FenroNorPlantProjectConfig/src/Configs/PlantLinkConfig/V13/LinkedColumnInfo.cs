#region UsingDirectives

using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolsCommon;

#endregion UsingDirectives

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig.V13
{
    /// <summary>
    /// Older-format rule that joins a class column to an external column by a comparison operator;
    /// CloneAs turns it into the current format.
    /// </summary>
    public class LinkedColumnInfo
    {
        public LinkedColumnInfo()
        {
            // Equality is the default comparison when none is stored.
            Condition = Operator.Equal;
        }

        public string ClassColumn { get; set; }
        public string ExternalColumn { get; set; }
        public Operator Condition { get; set; }


        /// <summary>
        /// Gets a clone of of <see cref="LinkedColumnInfo"/> in the current format.
        /// </summary>
        /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
        /// <returns>the cloned new linkedColumnInfo</returns>
        public PlantLinkConfig.LinkedColumnInfo CloneAs(bool makeSaveCopy = false)
        {
            PlantLinkConfig.LinkedColumnInfo clone = new PlantLinkConfig.LinkedColumnInfo();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Assigns the specified instance.
        /// </summary>
        /// <param name="clone">The clone.</param>
        /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
        public void AssignAs(PlantLinkConfig.LinkedColumnInfo clone, bool makeSaveCopy = false)
        {
            clone.ClassColumn = this.ClassColumn.StringCopy();
            clone.ExternalColumn = this.ExternalColumn.StringCopy();
            clone.Condition = this.Condition;
        }
        
    }
}
