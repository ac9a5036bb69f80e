#region UsingDirectives

using FenroNor.PlantToolsCommon;

#endregion UsingDirectives

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig.V13
{
    /// <summary>
    /// Information about a new class property (e.g. AcPAR, PnID) 
    /// </summary>
    public class ClassNewColumnInfo
    {
        public bool Visible { get; set; }
        public bool ReadOnly { get; set; }
        public string DisplayName { get; set; }        

        /// <summary>
        /// Gets a clone of of <see cref="ClassNewColumnInfo"/> in the current format.
        /// </summary>
        /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
        /// <returns>the cloned new classNewColumnInfo</returns>
        public PlantLinkConfig.ClassNewColumnInfo CloneAs(bool makeSaveCopy = false)
        {
            // Copies an older-format record into the current format; makeSaveCopy is only passed
            // through.
            PlantLinkConfig.ClassNewColumnInfo clone = new PlantLinkConfig.ClassNewColumnInfo();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Assigns the specified instance.
        /// </summary>
        /// <param name="clone">The clone.</param>
        /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
        public void AssignAs(PlantLinkConfig.ClassNewColumnInfo clone, bool makeSaveCopy = false)
        {
            clone.Visible = this.Visible;
            clone.ReadOnly = this.ReadOnly;
            // StringCopy is called on DisplayName even when it is null.
            clone.DisplayName = this.DisplayName.StringCopy();
        }
    }
}
