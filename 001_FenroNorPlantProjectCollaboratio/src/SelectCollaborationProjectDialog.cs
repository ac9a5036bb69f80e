/*
 * Shows a DevExpress dialog where a signed-in user picks plant projects by cloud hub and cloud
 * project. When the dialog is shown, hubs are fetched once and cached by name. Picking a hub fills
 * the project combo behind a leading "all" entry, and picking a project loads its plant projects
 * into the grid. Every remote call blocks on Task.Run(...).Result behind a wait form, and per-hub
 * and per-project results are cached for the dialog's lifetime. On confirm, the selected rows are
 * copied into two index-aligned lists, and on close the chosen cloud project is stored as last
 * used so the next dialog can preselect it.
 */
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.ProjectManagerUI;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;

namespace FenroNor.PlantProjectCollaboration
{
	public class SelectCollaborationProjectDialog : XtraFormWithHelpButton
	{
		/// <summary>
		/// Pairs display text with an object; the combos show ToString, and the handlers compare
		/// that text against the localized "all" labels, where a null Object marks the "all" entry.
		/// </summary>
		protected class ComboBoxItem
		{
			private readonly string _name;

			public object Object { get; }

			public ComboBoxItem(string name, object @object)
			{
				_name = name;
				Object = @object;
			}

			public override string ToString()
			{
				return _name;
			}
		}

		/// <summary>
		/// One grid row; it keeps the cloud project it was loaded from, so rows gathered under "all
		/// projects" still know their own cloud project for the tooltip and for
		/// SelectedA360Projects.
		/// </summary>
		protected class GridItem 
		{
			private readonly DocProject _docProject;
			private readonly DocA360Project _a360Project;
			public string Name { get; }

			public GridItem(DocProject docProject, DocA360Project a360Project)
			{
				Name = docProject.Name;
				_docProject = docProject;
				_a360Project = a360Project;
			}

			public DocProject GetDocProject()
			{
				return _docProject;
			}

			public DocA360Project GetA360Project()
			{
				return _a360Project;
			}

            public override string ToString()
            {
				return Name;
            }
        }

		/// <summary>
		/// Keyed by hub name and filled in OnShown; a later hub with the same name overwrites an
		/// earlier one.
		/// </summary>
		private readonly Dictionary<string, DocA360Hub> _cacheA360Hubs = new Dictionary<string, DocA360Hub>();
		/// <summary>
		/// Filled lazily by GetA360Projects; because the entry is written only after the fetch
		/// returns, a failed fetch leaves no entry and is retried on the next selection.
		/// </summary>
		private readonly Dictionary<object, List<DocA360Project>> _cacheA360ProjectsByHub = new Dictionary<object, List<DocA360Project>>();
		/// <summary>
		/// Filled lazily by GetDocProjects, with the same retry-on-failure behaviour as the hub
		/// project cache.
		/// </summary>
		private readonly Dictionary<object, DocProject[]> _cacheDocProjectsByA360Project = new Dictionary<object, DocProject[]>();

		/// <summary>
		/// Read once at construction; it drives the preselection of both the hub and the project
		/// combo.
		/// </summary>
		private readonly DocA360Project _lastUsedProject;
		private readonly DocLogIn _login;

		/// <summary>
		/// Rebuilt by UpdateSourceProject when the button is confirmed.
		/// </summary>
		public List<DocProject> SelectedDocProjects { get; private set; } = 
			new List<DocProject>();

		/// <summary>The cloud project of each entry of <see cref="SelectedDocProjects"/>, index for index.</summary>
		public List<DocA360Project> SelectedA360Projects { get; private set; } =
			new List<DocA360Project>();

