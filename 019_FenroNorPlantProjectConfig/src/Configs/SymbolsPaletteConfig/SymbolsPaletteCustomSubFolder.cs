/*
 * Represents a sub folder in the custom folder tree of the symbols palette: it is created under a
 * parent folder, typed as a custom folder, takes over the parent's ContentFilter, and derives its
 * display Name from the last segment of its folder path.
 */
using FenroNor.ElriTor;
using log4net;
using System;
using System.IO;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    /// <summary>
    /// Custom sub folder implementation of SymbolFolder
    /// </summary>
    [Serializable]
    public class SymbolsPaletteCustomSubFolder : SymbolsPaletteCustomFolder
    {
        #region ### Properties ...

        private SymbolsPaletteCustomFolder _parent;
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        #endregion ### Properties ...

        #region ### .ctor ...

        /// <summary>
        /// Default constructor
        /// </summary>
        public SymbolsPaletteCustomSubFolder(SymbolsPaletteCustomFolder parent)
        {
            // Both types are set before Parent, whose setter then copies the parent's
            // ContentFilter.
            CustomObjectType = CustomObjectType.Folder;
            ClassDefinitionType = ClassDefinitionType.CustomFolder;
            Parent = parent;
        }
        #endregion ### .ctor ...

        #region ### XML properties ...

        /// <summary>
        /// Parent object for hierarchical structures
        /// </summary>
        [XmlIgnore]
        public SymbolsPaletteCustomFolder Parent
        {
            get => _parent;
            set
            {
                _parent = value;
                // Assigning a parent replaces any ContentFilter set earlier; a null parent clears
                // it.
                ContentFilter = _parent?.ContentFilter;
            }
        }

        /// <summary>
        /// Value of folder
        /// </summary>
        [XmlIgnore]
        public string Folder
        {
            get => FolderInternal;
            set
            {
                FolderInternal = value;
                // Name follows the last path segment, e.g. C:\Symbols\Valves gives Valves; a path
                // ending in a separator gives an empty name, and a null path gives "???".
                if (FolderInternal != null)
                    Name = Path.GetFileName(FolderInternal);
                else
                    Name = "???";
            }
        }

        #endregion ### XML properties ...
    }
}
