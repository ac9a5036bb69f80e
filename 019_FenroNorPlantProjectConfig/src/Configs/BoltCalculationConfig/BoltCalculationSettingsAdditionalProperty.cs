/*
 * Holds one extra property definition for bolt calculation settings, stored as XML attributes, and
 * can mirror its values onto an attached BoltCalculationSettingsColumnInfo. While PropertyInfo is
 * null, each mirrored property reads and writes its own backing field. Once PropertyInfo is
 * attached, getters read from it while setters write to both it and the field. Change tracking
 * starts with MakeSaveCopy, which stores a Clone as SaveCopy. HasChanges then compares the live
 * object with that snapshot through the overloaded operators, which end in Compare.
 */
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig
{
    public class BoltCalculationSettingsAdditionalProperty
    {
        public const string PropertyNameKey = "PropertyName";
        public const string DisplayNameKey = "DisplayName";
        public const string MaxSizeKey = "MaxSize";

        /// <summary>
        /// Snapshot set by MakeSaveCopy; while it is null, HasChanges reports false.
        /// </summary>
        private BoltCalculationSettingsAdditionalProperty _saveCopy = null;
        private string _name;
        private string _label;
        private string _toolTip;
        private string _propertyName;
        private string _displayName;
        private bool _propertyNameHasError = false;
        private bool _isAcad = false;
        private bool _isPortProperty = false;
        private bool _isFastenerProperty = false;
        private BoltCalculationSettingsColumnInfo _propertyInfo = null;
        /// <summary>
        /// Excluded from XML and set by a field initializer, so every newly created or deserialized
        /// instance gets a fresh GUID; Clone copies it, so a snapshot keeps its source's GUID.
        /// </summary>
        [XmlIgnore]
        public System.Guid BoltCalculationSettingsAdditionalPropertiesGuid = System.Guid.NewGuid();
        private string _defaultValue;

        [XmlIgnore]
        public BoltCalculationSettingsColumnInfo PropertyInfo
        {
            get
            {
                return _propertyInfo;
            }
            set
            {
                _propertyInfo = value;
            }
        }

        [XmlAttribute("name")]
        public string Name { get => _name; set => _name = value; }

        [XmlIgnore]
        public string Label { get => _label; set => _label = value; }

        [XmlIgnore]
        public string ToolTip { get => _toolTip; set => _toolTip = value; }

        [XmlAttribute("property")]
        public string PropertyName { get => _propertyName; set => _propertyName = value; }

        [XmlIgnore]
        public bool PropertyNameHasError { get => _propertyNameHasError; set => _propertyNameHasError = value; }

        /// <summary>
        /// The setter writes both PropertyInfo and the backing field, so if PropertyInfo is later
        /// cleared the getter returns the last value set.
        /// </summary>
        [XmlAttribute("display")]
        public string DisplayName
        {
            get
            {
                if (PropertyInfo == null)
                {
                    return _displayName;
                }
                else
                {
                    return PropertyInfo.DisplayName;
                }
            }
            set
            {
                if (PropertyInfo != null)
                {
                    PropertyInfo.DisplayName = value;
                }
                _displayName = value;
            }
        }

        /// <summary>
        /// Defaults to string, so a new property has a usable type before any "fieldtype" attribute
        /// is read.
        /// </summary>
        private System.Type _fieldType = typeof(string);
        [XmlIgnore]
        public System.Type FieldType
        {
            get
            {
                if (PropertyInfo == null)
                {
                    return _fieldType;
                }
                else
                {
                    return PropertyInfo.FieldType;
                }
            }
            set
            {
                if (PropertyInfo != null)
                {
                    PropertyInfo.FieldType = value;
                }
                _fieldType = value;
            }
        }

        /// <summary>
        /// XML form of FieldType: written as the type's full name, for example "System.String", and
        /// read back through Type.GetType, which returns null for a name it cannot find.
        /// </summary>
        [XmlAttribute("fieldtype")]
        public string DataType
        {
            get
            {
                return FieldType.FullName;
            }
            set
            {
                FieldType = System.Type.GetType(value);
            }
        }

        /// <summary>
        /// 255 applies until a "size" attribute is read or PropertyInfo supplies its own value.
        /// </summary>
        private int _maxSize = 255;
        [XmlAttribute("size")]
        public int MaxSize
        {
            get
            {
                if (PropertyInfo == null)
                {
                    return _maxSize;
                }
                else
                {
                    return PropertyInfo.MaxSize;
                }
            }
            set
            {
                if (PropertyInfo != null)
                {
                    PropertyInfo.MaxSize = value;
                }
                _maxSize = value;
            }
        }

        /// <summary>
        /// Not serialized and not part of Compare, so changing only this flag never makes
        /// HasChanges true.
        /// </summary>
        [XmlIgnore]
        public bool IsAcad
        {
            get
            {
                if (PropertyInfo == null)
                {
                    return _isAcad;
                }
                else
                {
                    return PropertyInfo.IsAcad;
                }
            }
            set
            {
                if (PropertyInfo != null)
                {
                    PropertyInfo.IsAcad = value;
                }
                _isAcad = value;
            }
        }

        [XmlAttribute("isportproperty")]
        public bool IsPortProperty
        {
            get
            {
                if (PropertyInfo == null)
                {
                    return _isPortProperty;
                }
                else
                {
                    return PropertyInfo.IsPortProperty;
                }
            }
            set
            {
                if (PropertyInfo != null)
                {
                    PropertyInfo.IsPortProperty = value;
                }
                _isPortProperty = value;
            }
        }

        [XmlAttribute("isfastenerproperty")]
        public bool IsFastenerProperty
        {
            get
            {
                if (PropertyInfo == null)
                {
                    return _isFastenerProperty;
                }
                else
                {
                    return PropertyInfo.IsFastenerProperty;
                }
            }
            set
            {
                if (PropertyInfo != null)
                {
                    PropertyInfo.IsFastenerProperty = value;
                }
                _isFastenerProperty = value;
            }
        }

        /// <summary>
        /// Kept only locally and never mirrored onto PropertyInfo, unlike the properties above.
        /// </summary>
        [XmlAttribute("defaultvalue")]
        public string DefaultValue { get => _defaultValue; set => _defaultValue = value; }

        /// <summary>
        /// IsReadOnly and IsHidden live only on this object; they are neither serialized nor
        /// mirrored, but Compare and Clone include them.
        /// </summary>
        private bool _isReadOnly = false;
        [XmlIgnore]
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => _isReadOnly = value;
        }
        private bool _isHidden = false;
        [XmlIgnore]
        public bool IsHidden
        {
            get => _isHidden;
            set => _isHidden = value;
        }

        /// <summary>
        /// Without a snapshot this reports false. With one, != compares values through Compare, so
        /// members that Compare skips (Label, IsAcad, the GUID, PropertyNameHasError) never count
        /// as changes.
        /// </summary>
        [XmlIgnore]
        public bool HasChanges
        {
            get
            {
                bool hasChanges = false;

                if (!hasChanges && SaveCopy != null)
                {
                    hasChanges = this != SaveCopy;
                }

                return hasChanges;
            }
        }

        /// <summary>
        /// The only error source is PropertyNameHasError, which this class never sets itself.
        /// </summary>
        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                return PropertyNameHasError;
            }
        }

        public bool IsValid()
        {
            return !HasErrors;
        }

        /// <summary>
        /// Call this after loading or saving so HasChanges has a baseline; calling it again
        /// replaces the baseline.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone();
        }

        [XmlIgnore]
        public BoltCalculationSettingsAdditionalProperty SaveCopy { get => _saveCopy; set => _saveCopy = value; }


        /// <summary>
        /// Copies through the public getters, so values currently supplied by PropertyInfo land in
        /// the clone's own backing fields. PropertyInfo, SaveCopy and PropertyNameHasError are not
        /// copied, so the clone is detached and has no snapshot.
        /// </summary>
        public BoltCalculationSettingsAdditionalProperty Clone()
        {
            return new BoltCalculationSettingsAdditionalProperty()
            {
                BoltCalculationSettingsAdditionalPropertiesGuid = BoltCalculationSettingsAdditionalPropertiesGuid,
                Name = this.Name,
                Label = this.Label,
                ToolTip = this.ToolTip,
                PropertyName = this.PropertyName,
                DisplayName = this.DisplayName,
                FieldType = this.FieldType,
                MaxSize = this.MaxSize,
                IsAcad = this.IsAcad,
                IsReadOnly = this.IsReadOnly,
                IsHidden = this.IsHidden,
                IsPortProperty = this.IsPortProperty,
                IsFastenerProperty = this.IsFastenerProperty,
                DefaultValue = this.DefaultValue
            };
        }

        /// <summary>
        /// A null argument gives false. Strings are compared with ==, so null and "" count as
        /// different.
        /// </summary>
        public bool Compare(BoltCalculationSettingsAdditionalProperty second)
        {
            if (second == null)
            {
                return false;
            }

            return (this.Name == second.Name &&
                this.DisplayName == second.DisplayName &&
                this.PropertyName == second.PropertyName &&
                this.FieldType == second.FieldType &&
                this.MaxSize == second.MaxSize &&
                this.DefaultValue == second.DefaultValue &&
                this.ToolTip == second.ToolTip &&
                this.IsReadOnly == second.IsReadOnly &&
                this.IsHidden == second.IsHidden &&
                this.IsPortProperty == second.IsPortProperty &&
                this.IsFastenerProperty == second.IsFastenerProperty);
        }

        /// <summary>
        /// Static helper that hides object.Equals(object, object). Two nulls are equal and a single
        /// null is not. Otherwise both arguments are cast to this type, so any other type throws
        /// InvalidCastException.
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

            return ((BoltCalculationSettingsAdditionalProperty)first).Compare((BoltCalculationSettingsAdditionalProperty)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            if (!(second is BoltCalculationSettingsAdditionalProperty))
            {
                return false;
            }

            return Compare((BoltCalculationSettingsAdditionalProperty)second);
        }

        /// <summary>
        /// ReferenceEquals handles the same instance and the both-null case without calling
        /// Compare; static Equals rejects the case where only one side is null.
        /// </summary>
        public static bool operator ==(BoltCalculationSettingsAdditionalProperty first, BoltCalculationSettingsAdditionalProperty second)
        {
            if (object.ReferenceEquals(first, second))
            {
                return true;
            }

            return Equals(first, second);
        }

        public static bool operator !=(BoltCalculationSettingsAdditionalProperty first, BoltCalculationSettingsAdditionalProperty second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Starts at 7, and for each member multiplies by 3 and then XORs in the member's hash,
        /// since * binds tighter than ^. Null or empty strings add 0. For example, with an empty
        /// Name: 7*3 = 21 and 21 ^ 0 = 21, then the next step is 63 ^ hash(PropertyName).
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;

            hash = hash * 3 ^ (string.IsNullOrEmpty(this.Name) ? 0 : this.Name.GetHashCode());
            hash = hash * 3 ^ (string.IsNullOrEmpty(this.PropertyName) ? 0 : this.PropertyName.GetHashCode());
            hash = hash * 3 ^ (string.IsNullOrEmpty(this.DisplayName) ? 0 : this.DisplayName.GetHashCode());
            hash = hash * 3 ^ (this.DefaultValue == null ? 0 : this.DefaultValue.GetHashCode());
            hash = hash * 3 ^ this.FieldType.GetHashCode();
            hash = hash * 3 ^ this.MaxSize.GetHashCode();
            hash = hash * 3 ^ this.IsAcad.GetHashCode();
            hash = hash * 3 ^ this.IsReadOnly.GetHashCode();
            hash = hash * 3 ^ this.IsHidden.GetHashCode();
            hash = hash * 3 ^ this.IsPortProperty.GetHashCode();
            hash = hash * 3 ^ this.IsFastenerProperty.GetHashCode();
            hash = hash * 3 ^ (this.ToolTip == null ? 0 : this.ToolTip.GetHashCode());
            hash = hash * 3 ^ (this.PropertyInfo == null ? 0 : this.PropertyInfo.GetHashCode());

            return hash;
        }
    }
}
