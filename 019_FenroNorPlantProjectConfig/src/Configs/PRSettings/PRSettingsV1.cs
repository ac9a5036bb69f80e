/*
 * Holds the PlantReporter settings, covering the report designer, the report, ODS and group file
 * locations, the AutoCAD version, revision settings and two status colors, and loads them from an
 * XML file under the common application data folder. A process-wide object is kept in Instance and
 * replaced by each FromXmlFile call. Change tracking uses a snapshot: FromXmlFile calls
 * MakeSaveCopy, which stores a Clone in SaveCopy, and HasChanges compares the live object with it
 * through the overloaded != operator, the static Equals and Compare. AssignFrom, Compare and
 * GetHashCode each list the settings explicitly, so a new property must be added to each of them.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using FenroNor.PlantToolsCommon;

using log4net;

using FenroNor.PlantToolLogger;

using Autodesk.ProcessPower.ProjectManager;

using FenroNor.PlantProjectConfig.Configs.PRSettings.Enums;
using System.Collections.Generic;
using FenroNor.PlantProjectConfig.Configs.RevisionSettings;
using System.Drawing;

namespace FenroNor.PlantProjectConfig.Configs.PRSettings
{
	/// <summary>
	/// Root Class for Plant Tools Settings
	/// </summary>
	[XmlRoot("Settings")]
	public class PRSettingsV1 :BaseSettings
	{
		/// <summary>
		/// _settingsVersion is stamped onto every object filled by AssignFrom and is passed as the
		/// expected version when FromXmlFile reads the file's version.
		/// </summary>
		public static readonly Guid SettingsId = new Guid(@"7be05bed-2e4d-499f-890b-491c13b9e9bf");
		public static readonly int _settingsVersion = 1;

		/// <summary>
		/// Relative path ACPlantTools, PlantReporter, ReportFiles joined with the platform's
		/// directory separator, used as the default project-relative report folder.
		/// </summary>
		internal static string DefaultReportFilesDirectoryName = Path.Combine("ACPlantTools", "PlantReporter", "ReportFiles");

		const string SetupFileName = "PlantReporter.xml";

		private PRSettingsV1 _saveCopy = null;
		/// <summary>
		/// Backing field for the lazily created Instance; FromXmlFile overwrites it with each
		/// object it loads.
		/// </summary>
		private static PRSettingsV1 _instance = null;

		ReportDesigner _reportDesigner;
		ReportDesignerTabs _mainFormInitialTab;
		bool _checkPDMDataCache = true;
		LocationType _repFilesLocationType;
		string _repFilesProjectRelativePath = DefaultReportFilesDirectoryName;
		string _repFilesCustomPath = string.Empty;
        AutoCADVersion _autoCADVersion = AutoCADVersion.AC2027;

        LocationType _odsReportFilesLocationType;
		string _odsReportFilesCustomPath = string.Empty;

		LocationType _groupFilesLocationType;
		string _groupFilesCustomPath = string.Empty;

        RevisionsSettingsV1 _revisionsSettings = new RevisionsSettingsV1();

        /// <summary>
        /// Colors are stored as ARGB integers from Color.ToArgb, so they serialize as plain
        /// numbers; Color.FromArgb turns them back into colors.
        /// </summary>
        int _status005Color = Color.Green.ToArgb();
        int _status006Color = Color.Blue.ToArgb();

        /// <summary>
        /// Plant Tools log Object
        /// </summary>
        private static ILog Log => LogHelper.Log();

        private static string AppDataPath
        {
            get
            {
                // Resolves to the machine-wide CommonApplicationData folder plus FenroNor,
                // PlantTools and PlantReporter; the settings file and the general report files
                // live below it.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                           "FenroNor", "PlantTools", "PlantReporter");
            }
        }
		public static string ReportFilesGeneralPath
		{
			get
			{
				return Path.Combine(AppDataPath, "ReportFiles");
			}
		}

		/// <summary>
		/// Full path of the settings file, the PlantReporter folder under common application data
		/// plus PlantReporter.xml; Load and FromXmlFile both use it.
		/// </summary>
		public static string CalcFileName => Path.Combine(AppDataPath, SetupFileName);

		/// <summary>
		/// Singelton
		/// </summary>
		public static PRSettingsV1 Instance
		{
			// Creates a default object on first access without reading any file; the internal
			// setter and FromXmlFile can replace it later.
			get
			{
				if (_instance == null)
				{
                    _instance = new PRSettingsV1();
				}
				return _instance;
			}
			internal set
			{
				_instance = value;
			}
		}

		[XmlElement(ElementName = "SkinName")]
		public string SkinName { get; set; }

		[XmlElement(ElementName = "ReportDesigner")]
		public ReportDesigner ReportDesigner
		{
			get { return _reportDesigner; }
			set { _reportDesigner = value; }
		}
		[XmlElement(ElementName = "CheckPDMDataCache")]
		public bool CheckPDMDataCache
		{
			get { return _checkPDMDataCache; }
			set { _checkPDMDataCache = value; }
		}
		[XmlElement(ElementName = "MainFormInitialTab")]
		public ReportDesignerTabs MainFormInitialTab
		{
			get { return _mainFormInitialTab; }
			set { _mainFormInitialTab = value; }
		}

		[XmlElement(ElementName = "ReportFilesLocationType")]
		public LocationType ReportFilesLocationType
		{
			get
			{
				return _repFilesLocationType;
			}
			set
			{
				if (_repFilesLocationType != value)
				{
					_repFilesLocationType = value;
				}
			}
		}

		[XmlElement(ElementName = "ReportFilesProjectRelativePath")]
		public string ReportFilesProjectRelativePath
		{
			get
			{
				return _repFilesProjectRelativePath;
			}
			set
			{
				if (value != _repFilesProjectRelativePath)
				{
					_repFilesProjectRelativePath = value;
				}
			}
		}
		[XmlElement(ElementName = "ReportFilesCustomPath")]
		public string ReportFilesCustomPath
		{
			get
			{
				return _repFilesCustomPath;
			}
			set
			{
				if (value != _repFilesCustomPath)
				{
					_repFilesCustomPath = value;
				}
			}
		}

		[XmlElement(ElementName = "AutoCADVersion")]
		public AutoCADVersion AutoCADVersion
		{
			get
			{
				return _autoCADVersion;
			}
			set
			{
				if (value != _autoCADVersion)
				{
					_autoCADVersion = value;
				}
			}
		}

		[XmlIgnore]
		public bool IsBim360Possible
		{
			get
			{
				// Compares the enum's underlying values, so the result depends on later AutoCAD
				// versions having larger values in AutoCADVersion.
				return AutoCADVersion >= AutoCADVersion.AC2026;
			}
		}

		[XmlElement(ElementName = "OdsReportFilesLocationType")]
		public LocationType OdsReportFilesLocationType
		{
			get
			{
				return _odsReportFilesLocationType;
			}
			set
			{
				if (_odsReportFilesLocationType != value)
				{
					_odsReportFilesLocationType = value;
				}
			}
		}
		[XmlElement(ElementName = "OdsReportFilesCustomPath")]
		public string OdsReportFilesCustomPath
		{
			get
			{
				return _odsReportFilesCustomPath;
			}
			set
			{
				if (value != _odsReportFilesCustomPath)
				{
					_odsReportFilesCustomPath = value;
				}
			}
		}

		[XmlElement(ElementName = "GroupFilesLocationType")]
		public LocationType GroupFilesLocationType
		{
			get
			{
				return _groupFilesLocationType;
			}
			set
			{
				if (_groupFilesLocationType != value)
				{
					_groupFilesLocationType = value;
				}
			}
		}
		[XmlElement(ElementName = "GroupFilesCustomPath")]
		public string GroupFilesCustomPath
		{
			get
			{
				return _groupFilesCustomPath;
			}
			set
			{
				if (value != _groupFilesCustomPath)
				{
					_groupFilesCustomPath = value;
				}
			}
		}
		[XmlElement(ElementName = "Revisions")]
		public RevisionsSettingsV1 RevisionSettings
		{
			get { return _revisionsSettings; }
			set { _revisionsSettings = value; }
		}

		/// <summary>
		/// The XML element names GNPOColor and NGNPOColor differ from the property names; renaming
		/// them would stop existing files from filling these properties.
		/// </summary>
		[XmlElement(ElementName = "GNPOColor")]
		public int Status005Color
		{
			get { return _status005Color; }
			set { _status005Color = value; }
		}
		[XmlElement(ElementName = "NGNPOColor")]
		public int Status006Color
		{
			get { return _status006Color; }
			set { _status006Color = value; }
		}


        /// <summary>
        /// IsLoading is set on the object whose FromXmlFile runs, not on the object it returns;
        /// IsCloning is set on both source and target during AssignFrom.
        /// </summary>
        [XmlIgnore]
        public bool IsLoading { get; set; } = false;

        [XmlIgnore]
        public bool IsCloning { get; set; } = false;

        [XmlIgnore]
        public bool IsLoadingOrCloning
        {
            get
            {
                return IsLoading || IsCloning;
            }
        }

        [XmlIgnore]
		public PRSettingsV1 SaveCopy { get => _saveCopy; set => _saveCopy = value; }

		/// <summary>
		/// With SaveCopy null the != operator returns true, so an object that never had
		/// MakeSaveCopy called always reports changes.
		/// </summary>
		public bool HasChanges()
		{
			bool retVal;
			retVal = this != SaveCopy;

			if (!retVal)
				return AreTablesMissing();

			return retVal;
		}

		public bool AreTablesMissing()
		{
			bool retVal = false;

			return retVal;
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

			bool retVal = true;

			return retVal;
		}




		/// <summary>
		/// makeSaveCopy is forwarded to the Clone calls for ConnectionSettings and
		/// RevisionSettings.
		/// </summary>
		public PRSettingsV1 Clone(bool makeSaveCopy = false)
		{
			var retVal = new PRSettingsV1();
			retVal.AssignFrom(this, makeSaveCopy);
			return retVal;
		}

		public void AssignFrom(PRSettingsV1 src, bool makeSaveCopy = false)
		{
			// Marks both objects as cloning for the copy; the finally block clears both flags even
			// when a property read throws.
			src.IsCloning = IsCloning = true;
			try
			{

				//General
				AutomaticUpdateCheck = src.AutomaticUpdateCheck;
				// A null ConnectionSettings or RevisionSettings in the source stays null in the
				// target through the null-conditional call.
				ConnectionSettings = src.ConnectionSettings?.Clone(makeSaveCopy);

                // universal settings
                SkinName = src.SkinName.StringCopy();

				ReportDesigner = src.ReportDesigner;
				CheckPDMDataCache = src.CheckPDMDataCache;
				MainFormInitialTab = src.MainFormInitialTab;

                ReportFilesLocationType = src.ReportFilesLocationType;
				ReportFilesProjectRelativePath = src.ReportFilesProjectRelativePath.StringCopy();
				ReportFilesCustomPath = src.ReportFilesCustomPath.StringCopy();
                AutoCADVersion = src.AutoCADVersion;

                OdsReportFilesLocationType = src.OdsReportFilesLocationType;
                OdsReportFilesCustomPath = src.OdsReportFilesCustomPath.StringCopy();

				GroupFilesLocationType = src.GroupFilesLocationType;
				GroupFilesCustomPath = src.GroupFilesCustomPath.StringCopy();

				RevisionSettings = src.RevisionSettings?.Clone(makeSaveCopy);

				Status005Color = src.Status005Color;
				Status006Color = src.Status006Color;


                FileName = src.FileName.StringCopy();
				// The target is always stamped with version 1, whatever SettingsVersion the source
				// held.
				SettingsVersion = _settingsVersion;
			}
			catch (System.Exception ex)
			{
				// The exception is logged and swallowed, so the target keeps whatever was assigned
				// before the failing line.
				Log!.Error(ex.Message, ex);
			}
			finally
			{
				src.IsCloning = IsCloning = false;
			}
		}


		public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
		{
			bool retVal = HasChanges();

			bool lPrjDbChanges = false;

			prjDbChanges |= lPrjDbChanges;

			return retVal;
		}

		/// <summary>
		/// Compares each serialized setting; nested ConnectionSettings and RevisionSettings go
		/// through the != operators of their own types, and FileName is not compared.
		/// </summary>
		public bool Compare(PRSettingsV1 second)
		{
			if (second is null)
			{
				return false;
			}

			if (AutomaticUpdateCheck != second.AutomaticUpdateCheck
				|| ConnectionSettings != second.ConnectionSettings
				// universal settings
				|| SkinName != second.SkinName
				)
			{
				return false;
			}

			if ( SkinName != second.SkinName
				|| ReportDesigner != second.ReportDesigner
				|| CheckPDMDataCache != second.CheckPDMDataCache
				|| MainFormInitialTab != second.MainFormInitialTab
				)
			{
				return false;
			}

			if (ReportFilesLocationType != second.ReportFilesLocationType
				|| ReportFilesProjectRelativePath != second.ReportFilesProjectRelativePath
				|| ReportFilesCustomPath != second.ReportFilesCustomPath
                || AutoCADVersion != second.AutoCADVersion)
			{
				return false;
			}

			if (OdsReportFilesLocationType != second.OdsReportFilesLocationType
				|| OdsReportFilesCustomPath != second.OdsReportFilesCustomPath
				)
			{
				return false;
			}

			if (GroupFilesLocationType != second.GroupFilesLocationType
				|| GroupFilesCustomPath != second.GroupFilesCustomPath
				)
			{
				return false;
			}


			if (RevisionSettings != second.RevisionSettings
				)
			{
				return false;
			}


			if (Status005Color != second.Status005Color
				|| Status006Color != second.Status006Color
				)
			{
				return false;
			}


			return true;
		}





		/// <summary>
		/// Hides object.Equals(object, object): two nulls are equal and one null is not; two
		/// non-null arguments are cast to PRSettingsV1, so another type throws
		/// InvalidCastException.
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

			return ((PRSettingsV1)first).Compare((PRSettingsV1)second);
		}
		public override bool Equals(object second)
		{

			if (second == null)
			{
				return false;
			}

			var tmp = second as PRSettingsV1;
			if (tmp is null)
			{
				return false;
			}

			return Compare(tmp);
		}


		/// <summary>
		/// Value comparison rather than reference comparison: both operators go through the static
		/// Equals, so two nulls are equal.
		/// </summary>
		public static bool operator ==(PRSettingsV1 first, PRSettingsV1 second)
		{
			return Equals(first, second);
		}
		public static bool operator !=(PRSettingsV1 first, PRSettingsV1 second)
		{
			return !Equals(first, second);
		}

		/// <summary>
		/// Folds in the settings Compare checks, multiplying by 3 before each XOR; the two status
		/// colors are XORed in as their raw ARGB integers.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int retVal = 7;
				retVal *= 3;
				retVal ^= AutomaticUpdateCheck.GetHashCode();

				retVal *= 3;
				retVal = (retVal ^ ConnectionSettings?.GetHashCode()) ?? 0;

				retVal *= 3;
				retVal = (retVal ^ SkinName?.GetHashCode()) ?? 0;

				retVal *= 3;
				retVal ^= ReportDesigner.GetHashCode();

				retVal *= 3;
				retVal ^= CheckPDMDataCache.GetHashCode();

				retVal *= 3;
				retVal ^= MainFormInitialTab.GetHashCode();

				retVal *= 3;
				retVal ^= ReportFilesLocationType.GetHashCode();

				retVal *= 3;
				retVal = (retVal ^ ReportFilesProjectRelativePath?.GetHashCode()) ?? 0;

				retVal *= 3;
				retVal = (retVal ^ ReportFilesCustomPath?.GetHashCode()) ?? 0;

				retVal *= 3;
                retVal ^= AutoCADVersion.GetHashCode();

                retVal *= 3;
				retVal ^= OdsReportFilesLocationType.GetHashCode();

				retVal *= 3;
				retVal = (retVal ^ OdsReportFilesCustomPath?.GetHashCode()) ?? 0;

				retVal *= 3;
				retVal ^= GroupFilesLocationType.GetHashCode();

				retVal *= 3;
				retVal = (retVal ^ GroupFilesCustomPath?.GetHashCode()) ?? 0;

				retVal *= 3;
				retVal = (retVal ^ RevisionSettings?.GetHashCode()) ?? 0;

				retVal *= 3;
				retVal ^= Status005Color;

				retVal *= 3;
				retVal ^= Status006Color;



				return retVal;
			}
		}

		/// <summary>
		/// Reads the settings file when it exists; otherwise returns a default object whose
		/// FileName points at the expected path, which neither replaces Instance nor gets a
		/// SaveCopy.
		/// </summary>
		public PRSettingsV1 Load()
		{
			PRSettingsV1 retVal = null;

			var fn = CalcFileName;
			if (File.Exists(fn))
			{
				retVal = FromXmlFile(fn);
			}
			else
			{
				retVal = new PRSettingsV1();
				retVal.FileName = fn;
			}

			return retVal;
		}
		public PRSettingsV1 FromXmlFile(String fileName)
		{
			int version = _settingsVersion;
			PRSettingsV1 retVal = null;
			IsLoading = true;

			try
			{
				if (File.Exists(fileName))
				{
					version = BaseSettingsRaw.GetVersion(fileName, _settingsVersion, 1, false);
				}

				// Deserialization errors propagate to the caller, and the finally block still
				// clears IsLoading.
				retVal = BaseSettingsRaw.FromXmlFile<PRSettingsV1>(fileName);
				// FileName is reset to CalcFileName regardless of the fileName argument, so the
				// returned object always reports the standard path.
				retVal.FileName = fileName = CalcFileName; // to ensure that a renamed file can be loaded

				// The snapshot is taken right after loading, so HasChanges compares against the
				// values just read from the file.
				retVal.MakeSaveCopy();
				// Replaces the singleton, so Instance afterwards returns this loaded object.
				_instance = retVal;
				return retVal;
			}
			finally
			{
				IsLoading = false;
			}
		}
    }
}
