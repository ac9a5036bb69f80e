/*
 * Holds the version 3 settings of a report configuration, serialized as XML to an .rcf file. The
 * file sits either on disk or inside the project zip, chosen by the shared report-files location
 * type. Load checks that the file exists, then FromXmlFile reads the stored version: files of
 * version 2 or lower are converted through the V2 loader and the upgrade constructor, and newer
 * files are refused with a dialog shown once per process. Each load replaces the static shared
 * instance with its result. Change tracking rests on SaveCopy, a clone taken after each write and
 * compared field by field through the overloaded equality operators.
 */
using ErrorType = FenroNor.PlantProjectConfig.Utilities.ErrorType;
using FenroNor.PlantProjectConfig.Exceptions;
using PathVariables = FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils.PathVariables;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils;
using System;
using System.IO;
using System.Linq;
using FenroNor.PlantToolsCommon;
using log4net;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.PRSettings.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using System.Collections.Generic;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using System.Security.Cryptography;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig
{
	/// <summary>
	/// XmlSerializer writes only the members not marked XmlIgnore; each ShouldSerialize method lets
	/// it leave out an attribute while that attribute holds its default value.
	/// </summary>
	[XmlRoot("ReportConfiguration")]
	public class ReportConfiguration : BaseSettingsRaw
	{
		/// <summary>
		/// Written into SettingsVersion by the constructor, by both AssignFrom overloads and on
		/// save; on load, stored versions above it are refused and versions of 2 or lower take the
		/// V2 upgrade path.
		/// </summary>
		public static readonly int _settingsVersion = 3;
		/// <summary>
		/// Fixed identifier handed to LockUtilities together with the file name.
		/// </summary>
		public static readonly Guid SettingsId = new Guid("05b411ae-1c9e-4af0-ae1d-793218375166");
		public const string DefaultReportFileName = "[RCF] - [D:YYMMDD]";
		public const string FileExtension = ".rcf";
		private static string SetupFileName = PlantToolResources.Resources.PlantToolsResources.BlankReportDefaultName + ".rcf";

		/// <summary>
		/// Backing field of Instance; FromXmlFile overwrites it with each loaded result, including
		/// null when a newer version is refused.
		/// </summary>
		private static ReportConfiguration _instance;
		/// <summary>
		/// Static, so the newer-version dialog appears at most once per process, however many files
		/// are refused.
		/// </summary>
		private static bool _storedVersionIsNewerDialogShown = false;

		private static ILog Log => LogHelper.Log();

		private static string AppDataPath
		{
			// Fallback folder under the machine-wide application data directory, used by
			// CalcFileName when FilePath is blank.
			get => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "PlantReporter", "ReportFiles");
		}

		public ReportConfiguration()
		{
			// Stamps the current version so a fresh object serializes as version 3.
			this.SettingsVersion = _settingsVersion;
		}

		/// <summary>
		/// Upgrade constructor used by FromXmlFile for files of version 2 or lower; it copies the
		/// V2 fields and sets HasBinaryLayout.
		/// </summary>
		public ReportConfiguration(ReportConfigurationV2 source) : this()
		{
			this.AssignFrom(source, false);
		}

		public static ReportConfiguration Instance
		{
			get
			{
				// Created lazily with default values on first read; CreateFromTemplate uses it
				// only as the object on which to call Load.
				if (_instance == null)
				{
					_instance = new ReportConfiguration();
				}
				return _instance;
			}
			internal set => _instance = value;
		}

		/// <summary>
		/// True for configurations that have not yet been read from or written to a file. While it
		/// is true Validate checks the name; once it is false, empty query and layout fields are
		/// reported as errors.
		/// </summary>
		[XmlIgnore]
		public bool IsNew { get; set; } = true;

		// OutputType
		[XmlAttribute("outputType")]
		public OutputType OutputType { get; set; } = OutputType.OneReportPerProject;

		/// <summary>
		/// XmlSerializer calls ShouldSerializeX by convention; returning false for the default
		/// keeps the attribute out of the file, and the property initializer restores that default
		/// when the file is read back.
		/// </summary>
		public bool ShouldSerializeOutputType()
		{
			return this.OutputType != OutputType.OneReportPerProject;
		}

		// TargetType
		[XmlAttribute("targetType")]
		public TargetType TargetType { get; set; }

		public bool ShouldSerializeTargetType()
		{
			// Omitted while it holds the enum's zero value.
			return this.TargetType != 0;
		}

		// ExportFileOverwrite
		[XmlAttribute("exportFileOverwrite")]
		public bool ExportFileOverwrite { get; set; }

		public bool ShouldSerializeExportFileOverwrite()
		{
			return this.ExportFileOverwrite == true;
		}

		// ShowPrintOptions
		[XmlAttribute("showPrintOptions")]
		public bool ShowPrintOptions { get; set; } = true;

		public bool ShouldSerializeShowPrintOptions()
		{
			// The default is true, so only false is written; a missing attribute reads back as
			// true through the initializer.
			return this.ShowPrintOptions != true;
		}

		// AllInOne
		[XmlAttribute("allInOne")]
		public bool AllInOne { get; set; }

		public bool ShouldSerializeAllInOne()
		{
			// The default is false, so the attribute appears only when it is set.
			return this.AllInOne == true;
		}

		// CreateVersionRevision
		[XmlAttribute("createVersionRevision")]
		public bool CreateVersionRevision { get; set; } = true;

		public bool ShouldSerializeCreateVersionRevision()
		{
			return this.CreateVersionRevision != true;
		}

		// IncludeRevisionTable
		[XmlAttribute("includeRevisionTable")]
		public bool IncludeRevisionTable { get; set; } = true;

		public bool ShouldSerializeIncludeRevisionTable()
		{
			return this.IncludeRevisionTable != true;
		}

		// IncludeVersions
		[XmlAttribute("includeVersions")]
		public bool IncludeVersions { get; set; }

		public bool ShouldSerializeIncludeVersions()
		{
			return this.IncludeVersions == true;
		}

		// QueryMode, ExportFilePath and ProjectQueryName
		[XmlAttribute("queryMode")]
		public QuerySourceMode QueryMode { get; set; }

		public bool ShouldSerializeQueryMode()
		{
			// The zero value is omitted. Validate treats QuerySourceMode.Project as requiring
			// ProjectQueryName and every other mode as requiring Query items.
			return this.QueryMode != 0;
		}

		[XmlAttribute("projectQueryName")]
		public string ProjectQueryName { get; set; }

		public bool ShouldSerializeProjectQueryName()
		{
			// Whitespace-only names are not written, in line with Validate, which also treats them
			// as missing.
			return !string.IsNullOrWhiteSpace(this.ProjectQueryName);
		}

		/// <summary>
		/// Backing field that Validate reads directly to decide whether the export path check runs.
		/// </summary>
		private string _exportFilePath;

		[XmlElement(ElementName = "ExportFilePath")]
		public string ExportFilePath
		{
			get => this._exportFilePath;
			// A null or empty value is ignored while the field is empty. A value equal to the
			// current path ignoring case is also skipped, so 'C:\Out' followed by 'c:\out' keeps
			// 'C:\Out'. Any other value, including null or empty over a set path, replaces the
			// field.
			set
			{
				if (string.IsNullOrEmpty(this._exportFilePath))
				{
					if (!string.IsNullOrEmpty(value))
					{
						this._exportFilePath = value;
					}
				}
				else
				{
					if (string.IsNullOrEmpty(value))
					{
						this._exportFilePath = value;
					}
					else if (!this._exportFilePath.Equals(value, StringComparison.InvariantCultureIgnoreCase))
					{
						this._exportFilePath = value;
					}
				}
			}
		}

		public bool ShouldSerializeExportFilePath()
		{
			return !string.IsNullOrWhiteSpace(this.ExportFilePath);
		}

		[XmlIgnore]
		public string FilePath { get; set; }

		[XmlIgnore]
		public string Name { get; set; }

		public string CalcFileName
		{
			// Target file of Save: FilePath, or the app data folder when FilePath is blank,
			// combined with Name plus .rcf; Name 'Pumps' with a blank FilePath gives
			// ...\ReportFiles\Pumps.rcf.
			get => Path.Combine(string.IsNullOrWhiteSpace(this.FilePath) ? AppDataPath : this.FilePath, this.Name + FileExtension);
		}


		[XmlElement(ElementName = "Query")]
		public QueryDefinition Query { get; set; }

		/// <summary>
		/// Written only when a query is present and its own ShouldBeSerialized agrees.
		/// </summary>
		public bool ShouldSerializeQuery()
		{
			return this.Query != null && this.Query.ShouldBeSerialized();
		}

		[XmlIgnore]
		public ReportLayoutTemplate ReportLayoutTemplate
		{
			// Each read goes through UpdateReportLayoutTemplate with the current IgnoreLayoutNow
			// flag. The template is therefore built on first read unless layout loading is being
			// skipped; in that case the getter can return null.
			get => this.UpdateReportLayoutTemplate(IgnoreLayoutNow);
			set => this._reportLayoutTemplate = value;
		}

		/// <summary>
		/// Lazily creates both layout templates when layouts are not ignored, giving SaveCopy a
		/// clone of each newly built template. When ignoreLayoutNow is true nothing is built and
		/// LayoutLoadIsIgnored is set, which turns off the layout check in Validate. In both cases
		/// the flag is stored on this object and on SaveCopy.
		/// </summary>
		public ReportLayoutTemplate UpdateReportLayoutTemplate(bool ignoreLayoutNow)
		{
			if (!ignoreLayoutNow)
			{
				if (this._reportLayoutTemplate == null)
				{
					this._reportLayoutTemplate = new ReportLayoutTemplate(this);
					// SaveCopy gets its clone of the main layout here only when an earlier call
					// deferred layout loading; its own deferral flag is then cleared.
					if (this.LayoutLoadIsIgnored && this.SaveCopy != null)
					{
						this.SaveCopy.ReportLayoutTemplate = this._reportLayoutTemplate.Clone(true);
						this.SaveCopy.LayoutLoadIsIgnored = false;
					}
					this.LayoutLoadIsIgnored = false;
				}
				if (this._revisionTableLayoutTemplate == null)
				{
					// The revision table template differs from the main one only by its
					// '.revlayout.' extension and by being optional.
					this._revisionTableLayoutTemplate = new ReportLayoutTemplate(this)
					{
						BaseExtension = ".revlayout.",
						IsOptionalLayout = true
					};
					if (this.SaveCopy != null)
					{
						this.SaveCopy.RevisionTableLayoutTemplate = this._revisionTableLayoutTemplate.Clone(true);
					}
				}
			}
			else
			{
				this.LayoutLoadIsIgnored = true;
			}
			this.IgnoreLayoutNow = ignoreLayoutNow;
			if (this.SaveCopy != null)
			{
				this.SaveCopy.IgnoreLayoutNow = ignoreLayoutNow;
			}
			return this._reportLayoutTemplate;
		}

		private ReportLayoutTemplate _reportLayoutTemplate;

		[XmlIgnore]
		public string ReportLayout
		{
			// Both accessors pass through the ReportLayoutTemplate getter, so they may build the
			// template first.
			get => this.ReportLayoutTemplate.ReportLayout;
			set => this.ReportLayoutTemplate.ReportLayout = value;
		}

		private ReportLayoutTemplate _revisionTableLayoutTemplate;

		[XmlIgnore]
		public ReportLayoutTemplate RevisionTableLayoutTemplate
		{
			get
			{
				// Called for its side effect, since UpdateReportLayoutTemplate is the only place
				// this template is created lazily.
				this.UpdateReportLayoutTemplate(IgnoreLayoutNow);
				return this._revisionTableLayoutTemplate;
			}
			set => this._revisionTableLayoutTemplate = value;
		}

		[XmlIgnore]
		public string RevisionTableLayout
		{
			get => this.RevisionTableLayoutTemplate.ReportLayout;
			set => this.RevisionTableLayoutTemplate.ReportLayout = value;
		}

		[XmlIgnore]
		public bool ReportLayoutChecked { get; set; }

		// Revision1
		[XmlIgnore]
		public Revision Revision1 { get; set; }

		// Revision2
		[XmlIgnore]
		public Revision Revision2 { get; set; }

		/// <summary>
		/// Set only by the V2 upgrade path in AssignFrom.
		/// </summary>
		[XmlIgnore]
		public bool HasBinaryLayout { get; private set; }

		// WasMigratedFromBinaryLayout
		[XmlIgnore]
		public bool IsMigratedFromBinaryLayout { get; set; }

		/// <summary>
		/// Stored on each UpdateReportLayoutTemplate call and by FromXmlFile; Validate skips the
		/// layout check while this flag or LayoutLoadIsIgnored is set.
		/// </summary>
		[XmlIgnore]
		private bool IgnoreLayoutNow { get; set; }

		[XmlIgnore]
		public bool LayoutLoadIsIgnored { get; set; }

		#region Static Methods
		/// <summary>
		/// Loads the template file through the shared instance, which also replaces Instance, then
		/// clones it into an unsaved configuration under the new name and folder. The layout
		/// templates are rebuilt from the template's so that they belong to the clone. Returns null
		/// when Load returns null; a missing file makes Load throw PRException.
		/// </summary>
		public static ReportConfiguration CreateFromTemplate(string fullTemplateFileName, string path, string reportName)
		{
			ReportConfiguration rc = null;
			ReportConfiguration template = Instance.Load(fullTemplateFileName);
			if (template == null)
				return rc;
			rc = template.Clone();
			rc.IsNew = true;
			rc.Name = reportName;
			rc.FilePath = path;
			// Cleared so the new configuration does not keep the template's file name.
			rc.FileName = null;
			rc.ReportLayoutTemplate = new ReportLayoutTemplate(template.ReportLayoutTemplate, rc);
			rc.RevisionTableLayoutTemplate = new ReportLayoutTemplate(template.RevisionTableLayoutTemplate, rc);
			return rc;
		}

		public static ReportConfiguration CreateBlankReport(string path, string reportName)
		{
			// Constructor defaults apply to every setting; SettingsFullFileName stays null until
			// Save sets it.
			ReportConfiguration reportConfiguration = new ReportConfiguration
			{
				IsNew = true,
				Name = reportName,
				FilePath = path,
				FileName = null,
				SettingsFullFileName = null,
			};
			return reportConfiguration;
		}

		public static string AssembleReportConfigFullPath(string name, string directory)
		{
			//using character concatenation as name is user-entered and Path.Combine could be messed up by slashes and backslashes
			string fileName = name;
			// Appends .rcf unless the name already ends with it, ignoring case: 'Pumps' and
			// 'Pumps.RCF' in folder D:\Rep give D:\Rep\Pumps.rcf and D:\Rep\Pumps.RCF.
			if (!name.EndsWith(FileExtension, StringComparison.OrdinalIgnoreCase))
				fileName += FileExtension;
			return Path.Combine(directory, fileName);
		}
		#endregion

		#region PlantTools Settings Control
		[XmlIgnore]
		public bool IsLoading { get; set; }

		[XmlIgnore]
		public bool IsCloning { get; set; }

		[XmlIgnore]
		public bool IsLoadingOrCloning => this.IsLoading || this.IsCloning;

		/// <summary>
		/// Snapshot taken by MakeSaveCopy after each successful write. HasChanges compares against
		/// it with the overloaded != operator, so a null SaveCopy counts as a change.
		/// </summary>
		[XmlIgnore]
		public ReportConfiguration SaveCopy { get; set; }

		public bool HasChanges()
		{
			// Validate throws ValidationException when it records problems, so callers get
			// validation errors before any change check.
			this.Validate(this.FilePath);

			var NeedSave = this != this.SaveCopy;

			if (NeedSave == false)
			{
				return this.AreTablesMissing();
			}

			return NeedSave;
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
			// Passing makeSaveCopy true hands the flag on to the query and revision clones.
			this.SaveCopy = this.Clone(true);
		}

		public PathVariables PathVariables
		{
			get
			{
				// Built anew on each read, with sample values for the export-path tokens; Validate
				// resolves ExportFilePath against it to surface syntax errors.
				PathVariables pathVariables = new PathVariables();
				pathVariables.SetVariable(Variables.ReportConfigurationName, "ConfigName");
				pathVariables.SetVariable(Variables.ProjectNumber, "ProjectNumber");

				// Revision related variables
				pathVariables.SetVariable(Variables.RevisionNumber1, "Rev1");
				pathVariables.SetVariable(Variables.RevisionNumber2, "Rev2");
				pathVariables.SetVariable(Variables.RevisionType1, "RevType1");
				pathVariables.SetVariable(Variables.RevisionType2, "RevType2");

				pathVariables.SetVariable(Variables.ReportConfigurationName, this.Name);

				// Drawing and object variables are added only for the output types that produce
				// one file per drawing or per object.
				switch (this.OutputType)
				{
					case OutputType.OneReportPerDrawing:
						pathVariables.SetVariable(Variables.DrawingTitle, "DwgTitle");
						pathVariables.SetVariable(Variables.DrawingName, "DwgName");
						// The sample drawing path is the path of the running executable.
						pathVariables.SetVariable(Variables.DrawingPath, System.Windows.Forms.Application.ExecutablePath);
						break;
					case OutputType.OneReportPerObject:
						pathVariables.SetVariable(Variables.ObjectPID, "PID");
						break;
					case OutputType.OneReport:
					case OutputType.OneReportPerProject:
						break;
				}

				return pathVariables;
			}
		}
		#endregion

		#region PlantTools Settings Controll - not required for this type of PTS
		/// <summary>
		/// Collects every problem into one ValidationException and throws it if anything was added.
		/// Otherwise it returns false for incomplete query or layout settings, which count as
		/// errors only on configurations that are no longer new. For example, a new, uniquely named
		/// configuration with no query returns false without throwing, while the same gap on a
		/// loaded configuration throws.
		/// </summary>
		public bool Validate(string directory)
		{
			bool retValue = true;

			ValidationException validationException = new ValidationException();
			string name = PlantToolResources.Resources.PlantToolsResources.NameField;

			// Name checks apply only to unsaved configurations: an empty name, or a name whose
			// .rcf file already exists in directory, is rejected.
			if (IsNew)
			{
				if (string.IsNullOrEmpty(Name))
				{
					ValidationExceptionInfo validationExceptionInfo =
						new ValidationExceptionInfo(name,
						PlantToolResources.Resources.PlantToolsResources.Msg_EmptyField);
					validationException.AddValidationExceptionInfo(validationExceptionInfo);
				}
				else if (File.Exists(AssembleReportConfigFullPath(this.Name, directory)))
				{
					ValidationExceptionInfo validationExceptionInfo = new ValidationExceptionInfo(name,
						PlantToolResources.Resources.PlantToolsResources.Msg_ExistingReportConfigName);
					validationException.AddValidationExceptionInfo(validationExceptionInfo);
				}
			}

			name = PlantToolResources.Resources.PlantToolsResources.RepConfig_QueryField;

			if (this.QueryMode == QuerySourceMode.Project)
			{
				if (string.IsNullOrWhiteSpace(this.ProjectQueryName))
				{
					if (!IsNew)
					{
						ValidationExceptionInfo validationExceptionInfo = new ValidationExceptionInfo(name, PlantToolResources.Resources.PlantToolsResources.Msg_EmptyField);
						validationException.AddValidationExceptionInfo(validationExceptionInfo);
					}
					retValue = false;
				}
			}
			else
			{
				if (this.Query == null || this.Query.Items.Count == 0)
				{
					if (!IsNew)
					{
						ValidationExceptionInfo validationExceptionInfo = new ValidationExceptionInfo(name, PlantToolResources.Resources.PlantToolsResources.Msg_EmptyField);
						validationException.AddValidationExceptionInfo(validationExceptionInfo);
					}
					retValue = false;
				}
			}

			// Reading ReportLayout here can build the layout templates.
			if (!(this.IgnoreLayoutNow || this.LayoutLoadIsIgnored))
			{
				name = PlantToolResources.Resources.PlantToolsResources.RepConfig_ReportLayout;

				if (string.IsNullOrEmpty(this.ReportLayout))
				{
					if (!IsNew)
					{
						ValidationExceptionInfo validationExceptionInfo = new ValidationExceptionInfo(name, PlantToolResources.Resources.PlantToolsResources.Msg_EmptyField);
						validationException.AddValidationExceptionInfo(validationExceptionInfo);
					}
					retValue = false;
				}
			}

			// The export path syntax is checked only when a target type is set, collaboration
			// utilities are present and a path is stored; the extension for the Bmp image format
			// serves as the sample extension during resolution.
			if (this.TargetType != 0 && SettingsManager.Instance.CollaborationUtils != null && !string.IsNullOrEmpty(this._exportFilePath))
			{
				name = PlantToolResources.Resources.PlantToolsResources.RepConfig_ExportFilePathField;
				try
				{
					_ = this.PathVariables.ResolvePath(this.ExportFilePath, this.TargetType.GetTargetExtension((DevExpress.Drawing.DXImageFormat)System.Drawing.Imaging.ImageFormat.Bmp));
				}
				catch (SyntaxException ex)
				{
					ValidationExceptionInfo validationExceptionInfo = new ValidationExceptionInfo(name, ex.Message);
					validationException.AddValidationExceptionInfo(validationExceptionInfo);
				}
			}

			if (validationException.ValidationExceptionInfos.Count > 0)
			{
				retValue = false;
				throw validationException;
			}

			return retValue;
		}

		public bool IsValid()
		{
			// Validates against FilePath, the same directory HasChanges uses.
			return this.Validate(this.FilePath);
		}

		public ReportConfiguration Clone(bool makeSaveCopy = false)
		{
			// AssignFrom logs copy errors instead of throwing them, so a returned clone can be
			// incomplete.
			ReportConfiguration clone = new ReportConfiguration();
			clone.AssignFrom(this, makeSaveCopy);
			return clone;
		}

		public void AssignFrom(ReportConfiguration src, bool makeSaveCopy = false)
		{
			// IsCloning is raised on both objects for the whole copy and cleared in finally, even
			// when the copy fails.
			src.IsCloning = this.IsCloning = true;
			try
			{
				// v3
				this.OutputType = src.OutputType;
				this.TargetType = src.TargetType;
				this.ExportFileOverwrite = src.ExportFileOverwrite;
				this.ShowPrintOptions = src.ShowPrintOptions;
				this.AllInOne = src.AllInOne;
				this.CreateVersionRevision = src.CreateVersionRevision;
				this.IncludeRevisionTable = src.IncludeRevisionTable;
				this.IncludeVersions = src.IncludeVersions;
				this.QueryMode = src.QueryMode;
				this.ProjectQueryName = src.ProjectQueryName.StringCopy();
				this.ExportFilePath = src.ExportFilePath.StringCopy();
				this.Query = src.Query?.Clone(makeSaveCopy);

				this.Revision1 = src.Revision1?.Clone(makeSaveCopy);
				this.Revision2 = src.Revision2?.Clone(makeSaveCopy);

				this.Name = src.Name;
				this.FilePath = src.FilePath;
				if (!src.IgnoreLayoutNow || !src.LayoutLoadIsIgnored)
				{
					// Layout templates are copied as new template objects built from src's, so
					// later edits to one object's layout do not go through the other's template
					// instance.
					this.ReportLayoutTemplate = new ReportLayoutTemplate(src.ReportLayoutTemplate);
					this.RevisionTableLayoutTemplate = new ReportLayoutTemplate(src.RevisionTableLayoutTemplate);
				}
				this.IgnoreLayoutNow = src.IgnoreLayoutNow;
				this.LayoutLoadIsIgnored = src.LayoutLoadIsIgnored;

				//BaseSettings - do this last
				this.FileName = src.FileName.StringCopy();
				this.SettingsVersion = _settingsVersion;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
			}
			finally
			{
				src.IsCloning = this.IsCloning = false;
			}
		}

		/// <summary>
		/// Upgrade copy from a version 2 configuration. Fields that V2 lacks keep their constructor
		/// defaults, the query and revisions are converted through their V2 constructors, and
		/// HasBinaryLayout is set. Only this object's IsCloning is raised.
		/// </summary>
		public void AssignFrom(ReportConfigurationV2 src, bool makeSaveCopy = false)
		{
			this.IsCloning = true;
			try
			{
				//V2               
				this.OutputType = src.OutputType;
				this.TargetType = src.TargetType;
				this.ExportFileOverwrite = src.ExportFileOverwrite;
				this.ShowPrintOptions = src.ShowPrintOptions;
				this.AllInOne = src.AllInOne;
				this.ExportFilePath = src.ExportFilePath.StringCopy();
				this.Query = src.Query != null ? new QueryDefinition(src.Query) : null;
				this.Revision1 = src.Revision1 != null ? new Revision(src.Revision1) : null;
				this.Revision2 = src.Revision2 != null ? new Revision(src.Revision2) : null;
				this.Name = src.Name;
				this.FilePath = src.FilePath;
				this.HasBinaryLayout = true;

				//BaseSettings - do this last
				this.FileName = src.FileName.StringCopy();
				this.SettingsVersion = _settingsVersion;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
			}
			finally
			{
				this.IsCloning = false;
			}
		}

		public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
		{
			// The result comes from HasChanges, which validates first and can throw
			// ValidationException.
			bool retValue = this.HasChanges();
			bool changes = false;

			prjDbChanges = prjDbChanges || changes;
			return retValue;
		}

		public override string ToString()
		{
			return base.ToString() + " <" + Name + "> (V3)>";
		}

		/// <summary>
		/// Compare general properties values.
		/// </summary>
		/// <param name="second">Configuration to compare with this.</param>
		/// <returns>A value indicating whether both objects are identical.</returns>
		public bool Compare(ReportConfiguration second)
		{
			if ((object)second == null)
				return false;

			// Layouts are compared as strings, so reading them may build templates. Name, FilePath
			// and the revisions are not compared, so two configurations that differ only in those
			// are equal.
			if (this.OutputType != second.OutputType ||
				this.TargetType != second.TargetType ||
				this.ExportFileOverwrite != second.ExportFileOverwrite ||
				this.ShowPrintOptions != second.ShowPrintOptions ||
				this.AllInOne != second.AllInOne ||
				this.CreateVersionRevision != second.CreateVersionRevision ||
				this.IncludeRevisionTable != second.IncludeRevisionTable ||
				this.IncludeVersions != second.IncludeVersions ||
				this.QueryMode != second.QueryMode ||
				this.ProjectQueryName != second.ProjectQueryName ||
				this.ExportFilePath != second.ExportFilePath ||
				this.Query != second.Query ||
				this.ReportLayout != second.ReportLayout ||
				this.RevisionTableLayout != second.RevisionTableLayout)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Hides object.Equals(object, object) so the == and != operators route here: both null
		/// counts as equal, exactly one null as unequal, and otherwise Compare decides.
		/// </summary>
		public static new bool Equals(object first, object second)
		{
			if (first == null && second == null)
				return true;

			if (first == null)
				return false;

			if (second == null)
				return false;

			var first_ = (ReportConfiguration)first;
			var second_ = (ReportConfiguration)second;
			return first_.Compare(second_);
		}

		public override bool Equals(object second)
		{
			if (second == null)
				return false;

			// Any argument that is not a ReportConfiguration compares unequal.
			var secondConfig = second as ReportConfiguration;

			if ((object)secondConfig == null)
				return false;

			return this.Compare(secondConfig);
		}

		public static bool operator ==(ReportConfiguration first, ReportConfiguration second)
		{
			// Goes through the static Equals so null operands are handled before Compare is
			// reached.
			return Equals(first, second);
		}

		public static bool operator !=(ReportConfiguration first, ReportConfiguration second)
		{
			return !Equals(first, second);
		}

		public override int GetHashCode()
		{
			// Starts from 21 and, for each compared field in turn, XORs in that field's hash and
			// multiplies by 3.
			int hash = 7 * 3;
			hash = (hash ^ this.OutputType.GetHashCode()) * 3;
			hash = (hash ^ this.TargetType.GetHashCode()) * 3;
			hash = (hash ^ this.ExportFileOverwrite.GetHashCode()) * 3;
			hash = (hash ^ this.ShowPrintOptions.GetHashCode()) * 3;
			hash = (hash ^ this.AllInOne.GetHashCode()) * 3;
			hash = (hash ^ this.CreateVersionRevision.GetHashCode()) * 3;
			hash = (hash ^ this.IncludeRevisionTable.GetHashCode()) * 3;
			hash = (hash ^ this.IncludeVersions.GetHashCode()) * 3;
			hash = (hash ^ this.QueryMode.GetHashCode()) * 3;
			hash = (hash ^ this.ProjectQueryName?.GetHashCode() ?? 0) * 3;
			hash = (hash ^ this.ExportFilePath?.GetHashCode() ?? 0) * 3;
			hash = (hash ^ this.Query?.GetHashCode() ?? 0) * 3;
			hash = hash ^ this.ReportLayout?.GetHashCode() ?? 0;
			return hash;
		}
		#endregion

		#region Load and Save as File settings
		/// <summary>
		/// Set by Save to the file name last used, whether or not anything was written.
		/// </summary>
		[XmlIgnore]
		public string SettingsFullFileName { get; set; }

		/// <summary>
		/// Adds the full file name of each layout that has content and no newer-version flag,
		/// creating the list if it is null; returns whether anything was added.
		/// </summary>
		public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
		{
			bool returnValue = false;
			// Add Report Layout settings
			if (!string.IsNullOrWhiteSpace(this.ReportLayout) && !this.ReportLayoutTemplate.NewerVersionFound)
			{
				if (additionalSettingFiles == null)
				{
					additionalSettingFiles = new List<string>();
				}
				additionalSettingFiles.Add(this.ReportLayoutTemplate.LayoutFullFileName);
				returnValue = true;
			}
			// Add Revision Table Layout settings
			if (!string.IsNullOrWhiteSpace(this.RevisionTableLayout) && !this.RevisionTableLayoutTemplate.NewerVersionFound)
			{
				if (additionalSettingFiles == null)
				{
					additionalSettingFiles = new List<string>();
				}
				additionalSettingFiles.Add(this.RevisionTableLayoutTemplate.LayoutFullFileName);
				returnValue = true;
			}
			return returnValue;
		}

		public ReportConfiguration Load(string fileName, bool ignoreLayoutNow = false)
		{
			var fileExists = false;

			// Existence is checked inside the project zip when report files are stored with the
			// project, otherwise on disk; a missing file throws PRException carrying the name
			// without extension.
			if (SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType == LocationType.Project)
			{
				fileExists = new PTZipFileManager(PlantProject_.ProjectFolderPath).FileExists(fileName);
			}
			else
			{
				fileExists = File.Exists(fileName);
			}

			if (!fileExists)
			{
				throw new PRException(ErrorType.InvalidReportConfigurationName, Path.GetFileNameWithoutExtension(fileName));
			}

			return this.FromXmlFile(fileName, ignoreLayoutNow);
		}

		/// <summary>
		/// Reads the stored version before deserializing; a file missing from the chosen store
		/// leaves the version at the current value. The loaded object takes its name, folder and
		/// file from fileName, is marked not new, keeps IsLoading set and becomes Instance. The
		/// loading object's own flags are reset in finally.
		/// </summary>
		public ReportConfiguration FromXmlFile(string fileName, bool ignoreLayoutNow)
		{
			ReportConfiguration rc = null;
			this.IsLoading = true;
			this.IgnoreLayoutNow = this.LayoutLoadIsIgnored = ignoreLayoutNow;

			try
			{
				var version = _settingsVersion;

				var fileExists = false;

				if (SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType == LocationType.Project)
				{
					fileExists = new PTZipFileManager(PlantProject_.ProjectFolderPath).FileExists(fileName);
				}
				else
				{
					fileExists = File.Exists(fileName);
				}

				if (fileExists)
				{
					try
					{
						if (SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType == LocationType.Project)
						{
							version = ConfigsBase.GetVersionFromXmlDocument(new PTZipFileManager(PlantProject_.ProjectFolderPath).LoadXmlDocument(fileName), _settingsVersion, 1);
						}
						else
						{
							version = GetVersion(fileName, _settingsVersion);
						}
					}
					catch (SettingsException ex)
					{
						//parsing version gave error.
						if (ex.Message.StartsWith(PlantToolResources.Resources.PlantToolsResources.Msg_UnsupportedVersion))
						{
							ShowStoredVersionIsNewerDialog(Path.GetFileNameWithoutExtension(fileName));
							return rc;
						}

						//Parse error for version other than version selection message.						
						throw;
					}
				}

				// A file stored as version 2 is read by the V2 loader and copied by the upgrade
				// constructor into a version 3 object.
				if (version <= 2)
				{
					rc = new ReportConfiguration(ReportConfigurationV2.Instance.FromXmlFile(fileName));
				}
				else
				{
					if (version > _settingsVersion)
					{
						ShowStoredVersionIsNewerDialog(Path.GetFileNameWithoutExtension(fileName));
						_instance = rc;
						return rc;
					}
					if (SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType == LocationType.Project)
					{
						rc = new PTZipFileManager(PlantProject_.ProjectFolderPath).ReadXmlFromZip<ReportConfiguration>(fileName); 
					}
					else
					{
						rc = FromXmlFile<ReportConfiguration>(fileName);
					}
				}

				if (rc != null)
				{
					rc.IsLoading = true;
					rc.FileName = fileName;
					// For D:\Rep\Pumps.rcf, Name becomes 'Pumps' and FilePath becomes D:\Rep.
					rc.Name = Path.GetFileNameWithoutExtension(fileName);
					rc.FilePath = Path.GetDirectoryName(fileName);
					rc.IsNew = false;
					rc.IgnoreLayoutNow = rc.LayoutLoadIsIgnored = ignoreLayoutNow;
				}

				_instance = rc;
				return rc;
			}
			finally
			{
				this.IgnoreLayoutNow = false;
				this.IsLoading = false;
			}
		}

		public void Save(bool forceSave = false)
		{
			// forceSave makes the write happen without the change check.
			if (!string.IsNullOrEmpty(this.CalcFileName))
				this.ToXmlFileInternal(this.CalcFileName,false, forceSave);
		}

		/// <summary>
		/// Writes only when forced or when HasChanges reports a difference from SaveCopy;
		/// HasChanges also validates and can throw. Both layout templates are saved and IsNew is
		/// cleared even when nothing was written. Every failure is logged and rethrown.
		/// </summary>
		private void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false)
		{
			try
			{
				this.SettingsVersion = this.SettingsVersion = _settingsVersion;

				if (forceSave || this.HasChanges())
				{
					try
					{
						if (SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType == LocationType.Project)
						{
							if (new PTZipFileManager(PlantProject_.ProjectFolderPath).WriteXmlToZip(fileName, this))
							{
								// SettingsManager is notified only when WriteXmlToZip reports that
								// it wrote the file.
								SettingsManager.Instance.NotifyZipContentModified();
							}
						}
						else
						{
							// Disk writes go through the inherited static overload, which receives
							// the access flag.
							ToXmlFileInternal(this, fileName, setAccessToAll);
						}

						// The snapshot is taken only after a successful write, so after a failed
						// write the edits still show as pending changes.
						this.MakeSaveCopy();
					}
					catch (Exception ex)
					{
						Log.Error("[Save] - ex", ex);
						throw;
					}
				}

				this.SettingsFullFileName = fileName;

				ReportLayoutTemplate.Save();
				RevisionTableLayoutTemplate.Save();

				// Set Value
				IsNew = false;
			}
			catch (Exception ex)
			{
				Log.Error("[Save] - ex", ex);
				throw;
			}
		}
		#endregion

		#region Lock User Methods
		private LockUtilities _lockUtilities;

		[XmlIgnore]
		public LockUtilities LockUtilities
		{
			get
			{
				// Created on first use from SettingsId and the value FileName has at that moment;
				// later changes to FileName do not reach an existing instance.
				if (_lockUtilities == null)
				{
					_lockUtilities = new LockUtilities(SettingsId, base.FileName);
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

		#region Windows
		// pop-up message notifying the user -
		// that the config files loaded are created with newer PlantTools version.
		private void ShowStoredVersionIsNewerDialog(string layoutName)
		{
			// The static flag limits the dialog to one showing per process; the passed name and
			// the product name are filled into the localized content text.
			if (!_storedVersionIsNewerDialogShown)
			{
				String productName = LogHelper.GetResourceName();
				String mainInstruction = PlantToolResources.Resources.PlantToolsResources.ReportConfiguration_IncompatibleVersion_MainInstruction;
				String content = String.Format(PlantToolResources.Resources.PlantToolsResources.ReportConfiguration_IncompatibleVersion_Content, productName, layoutName);
				String detail = String.Join("|", new List<String>{content});
				GenericDialog.ShowError(1201, null, mainInstruction, detail);
				_storedVersionIsNewerDialogShown = true;
			}
		}
		#endregion
	}
}
