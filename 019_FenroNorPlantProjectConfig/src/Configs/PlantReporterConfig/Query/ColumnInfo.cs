using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;


namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query
{
    [XmlRoot("ColumnInfo")]
    public class ColumnInfo
    {
        /// <summary>
        /// The logger is fetched on every access rather than cached.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        // Default sort index, -1 means no sort index is set.
        [XmlAttribute("sortIndex")]
        public int SortIndex { get; set; } = -1;

        [XmlIgnore]
        public Guid ColumnInfoGuid { get; set; } = Guid.NewGuid();

        public ColumnInfo()
        {
        }

        public ColumnInfo(ColumnInfoV2 source) : this()
        {
            AssignFrom(source);
        }

        #region Public Properties

        [XmlAttribute("columnName")]
        public String ColumnName { get; set; }

        /// <summary>
        /// Empty or whitespace-only names and filters are left out of the XML; after reload they
        /// come back as null, not the original whitespace.
        /// </summary>
        public bool ShouldSerializeColumnName()
        {
            return !string.IsNullOrWhiteSpace(ColumnName);
        }

        [XmlAttribute("filter")]
        public string Filter { get; set; }

        public bool ShouldSerializeFilter()
        {
            return !string.IsNullOrWhiteSpace(Filter);
        }

        [XmlAttribute("sortOrder")]
        public SortOrderType SortOrder { get; set; }

        /// <summary>
        /// SortOrder None is not written, so the attribute appears only for an active sort.
        /// </summary>
        public bool ShouldSerializeSortOrder()
        {
            return this.SortOrder != SortOrderType.None;
        }

        public bool ShouldSerializeSortIndex()
        {
            // only serialized when a sort index is set.
            return this.SortIndex > -1;
        }

        #endregion Public Properties

        #region Generic Helper Methods

        /// <summary>
        /// field used as save copy.
        /// the current values are replaced with the original (save copy) values on cancel.
        /// </summary>
        public ColumnInfo SaveCopy { get; set; }

        public bool IsValid()
        {
            try
            {
                return true;
            }
            catch (ValidationException)
            {
                return false;
            }
        }

        /// <summary>
        /// capture a state (copy) of the current ColumnInfo values for cancel operation.
        /// </summary>
        public void MakeSaveCopy()
        {
            this.SaveCopy = this.Clone(true);
        }

        /// <summary>
        /// Create another instance of the current ColumnInfo.
        /// the save copy is needed for the cancel operation.
        /// </summary>
        /// <returns>a clone of the instance</returns>
        public ColumnInfo Clone(bool makeSaveCopy = false)
        {
            ColumnInfo copy = new ColumnInfo();
            copy.AssignFrom(this, makeSaveCopy);
            return copy;
        }

        /// <summary>
        /// perform a deep copy of the instance from another.
        /// </summary>
        /// <param name="src">ColumnInfo</param>
        /// <param name="makeSaveCopy"></param>
        public void AssignFrom(ColumnInfo src, bool makeSaveCopy = false)
        {
            // The Guid is kept so the copy can be matched to the same query column across saves;
            // SaveCopy is not copied.
            this.ColumnInfoGuid = src.ColumnInfoGuid; // Guid copied to be able to keep track of an individual query between savings
            this.ColumnName = src.ColumnName.StringCopy();
            this.Filter = src.Filter.StringCopy();
            this.SortOrder = src.SortOrder;
            this.SortIndex = src.SortIndex;
        }

        /// <summary>
        /// perform a deep copy of the instance from another.
        /// </summary>
        /// <param name="src">ColumnInfoV2</param>
        /// <param name="makeSaveCopy"></param>
        public void AssignFrom(ColumnInfoV2 src, bool makeSaveCopy = false)
        {
            this.ColumnInfoGuid = src.ColumnInfoGuid; // Guid copied to be able to keep track of an individual query between savings
            this.ColumnName = src.ColumnName.StringCopy();
            this.Filter = src.Filter.StringCopy();
            this.SortOrder = src.SortOrder;
            this.SortIndex = src.SortIndex;
        }
        /// <summary>
        /// A new object holding the same four values; ColumnInfoGuid and SaveCopy are not carried
        /// over.
        /// </summary>
        public FenroNor.ElriTor.ColumnInfo AsAcPlantCommonColumnInfo()
        {
            return new FenroNor.ElriTor.ColumnInfo
            {
                ColumnName = this.ColumnName,
                Filter = this.Filter,
                SortOrder = this.SortOrder,
                SortIndex = this.SortIndex
            };
        }

        /// <summary>
        /// Dump to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return base.ToString() + " <" + this.ColumnName + "> (V3)>";
        }

        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            return false;
        }

        #endregion Generic Helper Methods

        #region Compare and Equals, GetHashCode

        /// <summary>
        /// compare to objects or to this instance to another.
        /// </summary>
        /// <param name="second">the other instance.</param>
        /// <returns>true if the other instance holds identical data, otherwise false</returns>
        public bool Compare(ColumnInfo second)
        {
            if (second == null)
            {
                return false;
            }
            // Strings are compared ordinally and case-sensitively, so null and empty filters count
            // as different.
            if (this.ColumnName != second.ColumnName ||
                  this.Filter != second.Filter ||
                  this.SortOrder != second.SortOrder ||
                  this.SortIndex != second.SortIndex)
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
            return ((ColumnInfo)first).Compare((ColumnInfo)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is ColumnInfo && this.Compare((ColumnInfo)second);
        }

        public static bool operator ==(ColumnInfo first, ColumnInfo second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(ColumnInfo first, ColumnInfo second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // The hash uses the same four members as Compare, with 0 standing in for a null name
            // or filter, so equal instances hash alike.
            return ((((((7 * 3) ^ this.ColumnName?.GetHashCode() as int? ?? 0) * 3 ^ this.Filter?.GetHashCode() as int? ?? 0) * 3)
                    ^ this.SortOrder.GetHashCode()) * 3) ^ this.SortIndex.GetHashCode();
        }

        #endregion Compare and Equals, GetHashCode
    }
}
