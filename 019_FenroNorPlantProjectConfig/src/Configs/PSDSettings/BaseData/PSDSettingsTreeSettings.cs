/*
 * Holds tree display options for PSD settings (drawings, PLS entries, data source, filtered-out
 * objects, viewer), written as attributes of a TreeSettings element. There are no ShouldSerialize
 * methods, so XmlSerializer writes every attribute whatever its value. Change tracking follows the
 * same pattern as the other settings classes: MakeSaveCopy stores a Clone, HasChanges compares
 * through Compare, and RevertChanges restores the snapshot or a new instance's defaults.
 */
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PSDSettings.BaseData
{
    [XmlRootAttribute("TreeSettings")]
    public class PSDSettingsTreeSettings
    {
        public static readonly int _settingsVersion = 1;
        /// <summary>
        /// SettingsId Guid
        /// </summary>
        public static readonly Guid SettingsId = new Guid("134df735-bced-4c9f-abc4-76e9c2572502");
        private PSDSettingsTreeSettings _saveCopy = null;
        private static log4net.ILog Log => LogHelper.Log();

        [XmlAttribute("showDrawingsInTree")]
        public bool ShowDrawingsInTree { get; set; } = true;

        [XmlAttribute("showPLSInTree")]
        public bool ShowPLSInTree { get; set; } = true;


        public PSDSettingsTreeSettings() : base()
        {

        }

        public PSDSettingsTreeSettings(PSDSettings psdSettings) : this()
        {
            this.PSDSettings = psdSettings;
        }
        public PSDSettingsTreeSettings(PSDSharedSettings psdSharedSettings) : this()
        {
            this.PSDSharedSettings = psdSharedSettings;
        }

        [XmlIgnore]
        public PSDSettings PSDSettings { get; set; }

        [XmlIgnore]
        public PSDSharedSettings PSDSharedSettings { get; set; }

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value; RevertChanges restores that
        /// value when there is no snapshot.
        /// </summary>
        [XmlAttribute("treeDataSource")]
        public FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums.TreeDataModelSource TreeDataSource { get; set; }

        /// <summary>
        /// Defaults to false, unlike the other display flags, which default to true.
        /// </summary>
        [XmlAttribute("showFilteredOutObjects")]
        public bool ShowFilteredOutObjects { get; set; }

        [XmlAttribute("showViewer")]
        public bool ShowViewer { get; set; } = true;

        [XmlIgnore]
        public bool IsLoaded { get; set; } = false;

        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                bool hasErrors = false;

                return hasErrors;
            }
        }

        /// <summary>
        /// With no SaveCopy, the == operator sees a single null side and returns false, so this
        /// reports true until MakeSaveCopy has run.
        /// </summary>
        public bool HasChanges()
        {
            return !(this == this.SaveCopy);
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid() => true;


        /// <summary>
        /// IsCloning is raised on the source and the clone during AssignFrom, so IsBaseAction reads
        /// true on both until the copy ends.
        /// </summary>
        public PSDSettingsTreeSettings Clone(bool makeSaveCopy = false)
        {
            PSDSettingsTreeSettings clone = new PSDSettingsTreeSettings();
            IsCloning = clone.IsCloning = true;
            clone.AssignFrom(this, makeSaveCopy);

            clone.IsCloning = IsCloning = false;

            return clone;
        }

        /// <summary>
        /// Copies all five values. A new serialized property must also be added here, in Compare
        /// and in GetHashCode, or Clone and HasChanges will ignore it.
        /// </summary>
        public void AssignFrom(PSDSettingsTreeSettings src, bool makeSaveCopy = false)
        {
            this.ShowDrawingsInTree = src.ShowDrawingsInTree;
            this.ShowPLSInTree = src.ShowPLSInTree;
            this.TreeDataSource = src.TreeDataSource;
            this.ShowFilteredOutObjects = src.ShowFilteredOutObjects;
            this.ShowViewer = src.ShowViewer;
        }

        /// <summary>
        /// Nothing is written to the project: anyChanges stays false, so prjDbChanges keeps its
        /// incoming value, and the result is HasChanges().
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool changed = HasChanges();
            bool anyChanges = false;

            prjDbChanges = prjDbChanges || anyChanges;

            return changed;
        }

        /// <summary>
        /// Without a snapshot, the values reset to true, true, the enum's zero value, false and
        /// true.
        /// </summary>
        public void RevertChanges()
        {
            AssignFrom(this.SaveCopy != null ? this.SaveCopy : new PSDSettingsTreeSettings());
        }

        /// <summary>
        /// All five values must match; a null argument gives false.
        /// </summary>
        public bool Compare(PSDSettingsTreeSettings second)
        {
            if (second == null)
            {
                return false;
            }

            if (!(this.ShowDrawingsInTree == second.ShowDrawingsInTree &&
                this.ShowPLSInTree == second.ShowPLSInTree &&
                this.TreeDataSource == second.TreeDataSource &&
                this.ShowFilteredOutObjects == second.ShowFilteredOutObjects &&
                this.ShowViewer == second.ShowViewer))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Two nulls are equal and a single null is not; otherwise both arguments are cast to this
        /// type, so any other type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            return ((PSDSettingsTreeSettings)first).Compare((PSDSettingsTreeSettings)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            if (!(second is PSDSettingsTreeSettings))
            {
                return false;
            }

            return Compare((PSDSettingsTreeSettings)second);
        }

        /// <summary>
        /// ReferenceEquals handles the same instance and both-null before static Equals runs.
        /// </summary>
        public static bool operator ==(PSDSettingsTreeSettings first, PSDSettingsTreeSettings second)
        {
            if (object.ReferenceEquals(first, second))
            {
                return true;
            }

            return Equals(first, second);
        }

        public static bool operator !=(PSDSettingsTreeSettings first, PSDSettingsTreeSettings second)
        {
            return !(first == second);
        }

        /// <summary>
        /// With the first two flags true (bool hash 1): 7*3 = 21, 21 ^ 1 = 20, then 60 ^ 1 = 61,
        /// then 183 ^ hash(TreeDataSource), and so on.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = hash * 3 ^ this.ShowDrawingsInTree.GetHashCode();
            hash = hash * 3 ^ this.ShowPLSInTree.GetHashCode();
            hash = hash * 3 ^ this.TreeDataSource.GetHashCode();
            hash = hash * 3 ^ this.ShowFilteredOutObjects.GetHashCode();
            hash = hash * 3 ^ this.ShowViewer.GetHashCode();
            return hash;
        }

        [XmlIgnore]
        public PSDSettingsTreeSettings SaveCopy { get => _saveCopy; set => _saveCopy = value; }
        /// <summary>
        /// IsLoading is static, so a load in progress marks every instance as being in a base
        /// action at once.
        /// </summary>
        [XmlIgnore]
        public bool IsBaseAction => IsComparing || IsLoading || IsCloning;
        [XmlIgnore]
        public bool IsComparing { get; set; } = false;
        [XmlIgnore]
        public static bool IsLoading { get; set; } = false;
        [XmlIgnore]
        internal bool IsCloning { get; set; } = false;
    }
}
