/*
 * Describes one extension column taken from an external source in the plant link configuration:
 * the external column name, an optional alias, a write-back flag and a sync mode, each written as
 * an XML attribute. ExtensionColumnName picks the name that is actually used. The static helpers
 * list the permitted sync modes and check an external column name against SQL keywords. A snapshot
 * is kept in SaveCopy through Clone, equality is a field-by-field Compare with matching operators
 * and hash, and AssignFrom also copies from the V13 type of the same name.
 */
using log4net;
using FenroNor.PlantToolLogger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig
{
    public class ExtensionColumnInfo
    {
        #region Private Store Fields
        private ExtensionColumnInfo _saveCopy = null;
        #endregion

        #region Construction / Destruction

        /// <summary>
        /// XmlSerializer calls this parameterless constructor, so attributes missing from the XML
        /// keep these defaults: WriteBack false and SyncMode None.
        /// </summary>
        public ExtensionColumnInfo()
        {
            WriteBack = false;
            SyncMode = FenroNor.ElriTor.Enums.SyncMode.None;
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
        public string ExternalColumn
        {
            get;
            set;
        }

        [XmlAttribute]
        public string Alias
        {
            get;
            set;
        }

        [XmlAttribute]
        public bool WriteBack
        {
            get;
            set;
        }

        [XmlAttribute]
        public FenroNor.ElriTor.Enums.SyncMode SyncMode
        {
            get;
            set;
        }

        [XmlIgnore]
        public string ExtensionColumnName
        {
            get 
            {
                // Alias wins when it is non-empty. Example: Alias null and ExternalColumn "TAG_NO"
                // gives "TAG_NO". A whitespace-only Alias is not empty and is returned as it is.
                if (string.IsNullOrEmpty(Alias))
                    return ExternalColumn;

                return Alias;
            }
        }

        // Returns a list of supported SyncModes for SourceTable
        public static List<FenroNor.ElriTor.Enums.SyncMode> GetSupportedSyncModes()
        {
            // Builds a new list on every call, so a caller may change it without affecting others.
            return new List<FenroNor.ElriTor.Enums.SyncMode>() { FenroNor.ElriTor.Enums.SyncMode.None, FenroNor.ElriTor.Enums.SyncMode.OnPush, FenroNor.ElriTor.Enums.SyncMode.OnPull };
        }

        /// <summary>
        /// Returns false for a null, empty or whitespace name. It also returns false when the name
        /// equals an entry of BasicSqlKeywords, ignoring case, or starts with such an entry
        /// followed by a space. linkName is used only in the log message.
        /// </summary>
        public static bool ValidateExtensionLinkExternalColumnName(string columnName, string linkName)
        {
            var result = true;
            result = !string.IsNullOrWhiteSpace(columnName);
            if (result)
            {
                // For a keyword entry k: "k", "K" and "k x" are rejected, while "kx" passes
                // because no space follows the keyword.
                result =  !FenroNor.ElriTor.ProjectConstants.BasicSqlKeywords.Any(s =>
                    columnName.Equals(s, StringComparison.OrdinalIgnoreCase) ||
                    columnName.StartsWith(s + " ", StringComparison.OrdinalIgnoreCase));
            }

            if (!result)
            {
                // A rejected name is only logged at Info level; nothing is thrown, and the caller
                // acts on the false result.
                Log.Info($"Invalid external column name \"{columnName}\" for use with external link " +
                        $"definition \"{linkName}\".");
            }

            return result;
        }
        #endregion

        #region Enhancements

        /// <summary>
        /// Settings loaded from disk, for detecting changes 
        /// </summary>
        [XmlIgnore]
        public ExtensionColumnInfo SaveCopy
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
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }


        public ExtensionColumnInfo Clone(bool makeSaveCopy = false)
        {
            ExtensionColumnInfo newDependentClassConfig = new ExtensionColumnInfo();
            newDependentClassConfig.AssignFrom(this, makeSaveCopy); ;
            return newDependentClassConfig;
        }

        public void AssignFrom(ExtensionColumnInfo src, bool makeSaveCopy = false)
        {
            // Strings are copied through StringCopy; the flag and enum are assigned directly.
            ExternalColumn = src.ExternalColumn.StringCopy();
            Alias = src.Alias.StringCopy();
            WriteBack = src.WriteBack;
            SyncMode = src.SyncMode;
        }

        /// <summary>
        /// Same field mapping as the overload above, reading from the V13 type.
        /// </summary>
        public void AssignFrom(Configs.PlantLinkConfig.V13.ExtensionColumnInfo src, bool makeSaveCopy = false)
        {
            ExternalColumn = src.ExternalColumn.StringCopy();
            Alias = src.Alias.StringCopy();
            WriteBack = src.WriteBack;
            SyncMode = src.SyncMode;
        }

        public bool Compare(ExtensionColumnInfo second)
        {
            if (second is null)
                return false;

            // All four fields must match. The string fields use ordinal, case-sensitive ==.
            if (ExternalColumn != second.ExternalColumn || Alias != second.Alias || WriteBack != second.WriteBack || SyncMode != second.SyncMode)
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

            return ((ExtensionColumnInfo)first).Compare((ExtensionColumnInfo)second);
        }

        /// <summary>
        /// Checks the type first, so it returns false for other types instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second is null)
                return false;

            if (!(second is ExtensionColumnInfo))
                return false;

            return Compare((ExtensionColumnInfo)second);
        }

        /// <summary>
        /// Uses the static Equals with its "is null" tests, so comparing with null does not call
        /// this operator again.
        /// </summary>
        public static bool operator ==(ExtensionColumnInfo first, ExtensionColumnInfo second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(ExtensionColumnInfo first, ExtensionColumnInfo second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Uses the same four fields as Compare. Example with all strings null and WriteBack
            // false: 21^0=21, 63^0=63, 189^0=189, then 567 XOR the SyncMode hash.
            int hash = 7;

            hash = hash * 3 ^ (ExternalColumn != null ? ExternalColumn.GetHashCode() : 0);
            hash = hash * 3 ^ (Alias != null ? Alias.GetHashCode() : 0);
            hash = hash * 3 ^ WriteBack.GetHashCode();
            hash = hash * 3 ^ SyncMode.GetHashCode();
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
