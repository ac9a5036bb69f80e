/*
 * Drives the PlantSync main window: the user picks a source project (an existing project or a
 * template), a list of target projects and a sync configuration, then starts a synchronization
 * through the shared Manager.Instance singleton. Nearly every handler follows the same loop: read
 * the controls, push the choice into Manager (SetTemplateProject, SetTargets, SetConfiguration),
 * then call FillProjectInfoData and UpdateButtons to reflect Manager's state back on screen.
 * Licensing gates all of it: CheckState asks Manager for a valid license, runs Initialize once
 * when the license is valid, and enables or disables the controls. Paths that fail the
 * zip-migration check are refused with a notice before they reach Manager, whether they come in as
 * sources or as targets.
 */
#region Usings

using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PSSettings;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.Swp;
using Autodesk.AutoCAD.Windows;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using C = FenroNor.PlantToolResources.Resources.PlantToolsResources;
using LicenseManager = FenroNor.Swp.LicenseManager;

#endregion

namespace FenroNor.PlantSync;

/// <summary>
/// Represents the main Windows Form Dialog for PlantSync.
/// </summary>
public partial class MainForm : XtraFormWithHelpButton
{
    #region Private Consts

    /// <summary>
    /// Text of the divider entry that UpdateMRUProjects puts into the project combo. The draw
    /// handler recognises it and paints a line instead of the dash. The selection handler treats
    /// picking it as a no-op and restores the previous selection.
    /// </summary>
    public const string ComboBoxSeparatorItem = "-";
    /// <summary>
    /// These three editors are built by field initializers, which run before the constructor body.
    /// InitializeComponent can therefore configure them and add them to panels even though it never
    /// creates them.
    /// </summary>
    private ImageComboBoxEdit _projectCmbBox = new();
    private ImageComboBoxEdit _templateCmbBox = new();
    private ImageListBoxControl _targetList = new();
    /// <summary>
    /// Created in the constructor and placed first in the target-list context menu. They add cloud
    /// collaboration projects and vault projects as targets.
    /// </summary>
    private BarButtonItem _addCollaborationBarButtonItem;
    private BarButtonItem _addVaultBarButtonItem;

    /// <summary>
    /// Value name and registry path under which OnMainForm_Load and OnMainForm_FormClosing restore
    /// and store the window's settings.
    /// </summary>
    private const string MainFormSettingsRegAlias = "MainForm";

    private const string RegistrySoftwareKey = "Software\\FenroNor\\PlantTools\\";

    #endregion

    #region Private Fields

    /// <summary>
    /// Set by Initialize so that the one-time population of combos and menus happens only on the
    /// first CheckState that has a valid license.
    /// </summary>
    private bool _initialized;
    /// <summary>
    /// Last value passed to EnableAllFunctionality. UpdateButtons reads it so that the edit and
    /// sync buttons stay disabled while functionality is off, whatever Manager reports.
    /// </summary>
    private bool _enabled;
    /// <summary>
    /// Glyph button added next to the dropdown arrow of the sync-config combo. It opens the
    /// selected configuration for editing and is enabled only when Manager has a current
    /// configuration.
    /// </summary>
    private readonly EditorButton _editButton;

    // Prevents the popup re-appearing when the user re-navigates to a project that hasn't
    // been migrated yet in the same instant (e.g. clicking the combo twice).
    private string _lastNotMigratedFolder;
    /// <summary>
    /// Works together with _lastNotMigratedFolder: EnsureProjectMigratedOrNotify stays silent when
    /// the same folder fails again within 1500 ms of this timestamp.
    /// </summary>
    private DateTime _lastNotMigratedTimeUtc;

