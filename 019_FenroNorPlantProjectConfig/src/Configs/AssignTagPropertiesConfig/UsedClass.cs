/*
 * An XML-serializable entry that holds a name and a list of property entries, with in-memory
 * change tracking and value equality. XmlSerializer follows the ShouldSerializeProperties naming
 * convention, so a null or empty list is left out of the output. MakeSaveCopy stores a Clone as a
 * snapshot. HasChanges compares the instance with that snapshot through the overloaded !=
 * operator, which goes to static Equals and then Compare. MakeSaveCopy must run first, because
 * while SaveCopy is null HasChanges reports true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig
{
    [Serializable]
    [XmlRoot("UsedClass")]
    public class UsedClass
    {
        /// <summary>
        /// Snapshot taken by MakeSaveCopy and used as the baseline for HasChanges.
        /// </summary>
        private UsedClass _saveCopy;
        private List<UsedProperty> _properties;

        private static log4net.ILog Log { get => PlantToolLogger.LogHelper.Log(); }
        public UsedClass()
        {
            Name = null;
            Properties = new List<UsedProperty>();
            SortKey = null;
        }
        public UsedClass(string name)
        {
            Name = name;
            Properties = new List<UsedProperty>();
        }

        #region Serializable

        [XmlAttribute]
        public string Name
        {
            get;
            set;
        }

        [XmlArray("Properties")]
        [XmlArrayItem("UsedProperty")]
        public List<UsedProperty> Properties
        {
            // Each read drops entries whose ShouldSerializeUsedProperty is false and stores the
            // filtered copy back, so a reference you hold is the backing list only until the next
            // read. A null backing list stays null.
            get
            {
                return _properties = _properties
                    ?.Where(o => o.ShouldSerializeUsedProperty())
                    .ToList();
            }
            set { _properties = value; }
        }

        /// <summary>
        /// XmlSerializer calls this by naming convention, and false omits the Properties element.
        /// </summary>
        public bool ShouldSerializeProperties()
        {
            return Properties is not null && Properties.Count > 0;
        }

        public bool ShouldSerializeUsedClass()
        {
            return ShouldSerializeProperties();
        }

        #endregion

        #region NonSerializable

        [XmlIgnore] public string SortKey { get; set; }
        
        [XmlIgnore]
        public UsedClass SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }
        public bool HasChanges()
        {
            // The != operator runs Compare against the snapshot, so a changed name, sort key or
            // property count, or a different property at the same index, counts as a change.
            bool hasChanges = this != SaveCopy;

            return hasChanges ? hasChanges : AreTablesMissing();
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
        public UsedClass Clone(bool makeSaveCopy = false)
        {
            UsedClass clone = new UsedClass();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }
        public void AssignFrom(UsedClass src, bool makeSaveCopy = false)
        {
            Name = src.Name.StringCopy();
            SortKey = src.SortKey.StringCopy();
            // A null source list leaves this instance's current list in place instead of clearing
            // it.
            if (src.Properties is not null)
            {
                Properties = new List<UsedProperty>();
                foreach (UsedProperty o in src.Properties)
                {
                    Properties.Add(o?.Clone(false));
                }
            }
        }
        public bool Compare(UsedClass second)
        {
            if (second is null) { return false; }
            if ((Name != second.Name)) { return false; }
            if ((SortKey != second.SortKey)) { return false; }
            // Entries are matched by index with UsedProperty's != operator, so order matters: [A,
            // B] and [B, A] are unequal.
            if ((Properties is not null) && (second.Properties is not null))
            {
                if ((Properties.Count != second.Properties.Count)) { return false; }
                for (int i = 0; (i < Properties.Count); i = (i + 1))
                {
                    if (Properties[i] != second.Properties[i]) { return false; }
                }
            }
            else if (((Properties is null) && (second.Properties is not null))
                        || ((Properties is not null) && (second.Properties is null)))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Backs == and !=. Two nulls are equal and one null is not; otherwise both are cast to
        /// UsedClass and compared.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if ((first is null) && (second is null)) { return true; }
            if ((first is null)) { return false; }
            if ((second is null)) { return false; }
            return ((UsedClass)first).Compare(((UsedClass)second));
        }
        public override bool Equals(System.Object second)
        {
            if (second is null) { return false; }
            return ((second is UsedClass) && Compare(((UsedClass)second)));
        }
        public static bool operator ==(UsedClass first, UsedClass second) { return Equals(first, second); }
        public static bool operator !=(UsedClass first, UsedClass second) { return !Equals(first, second); }
        /// <summary>
        /// Multiplies by 3 before each XOR so that entry order changes the result. A null Name or
        /// SortKey makes the lifted XOR null, which resets the running value to 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = ((hash * 3) ^ Name?.GetHashCode()) ?? 0;
            hash = ((hash * 3) ^ SortKey?.GetHashCode()) ?? 0;
            if (Properties is not null)
            {
                foreach (var entry in Properties)
                {
                    hash = ((hash * 3) ^ ((entry != null) ? entry.GetHashCode() : 0));
                }
            }
            return hash;
        }
        #endregion

    }
}
