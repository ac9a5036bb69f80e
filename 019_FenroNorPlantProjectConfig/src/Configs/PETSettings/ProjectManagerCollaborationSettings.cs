/*
 * Holds two limits for refreshing a tree, a timeout in seconds and an attempt count, each kept at
 * 1 or more and written as XML attributes. Change tracking compares against a snapshot in SaveCopy
 * through overloaded operators. These take object on the right and treat a null left side as
 * unequal to anything.
 */
using FenroNor.PlantToolLogger;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    public class ProjectManagerCollaborationSettings
    {
        ProjectManagerCollaborationSettings _saveCopy;
        /// <summary>
        /// Values kept when the XML omits the attributes: 1 second and 10 attempts.
        /// </summary>
        private int _timeoutInSecondsForTreeRefresh = 1;
        private int _numberOfTreeRefreshAttempts = 10;
        public ProjectManagerCollaborationSettings()
        {
        }

        /// <summary>
        /// Copies through AssignFrom, so the values pass the setters' floor of 1; a null source
        /// throws NullReferenceException.
        /// </summary>
        public ProjectManagerCollaborationSettings(ProjectManagerCollaborationSettings srcProjectManagerUiSettings)
        {
            this.AssignFrom(srcProjectManagerUiSettings);
        }

        [XmlAttribute(AttributeName = "timeoutInSecondsForTreeRefresh")]
        public int TimeoutInSecondsForTreeRefresh
        {
            get => _timeoutInSecondsForTreeRefresh;
            // Stores the value, then raises anything below 1 to 1: setting 0 or -5 leaves 1, while
            // setting 30 leaves 30. XML deserialization also goes through this setter.
            set
            {
                _timeoutInSecondsForTreeRefresh = value;
                if(value < 1) _timeoutInSecondsForTreeRefresh = 1; //set minimum of 1 second
            }
        }

        [XmlAttribute(AttributeName = "numberOfTreeRefreshAttempts")]
        public int NumberOfTreeRefreshAttempts
        {
            get => _numberOfTreeRefreshAttempts;
            set
            {
                // Same floor of 1 as the timeout.
                _numberOfTreeRefreshAttempts = value;
                if (value < 1) _numberOfTreeRefreshAttempts = 1; //set minimum of 1 attempt
            }
        }
        /// <summary>
        /// With no snapshot, != reaches the instance Equals with a null argument and yields true;
        /// otherwise the result is true only if a value differs.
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
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }
        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Unlike OnDrawingSaveSettings.Clone, makeSaveCopy gives the clone no snapshot of its own.
        /// The copy stored by MakeSaveCopy therefore reports HasChanges true when asked directly.
        /// </summary>
        public ProjectManagerCollaborationSettings Clone(bool makeSaveCopy = false)
        {
            var clone = new ProjectManagerCollaborationSettings();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        public void AssignFrom(ProjectManagerCollaborationSettings src, bool makeSaveCopy = false)
        {
            this.TimeoutInSecondsForTreeRefresh = src.TimeoutInSecondsForTreeRefresh;
            this.NumberOfTreeRefreshAttempts = src.NumberOfTreeRefreshAttempts;
        }

        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var refreshProject = HasChanges();
            var prjChanges = false;
            prjDbChanges |= prjChanges;
            return refreshProject;
        }

        public bool Compare(ProjectManagerCollaborationSettings second)
        {
            if ((object)second == null) return false;

            return 
                TimeoutInSecondsForTreeRefresh == second.TimeoutInSecondsForTreeRefresh &&
                NumberOfTreeRefreshAttempts == second.NumberOfTreeRefreshAttempts;
        }
        /// <summary>
        /// Returns false whenever either argument is null, including when both are. The operators
        /// use the instance Equals instead.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null) return false;
            if (second == null) return false;
            return ((ProjectManagerCollaborationSettings)first).Compare((ProjectManagerCollaborationSettings)second);
        }
        public override bool Equals(object second)
        {
            if (second == null) return false;
            return second is ProjectManagerCollaborationSettings && this.Compare((ProjectManagerCollaborationSettings)second);
        }
        /// <summary>
        /// A null left operand gives false even when the right is null too, so two null references
        /// compare unequal. Otherwise the instance Equals checks the type and values, and a right
        /// operand of another type gives false.
        /// </summary>
        public static bool operator ==(ProjectManagerCollaborationSettings first, object second)
        {
            if ((object)first == null) return false;
            return first.Equals(second);
        }
        public static bool operator !=(ProjectManagerCollaborationSettings first, object second)
        {
            if ((object)first == null) return true;
            return !first.Equals(second);
        }
        /// <summary>
        /// Int hashes are the values themselves, so the defaults give (21 ^ 1) * 3 ^ 10 = 60 ^ 10 =
        /// 54. The hash uses the same two values as Compare.
        /// </summary>
        public override int GetHashCode()
        {
            return (7 * 3 ^ this.TimeoutInSecondsForTreeRefresh.GetHashCode()) * 3 ^
                this.NumberOfTreeRefreshAttempts.GetHashCode();
        }

        [XmlIgnore]
        public ProjectManagerCollaborationSettings SaveCopy { get => _saveCopy; set => _saveCopy = value; }
    }
}