		/// <summary>
		/// Data loading is deferred to the Shown event, so the form is visible before the wait form
		/// and the blocking remote calls start.
		/// </summary>
		public SelectCollaborationProjectDialog(DocLogIn login, bool allowMultipleSelection = false)
		{
			_login = login;

			InitializeComponent();

			this.Icon = PlantToolsResources.ApplicationIconPDM;

			Localize();

			gridView1.OptionsSelection.MultiSelect = allowMultipleSelection;
			// Checkbox row selection is set even when MultiSelect is false.
			gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;

			_lastUsedProject = P360OpenProjectViewModel.LastUsedA360Project;

			Shown += OnShown;
			FormClosed += OnClose;
		}

		/// <summary>
		/// Starts from the existing server mapping if its folder is on disk. Otherwise it picks a
		/// base folder: the configured working folder when enforced, then the server's required
		/// folder, which takes precedence, then the default location, and appends the project name.
		/// If that folder is taken, it falls back to name_userId, which is usable unless it exists
		/// and is non-empty. Example: base C:\Work, project Pump, user u1; if C:\Work\Pump exists,
		/// C:\Work\Pump_u1 is returned when absent or empty, else null.
		/// </summary>
		public static string GetLocalWorkspacePath(DocProject docProject,DocumentServer ds, DocLogIn login)
		{
            var localWorkspaceFolder = Commands.P360WorkingFolder.Trim();

            // A blank configured working folder returns null before any mapping lookup.
            if (string.IsNullOrEmpty(localWorkspaceFolder))
            {
                return null;
            }

            var enforce = Commands.P360EnforceWorkingFolder;

            var existingProjectMapping = GetServerProjectMapping(docProject, login);
            var sourceLocalFolder = string.Empty;

            if (existingProjectMapping == null || !Directory.Exists(existingProjectMapping.LocalPath))
            {
                var tempWorkspace = string.Empty;
                var dirname = docProject.Name;

                if (enforce)
                {
                    tempWorkspace = localWorkspaceFolder;
                    sourceLocalFolder = Path.Combine(tempWorkspace, dirname);
                }

                if (ds.IsWorkingFolderEnforced)
                {
                    tempWorkspace = ds.RequiredWorkingFolder.Trim();
                    sourceLocalFolder = Path.Combine(tempWorkspace, dirname);
                }

                // Reached when neither rule set a base folder, or when the server's required
                // folder trimmed to empty.
                if (string.IsNullOrEmpty(tempWorkspace))
                {
                    sourceLocalFolder = Path.Combine(ServerProjectMappingFile.DefaultLocalWorkspaceLocation, dirname);
                }
            }
            else
            {
                sourceLocalFolder = existingProjectMapping.LocalPath;
            }

            var loginTmpLocalFolder = sourceLocalFolder + "_" + login.UserId;

            if (existingProjectMapping != null
                && !string.IsNullOrEmpty(existingProjectMapping.LocalPath)
                && Directory.Exists(existingProjectMapping.LocalPath))
            {
                // An existing mapping whose folder is on disk wins, and its path is returned
                // unchanged.
                return Directory.Exists(existingProjectMapping.LocalPath)?
                    sourceLocalFolder: null;
            }

            if (!Directory.Exists(sourceLocalFolder))
            {
                return sourceLocalFolder;
            }

            sourceLocalFolder = loginTmpLocalFolder;

            return (Directory.Exists(sourceLocalFolder) && Directory.EnumerateFileSystemEntries(sourceLocalFolder).Any()) ?
                null: 
                sourceLocalFolder;
        }

        /// <summary>
        /// Looks the mapping up by project id, the "P360" tag, id and user; any exception while
        /// reading the file is logged and yields null, so the caller computes a new folder instead.
        /// </summary>
        private static ServerProjectMapping GetServerProjectMapping(DocProject docProject, DocLogIn login)
        {
            ServerProjectMapping existingProjectMapping = null;
            try
            {

                existingProjectMapping = ServerProjectMappingFile
                    .FromXmlFile()
                    .FindByServer(docProject.ProjectId, "P360", docProject.Id, login.UserId);
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }

            return existingProjectMapping;
        }

