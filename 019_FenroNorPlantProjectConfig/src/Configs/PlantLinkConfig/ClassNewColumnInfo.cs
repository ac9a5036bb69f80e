/*
 * Describes the display settings of one new column for a class in the plant link configuration:
 * display name, visibility and a read-only flag, each written as an XML attribute. MakeSaveCopy
 * stores a Clone in SaveCopy, and equality compares all three fields through Compare. AssignFrom
 * also accepts the ClassNewColumnInfo type from the V13 namespace and maps the same three fields.
 */
using log4net;
using FenroNor.PlantToolLogger;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig
{
    public class ClassNewColumnInfo
    {
        #region Private Store Fields
        /// <summary>
        /// Backing store for SaveCopy. Its property is XmlIgnore, so it never reaches the XML.
        /// </summary>
        private ClassNewColumnInfo _saveCopy = null;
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
        public string DisplayName
        {
            get;
            set;
        }

        [XmlAttribute]
        public bool Visible
        {
            get;
            set;
        }

        [XmlAttribute]
        public bool ReadOnly
        {
            get;
            set;
        }
        #endregion

        #region Enhancements

        /// <summary>
        /// Settings loaded from disk, for detecting changes 
        /// </summary>
        [XmlIgnore]
        public ClassNewColumnInfo SaveCopy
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
            // The snapshot is a separate instance, so later property changes on this object do not
            // alter it.
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }


        public ClassNewColumnInfo Clone(bool makeSaveCopy = false)
        {
            ClassNewColumnInfo newDependentClassConfig = new ClassNewColumnInfo();
            newDependentClassConfig.AssignFrom(this, makeSaveCopy); ;
            return newDependentClassConfig;
        }

        /// <summary>
        /// Copies the two flags directly and the name through StringCopy.
        /// </summary>
        public void AssignFrom(ClassNewColumnInfo src, bool makeSaveCopy = false)
        {
            Visible = src.Visible;
            ReadOnly = src.ReadOnly;
            DisplayName = src.DisplayName.StringCopy();
        }

        /// <summary>
        /// Same field mapping as the overload above, reading from the V13 type.
        /// </summary>
        public void AssignFrom(Configs.PlantLinkConfig.V13.ClassNewColumnInfo src, bool makeSaveCopy = false)
        {
            Visible = src.Visible;
            ReadOnly = src.ReadOnly;
            DisplayName = src.DisplayName.StringCopy();
        }

        public bool Compare(ClassNewColumnInfo second)
        {
            if (second is null)
                return false;

            // DisplayName uses string ==, an ordinal, case-sensitive match, so "Tag" and "tag"
            // differ.
            if (Visible != second.Visible || 
                ReadOnly != second.ReadOnly || 
                DisplayName != second.DisplayName)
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

            return ((ClassNewColumnInfo)first).Compare((ClassNewColumnInfo)second);
        }

        /// <summary>
        /// Checks the type first, so it returns false for other types rather than throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second is null)
                return false;

            if (!(second is ClassNewColumnInfo))
                return false;

            return Compare((ClassNewColumnInfo)second);
        }

        /// <summary>
        /// Goes through the static Equals, whose "is null" tests avoid calling this operator
        /// recursively when comparing with null.
        /// </summary>
        public static bool operator ==(ClassNewColumnInfo first, ClassNewColumnInfo second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(ClassNewColumnInfo first, ClassNewColumnInfo second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Folds in the same three fields Compare uses, so equal objects hash alike. Example
            // with Visible true and ReadOnly false: 7*3=21, 21^1=20; 20*3=60, 60^0=60; then 180
            // XOR the DisplayName hash, or 0 when the name is null.
            int hash = 7;

            hash = hash * 3 ^ Visible.GetHashCode();
            hash = hash * 3 ^ ReadOnly.GetHashCode();
            hash = hash * 3 ^ (DisplayName != null ? DisplayName.GetHashCode() : 0);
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
