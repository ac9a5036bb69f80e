/*
 * Holds the project-level DWG export settings, which is only the last export folder, read from and
 * written to an XML file inside the project's settings zip. FromXmlFile loads an instance, or
 * makes a default one when no project is open or the file is absent, and records its file name.
 * That file name is later used for saving and for the lazily created lock helper. The path is kept
 * internally in one form and converted by PathVariablesUtilities whenever it passes through the
 * public LastExportPath. Equality, the == and != operators and the hash code all look only at that
 * converted path.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.PlantInstance;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    /// <summary>
    /// PET DWG Export Settings Project
    /// </summary>
    [Serializable]
    public class DWGExportProjectSettings : BaseSettingsRaw
    {
        #region Properties

        /// <summary>
        /// Passed to LockUtilities together with FileName to identify these settings when locking.
        /// </summary>
        public static readonly Guid SettingsId = new Guid("6FA59003-44A2-475C-B5D3-9C770D66A015");

        /// <summary>
        /// Joined after the project folder and FolderName in SettingsFilePath: for a project folder
        /// P the result is P\ACPlantTools\PlantExpressTools\DWGExport\DWGExport.xml.
        /// </summary>
        public const string Filename = "DWGExport.xml";
        public const string FolderName = "ACPlantTools\\PlantExpressTools\\DWGExport\\";
        
        private static ILog Log
		{
			get { return LogHelper.Log(); }
		}

        /// <summary>
        /// Backing store for the unconverted path; the serializer sees it only through the public
        /// LastExportPath, which converts it on the way in and out.
        /// </summary>
        private String _lastExportPath = string.Empty;

        private LockUtilities _lockUtilities;
        public DWGExportProjectSettings() { }

        [XmlIgnore]
        private string LastExportPathDefault
        {
            // Gives the project's Exports subfolder, or null when ProjectFolderPath is empty; any
            // exception is logged and null is returned.
            get
            {
                string result = null;
                try
                {
                    // Store the "new" default in the project's Exports folder
                    if (!string.IsNullOrEmpty(ProjectFolderPath)) result = Path.Combine(PlantApplication.CurrentProject.ProjectFolderPath, "Exports");
                    return result;
                }
                catch (Exception e)
                {
                    Log.Error(e.Message, e);
                    return result;
                }
            }
        }

        [XmlIgnore]
        public string LastExportPathInternal
        {
            // Fills the default on first read, so an empty or whitespace value is never returned
            // while a project is open.
            get
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(_lastExportPath))
                    {
                        _lastExportPathSaveCheck = true;
                        // With no project the default is null, so the field stays empty and the
                        // default is tried again on the next read.
                        _lastExportPath = LastExportPathDefault;
                    }
                    return _lastExportPath;
                }
                catch (Exception e)
                {
                    Log.Error(e.Message, e);
                    return _lastExportPath;
                }
            }
            set
            {
                try
                {
                    if (!_lastExportPathSaveCheck)
                    {
                        _lastExportPath.StringCopy();
                        _lastExportPathSaveCheck = true;
                    }
                    // Any exception while assigning is logged and swallowed, so a failed set
                    // leaves the old value in place.
                    _lastExportPath = value;
                }
                catch (Exception e)
                {
                    Log.Error(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Set once the path has been defaulted or assigned; it is private and is never cleared by
        /// this class.
        /// </summary>
        private bool _lastExportPathSaveCheck;

        /// <summary>
        /// Public, serialized form of the path: reads pass the internal value through
        /// GetProjectDirectoryWithFormula, and writes pass the given value through
        /// GetProjectDirectoryFromFormula. An exception during a read yields null.
        /// </summary>
        public string LastExportPath
        {
            get
            {
                string result = null;
                try
                {
                    result = PathVariablesUtilities.GetProjectDirectoryWithFormula(LastExportPathInternal);
                    return result;
                }
                catch (Exception e)
                {
                    Log.Error(e.Message, e);
                    return result;
                }
            }
            set
            {
                try
                {
                    LastExportPathInternal = PathVariablesUtilities.GetProjectDirectoryFromFormula(value);
                }
                catch (Exception e)
                {
                    Log.Error(e.Message, e);
                }
            }
        }
        #endregion
        #region NotSavedInfo

        /// <summary>
        /// Snapshot taken by DWGExportSettings right after loading; DWGExportSettings.Save compares
        /// against it to decide whether to write.
        /// </summary>
        [XmlIgnore]
        public DWGExportProjectSettings SaveCopy { get; set; }
        [XmlIgnore]
        private static string ProjectFolderPath
        {
            get
            {
                // Null when no project is current, which callers treat as "no project open".
                return  PlantApplication.CurrentProject != null ? PlantApplication.CurrentProject.ProjectFolderPath : null;
            }
        }

        [XmlIgnore]
        public static string SettingsFilePath
        {
            get
            {
                var projFolder = ProjectFolderPath;
                // Null rather than a partial path when no project folder is known.
                return string.IsNullOrEmpty(projFolder) ? null : Path.Combine(projFolder, FolderName, Filename);
            }
        }

        #endregion

        #region Load & Save

        /// <summary>
        /// Returns a default instance when no project is open or the zip has no such entry;
        /// otherwise deserializes the entry from the project's zip.
        /// </summary>
        internal static DWGExportProjectSettings FromXmlFile(string fileName)
        {
            DWGExportProjectSettings result;

            var projFolder = ProjectFolderPath;
            if (string.IsNullOrEmpty(projFolder))
            {
                result = new DWGExportProjectSettings();
            }
            else
            {
                var ptZipFileMgr = new PTZipFileManager(projFolder);
                if (!ptZipFileMgr.FileExists(fileName))
                {
                    result = new DWGExportProjectSettings();
                }
                else
                {
                    result = ptZipFileMgr.ReadXmlFromZip<DWGExportProjectSettings>(fileName);
                }
            }

            // Recorded in every branch because Save and LockUtilities both rely on FileName.
            result.FileName = fileName;
            return result;
        }

        /// <summary>
        /// Clone object. This method should be used instead of copy constructor.
        /// </summary>
        /// <returns>New cloned object.</returns>
        public DWGExportProjectSettings Clone(bool makeSaveCopy = false)
        {
            // Goes through AssignFrom, so only the last export path is carried over; SaveCopy and
            // the lock helper are not.
            var dst = new DWGExportProjectSettings();
            dst.AssignFrom(this, makeSaveCopy);
            return dst;
        }

        public void AssignFrom(DWGExportProjectSettings src, bool makeSaveCopy = false)
        {
            try
            {
                // Reads the source through the converting getter and writes through the converting
                // setter, so the stored path goes through a round trip between the two forms.
                LastExportPath = src.LastExportPath.StringCopy();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
        }

        #region LockUnlock

        [XmlIgnore]
        public LockUtilities LockUtilities
        {
            get
            {
                // Created once on first access with the FileName current at that moment, so
                // FileName must be set (as FromXmlFile does) before any lock call.
                if (_lockUtilities == null)
                    _lockUtilities = new LockUtilities(DWGExportProjectSettings.SettingsId, this.FileName, false);
                return _lockUtilities;
            }
        }

        public void SetLock()
        {
            LockUtilities.SetLock();
        }

        public void ReleaseLock()
        {
            LockUtilities.ReleaseLock();
        }

        public LockInfo HasLock()
        {
            return LockUtilities.HasLock();
        }

        #endregion

        /// <summary>
        /// Подробное сравнение
        /// </summary>
        /// <param name="second">Со вторым объектом</param>
        /// <returns>true - объекты одинаковые</returns>
        public bool Compare(DWGExportProjectSettings second)
        {
            // Null never matches; otherwise two instances are equal exactly when their converted
            // LastExportPath strings are equal.
            if (second == null)
                return false;
            // Сравнение объектов класса ...
            return (
                    LastExportPath == second.LastExportPath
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
            // Two nulls count as equal, and one null does not match; the == and != operators both
            // route here.
            if (first == null && second == null)
                return true;
            if (first == null || second == null)
                return false;
            // Casts both arguments, so it is meant only for DWGExportProjectSettings values.
            return ((DWGExportProjectSettings)first).Compare(((DWGExportProjectSettings)second));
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
            return (second is DWGExportProjectSettings) && (Compare((DWGExportProjectSettings)second));
        }

        public static bool operator ==(DWGExportProjectSettings first, DWGExportProjectSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(DWGExportProjectSettings first, DWGExportProjectSettings second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            unchecked // Let overflow occur without exceptions
            {
                // Starts from 21 and XORs in the path's hash; a null path gives 21. It uses the
                // same field as Compare, so equal objects hash alike.
                var hash = 7 * 3;
                hash = hash ^ (LastExportPath != null ? LastExportPath.GetHashCode() : 0);
                return hash;
            }
        }
        #endregion
    }
}