        /// <summary>
        /// Blocks the UI thread until the hubs arrive; a failure surfaces as an AggregateException
        /// from Result.
        /// </summary>
        private List<DocA360Hub> GetA360Hubs()
		{
			return Task.Run(() => _login.SelectA360Hubs()).Result;
		}

		private List<DocA360Project> GetA360Projects(DocA360Hub a360Hub)
		{
			if (!_cacheA360ProjectsByHub.ContainsKey(a360Hub))
			{
				_cacheA360ProjectsByHub[a360Hub] =
					Task.Run(() => _login.SelectA360ProjectsFromHub(a360Hub)).Result;
			}

			return _cacheA360ProjectsByHub[a360Hub];
		}

		public DocProject[] GetDocProjects(DocA360Project a360Project)
		{
			if (!_cacheDocProjectsByA360Project.ContainsKey(a360Project))
			{
				_cacheDocProjectsByA360Project[a360Project] = 
					Task.Run(() => _login.SelectDocProjects(a360Project)).Result;
			}

			return _cacheDocProjectsByA360Project[a360Project];
		}

		private void Localize()
		{
			Text = PlantToolsResources.PlantCloud_CollabDialog_Title;
			lblHubs.Text = PlantToolsResources.PlantCloud_CollabDialog_Hubs;
			lblA360Projects.Text = PlantToolsResources.PlantCloud_CollabDialog_A360Projects;
			btnNext.Text = PlantToolsResources.PlantCloud_CollabDialog_SelectProject;
		}

		/// <summary>
		/// Always puts the "all accounts" entry at index 0, then selects the last-used hub by name.
		/// If that hub is not found, the loop runs to index == Count and the selection falls back
		/// to 0. Changing SelectedIndex raises Hubs_OnSelectedIndexChanged, which fills the project
		/// combo.
		/// </summary>
		private void FillA360HubsComboBox()
		{
			comboBoxHubs.Properties.Items.Clear();
			comboBoxHubs.Properties.Items.Add(new ComboBoxItem(
				PlantToolsResources.PlantCloud_AllAccounts,
				null));

			foreach (var a360Hub in _cacheA360Hubs.Values)
			{
				comboBoxHubs.Properties.Items.Add(new ComboBoxItem(a360Hub.Name, a360Hub));
			}

			var index = 0;

			if (_lastUsedProject != null)
			{
				foreach (var hub in comboBoxHubs.Properties.Items)
				{
					if (hub.ToString() == _lastUsedProject.HubName)
						break;

					index++;
				}
			}

			if (index >= comboBoxHubs.Properties.Items.Count)
			{
				index = 0;
			}

			comboBoxHubs.SelectedIndex = index;
		}

		private void FillA360ProjectsComboBox(string a360HubName)
		{
			comboBoxProjects.Properties.Items.Clear();
			comboBoxProjects.Properties.Items.Add(new ComboBoxItem(
				PlantToolsResources.PlantCloud_AllProjects,
				null));

			// Any other name comes from the hub cache itself, so the lookup below finds it.
			if (a360HubName == PlantToolsResources.PlantCloud_AllAccounts)
			{
				foreach (var a360Hub in _cacheA360Hubs.Values)
				{
					AddProjectsToComboBox(a360Hub);
				}
			}
			else
			{
				var a360Hub = _cacheA360Hubs[a360HubName];
				AddProjectsToComboBox(a360Hub);
			}
		}

		private void AddProjectsToComboBox(DocA360Hub a360Hub)
		{
			foreach (var a360Project in GetA360Projects(a360Hub))
			{
				comboBoxProjects.Properties.Items.Add(
					new ComboBoxItem(a360Project.Name, a360Project));
			}
		}

		/// <summary>
		/// Sorts by name and tags each row with the cloud project it came from.
		/// </summary>
		private List<GridItem> GetGridItems(DocA360Project a360Project)
		{
			return GetDocProjects(a360Project)
					.OrderBy(o => o.Name)
					.ToArray()
					.Select(o => new GridItem(o, a360Project))
					.ToList();
		}

