/*
 * Holds the link-update, drawing-properties-update and SQL-scripting options as one XML document
 * in a machine-wide application data folder, with a lazily created process-wide instance.
 * FromXmlFile reads the file. For a version 1 layout it first writes a backup, converts the data
 * through PLSettingsV1 and saves the result back. It then points each part's back reference at the
 * new root and makes that root the instance. A snapshot taken by MakeSaveCopy is the baseline for
 * HasChanges and for skipping unchanged saves, and saving also saves the shared PlantToolsSettings
 * of SettingsManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.PLSettings.BaseData;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.PLSettings
{
	[XmlRoot("Settings")]
	public class PLSettings : BaseSettingsRaw
	{
		#region Construction, Initialization, Destruction
		/// FileName will be modified after loading
		private const string SetupFileName = "PlantLink.xml";
		/// <summary>
		/// Each part is created with a reference back to this object, and SettingsVersion is
		/// stamped with the current value so a new object reports the current layout.
		/// </summary>
		public PLSettings()
		{
			LinkUpdate = new (this);
			DrawingPropertiesUpdate = new (this);
			SqlScripting = new(this);
			SettingsVersion = _settingsVersion;
		}
		public PLSettings(PLSettingsV1 src) : this()
		{
			AssignFrom(src);
		}

		#region Singleton
		private static PLSettings _instance;
		/// <summary>
		/// Computed on every read. Save writes here, and FromXmlFile resets FileName to this path
		/// even when it read from another one.
		/// </summary>
		public static string CalcFileName
		{
			get
			{
				string sPath1 = Path.Combine(AppDataPath, SetupFileName);

				return sPath1;
			}
		}
		/// <summary>Singleton instance.</summary>
		public static PLSettings Instance
		{
			get
			{
				if(_instance == null) _instance = new PLSettings();

				return _instance;
			}
			internal set => _instance = value;
		}
		#endregion
		#endregion

		private static log4net.ILog Log => LogHelper.Log();

		#region IPlantProjectControl Members
		[XmlElement(ElementName = "LinkUpdate")]
		public PLSettingsLinkUpdate LinkUpdate { get; set; }
		[XmlElement(ElementName = "DrawingPropertiesUpdate")]
		public PLSettingsDrawingPropertiesUpdate DrawingPropertiesUpdate { get; set; }
		[XmlElement(ElementName = "SqlScripting")]
		public PLSettingsSqlScripting SqlScripting { get; set; }
		#endregion

		#region User/Application Settings
		#region Fields
		/// <summary>
		/// Snapshot of the last loaded or saved state, compared with this object by HasChanges and
		/// ToXmlFileInternal.
		/// </summary>
		private PLSettings _saveCopy;
		[XmlIgnore]
		public PLSettings SaveCopy
		{
			get => _saveCopy;
			set => _saveCopy = value;
		}
		#endregion
		#region Functions Save-Load
		public bool HasChanges()
		{
			// Uses the overloaded != operator, so a null SaveCopy counts as a change and otherwise
			// the three parts are compared; AreTablesMissing returns false, so the result is just
			// that comparison.
			bool result = (this != SaveCopy);

			if(!result) // Nothing has changed 
			{
				return AreTablesMissing();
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
		public void MakeSaveCopy()
		{
			SaveCopy = Clone(true);
		}

		public bool IsValid()
		{
			bool result = true;

			return result;
		}
		public PLSettings Clone(bool makeSaveCopy = false)
		{
			PLSettings result = new ();

			result.AssignFrom(this, makeSaveCopy);

			return result;
		}
		public void AssignFrom(PLSettings src, bool makeSaveCopy = false)
		{
			try
			{
				// A null part in the source stays null here rather than keeping the part the
				// constructor created.
				LinkUpdate = src.LinkUpdate?.Clone(makeSaveCopy);
				DrawingPropertiesUpdate = src.DrawingPropertiesUpdate?.Clone(makeSaveCopy);
				SqlScripting = src.SqlScripting?.Clone(makeSaveCopy);

				FileName = src.FileName.StringCopy();
				SettingsVersion = _settingsVersion;
			}
			catch(Exception ex)
			{
				// Errors are logged and not rethrown; fields assigned before the failure keep
				// their new values.
				Log.Error(ex.Message, ex);
			}
		}
		public void AssignFrom(PLSettingsV1 src, bool makeSaveCopy = false)
		{
			try
			{
				// The general options of a version 1 file go to the shared PlantToolsSettings only
				// while those are not loaded, so values already read from their own file are not
				// overwritten.
				if (!SettingsManager.Instance.PlantToolsSettings.IsLoaded)
				{
					SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck = src.AutomaticUpdateCheck;
					SettingsManager.Instance.PlantToolsSettings.ConnectionSettings = src.ConnectionSettings?.Clone(makeSaveCopy);
				};

 				LinkUpdate = new(this)
				{
					AllowUpdateLoops = src.AllowUpdateLoops,
					MaximumNumberOfLoops= src.MaximumNumberOfLoops,
					SaveDrawingBeforeUpdatelink = src.SaveDrawingBeforeUpdatelink,
					NoDialogWhenLoopLimitReached = src.NoDialogWhenLoopLimitReached
				};

				DrawingPropertiesUpdate = new(this)
				{
					CloseLoadedDwg = src.CloseLoadedDwg,
					ZoomLoadedDwg = src.ZoomLoadedDwg
				};

				SqlScripting = new(this)
				{
					ExecuteSqlScriptsOnProjectLoad = src.ExecuteSqlScriptsOnProjectLoad,
				};

				FileName = CalcFileName.StringCopy();
				SettingsVersion = _settingsVersion;
			}
			catch(Exception ex)
			{
				Log.Error(ex.Message, ex);
			}
		}

		public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
		{
			// The result only reports HasChanges; prjDbChanges keeps its incoming value because it
			// is ORed with a local false.
			bool result = HasChanges();

			bool prSettingsDbSettingsChanged = false;
			prjDbChanges = prjDbChanges || prSettingsDbSettingsChanged;

			return result;
		}
		public bool Compare(PLSettings second)
		{
			// Make sure we have two objects to compare
			if(second == null) return false;
			// Check all that matters
			if(LinkUpdate != second.LinkUpdate || DrawingPropertiesUpdate != second.DrawingPropertiesUpdate || SqlScripting != second.SqlScripting)
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// Hides object.Equals(object, object) and is what == and != call: two nulls are equal, one
		/// null is unequal, otherwise both arguments are cast to PLSettings and passed to Compare.
		/// </summary>
		public static bool Equals(object first, object second)
		{
			//if we get two null objects, we'll consider them equal.
			if(first == null && second == null) return true;
			//if only one is null, we'll consider them un-equal.
			if(first == null) return false;
			if(second == null) return false;

			return ((PLSettings)first).Compare((PLSettings)second);
		}
		public override bool Equals(object second)
		{
			if(second == null) return false;
			if(second is not PLSettings settings) return false;

			return Compare(settings);
		}
		public static bool operator ==(PLSettings first, PLSettings second)
		{
			return Equals(first, second);
		}
		public static bool operator !=(PLSettings first, PLSettings second)
		{
			return !Equals(first, second);
		}
		public override int GetHashCode()
		{
			// Because ?? binds looser than ^, a null part turns that whole step into 0: with
			// LinkUpdate null, 21 ^ null is null, so the start value becomes 0 instead of 21.
			int result = 7 * 3 ^ LinkUpdate?.GetHashCode() ?? 0;

			result = result * 3 ^ DrawingPropertiesUpdate?.GetHashCode() ?? 0;
			result = result * 3 ^ SqlScripting?.GetHashCode() ?? 0;

			return result;
		}
		/// <summary>Load from file and set singleton.</summary> 
		public PLSettings Load()
		{
			PLSettings result = null;
			// The local name hides the FileName property. When the file is missing, a default
			// object is pointed at that path and saved, so a later call reads it; only the
			// existing-file branch goes through FromXmlFile, which also sets the singleton.
			string FileName = CalcFileName;
			if(File.Exists(FileName))
			{
				result = FromXmlFile(FileName);
			}
			else
			{
				result = new () { FileName = FileName };
				result.Save();
			}
			return result;
		}

		// Load from local file;
		public static PLSettings FromXmlFile(string fileName)
		{
			PLSettings result = null;
			int fileVersion = _settingsVersion;
			if(File.Exists(fileName))
			{
				fileVersion = GetVersion(fileName, _settingsVersion, 1);
			}

			bool saveToFile = false;

			// A version 1 file is backed up, converted through PLSettingsV1 and marked to be
			// written back in the current layout.
			if (fileVersion == 1)
			{
				CreateBakFile(fileName, fileVersion);
				result = new (PLSettingsV1.FromXmlFile(fileName));
				saveToFile = true;
			}
			else
			{
				result = FromXmlFile<PLSettings>(fileName);
			}

			// Set RefToRawSettings for all loaded items
			result.LinkUpdate.PLSettings = result;
			result.DrawingPropertiesUpdate.PLSettings = result;
			result.SqlScripting.PLSettings = result;

			// Whatever path was read, the loaded object is bound to the standard settings path, so
			// a later save writes there.
			result.FileName = fileName = CalcFileName;

			if(saveToFile) // save it to file
			{
				result.Save();
			}

			result.MakeSaveCopy();

			_instance = result;
			return result;
		}
		/// <summary>Save to file</summary>
		public void Save(bool forceSave = false)
		{
			if(!string.IsNullOrEmpty(CalcFileName))
			{
				ToXmlFileInternal(CalcFileName, false, forceSave);
			}
		}
		public void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false)
		{
			// The version is stamped before the comparison, so every write records the current
			// version. A failed write is logged and rethrown with the snapshot unchanged; a call
			// that does not throw also saves the shared PlantToolsSettings, even when nothing was
			// written here.
			SettingsVersion = _settingsVersion;

			// Do not save if there is no change
			if(forceSave || this != _saveCopy)
			{

				try
				{
					ToXmlFileInternal(this, fileName, setAccessToAll);

					MakeSaveCopy(); // for all IPlantTools objects we need to make a save copy with latest changes == saved values
				}
				catch(Exception ex)
				{
					Log.Error("[Save] - ex", ex);
					throw;
				}
			}
			SettingsManager.Instance.PlantToolsSettings.Save();
		}


		#endregion Functions Save-Load
		#endregion User/Application Settings
		#region Locking
		private LockUtilities _lockUtilities;
		[XmlIgnore]
		public LockUtilities LockUtilities
		{
			get
			{
				if(_lockUtilities == null)
				{
					// Built once from SettingsId and the FileName current at first access; later
					// FileName changes do not reach it.
					_lockUtilities = new (SettingsId, FileName, false);
				}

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
		#region Constants
		public static readonly int _settingsVersion = 2;
		public static readonly Guid SettingsId = new ("40846a22-34b8-4b55-b296-513b8ab92693");
		#endregion

		private static string AppDataPath
		{
			get
			{
				string sAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				sAppDataPath = Path.Combine(sAppDataPath, "FenroNor", "PlantTools", "PlantLink");

				return sAppDataPath;
			}
		}
	}
}
