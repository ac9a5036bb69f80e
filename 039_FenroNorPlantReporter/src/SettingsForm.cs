/*
 * Runs the reporter's settings dialog. The constructor builds the controls and, when a project is
 * open and valid, prepares the project-shared settings and the configuration selector. The Load
 * handler copies values from the global PRSettings and the project's PRSharedSettings into the
 * controls. When the user clicks OK, the handler validates the path input, copies report files if
 * the location type changed, and writes the control values back to both settings objects and saves
 * them. Both settings objects are singletons on PlantProjectConfig.SettingsManager.Instance, so
 * CopyReportConfigs must run before SaveSettingsChanges: the copy step reads the old location from
 * the shared settings before the save step overwrites it.
 */
using FenroNor.PlantProjectConfig.Exceptions;
namespace FenroNor.PlantReporter
{
	#region Using Directives
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Windows.Forms;

	using DevExpress.Utils;
	using DevExpress.Utils.Behaviors;
	using DevExpress.Utils.Behaviors.Common;
	using DevExpress.Utils.CommonDialogs;
	using DevExpress.LookAndFeel;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Behaviors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.DXErrorProvider;
	using DevExpress.XtraSplashScreen;
	using DevExpress.XtraTab;

	using log4net;

	using FenroNor.AcPlant;
	using FenroNor.AcPlant.Project;
	using FenroNor.ElriTor;
	using FenroNor.DevExpressUtils;
	using FenroNor.PlantReporter.Util;
	using FenroNor.PlantToolResources;
	using FenroNor.PlantToolResources.Resources;
	using FenroNor.PlantToolsCommon;
	using FenroNor.PlantToolsCommon.Cloud;
	using FenroNor.PlantToolsCommon.Extensions;
	using FenroNor.PlantToolsCommon.HelpViewer;
	using FenroNor.PlantToolLogger;
	using FenroNor.PlantToolsAllModule;

    using Configuration = PlantProjectConfig.Configs;
    using FenroNor.PlantProjectSetup.ConfigurationSelectorUtils;
    using FenroNor.PlantProjectConfig.Utilities;
    #endregion

    /// <summary>
    /// SettingsForm allows defining all global setting of the Plant Reporter.
    /// </summary>
    public partial class SettingsForm : XtraFormWithHelpButton
	{
		/// <summary>
		/// Created only when a valid project exists at construction time; otherwise it stays null,
		/// which is why every use goes through the null-conditional operator.
		/// </summary>
		private readonly ConfigurationSelectorUtils? _configurationSelectorUtils;

		/// <summary>
		/// Calls LogHelper.Log() on every access instead of caching a logger in a field.
		/// </summary>
		private static ILog Log => LogHelper.Log();

		#region Constructor	Methods
		/// <summary>
		/// C'tor
		/// </summary>
        public SettingsForm()
        {
			// Removing this form's handler before adding it means this form never holds a second
			// subscription to the language event.
			PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

			// Must run first, because every later line reads or changes designer-created controls.
			// The "ResXX:" captions it assigns are placeholders that Localize overwrites at the
			// end of the constructor.
			InitializeComponent();

			// The skin must be applied before SkinColorHelper reads it, so it can colour the
			// controls to match.
			SetCurrentSkin();
			SkinColorHelper.ApplySkinColors(this);

			this.Icon = PlantToolsResources.ApplicationIconPR;

			// Delays are in milliseconds: 1 s before a tip appears, 0.5 s between tips, 5 s
			// visible. ShowAlways also shows tips when the form is inactive.
			_toolTip.InitialDelay = 1000;
			_toolTip.ReshowDelay = 500;
			_toolTip.AutoPopDelay = 5000;
			_toolTip.ShowAlways = true;

			// These pages depend on project data, so they are disabled without a valid project.
			// OnTabControl_Selecting blocks disabled pages, and the custom header drawing greys
			// out their captions.
			_npoTabPage.Enabled = Manager.Instance.IsCurrentProjectValid;
			_revisionsTabPage.Enabled = Manager.Instance.IsCurrentProjectValid;
			_grpRepFilesLocation.Enabled = Manager.Instance.IsCurrentProjectValid;

			// PRSharedSettings belongs to the current project, so the revision key and the
			// configuration selector are set up only inside this branch.
			if (Manager.Instance.IsCurrentProjectValid)
			{
				// This is the same shared instance that the Load handler, AreChangesValid and
				// SaveSettingsChanges read later, so an update made here is visible to them.
				var sharedSettings = PlantProjectConfig.SettingsManager.Instance.PRSharedSettings;

				// initialize the project revision definition definition if needed
				sharedSettings.UpdateRevisionDefinitionKey(out bool isUpdated);
				// The key is saved at once, so an automatic update survives even if the dialog is
				// later cancelled.
				if (isUpdated)
				{
					// the revision definition key has been auto-update so save it
					sharedSettings.Save(false);
				}

				// Initialize Configuration Selector
				_configurationSelectorUtils = new ConfigurationSelectorUtils(
					_cbeConfigurationSelector,
					_toolTipController,
					null);

				// The Load handler repeats this remove-then-add pair, so the handler still ends up
				// registered exactly once.
				_cbeConfigurationSelector.SelectedIndexChanged -= OnConfigurationSelector_SelectedIndexChanged;
				_cbeConfigurationSelector.SelectedIndexChanged += OnConfigurationSelector_SelectedIndexChanged;
			}

			// Data bindings
			_cbeConfigurationSelector.DataBindings.Add(new Binding("Enabled", _cbeVersionRevision_Activate, "Checked", true));

			// Localize runs after all set-up so it can replace every designer placeholder caption.
			// SetVisualStyle has an empty body.
			Localize();
			SetVisualStyle();
        }

		/// <summary>
		/// Detaches the language handler when this instance is finalised.
		/// </summary>
		~SettingsForm()
		{
			PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
		}
		#endregion

		#region Interface Implementations
		#endregion

		#region Public Members
		#endregion