		private void OnShown(object sender, EventArgs e)
		{
			btnNext.Enabled = false;

			// Sets the skin on the application-wide default look and feel, not only on this form.
			UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);

			WaitFormHelper.ShowWaitForm(this, PlantToolsResources.PlantCloud_LoadingProjects);

			List<DocA360Hub> a360Hubs;
			try
			{
				a360Hubs = GetA360Hubs();
			}
			finally
			{
				// Closed in finally so a failed fetch does not leave the wait form open; the
				// exception still propagates out of the handler.
				WaitFormHelper.CloseWaitForm();
			}

			foreach (var a360Hub in a360Hubs)
			{
				_cacheA360Hubs[a360Hub.Name] = a360Hub;
			}

			FillA360HubsComboBox();
		}

		private void OnClose(object sender, EventArgs e)
		{
			// Only a concrete project is remembered; the "all projects" entry has a null Object
			// and keeps the previous value.
			var a360Project = (comboBoxProjects.SelectedItem as ComboBoxItem)?.Object as DocA360Project;
			if (a360Project != null)
			{
				P360OpenProjectViewModel.LastUsedA360Project = a360Project;
			}
		}

		private void Hubs_OnSelectedIndexChanged(object sender, EventArgs e)
		{
			var item = comboBoxHubs.SelectedItem as ComboBoxItem;
			if (item == null)
				return;

			WaitFormHelper.ShowWaitForm(this, PlantToolsResources.PlantCloud_LoadingProjects);

			try
			{
				FillA360ProjectsComboBox(item.ToString());
			}
			finally
			{
				WaitFormHelper.CloseWaitForm();
			}

			// For "all accounts", the "all projects" entry is selected rather than a last-used
			// project.
			if (item.ToString() == PlantToolsResources.PlantCloud_AllAccounts)
			{
				comboBoxProjects.SelectedIndex = 0;
				return;
			}

			// The loop increments before comparing, so it ends on the match or on the last item,
			// and the check below resets a non-match to -1. Example: items [All, A, B] with
			// last-used X end at 2, "B" is not X, so the index becomes -1 and then 0.
			var index = -1;

			if (_lastUsedProject != null)
			{
				foreach (ComboBoxItem project in comboBoxProjects.Properties.Items)
				{
					index++;

					if (project.ToString() == _lastUsedProject.Name)
						break;
				}

				if (index >= 0 && comboBoxProjects.Properties.Items[index].ToString() != _lastUsedProject.Name)
				{
					index = -1;
				}
			}

			// The "all projects" entry is always present, so the selection falls back to it.
			if (comboBoxProjects.Properties.Items.Count > 0 && index == -1)
			{
				index = 0;
			}

			comboBoxProjects.SelectedIndex = index;
		}

		private void Projects_OnSelectedIndexChanged(object sender, EventArgs e)
		{
			// Stays disabled while rows load, and afterwards is enabled whenever at least one row
			// exists.
			btnNext.Enabled = false;

			var item = comboBoxProjects.SelectedItem as ComboBoxItem;
			if (item == null)
				return;

			var gridItems = new List<GridItem>();

			WaitFormHelper.ShowWaitForm(this, PlantToolsResources.PlantCloud_LoadingPlantProjects);

			try
			{
				// Fetches the plant projects of every listed cloud project, skipping the null
				// "all" entry; each uncached one is a separate blocking call.
				if (item.ToString() == PlantToolsResources.PlantCloud_AllProjects)
				{
					foreach (ComboBoxItem projectItem in comboBoxProjects.Properties.Items)
					{
						if (projectItem.Object != null)
						{
							gridItems.AddRange(
								GetGridItems(projectItem.Object as DocA360Project));
						}
					}
				}
				else
				{
					gridItems.AddRange(GetGridItems(item.Object as DocA360Project));
				}
			}
			finally
			{
				WaitFormHelper.CloseWaitForm();
			}

			gridControl.DataSource = gridItems;

			btnNext.Enabled = gridItems.Count != 0;

			// Runs after binding so the captions reach the columns the new data source produced.
			for (var i = 0; i < gridView1.Columns.Count; i++)
			{
				gridView1.Columns[i].Caption = 
					PlantToolsResources.PlantCloud_PlantProjects;
			}
		}

