using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    /// <summary>
    /// settings for AssignTag command
    /// </summary>
    public class AssignTagSettings
    {
        #region logging and tracing
        private static ILog Log => LogHelper.Log();
        #endregion
        /// <summary>
        /// Snapshot used by HasChanges. It is null until MakeSaveCopy or Clone(true) sets it.
        /// </summary>
        private AssignTagSettings? _saveCopy;

        /// <summary>
        /// true = the standard AssignTag dialog is not shown and an own optimized AssignTag dialog is used
        /// </summary>
        public bool OverrideStandardDialog
        {
            get => _overrideStandardDialog;
            set => _overrideStandardDialog = value;
        }
        /// <summary>
        /// Defaults to true, so new objects use the own AssignTag dialog until the setting is
        /// turned off.
        /// </summary>
        bool _overrideStandardDialog = true;

        /// <summary>
        /// check if the settings have changed since the last save copy
        /// </summary>
        /// <returns>true if the settings have changed</returns>
        public bool HasChanges()
        {
            // Returns true whenever SaveCopy is null, because a null value never equals an
            // instance.
            return this != SaveCopy || AreTablesMissing();
        }
        /// <summary>
        /// no tables used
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
        /// store a copy of the settings copy
        /// </summary>
        public void MakeSaveCopy()
        {
            // The stored copy gets its own SaveCopy from Clone(true), so the snapshot is one level
            // deeper.
            SaveCopy = Clone(true);
        }
        /// <summary>
        /// settings are always valid
        /// </summary>
        /// <returns>always true</returns>
        public bool IsValid()
        {
            // check for valid settings
            return true;
        }
        /// <inheritdoc cref="ICloneable.Clone"/>
        /// <summary>
        /// make an independent clone of this settings object
        /// </summary>
        /// <returns></returns>
        public AssignTagSettings Clone(bool makeSaveCopy = false)
        {
            var newSettings = new AssignTagSettings();
            try
            {
                newSettings.AssignFrom(this, makeSaveCopy);
                // The save copy is filled from the source and not from newSettings. Both hold the
                // same values at this point.
                if (makeSaveCopy)
                {
                    newSettings.SaveCopy = new AssignTagSettings();
                    newSettings.SaveCopy.AssignFrom(this);
                }
                return newSettings;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // Rethrown after logging, so a caller of Clone sees the failure.
                throw;
            }
        } //Clone()

        /// <summary>
        /// update AssignTagSettings with a new version
        /// </summary>
        /// <param name="src"></param>
        public void AssignFrom(AssignTagSettings src, bool makeSaveCopy = false)
        {
            try
            {
                // A bool copy cannot fail. The catch only matters if more fields are added.
                OverrideStandardDialog = src.OverrideStandardDialog;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        } //AssignFrom()

        /// <summary>
        /// apply changes to the settings object and mark the project or project database as changed
        /// </summary>
        /// <param name="prj">the current project</param>
        /// <param name="isLastPrj">it it the last project to update if more than one project is selected</param>
        /// <param name="prjDbChanges">flag if the project database has changed</param>
        /// <param name="valueSave">value storage</param>
        /// <returns></returns>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var result = HasChanges();
            
            var changed = false;

            prjDbChanges |= changed;
            return result;
        }

        /// <inheritdoc cref="IEquatable{T}.Compare"/>
        /// <summary>
        /// compare this AssignTagSettings with another<br/>
        /// make sure all properties are included!
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare(AssignTagSettings second)
        {
            if (second is null) return false;
            // This is the only field that takes part in equality and in the hash.
            return OverrideStandardDialog == second.OverrideStandardDialog;
        }
        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// Check if 2 AssignTagSettings are equal<br/>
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
            // The direct casts throw InvalidCastException if either argument is of another type.
            return ((AssignTagSettings)first).Compare((AssignTagSettings)second);
        }
        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// Check if the second object is AssignTagSettings and equals this
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public override bool Equals(object? second)
        {
            if (second == null) return false;
            // Other types give false without throwing.
            if (second is not AssignTagSettings a) return false;
            return Compare(a);
        } //Equals()

        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// check if 2 AssignTagSettings objects are equal
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator ==(AssignTagSettings? first, AssignTagSettings? second)
        {
            // Content comparison, not reference identity.
            return Equals(first, second);
        } //Equals()
        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// check if 2 AssignTagSettings objects are not equal
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator !=(AssignTagSettings? first, AssignTagSettings? second)
        {
            return !Equals(first, second);
        } //!=
        /// <inheritdoc cref="object.GetHashCode"/>
        /// <summary>
        /// Get the hash code of this object.<br/>
        /// make sure all properties are included<br/>
        /// Hash code is used by the dictionary class and for comparison without checking all properties
        /// </summary>
        /// <returns>hash code - overlaps of different objects possible</returns>
        public override int GetHashCode()
        {
            // 7 * 3 is just a number
            unchecked
            {
                // bool hashes are 1 for true and 0 for false, so the result is 21 ^ 1 = 20 when
                // the option is on and 21 when it is off.
                return (7 * 3) ^ OverrideStandardDialog.GetHashCode();
            } // unchecked
        } //GetHashCode()

        /// <summary>
        /// working copy of this object used to check if it has changed
        /// </summary>
        [XmlIgnore]
        public AssignTagSettings? SaveCopy
        {
            get => _saveCopy;
            // Not serialized, so every loaded object starts without a snapshot.
            set => _saveCopy = value;
        }
    }
}