		#region Internal Methods
		/// <summary>
		/// Called from the constructor and again whenever the language-change event fires, so a
		/// running dialog switches every caption without being reopened.
		/// </summary>
		internal void Localize()
        {
			this.Text = PlantToolsResources.SettingsForm_Title;
			_okBtn.Text = PlantToolsResources.OKBtn;
			_cancelBtn.Text = PlantToolsResources.CancelBtn;

			// General Tab
			_generalTabPage.Text = PlantToolsResources.General;
			_grpReportDesigner.Text = PlantToolsResources.SettingsForm_ReportDesigner;
			_normalDesignerRadioBtn.Text = PlantToolsResources.Settings_NormalDesigner;
			_ribbonDesignerRadioBtn.Text = PlantToolsResources.Settings_RibbonDesigner;
			_grpOthers.Text = PlantToolsResources.SettingsForm_OthersLbl;
			_checkPDMDataCache.Text = PlantToolsResources.SettingsForm_CheckPDMDataCache;
			_runRefreshBeforeExportPrintChkBox.Text = PlantToolsResources.SettingsForm_RunRefreshBeforeExportPrint;
			_grpSqlScripting.Text = PlantToolsResources.PlantLink_Settings_SQLScripting;
			_runSqlScriptsChkBox.Text = PlantToolsResources.PlantLink_Settings_RunSQLScriptsOnProjectLoad;
			_grpEnableSqlScriptsInReports.Text = PlantToolsResources.EnableSQLScriptsInReports;
			_allowSqlScriptsInReportsChkBox.Text = PlantToolsResources.AllowSQLScriptsInReports;

			// AutoCAD Tab
			_autocadTabPage.Text = PlantToolsResources.AutoCAD_PID_Plant3D_2;
			// Report Files Location
			_grpRepFilesLocation.Text = PlantToolsResources.SettingsForm_ReportFilesLocation;
			_repFilesLocGeneralRadioBtn.Text = PlantToolsResources.Location_General;
			_repFilesLocProjectRadioBtn.Text = PlantToolsResources.Location_Project;
			_repFilesLocCustomRadioBtn.Text = PlantToolsResources.Location_Custom;
			// AutoCAD Version
			_grpAutoCADVersion.Text = PlantToolsResources.SettingsForm_AutoCADVersionLbl;
			_v2027RadioBtn.Text = PlantToolsResources.V2027;
			_v2022RadioBtn.Text = PlantToolsResources.V2022;
			_v2023RadioBtn.Text = PlantToolsResources.V2023;
			_v2024RadioBtn.Text = PlantToolsResources.V2024;
			_v2025RadioBtn.Text = PlantToolsResources.V2025;
			_v2026RadioBtn.Text = PlantToolsResources.V2026;

			// Revisions Tab
			_revisionsTabPage.Text = PlantToolsResources.VersionsSlashRevisions;
			_cbeVersionRevision_Activate.Text = PlantToolsResources.ActivateVersionsSlashRevisions;

			// Configuration Selector
			if (Manager.Instance.IsCurrentProjectValid)
			{
				// The selector caption and its label are localised only with a valid project,
				// because that is the only case in which the selector was built.
				_configurationSelectorUtils?.Localize();
				_lblVersionRevision_Select.Text = PlantToolsResources.VersionRevision_Setup_ConfigurationSelector_Label;
			}

			// Not Placed Objects Tab
			_npoTabPage.Text = PlantToolsResources.SettingsForm_NPOTab_Title;
			_grpNpoColors.Text = PlantToolsResources.SettingsForm_NPOTab_Colors;
			_ngnpoLbl.Text = PlantToolsResources.SettingsForm_NPOTab_Colors_NG;
			_gnpoLbl.Text = PlantToolsResources.SettingsForm_NPOTab_Colors_G;
		}

		private void OnCurrentSkinChanged(object sender, SkinEventArgs e)
			=> SetCurrentSkin();

		/// <summary>
		/// Chooses the skin in three steps. Outside the standalone executable, the skin follows
		/// AutoCAD's colour scheme. Otherwise the preferred skin is used if one is set, and the
		/// DevExpress skin if it is empty or null.
		/// </summary>
		private void SetCurrentSkin()
		{
			string skinName;
			if (!AllModuleSettings.IsInsideExe)
			{
				var style = AcadColorSchemeUtils.GetAutocadColorScheme();
				skinName = style.GetSkinName();
			}
			else if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
			{
				skinName = SkinStyleManager.Instance.PreferedSkin;
			}
			else
			{
				skinName = SkinStyle.DevExpress;
			}

			// Sets the application-wide default look and feel, not just this form's. Refresh then
			// repaints the form with the new skin.
			UserLookAndFeel.Default.SetSkinStyle(skinName);
			Refresh();
		}

