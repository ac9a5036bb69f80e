/*
 * Describes one revision field column: its name, German and English display texts, CLR type, size
 * and null flag, plus how each is written as XML. DisplayName and Description read and write the
 * German or English variant chosen by the resource culture, falling back to the other language and
 * finally to Name. ShouldSerialize methods keep default values out of the XML, and legacy
 * DisplayName/Description elements are read but never written. HasChanges compares against the
 * SaveCopy snapshot through the same field set that Compare, AssignFrom and GetHashCode use.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectConfig.Configs.RevisionFieldsPropertyConfig
{
    [XmlRoot("Property")]
    public class RevisionFieldsProperty
    {
        /// <summary>
        /// Empty means not yet assigned; PropertyGuid fills it on first read.
        /// </summary>
        private Guid _propertyGuid;
        public const string FieldNameName = "Name";
        public const string FieldNameDescription = "Description";
        public const string FieldNameDisplayName = "DisplayName";
        public const string FieldNameSize = "Size";
        public const string FieldNameAllowDbNull = "AllowDbNull";
        public const string FieldNameType = "Type";
        private static log4net.ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        #region Serialization

        [XmlIgnore]
        public Type Type { get; set; } = typeof(String);

        /// <summary>
        /// -1 means unset; the Size getter turns a non-positive value into 255 for string and Array
        /// types.
        /// </summary>
        private int _size = -1;

        /// <summary>
        /// Runtime only; SetIsSystem keeps it the inverse of IsSystem.
        /// </summary>
        [XmlIgnore]
        public bool IsRemovable { get; set; } = true;

        /// <summary>
        /// Needed by XmlSerializer; it leaves Type as string, size unset and AllowDbNull false.
        /// </summary>
        public RevisionFieldsProperty()
        {
        }

        /// <summary>
        /// A blank display name falls back to name, and only a null description falls back to the
        /// display name, so an empty description is kept. Both languages get the same text.
        /// Example: new RevisionFieldsProperty("Rev") gives DisplayNameDE and DisplayNameEN "Rev",
        /// both descriptions "Rev", type string, size 255 and AllowDbNull true.
        /// </summary>
        public RevisionFieldsProperty(string name, string displayName = null, string description = null,
            Type type = null, int size = 255, bool allowDbNull = true, bool isSystem = false)
        {
            Name = name;
            var semanticName = string.IsNullOrWhiteSpace(displayName) ? name : displayName;
            var semanticDescription = description ?? semanticName;

            DisplayNameDE = DisplayNameEN = semanticName;
            DescriptionDE = DescriptionEN = semanticDescription;

            Type = type ?? typeof(String);
            Size = size;
            AllowDbNull = allowDbNull;

            SetIsSystem(isSystem);
        }

        /// <summary>
        /// Not persisted, so each loaded instance gets a new GUID on first read; the getter never
        /// returns Guid.Empty.
        /// </summary>
        [XmlIgnore]
        public Guid PropertyGuid
        {
            get
            {
                if (_propertyGuid == Guid.Empty)
                {
                    _propertyGuid = Guid.NewGuid();
                }
                return _propertyGuid;
            }
            set
            {
                _propertyGuid = value;
            }
        }

        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Uses the resource culture when set, otherwise the current UI culture; any culture whose
        /// two-letter language is de, such as de-DE or de-CH, counts as German.
        /// </summary>
        [XmlIgnore]
        private static bool IsGerman =>
            string.Equals(
                (PlantToolsResources.Culture ?? CultureInfo.CurrentUICulture)?.TwoLetterISOLanguageName,
                "de",
                StringComparison.OrdinalIgnoreCase);

        public string DisplayNameDE { get; set; }
        /// <summary>
        /// Blank texts are left out of the XML.
        /// </summary>
        public bool ShouldSerializeDisplayNameDE() => !string.IsNullOrWhiteSpace(DisplayNameDE);

        public string DisplayNameEN { get; set; }
        public bool ShouldSerializeDisplayNameEN() => !string.IsNullOrWhiteSpace(DisplayNameEN);

        public string DescriptionDE { get; set; }
        public bool ShouldSerializeDescriptionDE() => !string.IsNullOrWhiteSpace(DescriptionDE);

        public string DescriptionEN { get; set; }
        public bool ShouldSerializeDescriptionEN() => !string.IsNullOrWhiteSpace(DescriptionEN);

        // Legacy fallback fields: keep serializer compatibility without persisting DisplayName/Description into new schema
        [XmlElement("DisplayName")]
        public string LegacyDisplayName { get; set; }
        /// <summary>
        /// Always false, so these elements are read from older files but never written back.
        /// </summary>
        public bool ShouldSerializeLegacyDisplayName() => false;

        [XmlElement("Description")]
        public string LegacyDescription { get; set; }
        public bool ShouldSerializeLegacyDescription() => false;

        [XmlIgnore]
        public string DisplayName
        {
            get
            {
                // German culture tries DE, then EN, then Name; any other culture tries EN, then
                // DE, then Name. Example: English culture with DisplayNameEN blank and
                // DisplayNameDE "Revision" returns "Revision".
                if (IsGerman)
                {
                    if (!string.IsNullOrWhiteSpace(DisplayNameDE))
                    {
                        return DisplayNameDE;
                    }

                    return !string.IsNullOrWhiteSpace(DisplayNameEN) ? DisplayNameEN : Name;
                }

                if (!string.IsNullOrWhiteSpace(DisplayNameEN))
                {
                    return DisplayNameEN;
                }

                return !string.IsNullOrWhiteSpace(DisplayNameDE) ? DisplayNameDE : Name;
            }
            set
            {
                // Writes only the current language's variant; setting a blank value makes the
                // getter fall back again.
                if (IsGerman)
                {
                    DisplayNameDE = value;
                    return;
                }

                DisplayNameEN = value;
            }
        }

        [XmlIgnore]
        public string Description
        {
            get
            {
                // Same order as DisplayName, except that the last fallback is DisplayName and
                // through it possibly Name.
                if (IsGerman)
                {
                    if (!string.IsNullOrWhiteSpace(DescriptionDE))
                    {
                        return DescriptionDE;
                    }

                    return !string.IsNullOrWhiteSpace(DescriptionEN) ? DescriptionEN : DisplayName;
                }

                if (!string.IsNullOrWhiteSpace(DescriptionEN))
                {
                    return DescriptionEN;
                }

                return !string.IsNullOrWhiteSpace(DescriptionDE) ? DescriptionDE : DisplayName;
            }
            set
            {
                if (IsGerman)
                {
                    DescriptionDE = value;
                    return;
                }

                DescriptionEN = value;
            }
        }

        [XmlAttribute]
        public bool IsSystem { get; set; }
        /// <summary>
        /// Written only when true; a missing attribute reads back as false.
        /// </summary>
        public bool ShouldSerializeIsSystem() => IsSystem;

        [XmlAttribute("Type")]
        public string ColumnType
        {
            get
            {
                // Type.ToString gives the full type name, such as System.DateTime, which the
                // setter resolves with Type.GetType.
                return Type.ToString();
            }
            set
            {
                // Blank text leaves Type unchanged; if resolving the name throws, Type falls back
                // to string.
                try
                {
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        Type = System.Type.GetType(value);
                    }
                }
                catch (Exception)
                {
                    Type = typeof(String);
                }
            }
        }
        /// <summary>
        /// The attribute is omitted for string, the default type.
        /// </summary>
        public bool ShouldSerializeColumnType() => Type != typeof(string);

        [XmlAttribute]
        public int Size
        {
            get
            {
                // Reading can change state: for string or Array types a non-positive size is
                // replaced by 255 and kept. Example: Size 0 with Type string reads 255, while
                // DateTime with -1 stays -1.
                if (_size <= 0 && IsSizeRelatedType)
                {
                    _size = 255;
                }
                return _size;
            }
            set
            {
                _size = value;
            }
        }
        public bool ShouldSerializeSize() => IsSizeRelatedType;

        [XmlAttribute]
        public bool AllowDbNull { get; set; }
        /// <summary>
        /// Written only when true, so a missing attribute loads as false, unlike the constructor
        /// default of true.
        /// </summary>
        public bool ShouldSerializeAllowDbNull() => AllowDbNull;

        #endregion Serialization

        #region Computed Properties

        [XmlIgnore]
        public string ContentType
        {
            get
            {
                // DateTime maps to the date-time content type; every other type, numbers included,
                // maps to the string type.
                string sqlType = "PnPStringType";
                if (Type == typeof(DateTime))
                {
                    sqlType = "PnPDateTimeType";
                }

                return sqlType;
            }
        }

        #endregion Computed Properties

        #region Status Flags

        /// <summary>
        /// Sets IsSystem, IsRemovable and IsReadOnly together, so system fields are fixed and
        /// cannot be removed; it returns whether IsSystem actually changed.
        /// </summary>
        public bool SetIsSystem(bool isSystem)
        {
            var hasChanged = IsSystem != isSystem;
            IsSystem = isSystem;
            IsRemovable = !isSystem;
            IsReadOnly = isSystem;
            return hasChanged;
        }

        [XmlIgnore]
        public bool IsReadOnly { get; set; }

        [XmlIgnore]
        public bool IsNew { get; set; }

        [XmlIgnore]
        public bool IsFreshAdded { get; set; }

        [XmlIgnore]
        public bool IsMoved { get; set; }

        [XmlIgnore]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Exact type equality: only string and System.Array itself count, while array types such
        /// as byte[] do not.
        /// </summary>
        [XmlIgnore]
        public bool IsSizeRelatedType => Type == typeof(string) || Type == typeof(Array);

        [XmlIgnore]
        public bool IsDateTimeType => Type == typeof(DateTime);

        #endregion Status Flags

        #region Runtime References

        /// <summary>
        /// Runtime back reference; AssignFrom copies it, so a clone shares the source's parent.
        /// </summary>
        [XmlIgnore]
        public RevisionFields Parent { get; set; }

        /// <summary>
        /// A Copy of the last imported, loaded or saved version is the reference for change detection (HasChanges).
        /// </summary>
        [XmlIgnore]
        public RevisionFieldsProperty SaveCopy { get; set; }

        #endregion Runtime References

        #region Runtime Options

        /// <summary>
        /// Runtime order only; it is neither copied nor compared.
        /// </summary>
        [XmlIgnore]
        public int OrderId { get; set; }

        #endregion Runtime Options

        #region Public Controlling Methods

        public bool HasChanges()
        {
            // Goes through the != operator and Compare, so GUID and status flags count too; a null
            // SaveCopy counts as changed. Example: after MakeSaveCopy, editing DisplayNameEN makes
            // this true.
            var hasChanges = this != SaveCopy;
            return hasChanges || AreTablesMissing();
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
            // The clone keeps the same PropertyGuid, so a fresh snapshot compares equal to this
            // instance.
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        #endregion Public Controlling Methods

        #region Public Cloning Methods

        public RevisionFieldsProperty Clone(bool makeSaveCopy = false)
        {
            var newone = new RevisionFieldsProperty();
            newone.AssignFrom(this, makeSaveCopy);
            return newone;
        }

        public void AssignFrom(RevisionFieldsProperty src, bool makeSaveCopy = false)
        {
            // Reading src.PropertyGuid and src.Size may fill their lazy defaults on the source.
            // SetIsSystem derives IsRemovable and IsReadOnly from IsSystem instead of copying
            // them. OrderId and SaveCopy are not copied.
            Name = src.Name.StringCopy();
            PropertyGuid = src.PropertyGuid;
            DisplayNameDE = src.DisplayNameDE.StringCopy();
            DisplayNameEN = src.DisplayNameEN.StringCopy();
            DescriptionDE = src.DescriptionDE.StringCopy();
            DescriptionEN = src.DescriptionEN.StringCopy();
            LegacyDisplayName = src.LegacyDisplayName.StringCopy();
            LegacyDescription = src.LegacyDescription.StringCopy();
            Type = src.Type;
            Size = src.Size;
            AllowDbNull = src.AllowDbNull;
            SetIsSystem(src.IsSystem);
            IsNew = src.IsNew;
            IsFreshAdded = src.IsFreshAdded;
            IsMoved = src.IsMoved;
            IsDeleted = src.IsDeleted;

            Parent = src.Parent;
        }

        #endregion

        #region Equality Related Methods

        /// <summary>
        /// Checks every field without stopping early and returns the combined result; ignoreGuid
        /// serves Match. Legacy texts, IsRemovable, IsReadOnly, OrderId and Parent are not
        /// compared. Any exception is logged and rethrown.
        /// </summary>
        public bool Compare(RevisionFieldsProperty second, bool ignoreGuid = false)
        {
            var identical = true;
            try
            {
                if (second is null)
                {
                    return false;
                }

                if (Name != second.Name)
                {
                    identical = false;
                }
                if (!ignoreGuid && PropertyGuid != second.PropertyGuid)
                {
                    identical = false;
                }
                if (DisplayNameDE != second.DisplayNameDE)
                {
                    identical = false;
                }
                if (DisplayNameEN != second.DisplayNameEN)
                {
                    identical = false;
                }
                if (DescriptionDE != second.DescriptionDE)
                {
                    identical = false;
                }
                if (DescriptionEN != second.DescriptionEN)
                {
                    identical = false;
                }
                if (Type != second.Type)
                {
                    identical = false;
                }
                if (Size != second.Size)
                {
                    identical = false;
                }
                if (AllowDbNull != second.AllowDbNull)
                {
                    identical = false;
                }
                if (IsSystem != second.IsSystem)
                {
                    identical = false;
                }
                if (IsNew != second.IsNew)
                {
                    identical = false;
                }
                if (IsFreshAdded != second.IsFreshAdded)
                {
                    identical = false;
                }
                if (IsMoved != second.IsMoved)
                {
                    identical = false;
                }
                if (IsDeleted != second.IsDeleted)
                {
                    identical = false;
                }

                return identical;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        ///  Matching (ignores guid)
        /// </summary>
        public bool Match(object second)
        {
            if (second is null)
            {
                return false;
            }

            // Requires the exact same runtime type, so an instance of a derived type never
            // matches.
            if (GetType() != second.GetType())
            {
                return false;
            }

            return second is RevisionFieldsProperty && this.Compare((RevisionFieldsProperty)second, ignoreGuid: true);
        }

        //
        // default equality check for use in extension method
        public static bool Equals(object first, object second)
        {
            if (first is null && second is null)
            {
                return true;
            }

            if (first is null)
            {
                return false;
            }

            if (second is null)
            {
                return false;
            }

            // Checks the exact runtime type before casting, so objects of other types are unequal
            // instead of throwing.
            if (first.GetType() != second.GetType())
            {
                return false;
            }

            return ((RevisionFieldsProperty)first).Compare((RevisionFieldsProperty)second);
        }

        public override bool Equals(object second)
        {
            if (second is null)
            {
                return false;
            }

            if (GetType() != second.GetType())
            {
                return false;
            }

            return second is RevisionFieldsProperty && this.Compare((RevisionFieldsProperty)second);
        }

        public static bool operator ==(RevisionFieldsProperty first, RevisionFieldsProperty second)
        {
            // Routed through the static Equals so null operands are handled before Compare runs.
            return RevisionFieldsProperty.Equals(first, second);
        }

        public static bool operator !=(RevisionFieldsProperty first, RevisionFieldsProperty second)
        {
            return !RevisionFieldsProperty.Equals(first, second);
        }

        /// <summary>
        /// string GetHashCode for check mainly
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Mixes the fields that Compare checks, in the same order, by multiplying by 3 and
            // XOR-ing; objects equal under Compare therefore hash alike, but the value changes
            // whenever one of these mutable fields changes.
            var HashCode = unchecked(7 * 3);
            HashCode = ((HashCode ^ Name?.GetHashCode()) ?? 0) * 3 ^ PropertyGuid.GetHashCode();
            HashCode = ((HashCode * 3 ^ DisplayNameDE?.GetHashCode()) ?? 0) * 3;
            HashCode = ((HashCode ^ DisplayNameEN?.GetHashCode()) ?? 0) * 3;
            HashCode = ((HashCode ^ DescriptionDE?.GetHashCode()) ?? 0) * 3;
            HashCode = ((HashCode ^ DescriptionEN?.GetHashCode()) ?? 0) * 3 ^ Type.GetHashCode();
            HashCode = ((((((HashCode * 3 ^ Size.GetHashCode()) * 3 ^
                AllowDbNull.GetHashCode()) * 3 ^ IsSystem.GetHashCode()) * 3 ^
                IsNew.GetHashCode()) * 3 ^ IsFreshAdded.GetHashCode()) * 3 ^
                IsMoved.GetHashCode()) * 3 ^ IsDeleted.GetHashCode();
            return HashCode;
        }

        #endregion Equality Related Methods

        public override string ToString()
        {
            // base.ToString yields the full type name; the runtime flags are included for logging.
            return $"{base.ToString()} <{Name}>, <{Type}>, <{Size}>, <{AllowDbNull}> " +
                $"(IsSys: <{IsSystem}>, IsRem: <{IsRemovable}>, IsRO: <{IsReadOnly}>, IsNew: <{IsNew}>, IsFresh: <{IsFreshAdded}>, IsMoved: <{IsMoved}>, IsDel: <{IsDeleted}>)";
        }
    }
}
