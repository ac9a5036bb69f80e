/*
 * Dialog that hosts the link configurations control for a given project and link manager. The
 * constructor hooks language changes, localizes the texts, applies a skin, and passes the project
 * to the control. Skin handling depends on whether the code runs inside the stand-alone
 * executable: only then do the preferred and registry skin names apply, otherwise the default
 * DevExpress skin is used. Form location and size are exposed as serializable properties, so the
 * workspace manager can restore them from a per-form XML file on Load and save them on close. Help
 * goes to the help viewer, with a shell launch of the URL as fallback.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PluginUtils.PlantLink;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsAllModule;
using System.Runtime.Versioning;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.Utils;
using DevExpress.Utils.Animation;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors;
using log4net;

namespace FenroNor.PlantDataManager
{
	public partial class LinkConfigurationsForm : XtraFormWithHelpButton, IXtraSerializable
	{
		private readonly Boolean _isInsideExe;
		private ILinkConfigurationsManager _linksMng;

		private static ILog Log => LogHelper.Log();

		public LinkConfigurationsForm(IPlantProject_ project, ILinkConfigurationsManager linksMng)
		{
			_linksMng = linksMng;
			// Removing before adding keeps a single subscription to the static event; FormClosed
			// removes it again.
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

			InitializeComponent();

			// For some reason it is necessary to re-subscribe the event 
			// so that it works correctly
			Activated -= OnLinkConfigurationsForm_Activated;
			Activated += OnLinkConfigurationsForm_Activated;

			Localize();
			// Read once, so the skin behaviour stays fixed for the lifetime of the form.
			_isInsideExe = AllModuleSettings.IsInsideExe;
			SetCurrentSkin();

			// Set before the project is handed to the control.
			_linkConfigurationsUserControl.AllowAddingNewPropertiesForMappedFields = false;
			_linkConfigurationsUserControl.SetCurrentProject(project, linksMng);
		}
		
		private void Localize()
		{
			// Text
			Text = PlantToolResources.Resources.PlantToolsResources.LinkConfigurations;

			_btnClose.Text = PlantToolResources.Resources.PlantToolsResources.Close;

			_linkConfigurationsUserControl.Localize();
		}

		private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}

		private void OnCloseBtn_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void OnCurrentSkinChanged(object sender, SkinEventArgs e)
		{
			SetCurrentSkin();
		}

		private void SetCurrentSkin()
		{
			if (_isInsideExe)
			{
				if (!String.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
				{
					DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
					DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
				}
				else
				{
					DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
					DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
				}
			}
			else
			{
				DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
				DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
			}

			Refresh();
		}

		private void OnLinkConfigurationsForm_Activated(object sender, EventArgs e)
		{
			// Removed and re-added on each activation so the static skin event never holds this
			// form twice.
			PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;

			if (_isInsideExe)
			{
				String externalSkinName = LookAndFeel.SkinName;
				String registrySkinName = SkinStyleManager.GetSkinNameFromRegistry();
				// The registry skin wins only when it is set and differs from the form's current
				// skin; it is then also stored as the preferred skin.
				if (!String.IsNullOrEmpty(registrySkinName) && !externalSkinName.Equals(registrySkinName))
				{
					SkinStyleManager.Instance.PreferedSkin = registrySkinName;
					DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(registrySkinName);
				}

				PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;
			}
			else
			{
				DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
			}

			Refresh();
		}

		/// <summary>
		/// Handle location of form
		/// </summary>
		[XtraSerializableProperty]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Point Location
		{
			get => base.Location;
			set
			{
				// A restored position that lies off every screen is ignored, so the form keeps its
				// CenterParent start position.
				if (FormPositionUtils.IsOnScreen(value))
					base.Location = value;
			}
		}

		/// <summary>
		/// Handle size of form
		/// </summary>
		[XtraSerializableProperty]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size Size
		{
			get => base.Size;
			set
			{
				base.Size = value;
			}
		}

		public void OnEndDeserializing(string restoredVersion)
		{ }

		public void OnEndSerializing()
		{ }

		public void OnStartDeserializing(LayoutAllowEventArgs e)
		{
		}

		public void OnStartSerializing()
		{ }

		private string WorkspaceModulKey => "PDM_EXE";
		/// <summary>
		/// With the form Name "LinkConfigurationsForm" this yields
		/// "PDM_EXE.LinkConfigurationsForm.xml" under the general workspace folder.
		/// </summary>
		private string WorkspaceFilePath => Path.Combine(ProjectConstants.GeneralWorkspaceManagerPath, WorkspaceModulKey + "." + this.Name + ".xml");

		private void OnLinkConfigurationsForm_Load(object sender, EventArgs e)
		{
			// The saved layout is applied only when loading the workspace file succeeds.
			if (_workspaceManager.LoadWorkspace("Compact", WorkspaceFilePath, true))
				_workspaceManager.ApplyWorkspace("Compact");
		}

		private void OnLinkConfigurationsForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

			_workspaceManager.CaptureWorkspace("Compact", false);
			// Creates the workspace folder so that the first save has a directory to write into.
			Directory.CreateDirectory(ProjectConstants.GeneralWorkspaceManagerPath);
			_workspaceManager.SaveWorkspace("Compact", WorkspaceFilePath, true);
		}

		private void OnLinkConfigurationsForm_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			ShowHelp();
		}

		private void OnLinkConfigurationsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			ShowHelp();
		}

		internal void ShowHelp()
		{
			ShowHelp(PlantToolResources.Resources.PlantToolsResources.ID_MENU_PlantDataManager_Links_HelpSource);
		}

		internal void ShowHelp(String url)
		{
			// If the help viewer throws, the URL is opened through the shell; a failure there is
			// swallowed.
			try
			{
				HelpViewer.ShowHelp(url);
			}
			catch (Exception)
			{
				try
				{
					Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
				}
				catch (Exception)
				{
					// Do noting, simply return
				}
			}
		}
	}
}
