/*
 * Holds the legend's orientation type and gap, written as XML attributes. Change tracking works
 * through a SaveCopy snapshot, which MakeSaveCopy takes through Clone and AssignFrom. HasChanges
 * compares the current values with that snapshot using the overloaded != operator, which reaches
 * Compare on type and gap. A constructor and AssignFrom overload fill both values from the flat
 * orientation fields of a version 2 legend configuration.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.LegendConfig.V2;
using LegendConfiguration2 = FenroNor.PlantProjectConfig.Configs.LegendConfig.V2.LegendConfiguration;

namespace FenroNor.PlantProjectConfig.Configs.LegendConfig
{
    public class LegendOrientation
    {
        #region === [ *** Class LegendOrientation Implementation *** ] ===

        /// <summary>
        /// Type keeps its enum default value and Gap starts at 0.
        /// </summary>
        public LegendOrientation()
        {
        }
        public LegendOrientation(LegendConfiguration2 src)
        {
            AssignFrom(src);
        }

        #region === [ Properties ] ===

        [XmlAttribute]
        public LegendOrientationType Type { get; set; }

        [XmlAttribute]
        public double Gap { get; set; }

        #endregion === [ Properties ] =====================================================================

        #region === [ Implement IChangeable ] ===============================================================

        [XmlIgnore]
        public LegendOrientation SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        private LegendOrientation _saveCopy = null;

        #endregion === [ Implement IChangeable ] ============================================================

        #region === [ IChangeable Overrides ] ===============================================================

        public bool HasChanges()
        {
            // Without a snapshot the comparison is against null and yields true, so the instance
            // counts as changed.
            bool hasChanged = this != SaveCopy;

            if (!hasChanged)
                return AreTablesMissing(); // should never be the case

            return hasChanged;
        }

        public bool AreTablesMissing()
        {
            var status = false;

            return status;
        }

        public bool HasErrors()
        {
            return false;
        }

        public void MakeSaveCopy()
        {
            // With no nested objects to snapshot, Clone(true) gives the same result as Clone().
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            var isValid = true;

            return isValid;
        }

        #endregion === [ IChangeable Overrides ] ==========================================================

        #region === [ Methods ] ===

        // deep-copy current to new instance
        public LegendOrientation Clone(bool makeSaveCopy = false)
        {
            var newInstance = new LegendOrientation();

            newInstance.AssignFrom(this, makeSaveCopy);

            return newInstance;
        }

        // deep-copy src into current instance
        public void AssignFrom(LegendOrientation src, bool makeSaveCopy = false)
        {
            // Both values are copied by value. makeSaveCopy has no effect here, because there are
            // no nested objects to clone.
            Type = src.Type;
            Gap = src.Gap;
        }

        public void AssignFrom(LegendConfiguration2 src, bool makeSaveCopy = false)
        {
            // Reads the orientation fields that the version 2 configuration stores directly on
            // itself.
            Type = src.LegendOrientationType;
            Gap = src.LegendOrientationGap;
        }

        public bool Compare(LegendOrientation second)
        {
            // A null second is unequal.
            if ((second) == null)
                return false;

            // Gap is compared exactly as a double, so 2.0 and 2.0000001 count as different and
            // mark the settings as changed.
            if (Type != second.Type ||
                Gap != second.Gap)
                return false;


            return true;
        }

        public static bool Equals(object first, object second)
        {
            // Two nulls are equal and one null is not. Both arguments must be LegendOrientation
            // instances, because the casts throw otherwise.
            if (first == null && second == null)
                return true;
        
            if (first == null)
                return false;

            if (second == null)
                return false;
            
            return ((LegendOrientation)first).Compare((LegendOrientation)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            return (second is LegendOrientation) &&
                   (Compare((LegendOrientation)second));
        }

        public static bool operator ==(LegendOrientation first, LegendOrientation second)
        {
            // Routes through the static Equals above, so null on either side is handled before
            // Compare runs.
            return (Equals(first, second));
        }

        public static bool operator !=(LegendOrientation first, LegendOrientation second)
        {
            return (!Equals(first, second));
        }

        public override int GetHashCode()
        {
            // For example, if Type hashes to 1, the value goes 7, then 21 XOR 1 = 20, then 60 XOR
            // the Gap hash.
            var hash = 7;

            hash = (hash * 3) ^ Type.GetHashCode();
            hash = (hash * 3) ^ Gap.GetHashCode();

            return hash;
        }

        #endregion === [ Methods ] =========================================================================

        #region === [ Private ] =============================================================================

        private static readonly log4net.ILog Log = FenroNor.PlantToolLogger.LogHelper.Log();

        #endregion === [ Private ] ==========================================================================

        #region === [ Implement ISettingsBase ] =============================================================

        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            // Adds no files and reports false, so callers that collect files across parts get
            // nothing from the orientation.
            bool bRet1 = false;

            return (bRet1);
        }

        #endregion === [ Implement ISettingsBase ] ==========================================================

        #endregion === [ ISettingBase Implementation ] =================================================
    }
}