		private void NextButton_OnClick(object sender, EventArgs e)
		{
			HandleNextButtonClick();
		}

		/// <summary>
		/// Subclasses can replace the confirm step; the base copies the selection before setting
		/// DialogResult, which closes the modal dialog.
		/// </summary>
		protected virtual void HandleNextButtonClick()
		{
			UpdateSourceProject();
			
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Any exception from reading the selection disables the button instead of escaping the
		/// event.
		/// </summary>
		private void GridView_OnSelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
		{
			try
			{
				btnNext.Enabled = gridView1.GetSelectedRows().Length != 0;
			}
			catch (Exception)
			{
				btnNext.Enabled = false;
			}
		}

		/// <summary>
		/// Supplies a tooltip only when none is set yet and the mouse is over a data cell of the
		/// grid; the title names the row's cloud project.
		/// </summary>
		private void ToolTipController_OnGetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.Info != null || e.SelectedControl != gridControl)
				return;

			var view = gridControl.FocusedView as GridView;
			if (view == null)
				return;

			var info = view.CalcHitInfo(e.ControlMousePosition);
			if (!info.InRowCell)
				return;

			var gridItem = view.GetRow(info.RowHandle) as GridItem;
			if (gridItem == null)
				return;

			var toolTipTitle = "Autodesk Docs Project: " + gridItem.GetA360Project().Name;

			string text = info.RowHandle.ToString() + " - " + info.Column?.ToString();

