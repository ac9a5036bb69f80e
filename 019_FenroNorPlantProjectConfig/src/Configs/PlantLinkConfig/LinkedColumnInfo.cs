/*
 * Describes one join condition of a plant link: a class column, an external column and the
 * comparison operator between them, each written as an XML attribute. Following the other column
 * info types, it keeps a Clone snapshot in SaveCopy, compares field by field through Compare with
 * matching equality operators and hash, and copies from the V13 LinkedColumnInfo through
 * AssignFrom.
 */
using log4net;
using FenroNor.PlantToolLogger;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig
{
    public class LinkedColumnInfo
    {
        #region Private Store Fields
        private LinkedColumnInfo _saveCopy = null;
        #endregion

        #region Construction / Destruction

        public LinkedColumnInfo()
        {
            // XmlSerializer uses this constructor, so XML without a Condition attribute
            // deserializes to an Equal condition.
            Condition = Enums.Operator.Equal;
        }
        #endregion

        #region ILog accessor

        // Logging
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }
        #endregion

        #region Xml handled properties
        [XmlAttribute]
        public string ClassColumn
        {
            get;
            set;
        }

        [XmlAttribute]
        public string ExternalColumn
        {
            get;
            set;
        }

        [XmlAttribute]
        public Enums.Operator Condition
        {
            get;
            set;
        }

        /// <summary>
        /// base.ToString gives the full type name. Example: ClassColumn "Tag" and ExternalColumn
        /// "TAG_NO" with the default condition give "…LinkedColumnInfo: &lt;Tag&gt;, &lt;Equal&gt;,
        /// &lt;TAG_NO&gt;".
        /// </summary>
        public override string ToString()
        {
            return $"{base.ToString()}: <{ClassColumn}>, <{Condition}>, <{ExternalColumn}>";
        }
        #endregion

        #region Enhancements

        /// <summary>
        /// Settings loaded from disk, for detecting changes 
        /// </summary>
        [XmlIgnore]
        public LinkedColumnInfo SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Returns true if there are changes to be saved
        /// </summary>
        /// <returns></returns>
        public bool HasChanges()
        {
            var result = false;
            return result || AreTablesMissing();
        }

        /// <summary>
        /// Returns true if any data is missing (as in assignment 'SomeSetting = null')
        /// </summary>
        /// <returns></returns>
        public bool AreTablesMissing()
        {
            // Test if any data is missing
            return false;
        }

        /// <summary>
        /// Returns true if not all data are valid (as in wrong data format). 
        /// This does not test First Validate by having signs in the wrong place, like removing an "=" from an equation.
        /// </summary>
        /// <returns></returns>
        public bool HasErrors()
        {
            // Extend for other variables
            return false;
        }

        public void MakeSaveCopy()
        {
            // The snapshot is a separate instance, so later edits to this object do not alter it.
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }


        public LinkedColumnInfo Clone(bool makeSaveCopy = false)
        {
            LinkedColumnInfo newDependentClassConfig = new LinkedColumnInfo();
            newDependentClassConfig.AssignFrom(this, makeSaveCopy); ;
            return newDependentClassConfig;
        }

        /// <summary>
        /// Strings are copied through StringCopy; the operator enum is assigned directly.
        /// </summary>
        public void AssignFrom(LinkedColumnInfo src, bool makeSaveCopy = false)
        {
            ClassColumn = src.ClassColumn.StringCopy();
            ExternalColumn = src.ExternalColumn.StringCopy();
            Condition = src.Condition;
        }

        /// <summary>
        /// Same field mapping as the overload above, reading from the V13 type.
        /// </summary>
        public void AssignFrom(Configs.PlantLinkConfig.V13.LinkedColumnInfo src, bool makeSaveCopy = false)
        {
            ClassColumn = src.ClassColumn.StringCopy();
            ExternalColumn = src.ExternalColumn.StringCopy();
            Condition = src.Condition;
        }

        public bool Compare(LinkedColumnInfo second)
        {
            if (second is null)
                return false;

            // All three fields must match, and column names compare ordinally and
            // case-sensitively, so "Tag" and "TAG" differ.
            if (ClassColumn != second.ClassColumn || ExternalColumn != second.ExternalColumn || Condition != second.Condition)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both null is equal and exactly one null is unequal. Otherwise both arguments are cast,
        /// so any other type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first is null && second is null)
                return true;

            if (first is null)
                return false;

            if (second is null)
                return false;

            return ((LinkedColumnInfo)first).Compare((LinkedColumnInfo)second);
        }

        /// <summary>
        /// Checks the type first, so it returns false for other types instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second is null)
                return false;

            if (!(second is LinkedColumnInfo))
                return false;

            return Compare((LinkedColumnInfo)second);
        }

        /// <summary>
        /// Goes through the static Equals, whose "is null" tests keep "x == null" from recursing
        /// into this operator.
        /// </summary>
        public static bool operator ==(LinkedColumnInfo first, LinkedColumnInfo second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(LinkedColumnInfo first, LinkedColumnInfo second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Uses the same three fields as Compare. Example with both column names null: 7*3=21,
            // 21^0=21; 63^0=63; then 189 XOR the Condition hash.
            int hash = 7;

            hash = hash * 3 ^ (ClassColumn != null ? ClassColumn.GetHashCode() : 0);
            hash = hash * 3 ^ (ExternalColumn != null ? ExternalColumn.GetHashCode() : 0);
            hash = hash * 3 ^ Condition.GetHashCode();
            return hash;
        }

        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            var success = false;

            return success;
        }
        #endregion
    }
}
