/*
 * Holds two on/off options that decide whether the feature is switched off when a drawing is
 * copied into a project or when content is pasted. They are written as attributes of a CopyPaste
 * XML element. Change tracking works the same way as for the other settings groups: MakeSaveCopy
 * stores a Clone in SaveCopy, HasChanges compares against it through the overloaded operators and
 * Compare, and RevertChanges copies the snapshot back. The cloning and comparing flags feed
 * IsBaseAction, so other code can tell an internal copy or comparison apart from a user edit.
 */
using System;
using System.Collections.Generic;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System.Xml.Serialization;
using static FenroNor.PlantToolsCommon.StringExtensions;
using PlantToolsCommon = FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PSDSettings.BaseData
{
    [XmlRoot("CopyPaste")]
    public class PSDSettingsCopyPaste
    {
        /// <summary>
        /// Snapshot from MakeSaveCopy; it is null until that call, and RevertChanges falls back to
        /// defaults while it is null.
        /// </summary>
        PSDSettingsCopyPaste _saveCopy;
        static ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        public static readonly int _settingsVersion = 1;
        public static readonly Guid SettingsId = new Guid("30f8a825-b0a2-43ba-97fa-a9e4a0bb10ec");

        public PSDSettingsCopyPaste() : base () { }

        public PSDSettingsCopyPaste(PSDSettings psdSettings)
          : this() { PSDSettings = psdSettings; }

        public PSDSettingsCopyPaste(PSDSharedSettings psdSharedSettings)
          : this() { PSDSharedSettings = psdSharedSettings; }

        [XmlIgnore]
        public PSDSettings PSDSettings
        { get; set; }

        [XmlIgnore]
        public PSDSharedSettings PSDSharedSettings
        { get; set; }

        [XmlAttribute("deactivatePSDWhenCopyingDrawingToProject")]
        public bool DeactivatePSDWhenCopyingDrawingToProject { get; set; }
        /// <summary>
        /// Because ShouldSerialize returns the value, false is omitted from the XML and read back
        /// as the default false.
        /// </summary>
        public bool ShouldSerializeDeactivatePSDWhenCopyingDrawingToProject() { return DeactivatePSDWhenCopyingDrawingToProject; }

        [XmlAttribute("deactivatePSDWhenPasting")]
        public bool DeactivatePSDWhenPasting { get; set; }
        public bool ShouldSerializeDeactivatePSDWhenPasting() { return DeactivatePSDWhenPasting; }

        /// <summary>
        /// True if either flag is true. With both false, nothing from this group would be written.
        /// </summary>
        public bool ShouldSerialize()
        {
            return ShouldSerializeDeactivatePSDWhenCopyingDrawingToProject() ||
                ShouldSerializeDeactivatePSDWhenPasting();
        }

        [XmlIgnore]
        public PSDSettingsCopyPaste SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        [XmlIgnore]
        public bool IsLoaded
        { get; set; }

        [XmlIgnore]
        public bool HasErrors => false;

        /// <summary>
        /// Returns true when no snapshot exists, because the static Equals treats a null second
        /// argument as unequal.
        /// </summary>
        public bool HasChanges()
        {
            return this != SaveCopy;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = this.Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public PSDSettingsCopyPaste Clone(bool makeSaveCopy = false)
        {
            // In the initializer the left IsCloning belongs to the new clone and the right one to
            // this source instance, so both report IsBaseAction while AssignFrom runs.
            PSDSettingsCopyPaste clone = new PSDSettingsCopyPaste() { IsCloning = IsCloning = true };
            clone.AssignFrom(this, makeSaveCopy);
            // Both flags are cleared together once the copy is done. Without this, both instances
            // would go on reporting IsBaseAction.
            clone.IsCloning = IsCloning = false;
            return clone;
        }

        public void AssignFrom(PSDSettingsCopyPaste src, bool makeSaveCopy = false)
        {
            DeactivatePSDWhenCopyingDrawingToProject = src.DeactivatePSDWhenCopyingDrawingToProject;
            DeactivatePSDWhenPasting = src.DeactivatePSDWhenPasting;
        }

        /// <summary>
        /// Returns the HasChanges result and leaves prjDbChanges as passed, because no project data
        /// is written here.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {

            bool change = HasChanges();

            bool wrotePrj = false;
            prjDbChanges = prjDbChanges || wrotePrj;

            return change;
        }

        /// <summary>
        /// With no snapshot this resets both flags to false, the values a new instance starts with.
        /// </summary>
        public void RevertChanges() { AssignFrom(SaveCopy != null ? SaveCopy : new PSDSettingsCopyPaste()); }

        public bool Compare(PSDSettingsCopyPaste second)
        {

            // Goes through the static Equals, which compares references, so this does not recurse
            // into Compare.
            if (second == null)
                return false;

            if (DeactivatePSDWhenCopyingDrawingToProject != second.DeactivatePSDWhenCopyingDrawingToProject ||
                DeactivatePSDWhenPasting != second.DeactivatePSDWhenPasting)
                return false;

            return true;
        }

        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            return ((PSDSettingsCopyPaste)first).Compare((PSDSettingsCopyPaste)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return (second is PSDSettingsCopyPaste) && Compare((PSDSettingsCopyPaste)second);
        }

        public static bool operator ==(PSDSettingsCopyPaste first, PSDSettingsCopyPaste second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(PSDSettingsCopyPaste first, PSDSettingsCopyPaste second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Multiply by 3, then XOR the next flag (1 for true, 0 for false). Both false gives 21
            // then 63; both true gives 20 then 61.
            return unchecked((7 * 3
                ^ DeactivatePSDWhenCopyingDrawingToProject.GetHashCode())
                * 3 ^ DeactivatePSDWhenPasting.GetHashCode()
                );
        }

        /// <summary>
        /// True during a Compare call that sets IsComparing, during any load that sets the static
        /// IsLoading, or during Clone.
        /// </summary>
        [XmlIgnore]
        public bool IsBaseAction => IsComparing || IsLoading || IsCloning;
        [XmlIgnore]
        public bool IsComparing { get; set; }
        /// <summary>
        /// Static, so one value is shared by every instance of this class.
        /// </summary>
        [XmlIgnore]
        public static bool IsLoading { get; set; }
        [XmlIgnore]
        internal bool IsCloning { get; set; }
    }
}