			e.Info = new ToolTipControlInfo(text, toolTipTitle);
		}

		/// <summary>
		/// Collapses the grid's layout item and shrinks the form by the item's height, less 10
		/// pixels.
		/// </summary>
		protected void HideProjectGrid()
		{
			gridControl.Enabled = false;
			gridControl.Visible = false;

			gridControlContainer.Visibility = LayoutVisibility.Never;

			Size = new Size(Width, Height - gridControlContainer.Height + 10);

			gridControlContainer.Update();
			Update();
		}

		protected void UpdateDialogTitle(string title)
		{
			Text = title;
		}

		protected void UpdateNextButtonText(string text)
		{
			btnNext.Text = text;
		}

		/// <summary>
		/// Clears and refills both lists in the same loop, so entry i of each belongs to the same
		/// row; handles that are not GridItem rows are skipped.
		/// </summary>
		protected void UpdateSourceProject()
		{
			SelectedDocProjects.Clear();
			SelectedA360Projects.Clear();

			foreach (var index in gridView1.GetSelectedRows())
			{
				var gridItem = gridView1.GetRow(index) as GridItem;
				if(gridItem != null)
				{
					SelectedDocProjects.Add(gridItem.GetDocProject());
					SelectedA360Projects.Add(gridItem.GetA360Project());
				}
			}
		}

		/// <summary>
		/// Returns null when "all projects" or nothing is selected.
		/// </summary>
		protected DocA360Project GetSelectedA360Project()
		{
			return (comboBoxProjects.SelectedItem as ComboBoxItem)?.Object as DocA360Project;
		}

		#region Windows Form Designer

		/// <summary>
		/// Designer-created controls, built in InitializeComponent and released through components
		/// in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private LayoutControl layoutControl1;
		private LayoutControlGroup Root;
		private DevExpress.XtraEditors.SimpleButton btnNext;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxProjects;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxHubs;
		private LayoutControlItem lblHubs;
		private LayoutControlItem lblA360Projects;
		private LayoutControlItem layoutControlItem4;
		private GridControl gridControl;
		private GridView gridView1;
		private LayoutControlItem gridControlContainer;
		private DevExpress.Utils.ToolTipController toolTipController;

		/// <summary> 
		/// Bereinigen der verwendeten Ressourcen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelÃ¶scht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode fÃ¼r die Designerentinterstzung - 
		/// Ã¤ndern Sie nicht den Inhalt dieser Methode mit dem Code-Editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
			this.gridControl = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
			this.btnNext = new DevExpress.XtraEditors.SimpleButton();
			this.comboBoxProjects = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboBoxHubs = new DevExpress.XtraEditors.ComboBoxEdit();
			this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
			this.lblHubs = new DevExpress.XtraLayout.LayoutControlItem();
			this.lblA360Projects = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
			this.gridControlContainer = new DevExpress.XtraLayout.LayoutControlItem();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
			this.layoutControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxProjects.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHubs.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblHubs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblA360Projects)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControlContainer)).BeginInit();
			this.SuspendLayout();
			// 
			// layoutControl1
			// 
			this.layoutControl1.Controls.Add(this.gridControl);
			this.layoutControl1.Controls.Add(this.btnNext);
			this.layoutControl1.Controls.Add(this.comboBoxProjects);
			this.layoutControl1.Controls.Add(this.comboBoxHubs);
			this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.layoutControl1.Location = new System.Drawing.Point(0, 0);
			this.layoutControl1.Name = "layoutControl1";
			this.layoutControl1.Root = this.Root;
			this.layoutControl1.Size = new System.Drawing.Size(508, 443);
			this.layoutControl1.TabIndex = 0;
			this.layoutControl1.Text = "layoutControl1";
			// 
			// gridControl
			// 
			this.gridControl.Location = new System.Drawing.Point(12, 60);
			this.gridControl.MainView = this.gridView1;
			this.gridControl.Name = "gridControl";
			this.gridControl.Size = new System.Drawing.Size(484, 337);
			this.gridControl.TabIndex = 8;
			this.gridControl.ToolTipController = this.toolTipController;
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {this.gridView1});
			// 
			// gridView1
			// 
			this.gridView1.Appearance.FocusedRow.BackColor = System.Drawing.Color.Silver;
			this.gridView1.Appearance.FocusedRow.Options.UseBackColor = true;
			this.gridView1.Appearance.SelectedRow.BackColor = System.Drawing.Color.Silver;
			this.gridView1.Appearance.SelectedRow.Options.UseBackColor = true;
			this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
			this.gridView1.GridControl = this.gridControl;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
			this.gridView1.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
			this.gridView1.OptionsBehavior.AllowFixedGroups = DevExpress.Utils.DefaultBoolean.False;
			this.gridView1.OptionsBehavior.AllowGroupExpandAnimation = DevExpress.Utils.DefaultBoolean.False;
			this.gridView1.OptionsBehavior.AllowPartialGroups = DevExpress.Utils.DefaultBoolean.False;
			this.gridView1.OptionsBehavior.Editable = false;
			this.gridView1.OptionsBehavior.ReadOnly = true;
			this.gridView1.OptionsCustomization.AllowColumnMoving = false;
			this.gridView1.OptionsCustomization.AllowColumnResizing = false;
			this.gridView1.OptionsCustomization.AllowGroup = false;
			this.gridView1.OptionsCustomization.AllowMergedGrouping = DevExpress.Utils.DefaultBoolean.False;
			this.gridView1.OptionsCustomization.AllowQuickHideColumns = false;
			this.gridView1.OptionsCustomization.UseAdvancedCustomizationForm = DevExpress.Utils.DefaultBoolean.False;
			this.gridView1.OptionsFind.AlwaysVisible = true;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.OptionsView.ShowIndicator = false;
			this.gridView1.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.GridView_OnSelectionChanged);
			// 
			// toolTipController
			// 
			this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.ToolTipController_OnGetActiveObjectInfo);
			// 
			// btnNext
			// 
			this.btnNext.Enabled = false;
			this.btnNext.Location = new System.Drawing.Point(179, 409);
			this.btnNext.MaximumSize = new System.Drawing.Size(150, 0);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(150, 22);
			this.btnNext.StyleController = this.layoutControl1;
			this.btnNext.TabIndex = 7;
			this.btnNext.Text = "Select Project";
			this.btnNext.Click += new System.EventHandler(this.NextButton_OnClick);
			// 
			// comboBoxProjects
			// 
			this.comboBoxProjects.Location = new System.Drawing.Point(91, 36);
			this.comboBoxProjects.Name = "comboBoxProjects";
			this.comboBoxProjects.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxProjects.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxProjects.Size = new System.Drawing.Size(405, 20);
			this.comboBoxProjects.StyleController = this.layoutControl1;
			this.comboBoxProjects.TabIndex = 5;
			this.comboBoxProjects.SelectedIndexChanged += new System.EventHandler(this.Projects_OnSelectedIndexChanged);
			// 
			// comboBoxHubs
			// 
			this.comboBoxHubs.Location = new System.Drawing.Point(91, 12);
			this.comboBoxHubs.Name = "comboBoxHubs";
			this.comboBoxHubs.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxHubs.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxHubs.Size = new System.Drawing.Size(405, 20);
			this.comboBoxHubs.StyleController = this.layoutControl1;
			this.comboBoxHubs.TabIndex = 4;
			this.comboBoxHubs.SelectedIndexChanged += new System.EventHandler(this.Hubs_OnSelectedIndexChanged);
			// 
			// Root
			// 
			this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.Root.GroupBordersVisible = false;
			this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.lblHubs, 
			this.lblA360Projects, 
			this.layoutControlItem4, 
			this.gridControlContainer});
			this.Root.Name = "Root";
			this.Root.Size = new System.Drawing.Size(508, 443);
			this.Root.TextVisible = false;
			// 
			// lblHubs
			// 
			this.lblHubs.Control = this.comboBoxHubs;
			this.lblHubs.Location = new System.Drawing.Point(0, 0);
			this.lblHubs.Name = "lblHubs";
			this.lblHubs.Size = new System.Drawing.Size(488, 24);
			this.lblHubs.Text = "Hubs";
			this.lblHubs.TextSize = new System.Drawing.Size(67, 13);
			// 
			// lblA360Projects
			// 
			this.lblA360Projects.Control = this.comboBoxProjects;
			this.lblA360Projects.Location = new System.Drawing.Point(0, 24);
			this.lblA360Projects.Name = "lblA360Projects";
			this.lblA360Projects.Size = new System.Drawing.Size(488, 24);
			this.lblA360Projects.Text = "A360 Projects";
			this.lblA360Projects.TextSize = new System.Drawing.Size(67, 13);
			// 
			// layoutControlItem4
			// 
			this.layoutControlItem4.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.layoutControlItem4.Control = this.btnNext;
			this.layoutControlItem4.Location = new System.Drawing.Point(0, 389);
			this.layoutControlItem4.Name = "layoutControlItem4";
			this.layoutControlItem4.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 10, 2);
			this.layoutControlItem4.Size = new System.Drawing.Size(488, 34);
			this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem4.TextVisible = false;
			// 
			// gridControlContainer
			// 
			this.gridControlContainer.Control = this.gridControl;
			this.gridControlContainer.Location = new System.Drawing.Point(0, 48);
			this.gridControlContainer.Name = "gridControlContainer";
			this.gridControlContainer.Size = new System.Drawing.Size(488, 341);
			this.gridControlContainer.TextSize = new System.Drawing.Size(0, 0);
			this.gridControlContainer.TextVisible = false;
			// 
			// SelectCollaborationProjectDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(508, 443);
			this.Controls.Add(this.layoutControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.HelpButton = true;
			this.Name = "SelectCollaborationProjectDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Collaboration for Plant 3D";
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
			this.layoutControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxProjects.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxHubs.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblHubs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblA360Projects)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControlContainer)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Evaluated on every access; LogHelper.Log() supplies the logger each time.
		/// </summary>
		private static ILog Log => LogHelper.Log();


        #endregion
    }
}
