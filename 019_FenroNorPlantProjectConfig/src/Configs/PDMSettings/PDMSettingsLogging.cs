/*
 * Holds two logging flags of the PDM settings, serialized as attributes of a Logging element; both
 * are off by default and written only when on. Change tracking follows the same pattern as the
 * other settings groups: MakeSaveCopy stores a clone, HasChanges compares against it through the
 * overloaded operators, and AssignFrom copies the values. The setters are plain auto-properties,
 * so attaching PDMSettingsAPI raises no events from here.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PDMSettings
{
    [XmlRoot("Logging")]
    public class PDMSettingsLogging
    {
        public static readonly int _settingsVersion = 1;

        public static readonly Guid SettingsId = new("e9e29bd8-0aa5-40f0-9384-ac7e203aa02c");

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Used by XmlSerializer and Clone, and leaves PDMSettingsAPI null.
        /// </summary>
        public PDMSettingsLogging()
        {
        }

        public PDMSettingsLogging(PDMSettingsAPI pdmSettingsAPI)
            : this()
        {
            PDMSettingsAPI = pdmSettingsAPI;
        }

        [XmlIgnore]
        public PDMSettingsAPI PDMSettingsAPI { get; set; }

        [XmlAttribute("logAcceptedChanges")]
        public bool LogAcceptedChanges { get; set; } = false;

        /// <summary>
        /// Returns true while the value is true, so the attribute is written only in the true state.
        /// </summary>
        public bool ShouldSerializeLogAcceptedChanges()
        {
            return LogAcceptedChanges;
        }

        [XmlAttribute("logRejectedChanges")]
        public bool LogRejectedChanges { get; set; } = false;

        public bool ShouldSerializeLogRejectedChanges()
        {
            return LogRejectedChanges;
        }

        /// <summary>
        /// True when either flag is on, meaning the element would carry at least one attribute.
        /// </summary>
        public bool ShouldSerialize()
        {
            return ShouldSerializeLogAcceptedChanges()
                   || ShouldSerializeLogRejectedChanges();
        }

        #region IDataSettings Members

        /// <summary>
        /// Returns true while SaveCopy is null, since != treats a single null side as unequal.
        /// </summary>
        public bool HasChanges()
        {
            var result = this != SaveCopy;
            if (!result)
            {
                result = AreTablesMissing();
            }
            return result;
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }

        [XmlIgnore]
        public PDMSettingsLogging SaveCopy { get; set; }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public PDMSettingsLogging Clone(bool makeSaveCopy = false)
        {
            var copy = new PDMSettingsLogging();
            copy.AssignFrom(this, makeSaveCopy);
            return copy;
        }

        /// <summary>
        /// Plain assignments with no events; a null src throws on the first read, which is logged
        /// and swallowed, and both flags stay unchanged.
        /// </summary>
        public void AssignFrom(PDMSettingsLogging src, bool makeSaveCopy = false)
        {
            try
            {
                LogAcceptedChanges = src.LogAcceptedChanges;
                LogRejectedChanges = src.LogRejectedChanges;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
        }

        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var changed = HasChanges();

            bool retVal = false;

            prjDbChanges = prjDbChanges || retVal;
            return changed;
        }

        #endregion IDataSettings Members

        #region Custom comparison

        public bool Compare(PDMSettingsLogging second)
        {
            if (second is null) return false;
            if (LogAcceptedChanges != second.LogAcceptedChanges) return false;
            if (LogRejectedChanges != second.LogRejectedChanges) return false;

            return true;
        }

        /// <summary>
        /// The parameters are typed object, so == in the null checks compares references instead of
        /// recursing into the overloaded operator.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;
            return ((PDMSettingsLogging)first).Compare((PDMSettingsLogging)second);
        }

        public override bool Equals(object second)
        {
            if (second is null) return false;
            var other = second as PDMSettingsLogging;
            if (other is null) return false;
            return Compare(other);
        }

        public static bool operator ==(PDMSettingsLogging first, PDMSettingsLogging second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PDMSettingsLogging first, PDMSettingsLogging second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// The defaults give 7*3 = 21 XOR 0 = 21, then 21*3 = 63 XOR 0 = 63. With only
        /// LogAcceptedChanges on, the steps give 21 XOR 1 = 20, then 60 XOR 0 = 60.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = (hash * 3) ^ LogAcceptedChanges.GetHashCode();
            hash = (hash * 3) ^ LogRejectedChanges.GetHashCode();
            return hash;
        }

        #endregion Custom comparison
    }
}
