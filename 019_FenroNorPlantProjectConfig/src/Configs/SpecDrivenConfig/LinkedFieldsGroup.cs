/*
 * Holds linked-field settings: whether catalog data is enabled, the spec column name, and an
 * ordered list of LinkedColumnInfo entries, as an XML-serializable group with value equality,
 * cloning and a saved copy. Every write of the spec column goes through SpecColumnInternal, which
 * calls CheckAttributeFlowSpecProperty on the shared parent's attribute flow settings. A parent
 * must therefore be set before the serializer, AssignFrom or Clone writes that property. Equality
 * compares the list in order, entry by entry and including each entry's Guid, and cloning copies
 * entries with LinkedColumnInfo.Clone so that their Guids carry over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using log4net;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;


namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    /// <summary>
    /// Holds the edited linked fields definition
    /// 
    /// </summary>

    [XmlRoot(ElementName = "LinkedFields")]
    public class LinkedFieldsGroup
    {
        #region Private field declarations

        /// <summary>
        /// Logger obtained from LogHelper on each access.
        /// </summary>
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// Holds a copy of the saved group
        /// </summary>
        private LinkedFieldsGroup _saveCopy = null;

        #endregion

        #region Constructors
        /// <summary>
        /// Static, so every LinkedFieldsGroup shares one parent configuration, which the spec
        /// column setters depend on.
        /// </summary>
        private static SpecDrivenLinkConfig.SpecDrivenLinkConfiguration _parentConfiguration = null;

        public LinkedFieldsGroup()
        {
            // Starts with an empty list and catalog data enabled.
            this.ClassSpecColumns = new List<LinkedColumnInfo>();
            this.CatalogDataEnabled = true;
        }
        /// <summary>
        /// AssignFrom writes SpecColumn, which calls into the parent, so ParentConfiguration must
        /// be set before this constructor runs.
        /// </summary>
        public LinkedFieldsGroup(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src) : this()
        {
            AssignFrom(src);
        }

        #endregion

        #region Public Properties
        
        /// <summary>
        /// A new random Guid for each instance; it is not serialized and is not part of equality.
        /// </summary>
        private System.Guid _linkedFieldsGroup = System.Guid.NewGuid();

        [XmlIgnore]
        public SpecDrivenLinkConfig.SpecDrivenLinkConfiguration ParentConfiguration
        {
            get { return _parentConfiguration; }
            set { _parentConfiguration = value; }
        }

        [XmlAttribute(AttributeName="CatalogDataEnabled")]
        public bool CatalogDataEnabled { get; set; } = true;

        private string _specColumn;

        [XmlAttribute(AttributeName="SpecColumn")]
        public string SpecColumn
        {
            get { return this.SpecColumnInternal; }
            set
            {
                // In a base action the value is always stored, so the parent check runs even when
                // the value is unchanged.
                if (this.ParentConfiguration.IsBaseAction)
                {
                    this.SpecColumnInternal = value;
                    return;
                }

                // Outside a base action an unchanged value is skipped, so
                // CheckAttributeFlowSpecProperty does not run again.
                if (this.SpecColumnInternal != value)
                {
                    this.SpecColumnInternal = value;
                }
            }
        }

        [XmlIgnore]
        public string SpecColumnInternal
        {
            get { return _specColumn; }
            set
            {
                // Stores the value first, then calls the parent's attribute-flow check on every
                // set, so that check sees the new column.
                _specColumn = value;
                this.ParentConfiguration.AttributeFlowSettings.CheckAttributeFlowSpecProperty();
            }
        }
            
        /// <summary>
        /// Ordered list; order matters because Compare and GetHashCode walk it by position.
        /// </summary>
        [XmlArray("ClassSpecColumns")]
        [XmlArrayItem(Type = typeof(LinkedColumnInfo), ElementName = "LinkedColumnInfo")]
        public List<LinkedColumnInfo> ClassSpecColumns { get; set; } = null;

        #endregion

        #region Public Methods

        /// <summary>
        /// Holds the Guid for the data structure and is in encapsulated within a class to preserve the uniqueness of id
        /// </summary>
        public static readonly Guid _settingsId = Guid.Parse("1814b0eb-8a01-4b39-b45b-d77ec5a97261");


        [XmlIgnore]
        public Guid LinkedFieldsGroupGuid
        {
            get { return this._linkedFieldsGroup; }
            set { _linkedFieldsGroup = value; }
        }

        [XmlIgnore]
        public bool HasErrors
        {
            // Always false, since this group runs no validation.
            get { return false; }
        }

        /// <summary>
        /// This method is used when there is a request for the extra files that are needed for this datasource.
        /// </summary>
        /// <param name="additionalSettingFiles"></param>
        /// <returns></returns>
        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            // Always returns false and leaves the list untouched, because this group adds no
            // setting files.
            return false;
        }

        public bool Compare(LinkedFieldsGroup second)
        {
            if ((object)second == null)
                return false;
            // Flag and spec column are compared first; spec column strings use ordinal equality.
            if ((this.CatalogDataEnabled != second.CatalogDataEnabled) || (this.SpecColumn != second.SpecColumn))
            {
                return false;
            }

            // One list null and the other not counts as different; when both are null, the list
            // check is skipped and the groups can be equal.
            if (this.ClassSpecColumns != null && second.ClassSpecColumns == null ||
                this.ClassSpecColumns == null && second.ClassSpecColumns != null)
            {
                return false;
            }

            if (this.ClassSpecColumns != null && second.ClassSpecColumns != null)
            {
                if (this.ClassSpecColumns.Count != second.ClassSpecColumns.Count)
                {
                    return false;
                }
                else
                {
                    // Entries are paired by index, so the same entries in a different order are
                    // unequal.
                    for (var i = 0; i < this.ClassSpecColumns.Count; i++)
                    {
                        var thisObj = this.ClassSpecColumns[i];
                        var secondObj = second.ClassSpecColumns[i];
                        // A Guid mismatch ends the comparison early, before the full entry
                        // comparison runs.
                        if (thisObj.LinkedColumnInfoGuid != secondObj.LinkedColumnInfoGuid)
                        {
                            return false;
                        }
                        //Additional check
                        if (secondObj == null)
                            return false;
                        // Uses LinkedColumnInfo's overloaded !=, which checks Visible, both column
                        // names and the Guid.
                        if (thisObj != secondObj)
                            return false;

                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object): two nulls are equal and one null is not; otherwise
        /// both arguments are cast, so another type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null) return false;
            if (second == null)
                return false;
            return ((LinkedFieldsGroup) first).Compare((LinkedFieldsGroup) second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            // Returns false for null or for a non-LinkedFieldsGroup instead of throwing.
            return (second is LinkedFieldsGroup) && this.Compare((LinkedFieldsGroup) second);
        }

        public static bool operator ==(LinkedFieldsGroup first, LinkedFieldsGroup second)
        {
            // Goes through the static Equals, so two null references compare equal without being
            // dereferenced.
            return Equals(first, second);
        }

        public static bool operator !=(LinkedFieldsGroup first, LinkedFieldsGroup second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Starts at 7 and, for each value, multiplies by 3 and XORs in its hash; for example,
            // a flag, a null spec column and no entries gives (((7*3 ^ h(flag))*3 ^ 0)*3 ^ 0).
            var retValue = 7;
            retValue = (retValue * 3) ^ this.CatalogDataEnabled.GetHashCode();
            retValue = (retValue * 3) ^ (this.SpecColumn != null ? this.SpecColumn.GetHashCode() : 0);
            // Entries are folded in list order, matching the positional Compare; a null list and
            // an empty list both fold in a single 0 and so hash the same.
            if (this.ClassSpecColumns != null && this.ClassSpecColumns.Count > 0)
            {
                foreach (var f in this.ClassSpecColumns)
                {
                    retValue = (retValue * 3) ^ f.GetHashCode();
                }
            }
            else
            {
                retValue = (retValue * 3) ^ 0;
            }

            return retValue;
        }

        public LinkedFieldsGroup SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// This will make a copy that can ONLY be used as the origional for comparisons after saving
        /// </summary>
        public void MakeSaveCopy()
        {
            // Stores a clone whose entries keep their Guids, so the saved copy compares equal
            // until something is edited.
            this.SaveCopy = Clone(true);
        }

        /// <summary>
        /// The clone has its own group Guid; because copying writes SpecColumn, ParentConfiguration
        /// must be set for Clone to work.
        /// </summary>
        public LinkedFieldsGroup Clone(bool makeSaveCopy = false)
        {
            var newdg = new LinkedFieldsGroup();
            newdg.AssignFrom(this, makeSaveCopy);
            return newdg;
        }

        public void AssignFrom(LinkedFieldsGroup src, bool makeSaveCopy = false)
        {
            // Only the flag, the spec column and the list are copied from the source.
            this.LinkedFieldsGroupGuid = this.LinkedFieldsGroupGuid;
            this.CatalogDataEnabled = src.CatalogDataEnabled;
            // Written through SpecColumn, so the parent's attribute-flow check may run during the
            // copy.
            this.SpecColumn = src.SpecColumn.StringCopy();
            // A null source list leaves this group's current list in place; otherwise a new list
            // replaces it.
            if (src.ClassSpecColumns != null)
            {
                this.ClassSpecColumns = new List<LinkedColumnInfo>();
                foreach (var v in src.ClassSpecColumns)
                {
                    // Null entries stay null through ?.; other entries are cloned with their
                    // Guids, so the copied list compares equal to the source list.
                    this.ClassSpecColumns.Add(v?.Clone(false));
                }
            }
        }

        /// <summary>
        /// Same copy from the V9 configuration, with the same parent-dependent SpecColumn write.
        /// </summary>
        public void AssignFrom(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
        {
            this.CatalogDataEnabled = src.CatalogDataEnabled;
            this.SpecColumn = src.SpecColumn.StringCopy();
            if (src.ClassSpecColumns != null)
            {
                this.ClassSpecColumns = new List<LinkedColumnInfo>();
                foreach (var v in src.ClassSpecColumns)
                {
                    // Entries come from the V9 configuration's list through CloneAs, and null
                    // entries are kept as null.
                    this.ClassSpecColumns.Add(v?.CloneAs(false));
                }
            }
        }
        
        public void ClearLists()
        {
            // Empties the existing list object in place, so any other holder of that same list
            // sees it emptied too.
            this.ClassSpecColumns.Clear();
        }

        public override string ToString()
        {
            // Type name followed by the Guid and a fixed (V2) marker.
            return
                $"{base.ToString()} <{this.LinkedFieldsGroupGuid}> (V2)>";
        }

        #endregion
    }
}
