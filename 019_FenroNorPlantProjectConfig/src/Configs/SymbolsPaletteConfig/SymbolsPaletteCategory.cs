/*
 * Holds one symbol palette category (a name, an identifier and a list of class names) and
 * serializes it to XML as a Category element with name and id attributes. Instances are built
 * empty, from a name, or migrated from the V0 and V1 category types, whose CategoryGuid becomes
 * the Identifier. Clone, MakeSaveCopy and the AssignFrom overloads copy only Name, ClassesNames
 * and Identifier, so links such as Parent and ParentDefinition stay with the original. Equality
 * compares the same three values, matching class names regardless of order.
 */
using System;
using log4net;
using System.Xml.Serialization;
using System.Collections.Generic;
using SUE = FenroNor.PlantToolsCommon.StringExtensions;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    [Serializable]
    [XmlRoot("Category")]
    public class SymbolsPaletteCategory
    {
        /// <summary>
        /// Each new instance gets a fresh Guid. AssignFrom replaces it, and so does an id attribute
        /// read during XML deserialization.
        /// </summary>
        private Guid _identifier = Guid.NewGuid();

        private SymbolsPaletteCategory _saveCopy;
        private SymbolsPaletteCategories _parent;

        private SymbolsPaletteCategory _parentDefinition;

        private static ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        public SymbolsPaletteCategory() 
        {
            Name = string.Empty;
            ClassesNames = new List<string>();
        }

        public SymbolsPaletteCategory(String name)
        {
            Name = name;
            ClassesNames = new List<string>();
        }

        /// <summary>
        /// ClassesNames is not created here because AssignFrom always builds a new list, even when
        /// the V0 or V1 source list is null.
        /// </summary>
        public SymbolsPaletteCategory(V0.SymbolsPaletteCategory prevSetting)
        {
            AssignFrom(prevSetting);
        }
        public SymbolsPaletteCategory(V1.SymbolsPaletteCategory prevSetting)
        {
            AssignFrom(prevSetting);
        }


        [XmlAttribute("name")]
        public String Name { get; set; }

        public List<String> ClassesNames { get; set; }

        [XmlAttribute("id")]
        public Guid Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        [XmlIgnore]
        public SymbolsPaletteCategories Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }


        [XmlIgnore]
        public SymbolsPaletteCategory ParentDefinition
        {
            get { return _parentDefinition; }
            set { _parentDefinition = value; }
        }
        [XmlIgnore]
        public Boolean IsBaseHidden { get; set; }

        /// <summary>
        /// Walks up the ParentDefinition chain and returns true when any ancestor has IsBaseHidden
        /// set. For A -&gt; B -&gt; C where only C.IsBaseHidden is set, B and A both report true,
        /// while C reports false because it has no ParentDefinition.
        /// </summary>
        [XmlIgnore]
        public Boolean IsChildHidden
        {
            get
            {
                Boolean result = false;
                if (ParentDefinition != null)
                {
                    result = ParentDefinition.IsBaseHidden || ParentDefinition.IsChildHidden;
                }
                return result;
            }
        }

        [XmlIgnore]
        public Boolean HasErrors { get { return false; } }

        [XmlIgnore]
        public SymbolsPaletteCategory SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// The stored copy gets its own ClassesNames list, so later edits to this category leave it
        /// unchanged. The copy's own Parent, ParentDefinition and SaveCopy start out null.
        /// </summary>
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

        /// <summary>
        /// Replaces rather than appends. ClassesNames becomes a new list, which is empty when the
        /// source list is null, and each name passes through SUE.StringCopy. Parent,
        /// ParentDefinition, IsBaseHidden and SaveCopy on this instance are left as they were.
        /// </summary>
        public void AssignFrom(SymbolsPaletteCategory src, bool makeSaveCopy = false)
        {
            Name = SUE.StringCopy(src.Name);
            ClassesNames = new List<string>();
            if (src.ClassesNames != null)
            {
                foreach (var name in src.ClassesNames)
                {
                    ClassesNames.Add(SUE.StringCopy(name));
                }
            }
            Identifier = src.Identifier;
        }

        public void AssignFrom(V0.SymbolsPaletteCategory src, bool makeSaveCopy = false)
        {
            Name = SUE.StringCopy(src.Name);
            ClassesNames = new List<string>();
            if (src.ClassesNames != null)
            {
                foreach (var name in src.ClassesNames)
                {
                    ClassesNames.Add(SUE.StringCopy(name));
                }
            }
            Identifier = src.CategoryGuid;
        }

        public void AssignFrom(V1.SymbolsPaletteCategory src, bool makeSaveCopy = false)
        {
            Name = SUE.StringCopy(src.Name);
            ClassesNames = new List<string>();
            if (src.ClassesNames != null)
            {
                foreach (var name in src.ClassesNames)
                {
                    ClassesNames.Add(SUE.StringCopy(name));
                }
            }
            Identifier = src.CategoryGuid;
        }

        public override string ToString()
        {
            return $"SymbolsPaletteCategory <{Name}>, {Identifier}";
        }

        /// <summary>
        /// Name and Identifier must match exactly. Class names are then checked by count and by
        /// finding each of the second's names here, so ["B","A"] matches ["A","B"]. Both
        /// ClassesNames lists must be non-null, because Count is read without a check.
        /// </summary>
        public bool Compare(SymbolsPaletteCategory second)
        {
            bool result = true;

            if (second == null)
            {
                return false;
            }
            if (Name != second.Name || Identifier != second.Identifier)
                return false;
            if (ClassesNames.Count != second.ClassesNames.Count)
                return false;
            foreach (var className in second.ClassesNames)
            {
                if (!ClassesNames.Contains(className))
                    return false;
            }
            return result;
        }

        /// <summary>
        /// The parameters are typed Object, so these null checks use reference equality and do not
        /// re-enter the overloaded == operators, which route here. Both arguments are then cast to
        /// SymbolsPaletteCategory.
        /// </summary>
        public static bool Equals(Object first, Object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;

            return ((SymbolsPaletteCategory)first).Compare((SymbolsPaletteCategory)second);
        }
        public override bool Equals(Object second)
        {
            if (second == null)
                return false;
            return second is SymbolsPaletteCategory && Compare((SymbolsPaletteCategory)second);
        }

        public static bool operator ==(SymbolsPaletteCategory first, SymbolsPaletteCategory second)
        {
            return SymbolsPaletteCategory.Equals(first, second);
        }
        public static bool operator !=(SymbolsPaletteCategory first, SymbolsPaletteCategory second)
        {
            return !SymbolsPaletteCategory.Equals(first, second);
        }

        /// <summary>
        /// Operator precedence makes each step (hash * 3) ^ value. With a null Name and no class
        /// names, 7*3 ^ 0 gives 21, and then 21*3 = 63 is XORed with the Identifier hash. Overflow
        /// wraps in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = hash * 3 ^ (Name != null ? Name.GetHashCode() : 0);
            if (ClassesNames != null)
            {
                foreach (var cat in ClassesNames)
                {
                    hash = hash * 3 ^ (cat != null ? cat.GetHashCode() : 0);
                }
            }
            hash = hash * 3 ^ Identifier.GetHashCode();

            return hash;
        }
    }
}
