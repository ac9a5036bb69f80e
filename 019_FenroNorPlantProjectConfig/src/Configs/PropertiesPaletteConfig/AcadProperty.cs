/*
 * Models the properties-palette configuration. ClassConfiguration holds a class's TabDefinition
 * list and tab order, GroupDefinition holds an ordered list of Property entries, and AcadProperty
 * and ClassProperty are the two Property kinds defined here. Every type follows the same editing
 * cycle: MakeSaveCopy stores a clone built by AssignFrom, edits then change the live object, and
 * HasChanges compares it to the snapshot with !=. Lists are copied element by element, so a
 * snapshot shares no list with the live object. XmlIgnore keeps snapshots and view-only state out
 * of the XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Serialization;
using System.Xml;

using log4net;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig
{
    [XmlRoot("AcadProperty")]
    public class AcadProperty : Property
    {
        static ILog Log { get { return LogHelper.Log(); } }
        private AcadProperty _saveCopy;

        [XmlIgnore]
        public AcadProperty SaveCopy { get { return _saveCopy; } set { _saveCopy = value; } }

        /// <summary>
        /// Reports a change when this differs by != from the snapshot; before MakeSaveCopy the
        /// comparison is against null. AreTablesMissing always returns false here.
        /// </summary>
        public override bool HasChanges()
        {
            bool retVal = (this != SaveCopy);
            return retVal ? retVal : AreTablesMissing();
        }

        public override bool AreTablesMissing()
        {
            return false;
        }
        public override bool HasErrors()
        {
            return false;
        }

        public override void MakeSaveCopy()
        {
            // Clone always builds an AcadProperty, so the as-cast yields the new object.
            SaveCopy = (Clone(true)) as AcadProperty;
        }

        public override bool IsValid()
        {

            return true;
        }

        public override Property Clone(bool makeSaveCopy = false)
        {
            AcadProperty clone = new AcadProperty();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Requires an AcadProperty: any other Property makes the as-cast null, and the first line
        /// then throws NullReferenceException. It copies five fields and does not read
        /// makeSaveCopy.
        /// </summary>
        public override void AssignFrom(Property source, bool makeSaveCopy = false)
        {
            AcadProperty src = (source as AcadProperty);
            Name = src.Name.StringCopy();
            DisplayName = src.DisplayName.StringCopy();
            IsInherited = src.IsInherited;
            Visible = src.Visible;
            PropertyGuid = src.PropertyGuid;
        }


    }

    [XmlRoot("ClassConfiguration")]
    public class ClassConfiguration
    {
        static ILog Log { get { return LogHelper.Log(); } }

        private ClassConfiguration _saveCopy;

        /// <summary>
        /// TabsOrder is not initialized here, so it stays null until it is set, cloned or
        /// deserialized. Compare treats a null TabsOrder as different from an empty one.
        /// </summary>
        public ClassConfiguration()
        {
            Tabs = new List<TabDefinition>();
            IgnoreTabs = new List<TabDefinition>();
        }

        [XmlAttribute]
        public string ClassName { get; set; }

        [XmlArray("Tabs")]
        [XmlArrayItem("TabDefinition")]
        public List<TabDefinition> Tabs { get; set; }

        /// <summary>
        /// Holds tab names as plain strings, separate from Tabs; nothing here keeps the two lists
        /// in step.
        /// </summary>
        [XmlArray("TabsOrder")]
        public List<string> TabsOrder { get; set; }

        /// <summary>
        /// Not written to XML and not looked at by Compare or GetHashCode, but AssignFrom still
        /// copies it.
        /// </summary>
        [XmlIgnore]
        public List<TabDefinition> IgnoreTabs { get; set; }

        /// <summary>
        /// Returns null when Tabs is null or the name is null or empty. Otherwise it returns the
        /// first tab whose Name equals tabName exactly, case-sensitive.
        /// </summary>
        public TabDefinition FindTabByName(string tabName)
        {
            if (Tabs == null || string.IsNullOrEmpty(tabName))
            {
                return null;
            }

            return Tabs.FirstOrDefault(o => o.Name.Equals(tabName));
        }
        [XmlIgnore]
        public ClassConfiguration SaveCopy { get { return _saveCopy; } set { _saveCopy = value; } }
        /// <summary>
        /// Same snapshot test as the property types; AreTablesMissing always returns false.
        /// </summary>
        public bool HasChanges()
        {
            bool retVal = this != SaveCopy;
            return retVal ? retVal : AreTablesMissing();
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
            ClassConfiguration clone = new ClassConfiguration();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// A list is replaced only when the source list is non-null. On a fresh clone, a null
        /// source list therefore leaves the constructor's empty Tabs and IgnoreTabs and a null
        /// TabsOrder. Null tab entries stay null through ?., and every other tab is cloned with
        /// Clone(false).
        /// </summary>
        public void AssignFrom(ClassConfiguration src, bool makeSaveCopy = false)
        {
            ClassName = src.ClassName.StringCopy();

            if (src.Tabs != null)
            {
                Tabs = new List<TabDefinition>();
                foreach (var tab in src.Tabs)
                {
                    Tabs.Add(tab?.Clone(false));
                }
            }

            if (src.TabsOrder != null)
            {
                TabsOrder = new List<string>();
                foreach (var tab in src.TabsOrder)
                {
                    TabsOrder.Add(tab.StringCopy());
                }
            }

            if (src.IgnoreTabs != null)
            {
                IgnoreTabs = new List<TabDefinition>();
                foreach (var tab in src.IgnoreTabs)
                {
                    IgnoreTabs.Add(tab?.Clone(false));
                }
            }
        }

        /// <summary>
        /// Tabs are matched by Name regardless of order. TabsOrder is checked in sequence, so
        /// reordering the tabs counts as a change.
        /// </summary>
        public bool Compare(ClassConfiguration second)
        {
            if (second == null)
            {
                return false;
            }

            // Ordinal comparison, so ClassName values that differ only in case count as different
            // classes.
            if (ClassName != second.ClassName)
            {
                return false;
            }

            if (Tabs != null && second.Tabs != null)
            {
                if (Tabs.Count != second.Tabs.Count)
                {
                    return false;
                }

                foreach (var baseTabDefinition in Tabs)
                {
                    // Finds the counterpart by Name, then relies on TabDefinition's own != for the
                    // field comparison.
                    var tabDefinition = second.Tabs.FirstOrDefault(o => o.Name.Equals(baseTabDefinition.Name));
                    if (tabDefinition == null || baseTabDefinition != tabDefinition)
                    {
                        return false;
                    }
                }
            }
            else if (Tabs == null && second.Tabs != null || Tabs != null && second.Tabs == null)
            {
                return false;
            }

            if (TabsOrder != null && second.TabsOrder != null)
            {
                if (TabsOrder.Count != second.TabsOrder.Count)
                {
                    return false;
                }

                for (int i = 0; i < TabsOrder.Count; i++)
                {
                    // Same names in the same order are required.
                    if (TabsOrder[i] != second.TabsOrder[i])
                    {
                        return false;
                    }
                }
            }
            else if (TabsOrder == null && second.TabsOrder != null || TabsOrder != null && second.TabsOrder == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object) and backs == and !=. Two nulls are equal, and a
        /// non-null argument of another type throws InvalidCastException.
        /// </summary>
        public static new bool Equals(object first, object second)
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
        /// This mixes in Tabs in sequence, while Compare ignores their order. Two objects that
        /// Compare as equal can still hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            // Example: a null ClassName with empty Tabs and a null TabsOrder gives (7 * 3) XOR 0 =
            // 21. Each tab or order entry after that multiplies by 3 and XORs in its own hash.
            int hashcode = 7;
            hashcode = (hashcode * 3) ^ (ClassName != null ? ClassName.GetHashCode() : 0);
            if (Tabs != null)
            {
                foreach (var tabDefinition in Tabs)
                {
                    hashcode = (hashcode * 3) ^ (tabDefinition != null ? tabDefinition.GetHashCode() : 0);
                }
            }
            if (TabsOrder != null)
            {
                foreach (var item in TabsOrder)
                {
                    hashcode = (hashcode * 3) ^ (item != null ? item.GetHashCode() : 0);
                }
            }
            return hashcode;
        }
    }

    /// <summary>
    /// Same structure as AcadProperty but typed to ClassProperty, the only kind that
    /// GroupDefinition.FindClassPropertyByName returns.
    /// </summary>
    [XmlRoot("ClassProperty")]
    public class ClassProperty : Property
    {
        static ILog Log { get { return LogHelper.Log(); } }
        private ClassProperty _saveCopy;

        [XmlIgnore]
        public ClassProperty SaveCopy { get { return _saveCopy; } set { _saveCopy = value; } }

        public override bool HasChanges()
        {
            bool retVal = (this != SaveCopy);
            return retVal ? retVal : AreTablesMissing();
        }

        public override bool AreTablesMissing()
        {
            return false;
        }
        public override bool HasErrors()
        {
            return false;
        }

        public override void MakeSaveCopy()
        {
            SaveCopy = (Clone(true)) as ClassProperty;
        }

        public override bool IsValid()
        {

            return true;
        }

        public override Property Clone(bool makeSaveCopy = false)
        {
            ClassProperty clone = new ClassProperty();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Requires a ClassProperty source; any other Property leaves src null, and the first
        /// assignment throws.
        /// </summary>
        public override void AssignFrom(Property source, bool makeSaveCopy = false)
        {
            ClassProperty src = (source as ClassProperty);
            Name = src.Name.StringCopy();
            DisplayName = src.DisplayName.StringCopy();
            IsInherited = src.IsInherited;
            Visible = src.Visible;
            PropertyGuid = src.PropertyGuid;
        }


    }

    [XmlRoot("GroupDefinition")]
    public class GroupDefinition
    {
        static ILog Log { get { return LogHelper.Log(); } }

        private GroupDefinition _saveCopy;

        /// <summary>
        /// Holds Guid.Empty until GroupGuid is first read or set; after that the value stays fixed
        /// for this instance.
        /// </summary>
        private Guid _groupGuid;

        /// <summary>
        /// Runtime-only list that is neither serialized nor compared, yet AssignFrom copies it.
        /// </summary>
        [XmlIgnore] public List<Property> IgnoreProperties { get; set; }

        public GroupDefinition()
        {
            Properties = new List<Property>();
            RemovedProperties = new List<string>();
            IgnoreProperties = new List<Property>();
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public bool IncludeAllPropertiesByDefault { get; set; }

        [XmlArray("Properties")]
        [XmlArrayItem("Property")]
        public List<Property> Properties { get; set; }

        /// <summary>
        /// Names are held as strings, and Compare treats them as a set of equal size rather than a
        /// sequence.
        /// </summary>
        [XmlArray("RemovedProperties")]
        public List<string> RemovedProperties { get; set; }

        /// <summary>
        /// IsCollapsed and IsInherited are kept out of the XML and are not checked by Compare, so
        /// toggling them never makes HasChanges true.
        /// </summary>
        [XmlIgnore]
        public bool IsCollapsed { get; set; }

        [XmlIgnore]
        public bool IsInherited { get; set; }


        /// <summary>
        /// Returns the first entry for which Property.Match reports a hit against the given
        /// property; the test is Match, not ==.
        /// </summary>
        public Property FindProperty(Property property)
        {
            if (Properties == null)
            {
                return null;
            }

            foreach (var item in Properties)
            {
                if (item.Match(property))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Skips AcadProperty and every other non-ClassProperty entry, so an AcadProperty with the
        /// same name is never returned. Names compare ordinal and case-sensitive.
        /// </summary>
        public Property FindClassPropertyByName(string propertyName)
        {
            if (Properties == null)
            {
                return null;
            }

            foreach (var item in Properties)
            {
                if (item is ClassProperty && item.Name == propertyName)
                {
                    return item;
                }
            }
            return null;
        }

        [XmlIgnore]
        public GroupDefinition SaveCopy { get { return _saveCopy; } set { _saveCopy = value; } }

        [XmlIgnore]
        public Guid GroupGuid
        {
            get
            {
                // Guid.Empty marks "not assigned", so the first read creates a random id. Reading
                // GroupGuid, including from GetHashCode, can therefore change the object's state.
                if (_groupGuid == Guid.Empty)
                {
                    _groupGuid = Guid.NewGuid();
                }
                return _groupGuid;
            }
            set
            {
                _groupGuid = value;
            }
        }

        public bool HasChanges()
        {
            bool retVal = this != SaveCopy;
            return retVal ? retVal : AreTablesMissing();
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

        public GroupDefinition Clone(bool makeSaveCopy = false)
        {
            GroupDefinition clone = new GroupDefinition();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        public void AssignFrom(GroupDefinition src, bool makeSaveCopy = false)
        {
            Name = src.Name.StringCopy();
            IncludeAllPropertiesByDefault = src.IncludeAllPropertiesByDefault;
            IsCollapsed = src.IsCollapsed;
            // Reading src.GroupGuid may first assign the source its id; the clone then carries
            // that same id.
            GroupGuid = src.GroupGuid;
            if (src.RemovedProperties != null)
            {
                RemovedProperties = new List<string>();
                foreach (var item in src.RemovedProperties)
                {
                    RemovedProperties.Add(item.StringCopy());
                }
            }

            if (src.Properties != null)
            {
                Properties = new List<Property>();
                foreach (var item in src.Properties)
                {
                    // Null entries stay null. Other entries go through the virtual Clone, so each
                    // copy keeps its concrete Property type.
                    Properties.Add(item != null ? item.Clone(false) : null);
                }
            }

            if (src.IgnoreProperties != null)
            {
                IgnoreProperties = new List<Property>();
                foreach (var item in src.IgnoreProperties)
                {
                    IgnoreProperties.Add(item != null ? item.Clone(false) : null);
                }
            }

        }

        /// <summary>
        /// Checks only Name, IncludeAllPropertiesByDefault, RemovedProperties and Properties;
        /// GroupGuid, IsCollapsed, IsInherited and IgnoreProperties play no part.
        /// </summary>
        public bool Compare(GroupDefinition second)
        {
            if (second == null)
            {
                return false;
            }

            if (Name != second.Name ||
                IncludeAllPropertiesByDefault != second.IncludeAllPropertiesByDefault)
            {
                return false;
            }

            if (RemovedProperties != null && second.RemovedProperties != null)
            {
                if (RemovedProperties.Count != second.RemovedProperties.Count)
                {
                    return false;
                }

                // Membership only: with duplicates, [a, a] against [a, b] passes, because the
                // counts match and each a is found in second.
                foreach (var item in RemovedProperties)
                {
                    if (!second.RemovedProperties.Contains(item))
                    {
                        return false;
                    }
                }
            }
            else if (RemovedProperties == null && second.RemovedProperties != null || RemovedProperties != null && second.RemovedProperties == null)
            {
                return false;
            }

            if (Properties != null && second.Properties != null)
            {
                if (Properties.Count != second.Properties.Count)
                {
                    return false;
                }

                // Positional, so the same properties in another order count as different, unlike
                // RemovedProperties.
                for (int i = 0; i < Properties.Count; i++)
                {
                    Property baseProperty = Properties[i];
                    Property property = second.Properties[i];
                    // A null entry in second always fails the check.
                    if (property == null || baseProperty != property)
                    {
                        return false;
                    }
                }
            }
            else if (Properties == null && second.Properties != null || Properties != null && second.Properties == null)
            {
                return false;
            }

            return true;
        }

        public static new bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            return ((GroupDefinition)first).Compare((GroupDefinition)second);

        }
        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return second is GroupDefinition && Compare((GroupDefinition)second);
        }
        public static bool operator ==(GroupDefinition first, GroupDefinition second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(GroupDefinition first, GroupDefinition second)
        {
            return !Equals(first, second);
        }
        /// <summary>
        /// Mixes in GroupGuid, which Compare ignores, so two separately built groups that Compare
        /// as equal usually hash differently. Reading GroupGuid here also assigns one if none is
        /// set.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = 7;
            hashcode = (hashcode * 3) ^ (Name != null ? Name.GetHashCode() : 0);
            hashcode = (hashcode * 3) ^ IncludeAllPropertiesByDefault.GetHashCode();
            hashcode = (hashcode * 3) ^ GroupGuid.GetHashCode();
            if (RemovedProperties != null)
            {
                foreach (var item in RemovedProperties)
                {
                    hashcode = (hashcode * 3) ^ (item != null ? item.GetHashCode() : 0);
                }
            }
            if (Properties != null)
            {
                foreach (var item in Properties)
                {
                    hashcode = (hashcode * 3) ^ (item != null ? item.GetHashCode() : 0);
                }
            }
            return hashcode;
        }
    }

}
