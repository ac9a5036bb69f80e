/*
 * Holds the plant reporter settings as an XML-serialized tree of four child sections plus one
 * flag, with a lazily created shared instance. Loading reads the file's version and handles it by
 * number. Version 1 files are backed up and converted through the legacy reader, lower later
 * versions are backed up and then deserialized directly, and the result becomes the shared
 * instance. A snapshot taken after loading and after each write backs change detection, using
 * overloaded equality that compares section by section. The IsLoading and IsCloning flags stop the
 * sections' change notifications from raising this class's events while data is being filled in.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.BaseData;
using FenroNor.PlantProjectConfig.Configs.PRSettings.BaseData;
using FenroNor.PlantProjectConfig.Configs.RevisionSettings;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.XtraEditors;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using static System.Net.Mime.MediaTypeNames;

namespace FenroNor.PlantProjectConfig.Configs.PRSettings
{
	[XmlRoot("Settings")]
	public class PRSettings : BaseSettingsRaw
	{
		/// <summary>
		/// Stamped into every save; files with a lower number are backed up before reading, and
		/// version 1 is converted through PRSettingsV1.
		/// </summary>
		public static readonly int _settingsVersion = 3;
		private const string SetupFileName = "PlantReporter.xml";
		/// <summary>
		/// Snapshot refreshed by MakeSaveCopy; HasChanges and ToXmlFileInternal compare the live
		/// object against it with the overloaded !=.
		/// </summary>
		private PRSettings _saveCopy;

		private static PRSettings _instance;
		private LockUtilities _lockUtilities;
		/// <summary>
		/// Fixed key passed to LockUtilities so that locks on this settings file are identified by
		/// it.
		/// </summary>
		public static readonly Guid SettingsId = new Guid("531a1805-dd8c-4da7-9993-7ba1836fac9d");
		private static ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

		public event EventHandler ReportFilesLocationTypeChangedEv;

		public event EventHandler ReportFilesCustomPathChangedEv;

		public event EventHandler ReportFilesProjectPathChangedEv;

		public event EventHandler AutoCADVersionChanged;

		/// <summary>
		/// Built under the machine-wide common application data folder, so all users of the machine
		/// share one settings file.
		/// </summary>
		private static string AppDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "PlantReporter");
		public static string ReportFilesGeneralPath => Path.Combine(AppDataPath, "ReportFiles");

		/// <summary>
		/// Each section receives this instance as its owner, which lets it reach
		/// RaiseSettingsChanged.
		/// </summary>
		public PRSettings()
		{
			GeneralSettings = new PRSettingsGeneral(this);
			PlantDataSettings = new PRSettingsPlantData(this);
			RevisionSettings = new RevisionsSettings(this);
			ColorSettings = new SettingsColors(this);
			SettingsVersion = _settingsVersion;
		}

		/// <summary>
		/// this() first builds default sections, which AssignFrom then replaces with the converted
		/// legacy values.
		/// </summary>
		public PRSettings(PRSettingsV1 src) : this()
		{
			AssignFrom(src);
		}
		public static string CalcFileName => Path.Combine(AppDataPath, SetupFileName);

		/// <summary>
		/// Creates a default, unloaded instance on first access; FromXmlFile later replaces it with
		/// the loaded one.
		/// </summary>
		public static PRSettings Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PRSettings();
				}

				return _instance;
			}
			internal set => _instance = value;
		}

		[XmlElement(ElementName = "CLIFileWatcher")]
		public bool CLIFileWatcher { get; set; }

		[XmlElement(ElementName = "General")]
		public PRSettingsGeneral GeneralSettings { get; set; }

		[XmlElement(ElementName = "PlantData")]
		public PRSettingsPlantData PlantDataSettings { get; set; }

		[XmlElement(ElementName = "Revisions")]
		public RevisionsSettings RevisionSettings { get; set; }

		[XmlElement(ElementName = "Colors")]
		public SettingsColors ColorSettings { get; set; }

		[XmlIgnore]
		public bool IsLoading { get; set; }

		[XmlIgnore]
		public bool IsCloning { get; set; }

		/// <summary>
		/// Checked by RaiseSettingsChanged so that assignments made while deserializing or copying
		/// fire no events.
		/// </summary>
		[XmlIgnore]
		public bool IsLoadingOrCloning
		{
			get
			{
				return IsLoading || IsCloning;
			}
		}

		[XmlIgnore]
		public PRSettings SaveCopy { get => _saveCopy; set => _saveCopy = value; }



		/// <summary>
		/// Example: before any snapshot exists, SaveCopy is null, and the static Equals returns
		/// false for a non-null and a null argument, so != yields true and this reports changes.
		/// </summary>
		public bool HasChanges()
		{
			var ret = this != SaveCopy;
			if (!ret)
			{
				ret = AreTablesMissing();
			}
			return ret;
		}

		public bool AreTablesMissing()
		{
			var ret = false;

			return ret;
		}

		public bool HasErrors()
		{
			var ret = false;

			return ret;
		}		

		/// <summary>
		/// Passing true hands makeSaveCopy down to each section's Clone.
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
		/// Each section in the new object is the result of that section's own Clone, not the
		/// source's section object.
		/// </summary>
		public PRSettings Clone(bool makeSaveCopy = false)
		{
			var ret = new PRSettings();
			ret.AssignFrom(this, makeSaveCopy);
			return ret;
		}

		public void AssignFrom(PRSettings src, bool makeSaveCopy = false)
		{
			// Both objects are flagged so that neither raises events while sections are swapped;
			// finally clears both flags even when a step throws.
			src.IsCloning = IsCloning = true;

			try
			{
				CLIFileWatcher = src.CLIFileWatcher;
				// A null section in the source stays null here because of ?.
				GeneralSettings = src.GeneralSettings?.Clone(makeSaveCopy);
				PlantDataSettings = src.PlantDataSettings?.Clone(makeSaveCopy);
				RevisionSettings = src.RevisionSettings?.Clone(makeSaveCopy);
				ColorSettings = src.ColorSettings?.Clone(makeSaveCopy);

				FileName = src.FileName.StringCopy();
				SettingsVersion = _settingsVersion;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
			}
			finally
			{
				src.IsCloning = IsCloning = false;
			}
		}

		public void AssignFrom(PRSettingsV1 src, bool makeSaveCopy = false)
		{
			src.IsCloning = IsCloning = true;

			try
			{
				// Legacy values seed the shared plant tools settings only when those have not been
				// loaded yet, so loaded values take precedence.
				if (!SettingsManager.Instance.PlantToolsSettings.IsLoaded)
				{
					SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck = src.AutomaticUpdateCheck;
					SettingsManager.Instance.PlantToolsSettings.ConnectionSettings = src.ConnectionSettings?.Clone(makeSaveCopy);
				}


				// The skin changes only when the legacy file names one that differs from the
				// preferred skin; an empty SkinName leaves the skin as it is.
				if (!string.IsNullOrEmpty(src.SkinName))
				{
					if (string.IsNullOrEmpty(AllModuleSettings.PreferredSkinStyle) || !src.SkinName.Equals(AllModuleSettings.PreferredSkinStyle))
					{
						AllModuleSettings.PreferredSkinStyle = src.SkinName;
						PlantToolSkins.SetSkinStyle(src.SkinName, true);
					}
				}

				// The legacy file's flat fields are split across freshly built sections, each
				// owned by this instance.
				GeneralSettings = new PRSettingsGeneral(this);
				GeneralSettings.ReportDesigner = src.ReportDesigner;
				GeneralSettings.CheckPDMDataCache = src.CheckPDMDataCache;

				PlantDataSettings = new PRSettingsPlantData(this);
				PlantDataSettings.ReportFilesLocationType = src.ReportFilesLocationType;
				PlantDataSettings.ReportFilesProjectRelativePath = src.ReportFilesProjectRelativePath.StringCopy();
				PlantDataSettings.ReportFilesCustomPath = src.ReportFilesCustomPath.StringCopy();
				PlantDataSettings.AutoCADVersion = src.AutoCADVersion;


				RevisionSettings = new RevisionsSettings(src.RevisionSettings);
				ColorSettings = new SettingsColors(this);
				ColorSettings.Status005Color = src.Status005Color;
				ColorSettings.Status006Color = src.Status006Color;

				// Converted settings point at the standard path, not at the legacy file's
				// location.
				FileName = CalcFileName.StringCopy();
				SettingsVersion = _settingsVersion;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
			}
			finally
			{
				src.IsCloning = IsCloning = false;
			}
		}

		/// <summary>
		/// The return value is whether unsaved changes exist, judged against the snapshot.
		/// </summary>
		public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
		{
			var change = HasChanges();
			var dbChange = false;
			prjDbChanges = prjDbChanges || dbChange;
			return change;
		}



		/// <summary>
		/// Each section is compared through its own type's != operator; a null argument counts as
		/// different.
		/// </summary>
		public bool Compare(PRSettings second)
		{
			if (second is null)
				return false;

			if (this.CLIFileWatcher != second.CLIFileWatcher)
				return false;
			if (this.GeneralSettings != second.GeneralSettings ||
				this.PlantDataSettings != second.PlantDataSettings ||
				this.RevisionSettings != second.RevisionSettings ||
				this.ColorSettings != second.ColorSettings)
				return false;

			return true;
		}

		/// <summary>
		/// Backs == and !=: two nulls are equal and exactly one null is unequal; otherwise the
		/// comparison goes to Compare.
		/// </summary>
		public static bool Equals(object first, object second)
		{
			if (first is null && second is null)
				return true;
			if (first is null)
				return false;
			if (second is null)
				return false;

			return ((PRSettings)first).Compare((PRSettings)second);
		}
		public override bool Equals(object second)
		{
			if (second is null)
				return false;

			PRSettings second_typed = second as PRSettings;
			return second_typed is not null && Compare(second_typed);
		}

		public static bool operator ==(PRSettings first, PRSettings second)
		{
			return Equals(first, second);
		}

		public static bool operator !=(PRSettings first, PRSettings second)
		{
			return !Equals(first, second);
		}

		/// <summary>
		/// Mixes the same members that Compare checks, starting at 7 and multiplying by 3 before
		/// each XOR; unchecked lets overflow wrap.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int hash = 7;
				hash = (hash * 3 ^ this.GeneralSettings?.GetHashCode()) ?? 0;
				hash = (hash * 3 ^ this.PlantDataSettings?.GetHashCode()) ?? 0;
				hash = (hash * 3 ^ this.RevisionSettings?.GetHashCode()) ?? 0;
				hash = (hash * 3 ^ this.ColorSettings?.GetHashCode()) ?? 0;
				hash = hash * 3 ^ this.CLIFileWatcher.GetHashCode();

				return hash;
			}
		}

		/// <summary>
		/// A null or blank path falls back to CalcFileName. When the file is missing, a default
		/// instance is created and written at once; its null snapshot makes != true, so Save(false)
		/// does write it.
		/// </summary>
		public PRSettings Load(string setupFilePath = null)
		{
			PRSettings ret = null;
			if (string.IsNullOrWhiteSpace(setupFilePath))
				setupFilePath = CalcFileName;
			if (File.Exists(setupFilePath))
				ret = FromXmlFile(setupFilePath);
			else
			{
				ret = new PRSettings() { FileName = setupFilePath };
				ret.Save(false);
			}
			return ret;
		}

		public PRSettings FromXmlFile(string fileName)
		{
			PRSettings ret = null;
			IsLoading = true;
			try
			{
				// A missing file keeps the current version, so it takes the direct deserialization
				// path.
				var version = _settingsVersion;
				if (File.Exists(fileName))
				{
					version = GetVersion(fileName, _settingsVersion, 1, false);
				}

				var versionChanged = false;
				// versionChanged makes the converted result save immediately, so the file is
				// rewritten in the current format.
				if (version == 1)
				{
					CreateBakFile(fileName, version);
					ret = new PRSettings(PRSettingsV1.Instance.FromXmlFile(fileName));
					versionChanged = true;

				}
				else
				{
					// Example: a version 2 file is backed up first, while a version 3 file is read
					// with no backup.
					if (version < _settingsVersion)
					{
						CreateBakFile(fileName, version);
					}
					ret = FromXmlFile<PRSettings>(fileName);
				}

				// ret stays flagged while each section is pointed back at ret, so the sections'
				// notifications reach the loaded instance and not the reader.
				ret.IsLoading = true;
				ret.GeneralSettings.PRSettings = ret;
				ret.PlantDataSettings.PRSettings = ret;
				ret.ColorSettings.PRSettings = ret;
				ret.RevisionSettings.PRSettings = ret;

				// Later saves always target the standard path, whichever file was read.
				ret.FileName = fileName = CalcFileName;
				if (versionChanged)
					ret.Save(false);
				// Taken after the optional save, so a freshly loaded file counts as unchanged.
				ret.MakeSaveCopy();

				// The shared Instance becomes the loaded object; the object that called
				// FromXmlFile is not the result.
				_instance = ret;
				ret.IsLoading = false;

				return ret;
			}
			finally
			{
				// Resets the reader's flag even on failure; ret's flag is cleared only on the
				// success path.
				IsLoading = false;
			}
		}

		public void Save(bool forceSave = false)
		{
			var targetFileName = string.IsNullOrEmpty(FileName) ? CalcFileName : FileName;
			if (!string.IsNullOrEmpty(targetFileName))
			{
				ToXmlFileInternal(targetFileName, false, forceSave);
			}
		}

		public void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false)
		{
			// Stamps the current version on both this class's property and the base class's.
			SettingsVersion = base.SettingsVersion = _settingsVersion;
			// Writes only when forced or when different from the snapshot; the refreshed snapshot
			// makes an immediate second save skip the write. Write errors are logged and rethrown.
			if (forceSave || this != _saveCopy)
			{
				try
				{
					base.ToXmlFileInternal(this, fileName, setAccessToAll);
					MakeSaveCopy();
				}
				catch (Exception ex)
				{
					Log.Error("[Save] - ex", ex);
					throw;
				}
			}
			// The plant tools settings are saved whether or not this file was written.
			SettingsManager.Instance.PlantToolsSettings.Save();
		}

		#region Lock

		[XmlIgnore]
		public LockUtilities LockUtilities
		{
			get
			{
				// Created on first use with FileName as it is at that moment; later changes to
				// FileName don't reach it.
				if (_lockUtilities == null)
					_lockUtilities = new LockUtilities(SettingsId, this.FileName, false);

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
		/// Does nothing during loading or cloning, and change types without a matching event fall
		/// to default.
		/// </summary>
		internal void RaiseSettingsChanged(SettingsChangeType changeType)
		{
			if (IsLoadingOrCloning)
				return;

			switch (changeType)
			{
				
				case SettingsChangeType.PlantReportFilesLocationTypeChanged:
					ReportFilesLocationTypeChangedEv?.Invoke(this, EventArgs.Empty);
					break;
				case SettingsChangeType.PlantReportFilesProjectPathChanged:
					ReportFilesProjectPathChangedEv?.Invoke(this, EventArgs.Empty);
					break;
				case SettingsChangeType.PlantReportFilesCustomPathChanged:
					ReportFilesCustomPathChangedEv?.Invoke(this, EventArgs.Empty);
					break;
				case SettingsChangeType.AutoCADVersionChanged:
					AutoCADVersionChanged?.Invoke(this, EventArgs.Empty);
					break;
				default:
					break;
			}
		}
	}
}
