/*
 * Holds two selection-list flags, serialized as the restrictTo and autoComplete attributes of a
 * SelectionListBehaviour element. Unlike the other settings groups it has no ShouldSerialize
 * methods, so XmlSerializer writes both attributes every time. Its setters notify PDMSettingsEXE
 * rather than PDMSettingsAPI, and both use the same SelectionListBehaviour change type.
 * MakeSaveCopy stores a baseline clone, and HasChanges compares against it through the overloaded
 * operators.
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
    [XmlRoot("SelectionListBehaviour")]
    public class PDMSettingsSelectionBehaviour
    {

        public static readonly int _settingsVersion = 1;

        public static readonly Guid SettingsId = new("5ae962be-6179-42d6-937a-8d2b022845b1");

        /// <summary>
        /// Baseline snapshot for HasChanges, null until MakeSaveCopy runs.
        /// </summary>
        private PDMSettingsSelectionBehaviour _saveCopy;

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Both flags are assigned false through their setters; they already hold false, so no
        /// event is raised, and PDMSettingsEXE is still null at this point in any case.
        /// </summary>
        public PDMSettingsSelectionBehaviour()
        {
            SelectionListAutoComplete = false;
            RestrictToSelectionList = false;
        }

        /// <summary>
        /// Attaches only PDMSettingsAPI, which these setters never call, so an object built this
        /// way raises no change events.
        /// </summary>
        public PDMSettingsSelectionBehaviour(PDMSettingsAPI pdmSettingsAPI)
            : this()
        {
            PDMSettingsAPI = pdmSettingsAPI;
        }

        public PDMSettingsSelectionBehaviour(PDMSettingsEXE pdmSettingsEXE)
      : this()
        {
            PDMSettingsEXE = pdmSettingsEXE;
        }

        [XmlIgnore]
        public PDMSettingsAPI PDMSettingsAPI { get; set; }

        [XmlIgnore]
        public PDMSettingsEXE PDMSettingsEXE { get; set; }


        private bool _restrictToSelectionList;

        [XmlAttribute("restrictTo")]
        public bool RestrictToSelectionList
        {
            get => _restrictToSelectionList;
            // Notifies PDMSettingsEXE only on a real change; both properties raise the same change
            // type, so a listener cannot tell them apart from the type alone.
            set
            {
                if (_restrictToSelectionList != value)
                {
                    _restrictToSelectionList = value;

                    PDMSettingsEXE?.RaiseSettingsChanged(SettingsChangeType.SelectionListBehaviour);
                }
            }
        }

        private bool _selectionListAutoComplete;

        [XmlAttribute("autoComplete")]
        public bool SelectionListAutoComplete
        {
            get => _selectionListAutoComplete;
            set
            {
                if (_selectionListAutoComplete != value)
                {
                    _selectionListAutoComplete = value;

                    PDMSettingsEXE?.RaiseSettingsChanged(SettingsChangeType.SelectionListBehaviour);
                }
            }
        }

        #region IDataSettings

        /// <summary>
        /// Returns true until MakeSaveCopy has run, because != with a null SaveCopy reports
        /// inequality.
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
        public PDMSettingsSelectionBehaviour SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public PDMSettingsSelectionBehaviour Clone(bool makeSaveCopy = false)
        {
            var copy = new PDMSettingsSelectionBehaviour();
            copy.AssignFrom(this, makeSaveCopy);
            return copy;
        }

        /// <summary>
        /// Runs both setters, so on an object with PDMSettingsEXE attached up to two
        /// SelectionListBehaviour events are raised, one for each changed flag. A null src throws
        /// on the first read; this is logged and swallowed, and no flag changes.
        /// </summary>
        public void AssignFrom(PDMSettingsSelectionBehaviour src, bool makeSaveCopy = false)
        {
            try
            {
                RestrictToSelectionList = src.RestrictToSelectionList;
                SelectionListAutoComplete = src.SelectionListAutoComplete;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Returns the HasChanges result; prjDbChanges leaves with the value passed in.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var changed = HasChanges();

            bool retVal = false;

            prjDbChanges = prjDbChanges || retVal;
            return changed;
        }

        #endregion IDataSettings

        #region Custom comparison

        /// <summary>
        /// Returns false for a null argument or when either flag differs.
        /// </summary>
        public bool Compare(PDMSettingsSelectionBehaviour second)
        {
            if (second is null) return false;
            if (RestrictToSelectionList != second.RestrictToSelectionList) return false;
            if (SelectionListAutoComplete != second.SelectionListAutoComplete) return false;
            return true;
        }

        /// <summary>
        /// Two nulls are equal and one null is not; otherwise both are cast and passed to Compare.
        /// The object-typed parameters keep == here a reference check.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;
            return ((PDMSettingsSelectionBehaviour)first).Compare((PDMSettingsSelectionBehaviour)second);
        }

        public override bool Equals(object second)
        {
            if (second is null) return false;
            var other = second as PDMSettingsSelectionBehaviour;
            if (other is null) return false;
            return Compare(other);
        }

        public static bool operator ==(PDMSettingsSelectionBehaviour first, PDMSettingsSelectionBehaviour second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PDMSettingsSelectionBehaviour first, PDMSettingsSelectionBehaviour second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// The defaults give 21, then 63. With RestrictToSelectionList true, the steps give 21 XOR
        /// 1 = 20, then 60 XOR 0 = 60.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = (hash * 3) ^ RestrictToSelectionList.GetHashCode();
            hash = (hash * 3) ^ SelectionListAutoComplete.GetHashCode();
            return hash;
        }

        #endregion Custom comparison
    }
}
