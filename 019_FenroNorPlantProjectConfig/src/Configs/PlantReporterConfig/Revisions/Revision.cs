using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums;
using FenroNor.PlantProjectConfig.Configs.RevisionFieldsPropertyConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;


namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions
{
    /// <summary>
    /// Revision (V|R) with number and additional RevisionFields.
    /// The DisplayText is based on RevisionType, Number and the DateTime and UserName
    /// Revision Number along with RecordGuid, ParentGuid, FieldValues
    /// </summary>
    [XmlRoot("Revision")]
    public class Revision
    {
        #region Revision Stamp Columns
        // Keeping the old 4 for the Issue composition
        private const string VersionType1ColumnName = "ACP_VersionType1";

        private const string VersionNumber1ColumnName = "ACP_VersionNumber1";
        private const string VersionType2ColumnName = "ACP_VersionType2";
        private const string VersionNumber2ColumnName = "ACP_VersionNumber2";

        // The field columns use the prefix ACP_ followed by the field name and suffixed
        // with 1 (old revision) or 2 (new revision). They are matched against the RevisionFields config.
        private const string RevisionColumnPrefix = "ACP_";

        /// <summary>
        /// Suffix 1 marks the compared-from revision and 2 the compared-to revision, matching the
        /// legacy ACP_VersionType1/2 columns. For a field named "Status" the columns are
        /// "ACP_Status1" and "ACP_Status2".
        /// </summary>
        private const string OldRevisionColumnSuffix = "1";
        private const string NewRevisionColumnSuffix = "2";
        #endregion Revision Stamp Columns

        [XmlIgnore]
        public Guid RevisionGuid { get; set; } = Guid.NewGuid();


        #region Constructors

        public Revision()
        {
        }

        /// <summary>
        /// The number is stored as given; null is allowed and flows into stamping, ToString and
        /// equality.
        /// </summary>
        public Revision(Enums.RevisionTypes revisionType, string number)
            : this()
        {
            RevisionType = revisionType;
            Number = number;
        }

        /// <summary>
        /// Copy constructor. RevisionGuid is not copied here, so the copy gets a fresh Guid, unlike
        /// Clone and AssignFrom, which keep the source Guid.
        /// </summary>
        public Revision(Revision source) : this()
        { 
            RevisionType = source.RevisionType;
            Number = source.Number;
            RecordGuid = source.RecordGuid.StringCopy();
            ParentGuid = source.ParentGuid.StringCopy();
            // FieldValues is copied into a new dictionary, so later edits on either instance do
            // not affect the other.
            FieldValues = CloneFieldValues(source.FieldValues);
        }

        /// <summary>
        /// Used to support old dlls from before the RevisionV2 was introduced.
        /// provides for : RecordGuid, ParentGuid, FieldValues as null values
        /// </summary>
        /// <param name="source">RevisionV2 class</param>
        public Revision(RevisionV2 source) : this()
        {
            // Only the Guid, type and number exist on RevisionV2; RecordGuid, ParentGuid and
            // FieldValues stay null.
            AssignFrom(source);
        }



        #endregion Constructors

        #region Public Properties (XML)

        [XmlAttribute("revisionType")]
        public RevisionTypes RevisionType { get; private set; }

        [XmlAttribute("number")]
        public string Number { get; private set; }

        #endregion Public Properties (XML)

        #region Revision Stamp Columns

        /// <summary>
        /// Get the list of old and new revision columns used in the case of a comparison of 2 revisions
        /// used for stamping data views before export to Excel with the pre-existing Issue report format.
        /// </summary>
        /// <returns></returns>
        public static List<string> GetOldAndNewRevisionColumns()
        {
            return new List<string>
            {
                VersionType1ColumnName,
                VersionNumber1ColumnName,
                VersionType2ColumnName,
                VersionNumber2ColumnName
            };
        }

        /// <summary>
        /// Gets the configured RevisionFields entries that are stamped, hidden fields excluded.
        /// </summary>
        /// <returns></returns>
        private static List<RevisionFieldsProperty> GetStampProperties()
        {
            List<RevisionFieldsProperty> properties = new List<RevisionFieldsProperty>();
            RevisionFields revisionFields = SettingsManager.Instance?.RevisionFields;
            // With no settings or no configured fields, an empty list is returned, so stamping
            // then writes only the four legacy columns.
            if (revisionFields == null || !revisionFields.HasProperties)
            {
                return properties;
            }

            foreach (RevisionFieldsProperty prop in revisionFields.Properties)
            {
                // Entries without a usable name are skipped because the name builds the column
                // name and the FieldValues key.
                if (prop == null || string.IsNullOrWhiteSpace(prop.Name))
                {
                    continue;
                }

                // Hidden fields are not stamped.
                if (revisionFields.HasHiddenProperties && revisionFields.HiddenProperties.Contains(prop.Name))
                {
                    continue;
                }

                properties.Add(prop);
            }

            return properties;
        }

        /// <summary>
        /// All revision stamp columns: one old and one new column per configured field plus
        /// the 4 legacy VersionType/VersionNumber columns kept for the Issue composition.
        /// </summary>
        /// <returns></returns>
        private static List<string> GetAllRevisionStampColumns()
        {
            // Field columns come first, in configuration order, each as an old/new pair. The
            // legacy columns are appended only if a field name has not already produced the same
            // name; a field "VersionType" gives "ACP_VersionType1", which is then not added twice.
            List<string> columns = new List<string>();
            foreach (RevisionFieldsProperty prop in GetStampProperties())
            {
                columns.Add(OldColumnName(prop.Name));
                columns.Add(NewColumnName(prop.Name));
            }

            foreach (string column in GetOldAndNewRevisionColumns())
            {
                if (!columns.Contains(column))
                {
                    columns.Add(column);
                }
            }

            return columns;
        }

        private static string OldColumnName(string fieldName)
        {
            return RevisionColumnPrefix + fieldName + OldRevisionColumnSuffix;
        }

        private static string NewColumnName(string fieldName)
        {
            return RevisionColumnPrefix + fieldName + NewRevisionColumnSuffix;
        }

        /// <summary>
        /// Resolves the stamp value for a configured field from a revision.
        /// Version/Revision come from the legacy fields, any other configured field is
        /// looked up by name in the snapshot FieldValues.
        /// </summary>
        /// <param name="revision">The revision, may be null.</param>
        /// <param name="property">The configured field.</param>
        /// <returns></returns>
        private static object GetFieldValue(Revision revision, RevisionFieldsProperty property)
        {
            if (revision == null)
            {
                return null;
            }

            // Version and Number are matched case-insensitively and read from the revision's own
            // properties, never from FieldValues, so a snapshot entry with the same name is
            // ignored.
            if (string.Equals(property.Name, RevisionsTableColumns.VersionType.Name(), StringComparison.OrdinalIgnoreCase))
            {
                return revision.RevisionType.Name();
            }

            if (string.Equals(property.Name, RevisionsTableColumns.VersionNumber.Name(), StringComparison.OrdinalIgnoreCase))
            {
                return revision.Number;
            }

            // Missing keys, null and DBNull all resolve to null, which ToCellValue turns into
            // DBNull.
            if (revision.FieldValues != null &&
                revision.FieldValues.TryGetValue(property.Name, out object value) &&
                value != null && value != DBNull.Value)
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Normalises a value for storage in a DataTable cell (no nulls).
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static object ToCellValue(object value)
        {
            // DataTable cells hold DBNull, not null, for missing values.
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }

            if (value is string)
            {
                return value;
            }

            // Stamp columns are typed string, so non-string values are stored through ToString to
            // match the column type.
            return value.ToString();
        }

        private static Dictionary<string, object> CloneFieldValues(Dictionary<string, object> source)
        {
            // The clone is always case-insensitive, whatever comparer the source used, so lookups
            // by field name ignore case after copying. Duplicate keys differing only in case would
            // make this constructor throw.
            return source == null ? null : new Dictionary<string, object>(source, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Add all the revision stamp columns that are not already in the DataView DataTable
        /// With the aim to compare Revision information and stamp in the export excel file
        /// </summary>
        /// <param name="dt"></param>
        public static void AddOldAndNewRevisionColumns(DataTable dt)
        {
            if (dt == null)
            {
                return;
            }

            foreach (string column in GetAllRevisionStampColumns())
            {
                // Existing columns are kept as they are, so calling this twice does not add
                // duplicates and does not change a column's type.
                if (!dt.Columns.Contains(column))
                {
                    dt.Columns.Add(column, typeof(string));
                }
            }
        }

        /// <summary>
        /// Populate the stamp columns with the configured RevisionFields values for the
        /// compared from revision (columns suffixed 1) and the compared to revision (columns suffixed 2).
        /// </summary>
        /// <param name="oldRevision">From revision</param>
        /// <param name="newRevision">To revision</param>
        /// <param name="dt">The data view DataTable</param>
        public static void PopulateOldAndNewRevisionColumns(Revision oldRevision, Revision newRevision, DataTable dt)
        {
            if (dt == null)
            {
                return;
            }

            // Columns are added first so the index lookups below find them.
            AddOldAndNewRevisionColumns(dt);

            List<RevisionFieldsProperty> properties = GetStampProperties();

            // Column indexes and cell values are resolved once per field before the row loop, so
            // each row only does indexed assignments. A null revision gives DBNull in all of its
            // columns.
            int count = properties.Count;
            int[] oldCols = new int[count];
            int[] newCols = new int[count];
            object[] oldValues = new object[count];
            object[] newValues = new object[count];
            for (int i = 0; i < count; i++)
            {
                RevisionFieldsProperty prop = properties[i];
                oldCols[i] = dt.Columns.IndexOf(OldColumnName(prop.Name));
                newCols[i] = dt.Columns.IndexOf(NewColumnName(prop.Name));
                oldValues[i] = ToCellValue(GetFieldValue(oldRevision, prop));
                newValues[i] = ToCellValue(GetFieldValue(newRevision, prop));
            }

            // The four legacy VersionType/VersionNumber columns are written first, then the
            // configured fields, which take precedence where a field produced the same column name.
            object oldVersionType = ToCellValue(oldRevision?.RevisionType.Name());
            object oldVersionNumber = ToCellValue(oldRevision?.Number);
            object newVersionType = ToCellValue(newRevision?.RevisionType.Name());
            object newVersionNumber = ToCellValue(newRevision?.Number);
            foreach (DataRow row in dt.Rows)
            {
                row[VersionType1ColumnName] = oldVersionType;
                row[VersionNumber1ColumnName] = oldVersionNumber;
                row[VersionType2ColumnName] = newVersionType;
                row[VersionNumber2ColumnName] = newVersionNumber;

                for (int i = 0; i < count; i++)
                {
                    // IndexOf returns -1 when a column is absent; such fields are skipped rather
                    // than throwing.
                    if (oldCols[i] >= 0)
                    {
                        row[oldCols[i]] = oldValues[i];
                    }

                    if (newCols[i] >= 0)
                    {
                        row[newCols[i]] = newValues[i];
                    }
                }
            }
        }

        #endregion Revision Stamp Columns


        #region Public Properties (not XML)

        [XmlIgnore]
        public string RecordGuid { get; set; } // Revision field GuidRecord, Data database record Guid

        [XmlIgnore]
        public string ParentGuid { get; set; } // Parent field GuidRecord, Data database record Guid

        /// <summary>
        /// Not marked XmlIgnore, so a non-null save copy is written into the XML as a nested
        /// element.
        /// </summary>
        public Revision SaveCopy { get; set; }

        [XmlIgnore]
        public DateTime DateTime { get; set; }

        [XmlIgnore]
        public string UserName { get; set; }

        /// <summary>
        /// Snapshot of the configured revision fields keyed by field name.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, object> FieldValues { get; set; }

        [XmlIgnore]
        public string DisplayText
        {
            get
            {
                string type = this.RevisionType == RevisionTypes.Version
                    ? PlantToolsResources.ReportVersion
                    : PlantToolsResources.ReportRevision;
                // The date is always formatted as dd/MM/yyyy HH:mm:ss regardless of culture; an
                // unset DateTime shows 01/01/0001 00:00:00.
                return $"{type} - {Number} - {UserName} - {DateTime:dd/MM/yyyy HH:mm:ss}";
            }
        }

        #endregion Public Properties (not XML)


        #region Generic Helper Methods

        /// <summary>
        /// capture a state (copy) of the current Revision values for cancel operation.
        /// </summary>
        public void MakeSaveCopy()
        {
            // The save copy keeps the same RevisionGuid as this instance, since Clone goes through
            // AssignFrom.
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Create another instance of the current Revision.
        /// the save copy is needed for the cancel operation.
        /// </summary>
        /// <returns>a clone of the instance</returns>
        public Revision Clone(bool makeSaveCopy = false)
        {
            Revision copy = new Revision();
            copy.AssignFrom(this, makeSaveCopy);
            return copy;
        }

        /// <summary>
        /// perform a deep copy of the instance from another.
        /// </summary>
        /// <param name="src">Revision</param>
        /// <param name="makeSaveCopy">false</param>
        public void AssignFrom(Revision src, bool makeSaveCopy = false)
        {
            // DateTime, UserName and SaveCopy are not copied, so a clone has default values for
            // them.
            RevisionGuid = src.RevisionGuid; // Guid copied to be able to keep track of an individual tag between Revisions
            RevisionType = src.RevisionType;
            Number = src.Number.StringCopy();
            RecordGuid = src.RecordGuid.StringCopy();
            ParentGuid = src.ParentGuid.StringCopy();
            FieldValues = CloneFieldValues(src.FieldValues);
        }

        /// <summary>
        /// Provided to support the old dlls that relay on Revision class
        /// where the RecordGuid, ParentGuid and FieldValues are null
        /// </summary>
        /// <param name="src">RevisionV2 class</param>
        /// <param name="makeSaveCopy">false</param>
        public void AssignFrom(RevisionV2 src, bool makeSaveCopy = false)
        {
            RevisionGuid = src.RevisionGuid; // Guid copied to be able to keep track of an individual tag between Revisions
            RevisionType = src.RevisionType;
            Number = src.Number.StringCopy();
        }

        /// <summary>
        /// Dump to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string type = this.RevisionType == RevisionTypes.Version
                ? PlantToolsResources.ReportVersion
                : PlantToolsResources.ReportRevision;
            return this.Number + " (" + type + ")";
        }


        /// <summary>
        /// Determines whether the tool settings format has any errors.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance has errors; otherwise, <c>false</c>.
        /// </returns>
        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                return false;
            }
        }


        #endregion Generic Helper Methods

        #region Compare and Equals, GetHashCode

        /// <summary>
        /// compare to objects or to this instance to another.
        /// </summary>
        /// <param name="second">the other instance.</param>
        /// <returns>true if the other instance holds identical data, otherwise false</returns>
        public bool Compare(Revision second)
        {
            // Equality uses only RevisionType and Number; Guids, record links, DateTime, UserName
            // and FieldValues do not take part.
            if (second == null)
            {
                return false;
            }
            if (this.RevisionType != second.RevisionType ||
                    this.Number != second.Number)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// check if two objects having same value
        /// </summary>
        /// <param name="first">first object for comparing</param>
        /// <param name="second">second object for comparing</param>
        /// <returns>true if two object are same,otherwise false</returns>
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

            // Both arguments are cast to Revision, so passing a non-null object of another type
            // throws InvalidCastException.
            return ((Revision)first).Compare((Revision)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is Revision && this.Compare((Revision)second);
        }

        public static bool operator ==(Revision first, Revision second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(Revision first, Revision second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // The hash uses the same two members as Compare, so equal revisions hash alike.
            // Example: 7*3 = 21, xor the type hash, times 3, then xor the Number hash, or 0 for a
            // null number.
            return (((7 * 3) ^ this.RevisionType.GetHashCode()) * 3)
                    ^ (this.Number != null ? this.Number.GetHashCode() : 0);
        }

        #endregion Compare and Equals, GetHashCode
    }
}
