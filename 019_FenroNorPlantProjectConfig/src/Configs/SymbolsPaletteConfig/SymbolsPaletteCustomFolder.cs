using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    /// <summary>
    /// A custom folder of the symbols palette: a folder on disk whose files (drawings and images,
    /// narrowed by a content filter) are offered as symbols under a class of the palette.
    /// </summary>
    [Serializable]
    public class SymbolsPaletteCustomFolder : SymbolsPaletteCustomObject
    {
        /// <summary>Image file extensions (lower case, without the dot) a folder shows as symbols.</summary>
        public static List<string> AllowedImages { get; } = new List<string> { "bmp", "gif", "jpg", "jpeg", "png", "tif", "tiff" };

        public SymbolsPaletteCustomFolder()
        {
            CustomObjectType = CustomObjectType.Folder;
        }

        /// <summary>Whether two keys (names of options or arguments) are the same, without case.</summary>
        public static bool IsEqualKey(string first, string second)
        {
            return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }

        [XmlIgnore]
        public ClassDefinitionType ClassDefinitionType { get; set; } = ClassDefinitionType.CustomFolder;

        /// <summary>The kind of class the folder is shown under.</summary>
        [XmlAttribute("parentType")]
        public ClassDefinitionType ParentType { get; set; }

        /// <summary>The folder on disk, possibly with path variables.</summary>
        [XmlAttribute("folder")]
        public string FolderInternal { get; set; }

        [XmlIgnore]
        public string Folder
        {
            get => FolderInternal;
            set => FolderInternal = value;
        }

        /// <summary>File patterns separated by ';' (e.g. "*.dwg;*.png"); empty shows every allowed file.</summary>
        [XmlAttribute("contentFilter")]
        public string ContentFilter { get; set; }

        [XmlIgnore]
        public List<string> ContentFilterList => string.IsNullOrWhiteSpace(ContentFilter)
            ? new List<string>()
            : ContentFilter.Split(';').Select(o => o.Trim()).Where(o => o.Length > 0).ToList();

        [XmlAttribute("showThumbnail")]
        public bool ShowThumbnail { get; set; }

        [XmlAttribute("showAllFiles")]
        public bool ShowAllFiles { get; set; }

        [XmlAttribute("hideKnownExtension")]
        public bool HideKnownExtension { get; set; }

        [XmlIgnore]
        public SymbolsPaletteCustomFolder SaveCopy { get; set; }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public SymbolsPaletteCustomFolder Clone(bool makeSaveCopy = false)
        {
            SymbolsPaletteCustomFolder clone = (SymbolsPaletteCustomFolder)MemberwiseClone();
            clone.Name = Name?.StringCopy();
            clone.FolderInternal = FolderInternal?.StringCopy();
            clone.ContentFilter = ContentFilter?.StringCopy();
            clone.SaveCopy = makeSaveCopy ? (SymbolsPaletteCustomFolder)MemberwiseClone() : null;
            return clone;
        }

        public override string ToString()
        {
            return $"{base.ToString()}, <{Name}>, <{Folder}>";
        }
    }
}
