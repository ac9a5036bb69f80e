#region UsingDirectives

using System.Collections.Generic;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolsCommon;

#endregion UsingDirectives

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig.V13
{
    /// <summary>
    /// Older-format column mapping for an extension column; CloneAs turns it into the current
    /// format.
    /// </summary>
    public class ExtensionColumnInfo
    {
        public ExtensionColumnInfo()
        {
            // Defaults keep a new entry one-way, without writing back to the external table.
            WriteBack = false;
            SyncMode = SyncMode.Front;
        }

        /// <summary>
        /// External column name
        /// </summary>
        public string ExternalColumn { get; set; }
        
        /// <summary>
        /// Extension column alias
        /// </summary>
        public string Alias { get; set; }
        
        /// <summary>
        /// Push the extension column value to the external table too if changed
        /// </summary>
        public bool WriteBack { get; set; }

        /// <summary>
        /// The synchronize mode
        /// </summary>
        public SyncMode SyncMode { get; set; }
        
        /// <summary>
        /// Returns the name for the Extension Column
        /// </summary>
        public string ExtensionColumnName
        {
            get
            {
                // An empty alias counts as none, so the external column name is used instead.
                if (string.IsNullOrEmpty(Alias))
                {
                    return ExternalColumn;
                }
                return Alias;
            }
        }

        /// <summary>
        /// A new list on every call, so callers may change it freely.
        /// </summary>
        public static List<SyncMode> GetSupportedSyncModes()
        {
            return new List<SyncMode>()
            {
                SyncMode.Front,
                SyncMode.ExternalMasterSyncWithDialog,
                SyncMode.SyncWithAcCommand
            };

        }

        /// <summary>
        /// Gets a clone of of <see cref="ExtensionColumnInfo"/> in the current format.
        /// </summary>
        /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
        /// <returns>the cloned new extensionColumnInfo</returns>
        public PlantLinkConfig.ExtensionColumnInfo CloneAs(bool makeSaveCopy = false)
        {
            PlantLinkConfig.ExtensionColumnInfo clone = new PlantLinkConfig.ExtensionColumnInfo();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Assigns the specified instance.
        /// </summary>
        /// <param name="clone">The clone.</param>
        /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
        public void AssignAs(PlantLinkConfig.ExtensionColumnInfo clone, bool makeSaveCopy = false)
        {
            // Each string is copied; the makeSaveCopy flag has no effect here.
            clone.ExternalColumn = this.ExternalColumn.StringCopy();
            clone.Alias = this.Alias.StringCopy();
            clone.WriteBack = this.WriteBack;
            clone.SyncMode = this.SyncMode;
        }
    }
}
