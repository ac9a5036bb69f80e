/*
 * Holds the import options of the PDM settings as ten boolean flags, which XmlSerializer reads and
 * writes as attributes of an Import element. Each flag has a ShouldSerialize method, so an
 * attribute is written only when its value differs from the default. The aggregate ShouldSerialize
 * reports whether any attribute would be written. MakeSaveCopy stores a clone as a baseline, and
 * HasChanges then compares the live object with it through the overloaded != operator, which ends
 * in Compare. Two setters notify PDMSettingsAPI when their value really changes, and AssignFrom
 * copies every flag through the setters, so it can trigger those notifications.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.PDMSettings;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PDMSettings
{
    [XmlRoot("Import")]
    public class PDMSettingsImport
    {
        public static readonly int _settingsVersion = 2;

        public static readonly Guid SettingsId = new("cc824bfd-6b3c-428d-a210-4c887793e049");

        /// <summary>
        /// Baseline snapshot set by MakeSaveCopy and exposed through SaveCopy; it stays null until
        /// then, and HasChanges counts a null baseline as a change.
        /// </summary>
        private PDMSettingsImport _saveCopy;
        
        /// <summary>
        /// Resolved through LogHelper each time it is read rather than held in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        #region Basic Properties

        /// <summary>
        /// This flag and the next three default to true and are written only when false, through
        /// their ShouldSerialize methods below, so an absent attribute reads back as true.
        /// </summary>
        [XmlAttribute("allDrawingsAtEnd")]
        public bool AllDrawingsAtEnd { get; set; } = true;

        [XmlAttribute("zoom2ExtentsAcceptAll")]
        public bool Zoom2ExtentsAcceptAll { get; set; } = true;

        [XmlAttribute("automaticallySelectAllUsers")]
        public bool AutomaticallySelectAllUsers { get; set; } = true;

        [XmlAttribute("askOnSeveralUsersEditConflict")]
        public bool AskOnSeveralUsersEditConflict { get; set; } = true;

        /// <summary>
        /// Backing fields for the two notifying properties below; they start at true like the
        /// auto-properties, so an object deserialized without these attributes keeps true.
        /// </summary>
        private bool _showMsgIfDrawingChangesExist = true;
        private bool _showMsgIfProjectChangesExist = true;

        [XmlAttribute("showPendingNpoTasksOnProjectOpen")]
        public bool ShowPendingNpoTasksOnProjectOpen { get; set; } = true;

        [XmlAttribute("executePendingNpoTasksOnProjectLoad")]
        public bool ExecutePendingNpoTasksOnProjectLoad { get; set; } = true;
        
        [XmlAttribute("considerLinksAndCalculationsRelatedChanges")]
        public bool ConsiderLinksAndCalculationsRelatedChanges { get; set; } = true;

        /// <summary>
        /// Parameterless constructor used by XmlSerializer and Clone; objects built this way have
        /// no PDMSettingsAPI, so their setters raise no change events.
        /// </summary>
        public PDMSettingsImport()
        {
        }

        public PDMSettingsImport(PDMSettingsAPI pdmSettingsAPI)
            : this()
        {
            PDMSettingsAPI = pdmSettingsAPI;
        }

        /// <summary>
        /// Kept out of the XML; when set, the notifying setters report real value changes to it,
        /// and when null they stay silent.
        /// </summary>
        [XmlIgnore]
        public PDMSettingsAPI PDMSettingsAPI { get; set; }

        /// <summary>
        /// Unlike the other flags this one defaults to false, so
        /// ShouldSerializeAutoSaveCloseDwgsAcceptAll writes it only when true.
        /// </summary>
        [XmlAttribute("autoSaveCloseDwgsAcceptAll")]
        public bool AutoSaveCloseDwgsAcceptAll { get; set; } = false;

        public bool ShouldSerializeAutoSaveCloseDwgsAcceptAll()
        {
            return AutoSaveCloseDwgsAcceptAll;
        }

        public bool ShouldSerializeAllDrawingsAtEnd()
        {
            return !AllDrawingsAtEnd;
        }

        public bool ShouldSerializeZoom2ExtentsAcceptAll()
        {
            return !Zoom2ExtentsAcceptAll;
        }

        public bool ShouldSerializeAutomaticallySelectAllUsers()
        {
            return !AutomaticallySelectAllUsers;
        }

        public bool ShouldSerializeAskOnSeveralUsersEditConflict()
        {
            return !AskOnSeveralUsersEditConflict;
        }

        [XmlAttribute("showMsgIfDrawingChangesExist")]
        public bool ShowMsgIfDrawingChangesExist
        {
            get => _showMsgIfDrawingChangesExist;
            // Raises ShowMsgIfDrawingChangesExist only on a real change, so assigning true while
            // it is already true does nothing; the null-conditional call skips notification when
            // no PDMSettingsAPI is attached, as during deserialization.
            set
            {
                if (_showMsgIfDrawingChangesExist != value)
                {
                    _showMsgIfDrawingChangesExist = value;
                    PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.ShowMsgIfDrawingChangesExist);
                }
            }
        }

        public bool ShouldSerializeShowMsgIfDrawingChangesExist()
        {
            return !ShowMsgIfDrawingChangesExist;
        }

        [XmlAttribute("showMsgIfProjectChangesExist")]
        public bool ShowMsgIfProjectChangesExist
        {
            get => _showMsgIfProjectChangesExist;
            set
            {
                if (_showMsgIfProjectChangesExist != value)
                {
                    _showMsgIfProjectChangesExist = value;
                    PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.ShowMsgIfProjectChangesExist);
                }
            }
        }

        public bool ShouldSerializeShowMsgIfProjectChangesExist()
        {
            return !ShowMsgIfProjectChangesExist;
        }

        public bool ShouldSerializeShowPendingNpoTasksOnProjectOpen()
        {
            return !ShowPendingNpoTasksOnProjectOpen;
        }

        public bool ShouldSerializeExecutePendingNpoTasksOnProjectLoad()
        {
            return !ExecutePendingNpoTasksOnProjectLoad;
        }

        public bool ShouldSerializeConsiderLinksAndCalculationsRelatedChanges()
        {
            return !ConsiderLinksAndCalculationsRelatedChanges;
        }

        /// <summary>
        /// True when at least one flag differs from its default. Example: all defaults except
        /// AutoSaveCloseDwgsAcceptAll = true returns true at the first term, and with every default
        /// in place all ten terms are false.
        /// </summary>
        public bool ShouldSerialize()
        {
            return ShouldSerializeAutoSaveCloseDwgsAcceptAll()
                   || ShouldSerializeAllDrawingsAtEnd()
                   || ShouldSerializeZoom2ExtentsAcceptAll()
                   || ShouldSerializeAutomaticallySelectAllUsers()
                   || ShouldSerializeAskOnSeveralUsersEditConflict()
                   || ShouldSerializeShowMsgIfDrawingChangesExist()
                   || ShouldSerializeShowMsgIfProjectChangesExist()
                   || ShouldSerializeShowPendingNpoTasksOnProjectOpen()
                   || ShouldSerializeExecutePendingNpoTasksOnProjectLoad()
                   || ShouldSerializeConsiderLinksAndCalculationsRelatedChanges();
        }

        #endregion Basic Properties

        #region IDataSettings Members

        /// <summary>
        /// True when the object differs from SaveCopy or when AreTablesMissing reports true.
        /// Because != goes through the static Equals, a null SaveCopy counts as a change, so this
        /// returns true for every state until MakeSaveCopy has run.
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
        public PDMSettingsImport SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// Snapshots the current values as the baseline against which HasChanges measures later
        /// edits.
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
        /// Builds the copy with the parameterless constructor, so it carries no PDMSettingsAPI and
        /// no events are raised while AssignFrom fills it.
        /// </summary>
        public PDMSettingsImport Clone(bool makeSaveCopy = false)
        {
            var copy = new PDMSettingsImport();
            copy.AssignFrom(this, makeSaveCopy);
            return copy;
        }

        /// <summary>
        /// Copies every flag through the property setters, so on an object with PDMSettingsAPI
        /// attached the two notifying setters raise one event for each value that actually changes.
        /// If src is null the first read throws before any assignment; the exception is logged and
        /// swallowed, and no field changes.
        /// </summary>
        public void AssignFrom(PDMSettingsImport src, bool makeSaveCopy = false)
        {
            try
            {
                AutoSaveCloseDwgsAcceptAll = src.AutoSaveCloseDwgsAcceptAll;
                AllDrawingsAtEnd = src.AllDrawingsAtEnd;
                Zoom2ExtentsAcceptAll = src.Zoom2ExtentsAcceptAll;
                AutomaticallySelectAllUsers = src.AutomaticallySelectAllUsers;
                AskOnSeveralUsersEditConflict = src.AskOnSeveralUsersEditConflict;
                ShowMsgIfDrawingChangesExist = src.ShowMsgIfDrawingChangesExist;
                ShowMsgIfProjectChangesExist = src.ShowMsgIfProjectChangesExist;
                ShowPendingNpoTasksOnProjectOpen = src.ShowPendingNpoTasksOnProjectOpen;
                ExecutePendingNpoTasksOnProjectLoad = src.ExecutePendingNpoTasksOnProjectLoad;
                ConsiderLinksAndCalculationsRelatedChanges = src.ConsiderLinksAndCalculationsRelatedChanges;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Returns the HasChanges result; prjDbChanges leaves with the value the caller passed in.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var changed = HasChanges();

            bool retVal = false;
            prjDbChanges = prjDbChanges || retVal;
            return changed;
        }

        #endregion IDataSettings Members

        #region Custom comparison

        /// <summary>
        /// Field-by-field equality over all ten flags; returns false for a null argument and at the
        /// first flag that differs.
        /// </summary>
        public bool Compare(PDMSettingsImport second)
        {
            if (second is null) return false;

            if (AutoSaveCloseDwgsAcceptAll != second.AutoSaveCloseDwgsAcceptAll) return false;
            if (AllDrawingsAtEnd != second.AllDrawingsAtEnd) return false;
            if (Zoom2ExtentsAcceptAll != second.Zoom2ExtentsAcceptAll) return false;
            if (AutomaticallySelectAllUsers != second.AutomaticallySelectAllUsers) return false;
            if (AskOnSeveralUsersEditConflict != second.AskOnSeveralUsersEditConflict) return false;
            if (ShowMsgIfDrawingChangesExist != second.ShowMsgIfDrawingChangesExist) return false;
            if (ShowMsgIfProjectChangesExist != second.ShowMsgIfProjectChangesExist) return false;
            if (ShowPendingNpoTasksOnProjectOpen != second.ShowPendingNpoTasksOnProjectOpen) return false;
            if (ExecutePendingNpoTasksOnProjectLoad != second.ExecutePendingNpoTasksOnProjectLoad) return false;
            if (ConsiderLinksAndCalculationsRelatedChanges != second.ConsiderLinksAndCalculationsRelatedChanges) return false;

            return true;
        }

        /// <summary>
        /// Static helper behind == and !=: two nulls are equal and one null is not; otherwise both
        /// are cast and passed to Compare. The parameters are typed object, so == here compares
        /// references and does not recurse into the overloaded operator.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;
            return ((PDMSettingsImport)first).Compare((PDMSettingsImport)second);
        }

        /// <summary>
        /// Instance override; any argument that is null or not a PDMSettingsImport gives false.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second is null) return false;
            var other = second as PDMSettingsImport;
            if (other is null) return false;
            return Compare(other);
        }

        public static bool operator ==(PDMSettingsImport first, PDMSettingsImport second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PDMSettingsImport first, PDMSettingsImport second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Mixes the flags in Compare's order, so objects that are equal under Compare hash alike.
        /// Boolean hashes are 1 for true and 0 for false, so the defaults start 7*3 = 21 XOR 0
        /// (AutoSave false) = 21, then 21*3 = 63 XOR 1 = 62. A new flag must be added here, in
        /// Compare and in AssignFrom together.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = (hash * 3) ^ AutoSaveCloseDwgsAcceptAll.GetHashCode();
            hash = (hash * 3) ^ AllDrawingsAtEnd.GetHashCode();
            hash = (hash * 3) ^ Zoom2ExtentsAcceptAll.GetHashCode();
            hash = (hash * 3) ^ AutomaticallySelectAllUsers.GetHashCode();
            hash = (hash * 3) ^ AskOnSeveralUsersEditConflict.GetHashCode();
            hash = (hash * 3) ^ ShowMsgIfDrawingChangesExist.GetHashCode();
            hash = (hash * 3) ^ ShowMsgIfProjectChangesExist.GetHashCode();
            hash = (hash * 3) ^ ShowPendingNpoTasksOnProjectOpen.GetHashCode();
            hash = (hash * 3) ^ ExecutePendingNpoTasksOnProjectLoad.GetHashCode();
            hash = (hash * 3) ^ ConsiderLinksAndCalculationsRelatedChanges.GetHashCode();
            return hash;
        }

        #endregion Custom comparison
    }
}
