/*
 * Holds the palette layout for one class: a class name, a list of tab definitions and a list of
 * tab names that gives their order, all serialized to XML. Clone and AssignFrom make a deep copy
 * in which each tab is cloned, and MakeSaveCopy keeps such a copy so that HasChanges can compare
 * against it later. CloneAs and AssignAs build the matching ClassConfiguration of the
 * PropertiesPaletteConfig namespace. Equality, the == and != operators and the hash all rest on
 * Compare.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.V2
{
    [XmlRoot("ClassConfiguration")]
    public class ClassConfiguration
    {
        private ClassConfiguration _saveCopy;
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Only Tabs is created here. TabsOrder stays null until it is set or read from XML, and
        /// Compare treats null and an empty list as different.
        /// </summary>
        public ClassConfiguration()
        {
            Tabs = new List<TabDefinition>();
        }

        public string ClassName { get; set; }

        [XmlArray("Tabs")]
        [XmlArrayItem("TabDefinition")]
        public List<TabDefinition> Tabs { get; set; }

        [XmlArray("TabsOrder")]
        public List<string> TabsOrder { get; set; }

        /// <summary>
        /// Does a linear search that returns the first tab whose Name equals tabName under an
        /// ordinal string comparison. Returns null when Tabs is null or when no tab matches.
        /// </summary>
        public TabDefinition FindTabByName(string tabName)
        {
            if (Tabs == null)
                return null;

            foreach (var t in Tabs)
            {
                if (t.Name == tabName)
                    return t;
            }

            return null;
        }

        [XmlIgnore]
        public ClassConfiguration SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// With no SaveCopy, != compares a non-null object against null and reports a change.
        /// Otherwise the result is the negation of Compare.
        /// </summary>
        public bool HasChanges()
        {
            if (this != SaveCopy)
                return true;
            return AreTablesMissing();
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public ClassConfiguration Clone(bool makeSaveCopy = false)
        {
            var retVal = new ClassConfiguration();
            retVal.AssignFrom(this, makeSaveCopy);
            return retVal;
        }

        /// <summary>
        /// Each list is rebuilt only when the source list is non-null; otherwise this object keeps
        /// its current list. So a fresh clone of a source whose Tabs is null still has the empty
        /// list from the constructor. Null tab entries are copied as null.
        /// </summary>
        public void AssignFrom(ClassConfiguration src, bool makeSaveCopy = false)
        {
            ClassName = src.ClassName.StringCopy();
            if (src.Tabs != null)
            {
                Tabs = new List<TabDefinition>();
                foreach (var t in src.Tabs)
                    Tabs.Add(t?.Clone());
            }

            if (src.TabsOrder != null)
            {
                TabsOrder = new List<string>();
                foreach (var o in src.TabsOrder)
                    TabsOrder.Add(o.StringCopy());
            }
        }

        public PlantProjectConfig.Configs.PropertiesPaletteConfig.ClassConfiguration CloneAs(bool makeSaveCopy = false)
        {
            var retVal = new PlantProjectConfig.Configs.PropertiesPaletteConfig.ClassConfiguration();
            AssignAs(retVal, makeSaveCopy);
            return retVal;
        }

        /// <summary>
        /// clone is the target that gets filled. Each tab is converted with its own CloneAs.
        /// </summary>
        public void AssignAs(PlantProjectConfig.Configs.PropertiesPaletteConfig.ClassConfiguration clone,
            bool makeSaveCopy = false)
        {
            clone.ClassName = ClassName.StringCopy();
            if (Tabs != null)
            {
                clone.Tabs = new List<PlantProjectConfig.Configs.PropertiesPaletteConfig.TabDefinition>();
                foreach (var t in Tabs)
                    clone.Tabs.Add(t?.CloneAs());
            }

            if (TabsOrder != null)
            {
                clone.TabsOrder = new List<string>();
                foreach (var o in TabsOrder)
                    clone.TabsOrder.Add(o.StringCopy());
            }
        }

        /// <summary>
        /// Tabs are compared as a set keyed by name. The counts must be equal, and each tab here
        /// must find a same-named tab in second that its inequality operator accepts; for example,
        /// [A, B] against [B, A] compares equal. A null tab, or a null tab Name, in second makes
        /// the lookup throw.
        /// </summary>
        public bool Compare(ClassConfiguration second)
        {
            if (second is null)
                return false;
            if (ClassName != second.ClassName)
                return false;

            if (Tabs != null && second.Tabs != null)
            {
                if (Tabs.Count != second.Tabs.Count)
                    return false;
                foreach (var baseTabDefinition in Tabs)
                {
                    var compare = second.Tabs.FirstOrDefault(o => o.Name.Equals(baseTabDefinition.Name));
                    if (compare == null || baseTabDefinition != compare)
                        return false;
                }
            }
            else if ((Tabs == null && second.Tabs != null) || (Tabs != null && second.Tabs == null))
            {
                return false;
            }

            if (TabsOrder != null && second.TabsOrder != null)
            {
                if (TabsOrder.Count != second.TabsOrder.Count)
                    return false;
                // TabsOrder is compared position by position, so the same names in a
                // different order compare unequal.
                for (var i = 0; i < TabsOrder.Count; i++)
                {
                    if (TabsOrder[i] != second.TabsOrder[i])
                        return false;
                }
            }
            else if ((TabsOrder == null && second.TabsOrder != null) ||
                     (TabsOrder != null && second.TabsOrder == null))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object) within this class, so the operators reach this
        /// version. Two nulls are equal and a single null is not. An argument that is not a
        /// ClassConfiguration fails the cast with InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            return ((ClassConfiguration)first).Compare((ClassConfiguration)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return second is ClassConfiguration && Compare((ClassConfiguration)second);
        }

        public static bool operator ==(ClassConfiguration first, ClassConfiguration second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(ClassConfiguration first, ClassConfiguration second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Starts at 7 and folds in each value as hash * 3 XOR value, with overflow allowed by
        /// unchecked. For example, a null ClassName with empty lists gives 7 * 3 ^ 0 = 21.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 7;
                hash = hash * 3 ^ (ClassName != null ? ClassName.GetHashCode() : 0);
                if (Tabs != null)
                {
                    foreach (var t in Tabs)
                        hash = hash * 3 ^ (t != null ? t.GetHashCode() : 0);
                }

                if (TabsOrder != null)
                {
                    foreach (var o in TabsOrder)
                        hash = hash * 3 ^ (o != null ? o.GetHashCode() : 0);
                }

                return hash;
            }
        }
    }
}