    /// <summary>
    /// Re-entrancy guards. A nested call to EnableAllFunctionality or CheckState made while the
    /// outer one is still running returns at once instead of recursing.
    /// </summary>
    private bool _enableAllFunctionalityInProgress;
    private bool _isInCheckState;
    /// <summary>
    /// Index of the last project-combo entry accepted as a source, or -1 when there is none.
    /// Choosing the separator snaps the selection back to this index.
    /// </summary>
    private int _lastValidProjectIndex = -1;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MainForm"/> class.
    /// </summary>
    public MainForm()
    {
        // Must come first, because every later line uses the controls and bar items that
        // InitializeComponent creates.
        InitializeComponent();

        // Localize overwrites the placeholder captions from InitializeComponent with resource
        // strings. SetCurrentSkin then picks the skin for exe or plug-in hosting.
        Localize();
        SetCurrentSkin();

        Icon = PlantToolsResources.ApplicationIconPS;

        // Create independent image collections for each ComboBox/ListBox.
        ImageCollection projectImages = ProjectIconHelper.CreateProjectImageCollection(this.components);
        // Each editor gets its own image collection from
        // ProjectIconHelper.CreateProjectImageCollection. Passing the form's components container
        // ties their disposal to the form's Dispose. The image indexes later returned by
        // ProjectIconHelper.GetImageIndex select icons from these collections.
        _projectCmbBox.Properties.SmallImages = projectImages;

        ImageCollection templateImages = ProjectIconHelper.CreateProjectImageCollection(this.components);
        _templateCmbBox.Properties.SmallImages = templateImages;

        ImageCollection targetImages = ProjectIconHelper.CreateProjectImageCollection(this.components);
        _targetList.ImageList = targetImages;
        // Fills the status-bar version caption right away; OnCurrentLanguageChanged and the
        // module-version events refresh it later.
        UpdateStatusBar();

        // The combo's buttons are replaced with two: the edit glyph at index 0 and the dropdown
        // arrow at index 1. ActionButtonIndex is set to 1 on both sides of the rebuild, so the
        // arrow, not the new glyph, acts as the combo's dropdown button.
        _syncConfigCmbBox.Properties.ActionButtonIndex = 1;
        _editButton = new EditorButton(ButtonPredefines.Glyph);
        _syncConfigCmbBox.Properties.Buttons.Clear();
        _syncConfigCmbBox.Properties.Buttons.AddRange(new[]
        {
            _editButton,
            new EditorButton(ButtonPredefines.Combo),
        });
        _syncConfigCmbBox.Properties.ActionButtonIndex = 1;
        _editButton.Click += OnSyncConfigEditBtn_Click;

        // Subscribe to DrawItem so the "-" separator is rendered as a horizontal line
        // instead of visible dash text in the combo popup list.
        _projectCmbBox.DrawItem += OnProjectComboBox_DrawItem;

        // The target-list context menu is built in code and shown by OnTargetList_MouseDown. Its
        // order is: collaboration, vault, browse for one file, recent projects, add-all (top
        // directory or browse), remove, remove all.
        _targetListPopupMenu = new PopupMenu(this.components);
        _targetListPopupMenu.Manager = _barManager;

        _addCollaborationBarButtonItem =
            new BarButtonItem(_barManager, PlantToolsResources.AddCollaborationProjectText);
        _addCollaborationBarButtonItem.ItemClick += OnTargetListPopupMenu_AddCollaboration_Click;

        _addVaultBarButtonItem =
            new BarButtonItem(_barManager, PlantToolsResources.AddVaultProjectText);
        _addVaultBarButtonItem.ItemClick += OnTargetListPopupMenu_AddVault_Click;

        _addBarButtonItem = new BarButtonItem(_barManager, PlantToolsResources.AddProjectText);
        _addBarButtonItem.ItemClick += OnAddToolStripMenuItem_Click;
        _mruBarSubItem = new BarSubItem(_barManager, PlantToolsResources.AddRecentlyUsedProjectText);

        _addAllBarSubItem = new BarSubItem(_barManager, PlantToolsResources.AddAllProjectsText);
        // The caption is a placeholder. SetTopDirectoryInContextMenuStrip replaces it with the
        // configured project top directory, or hides the item when none is set.
        _topDirBarButtonItem = new BarButtonItem(_barManager, @"C:\");
        _topDirBarButtonItem.ItemClick += OnTopDirToolStripMenuItem_Click;
        _browseBarButtonItem = new BarButtonItem(_barManager, PlantToolsResources.BrowseText);
        _browseBarButtonItem.ItemClick += OnBrowseToolStripMenuItem_Click;

        _removeBarButtonItem = new BarButtonItem(_barManager, PlantToolsResources.RemoveProjectText);
        _removeBarButtonItem.ItemClick += OnRemoveToolStripMenuItem_Click;
        _removeAllBarButtonItem = new BarButtonItem(_barManager, PlantToolsResources.RemoveAllText);
        _removeAllBarButtonItem.ItemClick += OnRemoveAllToolStripMenuItem_Click;

        // The add-all submenu offers two roots for the recursive Project.xml scan: the configured
        // top directory and a folder chosen with Browse.
        _addAllBarSubItem.LinksPersistInfo.Add(new LinkPersistInfo(_topDirBarButtonItem));
        _addAllBarSubItem.LinksPersistInfo.Add(new LinkPersistInfo(_browseBarButtonItem));

        _targetListPopupMenu.ItemLinks.Add(_addCollaborationBarButtonItem);
        _targetListPopupMenu.ItemLinks.Add(_addVaultBarButtonItem);
        _targetListPopupMenu.ItemLinks.Add(_addBarButtonItem);
        _targetListPopupMenu.ItemLinks.Add(_mruBarSubItem);
        _targetListPopupMenu.ItemLinks.Add(_addAllBarSubItem);
        _targetListPopupMenu.ItemLinks.Add(_removeBarButtonItem);
        _targetListPopupMenu.ItemLinks.Add(_removeAllBarButtonItem);

        // The menu opens on MouseDown so its enabled states and recent-project list are rebuilt
        // just before it is shown.
        _targetList.MouseDown += OnTargetList_MouseDown;

        // Unsubscribing before subscribing keeps a single handler attached on these static and
        // singleton events, even if a subscription for this form already exists.
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

        Manager.Instance.LicenseManager.ProductStatusChanged -= OnProductStatusChanged;
        Manager.Instance.LicenseManager.ProductStatusChanged += OnProductStatusChanged;

        // Clears the designer placeholder texts. FillProjectInfoData fills these labels once a
        // source project is chosen.
        _projectNameLbl.Text = string.Empty;
        _ProjectDescriptionLbl.Text = string.Empty;

        // The license check runs last, after every control and menu exists. Depending on the
        // result it may call Initialize and enable the controls.
        _bbiSettings.Glyph = PlantToolsResources.Project_Setup;
        _bbiPlantProjectSetup.Glyph = PlantToolsResources.PlantProjectSetup;
        CheckState();
    }

    #endregion

    #region Public Properties

    #endregion

    #region Private Properties

    /// <summary>
    /// The logger is fetched from LogHelper on every access rather than stored in a field.
    /// </summary>
    private static ILog Log => LogHelper.Log();

    #endregion

    #region Private Methods

    #region Mru Handling

    /// <summary>
    /// Adds the recent project stored in the clicked item's Tag as a target. Items whose Tag is not
    /// a string and paths that equal the current source are rejected, and a path already in the
    /// list (compared case-insensitively) is not added twice. Unlike the other add paths, this one
    /// does not run the zip-migration check.
    /// </summary>
    private void OnMRUItem_ItemClick(object sender, ItemClickEventArgs e)
    {
        if (e.Item.Tag is not string targetProjectFilename)
        {
            return;
        }

        if (CheckIfTargetIsSameAsTemplate(targetProjectFilename))
        {
            return;
        }

        bool exists = _targetList.Items.Cast<ImageListBoxItem>()
            .Any(item => string.Equals(item.Value as string, targetProjectFilename, StringComparison.OrdinalIgnoreCase));

        if (!exists)
        {
            int imageIndex = ProjectIconHelper.GetImageIndex(targetProjectFilename);
            _targetList.Items.Add(new ImageListBoxItem(targetProjectFilename, imageIndex));
            // Manager receives the target list only when it actually changed. The buttons are
            // refreshed either way.
            SetTargets();
        }
        UpdateButtons();
    }

    /// <summary>
    /// Fills the "recently used" submenu of the target list with the recent projects that still
    /// exist on disk; a click adds the project (OnMRUItem_ItemClick reads its path from Tag).
    /// </summary>
    private void PopulateTargetListContextMenuStripWithMRU()
    {
        // All links are dropped and rebuilt on every call, so a project deleted since the last
        // call disappears from the menu.
        _mruBarSubItem.ClearLinks();
        StringCollection mruProjects = Manager.Instance.GetMRUProjects();
        if (mruProjects != null)
        {
            foreach (string project in mruProjects)
            {
                if (!File.Exists(project))
                {
                    continue;
                }

                var item = new BarButtonItem(_barManager, project) { Tag = project };
                item.ItemClick += OnMRUItem_ItemClick;
                _mruBarSubItem.AddItem(item);
            }
        }

        // An empty submenu is disabled rather than hidden. This happens when Manager returns null
        // or every listed file is gone.
        _mruBarSubItem.Enabled = _mruBarSubItem.ItemLinks.Count > 0;
    }

    /// <summary>
    /// Shows the top-directory item, captioned with the directory path, only when the settings
    /// define a non-empty ProjectTopDirectory. It is hidden when the settings are missing or the
    /// path is empty.
    /// </summary>
    private void SetTopDirectoryInContextMenuStrip()
    {
        PSSettings psSettings = Manager.Instance.Settings;
        if (psSettings == null || string.IsNullOrEmpty(psSettings.ProjectTopDirectory))
        {
            _topDirBarButtonItem.Visibility = BarItemVisibility.Never;
            return;
        }

        _topDirBarButtonItem.Visibility = BarItemVisibility.Always;
        _topDirBarButtonItem.Caption = psSettings.ProjectTopDirectory;
    }

    /// <summary>
    /// Only a right click opens the menu. Remove needs a selected row, Remove All needs at least
    /// one row, and the recent-project submenu is refreshed first.
    /// </summary>
    private void OnTargetList_MouseDown(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Right)
        {
            _removeAllBarButtonItem.Enabled = _targetList.Items.Count > 0;
            _removeBarButtonItem.Enabled = _targetList.SelectedIndex != -1;
            PopulateTargetListContextMenuStripWithMRU();
            _targetListPopupMenu.ShowPopup(Control.MousePosition);
        }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Renders the "-" separator items in the project combo box popup as horizontal lines.
    /// This keeps the combo text field empty while providing a visual divider between
    /// action commands and the MRU project list.
    /// </summary>
    /// <param name="sender">The ComboBox being drawn.</param>
    /// <param name="e">The draw event arguments.</param>
    private void OnProjectComboBox_DrawItem(object sender, ListBoxDrawItemEventArgs e)
    {
        // Entries other than the separator keep the default drawing, because e.Handled stays false
        // for them.
        if (e.Item?.ToString() != ComboBoxSeparatorItem)
            return;

        e.Handled = true;
        var g = e.Graphics;

        if (LookAndFeel.ActiveStyle == ActiveLookAndFeelStyle.Skin)
        {
            var separatorInfo = new SkinElementInfo(
                BarSkins.GetSkin(LookAndFeel)[BarSkins.SkinPopupMenuSeparator],
                System.Drawing.Rectangle.Empty);

            // The skin's separator element is centred vertically in the row. For example, a row 20
            // pixels high with a 2-pixel separator gives a top offset of (20 − 2) / 2 = 9.
            int lineHeight = separatorInfo.Element.Size.MinSize.Height;

            separatorInfo.Bounds = new System.Drawing.Rectangle(
                e.Bounds.X,
                e.Bounds.Y + ((e.Bounds.Height - lineHeight) / 2),
                e.Bounds.Width,
                lineHeight);

            // Draw the skin element
            ObjectPainter.DrawObject(e.Cache, SkinElementPainter.Default, separatorInfo);
        }
        else
        {
            // Draw using standard system pens
            var y = e.Bounds.Y + (e.Bounds.Height / 2);
            // Without a skin, a one-pixel black line is drawn across the full width at the row's
            // vertical middle.
            g.DrawLine(Pens.Black, e.Bounds.X, y, e.Bounds.Right, y);
        }
    }

    /// <summary>
    /// Inside the stand-alone exe the DevExpress skin is always used. Hosted as a plug-in, the skin
    /// follows the AutoCAD colour scheme. The choice is applied to UserLookAndFeel.Default and so
    /// affects every DevExpress control in the process.
    /// </summary>
    private void SetCurrentSkin()
    {
        if (LookAndFeel == null)
        {
            return;
        }

        string skinName;
        if (AllModuleSettings.IsInsideExe)
        {
            // in exe
            skinName = SkinStyle.DevExpress;
        }
        else
        {
            // in plugin
            var autoCadColorScheme = AcadColorSchemeUtils.GetAutocadColorScheme();
            skinName = autoCadColorScheme.GetSkinName();
        }

        UserLookAndFeel.Default.SetSkinStyle(skinName);
        Refresh();
    }

    /// <summary>
    /// Walks pathToExplore depth-first and reports each Project.xml found to updateProgress.
    /// Recycle-bin paths and backup folders are skipped together with their whole subtree. Awaiting
    /// Task.Delay(1) after each hit yields to the message loop so the window stays responsive
    /// during a long scan. When started from the UI thread, the callback also resumes there, so it
    /// can touch controls.
    /// </summary>
    private static async Task ExplorePathForTemplatesAsync(string pathToExplore, Action<string> updateProgress)
    {
        try
        {
            // Skip Recycle Bin(s)
            if (pathToExplore.Contains(@"$Recycle.Bin", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            if (IsBackupFolder(pathToExplore))
            {
                return;
            }

            // Only the folder's own level is searched here; the recursion below covers the
            // subfolders.
            foreach (string file in Directory.GetFiles(pathToExplore, "Project.xml", SearchOption.TopDirectoryOnly))
            {
                updateProgress.Invoke(file);
                await Task.Delay(1);
            }

            // Explore sub-directories
            foreach (string folder in Directory.GetDirectories(pathToExplore))
            {
                try
                {
                    // A subfolder that cannot be read, or whose path is too long, is skipped on
                    // its own, and the scan goes on with its siblings. A denied read of the root
                    // itself ends the whole scan quietly through the outer catch.
                    await ExplorePathForTemplatesAsync(folder, updateProgress);
                }
                catch (UnauthorizedAccessException)
                {
                    // No access to directory, ignore it, we cannot do anything about it.
                }
                catch (PathTooLongException)
                {
                    // Directory deeper than 256 characters, ignore it.
                }
            }
        }
        catch (UnauthorizedAccessException)
        {
            // No access to directory, ignore it, we cannot do anything about it.
        }
    }

    /// <summary>
    /// Treats a folder as a backup when it contains a file named after the folder with a ".backup"
    /// extension. For example, D:\Proj is a backup when D:\Proj\Proj.backup exists. Any exception
    /// from building the path or probing the file counts as "not a backup".
    /// </summary>
    private static bool IsBackupFolder(string folder)
    {
        try
        {
            return File.Exists(Path.Combine(folder, Path.GetFileName(folder) + ".backup"));
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Help failures are shown in an error dialog and logged; they never escape to the menu or key
    /// handler that asked for help.
    /// </summary>
    private static void ShowHelp()
    {
        try
        {
            Manager.Instance.ShowHelp();
        }
        catch (Exception e)
        {
            GenericDialog.ShowError(772, PlantToolsResources.ErrorText, e.Message);
            Log.Error(e.Message, e);
        }
    }

    #endregion

    #region Enable/Check State

    /// <summary>
    /// Turns the main panel, the settings menu item, the editors and the sync button on or off, and
    /// passes the same flag to Manager. UpdateButtons then narrows the two action buttons further.
    /// A call made while one is still running is ignored, so the flag set by the outer call is the
    /// one that remains.
    /// </summary>
    public void EnableAllFunctionality(bool enable)
    {
        if (_enableAllFunctionalityInProgress)
        {
            return;
        }

        _enableAllFunctionalityInProgress = true;

        _enabled = enable;
        _mainTableLayoutPanel.Enabled = enable;
        _bbiSettings.Enabled = enable;
        _projectCmbBox.Enabled = enable;
        _syncConfigCmbBox.Enabled = enable;
        _syncBtn.Enabled = enable;

        Manager.Instance.EnableAllFunctionality(enable);

        UpdateButtons();

        _enableAllFunctionalityInProgress = false;
    }

    /// <summary>
    /// Parameterless wrappers for callers outside the form.
    /// </summary>
    internal void EnableAllFunctionality()
    {
        EnableAllFunctionality(true);
    }

    internal void DisableAllFunctionality()
    {
        EnableAllFunctionality(false);
    }

    /// <summary>
    /// Re-evaluates the license by calling Manager.Instance.IsValidLicense(false) and applies the
    /// result through the overload below.
    /// </summary>
    public void CheckState()
    {
        CheckState(Manager.Instance.IsValidLicense(false));
    }

    /// <summary>
    /// With a valid license, runs the one-time Initialize, then opens Settings when Manager flags
    /// the configuration as needing attention. The controls and license menu items are updated in
    /// every case. A nested call made during this work (for example from Initialize or a dialog)
    /// returns immediately because of _isInCheckState.
    /// </summary>
    public void CheckState(bool enable)
    {
        if (_isInCheckState)
        {
            return;
        }

        _isInCheckState = true;

        // check if we have a valid license to run the functionality
        if (enable && !_initialized)
        {
            Initialize();

            if (Manager.Instance.MustShowSettings)
            {
                // Tell user something is wrong with config.
                ShowSettings();
            }
        }

        // Runs even when the license is invalid, so a revoked license disables a window that was
        // already initialized.
        EnableAllFunctionality(enable);
        UpdateLicenseMenus();

        _isInCheckState = false;
    }

    #endregion

    #region Initialize

    /// <summary>
    /// Applies resource strings to every caption. It runs from the constructor and again on each
    /// language change, so it only assigns text and never adds or removes items.
    /// </summary>
    private void Localize()
    {
        // MainMenu
        _bsiFile.Caption = PlantToolsResources.File;
        _bbiSettings.Caption = PlantToolsResources.SettingsText;
        _bbiPlantProjectSetup.Caption = PlantToolsResources.PlantProjectSetup_Text;
        _bbiExit.Caption = PlantToolsResources.ExitText;
        _bsiHelp.Caption = PlantToolsResources.HelpText;
        _bbiHelp.Caption = PlantToolsResources.HelpText;
        _bbiActivate.Caption = PlantToolsResources.ActivateMenuText;
        _bbiImportLicense.Caption = PlantToolsResources.ImportLicenseMenuText;
        _bbiExportLicense.Caption = PlantToolsResources.ExportLicenseMenuText;
        _bbiBorrowLicense.Caption = PlantToolsResources.BorrowLicenseMenuText;
        _bbiReturnBorrowedLicense.Caption = PlantToolsResources.ReturnBorrowedLicenseMenuText;
        _bbiInfo.Caption = PlantToolsResources.InfoMenuItemText;
        //// Hide version info
        _bsiVersionInfo.Caption = null;

        // MainPanel
        _sourceLbl.Text = PlantToolsResources.Source;
        _targetLbl.Text = PlantToolsResources.Target;
        _syncConfigLbl.Text = PlantToolsResources.SyncConfiguration;
        _existingProjectRadioBtn.Text = PlantToolsResources.ExistingProject;
        _templateProjectRadioBtn.Text = PlantToolsResources.TemplateProject;
        _syncBtn.Text = PlantToolsResources.Synchronize;
        _projectNameAttributeLbl.Text = PlantToolsResources.ProjectName;
        _projectDescriptionAttributeLbl.Text = PlantToolsResources.ProjectDescription;

        // Update ComboBox "NEW" text
        if (_syncConfigCmbBox.Properties.Items.Count > 0)
        {
            // Only the first sync-config entry is replaced, because UpdateAvailableSyncConfigs
            // always puts the "new configuration" text at index 0.
            _syncConfigCmbBox.Properties.Items[0] = PlantToolsResources.NewText;
        }
    }

    /// <summary>
    /// Runs once, after the first valid-license check. It fills the project, template and
    /// sync-config lists and the target menus, selects the existing-project mode, and preselects
    /// the project currently open in the host application. _initialized is set first so that the
    /// nested CheckState cannot start Initialize a second time.
    /// </summary>
    private void Initialize()
    {
        _initialized = true;

        CheckState();

        UpdateMRUProjects();
        UpdateTemplateProjects();
        PopulateTargetListContextMenuStripWithMRU();
        SetTopDirectoryInContextMenuStrip();
        UpdateAvailableSyncConfigs();
        // Called directly with null arguments to apply the default existing-project mode: it
        // enables the project combo and disables the template combo.
        OnExistingProjectRadioButton_CheckedChanged(null, null);

        string currentProjectPath = Manager.Instance.CurrentAcadProject;
        if (!string.IsNullOrEmpty(currentProjectPath))
        {
            bool found = false;

            // Looks for the host's current project among the combo entries using
            // PathHelper.ArePathsEqual. The non-path first entries are skipped. On a match the
            // entry is selected, and it becomes Manager's template only if it passes the migration
            // check.
            foreach (ImageComboBoxItem item in _projectCmbBox.Properties.Items)
            {
                if (item.Value is not string itemPath)
                {
                    continue;
                }

                if (item.Value as string == PlantToolsResources.OpenText)
                {
                    continue;
                }

                if (PathHelper.ArePathsEqual(currentProjectPath, itemPath) == false)
                {
                    continue;
                }

                _projectCmbBox.SelectedItem = item;

                found = true;

                if (EnsureProjectMigratedOrNotify(itemPath))
                {
                    Manager.Instance.SetTemplateProject(itemPath);
                }
                else
                {
                    Manager.Instance.ClearTemplateProject();
                }

                break;
            }

            // A current project that is not among the recent projects is appended to the combo and
            // then handled the same way.
            if (!found)
            {
                int imageIndex = ProjectIconHelper.GetImageIndex(currentProjectPath);
                ImageComboBoxItem item = new(currentProjectPath, currentProjectPath, imageIndex);
                _projectCmbBox.Properties.Items.Add(item);
                _projectCmbBox.SelectedItem = item;

                if (EnsureProjectMigratedOrNotify(currentProjectPath))
                {
                    Manager.Instance.SetTemplateProject(currentProjectPath);
                }
                else
                {
                    Manager.Instance.ClearTemplateProject();
                }
            }

            FillProjectInfoData();
        }

        UpdateStatusBar();
        UpdateButtons();
    }

    /// <summary>
    /// Rebuilds the sync-config list as the "new" entry at index 0 followed by Manager's available
    /// file names, then tries to reselect the previous name. If that name no longer exists, the
    /// index becomes -1 and Manager's configuration is cleared. Any failure while clearing is shown
    /// and logged.
    /// </summary>
    private void UpdateAvailableSyncConfigs()
    {
        // Remember current selected item
        string currentItem = null;
        if (_syncConfigCmbBox.SelectedItem != null)
        {
            currentItem = _syncConfigCmbBox.SelectedItem as string;
        }

        _syncConfigCmbBox.Properties.Items.Clear();

        StringCollection configs = Manager.Instance.GetAvailableSyncConfigs();

        // Add "NEW" item
        _syncConfigCmbBox.Properties.Items.Add(PlantToolsResources.NewText);

        // Add list of available config files
        foreach (string file in configs)
        {
            _syncConfigCmbBox.Properties.Items.Add(file);
        }

        // With nothing selected before the rebuild, nothing is reselected and Manager is left
        // unchanged.
        if (string.IsNullOrEmpty(currentItem))
        {
            return;
        }

        int index = _syncConfigCmbBox.Properties.Items.IndexOf(currentItem);
        _syncConfigCmbBox.SelectedIndex = index;

        if (index == -1)
        {
            // SyncConfiguration removed, clear it in the manager.
            try
            {
                Manager.Instance.SetConfiguration(null);
            }
            catch (Exception e)
            {
                GenericDialog.ShowError(773, PlantToolsResources.ErrorText, e.Message, e);
                Log.Error(e.Message, e);
            }
        }
    }

    /// <summary>
    /// Shows the name and description Manager holds for the current source; after
    /// ClearTemplateProject these come from Manager's cleared state.
    /// </summary>
    private void FillProjectInfoData()
    {
        _projectNameLbl.Text = Manager.Instance.SourceProjectName;
        _ProjectDescriptionLbl.Text = Manager.Instance.SourceProjectDescription;
    }

    /// <summary>
    /// Rebuilds the project combo with fixed entries: 0 is the browse command, 1 opens a
    /// collaboration project, and 2 is the separator. These are followed by the recent projects
    /// that still exist on disk. OnProjectCmbBox_SelectionChangeCommitted relies on these
    /// positions.
    /// </summary>
    private void UpdateMRUProjects()
    {
        _projectCmbBox.Properties.Items.Clear();

        _projectCmbBox.Properties.Items.Add(new ImageComboBoxItem(PlantToolsResources.OpenText, PlantToolsResources.OpenText, -1));
        _projectCmbBox.Properties.Items.Add(new ImageComboBoxItem(PlantToolsResources.PPM_OpenCollaborationProject,
            PlantToolsResources.PPM_OpenCollaborationProject, 0));
        _projectCmbBox.Properties.Items.Add(new ImageComboBoxItem(ComboBoxSeparatorItem, null, -1));

        StringCollection mruProjects = Manager.Instance.GetMRUProjects();
        if (mruProjects == null)
        {
            return;
        }

        foreach (string item in mruProjects)
        {
            // Only add projects that still exist on disk
            if (File.Exists(item))
            {
                int imageIndex = ProjectIconHelper.GetImageIndex(item);
                _projectCmbBox.Properties.Items.Add(new ImageComboBoxItem(item, item, imageIndex));
            }
        }
    }

    /// <summary>
    /// Lists the templates from the settings. Empty entries are skipped, stored paths are expanded
    /// with PSSettings.ResolveTemplatePath, and only files that exist are kept. Missing settings
    /// leave the combo empty.
    /// </summary>
    private void UpdateTemplateProjects()
    {
        _templateCmbBox.Properties.Items.Clear();

        PSSettings psSettings = Manager.Instance.Settings;
        if (psSettings == null)
        {
            return;
        }

        StringCollection templates = psSettings.Templates;
        for (int i = 0; i < templates.Count; i++)
        {
            string item = templates[i];
            if (string.IsNullOrEmpty(item))
            {
                continue;
            }

            // Resolve stored paths that may contain placeholders.
            item = PSSettings.ResolveTemplatePath(item);

            if (!File.Exists(item))
            {
                continue;
            }
            int imageIndex = ProjectIconHelper.GetImageIndex(item);
            _templateCmbBox.Properties.Items.Add(new ImageComboBoxItem(item, item, imageIndex));
        }
    }

    /// <summary>
    /// The edit button needs a current configuration name in Manager, and the sync button needs
    /// Manager.HasAllData. Both stay off while the form is disabled.
    /// </summary>
    private void UpdateButtons()
    {
        if (_enabled)
        {
            _editButton.Enabled = !string.IsNullOrEmpty(Manager.Instance.CurrentConfigurationName);
            _syncBtn.Enabled = Manager.Instance.HasAllData;
        }
        else
        {
            _editButton.Enabled = false;
            _syncBtn.Enabled = false;
        }
    }

    /// <summary>
    /// Rebuilds the config list, then makes the combo selection match Manager's current
    /// configuration. An empty name clears the selection. A name absent from the list leaves the
    /// selection as UpdateAvailableSyncConfigs set it. Index 0 is never selected here, because that
    /// entry is the "new" command, not a file.
    /// </summary>
    private void UpdateCurrentConfiguration()
    {
        UpdateAvailableSyncConfigs();

        string currentConfigurationName = Manager.Instance.CurrentConfigurationName;
        if (string.IsNullOrEmpty(currentConfigurationName))
        {
            _syncConfigCmbBox.SelectedIndex = -1;
            return;
        }

        if (!_syncConfigCmbBox.Properties.Items.Contains(currentConfigurationName))
        {
            return;
        }

        int index = _syncConfigCmbBox.Properties.Items.IndexOf(currentConfigurationName);
        if (index > 0 && index < _syncConfigCmbBox.Properties.Items.Count)
        {
            _syncConfigCmbBox.SelectedIndex = index;
        }
    }

    /// <summary>
    /// Copies the target list into a new StringCollection for Manager, dropping empty values. An
    /// empty list is sent as null rather than as an empty collection.
    /// </summary>
    private void SetTargets()
    {
        if (_targetList.Items.Count == 0)
        {
            Manager.Instance.SetTargets(null);
            return;
        }

        StringCollection targets = new();
        foreach (object item in _targetList.Items)
        {
            ImageListBoxItem lboxItem = (ImageListBoxItem)item;
            if (lboxItem.Value is string str && !string.IsNullOrEmpty(str))
            {
                targets.Add(str);
            }
        }

        Manager.Instance.SetTargets(targets);
    }

    /// <summary>
    /// Checks whether the selected source, taken from whichever combo the checked radio button
    /// enables, is already a target. If so, it warns, clears that combo's selection and Manager's
    /// template, and returns true so the caller stops processing the selection. The comparison is
    /// case-insensitive.
    /// </summary>
    private bool CheckIfTemplateInTargetList()
    {
        if (_existingProjectRadioBtn.Checked)
        {
            if (_projectCmbBox.SelectedIndex == -1)
            {
                return false;
            }

            if (_projectCmbBox.Properties.Items[_projectCmbBox.SelectedIndex] is not ImageComboBoxItem item)
            {
                return false;
            }

            string template = item.Value as string;
            if (template == null || !TargetListContains(template))
            {
                return false;
            }

            string caption = PlantToolsResources.Msg_ExistingProjectInTargetList_MainInstruction;
            string locationMsg = PlantToolsResources.Msg_ExistingProjectInTargetList_Content0;
            string message = string.Join("|", new List<string> {locationMsg});
            GenericDialog.ShowWarning(774, caption, message);

            _projectCmbBox.SelectedIndex = -1;
            Manager.Instance.ClearTemplateProject();
            UpdateButtons();

            return true;
        }
        else
        {
            if (_templateCmbBox.SelectedIndex == -1)
            {
                return false;
            }

            // The template combo only ever holds ImageComboBoxItem entries, so a direct cast is
            // used here, while the project combo branch uses a type test.
            ImageComboBoxItem item = (ImageComboBoxItem)_templateCmbBox.Properties.Items[_templateCmbBox.SelectedIndex];
            string template = item.Value as string;
            if (!TargetListContains(template))
            {
                return false;
            }

            string caption = PlantToolsResources.Msg_TemplateInTargetList_MainInstruction;
            string locationMsg = PlantToolsResources.Msg_TemplateInTargetList_Content0;
            string message = string.Join("|", new List<string> {locationMsg});
            GenericDialog.ShowWarning(775, caption, message);

            _templateCmbBox.SelectedIndex = -1;
            Manager.Instance.ClearTemplateProject();
            UpdateButtons();

            return true;
        }
    }

    /// <summary>
    /// Case-insensitive, ordinal comparison against each target's Value. Every entry is expected to
    /// be an ImageListBoxItem.
    /// </summary>
    private bool TargetListContains(string template)
    {
        foreach (object o in _targetList.Items)
        {
            ImageListBoxItem item = (ImageListBoxItem)o;
            if (string.Equals(item.Value as string, template, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Gets the current template path. WITHOUT setting it in the Manager.
    /// </summary>
    /// <returns>The current template path, or
    /// <see langword="null"/> if none is selected.</returns>
    private string GetTemplateProjectPath()
    {
        string templatePath = null;

        if (_existingProjectRadioBtn.Checked)
        {
            if (_projectCmbBox.SelectedIndex != -1)
            {
                templatePath = (_projectCmbBox.Properties.Items[_projectCmbBox.SelectedIndex] as ImageComboBoxItem)?.Value as string;
            }
        }
        else
        {
            if (_templateCmbBox.SelectedIndex != -1)
            {
                templatePath = ((ImageComboBoxItem)_templateCmbBox.Properties.Items[_templateCmbBox.SelectedIndex]).Value as string;
            }
        }

        return templatePath;
    }

    private bool CheckIfTargetIsSameAsTemplate(string target)
    {
        // Returns true and shows a warning when target equals the current source path. The
        // comparison is exact and case-sensitive, unlike the target-list duplicate checks. With no
        // source selected, nothing can match and the result is false.
        string currentTemplatePath = GetTemplateProjectPath();
        if (currentTemplatePath == null)
        {
            // No template selected, nothing to compare with.
            return false;
        }

        if (target != currentTemplatePath)
        {
            return false;
        }

        string caption = PlantToolsResources.Msg_TargetSameAsTemplate_MainInstruction;
        string locationMsg = PlantToolsResources.Msg_TargetSameAsTemplate_Content0;
        string suggestionMsg = PlantToolsResources.Msg_TargetSameAsTemplate_Content1;
        string message = string.Join("|", new List<string> {locationMsg, suggestionMsg});
        GenericDialog.ShowWarning(776, caption, message);

        return true;
    }

    #endregion

    #region Event Handling

    #region MainMenu

    /// <summary>
    /// Opens the settings dialog. After OK, it clears the sync configuration if the config-file
    /// directory changed, reloads the templates (keeping the selected one if it is still listed,
    /// otherwise clearing Manager's template) and refreshes the top-directory menu item. The
    /// directory is read before the dialog so the two values can be compared.
    /// </summary>
    private void ShowSettings()
    {
        string oldCurrentConfigFilesDirectory = Manager.Instance.GetCurrentConfigFilesDirectory();
        using SettingsForm dlg = new();
        if (dlg.ShowDialog() == DialogResult.OK)
        {
            // if this sync config file was changed, unselect current sync config file.
            if (oldCurrentConfigFilesDirectory != Manager.Instance.GetCurrentConfigFilesDirectory())
            {
                Manager.Instance.SetConfiguration(null);
                UpdateAvailableSyncConfigs();
            }

            // remember current template item
            string currentTemplateItem = null;
            if (_templateCmbBox.SelectedIndex != -1)
            {
                // Cast to ImageComboBoxItem to access the value
                currentTemplateItem = (_templateCmbBox.SelectedItem as ImageComboBoxItem)?.Value as string;
            }

            UpdateTemplateProjects();

            // reset current template item
            if (currentTemplateItem != null)
            {
                bool found = false;
                // The loop does not stop at the first match, so when case-insensitive duplicates
                // exist the last one stays selected.
                for (int i = 0; i < _templateCmbBox.Properties.Items.Count; i++)
                {
                    if (string.Equals((_templateCmbBox.Properties.Items[i] as ImageComboBoxItem)?.Value as string,
                        currentTemplateItem, StringComparison.OrdinalIgnoreCase))
                    {
                        _templateCmbBox.SelectedIndex = i;
                        found = true;
                    }
                }

                if (!found)
                {
                    _templateCmbBox.SelectedIndex = -1;
                    Manager.Instance.ClearTemplateProject();
                }
            }

            SetTopDirectoryInContextMenuStrip();
        }

        UpdateButtons();
    }


    private void OnSettingsToolStripMenuItem_ItemClick(object sender, EventArgs e)

    {
        ShowSettings();
    }

    private void OnPlantProjectSetupToolStripMenuItem_ItemClick(object sender, EventArgs e)
    {
        PelberaPlantSyncCommands.PSPlantProjectSetup();
    }


    private void OnExit_ItemClick(object sender, EventArgs e)
    {
        Close();
    }

    private void OnHelp_ItemClick(object sender, EventArgs e)
    {
        ShowHelp();
    }

    /// <summary>
    /// Each license action first clears the license manager's do-not-show-again flag for its
    /// warning dialog, does nothing when no license manager exists, and calls CheckState afterwards
    /// so the form's enablement follows the new license state.
    /// </summary>
    private void OnActivate_ItemClick(object sender, EventArgs e)
    {
        LicenseManager.ClearDoNotShowSoonAgainDialog();

        if (Manager.Instance.LicenseManager == null)
        {
            return;
        }

        if (Manager.Instance.LicenseManager.IsActivationAllowed)
        {
            Manager.Instance.LicenseManager.Activate();
        }

        CheckState();
    }

    private void OnBorrowLicense_ItemClick(object sender, EventArgs e)
    {
        LicenseManager.ClearDoNotShowSoonAgainDialog();

        if (Manager.Instance.LicenseManager == null)
        {
            return;
        }

        // Borrow and return failures are reported and logged. CheckState still runs afterwards.
        try
        {
            if (Manager.Instance.LicenseManager.IsBorrowLicenseAllowed)
            {
                Manager.Instance.LicenseManager.BorrowLicense();
            }
        }
        catch (Exception e1)
        {
            GenericDialog.ShowError(777, PlantToolsResources.ErrorText, e1.Message, e1);
            Log.Error(e1.Message, e1);
        }

        CheckState();
    }

    private void OnReturnBorrowedLicense_ItemClick(object sender, EventArgs e)
    {
        LicenseManager.ClearDoNotShowSoonAgainDialog();

        if (Manager.Instance.LicenseManager == null)
        {
            return;
        }

        try
        {
            if (Manager.Instance.LicenseManager.IsReturnBorrowLicenseAllowed)
            {
                Manager.Instance.LicenseManager.ReturnBorrowedLicense();
            }
        }
        catch (Exception e1)
        {
            GenericDialog.ShowError(778, PlantToolsResources.ErrorText, e1.Message, e1);
            Log.Error(e1.Message, e1);
        }

        CheckState();
    }

    private void OnImportLicense_ItemClick(object sender, EventArgs e)
    {
        LicenseManager.ClearDoNotShowSoonAgainDialog();

        if (Manager.Instance.LicenseManager == null)
        {
            return;
        }

        // show/save the license files selection dialog
        OpenFileDialog openFileDialog = new() {Filter = LicenseManager.FileDialogLicenseFilter};
        if (openFileDialog.ShowDialog() == DialogResult.OK)
        {
            try
            {
                // The wait cursor covers only the import; finally restores it even when the import
                // throws an SwpException. Exceptions of other types are not caught here.
                Cursor.Current = Cursors.WaitCursor;
                Manager.Instance.LicenseManager.ImportLicense(openFileDialog.FileName);
                CheckState();
            }
            catch (SwpException e1)
            {
                GenericDialog.ShowError(780, PlantToolsResources.ErrorText, e1.Message, e1);
                Log.Error(e1.Message, e1);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }

    private void OnExportLicense_ItemClick(object sender, EventArgs e)
    {
        LicenseManager.ClearDoNotShowSoonAgainDialog();

        if (Manager.Instance.LicenseManager == null)
        {
            return;
        }

        // show/save the license files selection dialog
        SaveFileDialog saveFileDialog = new() {Filter = LicenseManager.FileDialogLicenseFilter};
        if (saveFileDialog.ShowDialog() == DialogResult.OK)
        {
            try
            {
                Manager.Instance.LicenseManager.ExportLicense(saveFileDialog.FileName);
                CheckState();
            }
            catch (SwpException e1)
            {
                GenericDialog.ShowError(781, PlantToolsResources.ErrorText, e1.Message, e1);
                Log.Error(e1.Message, e1);
            }
        }
    }

    /// <summary>
    /// Gathers the product texts, the executing assembly's version and, when a license manager
    /// exists, its license details, and shows them in the about box. Without a license manager the
    /// license fields are empty strings.
    /// </summary>
    private void OnInfo_ItemClick(object sender, EventArgs e)
    {
        Assembly assembly = Assembly.GetExecutingAssembly();
        string applicationNameAbout = PlantToolsResources.ApplicationPS_About;
        string applicationName = PlantToolsResources.ApplicationPS_Name;
        string applicationDescription = PlantToolsResources.ApplicationPS_Description;
        string version = assembly.GetName().Version.ToString();
        string licenseInfo = string.Empty;
        string expirationInfo = string.Empty;
        string rentalPeriod = string.Empty;
        string borrowPeriod = string.Empty;
        string versions = string.Empty;

        if (Manager.Instance.LicenseManager != null)
        {
            licenseInfo = Manager.Instance.LicenseManager.LicenseInfo;
            expirationInfo = Manager.Instance.LicenseManager.ExpirationDateInfo;
            rentalPeriod = Manager.Instance.LicenseManager.RentalPeriod;
            borrowPeriod = Manager.Instance.LicenseManager.BorrowPeriod;
            versions = Manager.Instance.LicenseManager.SupportedVersionsInfo;
        }

        using AboutBox dlg = new(applicationNameAbout, applicationName, version, licenseInfo,
            applicationDescription, expirationInfo, rentalPeriod, borrowPeriod, versions);
        dlg.ShowDialog();
    }

    private void OnMainForm_Load(object sender, EventArgs e)
    {
        // Restores the window's saved settings from the registry key built from the product name,
        // RegistrySoftwareKey and MainFormSettingsRegAlias; OnMainForm_FormClosing writes them
        // back.
        RegistrySettings.LoadFormSettings(PlantToolsResources.ApplicationPS_Name,
            MainFormSettingsRegAlias, this, RegistrySoftwareKey);
    }

    #endregion

    #region MainTableLayoutPanel

    /// <summary>
    /// Runs the pre-sync step in Manager with this form as owner, then shows its result in
    /// PresyncForm, which carries the look and feel of this form. Any exception from either step is
    /// logged and shown instead of propagating.
    /// </summary>
    private void OnSyncBtn_Click(object sender, EventArgs e)
    {
        try
        {
            // Step1: pre-presync - will get the enabled objects etc
            Cursor.Current = Cursors.WaitCursor;
            Manager.Instance.Presync(this);
            Cursor.Current = Cursors.Default;

            // The static PreSyncCancel flag is reset before returning, so the next click does not
            // inherit a cancellation.
            if (SyncCategoryBase.PreSyncCancel)
            {
                SyncCategoryBase.PreSyncCancel = false;
                return; // No dialog or no warning.
            }

            using PresyncForm presyncForm = new(Manager.Instance.GetPresyncResult());
            presyncForm.LookAndFeel.Assign(LookAndFeel);

            presyncForm.ShowDialog();
        }
        catch (Exception ex)
        {
            Log.Error("[OnSyncBtn_Click] - error", ex);

            GenericDialog.ShowError(782, PlantToolsResources.ErrorText, ex.Message, ex);
        }
    }

    #endregion

    /// <summary>
    /// Re-applies the captions and the status text after the shared language-changed event.
    /// </summary>
    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
        Localize();
        UpdateStatusBar();
    }

    #endregion

    #region HelpButtonClick

    #endregion

    #region HelpMenu

    #endregion

    #region Help

    #endregion

    /// <summary>
    /// The license items are refreshed each time the Help menu opens, so their enabled state
    /// matches the current license.
    /// </summary>
    private void OnHelpMenu_Popup(object sender, EventArgs e)
    {
        UpdateLicenseMenus();
    }

    /// <summary>
    /// With automatic update checks on, the caption shows the module's StatusInfo and listens for
    /// changes to the version data. Otherwise it shows Manager's assembly version through the
    /// resource format string. The -=/+= pairs keep one subscription even though this method runs
    /// again from its own change handler.
    /// </summary>
    private void UpdateStatusBar()
    {
        _barStatusBar.Visible = true;

        // Are we auto updating?
        ModuleVersionInfo currentVersionInfo = null;
        if (SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck)
        {
            currentVersionInfo = ModuleVersion.GetModuleVersionInfo(@"PS");
            // Keep Updated information...
            ModuleVersion.ModuleVersionInfoDictChanged -= OnModuleVersionInfo_StatusChanged;
            ModuleVersion.ModuleVersionInfoDictChanged += OnModuleVersionInfo_StatusChanged;
        }

        if (currentVersionInfo != null)
        {
            _bsiVersionInfo.Caption = currentVersionInfo.StatusInfo;

            currentVersionInfo.StatusChanged -= OnModuleVersionInfo_StatusChanged;
            currentVersionInfo.StatusChanged += OnModuleVersionInfo_StatusChanged;
        }
        else
        {
            _bsiVersionInfo.Caption =
                string.Format(PlantToolsResources.ModuleVersion_Status_ActualUsed, Manager.Instance.AssemblyVersion);
        }
    }

    private void OnModuleVersionInfo_StatusChanged(object sender, EventArgs e)
    {
        UpdateStatusBar();
    }

    /// <summary>
    /// Each license item is enabled only when the license manager allows that action. All of them
    /// are disabled when there is no license manager.
    /// </summary>
    private void UpdateLicenseMenus()
    {
        if (Manager.Instance.LicenseManager == null)
        {
            _bbiActivate.Enabled = false;
            _bbiImportLicense.Enabled = false;
            _bbiExportLicense.Enabled = false;
            _bbiBorrowLicense.Enabled = false;
            _bbiReturnBorrowedLicense.Enabled = false;
        }
        else
        {
            _bbiActivate.Enabled = Manager.Instance.LicenseManager.IsActivationAllowed;
            _bbiImportLicense.Enabled = Manager.Instance.LicenseManager.IsImportAllowed;
            _bbiExportLicense.Enabled = Manager.Instance.LicenseManager.IsExportAllowed;
            _bbiBorrowLicense.Enabled = Manager.Instance.LicenseManager.IsBorrowLicenseAllowed;
            _bbiReturnBorrowedLicense.Enabled = Manager.Instance.LicenseManager.IsReturnBorrowLicenseAllowed;
        }
    }

    /// <summary>
    /// CheckedChanged also fires when the button is unchecked, so the early return leaves the
    /// template radio handler to do the work in that case. In existing-project mode, the selected
    /// project is validated, pushed to Manager and deselected if Manager rejects it.
    /// </summary>
    private void OnExistingProjectRadioButton_CheckedChanged(object sender, EventArgs e)
    {
        if (!_existingProjectRadioBtn.Checked)
        {
            return;
        }

        _projectCmbBox.Enabled = true;
        _templateCmbBox.Enabled = false;

        if (CheckIfTemplateInTargetList())
        {
            return;
        }

        if (_projectCmbBox.SelectedIndex != -1)
        {
            // Cast to ImageComboBoxItem to access the value
            string projectPath = (_projectCmbBox.Properties.Items[_projectCmbBox.SelectedIndex] as ImageComboBoxItem)?.Value as string;
            if (projectPath != null)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    if (EnsureProjectMigratedOrNotify(projectPath))
                    {
                        Manager.Instance.SetTemplateProject(projectPath);
                    }
                    else
                    {
                        Manager.Instance.ClearTemplateProject();
                    }
                }
                catch (Exception)
                {
                    Manager.Instance.ClearTemplateProject();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }

                // Manager decides whether the source is usable. A rejected project is deselected
                // so the combo does not show a source that Manager does not hold.
                if (!Manager.Instance.SourceProjectValid)
                {
                    _projectCmbBox.SelectedIndex = -1;
                }
            }
        }
        else
        {
            Manager.Instance.ClearTemplateProject();
        }

        FillProjectInfoData();
        UpdateButtons();
    }

    /// <summary>
    /// Routes by position, following the layout built by UpdateMRUProjects. Index 0 browses for a
    /// file, index 1 downloads collaboration projects, the separator restores the previous
    /// selection, and any other entry is a project path. Whichever path results is checked against
    /// the targets and for migration, then pushed to Manager as the source.
    /// </summary>
    private void OnProjectCmbBox_SelectionChangeCommitted(object sender, EventArgs e)
    {
        // Retrieve the selected item's value
        if (_projectCmbBox.SelectedItem?.ToString() == ComboBoxSeparatorItem)
        {
            // Reselecting the previous index also triggers this handler again, which then follows
            // the normal path for that entry.
            _projectCmbBox.SelectedIndex = _lastValidProjectIndex;
            return;
        }

        string projectPath = null;

        // Check if the "Browse..." option was selected
        if (_projectCmbBox.SelectedIndex == 0)
        {
            OpenFileDialog openFileDialog = new() {Multiselect = false};
            openFileDialog.Filter = PlantToolsResources.OpenFileDialogProjectFilter;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                projectPath = openFileDialog.FileName;

                // Check if the project already exists in the list
                bool isExisting = false;
                int duplicateIndex = -1;

                // An exact, case-sensitive comparison finds whether the chosen file is already
                // listed, so the existing entry is selected instead of adding a duplicate.
                for (int i = 0; i < _projectCmbBox.Properties.Items.Count; i++)
                {
                    // Safety: Only ImageComboBoxItems contain the actual Value we want to compare
                    if ((_projectCmbBox.Properties.Items[i] as ImageComboBoxItem)?.Value as string == projectPath)
                    {
                        isExisting = true;
                        duplicateIndex = i;
                        break;
                    }
                }

                if (!isExisting)
                {
                    int imageIndex = ProjectIconHelper.GetImageIndex(projectPath);

                    ImageComboBoxItem newItem = new(projectPath, projectPath, imageIndex);
                    _projectCmbBox.Properties.Items.Add(newItem);
                    _projectCmbBox.SelectedItem = newItem;
                }
                else
                {
                    _projectCmbBox.SelectedIndex = duplicateIndex;
                }
            }
            else
            {
                // User clicked Cancel
                _projectCmbBox.SelectedIndex = -1;
            }
        }
        else if (_projectCmbBox.SelectedIndex == 1)
        {
            // CLOUD
            DocumentServer docServer = PnPDocumentServerFactoryRegistry.GetFactory(@"Cloud").CreateInstance();
            if (docServer != null && string.Compare(docServer.Name, @"Cloud", StringComparison.OrdinalIgnoreCase) == 0)
            {
                string url = docServer.SignInUrl;
                DocLogIn docLogin = docServer.LogIn();
                if (!docServer.SignedIn)
                {
                    docServer.SignIn(docLogin, url);
                }

                docServer.SubscribePubnub(null);
                using SelectCollaborationProjectDialog dlg = new(docLogin, false);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    for (int i = 0; i < dlg.SelectedDocProjects.Count; i++)
                    {
                        DocProject selectedDocProject = dlg.SelectedDocProjects[i];
                        string id = selectedDocProject.GetProjectProperty("Id");
                        DocA360Project selectedA360Project = dlg.SelectedA360Projects[i];
                        docServer = PnPDocumentServerFactoryRegistry.GetFactory(@"Cloud").CreateInstance(id);
                        docLogin = docServer.LogIn();
                        docServer.SignIn(docLogin, string.Empty);
                        docServer.Region = selectedA360Project.Region;
                        docServer.A360BimProjectType = @"Bim360";
                        projectPath = CollaborationUtils.DownloadProject(
                            selectedDocProject, docServer, docLogin, i, dlg.SelectedDocProjects.Count);
                        if (!string.IsNullOrEmpty(projectPath))
                        {
                            AddProjectToComboBox(projectPath, ProjectIconHelper.GetImageIndex(projectPath));
                        }
                    }
                }
                else
                {
                    _projectCmbBox.SelectedIndex = -1;
                }
            }
        }
        else
        {
            // A valid existing project or MRU item is selected
            ImageComboBoxItem selectedItem = _projectCmbBox.SelectedItem as ImageComboBoxItem;
            if (selectedItem != null)
            {
                projectPath = selectedItem.Value as string;
            }
        }

        if (CheckIfTemplateInTargetList())
        {
            return;
        }

        // The index is recorded only after the target-list check passes. A failed migration check
        // or an exception below resets it to -1.
        _lastValidProjectIndex = _projectCmbBox.SelectedIndex;

        // Only check for conflicts, load templates and push to Manager if we have a valid path
        if (projectPath != null)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (EnsureProjectMigratedOrNotify(projectPath))
                {
                    Manager.Instance.SetTemplateProject(projectPath);
                }
                else
                {
                    Manager.Instance.ClearTemplateProject();

                    _lastValidProjectIndex = -1;
                    
                }
            }
            catch (Exception excep)
            {
                GenericDialog.ShowError(783, PlantToolsResources.ErrorText, excep.Message, excep);
                Log.Error(excep.Message, excep);
                Manager.Instance.ClearTemplateProject();
                _lastValidProjectIndex = -1;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Manager decides whether the source is usable. A rejected project is deselected so
            // the combo does not show a source that Manager does not hold.
            if (!Manager.Instance.SourceProjectValid)
            {
                _projectCmbBox.SelectedIndex = -1;
            }
        }
        else
        {
            Manager.Instance.ClearTemplateProject();
        }

        FillProjectInfoData();
        UpdateButtons();
    }

    /// <summary>
    /// Selects the entry whose Value equals projectPath (case-sensitive), or appends a new entry
    /// with the given icon and selects it.
    /// </summary>
    private void AddProjectToComboBox(string projectPath, int imageIndex)
    {
        // Check if project already exists in the list (case sensitive)
        bool exists = false;
        int index = -1;
        for (int i = 0; i < _projectCmbBox.Properties.Items.Count; i++)
        {
            if (_projectCmbBox.Properties.Items[i] is ImageComboBoxItem item && item.Value as string == projectPath)
            {
                exists = true;
                index = i;

                break;
            }
        }

        if (!exists)
        {
            // Add it to ComboBox list and select it.
            ImageComboBoxItem item = new(projectPath, projectPath, imageIndex);
            _projectCmbBox.Properties.Items.Add(item);
            _projectCmbBox.SelectedItem = item;
        }
        else
        {
            _projectCmbBox.SelectedIndex = index;
        }
    }

    // Returns the .ptproj folder path for a project, whether a project file (Project.xml)
    // or a folder is passed in.
    private static string GetProjectFolderPath(string projectFilePathOrFolder)
    {
        if (string.IsNullOrEmpty(projectFilePathOrFolder))
            return null;

        if (!Directory.Exists(projectFilePathOrFolder))
        {
            // It is a file path (Project.xml), return its containing folder
            return Path.GetDirectoryName(projectFilePathOrFolder);
        }
        return projectFilePathOrFolder;
    }

    // Returns whether project is migrated. If not, informs user and returns false.
    private bool EnsureProjectMigratedOrNotify(string projectFilePath)
    {
        string folder = GetProjectFolderPath(projectFilePath);
        if (string.IsNullOrEmpty(folder) || PTZipFileManager.IsProjectMigratedToZip(folder))
        {
            return true; // Can be used.
        }

        // Debounce: suppress the popup if the user just left this very project.
        bool sameAsLastNotMigrated =
            string.Equals(folder, _lastNotMigratedFolder, StringComparison.OrdinalIgnoreCase)
            && (DateTime.UtcNow - _lastNotMigratedTimeUtc).TotalMilliseconds < 1500;

        // The folder and time are recorded even for a suppressed failure, so rapid repeats keep
        // extending the silent window.
        _lastNotMigratedFolder = folder;
        _lastNotMigratedTimeUtc = DateTime.UtcNow;

        if (sameAsLastNotMigrated)
        {
            return false;
        }

        string caption = PlantToolsResources.PSMigrationRequired_Title;
        string message = string.Format(PlantToolsResources.PSMigrationRequired_Content, folder);
        GenericDialog.ShowInfo(1403, caption, message);

        _lastNotMigratedTimeUtc = DateTime.UtcNow; // Restart debounce again for improved user experience.
        return false;
    }

    /// <summary>
    /// Mirrors the existing-project handler for template mode. It enables the template combo, then
    /// validates and pushes the selected template, or clears Manager's source when nothing is
    /// selected.
    /// </summary>
    private void OnProjectTemplateRadioButton_CheckedChanged(object sender, EventArgs e)
    {
        if (!_templateProjectRadioBtn.Checked)
        {
            return;
        }

        _projectCmbBox.Enabled = false;
        _templateCmbBox.Enabled = true;

        if (CheckIfTemplateInTargetList())
        {
            return;
        }

        if (_templateCmbBox.SelectedIndex != -1)
        {
            string projectPath = ((ImageComboBoxItem)_templateCmbBox.Properties.Items[_templateCmbBox.SelectedIndex]).Value as string;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (EnsureProjectMigratedOrNotify(projectPath))
                {
                    Manager.Instance.SetTemplateProject(projectPath);
                }
                else
                {
                    Manager.Instance.ClearTemplateProject();
                }
            }
            catch (Exception)
            {
                Manager.Instance.ClearTemplateProject();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            if (!Manager.Instance.SourceProjectValid)
            {
                _templateCmbBox.SelectedIndex = -1;
            }
        }
        else
        {
            Manager.Instance.ClearTemplateProject();
        }

        FillProjectInfoData();
        UpdateButtons();
    }

    /// <summary>
    /// Handles a template selection. A null selection clears Manager's source. A template already
    /// in the target list is refused by CheckIfTemplateInTargetList. Otherwise the template is
    /// checked for migration and set in Manager, and deselected if Manager reports it invalid.
    /// </summary>
    private void OnTemplateCmbBox_SelectionChangeCommitted(object sender, EventArgs e)
    {
        string projectPath = ((_templateCmbBox.SelectedItem as ImageComboBoxItem))?.Value as string;
        if (projectPath != null)
        {
            if (CheckIfTemplateInTargetList())
            {
                return;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (EnsureProjectMigratedOrNotify(projectPath))
                {
                    Manager.Instance.SetTemplateProject(projectPath);
                }
                else
                {
                    Manager.Instance.ClearTemplateProject();
                }
            }
            catch (Exception)
            {
                Manager.Instance.ClearTemplateProject();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            if (!Manager.Instance.SourceProjectValid)
            {
                _templateCmbBox.SelectedIndex = -1;
            }
        }
        else
        {
            Manager.Instance.ClearTemplateProject();
        }

        FillProjectInfoData();
        UpdateButtons();
    }

    /// <summary>
    /// Adds cloud collaboration projects as targets. For each selected project, the local workspace
    /// path of its Project.xml is worked out before downloading, so a project equal to the source
    /// is skipped without a download. Downloaded files that are already targets or not migrated are
    /// left out. Manager receives the new list once, after the loop.
    /// </summary>
    private void OnTargetListPopupMenu_AddCollaboration_Click(object sender, ItemClickEventArgs e)
    {
        DocumentServer docServer = PnPDocumentServerFactoryRegistry.GetFactory(@"Cloud").CreateInstance();
        if (docServer == null || string.Compare(docServer.Name, @"Cloud", StringComparison.OrdinalIgnoreCase) != 0)
        {
            return;
        }

        string url = docServer.SignInUrl;
        DocLogIn docLogin = docServer.LogIn();
        if (!docServer.SignedIn)
        {
            docServer.SignIn(docLogin, url);
        }

        using SelectCollaborationProjectDialog dlg = new(docLogin, true);
        docServer.SubscribePubnub(null);
        if (dlg.ShowDialog() != DialogResult.OK)
        {
            return;
        }

        for (int i = 0; i < dlg.SelectedDocProjects.Count; i++)
        {
            DocProject selectedDocProject = dlg.SelectedDocProjects[i];
            string id = selectedDocProject.GetProjectProperty("Id");
            DocA360Project selectedA360Project = dlg.SelectedA360Projects[i];

            // Every project gets its own server instance, created with the project's id and signed
            // in again, carrying that project's region.
            docServer = PnPDocumentServerFactoryRegistry.GetFactory(@"Cloud").CreateInstance(id);
            docLogin = docServer.LogIn();
            docServer.SignIn(docLogin, string.Empty);
            docServer.Region = selectedA360Project.Region;
            docServer.A360BimProjectType = @"Bim360";
            string projectHubPath = SelectCollaborationProjectDialog.GetLocalWorkspacePath(selectedDocProject, docServer, docLogin);
            string file = "";
            if (!string.IsNullOrEmpty(projectHubPath))
            {
                file = Path.Combine(projectHubPath, @"Project.xml");
            }

            if (CheckIfTargetIsSameAsTemplate(file))
            {
                continue;
            }

            if (!string.IsNullOrEmpty(projectHubPath))
            {
                file = CollaborationUtils.DownloadProject(
                    selectedDocProject, docServer, docLogin, i, dlg.SelectedDocProjects.Count);
                if (!string.IsNullOrEmpty(file))
                {
                    // If it already exists in the target list, ignore it
                    bool exists = false;
                    foreach (object o in _targetList.Items)
                    {
                        ImageListBoxItem item = (ImageListBoxItem)o;
                        if (string.Equals(item.Value as string, file, StringComparison.OrdinalIgnoreCase))
                        {
                            exists = true;
                            break;
                        }
                    }

                    if (!exists && EnsureProjectMigratedOrNotify(file))
                    {
                        int imageIndex = ProjectIconHelper.GetImageIndex(file);
                        _targetList.Items.Add(new ImageListBoxItem(file, imageIndex));
                    }
                }
            }
        }

        SetTargets();
        UpdateButtons();
    }

    /// <summary>
    /// Adds one vault project as a target. Nothing is added if vault is unavailable, the dialog is
    /// cancelled, no path is returned, the path equals the source, it is already listed, or it
    /// fails the migration check. Exceptions are only logged.
    /// </summary>
    private void OnTargetListPopupMenu_AddVault_Click(object sender, ItemClickEventArgs e)
    {
        try
        {
            OpenVaultProjectDialog vaultPathSelectionDialog = VaultProjectPicker.CreateDialog();
            if (vaultPathSelectionDialog is null)
            {
                Log.Warn($"[{nameof(OnTargetListPopupMenu_AddVault_Click)}] - Vault is not available, no dialog created.");
                return;
            }

            using (vaultPathSelectionDialog)
            {
                if (vaultPathSelectionDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                string optionalFilePath = vaultPathSelectionDialog.ResultingProjectFilePath;
                if (string.IsNullOrEmpty(optionalFilePath))
                {
                    return;
                }

                if (CheckIfTargetIsSameAsTemplate(optionalFilePath))
                {
                    return;
                }

                foreach (object o in _targetList.Items)
                {
                    ImageListBoxItem item = (ImageListBoxItem)o;
                    if (string.Equals(item.Value as string, optionalFilePath, StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }
                }

                if (!EnsureProjectMigratedOrNotify(optionalFilePath))
                {
                    return;
                }

                int imageIndex = ProjectIconHelper.GetImageIndex(optionalFilePath);
                _targetList.Items.Add(new ImageListBoxItem(optionalFilePath, imageIndex));
                SetTargets();
                UpdateButtons();
            }
        }
        catch (Exception excep)
        {
            Log.Error($"[{nameof(OnTargetListPopupMenu_AddVault_Click)}] - exception", excep);
        }
    }

    /// <summary>
    /// Adds one project file chosen by the user as a target, subject to three checks: it is not the
    /// source, it is not already listed (case-insensitive) and it is migrated. Manager is updated
    /// only when the row was actually added.
    /// </summary>
    private void OnAddToolStripMenuItem_Click(object sender, EventArgs e)
    {
        OpenFileDialog openFileDialog = new() {Multiselect = false};
        openFileDialog.Filter = PlantToolsResources.OpenFileDialogProjectFilter;

        if (openFileDialog.ShowDialog() != DialogResult.OK)
        {
            return;
        }

        string target = openFileDialog.FileName;

        if (CheckIfTargetIsSameAsTemplate(target))
        {
            return;
        }

        // add target only if not already in the list
        bool exists = false;
        foreach (object item in _targetList.Items)
        {
            ImageListBoxItem lboxItem = (ImageListBoxItem)item;
            if (string.Equals(lboxItem.Value as string, target, StringComparison.OrdinalIgnoreCase))
            {
                exists = true;
                break;
            }
        }

        if (exists)
        {
            return;
        }

        if (!EnsureProjectMigratedOrNotify(target))
        {
            return;
        }

        int imageIndex = ProjectIconHelper.GetImageIndex(target);
        _targetList.Items.Add(new ImageListBoxItem(target, imageIndex));

        SetTargets();
        UpdateButtons();
    }

    private void OnMRUToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        string filepath = e.ClickedItem.Text;
        if (filepath != null)
        {
            if (CheckIfTargetIsSameAsTemplate(filepath))
            {
                return;
            }

            if (_targetList.Items.IndexOf(filepath) == -1)
            {
                if (!EnsureProjectMigratedOrNotify(filepath))
                {
                    return;
                }

                _targetList.Items.Add(filepath);
                SetTargets();
            }
        }

        UpdateButtons();
    }

    /// <summary>
    /// Removes only the row at SelectedIndex, even though the list allows several rows to be
    /// selected.
    /// </summary>
    private void OnRemoveToolStripMenuItem_Click(object sender, EventArgs e)
    {
        if (_targetList.SelectedIndex == -1)
        {
            return;
        }

        _targetList.Items.RemoveAt(_targetList.SelectedIndex);
        SetTargets();
        UpdateButtons();
    }

    /// <summary>
    /// Clearing the list leads SetTargets to pass null to Manager.
    /// </summary>
    private void OnRemoveAllToolStripMenuItem_Click(object sender, EventArgs e)
    {
        _targetList.Items.Clear();
        SetTargets();
        UpdateButtons();
    }

    /// <summary>
    /// Index 0 opens the configuration editor in new mode. OK uses the name last edited there,
    /// while Cancel clears the selection and leaves filename as an empty string. Any other index
    /// uses the selected name, which is null when nothing is selected. The result is always passed
    /// to Manager, and UpdateCurrentConfiguration then makes the combo match Manager's state.
    /// </summary>
    private void OnSyncConfigCmbBox_SelectionChangeCommitted(object sender, EventArgs e)
    {
        string filename = string.Empty;

        if (_syncConfigCmbBox.SelectedIndex == 0)
        {
            using SyncConfigurationForm dlg = new();
            dlg.SelectNewOnStartup = true;
            dlg.LookAndFeel.Assign(LookAndFeel);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                filename = dlg.LastEditedSyncConfigurationName();
            }
            else
            {
                _syncConfigCmbBox.SelectedIndex = -1;
            }
        }
        else
        {
            filename = _syncConfigCmbBox.SelectedItem as string;
        }

        try
        {
            Manager.Instance.SetConfiguration(filename);
        }
        catch (Exception edit)
        {
            Log.Error("[OnSyncConfigCmbBox_SelectionChangeCommitted] - exception", edit);
            GenericDialog.ShowError(784, PlantToolsResources.ErrorText, edit.Message, edit);
        }

        UpdateCurrentConfiguration();
        UpdateButtons();
    }

    /// <summary>
    /// Opens the editor on the full path of the selected configuration and reloads the list
    /// afterwards in both outcomes. After OK, the last edited configuration is applied and
    /// selected. If Manager rejects it with a PlantSyncException, the selection and Manager's
    /// configuration are both cleared.
    /// </summary>
    private void OnSyncConfigEditBtn_Click(object sender, EventArgs e)
    {
        // NOTE! This might be null for a NEW sync config file, but that is OK.
        using SyncConfigurationForm dlg = new();
        dlg.SetCurrentSyncConfig(Manager.Instance.GetSyncConfigFullPath(_syncConfigCmbBox.SelectedItem as string));
        dlg.LookAndFeel.Assign(LookAndFeel);

        if (dlg.ShowDialog() == DialogResult.OK)
        {
            UpdateAvailableSyncConfigs();
            try
            {
                string filename = dlg.LastEditedSyncConfigurationName();
                Manager.Instance.SetConfiguration(filename);
                _syncConfigCmbBox.SelectedItem = filename;
            }
            catch (PlantSyncException ex)
            {
                GenericDialog.ShowError(785, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
                _syncConfigCmbBox.SelectedItem = null;
                Manager.Instance.SetConfiguration(null);
            }
        }
        else
        {
            UpdateAvailableSyncConfigs();
        }

        UpdateButtons();
    }

    /// <summary>
    /// Double-clicking the version text in the status bar starts a module check; the first argument
    /// is true here and false in the automatic check in OnMainForm_Shown.
    /// </summary>
    private void OnVersionInfo_ItemDoubleClick(object sender, EventArgs e)
    {
        ModuleVersion.CheckInstalledModules(true, @"PS");
    }

    /// <summary>
    /// After the window is visible, the license is checked again and, when enabled in the settings,
    /// installed modules are checked for updates. Failures are logged and shown.
    /// </summary>
    private void OnMainForm_Shown(object sender, EventArgs e)
    {
        try
        {
            Refresh();
            CheckState();

            // Test for new module version
            if (SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck)
            {
                ModuleVersion.CheckInstalledModules(false, @"PS");
            }
        }
        catch (Exception excep)
        {
            Log.Error("[OnMainForm_Shown] - exception", excep);
            GenericDialog.ShowError(787, PlantToolsResources.ErrorText, excep.Message, excep);
        }
    }

    private void OnMainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPS_Name, MainFormSettingsRegAlias,
            this, RegistrySoftwareKey);
    }

    /// <summary>
    /// Lets the user choose a folder, starting at the configured top directory when it exists, and
    /// scans it for Project.xml files to add as targets. As an async void handler, it catches and
    /// logs every exception itself.
    /// </summary>
    private async void OnBrowseToolStripMenuItem_Click(object sender, EventArgs e)
    {
        try
        {
            FolderBrowserDialog DialogFolder = new FolderBrowserDialog();
            DialogFolder.Description = PlantToolsResources.Settings_ProjectTopDirectoryBrowserDescription;

            if (Manager.Instance.Settings != null &&
                string.IsNullOrEmpty(Manager.Instance.Settings.ProjectTopDirectory) == false &&
                Directory.Exists(Manager.Instance.Settings.ProjectTopDirectory))
            {
                DialogFolder.SelectedPath = Manager.Instance.Settings.ProjectTopDirectory;
            }

            if (DialogFolder.ShowDialog() == DialogResult.OK)
            {
                string pathToExplore = DialogFolder.SelectedPath;

                await AddTargetProjectsFromPath(pathToExplore);
            }
        }
        catch (Exception excep)
        {
            Log.Error(excep);
        }
    }

    /// <summary>
    /// Scans the configured top directory without a dialog. Exceptions are only logged.
    /// </summary>
    private async void OnTopDirToolStripMenuItem_Click(object sender, EventArgs e)
    {
        try
        {
            if (Manager.Instance.Settings != null)
            {
                string pathToExplore = Manager.Instance.Settings.ProjectTopDirectory;

                await AddTargetProjectsFromPath(pathToExplore);
            }
        }
        catch (Exception excep)
        {
            Log.Error(excep);
        }
    }

    /// <summary>
    /// Adds each Project.xml found under pathToExplore as a target, unless it is already listed
    /// (case-insensitive) or equals the source (exact match). Folders that are not migrated are
    /// collected instead of prompting for each one, and are reported together in a single dialog at
    /// the end. Manager and the buttons are updated only if at least one project was added.
    /// </summary>
    private async Task AddTargetProjectsFromPath(string pathToExplore)
    {
        bool prjAdded = false;
        string template = GetTemplateProjectPath();
        List<string> notMigratedFolders = new();

        await ExplorePathForTemplatesAsync(
            pathToExplore,
            path =>
            {
                // check if we already have it in the list
                bool alreadyInList = false;
                foreach (object item in _targetList.Items)
                {
                    if (string.Equals(((ImageListBoxItem)item).Value as string, path, StringComparison.OrdinalIgnoreCase))
                    {
                        alreadyInList = true;
                        break;
                    }
                }

                // add only if not already in the list + is not the template project
                if (alreadyInList || template == path)
                {
                    return;
                }

                if (!PTZipFileManager.IsProjectMigratedToZip(GetProjectFolderPath(path)))
                {
                    notMigratedFolders.Add(GetProjectFolderPath(path));
                    return;
                }

                int imageIndex = ProjectIconHelper.GetImageIndex(path);
                _targetList.Items.Add(new ImageListBoxItem(path, imageIndex));
                // Each new row is selected as it is added, so the list follows the scan's
                // progress.
                _targetList.SelectedIndex = _targetList.Items.Count - 1;
                prjAdded = true;
            });

        if (prjAdded)
        {
            SetTargets();
            UpdateButtons();
        }

        if (notMigratedFolders.Count > 0)
        {
            GenericDialog.ShowInfo(1403,
                PlantToolsResources.PSMigrationRequired_Title,
                string.Format(PlantToolsResources.PSMigrationRequired_ContentMultiple,
                    string.Join(Environment.NewLine, notMigratedFolders)));
        }
    }

    /// <summary>
    /// Refreshes the list just before the popup opens, so configuration files added or removed on
    /// disk appear without restarting.
    /// </summary>
    private void OnSyncConfigCmbBox_DropDown(object sender, EventArgs e)
    {
        UpdateAvailableSyncConfigs();
    }

    /// <summary>
    /// F1 and the caption-bar help button both open the same help as the Help menu.
    /// </summary>
    private void OnMainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        ShowHelp();
    }

    private void OnMainForm_HelpButtonClicked(object sender, CancelEventArgs e)
    {
        ShowHelp();
    }

    /// <summary>
    /// A license status change from the license manager re-runs the license check, which may
    /// enable, initialize or disable the form.
    /// </summary>
    private void OnProductStatusChanged(object sender, ProductStatusChangedEventArgs e)
    {
        CheckState(Manager.Instance.IsValidLicense(false));
    }

    #endregion
}
