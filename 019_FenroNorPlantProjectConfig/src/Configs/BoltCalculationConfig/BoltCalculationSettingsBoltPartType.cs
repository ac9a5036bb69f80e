/*
 * Holds one bolt part class definition: class name, display text, part type and an isBolt flag are
 * read from and written to XML attributes, while the other flags are in-memory editing state: new,
 * deleted, fresh-added, read-only, hidden, removable and two error flags. Change tracking starts
 * with MakeSaveCopy, which stores a Clone in SaveCopy. HasChanges later compares the instance with
 * that snapshot through the static Equals, which ends in Compare. The ==, != operators and the
 * Equals override also route to Compare.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig
{
    #region Class BoltCalculationSettingsBoltPartType
    public class BoltCalculationSettingsBoltPartType
    {
        public BoltCalculationSettingsBoltPartType()
        {
        }

        #region Properties
        /// <summary>
        /// Written as the "name" attribute; the level-of-details indexer looks part types up by
        /// this value.
        /// </summary>
        private string _className = null;

        [XmlAttribute("name")]
        public string ClassName
        {
            get { return _className; }
            set { _className = value; }
        }
        /// <summary>
        /// Set from outside when the class name fails validation, and never serialized; HasErrors
        /// ORs it with PartTypeHasError.
        /// </summary>
        private bool m_classNameHasError = false;
        
        [XmlIgnore]
        public bool ClassNameError
        {
            get { return m_classNameHasError; }
            set { m_classNameHasError = value; }
        }

        private string _displayName = null;

        [XmlAttribute("display")]
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        private string _partType = null;

        [XmlAttribute("type")]
        public string PartType
        {
            get { return _partType; }
            set { _partType = value; }
        }
        private bool m_partTypeHasError = false;
        
        [XmlIgnore]
        public bool PartTypeHasError
        {
            get { return m_partTypeHasError; }
            set { m_partTypeHasError = value; }
        }

        /// <summary>
        /// Backs IsRemovable further down; it starts true and, like the other editing flags, is not
        /// written to XML.
        /// </summary>
        private bool _isRemovable = true;


        private bool _isBolt = false;

        [XmlAttribute("isBolt")]
        public bool IsBolt
        {
            get { return _isBolt; }
            set { _isBolt = value; }
        }

        #endregion

        #region UI/designer-only extras (not serialized)

        // Unique Guid used for identifying part types uniquely
        [XmlIgnore]
        public Guid BoltCalculationSettingsBoltPartTypeGuid = Guid.NewGuid();

        # region New

        /// <summary>
        /// Clone does not copy this flag, so a SaveCopy always starts with IsNew false; Compare
        /// decides when it matters.
        /// </summary>
        private bool _isNew = false;

        // Only to show in UI (data grid), never serialized
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsNew
        {
            get { return _isNew; }
            set { _isNew = value; }
        }

        #endregion
        #region Is Deleted

        private bool _isDeleted = false;
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDeleted
        {
            get { return _isDeleted; }
            set { _isDeleted = value; }
        }

        #endregion
        #region Is Fresh Added
        
        // When in configuration the BoltConfig is being edited, and once new items are added
        // then mark the new instance as IsFreshAdded (only valid in in-memory level of detail, it is never serialized)
        public static string FreshAddedKey = "IsFreshAdded";
        
        /// <summary>
        /// Clone, Compare and GetHashCode ignore this flag, so toggling it never changes
        /// HasChanges.
        /// </summary>
        private bool _isFreshAdded = false;
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsFreshAdded
        {
            get { return _isFreshAdded; }
            set { _isFreshAdded = value; }
        }

        #endregion
        #region Is Read-Only
        private bool _isReadOnly = false;
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }

        #endregion
        #region Is Hidden

        private bool _isHidden = false;
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsHidden
        {
            get { return _isHidden; }
            set { _isHidden = value; }
        }

        #endregion
        #region Is Removable and Is Hidden
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsRemovable
        {
            get { return _isRemovable; }
            set { _isRemovable = value; }
        }

        #endregion
        #region HasChanges
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChanges
        {
            // The first test reports a change exactly when IsNew and IsDeleted differ, as for a
            // freshly added row or an original row marked deleted. When both flags match, the
            // fields are compared with SaveCopy; with no SaveCopy the result is false.
            get
            {
                // Well if last selection was new and deleted or 
                // not new and not deleted, then it could have changes.
                // otherwise not
                bool changed = !((IsNew == true && IsDeleted == true) || (IsNew == false && IsDeleted == false));
                // otherwise check if this struct is any different from the last SAVE copy.
                if (changed == false && SaveCopy != null)
                {
                    // Equals here binds to this class's static Equals(object, object), which ends
                    // in Compare.
                    changed = !Equals(this, SaveCopy);
                }
                return changed;
            }
        }
        #endregion
        
        #region HasErrors

        /// <summary>
        /// Comes only from the two externally set error flags; nothing in this class validates
        /// ClassName or PartType.
        /// </summary>
        [XmlIgnore]
        public bool HasErrors => PartTypeHasError || ClassNameError;

        #region IsValid()
        public bool IsValid()
        {
            return !HasErrors;
        }
        #endregion

        #endregion

        #endregion

        
        #region MakeSaveCopy()

        /// <summary>
        /// Replaces any earlier snapshot, so later edits to the copied fields are measured from
        /// this call.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone();
        }

        #endregion        


        #region SaveCopy - used for check changes (not serialized)
        private BoltCalculationSettingsBoltPartType _saveCopy = null;
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoltCalculationSettingsBoltPartType SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }
        #endregion


        #region Assignment et. al.



        /// <summary>
        /// Copies the Guid, the serialized attributes and the removable, read-only and hidden
        /// flags; IsNew, IsDeleted, IsFreshAdded, the error flags and SaveCopy keep their defaults.
        /// </summary>
        public BoltCalculationSettingsBoltPartType Clone()
        {
            return new()
                   {
                       BoltCalculationSettingsBoltPartTypeGuid = BoltCalculationSettingsBoltPartTypeGuid,
                       ClassName = ClassName,
                       DisplayName = DisplayName,
                       PartType = PartType,
                       IsBolt = IsBolt,
                       IsRemovable = IsRemovable,
                       IsReadOnly = IsReadOnly,
                       IsHidden = IsHidden
                       
                   };
        }

        #region Compare()
        public bool Compare(BoltCalculationSettingsBoltPartType second)
        {
            // The cast to object keeps the null test from calling the overloaded == operator,
            // which would route back into Compare.
            if ((object)second == null)
            {
                return false;
            }
            // The flag clause weighs IsNew and IsDeleted only when they differ on this instance.
            // Example: IsNew true and IsDeleted false here, against a clone holding both false,
            // fails the clause; with both false here the clause holds whatever the other side has.
            return (ClassName == second.ClassName &&
                    (DisplayName == second.DisplayName) &&
                    PartType == second.PartType &&
                    IsBolt == second.IsBolt &&
                    IsRemovable == second.IsRemovable &&
                    IsReadOnly == second.IsReadOnly &&
                    IsHidden == second.IsHidden &&
                    (IsNew == IsDeleted || (IsDeleted == second.IsDeleted && IsNew == second.IsNew))
                    );
        }
        #endregion

        #region Equal()
        /// <summary>
        /// Two nulls are equal and one null is not; otherwise both arguments are cast without a
        /// type check, so both must be part types.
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

            return ((BoltCalculationSettingsBoltPartType)first).Compare((BoltCalculationSettingsBoltPartType)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            return (second is BoltCalculationSettingsBoltPartType && Compare((BoltCalculationSettingsBoltPartType)second));
        }

        #endregion

        #region Equal Operators
        /// <summary>
        /// Both operators go through the static Equals, so a comparison with null gives true only
        /// when both sides are null.
        /// </summary>
        public static bool operator ==(BoltCalculationSettingsBoltPartType first, BoltCalculationSettingsBoltPartType second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(BoltCalculationSettingsBoltPartType first, BoltCalculationSettingsBoltPartType second)
        {
            return !Equals(first, second);
        }
        #endregion

        #region GetHashCode()
        /// <summary>
        /// Starts at 21, then for each member multiplies by 3 and XORs its hash; null and empty
        /// strings add 0, a bool adds 1 for true. A default instance (strings null, only
        /// IsRemovable true) runs 21, 63, 189, 567, 1701 XOR 1 = 1700, 5100, 15300.
        /// </summary>
        public override int GetHashCode()
        {
            // Just some random prime numbers
            return ((((((unchecked(7 * 3) ^
                (string.IsNullOrEmpty(ClassName) ? 0 : ClassName.GetHashCode())) * 3 ^
                (string.IsNullOrEmpty(DisplayName) ? 0 : DisplayName.GetHashCode())) * 3 ^
                (string.IsNullOrEmpty(PartType) ? 0 : PartType.GetHashCode())) * 3 ^
                IsBolt.GetHashCode()) * 3 ^
                IsRemovable.GetHashCode()) * 3 ^
                IsReadOnly.GetHashCode()) * 3 ^
                IsHidden.GetHashCode();
        }
        #endregion
        #endregion

    }

    #endregion
}
