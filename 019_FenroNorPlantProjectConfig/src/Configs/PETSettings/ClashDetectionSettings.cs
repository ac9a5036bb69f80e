using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    /// <summary>
    /// Settings for the clash detection
    /// </summary>
    [XmlRoot("ClashDetection")]
    public class ClashDetectionSettings
    {
        /// <summary>
        /// Default clash tolerance in mm. ShouldSerializeDeviation repeats this literal, so both
        /// values must change together.
        /// </summary>
        [XmlIgnore]
        private static readonly decimal DeviationDefault = 1.1M;

        /// <summary>
        /// Log
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Snapshot for HasChanges. It is null until MakeSaveCopy or Clone(true) sets it.
        /// </summary>
        ClashDetectionSettings? _saveCopy;

        #region default constructor
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor.
        /// </summary>
        public ClashDetectionSettings() { }
        #endregion

        /// <summary>
        /// Property to indicate the deviation of the clash detection in mm
        /// </summary>
        [XmlAttribute("deviation")]
        public decimal Deviation { get; set; } = DeviationDefault;

        /// <summary>
        /// Property to indicate if an Insulation shall be considered for the clash detection
        /// </summary>
        [XmlAttribute("considerInsulation")]
        public bool ConsiderInsulation { get; set; } = false;
        /// <summary>
        /// Determine if the ConsiderInsulation should be serialized or not
        /// </summary>
        /// <returns>True if it is not equal to default</returns>
        public bool ShouldSerializeConsiderInsulation()
        {
            // XmlSerializer calls ShouldSerialize plus the property name and leaves out the
            // attribute when this returns false. A missing attribute reads back as the initializer
            // default, so the round trip keeps the value.
            return ConsiderInsulation != false;
        }

        /// <summary>
        /// This Property shall indicate if Clashes within a PipelineGroup shall be ignored of not
        /// </summary>
        [XmlAttribute("ignoreClashesWithinPipelineGroup")]
        public bool IgnoreClashesWithinPipelineGroup { get; set; } = false;

        /// <summary>
        /// Determine if the IgnoreClashesWithinPipelineGroup should be serialized or not
        /// </summary>
        /// <returns>True if it is not equal to default</returns>
        public bool ShouldSerializeIgnoreClashesWithinPipelineGroup()
        {
            // Same pattern: false, the default, is not written.
            return IgnoreClashesWithinPipelineGroup != false;
        }

        /// <summary>
        /// Determine if the Deviation should be serialized or not
        /// </summary>
        /// <returns>True if it is not equal to default</returns>
        public bool ShouldSerializeDeviation()
        {
            // Decimal comparison ignores trailing zeros, so 1.10 also counts as the default and is
            // not written.
            return Deviation != 1.1M;
        }

        /// <summary>
        /// Name of the insulation thickness property used if the Insulation is considered for Clash Detection
        /// </summary>
        [XmlAttribute("insulationThickness")]
        public string InsulationThicknessPropertyName { get; set; } = "InsulationThickness";

        /// <summary>
        /// Determine if the InsulationtThicknessPropertyName should be serialized or not
        /// </summary>
        /// <returns>True if it is not equal to default</returns>
        public bool ShouldSerializeInsulationThicknessPropertyName()
        {
            // This is an ordinal, case-sensitive match. "insulationthickness" differs from the
            // default and is written.
            return !"InsulationThickness".Equals(InsulationThicknessPropertyName);
        }

        /// <summary>
        /// A function to Determine if Everything in the Class ClashDetectionSettings should be serialized or not
        /// </summary>
        /// <returns>True if something shall be seriaized</returns>
        public bool ShouldSerialize()
        {
            // Returns false only when all four values are at their defaults, meaning the element
            // would carry no attributes.
            return ShouldSerializeConsiderInsulation() || ShouldSerializeIgnoreClashesWithinPipelineGroup() || ShouldSerializeDeviation() || ShouldSerializeInsulationThicknessPropertyName();
        }

        /// <summary>
        /// working copy of the settings
        /// used to check if the settings have changed
        /// </summary>
        [XmlIgnore]
        public ClashDetectionSettings? SaveCopy
        {
            // XmlIgnore keeps the snapshot out of the file.
            get => _saveCopy;
            set => _saveCopy = value;
        }

        #region settings methodes

        /// <summary>
        /// check if the settings have changed since the last save copy
        /// </summary>
        /// <returns>true if the settings have changed</returns>
        public bool HasChanges()
        {
            // Returns true whenever SaveCopy is null.
            return this != SaveCopy || AreTablesMissing();
        }

        /// <summary>
        /// There are no Tables in this settings
        /// </summary>
        /// <returns>always false</returns>
        public bool AreTablesMissing()
        {
            return false;
        }

        /// <summary>
        /// check if settings are valid, not empty or null
        /// </summary>
        /// <returns></returns>
        public bool HasErrors()
        {
            return false;
        }

        /// <summary>
        /// Store a copy of the settings copy. 
        /// Should be called after loading the data from a storage and after saving the data to the storage
        /// Used to check if the data have changed
        /// </summary>
        public void MakeSaveCopy()
        {
            // Clone(true) gives the snapshot its own SaveCopy.
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// check value range and if mandatory fields are filled<br/>
        /// e.g. source and destination are filled and are different and within a segment
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // check for valid settings
            return true;
        }

        /// <inheritdoc cref="ICloneable"/>
        /// <summary>
        /// make an independent clone of this settings object
        /// </summary>
        /// <returns></returns>
        public ClashDetectionSettings Clone(bool makeSaveCopy = false)
        {
            var newSettings = new ClashDetectionSettings();
            try
            {
                newSettings.AssignFrom(this, makeSaveCopy);
                if (makeSaveCopy)
                {
                    newSettings.SaveCopy = new ClashDetectionSettings();
                    // Filled from the source, so the clone and its snapshot start out equal.
                    newSettings.SaveCopy.AssignFrom(this);
                }
                return newSettings;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // Rethrown after logging, so a failed clone is never returned half-filled.
                throw;
            }
        }//Clone()

        /// <summary>
        /// assign a new or changed setting to the settings object
        /// </summary>
        /// <param name="src"></param>
        public void AssignFrom(ClashDetectionSettings src, bool makeSaveCopy = false)
        {
            try
            {
                ConsiderInsulation = src.ConsiderInsulation;
                IgnoreClashesWithinPipelineGroup= src.IgnoreClashesWithinPipelineGroup;
                Deviation = src.Deviation;
                // A null property name in the source fails here if StringCopy does not accept
                // null. The exception is logged and rethrown.
                InsulationThicknessPropertyName = src.InsulationThicknessPropertyName.StringCopy();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        } //AssignFrom()

        /// <summary>
        /// apply changes to the settings object
        /// </summary>
        /// <param name="prj">the current project</param>
        /// <param name="isLastPrj">it it the last project to update if more than one project is selected</param>
        /// <param name="prjDbChanges">flag if the project database has changed</param>
        /// <param name="valueSave">value storage</param>
        /// <returns></returns>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // Only reports HasChanges. prjDbChanges is OR-ed with false and keeps its incoming
            // value.
            var result = HasChanges();
            
            var changed = false;

            prjDbChanges |= changed;
            return result;
        }

        /// <inheritdoc cref="IEquatable{T}.Compare"/>
        /// <summary>
        /// Compare this ClashDetectionSettings with a given one<br/>
        /// make sure all properties are included!
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare(ClashDetectionSettings second)
        {
            if (second is null) return false;
            // Deviation is compared as a decimal value, so 1.1 equals 1.10. String equality here
            // is ordinal.
            return ConsiderInsulation == second.ConsiderInsulation &&
                   IgnoreClashesWithinPipelineGroup == second.IgnoreClashesWithinPipelineGroup &&
                   Deviation == second.Deviation &&
                   InsulationThicknessPropertyName == second.InsulationThicknessPropertyName;
        }
        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// Check if 2 ClashDetectionSettings are equal<br/>
        /// either both are null or both have the same content
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool Equals(object? first, object? second)
        {
            if (first is null && second is null)
                return true;
            if (first is null)
                return false;
            if (second is null)
                return false;
            // The casts throw InvalidCastException for any other type.
            return ((ClashDetectionSettings)first).Compare((ClashDetectionSettings)second);
        }

        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// Check if the second object is ClashDetectionSettings and equals this
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public override bool Equals(object? second)
        {
            if (second == null) return false;
            // Other types give false without throwing.
            if (second is not ClashDetectionSettings a) return false;
            return Compare(a);
        } //Equals()

        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// check if 2 ClashDetectionSettings objects are equal
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator ==(ClashDetectionSettings? first, ClashDetectionSettings? second)
        {
            // Content comparison, not reference identity.
            return Equals(first, second);
        } //Equals()
        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// check if 2 ClashDetectionSettings objects are not equal
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator !=(ClashDetectionSettings? first, ClashDetectionSettings? second)
        {
            return !Equals(first, second);
        } //!=

        /// <inheritdoc cref="object.GetHashCode"/>
        /// <summary>
        /// Get the hash code of this object.<br/>
        /// Make sure all properties are included<br/>
        /// Hash code is used by the dictionary class and for comparison without checking all properties
        /// </summary>
        /// <returns>hash code - overlaps of different objects possible</returns>
        public override int GetHashCode()
        {
            // 7 * 3 is just a builtin constant
            unchecked
            {
                // Multiplication binds tighter than ^, so each step is (h * 3) ^ next. Example:
                // both flags false gives 21 ^ 0 = 21, then 63 ^ 0 = 63, then 189 ^ the Deviation
                // hash. A null or empty property name contributes 0.
                return (((((7 * 3) ^ ConsiderInsulation.GetHashCode()) * 3 ^ IgnoreClashesWithinPipelineGroup.GetHashCode()) * 3 ^ Deviation.GetHashCode()) * 3 ^ (!string.IsNullOrEmpty(InsulationThicknessPropertyName) ? InsulationThicknessPropertyName.GetHashCode() : 0));
            } // unchecked
        }//GetHashCode()
        #endregion //settings methodes
    }
}
