/*
 * Implements the main form's find-next search over the data view tree, the find/replace window,
 * the project combo box with per-project icons, the drawing tree's check state, the data view
 * editor loading, the status bar and the license menu state. FindNext keeps a search session in
 * _initialFindInfo, _initialFindContext and _searchingToEnd so that a search can wrap from the
 * beginning and stop where it started. The project list is rebuilt from the MRU list, and each
 * project's icon type is cached by path so project files are read once. Drawing nodes and the
 * active part's selected drawings are kept in step under the _updatingSelectedDwgs flag, which
 * SelectDrawings checks so that programmatic check changes don't start another selection pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Linq;
using System.Linq.Expressions;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using log4net;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantReporter;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;

namespace FenroNor.PlantDataManager
{
	partial class MainForm : XtraFormWithHelpButton, IPalettesControler
	{
		/// <summary>
		/// Searches from the first root node when fromStart is true, otherwise from the selected
		/// node and current cell, and selects the next match. When no match is found, it either
		/// offers to wrap to the beginning or reports failure and ends the session.
		/// </summary>
		private void FindNext(bool fromStart)
		{
			if (CurrentView is not ViewHandler viewHandler || _findForm == null || !viewHandler.SupportsFindAndReplace)
			{
				return;
			}

			_dataViewsContainer.SaveDataGridViewColumnsSettings();

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				
				// With nothing selected, startNode is null and the call does nothing.
				var startNode = fromStart ? _viewTreeView.Nodes[0] : _viewTreeView.Selection.FirstOrDefault();

				if (startNode != null)
				{
					var findInfo = _findForm.FindInfo;
					string? startProperty = null;
					int startRowIndex = 0;
					string? currentProperty = null;

					if(!fromStart)
					{
						// A row index of -1 means there is no current cell, so the search starts
						// from row 0 instead.
						_dataViewsContainer.GetCurrentCellInfo(out startRowIndex, out startProperty);
						if(startRowIndex == -1)
						{
							startRowIndex = 0;
						}
					}
					
					// When the search is limited to one field, the current cell's property is
					// passed as the field to search. When all fields are searched it stays null.
					if(!findInfo.SearchAllFields)
					{
						currentProperty = startProperty;
					}

					// A new session starts when the find string or options change. Its start
					// position becomes the wrap boundary. For example, searching from row 5 of
					// node B records (B, 5, property).
					if (_initialFindInfo == null || 
						_initialFindInfo.Options != findInfo.Options || 
						_initialFindInfo.FindString != findInfo.FindString)
					{
						_initialFindInfo = findInfo;
						_initialFindContext = new FindContext(startNode, startRowIndex, startProperty);
					}
					
					FindContext? end = null;
					// While _searchingToEnd is true there is no end bound and the search runs to
					// the end of the tree. Once the user accepts a wrap, the bound is the
					// session's start position.
					if (!_searchingToEnd)
					{
						end = _initialFindContext;
					}

					var startContext = new FindContext(startNode, startRowIndex, startProperty);
					var res = viewHandler.Find(startContext, end, findInfo, currentProperty);

					// A result that is the end context itself means the search came back to where
					// it began, so it is treated as not found.
					if (res != end && res != null)
					{
						res.TreeNode!.Selected = true;
						_dataViewsContainer.SetCurrentCellInfo(res.RowIndex, res.Property);
					}
					else
					{
						// Wrapping is offered only when the session did not begin at the very
						// start, meaning another node than the first root, a row above 0 or a set
						// property. Otherwise the whole tree has already been searched.
						if (_searchingToEnd && _initialFindContext != null &&
							((_initialFindContext.TreeNode != _viewTreeView.Nodes[0]) || _initialFindContext.RowIndex > 0 ||
								!string.IsNullOrEmpty(_initialFindContext.Property)))
						{
							string mainIstruction = PlantToolsResources.Msg_StartFindFromBegining_MainInstruction;
							string content0 = string.Format(PlantToolsResources.Msg_StartFindFromBegining_Content0_Line0, findInfo.FindString);
							string content1 = PlantToolsResources.Msg_StartFindFromBegining_Content0_Line1;
							string content = string.Join(Environment.NewLine, new List<string>() { content0, content1 });
							// The content lines are joined with new lines, and the dialog's detail
							// text is a "|"-joined list, here with a single entry.
							string detailedInfo = string.Join("|", new List<string>() { content });

							if (GenericDialog.ShowYNQuestion(155, this,
								mainIstruction, detailedInfo) == DialogResult.Yes)
							{
								_searchingToEnd = false;
								// The find string and options are unchanged, so the session is
								// kept. With _searchingToEnd false, this second pass from the
								// first node stops at the original start position.
								FindNext(true);
							}
						}
						else
						{
							string mainIstruction = PlantToolsResources.Msg_FindFail_MainInstruction;
							string content0 = string.Format(PlantToolsResources.Msg_FindFail_Content0, findInfo.FindString);
							string detailedInfo = string.Join("|", new List<string>() { content0 });

							GenericDialog.ShowInfo(156, this,
									mainIstruction, detailedInfo);

							// Resets the session so the next FindNext searches without an end
							// bound and records a new start position.
							_searchingToEnd = true;
							_initialFindInfo = null;
						}
					}
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Creates the find/replace window once, wiring its events and restoring its saved
		/// position. When no position is saved, it centers the window on the main form: a form at
		/// (100,100) sized 800x600 with a 400x200 window gives (300,300).
		/// </summary>
		private void ShowFindForm(bool selectReplaceTab)
		{
			if (_findForm == null)
			{
				_findForm = new FindReplaceForm(LookAndFeel.SkinName)
				{
					Owner = this
				};
				_findForm.FindNextEvent += OnFindForm_FindNextEvent;
				_findForm.ReplaceEvent += OnFindForm_ReplaceEvent;
				_findForm.ReplaceAllEvent += OnFindForm_ReplaceAllEvent;
				_findForm.FormClosing += OnFindForm_FormClosing;
				_findForm.StartPosition = FormStartPosition.Manual;

				if (!RegistrySettings.LoadFormSettings(
					PlantToolsResources.ApplicationPDM_Name, FindFormRegAlias, _findForm))
				{
					int x = Location.X + (Size.Width - _findForm.Size.Width) / 2;
					int y = Location.Y + (Size.Height - _findForm.Size.Height) / 2;
					_findForm.Location = new Point(x, y);
				}
			}

			if (!_findForm.Visible)
			{
				_findForm.Show();
			}
			else
			{
				_findForm.Focus();
			}

			if (selectReplaceTab)
			{
				_findForm.SelectReplaceTab();
			}
			else
			{
				_findForm.SelectFindTab();
			}
		}

		/// <summary>
		/// Returns when no ACP database is available after the check. Otherwise it starts the
		/// collaboration utilities for the configured AutoCAD version around the add-NPO dialog and
		/// closes them after the dialog.
		/// </summary>
		private void AddNPO(bool addGraphicalObject)
		{
			CheckCreateACPDatabaseForNPO();

			if (CurrentACPDatabase == null)
			{
				return;
			}

			var collaborateLaunch = SettingsManager.Instance.CollaborationUtils;
			collaborateLaunch.Start(Manager.Instance.Settings.AutoCADVersion);

			NPOUtils.LaunchAddNPODialog(ActivePart, PlantObjectId.Null, addGraphicalObject);

			collaborateLaunch.Close();
		}

		/// <summary>
		/// When automatic update checks are on, shows the module status for "PDM" and subscribes to
		/// its changes. Without version info, it shows the running assembly version.
		/// </summary>
		private void UpdateStatusBar()
		{
			ModuleVersionInfo? moduleVersionInfo = null;
			if (SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck)
			{
				moduleVersionInfo = ModuleVersion.GetModuleVersionInfo("PDM");
				// UpdateStatusBar is itself the handler and runs again on every change. Removing
				// before adding keeps a single subscription per event.
				ModuleVersion.ModuleVersionInfoDictChanged -= OnModuleVersionInfo_StatusChanged;
				ModuleVersion.ModuleVersionInfoDictChanged += OnModuleVersionInfo_StatusChanged;
			}

			if (moduleVersionInfo != null)
			{
				_licenseInfoToolStripStatusLbl.Caption = moduleVersionInfo.StatusInfo;
				_licenseInfoToolStripStatusLbl.Refresh();
				moduleVersionInfo.StatusChanged -= OnModuleVersionInfo_StatusChanged; // remove it just in case it was already added
				moduleVersionInfo.StatusChanged += OnModuleVersionInfo_StatusChanged;
			}
			else
			{
				_licenseInfoToolStripStatusLbl.Caption = string.Format(PlantToolsResources.ModuleVersion_Status_ActualUsed, Manager.Instance.AssemblyVersion);
			}
		}

		private void OnModuleVersionInfo_StatusChanged(object? sender, EventArgs e)
		{
			UpdateStatusBar();
		}

		/// <summary>
		/// Rebuilds the project combo box from four fixed entries plus one entry for each MRU
		/// project file that still exists, and reselects prevItem by exact path.
		/// </summary>
		private void UpdateMRUProjects(ComboBoxProjectItem? prevItem = null)
		{
			_comboBoxSeparatorItemBase = 3;
			_comboBoxSeparatorItemMax = 14;
			_prjComboBoxEdit.Properties.DropDownRows = 10;
			ComboBoxProjectItem? selectedPrj = null;
			InitializeImageList();
			
			var items = _prjComboBoxEdit.Properties.Items;

			try
			{
				_isChangingComboBox = true; // Prevent events to trigger on changing the items collection
				items.BeginUpdate();

				ClearAndAddDefaultItems(items);

				// The MRU list is fetched from Manager only when it is null or empty, so entries
				// removed earlier stay removed.
				if (_projectMruList == null || _projectMruList.Count == 0)
				{
					_projectMruList = Manager.Instance.GetMRUProjects();
				}

				if (_projectMruList == null)
				{
					return;
				}

				var projectsToRemove = new List<string>();

				foreach (var prj in _projectMruList)
				{
					if (!File.Exists(prj))
					{
						projectsToRemove.Add(prj);
						continue;
					}

					var item = CreateComboBoxProjectItem(prj);
					items.Add(item);

					if (prevItem != null && prj.Equals(prevItem.Value))
					{
						selectedPrj = item;
					}
				}

				// Missing projects are removed after the loop because changing the list inside
				// foreach would throw.
				foreach (var projectToRemove in projectsToRemove)
				{
					_projectMruList.Remove(projectToRemove);
				}
			}
			finally
			{
				// The selection is restored after EndUpdate but before _isChangingComboBox is
				// cleared, so this change is made under the flag too.
				items.EndUpdate();

				if (selectedPrj != null)
				{
					if (_prjComboBoxEdit.SelectedItem != selectedPrj)
					{
						_prjComboBoxEdit.SelectedItem = selectedPrj;
					}

					_prjComboBoxEdit.ToolTip = selectedPrj.Tooltip;
				}

				_isChangingComboBox = false;
			}
		}

		/// <summary>
		/// Runs its setup only once, because it returns as soon as SmallImages is set. The first
		/// call leaves 10 drop-down rows plus one for Vault and one more when BIM360 is possible,
		/// which gives 12.
		/// </summary>
		private void InitializeImageList()
		{
			if (_prjComboBoxEdit.Properties.SmallImages != null)
			{
				return;
			}

			_prjComboBoxEdit.Properties.DropDownRows = 10;

			 _prjComboBoxEdit_ImageList ??= CreateImageList();
			
			if (Manager.Instance.Settings.IsBim360Possible)
			{
				_prjBim360Idx = _prjComboBoxEdit_ImageList.Images.IndexOfKey("BIM360");
				_prjComboBoxEdit.Properties.DropDownRows++;
			}
			
			_prjVaultIdx = _prjComboBoxEdit_ImageList.Images.IndexOfKey("VAULT");
			_prjComboBoxEdit.Properties.DropDownRows++;
			
			_prjComboBoxEdit.Properties.SmallImages = _prjComboBoxEdit_ImageList;
		}

		/// <summary>
		/// Builds the icon list with the keys DEFAULT, an optional BIM360 and VAULT. The indices
		/// are 0, 1, 2 with BIM360 and 0, 1 without it. For AutoCAD 2027 and later, the cloud icon
		/// is the Forma image matching the light or dark scheme, taken from the skin inside the exe
		/// or from AutoCAD otherwise. Earlier versions use the collaboration cloud icon.
		/// </summary>
		private ImageList CreateImageList()
		{
			_prjComboBoxEdit_ImageList = new ImageList();

			_prjComboBoxEdit_ImageList.Images.Add("DEFAULT", PlantToolsResources.PPM_Tree_Project);
			if (Manager.Instance.Settings.IsBim360Possible)
			{
				int version = (int)Manager.Instance.Settings.AutoCADVersion;
				var bim360Img = version >= 2027 ? 
					(AllModuleSettings.IsInsideExe ? 
						SkinStyleManager.Instance.PreferedSkin.GetColorSchemeFromSkinName() : 
						AcadColorSchemeUtils.GetAutocadColorScheme()) == ColorScheme.Light ? 
						PlantToolsResources.Forma_16x16 : PlantToolsResources.Forma_16x16_Dark : 
						PlantToolsResources.AutodeskCollaborationCloud_16x16;

				_prjComboBoxEdit_ImageList.Images.Add("BIM360", bim360Img);
			}

			_prjComboBoxEdit_ImageList.Images.Add("VAULT", PlantToolsResources.PrjVault);

			return _prjComboBoxEdit_ImageList;
		}

		/// <summary>
		/// Adds the header entries: the open-MRU placeholder with no image (-1), the collaboration
		/// and Vault openers with their icons, and a "-" separator.
		/// </summary>
		private static void ClearAndAddDefaultItems(ImageComboBoxItemCollection items)
		{
			items.Clear();

			items.Add(new ComboBoxProjectItem(PlantToolsResources.OpenMruProject, PlantToolsResources.OpenMruProject, null, -1));
			items.Add(new ComboBoxProjectItem(PlantToolsResources.PPM_OpenCollaborationProject, PlantToolsResources.PPM_OpenCollaborationProject, null, _prjBim360Idx));
			items.Add(new ComboBoxProjectItem(PlantToolsResources.PPM_OpenVaultProject, PlantToolsResources.PPM_OpenVaultProject, null, _prjVaultIdx));
			items.Add(new ComboBoxProjectItem("-", "-", null, -1));
		}

		/// <summary>
		/// Removes the first MRU entry that matches regardless of case, and rebuilds the list if it
		/// found one. It then drops the project from this process's active projects, updates the
		/// current project and clears the combo box. Selection events stay off until the finally
		/// block.
		/// </summary>
		private void RemoveMruProject(string prjForRemove)
		{
			EnableSelectionChangedEvents(false);
			try
			{
				string? mruProject = null;
				foreach (string mruPrj in _projectMruList!)
				{
					if (mruPrj.Equals(prjForRemove, StringComparison.CurrentCultureIgnoreCase))
					{
						mruProject = mruPrj;
						break;
					}
				}
				if (!string.IsNullOrEmpty(mruProject))
				{
					_projectMruList.Remove(mruProject);
					UpdateMRUProjects();
				}

				var currentProc = Process.GetCurrentProcess();
				ActiveProjects.Remove(currentProc.ProcessName, currentProc.Id, mruProject);

				UpdateCurrentProject(true);
				_prjComboBoxEdit.SelectedItem = null;
				_prjComboBoxEdit.ToolTip = null;
				_prjComboBoxEdit.EditValue = null;
				_prjComboBoxEdit.SelectedIndex = -1;
			}
			finally
			{
				EnableSelectionChangedEvents(true);
			}
		}

		/// <summary>
		/// Creates a combo box entry named after the project's folder. The icon type is detected
		/// once per path and then read from _projectMruTypes.
		/// </summary>
		private ComboBoxProjectItem CreateComboBoxProjectItem(string prjPath)
		{
			string desc = GetProjectNameFromPath(prjPath);
			int prjImgIdx = _prjDefaultIdx;

			// Dictionary for keeping the project types (BIM360, Vault or basic project) in memory so we don't have to go and read it in the files again if the list is updated
			if (!_projectMruTypes.ContainsKey(prjPath))
			{
				if (Manager.Instance.Settings.IsBim360Possible)
				{
					// A path without a directory gives an empty folder, so the link file is looked
					// up relative to the current directory.
					var slnkPath = Path.Combine(Path.GetDirectoryName(prjPath) ?? string.Empty, "DocumentServer.slnk");
					if (File.Exists(slnkPath))
					{
						var slnkLines = File.ReadLines(slnkPath);
						foreach (var line in slnkLines)
						{
							// The first line that names either server type decides the result,
							// because both branches break even when the XML fails to load. The
							// project XML then confirms it: a DocumentServer Name starting with
							// "Cloud" gives the BIM360 icon.
							if (line.Contains("<CloudDocumentService ", StringComparison.CurrentCultureIgnoreCase))
							{
								try
								{
									// Found as Cloud Document Service
									XmlDocument doc = new();
									doc.Load(prjPath);
									XmlNode? cloudDocServiceName = doc.SelectSingleNode("/Project/DocumentServer/@Name");
									if ((cloudDocServiceName?.Value ?? string.Empty).StartsWith("Cloud", StringComparison.OrdinalIgnoreCase))
									{
										prjImgIdx = _prjBim360Idx;
									}
									break;
								}
								catch (Exception e)
								{
									Log.Error(e);
									break;
								}
							}
							else if (line.Contains("<VaultDocumentServer ", StringComparison.CurrentCultureIgnoreCase))
							{
								try
								{
									// Is Vault project
									XmlDocument doc = new();
									doc.Load(prjPath);
									XmlNode? cloudDocServiceName = doc.SelectSingleNode("/Project/DocumentServer/@Name");
									// The Vault icon is used only when the name equals "Vault"
									// regardless of case. Either check is reached only when BIM360
									// is possible.
									if (string.Compare(cloudDocServiceName?.Value ?? string.Empty, "Vault", StringComparison.OrdinalIgnoreCase) == 0)
									{
										prjImgIdx = _prjVaultIdx;
									}
									break;
								}
								catch (Exception e)
								{
									Log.Error(e);
									break;
								}
							}
						}
					}
				}

				// Default results are cached too, so a rebuilt list does not read these files
				// again.
				_projectMruTypes[prjPath] = prjImgIdx;
			}
			else
			{
				prjImgIdx = _projectMruTypes[prjPath];
			}

			return new ComboBoxProjectItem(prjPath, desc, prjPath, prjImgIdx);
		}

		/// <summary>
		/// Returns the name of the folder holding the project file. For example,
		/// ...\PlantA\Project.xml gives "PlantA". It returns null for an empty path, a missing file
		/// or a path without a folder.
		/// </summary>
		private string? GetProjectNameFromPath(string projectFilePath)
		{
			if (!string.IsNullOrEmpty(projectFilePath) && File.Exists(projectFilePath))
			{
				string? projectFolder = Path.GetDirectoryName(projectFilePath);
				if (!string.IsNullOrEmpty(projectFolder))
				{
					var di = new DirectoryInfo(projectFolder);
					return di.Name;
				}
			}
			return null;
		}

		/// <summary>
		/// Builds &lt;project
		/// folder&gt;\ACPlantTools\PlantDataManager\PDMDataCache_&lt;user&gt;.dcf for the current
		/// locking user. The project path must contain a directory.
		/// </summary>
		private static string GetCurrentUserCacheFilePath(string projectFilePath)
		{
			string prjFolder = Path.GetDirectoryName(projectFilePath)!;
			string userName = LockingInfo.Current.User;
			return Path.Combine(prjFolder, "ACPlantTools", "PlantDataManager", $"PDMDataCache_{userName}.dcf");
		}

		/// <summary>
		/// Always empties the views combo box and refills it only when a project with data views is
		/// open.
		/// </summary>
		private void UpdateDataViews()
		{
			_viewsCmbBox.Properties.Items.Clear();

			if (CurrentProject != null)
			{
				var dataViews = CurrentProject.ActivePart.DataViews;
				if (dataViews != null)
				{
					foreach (ViewHandlerBase dataView in dataViews)
					{
						_viewsCmbBox.Properties.Items.Add(dataView);
					}
				}
			}
		}

		/// <summary>
		/// Depth-first search that returns the first drawing node equal to dwg. Folder nodes are
		/// searched recursively and other nodes are skipped. A null parent starts at the children
		/// of the first root node.
		/// </summary>
		private TreeListNode? FindDwgTreeNode(TreeListNode? parentNode, DrawingFileProjectItem dwg)
		{
			var subNodes = parentNode != null ? parentNode.Nodes : _drawingsTreeView.Nodes.FirstNode.Nodes;
			foreach (TreeListNode node in subNodes)
			{
				if (node.Tag is DrawingFileProjectItem tag)
				{
					if (!tag.Equals(dwg))
					{
						continue;
					}

					return node;
				}

				if (node.Tag is FolderProjectItem)
				{
					var result = FindDwgTreeNode(node, dwg);
					if (result != null)
					{
						return result;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Sets every visible drawing node to check, or flips each one when inverse is true, and
		/// mirrors the result into the active part's selection. Children are handled before their
		/// parent.
		/// </summary>
		private void SelectDrawings(bool check, bool inverse)
		{
			if (ActivePart == null || _updatingSelectedDwgs)
			{
				return;
			}

			foreach (TreeListNode node in _drawingsTreeView.Nodes)
			{
				CheckChildrenNodes(node);
			}

			void CheckChildrenNodes(TreeListNode parent)
			{
				foreach (TreeListNode node in parent.Nodes)
				{
					if (node.Nodes.Count > 0)
					{
						CheckChildrenNodes(node);
					}

					// Nodes hidden by filtering keep their state.
					if (node.Tag is DrawingFileProjectItem dwg && node.Visible == true)
					{
						UpdateDwgSelectedStatus(dwg, node, check, inverse);
					}
				}
			}
		}

		/// <summary>
		/// Sets the check state of every node below parentNode, or of the whole tree when it is
		/// null, folders included, without updating the parent check states.
		/// </summary>
		private void CheckDwgTreeNodes(TreeListNode? parentNode, bool check)
		{
			var subNodes = parentNode != null ? parentNode.Nodes : _drawingsTreeView.Nodes;
			foreach (TreeListNode node in subNodes)
			{
				node.Checked = check;
				CheckDwgTreeNodes(node, check);
			}
		}

		/// <summary>
		/// Checks the drawing's node (or, with <paramref name="inverse"/>, flips it) and selects or
		/// deselects the drawing in the active part to match.
		/// </summary>
		private void UpdateDwgSelectedStatus(DrawingFileProjectItem dwg, TreeListNode node, bool check, bool inverse)
		{
			// With inverse, the node's current state is flipped, so an unchecked drawing becomes
			// selected.
			bool selected = inverse ? !node.Checked : check;
			try
			{
				// The flag marks this check change as programmatic. SelectDrawings returns early
				// while it is set.
				_updatingSelectedDwgs = true;
				node.Checked = selected;
				UpdateParentNodeCheckState(node);
			}
			finally
			{
				_updatingSelectedDwgs = false;
			}

			// The part's selection is updated after the flag is cleared.
			CurrentProject.ActivePart.SelectDrawing(dwg, selected);
		}

		/// <summary>
		/// Marks the form initialized and refreshes it in order. The current project is updated
		/// before the data view and drawing selection, which read it.
		/// </summary>
		private void Initialize()
		{
			_initialized = true;

			EnableAllFunctionality();

			// Update MRU projects list
			UpdateMRUProjects();

			ConnectCurrentProjectEvents();
			UpdateCurrentProject();
			UpdateCurrentDataView();
			UpdateSelectedDrawings();
		}

		/// <summary>
		/// Without a license manager all five license items are disabled. Otherwise each item
		/// follows its own permission.
		/// </summary>
		private void UpdateMenus()
		{
			if (Manager.Instance.LicenseManager == null)
			{
				_activateToolStripMenuItem.Enabled = false;
				
				_importLicenseToolStripMenuItem.Enabled = false;
				_exportLicenseToolStripMenuItem.Enabled = false;
				_borrowLicenseToolStripMenuItem.Enabled = false;
				_returnBorrowedLicenseToolStripMenuItem.Enabled = false;
			}
			else
			{
				_activateToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsActivationAllowed;

				_importLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsImportAllowed;
				_exportLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsExportAllowed;

				_borrowLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsBorrowLicenseAllowed;
				_returnBorrowedLicenseToolStripMenuItem.Enabled = Manager.Instance.LicenseManager.IsReturnBorrowLicenseAllowed;
			}
		}

		/// <summary>
		/// Clears every check, then checks the nodes of the active part's selected drawings and
		/// updates their parents. Drawings without a node are skipped.
		/// </summary>
		private void UpdateSelectedDrawings()
		{
			if (CurrentProject == null)
			{
				return;
			}

			try
			{
				_updatingSelectedDwgs = true;

				CheckDwgTreeNodes(null, false);
				// A pending restart selection replaces the part's selection once and is then
				// discarded.
				if (_restartSelectedDrawings != null)
				{
					CurrentProject.ActivePart.SelectedDrawings.Clear();
					foreach (DrawingFileProjectItem dwg in _restartSelectedDrawings)
					{
						CurrentProject.ActivePart.SelectedDrawings.Add(dwg);
					}

					_restartSelectedDrawings = null;
				}

				foreach (DrawingFileProjectItem dwg in CurrentProject.ActivePart.SelectedDrawings)
				{
					var node = FindDwgTreeNode(null, dwg);
					if (node != null)
					{
						node.Checked = true;
						UpdateParentNodeCheckState(node);
					}
				}
			}
			finally
			{
				_updatingSelectedDwgs = false;
			}
		}

		/// <summary>
		/// Loads the selected node into the editor that matches the view's control type. Any
		/// failure is logged, clears the grid and shows an error. A null node returns after the
		/// first clear, so editability and the palettes are not updated, while the finally block
		/// still runs.
		/// </summary>
		private void UpdateCurrentDataViewEditor(TreeListNode? selectedNode)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				_dataViewsContainer!.ClearDataSource();
				if (_viewsCmbBox.SelectedItem is ViewHandlerBase view)
				{
					if (selectedNode == null)
					{
						return;
					}

					RefreshNode(selectedNode, view);

					// Always clear the item before loading another one
					_dataViewsContainer.ClearDataSource();

					if (view.ControlType == DataViewControlType.ReportViewer)
					{
						var plantReporterView = (PlantReporterViewHandler)view;
						var reportConfig = ((PlantReporterViewHandler)view).GetReportConfiguration(selectedNode);
						// Without a report configuration for the node, no preview is shown.
						if (reportConfig != null)
						{
							var plantReporterFacade = new ReportingFacade(plantReporterView.ProjectPartManager, reportConfig, _dataViewsContainer!.ReportViewer!);
							plantReporterFacade.Preview();
						}
					}
					else if (view.ControlType == DataViewControlType.SimpleGridView)
					{
						var viewHandler = (ViewHandler)view;
						_dataViewsContainer.SimpleDataGridControl.Initialize(viewHandler, selectedNode, this);
					}
					else if (view.ControlType == DataViewControlType.TabbedGridView)
					{
						if (view is TabbedViewHandler tabbedViewHandler)
						{
							_dataViewsContainer.TabbedDataGridControl.Initialize(tabbedViewHandler, selectedNode, this);
						}
					}
					else if (view.ControlType == DataViewControlType.ChangeLogGridView)
					{
						_dataViewsContainer.ChangeLogDataGridControl.SetSkin(LookAndFeel.SkinName);
						_dataViewsContainer.ChangeLogDataGridControl.Initialize(view as ChangeLogViewHandler, this);
					}
				}

				// The grid is read-only when the current cache was loaded read-only.
				_dataViewsContainer.Editable = !_isCurrentCacheLoadedReadOnly;

				UpdatePropertiesPalette();
				UpdateRelationshipsPalette();
			}
			catch (PDMException ex)
			{
				Log.Error($"[UpdateDisplayedData] - exception caught", ex);
				_dataViewsContainer!.ClearDataSource();
				GenericDialog.ShowError(157, this, PlantToolsResources.ErrorText, ex.Message, ex);
			}
			catch (Exception ex)
			{
				Log.Error($"[UpdateDisplayedData] - exception caught", ex);
				_dataViewsContainer!.ClearDataSource();
				GenericDialog.ShowError(158, this, PlantToolsResources.ErrorText, ex.Message, ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				_freezePanesToolStripMenuItem.Caption = PlantToolsResources.FreezePanes;
			}
		}

		/// <summary>
		/// Does nothing unless automatic refresh is enabled. Other users' changes are reloaded only
		/// outside project loading and for non-collaboration projects. Only grid view handlers
		/// refresh the node.
		/// </summary>
		private void RefreshNode(TreeListNode selectedNode, ViewHandlerBase view)
		{
			if (Manager.Instance.Settings.OthersSettings.AutomaticallyRefreshData)
			{
				if (!_isLoadingProject && !FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(Manager.Instance.CurrentProject.ProjectFolder))
				{
					CurrentProject.ChangesManager.ReloadOtherUsers();
				}

				if (view is ViewHandler viewHandler)
				{
					viewHandler.RefreshNode(selectedNode, false);
				}
			}
		}

		/// <summary>
		/// Refreshes the UI for the active part. The selected drawings are updated after the
		/// available drawings and data views, since they check nodes in the drawings tree.
		/// </summary>
		private void UpdateActiveProjectPart()
		{
			UpdateRelationshipsPalette();
			UpdatePartTypeRadioButtons();
			UpdateAvailableDrawings();
			UpdateDataViews();
			UpdateCurrentDataView();
			UpdateSelectedDrawings();
			UpdateToolbarButtons(true);
		}

		/// <summary>
		/// Index 0 is P&amp;ID and 1 is Piping, and other part types keep the current index. With a
		/// project open, P&amp;ID stays enabled and 3D follows the availability of Piping. Without
		/// a project both are disabled.
		/// </summary>
		private void UpdatePartTypeRadioButtons()
		{
			if (CurrentProject != null)
			{
				switch (CurrentProject.ActivePartType)
				{
					case ProjectPartType.PnId:
						_radioGroup.SelectedIndex = 0;
						break;
					case ProjectPartType.Piping:
						_radioGroup.SelectedIndex = 1;
						break;
				}

				_pidRadioBtn.Enabled = _p3dRadioBtn.Enabled = true;
				_p3dRadioBtn.Enabled = CurrentProject.IsPartTypeAvailable(ProjectPartType.Piping);
			}
			else
			{
				_pidRadioBtn.Enabled = _p3dRadioBtn.Enabled = false;
			}
		}
	}
}
