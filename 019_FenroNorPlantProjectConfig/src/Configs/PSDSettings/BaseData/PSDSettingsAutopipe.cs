/*
 * Holds four on/off options for automatic pipe routing, written as attributes of an Autopipe XML
 * element, plus the change tracking a settings editor needs. A caller first takes a snapshot with
 * MakeSaveCopy, which stores a Clone in SaveCopy. HasChanges later compares the live values
 * against that snapshot through the overloaded != operator, which goes through the static Equals
 * to Compare. Equality, == and GetHashCode all rest on the same four flags, so instances with
 * equal flags match in comparisons and as dictionary keys. The back references to PSDSettings or
 * PSDSharedSettings are not serialized and are not copied by Clone.
 */
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.PSDSettings;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using log4net.Core;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PlantToolsCommon = FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PSDSettings.BaseData
{
    [XmlRoot("Autopipe")]
    public class PSDSettingsAutopipe
    {
        /// <summary>
        /// Snapshot set by MakeSaveCopy; it stays null until then, and while it is null HasChanges
        /// reports true.
        /// </summary>
        PSDSettingsAutopipe _saveCopy;

        static ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        public static readonly int _settingsVersion = 1;
        public static readonly Guid SettingsId = new Guid("6224428d-54fd-4287-b6a4-37204b3988c4");

        public PSDSettingsAutopipe() : base () { }

        /// <summary>
        /// Each owner constructor sets only its own back reference, so the other one stays null.
        /// </summary>
        public PSDSettingsAutopipe(PSDSettings psdSettings)
          : this() { PSDSettings = psdSettings; }

        public PSDSettingsAutopipe(PSDSharedSettings psdSharedSettings)
          : this() { PSDSharedSettings = psdSharedSettings; }

        [XmlIgnore]
        public PSDSettings PSDSettings
        { get; set; }

        [XmlIgnore]
        public PSDSharedSettings PSDSharedSettings
        { get; set; }

        [XmlAttribute("autoSaveCloseDwgsAcceptAll")]
        public bool AutoSaveCloseDwgsAcceptAll { get; set; }
        /// <summary>
        /// XmlSerializer calls ShouldSerializeX before writing X. Returning the flag itself leaves
        /// a false flag out of the XML, and reading a file without the attribute keeps the default
        /// false, so the round trip does not lose anything.
        /// </summary>
        public bool ShouldSerializeAutoSaveCloseDwgsAcceptAll() { return AutoSaveCloseDwgsAcceptAll; }

        [XmlAttribute("zoom2ExtentsAcceptAll")]
        public bool Zoom2ExtentsAcceptAll { get; set; }
        public bool ShouldSerializeZoom2ExtentsAcceptAll() { return Zoom2ExtentsAcceptAll; }

        /// <summary>
        /// The file stores onDwgSaveRunAutopipeFlange, not the property name, so only the attribute
        /// string decides whether existing files still load.
        /// </summary>
        [XmlAttribute("onDwgSaveRunAutopipeFlange")]
        public bool RunAutopipeFlangeOnDwgSave { get; set; }
        public bool ShouldSerializeRunAutopipeFlangeOnDwgSave() { return RunAutopipeFlangeOnDwgSave; }

        [XmlAttribute("onDwgSaveRunAutopipeBranch")]
        public bool RunAutopipeBranchOnDwgSave { get; set; }
        public bool ShouldSerializeRunAutopipeBranchOnDwgSave() { return RunAutopipeBranchOnDwgSave; }

        /// <summary>
        /// True when at least one of the four flags is true, that is, when at least one attribute
        /// would be written; with all four false the element has no attributes.
        /// </summary>
        public bool ShouldSerialize()
        {
            return ShouldSerializeAutoSaveCloseDwgsAcceptAll() ||
                ShouldSerializeZoom2ExtentsAcceptAll() ||
                ShouldSerializeRunAutopipeFlangeOnDwgSave() ||
                ShouldSerializeRunAutopipeBranchOnDwgSave();
        }

        [XmlIgnore]
        public PSDSettingsAutopipe SaveCopy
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
        /// With SaveCopy still null, != reaches the static Equals with a null second argument,
        /// which returns false, so this returns true.
        /// </summary>
        public bool HasChanges()
        {
            return this != SaveCopy;
        }

        public void MakeSaveCopy()
        {
            // Clone copies only the four flags, so the snapshot has no back references and its own
            // SaveCopy is null.
            SaveCopy = this.Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public PSDSettingsAutopipe Clone(bool makeSaveCopy = false)
        {
            PSDSettingsAutopipe clone = new PSDSettingsAutopipe();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Only the four serialized flags are copied; SaveCopy, IsLoaded and the back references of
        /// this instance are kept as they are. makeSaveCopy is not read.
        /// </summary>
        public void AssignFrom(PSDSettingsAutopipe src, bool makeSaveCopy = false)
        {
            AutoSaveCloseDwgsAcceptAll = src.AutoSaveCloseDwgsAcceptAll;
            Zoom2ExtentsAcceptAll = src.Zoom2ExtentsAcceptAll;
            RunAutopipeFlangeOnDwgSave = src.RunAutopipeFlangeOnDwgSave;
            RunAutopipeBranchOnDwgSave = src.RunAutopipeBranchOnDwgSave;
        }

        /// <summary>
        /// Returns the HasChanges result. prjDbChanges stays as the caller passed it because
        /// nothing is written to the project here, and prj, isLastPrj and valueSave are not read.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {

            bool change = HasChanges();

            bool wrotePrj = false;
            prjDbChanges = prjDbChanges || wrotePrj;

            return change;
        }

        public bool Compare(PSDSettingsAutopipe second)
        {

            // Here second == null calls the static Equals, whose object-typed parameters give
            // plain reference tests, so the operator does not recurse.
            if (second == null)
                return false;

            if (AutoSaveCloseDwgsAcceptAll != second.AutoSaveCloseDwgsAcceptAll ||
                Zoom2ExtentsAcceptAll != second.Zoom2ExtentsAcceptAll ||
                RunAutopipeFlangeOnDwgSave != second.RunAutopipeFlangeOnDwgSave ||
                RunAutopipeBranchOnDwgSave != second.RunAutopipeBranchOnDwgSave)
                return false;

            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object) for this type. Non-null arguments are cast directly,
        /// so both must be PSDSettingsAutopipe.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            return ((PSDSettingsAutopipe)first).Compare((PSDSettingsAutopipe)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return (second is PSDSettingsAutopipe) && Compare((PSDSettingsAutopipe)second);
        }

        public static bool operator ==(PSDSettingsAutopipe first, PSDSettingsAutopipe second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(PSDSettingsAutopipe first, PSDSettingsAutopipe second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Each step multiplies by 3 and XORs in the next flag, whose hash is 1 for true and 0
            // for false. All false gives 21, 63, 189, 567; all true gives 20, 61, 182, 547.
            // Compare uses the same flags, so equal instances always hash alike.
            return unchecked((((7 * 3
                ^ AutoSaveCloseDwgsAcceptAll.GetHashCode())
                * 3 ^ Zoom2ExtentsAcceptAll.GetHashCode())
                * 3 ^ RunAutopipeFlangeOnDwgSave.GetHashCode())
                * 3 ^ RunAutopipeBranchOnDwgSave.GetHashCode()
                );
        }
    }
}
