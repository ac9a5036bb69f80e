/*
 * Represents a palette entry backed by a file path, serialized to XML under the CustomFolderItem
 * root. Only the base fields and FilePath are written; the images, the loaded flag and the parent
 * folder are runtime-only. Setting FilePath also sets DisplayName. Clone and MakeSaveCopy build
 * copies through AssignFrom. Compare, Equals, == and != then test the current state against a copy
 * field by field, including the parent folder and the image references.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;

using System.Diagnostics.CodeAnalysis;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    [Serializable]
    [XmlRoot("CustomFolderItem")]
    public class SymbolsPaletteCustomFolderItemObject : SymbolsPaletteCustomObject
    {
        /// <summary>
        /// Holds the clone made by MakeSaveCopy; it stays null until that is called.
        /// </summary>
        private SymbolsPaletteCustomFolderItemObject? _saveCopy;

        private string? _filePath;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor; FilePath and the base fields are
        /// filled in afterwards from the XML.
        /// </summary>
        public SymbolsPaletteCustomFolderItemObject()
        {
            CustomObjectType = FenroNor.ElriTor.CustomObjectType.FolderItem;
        }
        public SymbolsPaletteCustomFolderItemObject(string filePath)
        {
            CustomObjectType = FenroNor.ElriTor.CustomObjectType.FolderItem;
            // Goes through the setter so DisplayName is derived as well, e.g. "C:\sym\Valve.dwg"
            // gives "Valve".
            FilePath = filePath;
        }
        public string? FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                // A null or whitespace-only path clears DisplayName to null rather than leaving
                // the previous name.
                DisplayName = !string.IsNullOrWhiteSpace(_filePath) ? Path.GetFileNameWithoutExtension(_filePath) : null;
            }
        }

        /// <summary>
        /// XmlIgnore keeps these runtime values out of the saved XML, so they are empty after
        /// deserialization until set again.
        /// </summary>
        [XmlIgnore]
        public Image? Icon { get; set; }
        [XmlIgnore]
        public Image? ThumbNail { get; set; }
        [XmlIgnore]
        public bool ThumbnailLoaded { get; set; }
        /// <summary>
        /// A clone does not share this folder object; AssignFrom gives it the result of
        /// Parent.Clone(false).
        /// </summary>
        [XmlIgnore]
        public SymbolsPaletteCustomFolder? Parent { get; set; }

        public override string ToString()
        {
            return $"{base.ToString()}, <{Name}>, <{Identifier}>";
        }

        /// <summary>
        /// Folder items have no error state here, so this is always false.
        /// </summary>
        [XmlIgnore]
        public bool HasErrors { get { return false; } }

        [XmlIgnore]
        public SymbolsPaletteCustomFolderItemObject? SaveCopy
        {
            get { return _saveCopy; }
            set
            {
                _saveCopy = value;
            }
        }

        /// <summary>
        /// Clone(true) first makes the parent folder take its own save copy, then the item's clone
        /// is stored.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }
        
        public SymbolsPaletteCustomFolderItemObject Clone(bool makeSaveCopy = false) 
        {
            // The clone starts from the parameterless constructor, and AssignFrom then overwrites
            // every copied field, CustomObjectType included.
            SymbolsPaletteCustomFolderItemObject rObject = new SymbolsPaletteCustomFolderItemObject();
            rObject.AssignFrom(this, makeSaveCopy);
            // AssignFrom does not copy CloneSource, so a clone of a clone points only at its
            // direct source.
            rObject.CloneSource = this;
            return rObject;
        }
        /// <summary>
        /// Strings are copied; the images are shared with the source, as Compare tests them by
        /// reference. The parent folder is cloned, and with makeSaveCopy the source's parent first
        /// takes its own save copy.
        /// </summary>
        public void AssignFrom(SymbolsPaletteCustomFolderItemObject src, bool makeSaveCopy = false)
        {
            Name = src.Name?.StringCopy();
            Identifier = src.Identifier;
            CustomObjectType = src.CustomObjectType;
            DarkPathSymbol = src.DarkPathSymbol?.StringCopy();
            LightPathSymbol = src.LightPathSymbol?.StringCopy();
            UseIdentImages = src.UseIdentImages;
            FilePath = src.FilePath?.StringCopy();
            Icon = src.Icon;
            ThumbNail = src.ThumbNail;
            ThumbnailLoaded = src.ThumbnailLoaded;
            if (makeSaveCopy)
            {
                src.Parent?.MakeSaveCopy();
            }
            Parent = src.Parent?.Clone(false);
        }

        [XmlIgnore] public SymbolsPaletteCustomFolderItemObject? CloneSource { get; set; }
        /// <summary>
        /// Icon and ThumbNail are compared by reference, which a clone shares with its source;
        /// Parent is compared through the folders' own operator.
        /// </summary>
        public bool Compare(SymbolsPaletteCustomFolderItemObject? second)
        {
            // A null argument is never equal. CloneSource and SaveCopy are not compared.
            if (second == null) return false;
            if ((Name != second.Name) ||
                (Identifier != second.Identifier) ||
                (CustomObjectType != second.CustomObjectType) ||
                (DarkPathSymbol != second.DarkPathSymbol) ||
                (LightPathSymbol != second.LightPathSymbol) ||
                (UseIdentImages != second.UseIdentImages) ||
                (FilePath != second.FilePath) ||
                (Icon != second.Icon) ||
                (ThumbNail != second.ThumbNail) ||
                (ThumbnailLoaded != second.ThumbnailLoaded) ||
                (Parent != second.Parent)
                ) return false;
            return true;
        }
        public static bool Equals(object? first, object? second)
        {
            // Two nulls are equal and one null is not. The casts throw InvalidCastException when
            // either argument is another type.
            if ((first == null) && (second == null)) return true;
            if (first == null) return false;
            if (second == null) return false;

            return ((SymbolsPaletteCustomFolderItemObject)first).Compare((SymbolsPaletteCustomFolderItemObject)second);
        }

        public override bool Equals(object? second)
        {
            if (second == null) return false;

            // Objects of another type compare unequal here instead of throwing.
            return (second is SymbolsPaletteCustomFolderItemObject) && Compare((SymbolsPaletteCustomFolderItemObject)second);
        }
        /// <summary>
        /// The operators route through the static Equals, so a null on either side is handled
        /// before Compare is called.
        /// </summary>
        public static bool operator ==(SymbolsPaletteCustomFolderItemObject first, SymbolsPaletteCustomFolderItemObject second) => Equals(first, second);
        public static bool operator !=(SymbolsPaletteCustomFolderItemObject first, SymbolsPaletteCustomFolderItemObject second) => !Equals(first, second);

        /// <summary>
        /// Each step multiplies the running value by 3 and XORs in the next field's hash, over the
        /// same fields Compare uses; a null field contributes 0.
        /// </summary>
        public override int GetHashCode() => ((((((((((((7 * 3) ^
                        (Name != null ? Name.GetHashCode() : 0)) * 3 ^
                        (Identifier != null ? Identifier.GetHashCode() : 0)) * 3 ^
                        (CustomObjectType != null ? CustomObjectType.GetHashCode() : 0)) * 3 ^
                        (DarkPathSymbol != null ? DarkPathSymbol.GetHashCode() : 0)) * 3 ^
                        (LightPathSymbol != null ? LightPathSymbol.GetHashCode() : 0)) * 3 ^
                        (UseIdentImages != null ? UseIdentImages.GetHashCode() : 0)) * 3 ^
                        (FilePath != null ? FilePath.GetHashCode() : 0)) * 3 ^
                        (Icon != null ? Icon.GetHashCode() : 0)) * 3 ^
                        (ThumbNail != null ? ThumbNail.GetHashCode() : 0)) * 3 ^
                        (ThumbnailLoaded != null ? ThumbnailLoaded.GetHashCode() : 0)) * 3 ^
                        (Parent != null ? Parent.GetHashCode() : 0));
    }
}
