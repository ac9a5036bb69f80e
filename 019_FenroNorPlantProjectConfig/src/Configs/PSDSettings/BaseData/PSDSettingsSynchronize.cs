/*
 * Holds two synchronization flags for PSD settings, SyncSpec and SyncCatalog, written as
 * attributes of a Synchronize element. Both default to true, and the ShouldSerialize methods let
 * XmlSerializer write an attribute only when its flag is false, so a file carries only the flags
 * changed from their defaults. MakeSaveCopy stores a Clone as SaveCopy, HasChanges compares
 * against it, ApplyChanges returns that result, and RevertChanges copies the snapshot back or
 * resets to defaults. The owning PSDSettings or PSDSharedSettings reference is kept only in memory
 * and is not serialized.
 */
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PSDSettings.BaseData
{
    [XmlRootAttribute("Synchronize")]
    public class PSDSettingsSynchronize
    {
        public static readonly int _settingsVersion = 1;
        /// <summary>
        /// SettingsId Guid
        /// </summary>
        public static readonly Guid SettingsId = new Guid("ffb96471-0627-4cb8-bf6b-aa7c9671d5a0");
        private PSDSettingsSynchronize _saveCopy = null;
        private static log4net.ILog Log => LogHelper.Log();

        [XmlAttribute("syncSpec")]
        public bool SyncSpec { get; set; } = true;

        [XmlAttribute("syncCatalog")]
        public bool SyncCatalog { get; set; } = true;

        public PSDSettingsSynchronize() : base()
        {

        }

        public PSDSettingsSynchronize(PSDSettings psdSettings) : this()
        {
            this.PSDSettings = psdSettings;
        }
        public PSDSettingsSynchronize(PSDSharedSettings psdSharedSettings) : this()
        {
            this.PSDSharedSettings = psdSharedSettings;
        }

        [XmlIgnore]
        public PSDSettings PSDSettings { get; set; }

        [XmlIgnore]
        public PSDSharedSettings PSDSharedSettings { get; set; }

        /// <summary>
        /// XmlSerializer calls ShouldSerialize plus the property name to decide whether to write an
        /// attribute; an omitted attribute is read back as true from the property initializer.
        /// </summary>
        public bool ShouldSerializeSyncSpec() => !SyncSpec;
        public bool ShouldSerializeSyncCatalog() => !SyncCatalog;
        /// <summary>
        /// True when at least one flag differs from its default, so a caller can tell whether the
        /// element holds anything worth writing.
        /// </summary>
        public bool ShouldSerialize() => ShouldSerializeSyncSpec() || ShouldSerializeSyncCatalog();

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
        /// IsCloning is raised on both the source and the clone while AssignFrom runs, so
        /// IsBaseAction reads true on either during the copy; both are lowered afterwards.
        /// </summary>
        public PSDSettingsSynchronize Clone(bool makeSaveCopy = false)
        {
            PSDSettingsSynchronize clone = new PSDSettingsSynchronize();
            IsCloning = clone.IsCloning = true;
            clone.AssignFrom(this, makeSaveCopy);

            clone.IsCloning = IsCloning = false;

            return clone;
        }

        /// <summary>
        /// Copies only the two flags; the target keeps its own owner references, SaveCopy and
        /// action flags.
        /// </summary>
        public void AssignFrom(PSDSettingsSynchronize src, bool makeSaveCopy = false)
        {
            this.SyncSpec = src.SyncSpec;
            this.SyncCatalog = src.SyncCatalog;
        }

        /// <summary>
        /// Nothing is written to the project here. anyChanges stays false, so prjDbChanges keeps
        /// its incoming value, and the return value is simply HasChanges().
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool changed = HasChanges();
            bool anyChanges = false;

            prjDbChanges = prjDbChanges || anyChanges;

            return changed;
        }

        /// <summary>
        /// Without a snapshot, both flags go back to a new instance's defaults, which are true.
        /// </summary>
        public void RevertChanges()
        {
            AssignFrom(this.SaveCopy != null ? this.SaveCopy : new PSDSettingsSynchronize());
        }

        public bool Compare(PSDSettingsSynchronize second)
        {
            if (second == null)
            {
                return false;
            }

            if (!(this.SyncSpec == second.SyncSpec &&
                this.SyncCatalog == second.SyncCatalog))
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

            return ((PSDSettingsSynchronize)first).Compare((PSDSettingsSynchronize)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            if (!(second is PSDSettingsSynchronize))
            {
                return false;
            }

            return Compare((PSDSettingsSynchronize)second);
        }

        /// <summary>
        /// ReferenceEquals handles the same instance and both-null before static Equals runs.
        /// </summary>
        public static bool operator ==(PSDSettingsSynchronize first, PSDSettingsSynchronize second)
        {
            if (object.ReferenceEquals(first, second))
            {
                return true;
            }

            return Equals(first, second);
        }

        public static bool operator !=(PSDSettingsSynchronize first, PSDSettingsSynchronize second)
        {
            return !(first == second);
        }

        /// <summary>
        /// With both flags true (bool hash 1): 7*3 = 21, 21 ^ 1 = 20, 20*3 = 60, 60 ^ 1 = 61.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = hash * 3 ^ this.SyncSpec.GetHashCode();
            hash = hash * 3 ^ this.SyncCatalog.GetHashCode();
            return hash;
        }

        [XmlIgnore]
        public PSDSettingsSynchronize SaveCopy { get => _saveCopy; set => _saveCopy = value; }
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
