/*
 * Holds the DWG export options a user picks, together with a lazily loaded
 * DWGExportProjectSettings that carries the last export folder. Change tracking works by snapshot:
 * MakeSaveCopy or Clone(true) stores a copy in SaveCopy, and HasChanges compares the live object
 * against it with the == and != operators. Those operators cover the eight option properties only.
 * The project-level object keeps its own SaveCopy, taken when it is loaded. Save writes only that
 * project-level object into the project's settings zip, opening and closing the zip itself when it
 * is not already open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PETSettings.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using FenroNor.AcPlant.Project;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    /// <summary>
    /// PET DWG Export Settings
    /// </summary>
    [Serializable]
    public class DWGExportSettings
    {
        #region Properties

        /// <summary>
        /// Stays null until DWGExportProjectSettings is first read or assigned; Save treats null as
        /// nothing to write.
        /// </summary>
        private DWGExportProjectSettings _dwgExportProjectSettings;

        private static ILog Log
		{
			get { return LogHelper.Log(); }
		}

        /// <summary>
        /// The xref export option
        /// </summary>
        public XRefExportOptionsEnum XRefExportOption { get; set; }

        /// <summary>
        /// Explodes bound xReferences in exported drawings
        /// </summary>
        public bool ExplodeBoundXrefs { get; set; } = true;

        /// <summary>
        /// Explode blocks
        /// </summary>
        public bool ExplodeBlocks { get; set; }

        /// <summary>
        /// Keep solids
        /// </summary>
        public bool KeepSolids { get; set; }

        /// <summary>
        /// Purge unused items from drawing prior to export to DWG
        /// </summary>
        public bool PurgeDrawing { get; set; }

        private readonly String _lastExportPath = string.Empty;

        /// <summary>
        /// Defaults to KeepStructure when not set or not present in the serialized data.
        /// </summary>
        public ExportFolderStructureEnum ExportFolderStructure { get; set; } = ExportFolderStructureEnum.KeepStructure;

        public bool LastProjectExportWasPnId { get; set; }

        [XmlIgnore]
        public string LastExportPath
        {
            // DWGExportProjectSettings here resolves to the instance property, not the type,
            // because LastExportPathInternal is an instance member.
            get { return DWGExportProjectSettings.LastExportPathInternal; }
            set { DWGExportProjectSettings.LastExportPathInternal = value; }
        }

        [XmlIgnore]
        public DWGExportProjectSettings DWGExportProjectSettings
        {
            get
            {
                // Loads from SettingsFilePath on first access and then keeps the same instance.
                if (_dwgExportProjectSettings != null) return _dwgExportProjectSettings;
                var newSettings = DWGExportProjectSettings.FromXmlFile(DWGExportProjectSettings.SettingsFilePath);
                // Takes the project-level snapshot immediately after loading, so Save writes only
                // when the path differs from what was read.
                _dwgExportProjectSettings = newSettings; _dwgExportProjectSettings.SaveCopy = _dwgExportProjectSettings.Clone(false); ;
                return _dwgExportProjectSettings;
            }
            set { _dwgExportProjectSettings = value; }
        }

        public bool MoveBlock0Layer { get; set; } = true;
        #endregion

        #region NotSaved

        [XmlIgnore]
        public bool SilentRun { get; set; }

        #endregion

        /// <summary>
        /// With SaveCopy null the operator compares against null and reports a change. Changes to
        /// SilentRun or to the project-level path are not counted, because Compare does not include
        /// them.
        /// </summary>
        public bool HasChanges()
        {
            var returnValue = this != SaveCopy;

            // Check for missing tables - do this in saving method too
            if(!returnValue)
                returnValue = AreTablesMissing();

            return returnValue;
        }

        /// <summary>
        /// Always false, so HasChanges depends only on the comparison with SaveCopy.
        /// </summary>
        public bool AreTablesMissing()
        {
            return false;
        }

        /// <summary>
        /// Always false; no validation is done here.
        /// </summary>
        public bool HasErrors()
        {
            return false;
        }

        /// <summary>
        /// Creates save copy of object. This method should be called immediately after loading settings.
        /// </summary>
        public void MakeSaveCopy()
        {
            // SaveCopy itself also gets a SaveCopy, because Clone(true) adds one.
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Always true; no checks are made.
        /// </summary>
        public bool IsValid()
        {
            return true;
        }

        #region ICloneable

        /// <summary>
        /// Clone object. This method should be used instead of copy constructor.
        /// </summary>
        /// <returns>New cloned object.</returns>
        public DWGExportSettings Clone(bool makeSaveCopy = false)
        {
            // AssignFrom copies the project-level object by reference, so the clone and the
            // original share one DWGExportProjectSettings. Exceptions are logged and rethrown.
            var dst = new DWGExportSettings();
            try
            {
                dst.AssignFrom(this, makeSaveCopy);
                if (makeSaveCopy)
                {
                    // The clone's snapshot is built from this object, not from the clone, so right
                    // after cloning the clone reports no changes.
                    dst.SaveCopy = new DWGExportSettings();
                    dst.SaveCopy.AssignFrom(this, false);
                }
                return dst;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        public void AssignFrom(DWGExportSettings src, bool makeSaveCopy = false)
        {
            try
            {
                // Copies every option that Compare checks. Exceptions are logged and rethrown,
                // which can leave a partly assigned target.
                XRefExportOption = src.XRefExportOption;
                ExplodeBoundXrefs = src.ExplodeBoundXrefs;
                ExplodeBlocks  = src.ExplodeBlocks;
                KeepSolids = src.KeepSolids;
                PurgeDrawing = src.PurgeDrawing;
                ExportFolderStructure = src.ExportFolderStructure;
                LastProjectExportWasPnId = src.LastProjectExportWasPnId;
                MoveBlock0Layer = src.MoveBlock0Layer;

                // This takes the project-level settings object of src, with its file name and
                // snapshot, and forces its lazy load if it was not loaded yet.
                DWGExportProjectSettings = src.DWGExportProjectSettings;

                // SilentRun is copied even though it is not serialized and not compared.
                SilentRun = src.SilentRun;

            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }
        #endregion

        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // The result is HasChanges(); prjDbChanges keeps its incoming value because it is
            // OR-ed with returnValue, which stays false.
            var returnValue = false;
            var changes = HasChanges();

            prjDbChanges = prjDbChanges | returnValue;
            return changes;
        }

        /// <summary>
        /// Подробное сравнение
        /// </summary>
        /// <param name="second">Со вторым объектом</param>
        /// <returns>true - объекты одинаковые</returns>
        public bool Compare(DWGExportSettings second)
        {
            // Covers the eight option properties; SilentRun, SaveCopy and the project-level
            // settings are left out.
            if (second == null)
                return false;
            // Сравнение объектов класса ...
            return (
                    XRefExportOption == second.XRefExportOption &&
                    ExplodeBoundXrefs == second.ExplodeBoundXrefs &&
                    ExplodeBlocks == second.ExplodeBlocks &&
                    KeepSolids == second.KeepSolids &&
                    PurgeDrawing == second.PurgeDrawing &&
                    ExportFolderStructure == second.ExportFolderStructure &&
                    LastProjectExportWasPnId == second.LastProjectExportWasPnId &&
                    MoveBlock0Layer == second.MoveBlock0Layer
                );
        }

        /// <summary>
        /// Подробное сравнение 
        /// </summary>
        /// <param name="first">Первый объект</param>
        /// <param name="second">Второй объект</param>
        /// <returns>true - объекты одинаковые</returns>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null || second == null)
                return false;
            // Casts both arguments, so this applies only to DWGExportSettings; == and != both
            // route here.
            return ((DWGExportSettings)first).Compare(((DWGExportSettings)second));
        }


        /// <summary>
        /// Подробное сравнение 
        /// </summary>
        /// <param name="second">Со вторым объектом</param>
        /// <returns>true - объекты одинаковые</returns>
        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return (second is DWGExportSettings) && (Compare((DWGExportSettings)second));
        }

        public static bool operator ==(DWGExportSettings first, DWGExportSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(DWGExportSettings first, DWGExportSettings second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            unchecked // Let overflow occur without exceptions
            {
                // Hashes the same eight fields as Compare, so equal objects hash alike. Example:
                // if XRefExportOption's underlying value is 0, hash stays 21, and
                // ExplodeBoundXrefs true then gives 21*3 ^ 1 = 62, since * binds tighter than ^.
                var hash = 7 * 3;
                hash = hash ^ XRefExportOption.GetHashCode();
                hash = hash * 3 ^ ExplodeBoundXrefs.GetHashCode();
                hash = hash * 3 ^ ExplodeBlocks.GetHashCode();
                hash = hash * 3 ^ KeepSolids.GetHashCode();
                hash = hash * 3 ^ PurgeDrawing.GetHashCode();
                hash = hash * 3 ^ ExportFolderStructure.GetHashCode();
                hash = hash * 3 ^ LastProjectExportWasPnId.GetHashCode();
                hash = hash * 3 ^ MoveBlock0Layer.GetHashCode();
                return hash;
            }
        }

        #region Load & Save

        /// <summary>
        /// Copy of object used to detect changes
        /// </summary>
        [XmlIgnore]
        public DWGExportSettings SaveCopy { get; set; }

        /// <summary>
        /// Writes only the project-level settings; the option properties are not saved here.
        /// </summary>
        public void Save()
        {
            // Skips the write when the project settings were never loaded, or when they still
            // equal the snapshot taken at load.
            if (_dwgExportProjectSettings == null || _dwgExportProjectSettings == _dwgExportProjectSettings.SaveCopy)
                return;

            var fileName = _dwgExportProjectSettings.FileName;
            var projectFolder = PlantProject_.ProjectFolderPath;

            // Open zip if not already open — but only when checkout is allowed.
            // In a collaboration (read-only) project, OpenZipFile(true) returns false.
            bool openedHere = false;
            if (!SettingsManager.Instance.IsZipFileOpened)
            {
                // Opening the zip with checkout can fail; the save is then skipped with a warning
                // and nothing is written.
                if (!SettingsManager.Instance.OpenZipFile(true))
                {
                    Log.Warn($"Skipping save of <{fileName}> to zip - zip not available for checkout (collaboration project, read-only).");
                    return;
                }
                openedHere = true;
            }

            try
            {
                var zipFileMgr = new PTZipFileManager(projectFolder);
                // Other code is notified only when the write reports success.
                if (zipFileMgr.WriteXmlToZip(fileName, _dwgExportProjectSettings))
                    SettingsManager.Instance.NotifyZipContentModified();
            }
            finally
            {
                // The zip is closed only when this method opened it, so a zip opened by a caller
                // stays open.
                if (openedHere) SettingsManager.Instance.CloseZipFile();
            }
        }
        #endregion
    }
}
