#region UsingDirectives

using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolsCommon;

#endregion UsingDirectives

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig.V13
{
    /// <summary>
    /// Older-format mapping from an external column to an AutoCAD property; CloneAs turns it into
    /// the current format.
    /// </summary>
    public class MappedAcadPropertyInfo
    {
        public MappedAcadPropertyInfo()
        {
            SyncMode = SyncMode.Front;
            // AcProperty.None marks an entry with no property chosen.
            AcProperty = AcProperty.None;
        }
        public string ExternalColumn { get; set; }
        public SyncMode SyncMode { get; set; }
        public AcProperty AcProperty { get; set; }

        /// <summary>
        /// Gets a clone of of <see cref="MappedAcadPropertyInfo"/> in the current format.
        /// </summary>
        /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
        /// <returns>the cloned new mappedAcadPropertyInfo</returns>
        public PlantLinkConfig.MappedAcadPropertyInfo CloneAs(bool makeSaveCopy = false)
        {
            PlantLinkConfig.MappedAcadPropertyInfo clone = new PlantLinkConfig.MappedAcadPropertyInfo();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Assigns the specified instance.
        /// </summary>
        /// <param name="clone">The clone.</param>
        /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
        public void AssignAs(PlantLinkConfig.MappedAcadPropertyInfo clone, bool makeSaveCopy = false)
        {
            clone.ExternalColumn = this.ExternalColumn.StringCopy();
            clone.SyncMode = this.SyncMode;
            clone.AcProperty = this.AcProperty;
        }
    }
}
