using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions
{
    /// <summary>
    /// Revision (V|R) with number.
    /// Provides the 4 old and new Version/Revision columns for stamping the Excel output.
    /// </summary>
    [XmlRoot("Revision")]
    public class RevisionV2
    {
        #region Revision Stamp Columns
        /// <summary>
        /// Same column names as Revision uses, so tables stamped by either class share the four
        /// legacy columns.
        /// </summary>
        private const string VersionType1ColumnName = "ACP_VersionType1";
        private const string VersionNumber1ColumnName = "ACP_VersionNumber1";
        private const string VersionType2ColumnName = "ACP_VersionType2";
        private const string VersionNumber2ColumnName = "ACP_VersionNumber2";
        #endregion

        [XmlIgnore]
        public Guid RevisionGuid { get; set; } = Guid.NewGuid();


        #region Constructors

        public RevisionV2()
        {
        }

        public RevisionV2(Enums.RevisionTypes revisionType, string number)
            : this()
        {
            this.RevisionType = revisionType;
            this.Number = number;
        }


        /// <summary>
        /// The copy gets a fresh RevisionGuid, unlike Clone, which keeps the source Guid.
        /// </summary>
        public RevisionV2(RevisionV2 other)
            : this()
        {
            this.RevisionType = other.RevisionType;
            this.Number = other.Number;
        }

        #endregion Constructors

        #region Public Properties (XML)

        /// <summary>
        /// Serialized as child elements, whereas Revision uses attributes with the same root name,
        /// so the two XML shapes are not interchangeable.
        /// </summary>
        [XmlElement(ElementName = "RevisionType")]
        public Enums.RevisionTypes RevisionType { get; set; }

        [XmlElement(ElementName = "Number")]
        public string Number { get; set; }

        #endregion Public Properties (XML)

        #region Revision Stamp Columns
        /// <summary>
        /// Get the list of old and new revision columns used in the case of a comparison of 2 revisions
        /// used for stamping data views before export to Excel with the prexisting Issue report format.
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
        /// Add all the old and new revision columns that are not already in the DataView DataTable
        /// With the aim to compare Revision information and stamp in the export excel file
        /// </summary>
        /// <param name="dt"></param>
        public static void AddOldAndNewRevisionColumns(DataTable dt)
        {
            if (dt == null)
            {
                return;
            }

            foreach (string column in GetOldAndNewRevisionColumns())
            {
                if (!dt.Columns.Contains(column))
                {
                    dt.Columns.Add(column, typeof(string));
                }
            }
        }

        /// <summary>
        /// Populate old and new columns with Version (V) and Revision (R) Revisions
        /// </summary>
        /// <param name="oldRevision">From revision</param>
        /// <param name="newRevision">To revision</param>
        /// <param name="dt">The data view DataTable</param>
        public static void PopulateOldAndNewRevisionColumns(RevisionV2 oldRevision, RevisionV2 newRevision, DataTable dt)
        {
            if (dt == null)
            {
                return;
            }

            // Columns are added first, so the four indexes below are never -1.
            AddOldAndNewRevisionColumns(dt);

            // A null revision writes null into its two cells. A type other than Version or
            // Revision also gives null through Name().
            string oldVersionTye = oldRevision==null ? null : oldRevision.RevisionType.Name();
            string oldRevisionNumber = oldRevision==null ? null : oldRevision.Number;
            
            string newVersionTye = newRevision==null ? null : newRevision.RevisionType.Name();
            string newRevisionNumber = newRevision==null ? null : newRevision.Number;

            int oldVersionTypeColumnIRow = dt.Columns.IndexOf(VersionType1ColumnName);
            int oldVersionNumberColumnIRow = dt.Columns.IndexOf(VersionNumber1ColumnName);
            int newVersionTypeColumnIRow = dt.Columns.IndexOf(VersionType2ColumnName);
            int newVersionNumberColumnIRow = dt.Columns.IndexOf(VersionNumber2ColumnName);
            // Every row receives the same four values; the stamp describes the compared pair, not
            // the individual row.
            foreach (DataRow row in dt.Rows)
            {
                row[oldVersionTypeColumnIRow] = oldVersionTye;
                row[oldVersionNumberColumnIRow] = oldRevisionNumber;
                row[newVersionTypeColumnIRow] = newVersionTye;
                row[newVersionNumberColumnIRow] = newRevisionNumber;
            }
        }
        #endregion Revision Stamp Columns


        #region Public Properties (not XML)

        /// <summary>
        /// used as cancel implementation.
        /// the current values are replaced with the original (save copy) values on cancel.
        /// </summary>
        public RevisionV2 SaveCopy { get; set; }
        #endregion Public Properties (not XML)

        #region Generic Helper Methods

        /// <summary>
        /// capture a state (copy) of the current RevisionV2 values for cancel operation.
        /// </summary>
        public void MakeSaveCopy()
        {
            this.SaveCopy = this.Clone(true);
        }

        /// <summary>
        /// Create another instance of the current RevisionV2.
        /// the save copy is needed for the cancel operation.
        /// </summary>
        /// <param name="makeSaveCopy"></param>
        /// <returns>a clone of the instance</returns>
        public RevisionV2 Clone(bool makeSaveCopy = false)
        {
            RevisionV2 copy = new RevisionV2();
            copy.AssignFrom(this, makeSaveCopy);
            return copy;
        }

        /// <summary>
        /// perform a deep copy of the instance from another.
        /// </summary>
        /// <param name="src">RevisionV2</param>
        /// <param name="makeSaveCopy"></param>
        public void AssignFrom(RevisionV2 src, bool makeSaveCopy = false)
        {
            // RevisionGuid is kept so the copy can be tracked as the same revision.
            this.RevisionGuid = src.RevisionGuid; // Guid copied to be able to keep track of an individual tag between Revisions
            this.RevisionType = src.RevisionType;
            this.Number = src.Number.StringCopy();
        }

        /// <summary>
        /// Dump to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string type = this.RevisionType == Enums.RevisionTypes.Version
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
        public bool Compare(RevisionV2 second)
        {
            if (second == null)
            {
                return false;
            }
            // Only type and number are compared; RevisionGuid and SaveCopy are ignored.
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

            // Casts without a type check, so a non-null argument of another type throws
            // InvalidCastException.
            return ((RevisionV2)first).Compare((RevisionV2)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is RevisionV2 && this.Compare((RevisionV2)second);
        }

        public static bool operator ==(RevisionV2 first, RevisionV2 second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(RevisionV2 first, RevisionV2 second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            return (((7 * 3) ^ this.RevisionType.GetHashCode()) * 3)
                    ^ (this.Number != null ? this.Number.GetHashCode() : 0);
        }

        #endregion Compare and Equals, GetHashCode
    }
}
