/*
 * Groups the part class definitions for one level of bolt detail, either a bolt set or single
 * parts, and serializes them as a "type" attribute plus a ClassDefinitions list of Class elements.
 * Editing only flags part types as new or deleted, and PrepareForSave drops the deleted ones
 * before writing. MakeSaveCopy clones the level and, through AssignFrom, also snapshots each part
 * type. HasChanges and Compare then match the current list against that snapshot by class name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig
{
    #region Class BoltCalculationSettingsLevelOfDetails
    public class BoltCalculationSettingsLevelOfDetails
    {
        public BoltCalculationSettingsLevelOfDetails()
        {
        }

        /// <summary>
        /// XmlSerializer writes the member name, BoltSet or SingleParts, into the type attribute.
        /// </summary>
        public enum LevelType { BoltSet = 0, SingleParts = 1 }
        
        #region Properties


        // Unique Guid used for identifying levels uniquely
        [XmlIgnore]
        public Guid BoltCalculationSettingsLevelOfDetailsGuid = Guid.NewGuid();

        private LevelType _boltLevel;

        [XmlAttribute("type")]
        public LevelType BoltLevel
        {
            get { return _boltLevel; }
            set { _boltLevel = value; }
        }

        private List<BoltCalculationSettingsBoltPartType> _partClasses;
        
        [XmlArray("ClassDefinitions")]
        [XmlArrayItem("Class")]
        public List<BoltCalculationSettingsBoltPartType> PartClasses
        {
            // Creates an empty list on first read, also after the setter stored null, so reading
            // PartClasses never yields null; AssignFrom relies on this.
            get
            {
                if (_partClasses == null)
                {
                    _partClasses = new List<BoltCalculationSettingsBoltPartType>();
                }
                return _partClasses;
            }
            set
            {
                _partClasses = value;
            }
        }
        #region PrepareForSave()

        /// <summary>
        /// Builds a new list without deleted entries, including ones that were also new; any other
        /// reference to the old list still holds them.
        /// </summary>
        public void PrepareForSave()
        {
            // Remove deleted from list.
            _partClasses = PartClasses.Where(o => !o.IsDeleted).ToList();
        }

        #endregion


        // Indexer for PartClasses
        [XmlIgnore]
        public BoltCalculationSettingsBoltPartType this[string className]
        {
            get
            {
                if (PartClasses == null)
                {
                    return null;
                }
                // Single throws when no entry or more than one entry has this name; both cases
                // give null, so a duplicate name looks the same as a missing one.
                try
                {
                    return PartClasses.Single(o => o.ClassName == className);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasClasses
        {
            get
            {
                // Counts every entry, including ones flagged deleted.
                return (PartClasses != null && PartClasses.Count > 0);
            }
        }
        #endregion

        #region UI/designer-only extras (not serialized)

        /// <summary>
        /// UI-only index; AssignFrom does not copy it and Compare does not read it.
        /// </summary>
        private int m_mastSelectedChildItem = 0;

        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LastSelectedChildItem
        {
            get { return m_mastSelectedChildItem; }
            set { m_mastSelectedChildItem = value; }
        }
        #region HasChanges
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChanges
        {
            // With no snapshot the level counts as changed; otherwise only a failed Compare
            // against SaveCopy marks it changed.
            get
            {
                // Check if this struct is any different from the last SAVE copy.
                bool changed = true;
                if (SaveCopy != null)
                {
                    changed = !Equals(this, SaveCopy);
                }
                return changed;
            }
        }
        #endregion

        #region HasErrors

        public bool HasErrors
        {
            get
            {
                // Well, if we have no classes, there is no errors
                if (PartClasses == null)
                {
                    return false;
                }

                // check all classes, and if there is any error - return true
                foreach (BoltCalculationSettingsBoltPartType pc in PartClasses)
                {
                    if (pc.IsDeleted)
                    {
                        continue;
                    }

                    if (pc.HasErrors)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #region IsValid()
        public bool IsValid()
        {
            return true;
        }
        #endregion

        #endregion

        #region HasDeleted & HasNew

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasDeleted
        {
            get
            {
                bool hasStuff = false;
                if (PartClasses != null)
                {
                    // Entries flagged both new and deleted count here as well.
                    hasStuff = PartClasses.Where(o => o.IsDeleted).ToList().Count > 0;
                }
                return hasStuff;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasNew
        {
            get
            {
                if (PartClasses != null)
                {
                    // Entries added and then deleted again still count as new.
                    return PartClasses.Where(o => o.IsNew).ToList().Count > 0;
                }
                return false;
            }
        }
        #endregion

        #endregion

        #region SaveCopy - used for check changes (not serialized)
        private BoltCalculationSettingsLevelOfDetails _saveCopy = null;
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoltCalculationSettingsLevelOfDetails SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }
        #endregion

        #region MakeSaveCopy()

        public void MakeSaveCopy()
        {
            // Passing true gives every current part type its own SaveCopy while the clone becomes
            // the level's SaveCopy, so level and part-type change tracking restart together.
            SaveCopy = Clone(true);
        }

        #endregion

        #region Assignment et. al.

        #region Clone()
        public BoltCalculationSettingsLevelOfDetails Clone(bool makeSaveCopy = false)
        {
            BoltCalculationSettingsLevelOfDetails obj = new BoltCalculationSettingsLevelOfDetails();
            obj.AssignFrom(this, makeSaveCopy);
            return obj;
        }
        #endregion
        #region AssignFrom()
        /// <summary>
        /// Copies the Guid, level and a clone of each part type; LastSelectedChildItem and SaveCopy
        /// stay as they were.
        /// </summary>
        public void AssignFrom(BoltCalculationSettingsLevelOfDetails src, bool makeSaveCopy = false)
        {
            BoltCalculationSettingsLevelOfDetailsGuid = src.BoltCalculationSettingsLevelOfDetailsGuid;

            BoltLevel = src.BoltLevel;
            // The next PartClasses read creates a fresh list, so this instance stops sharing the
            // list object it held before.
            PartClasses = null;
            foreach (BoltCalculationSettingsBoltPartType pt in src.PartClasses)
            {
                // A null entry in the source stays null in the copy.
                PartClasses.Add(pt?.Clone());
                if (makeSaveCopy)
                {
                    // The snapshot is taken on the source part type, not on its clone.
                    pt?.MakeSaveCopy();
                }
            }
        }
        #endregion

        #region Compare()
        public bool Compare(BoltCalculationSettingsLevelOfDetails second)
        {
            if ((object)second == null)
            {
                return false;
            }
            // The filter keeps every part type except those flagged both new and deleted. The kept
            // count must equal second's full count, and each kept item must equal second's entry
            // of the same name; a missing or duplicate name gives null and fails. Example: current
            // A untouched, B new and C new-and-deleted against a snapshot holding only A keeps two
            // items against one, so the levels differ.
            return (BoltLevel == second.BoltLevel && (
                        // Either PartClasses are the same
                        (PartClasses.ToList().Where(o => (
                            // Part class is neither new nor deleted
                            (o.IsNew == false && o.IsDeleted == false) ||
                            // Part class is just added (and not deleted again)
                            (o.IsNew == true && o.IsDeleted == false) ||
                            // Part class is deleted (and was in the original)
                            (o.IsNew == false && o.IsDeleted == true)
                            )
                            ).ToList().Count == second.PartClasses.Count &&
                         (
                            PartClasses.ToList().Where(o => (
                            // Part class is neither new nor deleted
                            (o.IsNew == false && o.IsDeleted == false) ||
                            // Part class is just added (and not deleted again)
                            (o.IsNew == true && o.IsDeleted == false) ||
                            // Part class is deleted (and was in the original)
                            (o.IsNew == false && o.IsDeleted == true)
                            )
                            ).All(o => o == second[o.ClassName])) == true))
                    );
        }
        #endregion

        #region Equal()
        /// <summary>
        /// Two nulls are equal and one null is not; non-null arguments are cast without a type
        /// check.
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

            return ((BoltCalculationSettingsLevelOfDetails)first).Compare((BoltCalculationSettingsLevelOfDetails)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            return (second is BoltCalculationSettingsLevelOfDetails && Compare((BoltCalculationSettingsLevelOfDetails)second));
        }

        #endregion

        #region Equal Operators
        public static bool operator ==(BoltCalculationSettingsLevelOfDetails first, BoltCalculationSettingsLevelOfDetails second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(BoltCalculationSettingsLevelOfDetails first, BoltCalculationSettingsLevelOfDetails second)
        {
            return !Equals(first, second);
        }
        #endregion

        #region GetHashCode()
        /// <summary>
        /// BoltSet gives (21 XOR 0) * 3 = 63 and SingleParts (21 XOR 1) * 3 = 60, then XORed with
        /// the list's GetHashCode; List&lt;T&gt; keeps the object default, which follows the list
        /// instance, not its contents.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 0;
            if (PartClasses != null)
            {
                result = PartClasses.GetHashCode();
            }

            return ((
                    unchecked(7 * 3) ^
                    (BoltLevel.GetHashCode())) * 3) ^
                result;
        }

        #endregion
        #endregion

    }
    #endregion

}
