/*
 * Describes one palette category: a display name, the class names it groups, and a GUID kept in
 * the XML id attribute. Clone and AssignFrom make deep copies that keep the GUID. MakeSaveCopy
 * stores such a copy as a snapshot. Compare defines value equality, which the Equals overloads and
 * the == and != operators all use, and which the collection relies on for change detection.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig.V0;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig.V0
{
    [Serializable]
    [XmlRoot("Category")]
    public class SymbolsPaletteCategory
    {
        // for save
        private SymbolsPaletteCategory _saveCopy;
        private SymbolsPaletteCategories _parent;
        /// <summary>
        /// Each new instance gets a fresh GUID; deserialization and AssignFrom overwrite it through
        /// the setter, so clones and reloaded entries keep their identity.
        /// </summary>
        private System.Guid _categoryGuid = System.Guid.NewGuid();

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; name and class list start empty
        /// rather than null.
        /// </summary>
        public SymbolsPaletteCategory()
        {
            Name = string.Empty;
            ClassesNames = new List<string>();
        }

        public SymbolsPaletteCategory(string name)
        {
            Name = name;
            ClassesNames = new List<string>();
        }

        public string Name { get; set; }
        public List<string> ClassesNames { get; set; }
        [XmlAttribute("id")]
        public System.Guid CategoryGuid 
        { 
            get => _categoryGuid;
            set => _categoryGuid = value; 
        }

        private static log4net.ILog Log { get { return FenroNor.PlantToolLogger.LogHelper.Log(); } }

        [XmlIgnore]
        public SymbolsPaletteCategories Parent { get { return _parent; } set { _parent = value; } }

        [XmlIgnore]
        public bool HasErrors 
        { 
            get 
            { 
                return false; 
            } 
        }

        [XmlIgnore]
        public SymbolsPaletteCategory SaveCopy { get { return _saveCopy; } set { _saveCopy = value; } }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public SymbolsPaletteCategory Clone(bool makeSaveCopy = false)
        {
            var result = new SymbolsPaletteCategory();
            result.AssignFrom(this, makeSaveCopy);
            return result;
        }

        public void AssignFrom(SymbolsPaletteCategory src, bool makeSaveCopy = false)
        {
            Name = src.Name.StringCopy();
            // A new list is built so the copy never shares the source's list; a null source list
            // yields an empty one. Parent and SaveCopy are not copied, and the makeSaveCopy flag
            // does not change what is copied. A copy gets its Parent when it is added through
            // AddCategory.
            ClassesNames = new List<string>();
            if (src.ClassesNames != null)
            {
                foreach (var item in src.ClassesNames)
                {
                    ClassesNames.Add(item.StringCopy());
                }
            }
            CategoryGuid = src.CategoryGuid;
        }

        public override string ToString()
        {
            return $"SymbolsPaletteCategory <{Name}>, {CategoryGuid}";
        }
        public bool Compare(SymbolsPaletteCategory second)
        {
            if ((object)second == null)
            {
                return false;
            }

            // Name and GUID must both match, so two categories with the same name but different
            // ids differ.
            if (this.Name != second.Name || this.CategoryGuid != second.CategoryGuid)
            {
                return false;
            }

            // After the counts match, each name in second must appear in this list. Order is
            // ignored: ["A","B"] equals ["B","A"].
            if (this.ClassesNames.Count != second.ClassesNames.Count)
            {
                return false;
            }

            foreach (var item in second.ClassesNames)
            {
                if (!this.ClassesNames.Contains(item))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same null rules as the collection: both null are equal, one null is unequal. Otherwise
        /// both arguments are cast, so a non-matching type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            return ((SymbolsPaletteCategory)first).Compare((SymbolsPaletteCategory)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is SymbolsPaletteCategory && Compare((SymbolsPaletteCategory)second);
        }

        public static bool operator ==(SymbolsPaletteCategory first, SymbolsPaletteCategory second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(SymbolsPaletteCategory first, SymbolsPaletteCategory second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Folds the name, each class name in order, then the GUID, each step as hash * 3 XOR
            // part; null strings add 0. A null name with no class names gives 21, then 63 ^ the
            // GUID hash.
            int hash = 7;
            hash = (hash * 3) ^ (this.Name != null ? this.Name.GetHashCode() : 0);
            if (this.ClassesNames != null)
            {
                foreach (var item in this.ClassesNames)
                {
                    hash = (hash * 3) ^ (item != null ? item.GetHashCode() : 0);
                }
            }
            hash = (hash * 3) ^ this.CategoryGuid.GetHashCode();

            return hash;
        }
    }
}
