/*
 * Holds where a legend is placed: a list space, an area and a continue-from setting, written to
 * XML as part of a legend configuration. Change tracking works through a deep copy kept in
 * SaveCopy. MakeSaveCopy builds that copy through Clone and AssignFrom, and HasChanges compares
 * the current values with it through the overloaded equality operators. A second constructor and
 * AssignFrom overload build an instance from a version 2 legend configuration, filling the area
 * and continue-from parts from that whole source object.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.LegendConfig.V2;
using LegendConfiguration2 = FenroNor.PlantProjectConfig.Configs.LegendConfig.V2.LegendConfiguration;

namespace FenroNor.PlantProjectConfig.Configs.LegendConfig
{
    public class LegendArea
    {
        #region === [ *** Class LegendArea Implementation *** ] ===

        /// <summary>
        /// Defaults are list space Model and fresh Area and ContinueFrom objects, so an instance
        /// made this way starts with no null children.
        /// </summary>
        public LegendArea()
        {
            ListSpace = SpaceType.Model;
            Area = new Area();
            ContinueFrom = new ContinueFrom();
        }

        /// <summary>
        /// Does not run the default constructor; AssignFrom sets all three properties from the
        /// version 2 source instead.
        /// </summary>
        public LegendArea(LegendConfiguration2 src)
        {
            AssignFrom(src);
        }

        #region === [ Properties ] ===

        public Area Area { get; set; }

        [XmlAttribute]
        public SpaceType ListSpace { get; set; }

        public ContinueFrom ContinueFrom { get; set; }

        #endregion === [ Properties ] =====================================================================

        #region === [ Implement IChangeable ] ===============================================================

        [XmlIgnore]
        public LegendArea SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        private LegendArea _saveCopy = null;

        #endregion === [ Implement IChangeable ] ============================================================

        #region === [ IChangeable Overrides ] ===============================================================

        /// <summary>
        /// With no SaveCopy the != operator compares against null and yields true, so an instance
        /// that never took a snapshot counts as changed.
        /// </summary>
        public bool HasChanges()
        {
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
            // Clone(true) also gives each cloned child its own SaveCopy, so the snapshot's nested
            // objects can track changes too.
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
        public LegendArea Clone(bool makeSaveCopy = false)
        {
            var newInstance = new LegendArea();

            newInstance.AssignFrom(this, makeSaveCopy);

            return newInstance;
        }

        // deep-copy src into current instance
        public void AssignFrom(LegendArea src, bool makeSaveCopy = false)
        {
            // A null child in src stays null here. With makeSaveCopy, the clone of each child also
            // takes its own snapshot right after copying.
            Area = src.Area?.Clone(makeSaveCopy);
            if (makeSaveCopy)
                Area?.MakeSaveCopy(); 
            
            ListSpace = src.ListSpace;
            
            ContinueFrom = src.ContinueFrom?.Clone(makeSaveCopy);
            if (makeSaveCopy)
                ContinueFrom?.MakeSaveCopy();
        }
        
        // deep-copy src v2 into current instance
        public void AssignFrom(LegendConfiguration2 src, bool makeSaveCopy = false)
        {
            // Both children read their values from the whole version 2 configuration; makeSaveCopy
            // plays no part on this path.
            Area = new Area(src);

            ListSpace = src.ListSpace;

            ContinueFrom = new ContinueFrom(src);
        }

        /// <summary>
        /// A null second is unequal. The children are compared with their own != operators, so Area
        /// and ContinueFrom decide their own equality rules.
        /// </summary>
        public bool Compare(LegendArea second)
        {
            if ((second) == null)
                return false;

            if (Area != second.Area ||
                ListSpace != second.ListSpace ||
                ContinueFrom != second.ContinueFrom)
                return false;


            return true;
        }

        /// <summary>
        /// Two nulls are equal and one null is not. Both arguments must be LegendArea instances,
        /// because the casts throw otherwise.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
        
            if (first == null)
                return false;

            if (second == null)
                return false;
            
            return ((LegendArea)first).Compare((LegendArea)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            return (second is LegendArea) &&
                   (Compare((LegendArea)second));
        }

        /// <summary>
        /// Routes through the static Equals above, so null on either side is handled before Compare
        /// runs.
        /// </summary>
        public static bool operator ==(LegendArea first, LegendArea second)
        {
            return (Equals(first, second));
        }

        public static bool operator !=(LegendArea first, LegendArea second)
        {
            return (!Equals(first, second));
        }

        public override int GetHashCode()
        {
            // Each field multiplies by 3 and XORs its hash, and null children add 0. For example,
            // with both children null and ListSpace hashing to 0, the hash goes 7, then 21, then
            // 63, then 189.
            var hash = 7;

            hash = (hash * 3) ^ (Area != null ? Area.GetHashCode() : 0);
            hash = (hash * 3) ^ ListSpace.GetHashCode();
            hash = (hash * 3) ^ (ContinueFrom != null ? ContinueFrom.GetHashCode() : 0);

            return hash;
        }

        #endregion === [ Methods ] =========================================================================

        #region === [ Private ] =============================================================================

        private static readonly log4net.ILog Log = FenroNor.PlantToolLogger.LogHelper.Log();

        #endregion === [ Private ] ==========================================================================

        #region === [ Implement ISettingsBase ] =============================================================

        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            bool bRet1 = false;

            // The child call comes before the ||, so it runs even when bRet1 is already true.
            // Every non-null child adds its files, and the result is true if either one reported
            // any.
            bRet1 = (Area != null && Area.GetAdditionalSettingFiles(ref additionalSettingFiles)) || bRet1;
            bRet1 = (ContinueFrom != null && ContinueFrom.GetAdditionalSettingFiles(ref additionalSettingFiles)) || bRet1;
            
            return (bRet1);
        }

        #endregion === [ Implement ISettingsBase ] ==========================================================

        #endregion === [ ISettingBase Implementation ] =================================================
    }
}
