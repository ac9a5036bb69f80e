/*
 * Holds eleven on/off switches for work done when a drawing is saved, and tracks whether they were
 * edited since a snapshot. MakeSaveCopy stores a value copy in SaveCopy. HasChanges then compares
 * the live flags with that copy through the overloaded != operator, which reaches Compare via the
 * static Equals. Clone and AssignFrom copy the flags, and log then rethrow any failure.
 * ApplyChanges only reports HasChanges. SaveCopy is kept out of XML, so only the flags are
 * serialized.
 */
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Generic;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    public class OnDrawingSaveSettings
    {
        /// <summary>
        /// Snapshot of the flags taken by MakeSaveCopy; it is null until then, which HasChanges
        /// counts as a change.
        /// </summary>
        OnDrawingSaveSettings _saveCopy;

        bool _showUpdateTagResultOnDrawingSave;
        bool _updateTagOnDrawingSave;
        bool _showUpdateAcqResultOnDrawingSave;
        bool _updateAcquisitionOnDrawingSave;
        bool _updateLineAnnoOnDrawingSave;
        bool _updateCoordinatesOnDrawingSave;
        bool _updateFromToPropertiesOnDrawingSave;
        bool _updateListsOnDrawingSave;
        bool _updateCalculationsOnDrawingSave;
        bool _updateSelectionListsOnDrawingSave;
        bool _updateBoltCalculationnOnDrawingSave;

        /// <summary>
        /// Resolved on every access; Clone and AssignFrom log their exception here before
        /// rethrowing it.
        /// </summary>
        static log4net.ILog Log { get { return LogHelper.Log(); } }
        public bool ShowUpdateTagResultOnDrawingSave
        {
            get { return _showUpdateTagResultOnDrawingSave; }
            set { _showUpdateTagResultOnDrawingSave = value; }
        }
        public bool UpdateTagOnDrawingSave
        {
            get { return _updateTagOnDrawingSave; }
            set { _updateTagOnDrawingSave = value; }
        }

        public bool ShowUpdateAcquisitionResultOnDrawingSave
        {
            get { return _showUpdateAcqResultOnDrawingSave; }
            set { _showUpdateAcqResultOnDrawingSave = value; }
        }
        public bool UpdateAcquisitionOnDrawingSave
        {
            get { return _updateAcquisitionOnDrawingSave; }
            set { _updateAcquisitionOnDrawingSave = value; }
        }

        public bool UpdateLineAnnoOnDrawingSave
        {
            get { return _updateLineAnnoOnDrawingSave; }
            set { _updateLineAnnoOnDrawingSave = value; }
        }

        public bool UpdateCoordinatesOnDrawingSave
        {
            get { return _updateCoordinatesOnDrawingSave; }
            set { _updateCoordinatesOnDrawingSave = value; }
        }

        public bool UpdateFromToPropertiesOnDrawingSave
        {
            get { return _updateFromToPropertiesOnDrawingSave; }
            set { _updateFromToPropertiesOnDrawingSave = value; }
        }
        public bool UpdateListsOnDrawingSave
        {
            get { return _updateListsOnDrawingSave; }
            set { _updateListsOnDrawingSave = value; }
        }
        public bool UpdateCalculationsOnDrawingSave
        {
            get { return _updateCalculationsOnDrawingSave; }
            set { _updateCalculationsOnDrawingSave = value; }
        }
        public bool UpdateSelectionListsOnDrawingSave
        {
            get { return _updateSelectionListsOnDrawingSave; }
            set { _updateSelectionListsOnDrawingSave = value; }
        }

        public bool UpdateBoltCalculationnOnDrawingSave
        {
            get { return _updateBoltCalculationnOnDrawingSave; }
            set { _updateBoltCalculationnOnDrawingSave = value; }
        }

        /// <summary>
        /// True when no snapshot exists or any flag differs from SaveCopy. With a non-null this and
        /// a null SaveCopy, != gives true through the static Equals. When the values match, the
        /// answer falls to AreTablesMissing, which returns false.
        /// </summary>
        public bool HasChanges()
        {
            var changed = this != SaveCopy;
            if (changed == false)
            {
                return AreTablesMissing();
            }
            return changed;
        }
        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }
        /// <summary>
        /// Until this runs, HasChanges reports true. Because Clone(true) gives the snapshot its own
        /// SaveCopy holding the same values, HasChanges called on the snapshot itself returns
        /// false.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }
        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Returns an independent copy. With makeSaveCopy, the copy also carries a SaveCopy with
        /// the same values, so it starts with HasChanges false. Without it, the copy's SaveCopy is
        /// null and its HasChanges is true.
        /// </summary>
        public OnDrawingSaveSettings Clone(bool makeSaveCopy = false)
        {
            var clone = new OnDrawingSaveSettings();
            try
            {
                clone.AssignFrom(this, makeSaveCopy);
                if (makeSaveCopy)
                {
                    clone.SaveCopy = new OnDrawingSaveSettings();
                    clone.SaveCopy.AssignFrom(this);
                }
                return clone;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Copies all eleven flags but not SaveCopy, so the target keeps its own snapshot and may
        /// then report changes against it. A null src throws when its first property is read, and
        /// the exception is logged and rethrown.
        /// </summary>
        public void AssignFrom(OnDrawingSaveSettings src, bool makeSaveCopy = false)
        {
            try
            {
                ShowUpdateTagResultOnDrawingSave = src.ShowUpdateTagResultOnDrawingSave;
                UpdateTagOnDrawingSave = src.UpdateTagOnDrawingSave;
                ShowUpdateAcquisitionResultOnDrawingSave = src.ShowUpdateAcquisitionResultOnDrawingSave;
                UpdateAcquisitionOnDrawingSave = src.UpdateAcquisitionOnDrawingSave;
                UpdateLineAnnoOnDrawingSave = src.UpdateLineAnnoOnDrawingSave;
                UpdateCoordinatesOnDrawingSave = src.UpdateCoordinatesOnDrawingSave;
                UpdateFromToPropertiesOnDrawingSave = src.UpdateFromToPropertiesOnDrawingSave;
                UpdateListsOnDrawingSave = src.UpdateListsOnDrawingSave;
                UpdateCalculationsOnDrawingSave = src.UpdateCalculationsOnDrawingSave;
                UpdateSelectionListsOnDrawingSave = src.UpdateSelectionListsOnDrawingSave;
                UpdateBoltCalculationnOnDrawingSave = src.UpdateBoltCalculationnOnDrawingSave;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns HasChanges as the refresh signal; ORing in a false prjChanges leaves the
        /// caller's prjDbChanges as it came in.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool needsRefresh = HasChanges();
            bool prjChanges = false;
            prjDbChanges |= prjChanges;
            return needsRefresh;
        }

        /// <summary>
        /// Value equality over all eleven flags; a null argument gives false. The cast to object
        /// makes the null test a reference check instead of a call to the overloaded ==.
        /// </summary>
        public bool Compare(OnDrawingSaveSettings second)
        {
            if ((object)second == null) return false;

            return ShowUpdateTagResultOnDrawingSave == second.ShowUpdateTagResultOnDrawingSave &&
                UpdateTagOnDrawingSave == second.UpdateTagOnDrawingSave &&
                ShowUpdateAcquisitionResultOnDrawingSave == second.ShowUpdateAcquisitionResultOnDrawingSave &&
                UpdateAcquisitionOnDrawingSave == second.UpdateAcquisitionOnDrawingSave &&
                UpdateLineAnnoOnDrawingSave == second.UpdateLineAnnoOnDrawingSave &&
                UpdateCoordinatesOnDrawingSave == second.UpdateCoordinatesOnDrawingSave &&
                UpdateFromToPropertiesOnDrawingSave == second.UpdateFromToPropertiesOnDrawingSave &&
                UpdateListsOnDrawingSave == second.UpdateListsOnDrawingSave &&
                UpdateCalculationsOnDrawingSave == second.UpdateCalculationsOnDrawingSave &&
                UpdateSelectionListsOnDrawingSave == second.UpdateSelectionListsOnDrawingSave &&
                UpdateBoltCalculationnOnDrawingSave == second.UpdateBoltCalculationnOnDrawingSave;
        }
        /// <summary>
        /// Hides object.Equals(object, object) so the operators get null-aware value equality: two
        /// nulls are equal, one null is not, and otherwise Compare decides. An argument of another
        /// type throws InvalidCastException at the cast.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;
            return ((OnDrawingSaveSettings)first).Compare((OnDrawingSaveSettings)second);
        }
        /// <summary>
        /// Checks the type before the cast, so a different type gives false rather than throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null) return false;
            return second is OnDrawingSaveSettings && this.Compare((OnDrawingSaveSettings)second);
        }
        /// <summary>
        /// Goes through the static Equals, so null == null is true and a null on only one side is
        /// false.
        /// </summary>
        public static bool operator ==(OnDrawingSaveSettings first, OnDrawingSaveSettings second)
        {
            return OnDrawingSaveSettings.Equals((object)first, (object)second);
        }
        public static bool operator !=(OnDrawingSaveSettings first, OnDrawingSaveSettings second)
        {
            return !OnDrawingSaveSettings.Equals((object)first, (object)second);
        }
        /// <summary>
        /// Mixes the flags in the same order as Compare, so equal settings hash alike. Because *
        /// binds tighter than ^, each step is previous * 3 XOR next. Bool hashes are 1 or 0, so
        /// with all flags false the result is 21 * 3^10 = 1240029.
        /// </summary>
        public override int GetHashCode()
        {
            return ((((((((((7 * 3 ^ this.ShowUpdateTagResultOnDrawingSave.GetHashCode()) * 3 ^ this.UpdateTagOnDrawingSave.GetHashCode()) * 3 ^
                this.ShowUpdateAcquisitionResultOnDrawingSave.GetHashCode()) * 3 ^ this.UpdateAcquisitionOnDrawingSave.GetHashCode()) * 3 ^
                this.UpdateLineAnnoOnDrawingSave.GetHashCode()) * 3 ^ this.UpdateCoordinatesOnDrawingSave.GetHashCode()) * 3 ^
                this.UpdateFromToPropertiesOnDrawingSave.GetHashCode()) * 3 ^ this.UpdateListsOnDrawingSave.GetHashCode()) * 3 ^
                this.UpdateCalculationsOnDrawingSave.GetHashCode()) * 3 ^ this.UpdateSelectionListsOnDrawingSave.GetHashCode()) * 3 ^
                this.UpdateBoltCalculationnOnDrawingSave.GetHashCode();
        }

        /// <summary>
        /// Kept out of XML, so a deserialized object starts with no snapshot and HasChanges true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public OnDrawingSaveSettings SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }
    }
}