		/// <summary>
		/// Re-applies all captions when the language changes.
		/// </summary>
		private void OnCurrentLanguageChanged(object? sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Verifies if something is not valid in the settings.
        /// </summary>
        /// <returns>True if valid</returns>
        private bool AreChangesValid()
        {
            // Returns false, after showing an error, only for bad project or custom path input.
            // With no valid project it returns true. With a valid project whose shared settings
            // are null, it returns false without showing a message.
            Configuration.PRSettings.PRSharedSettings? reportSettings = null;
			if (Manager.Instance.IsCurrentProjectValid)
			{
				reportSettings = PlantProjectConfig.SettingsManager.Instance.PRSharedSettings;
			}

			if (reportSettings != null)
            {
				// Checks the project-relative path only when it differs from the stored value, so
				// a stored value is accepted as it is.
				if (GetSelectedLocation() == Configuration.PRSettings.Enums.LocationType.Project)
				{
					// check if absolute and relative path are already equal, continue if equal
					#pragma warning disable CS8603 // Possible null reference return.
					var oldProjectPath = reportSettings.PlantDataSettings.ReportFilesProjectRelativePath ?? string.Empty;
					#pragma warning restore CS8603 // Possible null reference return.
					// Leading slashes are stripped, so the displayed "\Reports" compares equal to
					// a stored "Reports" and needs no check.
					var projectPath = GetProjectRelativePath();
					if (!string.Equals(oldProjectPath, projectPath))
					{
						try
						{
							// The return value is discarded. The check depends only on whether
							// this call throws ArgumentException for the path text.
							Path.IsPathRooted(projectPath);
						}
						catch (ArgumentException)
						{
							var mainInst = PlantToolsResources.Msg_InvalidProjectRelativePath_MainInstruction;
							var content0 = PlantToolsResources.Msg_InvalidProjectRelativePath_Content0;
							// A one-element list joins to content0 unchanged. The "|" separator
							// would only appear if more content parts were added.
							var contentT = string.Join(
								"|",
								new List<string>
								{
									content0
								});
							GenericDialog.ShowError(754, mainInst, contentT);
							Log.Error(contentT);

							return false;
						}
					}
				}
				// An empty custom path is rejected whether or not it changed. A non-empty one is
				// checked only if it differs from the stored path.
				if (GetSelectedLocation() == Configuration.PRSettings.Enums.LocationType.Custom)
				{
					// Check Custom Path
					if (string.IsNullOrEmpty(_customPathTxtBox.Text))
					{
						var mainInst = PlantToolsResources.Msg_EmptyCustomPath_MainInstruction;
						var content0 = PlantToolsResources.Msg_EmptyCustomPath_Content0;
						var contentT = string.Join(
							"|",
							new List<string>
							{
								content0
							});
						GenericDialog.ShowError(755, mainInst, contentT);
						Log.Error(contentT);

						return false;
					}

					// check if absolute and relative path are already equal, continue if equal
					#pragma warning disable CS8601 // Possible null reference assignment.
					var oldCustomPath = reportSettings.PlantDataSettings.ReportFilesCustomPath;
					#pragma warning restore CS8601 // Possible null reference assignment.
					// A stored null becomes an empty string, so a null stored path and a blank
					// text box compare as equal below.
					if (oldCustomPath == null)
					{
						oldCustomPath = string.Empty;
					}

					var customPath = _customPathTxtBox.Text ?? string.Empty;
					// UtilGeneral.IsValidPath decides validity, and the dialog stops saving when
					// it returns false.
					if (!string.Equals(oldCustomPath, customPath))
					{
						var isPathValid = UtilGeneral.IsValidPath(customPath);
						if (!isPathValid)
						{
							var mainInst = PlantToolsResources.Msg_InvalidCustomPath_MainInstruction;
							var content0 = PlantToolsResources.Msg_InvalidCustomPath_Content0;
							var contentT = string.Join(
								"|",
								new List<string>
								{
									content0
								});
							GenericDialog.ShowError(756, mainInst, contentT);
							Log.Error(contentT);

							return false;
						}
					}
				}

				return true;
			}

			// Reached only when no shared settings are available. With no project open there is
			// nothing to validate, so the result is true.
			return !Manager.Instance.IsCurrentProjectValid;
		}

		/// <summary>
		/// Save changes to settings.
		/// </summary>
		private void SaveSettingsChanges()
		{
			// Without global settings the method returns at once, and nothing is saved, including
			// the project settings.
			var reportSettings = PlantProjectConfig.SettingsManager.Instance.PRSettings;
			if (reportSettings == null)
			{
				return;
			}

			// Stays null when no valid project is open, so all project-level writes below are
			// skipped.
			Configuration.PRSettings.PRSharedSettings? projectSettings = null;
			if (Manager.Instance.IsCurrentProjectValid)
			{
				projectSettings = PlantProjectConfig.SettingsManager.Instance.PRSharedSettings;
			}

			if (projectSettings != null)
			{
				projectSettings.PlantDataSettings.ReportFilesLocationType = GetSelectedLocation();
				#pragma warning disable CS8602 // Dereference of a possibly null reference.
				var customPath = _customPathTxtBox.Text ?? string.Empty;
				#pragma warning restore CS8602 // Dereference of a possibly null reference.
				projectSettings.PlantDataSettings.ReportFilesCustomPath = customPath;
				projectSettings.PlantDataSettings.ReportFilesProjectRelativePath = GetProjectRelativePath();

				// Colors
				projectSettings.ColorSettings.Status006Color = ((Color)_ngnpoColorCpe.EditValue).ToArgb();
				projectSettings.ColorSettings.Status005Color = ((Color)_gnpoColorCpe.EditValue).ToArgb();

				// Revisions
				projectSettings.RevisionDefinitionEnabled = _cbeVersionRevision_Activate.Checked;
				// The key comes from the selector helper. It is null when that helper was never
				// created.
				projectSettings.RevisionDefinitionKey = _configurationSelectorUtils?.CurrentConfiguration;
			}

			// General
			reportSettings.GeneralSettings.ReportDesigner = GetSelectedReportDesigner();

			// AutoCAD
			var autocadVersion = GetSelectedAutoCADVersion();
			// A changed AutoCAD version is stored only if the user answers Yes. On No, the old
			// version stays, but the remaining settings are still saved.
			if (reportSettings.PlantDataSettings.AutoCADVersion != autocadVersion)
			{
				var mainInst = PlantToolsResources.AutoCADVersionWarning_MainInstruction;
				var content0Line0 = PlantToolsResources.AutoCADVersionWarning_Content0_Line0;
				var content0Line1 = PlantToolsResources.AutoCADVersionWarning_Content0_Line1;
				var content0 = string.Join(
					Environment.NewLine,
					new List<string>
					{
						content0Line0,
						content0Line1
					});
				var contentT = string.Join(
					"|",
					new List<string>
					{
						content0
					});
				// The two warning lines were joined with a newline into one content part.
				var result = GenericDialog.ShowYNQuestion(765, mainInst, contentT);
				if (result == DialogResult.Yes)
				{
					reportSettings.PlantDataSettings.AutoCADVersion = autocadVersion;
				}
			}
			// These four check boxes map one-to-one onto global flags and are written without
			// validation.
			reportSettings.GeneralSettings.CheckPDMDataCache = _checkPDMDataCache.Checked;
			reportSettings.GeneralSettings.RunRefreshBeforeExportPrint = _runRefreshBeforeExportPrintChkBox.Checked;
			reportSettings.GeneralSettings.ExecuteSqlScriptsOnProjectLoad = _runSqlScriptsChkBox.Checked;
			reportSettings.GeneralSettings.AllowSqlScriptsInReports = _allowSqlScriptsInReportsChkBox.Checked;

			// Global settings are saved first. If that save throws, the project save is skipped.
			try
			{
				reportSettings.Save(false);

				if (projectSettings != null)
				{
					projectSettings.Save(false);
				}
			}
			catch (PRException ex)
			{
				// Only PRException is handled here. Any other exception propagates to the OK
				// handler.
				var mainInst = PlantToolsResources.ErrorText;
				GenericDialog.ShowError(766, ex, mainInst);
				Log.Error(ex.Message, ex);

				try
				{
					// reload settings
					PlantProjectConfig.SettingsManager.Instance.PRSettings = null;
					// Clearing PRSettings and calling LoadSettings discards the unsaved in-memory
					// edits by reloading from disk. Errors during that reload are deliberately
					// swallowed.
					Manager.Instance.LoadSettings();
				}
				catch
				{
					// keep ignoring exceptions
				}
			}
		}

		/// <summary>
		/// Turns the displayed path back into the stored form. An empty value is returned
		/// unchanged.
		/// </summary>
		private string GetProjectRelativePath()
		{
			if (string.IsNullOrEmpty(_projectPathTxtBox.Text))
			{
				return _projectPathTxtBox.Text;
			}
			var path = _projectPathTxtBox.Text;
			// Removes every leading separator of either kind. For example, "\/Reports\Pumps"
			// becomes "Reports\Pumps". Separators inside or at the end of the path are kept.
			while (!string.IsNullOrEmpty(path) && (path.StartsWith("\\") || path.StartsWith("/")))
			{
				path = path.Remove(0, 1);
			}
			return path;
		}

		/// <summary>
		/// Custom is the fallback whenever neither General nor Project is checked, including when
		/// the Load handler checked no button at all.
		/// </summary>
		private Configuration.PRSettings.Enums.LocationType GetSelectedLocation()
		{
			if (_repFilesLocGeneralRadioBtn.Checked)
				return Configuration.PRSettings.Enums.LocationType.General;
			if (_repFilesLocProjectRadioBtn.Checked)
				return Configuration.PRSettings.Enums.LocationType.Project;
			return Configuration.PRSettings.Enums.LocationType.Custom;
		}

		/// <summary>
		/// For an unrecognised value, every radio button is left unchanged.
		/// </summary>
		private void SetSelectedLocation(Configuration.PRSettings.Enums.LocationType locationType)
		{
			switch (locationType)
			{
				case Configuration.PRSettings.Enums.LocationType.General:
					_repFilesLocGeneralRadioBtn.Checked = true;
					break;
				case Configuration.PRSettings.Enums.LocationType.Project:
					_repFilesLocProjectRadioBtn.Checked = true;
					break;
				case Configuration.PRSettings.Enums.LocationType.Custom:
					_repFilesLocCustomRadioBtn.Checked = true;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// The radio buttons share one radio group, so at most one is checked and the order of
		/// these tests does not change the result.
		/// </summary>
		private AutoCADVersion GetSelectedAutoCADVersion()
		{
			if (_v2026RadioBtn.Checked)
				return AutoCADVersion.AC2026;
			if (_v2025RadioBtn.Checked)
				return AutoCADVersion.AC2025;
			if (_v2024RadioBtn.Checked)
				return AutoCADVersion.AC2024;
			if (_v2023RadioBtn.Checked)
				return AutoCADVersion.AC2023;
			if (_v2022RadioBtn.Checked)
				return AutoCADVersion.AC2022;
			if (_v2027RadioBtn.Checked)
				return AutoCADVersion.AC2027;
			// If no button is checked (for example, a stored version outside 2022–2027), the
			// result is AC2026. That value differs from the stored one, so OK then shows the
			// version warning.
			return AutoCADVersion.AC2026;
		}

		/// <summary>
		/// Any state other than Normal checked, including neither checked, maps to WithRibbon.
		/// </summary>
		private Configuration.PRSettings.Enums.ReportDesigner GetSelectedReportDesigner()
		{
			if (_normalDesignerRadioBtn.Checked)
			{
				return Configuration.PRSettings.Enums.ReportDesigner.Normal;
			}
			return Configuration.PRSettings.Enums.ReportDesigner.WithRibbon;
		}

		private void SetVisualStyle()
		{
		}

		/// <summary>
		/// Fills the controls from the stored settings. Controls that depend on the project are
		/// filled only when shared settings are available.
		/// </summary>
		private void OnSettingsForm_Load(object sender, EventArgs e)
		{
			// get the report plugin settings
			var reportSettings = PlantProjectConfig.SettingsManager.Instance.PRSettings;
			Configuration.PRSettings.PRSharedSettings? sharedSettings = null;
			if (Manager.Instance.IsCurrentProjectValid)
			{
				sharedSettings = PlantProjectConfig.SettingsManager.Instance.PRSharedSettings;
			}

			// Without global settings the handler returns early, and every control keeps its
			// designer value.
			if (reportSettings == null)
			{
				return;
			}

			// Report Files
			if (sharedSettings != null)
			{
				SetSelectedLocation(sharedSettings.PlantDataSettings.ReportFilesLocationType);
			}

			// Project relative path
			_projectPathTxtBox.Text = string.Empty;

			if (sharedSettings != null)
			{
				if (!string.IsNullOrEmpty(sharedSettings.PlantDataSettings.ReportFilesProjectRelativePath))
				{
					// Shown with a leading backslash for display. GetProjectRelativePath strips it
					// again, so a stored "Reports" appears as "\Reports" and is saved back as
					// "Reports".
					_projectPathTxtBox.Text = @"\" + sharedSettings.PlantDataSettings.ReportFilesProjectRelativePath;
				}
			}
			else
			{
				// With no shared settings the project and custom boxes are cleared. Their groups
				// are disabled in that case anyway.
				_projectPathTxtBox.Text = null;
			}

			// Custom path
			if (sharedSettings != null)
			{
				// The box is overwritten only when a stored path exists.
				if (sharedSettings.PlantDataSettings.ReportFilesCustomPath != null)
				{
					_customPathTxtBox.Text = sharedSettings.PlantDataSettings.ReportFilesCustomPath;
				}
			}
			else
			{
				_customPathTxtBox.Text = null;
			}

			// Project latest Version path
			_generalPathLabel.Text = Manager.ReportFilesGeneralPath();

			// Enable/Disable boxes
			_customPathTxtBox.Enabled = _repFilesLocCustomRadioBtn.Checked;

			// AutoCAD Version
			_v2027RadioBtn.Checked = reportSettings.PlantDataSettings.AutoCADVersion == AutoCADVersion.AC2027;
			// Each radio button is checked only if it equals the stored version, so a version
			// outside this set leaves all six unchecked.
			_v2022RadioBtn.Checked = reportSettings.PlantDataSettings.AutoCADVersion == AutoCADVersion.AC2022;
			_v2023RadioBtn.Checked = reportSettings.PlantDataSettings.AutoCADVersion == AutoCADVersion.AC2023;
			_v2024RadioBtn.Checked = reportSettings.PlantDataSettings.AutoCADVersion == AutoCADVersion.AC2024;
			_v2025RadioBtn.Checked = reportSettings.PlantDataSettings.AutoCADVersion == AutoCADVersion.AC2025;
			_v2026RadioBtn.Checked = reportSettings.PlantDataSettings.AutoCADVersion == AutoCADVersion.AC2026;

			// Report Designer
			_normalDesignerRadioBtn.Checked = reportSettings.GeneralSettings.ReportDesigner == Configuration.PRSettings.Enums.ReportDesigner.Normal;
			_ribbonDesignerRadioBtn.Checked = reportSettings.GeneralSettings.ReportDesigner == Configuration.PRSettings.Enums.ReportDesigner.WithRibbon;

			// Colors
			_ngnpoColorCpe.Properties.AutomaticColor = Color.FromArgb(Configuration.BaseData.SettingsColors.DefaultStatus006Color);
			// The editors' automatic colour is set to the built-in defaults, so choosing
			// "automatic" gives the default status colour.
			_gnpoColorCpe.Properties.AutomaticColor = Color.FromArgb(Configuration.BaseData.SettingsColors.DefaultStatus005Color);
			if (sharedSettings != null)
			{
				// The stored ARGB integers are converted back into Color values.
				// SaveSettingsChanges relies on these values when it casts EditValue back to
				// Color.
				_ngnpoColorCpe.EditValue = Color.FromArgb(sharedSettings.ColorSettings.Status006Color);
				_gnpoColorCpe.EditValue = Color.FromArgb(sharedSettings.ColorSettings.Status005Color);
			}
			else
			{
				// A fresh SettingsColors instance supplies the default colours when no project
				// settings exist.
				var defaultSettingsColors = new Configuration.BaseData.SettingsColors();
				_ngnpoColorCpe.EditValue = Color.FromArgb(defaultSettingsColors.Status006Color);
				_gnpoColorCpe.EditValue = Color.FromArgb(defaultSettingsColors.Status005Color);
			}

			// General
			_checkPDMDataCache.Checked = reportSettings.GeneralSettings.CheckPDMDataCache;
			_runRefreshBeforeExportPrintChkBox.Checked = reportSettings.GeneralSettings.RunRefreshBeforeExportPrint;
			_runSqlScriptsChkBox.Checked = reportSettings.GeneralSettings.ExecuteSqlScriptsOnProjectLoad;
			_allowSqlScriptsInReportsChkBox.Checked = reportSettings.GeneralSettings.AllowSqlScriptsInReports;

			// ToolTips
			_toolTip.SetToolTip(_generalPathLabel, _generalPathLabel.Text);

			// "Default Data Source" group is hidden
			_grpDefaultDataSource.Visible = false;

			// Revisions
			bool projectRevisionDefinitionEnabled = false;
			if (sharedSettings != null)
			{
				var revisionSettingsUsedToDisplay = sharedSettings.RevisionSettings;
				projectRevisionDefinitionEnabled = sharedSettings.RevisionDefinitionEnabled;
			}
			else
			{
				var revisionSettingsUsedToDisplay = new Configuration.RevisionSettings.RevisionsSettings();
			}

			// activate Versions/Revisions
			_cbeVersionRevision_Activate.Checked = projectRevisionDefinitionEnabled;
			// set the Enabled for other controls
			if (!_cbeVersionRevision_Activate.Checked)
			{
				OnVersionRevision_Activate_CheckedChanged(null, EventArgs.Empty);
			}

			// Configuration Selector
			if (Manager.Instance.IsCurrentProjectValid)
			{
				// This repeats the constructor's key update, in case the shared settings changed
				// between construction and Load.
				if (sharedSettings != null)
				{
					// initialize the project revision definition definition if needed
					sharedSettings.UpdateRevisionDefinitionKey(out bool isUpdated);
					if (isUpdated)
					{
						// the revision definition key has been auto-update so save it
						sharedSettings.Save(false);
					}

					// call the SelectedIndex_Changed event to initialize the revision definition
					string configurationSelectorValue = sharedSettings.RevisionDefinitionKey;
					// A blank stored key falls back to the application name as the configuration
					// to select.
					if (string.IsNullOrWhiteSpace(configurationSelectorValue))
					{
						configurationSelectorValue = PlantToolsResources.ApplicationPR_Name;
					}

					// Hands the key to the helper so the selector shows that configuration when
					// the dialog opens.
					_configurationSelectorUtils?.OnConfigurationSelector_SelectedIndexChanged(configurationSelectorValue);
				}

				// The constructor has already subscribed, and removing first keeps the handler
				// from firing twice per selection.
				_cbeConfigurationSelector.SelectedIndexChanged -= OnConfigurationSelector_SelectedIndexChanged;
				_cbeConfigurationSelector.SelectedIndexChanged += OnConfigurationSelector_SelectedIndexChanged;
			}
		}

		/// <summary>
		/// The custom path can be edited only while its radio button is checked.
		/// </summary>
		private void OnRepFilesLocCustomRadioBtn_CheckedChanged(object sender, EventArgs e)
		{
			// Custom
			_customPathTxtBox.Enabled = _repFilesLocCustomRadioBtn.Checked;
		}

		/// <summary>
		/// Whichever way the Project button changes, the project path box stays disabled, so the
		/// path is shown here but not edited.
		/// </summary>
		private void OnRepFilesLocProjectRadioBtn_CheckedChanged(object sender, EventArgs e)
		{
			// Project
			_projectPathTxtBox.Enabled = false;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Runs validation, then the file copy, then the save, in that order inside an optional
		/// collaboration session, and finally closes the form with OK.
		/// </summary>
		private void OnOkBtn_Click(object sender, EventArgs e)
		{
			// if something is not valid, stop here
			if (!AreChangesValid())
				return;

			// CollaborationUtils may be null, in which case the project is treated as a
			// non-collaboration project.
			var collaborationUtils = PlantProjectConfig.SettingsManager.Instance.CollaborationUtils;
			bool isCollaborationProject = collaborationUtils?.IsCollaborationProject() == true;
			// Records whether the cloud CLI is already running for this process. A session is
			// opened and closed here only if it was not.
			bool wasCliMode = CloudCliConsole.IsReady(System.Diagnostics.Process.GetCurrentProcess().Id);
			try
			{
				// The session spans both the copy and the save, so both write through the same
				// session.
				if (isCollaborationProject && !wasCliMode)
				{
					collaborationUtils!.Start(Manager.Instance.CurrentAutoCADVersion);
				}

				// Copy report configs if needed
				CopyReportConfigs();

				// Saving settings should happen after copying report configs
				SaveSettingsChanges();
			}
			finally
			{
				// Uses the same test as the start, so only a session this handler opened is
				// closed, even if the copy or save threw.
				if (isCollaborationProject && !wasCliMode)
				{
					collaborationUtils!.Close();
				}
			}

			// Close window
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Copy report configurations over to a new location if one is needed
		/// </summary>
		private void CopyReportConfigs()
		{
			// Without a valid project there is no stored location, so General is assumed as the
			// source.
			var oldLocation = Configuration.PRSettings.Enums.LocationType.General; // default to general
			if (Manager.Instance.IsCurrentProjectValid)
			{
				oldLocation = PlantProjectConfig.SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType;
			}

			var newLocation = GetSelectedLocation();
			// If the location type did not change, no files move.
			if (oldLocation == newLocation)
			{
				return;
			}

			// Must cancel current operation if the user wanted to copy to project folder but there is no project opened
			if (!IsProjectAvailableForCopy(oldLocation, newLocation))
			{
				// Both a Project source and a Project target need an existing project folder.
				// Without one, the user is told and nothing is copied.
				ShowSelectAProjectFirstDialog();
				return;
			}

			// oldFiles holds report names without extensions. Each name expands to an .rcf file
			// plus layout files during the copy.
			var oldDirectory = Manager.Instance.GetCurrentReportFilesDirectory();
			var oldFiles = Manager.Instance.GetAvailableReportConfigs();

			// There's no reports to copy
			if (oldFiles.Count == 0)
			{
				return;
			}

			// Open report zip here because we want to avoid opening and closing the zip multiple times during file copy
			if (!PlantProjectConfig.SettingsManager.Instance.OpenZipFile())
			{
				// If the zip cannot be opened, the method returns before the try block, so the
				// close call is never reached.
				return;
			}

			// The finally block closes the zip on every path, including when an exception is
			// thrown while copying.
			try
			{
				// Get the path to the new location
				var newDirectory = GetNewDirectoryPath(newLocation);

				// Find duplicate files
				var duplicateFiles = GetDuplicateFileNames(oldFiles.Cast<string>(), newDirectory, newLocation);

				bool isSyncRequired;
				// Without duplicates everything is copied directly. Otherwise the user chooses how
				// conflicts are handled.
				if (duplicateFiles.Count == 0)
				{
					// No duplicates copy everything
					isSyncRequired = HandleCopyWithNoDuplicates(oldFiles, oldDirectory, newDirectory, newLocation);
				}
				else
				{
					// There are duplicates; ask user what to do
					isSyncRequired = HandleCopyWithDuplicates(oldFiles, duplicateFiles, oldDirectory, newDirectory, newLocation);
				}

				// Update settings location
				if (Manager.Instance.IsCurrentProjectValid)
				{
					// Runs even when the duplicates dialog was cancelled. Only the collection sync
					// below depends on whether anything was copied.
					PlantProjectConfig.SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType = newLocation;
				}

				// Sync if necessary
				FinalizeCollectionSync(newDirectory, isSyncRequired);
			}
			finally
			{
				PlantProjectConfig.SettingsManager.Instance.CloseZipFile();
			}
		}

		/// <summary>
		/// Returns true without a project when neither side is Project. For example, General to
		/// Custom needs no project.
		/// </summary>
		private static bool IsProjectAvailableForCopy(
			Configuration.PRSettings.Enums.LocationType oldLocation,
			Configuration.PRSettings.Enums.LocationType newLocation)
		{
			// If the destination isn't the project folder, the project doesn't need to be opened
			if (newLocation != Configuration.PRSettings.Enums.LocationType.Project
				&& oldLocation != Configuration.PRSettings.Enums.LocationType.Project)
			{
				return true;
			}

			// In case of project folder target, we need a valid project opened
			var projFolder = PlantProject_.ProjectFolderPath;
			// The project folder counts as available only if its path is set and the directory
			// exists on disk.
			return !string.IsNullOrEmpty(projFolder)
				&& Directory.Exists(projFolder);
		}

		/// <summary>
		/// Resolves the target directory for the selected location type. An unknown type throws
		/// instead of returning a path.
		/// </summary>
		private string GetNewDirectoryPath(Configuration.PRSettings.Enums.LocationType newLocation)
		{
			switch (newLocation)
			{
				case Configuration.PRSettings.Enums.LocationType.General:
					return Manager.ReportFilesGeneralPath();

				case Configuration.PRSettings.Enums.LocationType.Project:
					return Manager.Instance.ReportFilesProjectPath()!;

				case Configuration.PRSettings.Enums.LocationType.Custom:
					// The custom target comes from the text box as typed. AreChangesValid has
					// already rejected it if it was empty or invalid.
					var customPath = _customPathTxtBox.Text ?? string.Empty;
					return Manager.Instance.ReportFilesCustomPath(customPath)!;

				default:
					// This should never happen
					throw new ArgumentOutOfRangeException(nameof(newLocation), "Unsupported location type.");
			}
		}

		private static bool IsCollaborationProject(Configuration.PRSettings.Enums.LocationType newLocation)
		{
			if (newLocation != Configuration.PRSettings.Enums.LocationType.Project)
			{
				return false; // Only project folder can be a cloud folder
			}
			var projFolder = PlantProject_.ProjectFolderPath;
			if (string.IsNullOrEmpty(projFolder) || !Directory.Exists(projFolder))
			{
				return false; // Project folder is not available
			}
			var projectFilePath = Path.GetDirectoryName(Manager.Instance.CurrentProjectManagers[0].FilePath);
			var isCollaborationProject = Utils.IsCollaborationProject(projectFilePath);
			if (isCollaborationProject)
			{
				PlantProjectConfig.SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(projectFilePath, true);
			}
			return isCollaborationProject;
		}

		private SplashScreenManager ShowWaitForm(string description)
		{
			var splashScreenManager = new SplashScreenManager (this, typeof(WaitFormDlg), true, true, false);
			splashScreenManager.ShowWaitForm();
			splashScreenManager.SetWaitFormLocation(Bounds);
			splashScreenManager.SetWaitFormCaption(PlantToolsResources.PT_WaitForm_PleaseWait);
			splashScreenManager.SetWaitFormDescription(description);
			return splashScreenManager;
		}

		/// <summary>
		/// Returns the old report names that also exist in the target. For example, old {A, B} and
		/// target {B, C} give {B}. Comparison uses the default case-sensitive string equality.
		/// </summary>
		private static HashSet<string> GetDuplicateFileNames(
			IEnumerable<string> oldFiles,
			string newDirectory,
			Configuration.PRSettings.Enums.LocationType newLocation)
		{
			// The second argument is true only for a Project target, so the listing is read the
			// way that location stores its files.
			var newFiles = new HashSet<string>(Manager.Instance.GetAvailableReportConfigs(newDirectory, newLocation == Configuration.PRSettings.Enums.LocationType.Project).Cast<string>());
			var duplicateFiles = new HashSet<string>();
			foreach (var oldFileName in oldFiles)
			{
				// Check for file conflict in the new directory
				if (newFiles.Contains(oldFileName))
				{
					duplicateFiles.Add(oldFileName);
				}
			}
			return duplicateFiles;
		}

		/// <summary>
		/// Copies every report with overwrite set and no name prefix. It always returns true, so
		/// the collection is always resynced afterwards.
		/// </summary>
		private bool HandleCopyWithNoDuplicates(
			StringCollection oldFiles,
			string oldDirectory,
			string newDirectory,
			Configuration.PRSettings.Enums.LocationType newLocation)
		{
			var newFilePrefix = string.Empty;

			// Ensure target directory exists when moving to a non-project location
			if (newLocation != Configuration.PRSettings.Enums.LocationType.Project)
			{
				// Project targets are written into the project zip by CopyFile, so only other
				// targets need a real directory.
				Directory.CreateDirectory(newDirectory);
			}

			foreach (var oldFileName in oldFiles)
			{
				CopySingleReportSet(oldFileName, oldDirectory, newDirectory, newFilePrefix, true, newLocation);
			}

			return true;
		}

		/// <summary>
		/// Copies the .rcf, the main layout and the revision layout for one report name. When a
		/// plain layout is missing, the highest-versioned layout file is used instead.
		/// </summary>
		private void CopySingleReportSet(
			string reportName,
			string oldDirectory,
			string newDirectory,
			string newFilePrefix,
			bool overwrite,
			Configuration.PRSettings.Enums.LocationType newLocation)
		{
			// Only the extension is needed, so the out value is discarded.
			string reportLayoutExtension = Configuration.PlantReporterConfig.ReportLayoutTemplate.GetReportLayoutExtension(out string _);
			// Example: "MyReport.rcf"
			var oldConfig = Path.Combine(oldDirectory, reportName + ".rcf");
			var newConfig = Path.Combine(newDirectory, newFilePrefix + reportName + ".rcf");
			if (File.Exists(oldConfig))
			{
				CopyFile(oldConfig, newConfig, overwrite, newLocation);
			}
			// Example: "MyReport.layout"
			var oldLayout = Path.Combine(oldDirectory, reportName + reportLayoutExtension);
			var newLayout = Path.Combine(newDirectory, newFilePrefix + reportName + reportLayoutExtension);
			if (File.Exists(oldLayout))
			{
				CopyFile(oldLayout, newLayout, overwrite, newLocation);
			}
			else
			{
				// Without an unversioned layout, the highest-versioned file is used. Its versioned
				// file name is kept in the copy.
				FindAndCopyLatestLayoutFile(reportName, oldDirectory, newDirectory, newFilePrefix, overwrite, newLocation);
			}

			// Example: "MyReport.revlayout.layout"
			var oldRevisionLayout = Path.Combine(oldDirectory, reportName + Configuration.PlantReporterConfig.ReportLayoutTemplate.GetReportLayoutExtension(out string _, ".revlayout."));
			var newRevisionLayout = Path.Combine(newDirectory, newFilePrefix + reportName + Configuration.PlantReporterConfig.ReportLayoutTemplate.GetReportLayoutExtension(out string _, ".revlayout."));
			if (File.Exists(oldRevisionLayout))
			{
				CopyFile(oldRevisionLayout, newRevisionLayout, overwrite, newLocation);
			}
			else
			{
				FindAndCopyLatestLayoutFile(reportName, oldDirectory, newDirectory, newFilePrefix, overwrite, newLocation, ".revlayout.");
			}
		}

		/// <summary>
		/// Searches only the top level of the old directory. If no file matches, nothing is copied.
		/// </summary>
		private static void FindAndCopyLatestLayoutFile(
			string reportName,
			string oldDirectory,
			string newDirectory,
			string newFilePrefix,
			bool overwrite,
			Configuration.PRSettings.Enums.LocationType newLocation,
			string? baseExtension = null)
		{
			baseExtension = baseExtension ?? ".layout.";

			// The default base ".layout." covers main layouts. Callers pass ".revlayout." for
			// revision layouts.
			var searchPattern = reportName + Configuration.PlantReporterConfig.ReportLayoutTemplate.GetFindReportLayoutExtension(baseExtension);
			// Example: "MyReport.*.layout"
			var oldLayoutFiles = Directory.GetFiles(
				oldDirectory,
				searchPattern,
				SearchOption.TopDirectoryOnly);
			if (oldLayoutFiles.Length == 0)
			{
				return;
			}

			// The comparison is strictly greater, so a file whose version is 0.0 or does not parse
			// is never chosen.
			var latestVersion = new Version(0, 0);
			string? latestLayoutFilePath = null;

			foreach (var layoutPath in oldLayoutFiles)
			{
				var match = Configuration.PlantReporterConfig.ReportLayoutTemplate.BuildFileVersionRegex(baseExtension).Match(layoutPath);
				// Versions compare numerically per component, so 1.10 beats 1.2. If two files have
				// the same version, the first one found wins.
				if (Version.TryParse(match.Groups["version"].Value, out var parsedVersion)
					&& parsedVersion > latestVersion)
				{
					latestVersion = parsedVersion;
					latestLayoutFilePath = layoutPath;
				}
			}

			if (latestLayoutFilePath != null)
			{
				// The copy keeps the source's versioned file name and only adds the prefix.
				var newLayoutName = newFilePrefix + Path.GetFileName(latestLayoutFilePath);
				var newLayoutPath = Path.Combine(newDirectory, newLayoutName);
				CopyFile(latestLayoutFilePath, newLayoutPath, overwrite, newLocation);
			}
		}

		/// <summary>
		/// Returns true only if at least one file of any report was written. A cancelled dialog
		/// returns false and copies nothing.
		/// </summary>
		private bool HandleCopyWithDuplicates(
			StringCollection oldFiles,
			HashSet<string> duplicateFiles,
			string oldDirectory,
			string newDirectory,
			Configuration.PRSettings.Enums.LocationType newLocation)
		{
			// The integer from the dialog is cast directly: 0, 1 and 2 become Override,
			// RenameAndCopy and IgnoreDuplicates, and -1 becomes Cancel.
			var msgResult = (DuplicateFileAction)ShowDealWithExistingFilesDialog(oldDirectory, newDirectory);
			if (msgResult == DuplicateFileAction.Cancel)
			{
				return false; // Ignore actions for the rest of the method
			}

			// One successful copy anywhere is enough to require a sync of the collection.
			bool isSyncRequired = false;
			foreach (var reportName in oldFiles)
			{
			   if (ProcessReportFile(reportName, msgResult, duplicateFiles, oldDirectory, newDirectory, newLocation))
			   {
					isSyncRequired = true; // For all the files
			   }
			}
			return isSyncRequired;
		}

		/// <summary>
		/// Builds the target names for the chosen action and copies one report's three files.
		/// Unlike CopySingleReportSet, it has no fallback to versioned layout files.
		/// </summary>
		private bool ProcessReportFile(
			string reportName,
			DuplicateFileAction action,
			HashSet<string> duplicateFiles,
			string oldDirectory,
			string newDirectory,
			Configuration.PRSettings.Enums.LocationType newLocation)
		{
			var oldReportLayout = Path.Combine(oldDirectory, reportName + Configuration.PlantReporterConfig.ReportLayoutTemplate.GetReportLayoutExtension(out string _));
			var oldRevisionLayout = Path.Combine(oldDirectory, reportName + Configuration.PlantReporterConfig.ReportLayoutTemplate.GetReportLayoutExtension(out string _, ".revlayout."));

			// Only Override turns overwrite on. The other actions never replace an existing file
			// outside the project zip.
			bool overwrite = false;
			string newConfig, newReportLayout, newRevisionLayout;

			switch (action)
			{
				case DuplicateFileAction.Override:
					newConfig = Path.Combine(newDirectory, reportName + ".rcf");
					newReportLayout = Path.Combine(newDirectory, reportName + PlantProjectConfig.Configs.PlantReporterConfig.ReportLayoutTemplate.GetReportLayoutExtension(out string _));
					newRevisionLayout = Path.Combine(newDirectory, reportName + PlantProjectConfig.Configs.PlantReporterConfig.ReportLayoutTemplate.GetReportLayoutExtension(out string _, ".revlayout."));
					overwrite = true;
					break;

				case DuplicateFileAction.RenameAndCopy:
					// Only names that clash get the suffix. For example, a duplicate "Pumps"
					// becomes "Pumps-Copy.rcf", while a name with no clash is copied unchanged.
					var copyConfigPostfix = duplicateFiles.Contains(reportName) ? "-Copy" : "";
					newConfig = Path.Combine(newDirectory, reportName + copyConfigPostfix + ".rcf");
					newReportLayout = Path.Combine(newDirectory, reportName + copyConfigPostfix + PlantProjectConfig.Configs.PlantReporterConfig.ReportLayoutTemplate.GetReportLayoutExtension(out string _));
					newRevisionLayout = Path.Combine(newDirectory, reportName + copyConfigPostfix + PlantProjectConfig.Configs.PlantReporterConfig.ReportLayoutTemplate.GetReportLayoutExtension(out string _, ".revlayout."));
					break;

				case DuplicateFileAction.IgnoreDuplicates:
					// Clashing reports are skipped entirely and do not count towards the sync.
					if (duplicateFiles.Contains(reportName))
					{
						return false; // Skip this file entirely
					}
					newConfig = Path.Combine(newDirectory, reportName + ".rcf");
					newReportLayout = Path.Combine(newDirectory, reportName + PlantProjectConfig.Configs.PlantReporterConfig.ReportLayoutTemplate.GetReportLayoutExtension(out string _));
					newRevisionLayout = Path.Combine(newDirectory, reportName + PlantProjectConfig.Configs.PlantReporterConfig.ReportLayoutTemplate.GetReportLayoutExtension(out string _, ".revlayout."));
					break;

				default:
					return false; // Unknown action, do nothing
			}

			// Becomes true if any of the three copies succeeds. A missing source file counts as
			// not copied.
			bool anyCopied = false;
			string oldConfig = Path.Combine(oldDirectory, reportName + ".rcf");
			// The | does not short-circuit: the layout copy is attempted whether or not the .rcf
			// copy succeeds.
			if (CopyFile(oldConfig, newConfig, overwrite, newLocation)
				| CopyFile(oldReportLayout, newReportLayout, overwrite, newLocation))
			{
				anyCopied = true;
			}

			// Handle optional revision layout file
			if (CopyFile(oldRevisionLayout, newRevisionLayout, overwrite, newLocation))
			{
				// The revision layout is optional. Copying it alone is still enough to require a
				// sync.
				anyCopied = true;
			}

			return anyCopied;
		}

		/// <summary>
		/// Copies/writes the source file to the destination path.
		/// </summary>
		/// <param name="sourcePath">Path to the source file.</param>
		/// <param name="destPath">Path to the destination file.</param>
		/// <param name="overwrite">Set to true to overwrite files if they already exist.</param>
		/// <param name="newLocation">Location type of the destination path.</param>
		/// <returns>True if the file was copied or written.</returns>
		private static bool CopyFile(string sourcePath, string destPath, bool overwrite, Configuration.PRSettings.Enums.LocationType newLocation)
		{
			// Doesn't exist, nothing to copy.
			if (!File.Exists(sourcePath))
			{
				// A missing source file returns false instead of throwing.
				return false;
			}

			// Write within zip archive for the project config folder.
			if (newLocation == Configuration.PRSettings.Enums.LocationType.Project)
			{
				// For Project targets the source is read as UTF-8 text and added to the project
				// zip. This branch ignores the overwrite flag and always returns true.
				var projZipFileManager = new PTZipFileManager(PlantProject_.ProjectFolderPath!);
				projZipFileManager.AddFileToZip(destPath, File.ReadAllText(sourcePath, Encoding.UTF8));
				return true;
			}

			// Check for existing file and overwrite setting.
			if (!overwrite && File.Exists(destPath))
			{
				// Without overwrite, an existing target file is left untouched and reported as not
				// copied.
				return false;
			}

			// Copy the file 
			PlantToolsCommon.Utils.FileCopy(sourcePath, destPath, overwrite);
			// Reached only after the copy call returns.
			return true;
		}

		/// <summary>
		/// Points the report collection at the new directory and rebuilds it, but only when at
		/// least one file was copied.
		/// </summary>
		private static void FinalizeCollectionSync(string newDirectory, bool isSyncRequired)
		{
			if (!isSyncRequired)
			{
				return;
			}

			// Update sync location to new directory
			Configuration.PlantReporterConfig.ReportConfigurationCollection.ConfigurationCollectionFolder = newDirectory;
			PlantProjectConfig.SettingsManager.Instance.ReportConfigurationCollection = null; // Force reload of collection settings to update cached folder path
			// Reading the property after setting it to null yields a collection built for the new
			// folder.
			var collectionSettings = PlantProjectConfig.SettingsManager.Instance.ReportConfigurationCollection;
			if (collectionSettings == null)
			{
				return; // Should never null at this point
			}

			// Sync files to new location
			collectionSettings.Sync();
			// Sync runs before Save, so the saved collection reflects the files in the new
			// location.
			collectionSettings.Save(true);
		}

		private void ShowSelectAProjectFirstDialog()
		{
			var mainInst = PlantToolsResources.RCFCopy_SelectProjectDialog_MainInstr;
			var content0 = PlantToolsResources.RCFCopy_SelectProjectDialog_Content0;
			var content1 = PlantToolsResources.RCFCopy_SelectProjectDialog_Content1;
			// The two content parts are joined with "|" so the dialog receives them as separate
			// parts.
			var contentT = string.Join(
				"|",
				new List<string>
				{
					content0,
					content1
				});

			GenericDialog.ShowInfo(1261, this, mainInst, contentT);
		}

		/// <summary>
		/// Builds the duplicate-files task dialog and returns its raw integer result, which
		/// HandleCopyWithDuplicates casts to DuplicateFileAction.
		/// </summary>
		private int ShowDealWithExistingFilesDialog(string oldDirectory, string newDirectory)
		{
			var mainInst = PlantToolsResources.RCFCopy_DuplicateFilesDialog_MainInstr;

			var content0Line0 = string.Format(
				PlantToolsResources.RCFCopy_DuplicateFilesDialog_ContentLine0,
				oldDirectory, newDirectory);

			var content0Line1 = string.Format(
				PlantToolsResources.RCFCopy_DuplicateFilesDialog_ContentLine1,
				newDirectory);

			var content0Line2 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_ContentLine2;

			var content0 = string.Join(
				Environment.NewLine,
				new List<string>
				{
					content0Line0,
					content0Line1,
					content0Line2
				});

			var icons = GenericDialogIcons.Warning;
			var expInfo = PlantToolsResources.RCFCopy_DuplicateFilesDialog_ExpandedInfo;
			var taskButTitle0Line0 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons0Line0;
			var taskButTitle0Line1 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons0Line1;
			var taskButTitle0 = string.Join(
				Environment.NewLine,
				new List<string>
				{
					taskButTitle0Line0,
					taskButTitle0Line1
				});
			var taskButText0Line0 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons1Line0;
			var taskButText0Line1 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons1Line1;
			var taskButText0 = string.Join(
				Environment.NewLine,
				new List<string>
				{
					taskButText0Line0,
					taskButText0Line1
				});
			var taskButTitle1Line0 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons2Line0;
			var taskButTitle1Line1 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons2Line1;
			var taskButTitle1 = string.Join(
				Environment.NewLine,
				new List<string>
				{
					taskButTitle1Line0,
					taskButTitle1Line1
				});

			var taskButTitle2Line0 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons3Line0;
			var taskButTitle2Line1 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons3Line1;
			var taskButTitle2 = string.Join(
				Environment.NewLine,
				new List<string>
				{
					taskButTitle2Line0,
					taskButTitle2Line1
				});

			// The four button strings are joined with "|". The first three are each a two-line
			// string joined with a newline.
			var taskButtonTexts = string.Join(
				"|",
				new List<string>
				{
					taskButTitle0,
					taskButText0,
					taskButTitle1,
					taskButTitle2
				});

			// Selection 0 is preselected, and the dialog's check box is shown.
			int defaultRadio = 0;
			bool showCheckBox = true;
			var result = GenericDialog.ShowTaskBox(
				GenericDialogId.ID_1263,
				-1,
				this,
				null,
				mainInst,
				content0,
				icons,
				expInfo,
				null,
				GenericDialogIcons.Information,
				false,
				taskButtonTexts,
				defaultRadio,
				showCheckBox);

			return result;
		}

		/// <summary>
		/// Closes the form without validating or saving anything.
		/// </summary>
		private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
			Close();
        }

		private void OnVersionRevision_Activate_CheckedChanged(object? sender, EventArgs e)
		{
		}

		private string? CurrentConfiguration { get; set; }

		/// <summary>
		/// Stores a valid selected key in the in-memory shared settings. It is saved only if
		/// SaveSettingsChanges later saves them.
		/// </summary>
		private void OnConfigurationSelector_SelectedIndexChanged(object? sender, EventArgs e)
		{
			try
			{
				if (_configurationSelectorUtils != null)
				{
					string selectedConfiguration = _configurationSelectorUtils.OnConfigurationSelector_SelectedIndexChanged();
					// Invalid keys are ignored, so the previous key stays in place.
					if (_configurationSelectorUtils.IsValidConfigurationKey(selectedConfiguration))
					{
						CurrentConfiguration = selectedConfiguration;
						Configuration.PRSettings.PRSharedSettings? sharedSettings = null;
						if (Manager.Instance.IsCurrentProjectValid)
						{
							sharedSettings = PlantProjectConfig.SettingsManager.Instance.PRSharedSettings;
						}

						if (sharedSettings != null)
						{
							// The key is read back from the helper's CurrentConfiguration rather
							// than from the returned string.
							sharedSettings.RevisionDefinitionKey =
								_configurationSelectorUtils.CurrentConfiguration;
						}

					}
				}
			}
			catch (Exception ex)
			{
				// Any failure is logged and then rethrown, so the exception still reaches the
				// caller.
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Draws each header caption 3 pixels in from its bounds, in grey text for disabled pages
		/// and in the page's own fore colour otherwise.
		/// </summary>
		private void OnTabControl_CustomDrawHeaderButton(object sender, HeaderButtonCustomDrawEventArgs e)
		{
			var tabControl = sender as XtraTabControl;
			var tab = tabControl!.TabPages[e.Button.Index];

			// Check if tab is enabled or not to paint gray if disabled
			if (!tab.Enabled)
			{
				using var brush = new SolidBrush(SystemColors.GrayText);
				// Both branches dispose their brush at the end of the branch through the using
				// declaration.
				e.Graphics.DrawString(tab.Text, tab.Font, brush, e.Bounds.X + 3, e.Bounds.Y + 3);
			}
			else
			{
				using var brush = new SolidBrush(tab.ForeColor);
				e.Graphics.DrawString(tab.Text, tab.Font, brush, e.Bounds.X + 3, e.Bounds.Y + 3);
			}
		}

		/// <summary>
		/// Disabled pages stay unreachable by clicking, because their selection is cancelled.
		/// </summary>
		private void OnTabControl_Selecting(object sender, TabPageCancelEventArgs e)
		{
			// Check if tab is enabled or not to prevent selecting it when disabled
			if (!e.Page.Enabled)
			{
				e.Cancel = true; // Cancel the tab select
			}
		}
		#endregion

		#region Help

		/// <summary>
		/// Displays help for SettingsForm.
		/// </summary>
		private void OnSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// F1 and the title-bar help button both go through ShowHelp.
			ShowHelp();
		}

		/// <summary>
		/// Displays help when the help button is clicked.
		/// </summary>
		private void OnSettingsForm_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			ShowHelp();
		}

		/// <summary>
		/// Displays the context-sensitive help.
		/// </summary>
		private void ShowHelp()
		{
			// Tries the help viewer first, then falls back to starting the help source as a
			// process. If both fail, nothing is shown and no error is reported.
			var helpSource = PlantToolsResources.PRSettingsForm_HelpSource;
			try
			{
				HelpViewer.ShowHelp(helpSource);
			}
			catch (Exception)
			{
				// fall back to opening the help source directly
				try
				{
					// Errors here are swallowed, for example when no help file exists.
					System.Diagnostics.Process.Start(helpSource);
				}
				catch (Exception)
				{
					// can occur if there is no help file
				}
			}
		}
		#endregion

	}
}
