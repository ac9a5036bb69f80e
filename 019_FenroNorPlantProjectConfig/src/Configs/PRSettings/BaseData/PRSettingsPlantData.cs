/*
 * Keeps the plant data part of the report settings: the AutoCAD version and where report files are
 * stored, as a location type, a project-relative path and a custom path. An instance belongs to a
 * PRSettings or a PRSharedSettings, set by its constructor. Its setters raise change notifications
 * on one of those owners, only when the value really changes. ShouldSerialize methods trim the XML
 * output, and a snapshot from MakeSaveCopy plus the Compare-based operators supports change
 * detection.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.PLSettings.BaseData;
using FenroNor.PlantProjectConfig.Configs.PRSettings.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PRSettings.BaseData
{
	[XmlRoot("PlantData")]
	public class PRSettingsPlantData
	{
		#region Construction, Initialization, Destruction
		public PRSettingsPlantData()
		{

		}
		public PRSettingsPlantData(PRSettings prSettings)
			: this()
		{
			PRSettings = prSettings;
		}
		public PRSettingsPlantData(PRSharedSettings prSharedSettings)
			: this()
		{
			PRSharedSettings = prSharedSettings;
		}
		#endregion

		private static log4net.ILog Log => LogHelper.Log();

		#region IPlantProjectControl Members
		[XmlIgnore]
		public PRSettings PRSettings { get; set; }
		[XmlIgnore]
		public PRSharedSettings PRSharedSettings { get; set; }
		#endregion

		/// <summary>
		/// This is also the value kept when the attribute is absent; the setter notifies only a
		/// PRSettings owner.
		/// </summary>
		private AutoCADVersion _autoCADVersion = AutoCADVersion.AC2027;
		[XmlAttribute(AttributeName = "autocadVersion")]
		public AutoCADVersion AutoCADVersion
		{
			get => _autoCADVersion;

			set
			{
				if(value != _autoCADVersion)
				{
					_autoCADVersion = value;

					PRSettings?.RaiseSettingsChanged(SettingsChangeType.AutoCADVersionChanged);
				}
			}
		}
		/// <summary>
		/// XmlSerializer calls this by naming convention, so the version attribute is only written
		/// for instances owned by a PRSettings.
		/// </summary>
		public bool ShouldSerializeAutoCADVersion()
		{
			return PRSettings != null;
		}

		/// <summary>
		/// Relies on the declared order of the AutoCADVersion values.
		/// </summary>
		[XmlIgnore]
		public bool IsBim360Possible => AutoCADVersion >= AutoCADVersion.AC2023;

		[XmlIgnore]
		public PRSettingsPlantData SaveCopy { get; set; }
		public bool HasChanges()
		{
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
			bool result = false;

			return result;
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
		public PRSettingsPlantData Clone(bool makeSaveCopy = false)
		{
			PRSettingsPlantData result = new ();

			result.AssignFrom(this, makeSaveCopy);

			return result;
		}
		public void AssignFrom(PRSettingsPlantData src, bool makeSaveCopy = false)
		{
			try
			{
				// Owner references are shared, not cloned, and are assigned before the values. On
				// a fresh clone, each setter that sees a non-default value therefore raises its
				// notification on the copied owner.
				PRSettings = src.PRSettings;
				PRSharedSettings = src.PRSharedSettings;

				ReportFilesLocationType = src.ReportFilesLocationType;
				ReportFilesProjectRelativePath = src.ReportFilesProjectRelativePath.StringCopy();
				ReportFilesCustomPath = src.ReportFilesCustomPath.StringCopy();

				AutoCADVersion = src.AutoCADVersion;
			}
			catch(Exception ex)
			{
				Log.Error(ex.Message, ex);
			}

		}
		public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
		{
			bool result = HasChanges();

			bool prSettingsDbSettingsChanged = false;
			prjDbChanges = prjDbChanges || prSettingsDbSettingsChanged;

			return result;
		}
		/// <summary>
		/// Strings are compared ordinally and case-sensitively, so paths differing only in case or
		/// separator style count as a change.
		/// </summary>
		public bool Compare(PRSettingsPlantData second)
		{
			// Make sure we have two objects to compare
			if(second == null) return false;
			// Check all that matters
			if(ReportFilesLocationType != second.ReportFilesLocationType || ReportFilesProjectRelativePath != second.ReportFilesProjectRelativePath 
				|| ReportFilesCustomPath != second.ReportFilesCustomPath || AutoCADVersion != second.AutoCADVersion)
			{
				return false;
			}

			return true;
		}
		public static bool Equals(object first, object second)
		{
			//if we get two null objects, we'll consider them equal.
			if(first == null && second == null) return true;
			//if only one is null, we'll consider them un-equal.
			if(first == null) return false;
			if(second == null) return false;

			return ((PRSettingsPlantData)first).Compare((PRSettingsPlantData)second);
		}
		public override bool Equals(object second)
		{
			if (second == null) return false;
			if (second is not PRSettingsPlantData dataSettings) return false;

			return Compare(dataSettings);
		}
		public static bool operator ==(PRSettingsPlantData first, PRSettingsPlantData second)
		{
			return Equals(first, second);
		}
		public static bool operator !=(PRSettingsPlantData first, PRSettingsPlantData second)
		{
			return !Equals(first, second);
		}
		public override int GetHashCode()
		{

			// Only this first step is explicitly unchecked. In each later step a null path string
			// makes the whole step 0, because ?? applies to the complete XOR.
			int result = unchecked(7 * 3 ^ ReportFilesLocationType.GetHashCode());
			result = result * 3 ^ ReportFilesProjectRelativePath?.GetHashCode() ?? 0;
			result = result * 3 ^ ReportFilesCustomPath?.GetHashCode() ?? 0;
			result = result * 3 ^ AutoCADVersion.GetHashCode();

			return result;
		}



		public static readonly int _settingsVersion = 1;
		public static readonly Guid SettingsId = new ("7d13f9bc-5156-4b5f-90e5-2eaa4ae4b7fc");
		/// <summary>
		/// Built with the platform separator when the type initializes, so on Windows it is
		/// ACPlantTools\PlantReporter\ReportFiles. It is also the path field's initial value, so an
		/// omitted element reads back as this default.
		/// </summary>
		public static string DefaultReportFilesDirectoryName = Path.Combine("ACPlantTools", "PlantReporter", "ReportFiles");
		#region PROPERTIES
		/// <summary>
		/// This setter and both path setters notify only a PRSharedSettings owner.
		/// </summary>
		private LocationType _repFilesLocationType;
		[XmlAttribute("locationType")]
		public LocationType ReportFilesLocationType
		{
			get => _repFilesLocationType;
			set
			{
				if(_repFilesLocationType != value)
				{
					_repFilesLocationType = value;
					PRSharedSettings?.RaiseSettingsChanged(SettingsChangeType.PlantReportFilesLocationTypeChanged);
				}
			}
		}

		private string _repFilesProjectRelativePath = DefaultReportFilesDirectoryName;

		[XmlElement(ElementName = "ProjectRelativePath")]
		public string ReportFilesProjectRelativePath
		{
			get => _repFilesProjectRelativePath;
			set
			{
				if(value != _repFilesProjectRelativePath)
				{
					_repFilesProjectRelativePath = value;
					PRSharedSettings?.RaiseSettingsChanged(SettingsChangeType.PlantReportFilesProjectPathChanged);
				}
			}
		}

		/// <summary>
		/// Don't serialize the default ('ACPlantTools\PlantReporter\ReportFiles').
		/// </summary>
		public bool ShouldSerializeReportFilesProjectRelativePath()
		{
			// A whitespace-only path is left out as well, so on load the field keeps its default.
			return !string.IsNullOrWhiteSpace(ReportFilesProjectRelativePath) && !DefaultReportFilesDirectoryName.Equals(ReportFilesProjectRelativePath);
		}

		/// <summary>
		/// Whether the first folder of the stored path is the 'ACPlantTools' folder.
		/// </summary>
		[XmlIgnore]
		public bool IsProjectRelativePathInsideZipRoot
		{
			get
			{
				// Example on Windows: "/ACPlantTools/Reports" becomes "\ACPlantTools\Reports",
				// then "ACPlantTools\Reports" after trimming, so the first component matches and
				// the result is true; "..\Reports" gives ".." and false. The match ignores case.
				if(string.IsNullOrWhiteSpace(ReportFilesProjectRelativePath)) return false;

				string firstComponent = ReportFilesProjectRelativePath
					.Replace('/', Path.DirectorySeparatorChar)
					.Trim(Path.DirectorySeparatorChar)
					.Split(Path.DirectorySeparatorChar)[0];

				return string.Equals(firstComponent, "ACPlantTools", StringComparison.OrdinalIgnoreCase);
			}
		}

		/// <summary>
		/// Resets the project-relative path to <see cref="DefaultReportFilesDirectoryName"/>
		/// when it does not point inside the 'ACPlantTools' folder.
		/// </summary>
		public bool NormalizeProjectRelativePath()
		{
			// Empty or whitespace paths also fail the check and are reset. A true result tells the
			// caller the value changed, and the setter raises PlantReportFilesProjectPathChanged
			// when a shared owner is set.
			if(IsProjectRelativePathInsideZipRoot) return false;

			Log.Warn($"Report-files project-relative path <{ReportFilesProjectRelativePath}> points " +
				$"outside the project's ACPlantTools folder; resetting it to <{DefaultReportFilesDirectoryName}>.");

			ReportFilesProjectRelativePath = DefaultReportFilesDirectoryName;

			return true;
		}

		/// <summary>
		/// Empty by default; ShouldSerializeReportFilesCustomPath leaves out empty or whitespace
		/// values, so they read back as empty.
		/// </summary>
		private string _repFilesCustomPath = string.Empty;

		[XmlElement(ElementName = "CustomPath")]
		public string ReportFilesCustomPath
		{
			get => _repFilesCustomPath;
			set
			{
				if(value != _repFilesCustomPath)
				{
					_repFilesCustomPath = value;
					PRSharedSettings?.RaiseSettingsChanged(SettingsChangeType.PlantReportFilesCustomPathChanged);
				}
			}
		}

		public bool ShouldSerializeReportFilesCustomPath()
		{
			return !string.IsNullOrWhiteSpace(ReportFilesCustomPath);
		}
		#endregion
	}
}
