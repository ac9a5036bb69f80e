/*
 * Holds miscellaneous PDM options: refresh behaviour, what to update on project load, two grouping
 * flags and two drawing-number delimiter strings. They are serialized under an Others element,
 * partly as attributes and partly as child elements. Each value has a ShouldSerialize method that
 * writes it only when it differs from its default, and the aggregate ShouldSerialize reports
 * whether anything would be written. Four setters notify PDMSettingsAPI when their value really
 * changes. MakeSaveCopy stores a baseline clone, and HasChanges compares against it through
 * Compare.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.PDMSettings;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PDMSettings
{
    [XmlRoot("Others")]
    public class PDMSettingsOthers
    {
        public static readonly int _settingsVersion = 1;

        public static readonly Guid SettingsId = new("591b01b7-8650-4205-81d2-ab8a5403da2c");

        /// <summary>
        /// Default for both delimiters; a delimiter equal to it, or blank, is left out of the XML
        /// and reads back as this value.
        /// </summary>
        private const string DefaultDrawingNumberDelimiter = "|";

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Defaults to true and is written only when false, so a missing attribute restores true.
        /// </summary>
        [XmlAttribute("automaticallyRefreshData")]
        public bool AutomaticallyRefreshData { get; set; } = true;

        /// <summary>
        /// Serialized as a child element rather than an attribute; defaults to true and is written
        /// only when false.
        /// </summary>
        [XmlElement(ElementName = "PurgeLocalDataCache")]
        public bool PurgeLocalDataCache { get; set; } = true;


        /// <summary>
        /// Used by XmlSerializer and Clone; PDMSettingsAPI stays null, so deserializing and cloning
        /// raise no change events.
        /// </summary>
        public PDMSettingsOthers()
        {
        }

        public PDMSettingsOthers(PDMSettingsAPI pdmSettingsAPI)
            : this()
        {
            PDMSettingsAPI = pdmSettingsAPI;
        }

        /// <summary>
        /// Attaches only PDMSettingsEXE; with PDMSettingsAPI null, the notifying setters stay
        /// silent for an object built this way.
        /// </summary>
        public PDMSettingsOthers(PDMSettingsEXE pdmSettingsEXE)
           : this()
        {
            PDMSettingsEXE = pdmSettingsEXE;
        }

        [XmlIgnore]
        public PDMSettingsAPI PDMSettingsAPI { get; set; }

        [XmlIgnore]
        public PDMSettingsEXE PDMSettingsEXE { get; set; }

        public bool ShouldSerializeAutomaticallyRefreshData()
        {
            return !AutomaticallyRefreshData;
        }

        [XmlAttribute("noSaveChangesDialogOnRefresh")]
        public bool NoSaveChangesDialogOnRefresh { get; set; }

        public bool ShouldSerializeNoSaveChangesDialogOnRefresh()
        {
            return NoSaveChangesDialogOnRefresh;
        }

        /// <summary>
        /// Integer option written only when nonzero, so 0 is the value an absent attribute yields.
        /// </summary>
        [XmlAttribute("saveChangesDialogOnRefreshOption")]
        public int SaveChangesDialogOnRefreshOption { get; set; }

        public bool ShouldSerializeSaveChangesDialogOnRefreshOption()
        {
            return SaveChangesDialogOnRefreshOption != 0;
        }


        /// <summary>
        /// This and UpdateCalculationsOnProjectLoad are child elements that default to false and
        /// are written only when true.
        /// </summary>
        [XmlElement(ElementName = "UpdateLinkConfigurationsOnProjectLoad")]
        public bool UpdateLinkConfigurationsOnProjectLoad { get; set; }

        public bool ShouldSerializeUpdateLinkConfigurationsOnProjectLoad()
        {
            return UpdateLinkConfigurationsOnProjectLoad;
        }

        [XmlElement(ElementName = "UpdateCalculationsOnProjectLoad")]
        public bool UpdateCalculationsOnProjectLoad { get; set; }

        public bool ShouldSerializeUpdateCalculationsOnProjectLoad()
        {
            return UpdateCalculationsOnProjectLoad;
        }

        public bool ShouldSerializePurgeLocalDataCache()
        {
            return !PurgeLocalDataCache;
        }

        private bool _groupPLG;

        [XmlAttribute("groupPLG")]
        public bool GroupPLG
        {
            get => _groupPLG;
            // Raises GroupPLGFlag only when the value changes and PDMSettingsAPI is attached.
            set
            {
                if (_groupPLG != value)
                {
                    _groupPLG = value;
                    PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.GroupPLGFlag);
                }
            }
        }

        public bool ShouldSerializeGroupPLG()
        {
            return GroupPLG;
        }

        private string _drawingNumberDelimiter = DefaultDrawingNumberDelimiter;

        [XmlAttribute("drawingNumberDelimiter")]
        public string DrawingNumberDelimiter
        {
            get => _drawingNumberDelimiter;
            // Compares with string inequality, so assigning an equal string raises nothing; a null
            // value is accepted and stored.
            set
            {
                if (_drawingNumberDelimiter != value)
                {
                    _drawingNumberDelimiter = value;
                    PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.DrawingNumberDelimiter);
                }
            }
        }

        /// <summary>
        /// Written only when the delimiter is neither blank nor the default. For example, "-" is
        /// written, while " " or "" is left out and comes back as "|" on the next load.
        /// </summary>
        public bool ShouldSerializeDrawingNumberDelimiter()
        {
            return !string.IsNullOrWhiteSpace(DrawingNumberDelimiter) && !DrawingNumberDelimiter.Equals(DefaultDrawingNumberDelimiter);
        }

        private bool _groupSymbols;
        [XmlAttribute("groupSymbols")]
        public bool GroupSymbols
        {
            get => _groupSymbols;
            set
            {
                if (_groupSymbols != value)
                {
                    _groupSymbols = value;
                    PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.GroupSymbolsFlag);
                }
            }
        }

        public bool ShouldSerializeGroupSymbols()
        {
            return GroupSymbols;
        }

        /// <summary>
        /// Independent of DrawingNumberDelimiter but shares its default and its omission rule.
        /// </summary>
        private string _symbolDrawingNumberDelimiter = DefaultDrawingNumberDelimiter;

        [XmlAttribute("symbolDrawingNumberDelimiter")]
        public string SymbolDrawingNumberDelimiter
        {
            get => _symbolDrawingNumberDelimiter;
            set
            {
                if (_symbolDrawingNumberDelimiter != value)
                {
                    _symbolDrawingNumberDelimiter = value;
                    PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.SymbolDrawingNumberDelimiter);
                }
            }
        }

        public bool ShouldSerializeSymbolDrawingNumberDelimiter()
        {
            return !string.IsNullOrWhiteSpace(SymbolDrawingNumberDelimiter) && !SymbolDrawingNumberDelimiter.Equals(DefaultDrawingNumberDelimiter);
        }

        [XmlElement(ElementName = "OpenAssignTagDialogOnNPOCreation")]
        public bool OpenAssignTagDialogOnNPOCreation { get; set; }

        public bool ShouldSerializeOpenAssignTagDialogOnNPOCreation()
        {
            return OpenAssignTagDialogOnNPOCreation;
        }

        /// <summary>
        /// Stops at the first value that differs from its default; with every default in place it
        /// returns false.
        /// </summary>
        public bool ShouldSerialize()
        {
            return ShouldSerializeAutomaticallyRefreshData()
                   || ShouldSerializeNoSaveChangesDialogOnRefresh()
                   || ShouldSerializeSaveChangesDialogOnRefreshOption()
                   || ShouldSerializeUpdateLinkConfigurationsOnProjectLoad()
                   || ShouldSerializeUpdateCalculationsOnProjectLoad()
                   || ShouldSerializePurgeLocalDataCache()
                   || ShouldSerializeGroupPLG()
                   || ShouldSerializeDrawingNumberDelimiter()
                   || ShouldSerializeGroupSymbols()
                   || ShouldSerializeSymbolDrawingNumberDelimiter()
                   || ShouldSerializeOpenAssignTagDialogOnNPOCreation();
        }

        #region IDataSettings Members

        /// <summary>
        /// True when any value, including the delimiter strings, differs from SaveCopy, or when no
        /// SaveCopy exists yet.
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
        public PDMSettingsOthers SaveCopy { get; set; }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public PDMSettingsOthers Clone(bool makeSaveCopy = false)
        {
            var copy = new PDMSettingsOthers();
            copy.AssignFrom(this, makeSaveCopy);
            return copy;
        }

        /// <summary>
        /// Copies every value through the setters, so when PDMSettingsAPI is attached each changed
        /// grouping flag or delimiter raises its own event, in the order of these lines. The
        /// delimiters go through the StringCopy extension. Any exception is logged and swallowed,
        /// and values assigned before it remain.
        /// </summary>
        public void AssignFrom(PDMSettingsOthers src, bool makeSaveCopy = false)
        {
            try
            {
                AutomaticallyRefreshData = src.AutomaticallyRefreshData;
                NoSaveChangesDialogOnRefresh = src.NoSaveChangesDialogOnRefresh;
                SaveChangesDialogOnRefreshOption = src.SaveChangesDialogOnRefreshOption;
                UpdateLinkConfigurationsOnProjectLoad = src.UpdateLinkConfigurationsOnProjectLoad;
                UpdateCalculationsOnProjectLoad = src.UpdateCalculationsOnProjectLoad;
                PurgeLocalDataCache = src.PurgeLocalDataCache;
                GroupPLG = src.GroupPLG;
                DrawingNumberDelimiter = src.DrawingNumberDelimiter.StringCopy();
                GroupSymbols = src.GroupSymbols;
                SymbolDrawingNumberDelimiter = src.SymbolDrawingNumberDelimiter.StringCopy();
                OpenAssignTagDialogOnNPOCreation = src.OpenAssignTagDialogOnNPOCreation;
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
        /// Delimiters compare with string ==, which is ordinal and case-sensitive, so "|" and "| "
        /// count as different.
        /// </summary>
        public bool Compare(PDMSettingsOthers second)
        {
            if (second is null) return false;

            if (AutomaticallyRefreshData != second.AutomaticallyRefreshData) return false;
            if (NoSaveChangesDialogOnRefresh != second.NoSaveChangesDialogOnRefresh) return false;
            if (SaveChangesDialogOnRefreshOption != second.SaveChangesDialogOnRefreshOption) return false;
            if (UpdateLinkConfigurationsOnProjectLoad != second.UpdateLinkConfigurationsOnProjectLoad) return false;
            if (UpdateCalculationsOnProjectLoad != second.UpdateCalculationsOnProjectLoad) return false;
            if (PurgeLocalDataCache != second.PurgeLocalDataCache) return false;
            if (GroupPLG != second.GroupPLG) return false;
            if (DrawingNumberDelimiter != second.DrawingNumberDelimiter) return false;
            if (GroupSymbols != second.GroupSymbols) return false;
            if (SymbolDrawingNumberDelimiter != second.SymbolDrawingNumberDelimiter) return false;
            if (OpenAssignTagDialogOnNPOCreation != second.OpenAssignTagDialogOnNPOCreation) return false;
            return true;
        }

        /// <summary>
        /// The parameters are typed object, so the null checks compare references and avoid
        /// recursion into the overloaded operator; non-null arguments are cast and handed to
        /// Compare.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;
            return ((PDMSettingsOthers)first).Compare((PDMSettingsOthers)second);
        }

        public override bool Equals(object second)
        {
            if (second is null) return false;
            var other = second as PDMSettingsOthers;
            if (other is null) return false;
            return Compare(other);
        }

        public static bool operator ==(PDMSettingsOthers first, PDMSettingsOthers second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PDMSettingsOthers first, PDMSettingsOthers second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Null or empty delimiters contribute 0 instead of calling GetHashCode on a possible null.
        /// Null and "" therefore hash alike even though Compare treats them as different, which is
        /// allowed because unequal objects may share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = (hash * 3) ^ AutomaticallyRefreshData.GetHashCode();
            hash = (hash * 3) ^ NoSaveChangesDialogOnRefresh.GetHashCode();
            hash = (hash * 3) ^ SaveChangesDialogOnRefreshOption.GetHashCode();
            hash = (hash * 3) ^ UpdateLinkConfigurationsOnProjectLoad.GetHashCode();
            hash = (hash * 3) ^ UpdateCalculationsOnProjectLoad.GetHashCode();
            hash = (hash * 3) ^ PurgeLocalDataCache.GetHashCode();
            hash = (hash * 3) ^ GroupPLG.GetHashCode();
            hash = (hash * 3) ^ (string.IsNullOrEmpty(DrawingNumberDelimiter) ? 0 : DrawingNumberDelimiter.GetHashCode());
            hash = (hash * 3) ^ GroupSymbols.GetHashCode();
            hash = (hash * 3) ^ (string.IsNullOrEmpty(SymbolDrawingNumberDelimiter) ? 0 : SymbolDrawingNumberDelimiter.GetHashCode());
            hash = (hash * 3) ^ OpenAssignTagDialogOnNPOCreation.GetHashCode();
            return hash;
        }

        #endregion Custom comparison
    }
}
