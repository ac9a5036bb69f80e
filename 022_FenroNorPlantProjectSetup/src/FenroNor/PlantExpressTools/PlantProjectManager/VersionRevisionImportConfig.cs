/*
 * Runs a modal DevExpress dialog that loads a CategorySettings.xml or
 * VersionsRevisionsSettings.xml file and lets the user tick which of its version/revision entries
 * to import. A path reaches the path box by typing, by the browse button or by dropping one file.
 * OnSelectFile_EditValueChanged then passes existing files to SelectFile_Validate, which picks a
 * loader from the file name. The loader fills _collectedVersionsRevisions, keyed by entry name,
 * and UpdateTreeList turns that map into a checkable tree whose child nodes carry the entries in
 * their Tag. Import copies the tagged, checked entries into ImportVersionsRevisions before closing
 * with OK. Around this, the form restores and saves its layout through a workspace file, applies
 * the current skin each time it is activated and opens help.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantToolLogger;
using DevExpress.Utils.Serializing;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsAllModule;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.PlantToolsCommon.HelpViewer;
using log4net;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using DevExpress.XtraTreeList.Nodes.Operations;



namespace FenroNor.PlantExpressTools.PlantProjectManager
{
    public class VersionRevisionImportConfig : XtraFormWithHelpButton, IXtraSerializable
    {

        /// <summary>
        /// Evaluated on every access, so each log call asks LogHelper for the logger again.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        #region Ctor
        internal VersionRevisionImportConfig(VersionsRevisionsSettings versionsRevisionsSettings)
        {
            // Removing the handler before adding it means the handler is attached only once.
            // Removing a handler that is not attached does nothing.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            VersionsRevisionsSettings = versionsRevisionsSettings;

            // Nothing is collected yet, so the tree starts empty until a file loads successfully.
            _collectedVersionsRevisions = null;
       
            // The order matters here. InitializeComponent must create the controls before Localize
            // writes texts into them, and EnableImportButton then disables Import because no node
            // is checked.
            InitializeComponent();
            Localize();
            EnableImportButton();

            // Without AllowDrop the DragEnter and DragDrop handlers wired below would never fire.
            this.AllowDrop = true;

            this.DragEnter += VersionRevisionImportConfig_DragEnter;
            this.DragDrop += VersionRevisionImportConfig_DragDrop;
        }
        /// <summary>
        /// Holds the entries of the last file that loaded, keyed by entry name. It is null when
        /// nothing has loaded or the last attempt failed, and UpdateTreeList builds the tree from
        /// it.
        /// </summary>
        private Dictionary<string, VersionsRevisions> _collectedVersionsRevisions;
        /// <summary>
        /// Settings object handed in by the constructor and read-only afterwards.
        /// </summary>
        private VersionsRevisionsSettings VersionsRevisionsSettings { get; }
        #endregion
        #region Privates
        private void Localize()
        {
            uint id = 0x561;
            int pluginCode = 0x52f;
            bool c;
            // The resulting dialog id text is shown in the status bar item.
            string dialogId = GenericDialogForm.FormatDialogId(pluginCode, id, out c);
            _bsiDialogId.Caption = dialogId;

            Icon = LogHelper.LocalizedModuleIcon;
            Text = PlantToolResources.Resources.PlantToolsResources.VersionRevision_ImportDialog_Title;
            _btnCancel.Text = PlantToolResources.Resources.PlantToolsResources.CancelBtn;
            _btnImport.Text = PlantToolResources.Resources.PlantToolsResources.ImportBtn;
            _description.Text = PlantToolResources.Resources.PlantToolsResources.VersionRevision_ImportDialog_Description;
            _header.Text = PlantToolResources.Resources.PlantToolsResources.VersionRevision_ImportDialog_Header;
            _bteSelectFile.Properties.NullValuePrompt = PlantToolResources.Resources.PlantToolsResources.VersionRevision_ImportDialog_NullValuePrompt;
            // Clearing the path replaces the designer's placeholder EditValue so the
            // NullValuePrompt is visible. On a language change this also empties a path the user
            // already chose, while the tree keeps its nodes.
            _bteSelectFile.Text = null;
        }
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Re-applies every localized text, which includes clearing the path box (see
            // Localize).
            Localize();
        }

        /// <summary>
        /// Füllt die Baumansicht mit den gesammelten Versions/Revisions.
        /// </summary>
        private void UpdateTreeList()
        {
            // Clearing first makes a newly loaded file replace the old nodes instead of adding to
            // them.
            _tlsSelectConfigurations.Nodes.Clear();

            if (_collectedVersionsRevisions != null)
            { 
                // The root shows only the file name and has a null Tag, so the import loop skips
                // it. For example, C:\p\CategorySettings.xml with entries A and B gives the root
                // "CategorySettings.xml" with children A and B.
                TreeListNode node = CreateTreeNode(Path.GetFileName(SelectedFile), null, null);

                foreach (KeyValuePair<string, VersionsRevisions> item in _collectedVersionsRevisions)
                { 
                    CreateTreeNode(item.Key, item.Value, node);
                }
            }

            // Runs even when the tree was only cleared, which is harmless on an empty tree.
            _tlsSelectConfigurations.ExpandAll();
        }

        private TreeListNode CreateTreeNode(string nodeDisplay, VersionsRevisions versionsRevisions, TreeListNode parentNode)
        {
            // The one-element array fills the tree's single column with the display text.
            var node = _tlsSelectConfigurations.AppendNode(new object[] { nodeDisplay }, parentNode);
            node.Tag = versionsRevisions;
            return node;
        }

        /// <summary>
        /// These methods hide the base ShowDialog rather than override it. A caller holding the
        /// dialog through a plain Form reference gets the base behaviour without cursor centring.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            CommonUiUtils.CenterToCursor(this);

            return base.ShowDialog();
        }
        public new DialogResult ShowDialog(IWin32Window owner)
        {
            // Without an owner the dialog falls back to the cursor-centred overload. With an owner
            // it is shown without repositioning.
            if (owner == null)
            {
                return ShowDialog();
            }

            return base.ShowDialog(owner);
        }
        /// <summary>
        /// Import wird ausgeführt
        /// </summary>
        private void OnBtnImport_Click(object sender, EventArgs e)
        {
            // With recursive checking, ticking the root also ticks all its children. The checked
            // root itself appears here too, but its null Tag is ignored below.
            foreach (TreeListNode node in _tlsSelectConfigurations.GetAllCheckedNodes())
            { 
                VersionsRevisions versionsRevisions = (VersionsRevisions)node.Tag;

                if (versionsRevisions != null)
                { 
                    // The list is created only when the first tagged node is found and is appended
                    // to if it already exists. If nothing tagged is checked, the property keeps
                    // its previous value.
                    if (ImportVersionsRevisions == null)
                    {
                        ImportVersionsRevisions = new List<VersionsRevisions>();
                    }

                    ImportVersionsRevisions.Add(versionsRevisions);
                }
            }

            // Setting DialogResult on a modal form already ends it; the caller reads
            // ImportVersionsRevisions after ShowDialog returns OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Import wird abgebrochen
        /// </summary>
        private void OnBtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Set by SelectFile_Validate; Hidden keeps the designer from serializing this runtime
        /// value.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectFileTypes SelectedFileType { get; set; }

        /// <summary>
        ///  Aktuell selektiertes File
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedFile { get; set; }

        /// <summary>
        /// Liste mit den zu importierenden Versions/Revisions
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<VersionsRevisions> ImportVersionsRevisions { get; set; }

        #endregion

        #region Privates

     
        #region VersionRevisionImportConfig_DragEnter/VersionRevisionImportConfig_DragDrop
        /// <summary>
        /// Accepts only a single dropped file and writes its path into the path box. Loading then
        /// proceeds through OnSelectFile_EditValueChanged, just as when the path is typed.
        /// </summary>
        private void VersionRevisionImportConfig_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

            if (files != null && files.Length == 1)
            {
                string file = files[0];
                _bteSelectFile.Text = file;
            }
        }
        private void VersionRevisionImportConfig_DragEnter(object sender, DragEventArgs e)
        {
            // Defaults to None so any unsuitable drag shows the no-drop cursor and DragDrop is not
            // raised.
            e.Effect = DragDropEffects.None;

            var sourceFiles = e.Data.GetData(DataFormats.FileDrop) as string[];

            if (sourceFiles != null && sourceFiles.Length == 1)
            {
                string file = Path.GetFileName(sourceFiles[0]);

                // Only the file name is compared, case-insensitively, and the folder is ignored.
                // For example, C:\x\categorysettings.XML is accepted.
                if (file.Equals("CategorySettings.xml", StringComparison.CurrentCultureIgnoreCase) ||
                    file.Equals("VersionsRevisionsSettings.xml", StringComparison.CurrentCultureIgnoreCase))
                {
                    e.Effect = DragDropEffects.Copy;
                }              
            }
        }
        #endregion VersionRevisionImportConfig_DragEnter/VersionRevisionImportConfig_DragDrop

        #region OnSelectConfigurations_SelectionChanged/OnSelectConfigurations_AfterCheckNode
        private void OnSelectConfigurations_SelectionChanged(object sender, EventArgs e)
        {
            EnableImportButton();
        }
        private void OnSelectConfigurations_AfterCheckNode(object sender, NodeEventArgs e)
        {
            EnableImportButton();
        }

        /// <summary>
        /// Import is enabled exactly when the tree reports at least one checked node, and it is
        /// re-checked after every check or selection change.
        /// </summary>
        private void EnableImportButton()
        {
            List<TreeListNode> checkNodes = _tlsSelectConfigurations.GetAllCheckedNodes();
            _btnImport.Enabled = checkNodes != null && checkNodes.Count > 0;
        }
        #endregion OnSelectConfigurations_SelectionChanged/OnSelectConfigurations_AfterCheckNode

        #region Skin initialisation.
        private void OnVersionRevisionImportConfig_Activated(object sender, EventArgs e)
        {
            // The skin is reapplied on every activation, so a skin changed elsewhere while the
            // dialog was inactive is picked up when it regains focus.
            SetCurrentSkin();

            Skin skin = CommonSkins.GetSkin(UserLookAndFeel.Default);

            // The info panel is recoloured with the skin's translations of the Window and
            // WindowText colours so the header block matches the active skin.
            _lpInfo.BackColor = skin.TranslateColor(SystemColors.Window);
            _lpInfo.ForeColor = skin.TranslateColor(SystemColors.WindowText);
        }
        /// <summary>
        /// Setzt die bevorzugte Skin des SkinStyleManagers, falls PlantTools innerhalb der Exe geladen ist,
        /// sonst die DevExpress-Skin.
        /// </summary>
        private void SetCurrentSkin()
        {
            if (LookAndFeel != null)
            {
                // The preferred skin is used only when running inside the exe and a preferred skin
                // name is set. In every other case the DevExpress skin is used.
                bool isPlantTools = AllModuleSettings.IsInsideExe && !string.IsNullOrEmpty(PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin);

                string skinName = SkinStyle.DevExpress;

                if (isPlantTools)
                {
                    skinName = PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin;
                }
                else
                {
                    skinName = SkinStyle.DevExpress;
                }
                // This changes UserLookAndFeel.Default, so every control following the default
                // look and feel switches skin too, not just this form.
                UserLookAndFeel.Default.SetSkinStyle(skinName);
                // Links the bar controller to the form's look and feel so the status bar follows
                // the same skin.
                _barAndDockingController.LookAndFeel.ParentLookAndFeel = LookAndFeel;

                Refresh();

            }
        }
        private void OnCurrentSkinChanged(object sender, PlantToolResources.SkinEventArgs e)
        {
            SetCurrentSkin();
        }
        #endregion Skin initialisation.

        #region Workspace/Designsettings loading/saving
        /// <summary>
        /// Marked for workspace serialization. A restored position is applied only when
        /// FormPositionUtils.IsOnScreen accepts it; otherwise the form keeps its current location.
        /// </summary>
        [XtraSerializableProperty]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Point Location
        {
            get => base.Location;
            set
            {
                if (FenroNor.ElriTor.FormPositionUtils.IsOnScreen(value))
                    base.Location = value;
            }
        }

        /// <summary>
        /// Re-declared only so the size carries the serialization attribute and is saved and
        /// restored with the workspace.
        /// </summary>
        [XtraSerializableProperty]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Size Size
        {
            get => base.Size;
            set => base.Size = value;
        }

        /// <summary>
        /// The IXtraSerializable callbacks are empty because the form needs no extra work around
        /// serialization.
        /// </summary>
        public void OnEndDeserializing(string restoredVersion)
        {
        }
        public void OnEndSerializing()
        {
        }
        public void OnStartDeserializing(DevExpress.Utils.LayoutAllowEventArgs e)
        {
        }
        public void OnStartSerializing()
        {
        }
        #endregion
        #region Workspace Loading and Storing
        private string WorkspaceModulKey
        {
            get
            {
                // The prefix is "PR_EXE" when the PlantReporter exe is loaded and "PET" otherwise,
                // which keeps separate layout files per host.
                if (!AllModuleSettings.IsPlantReporterEXELoaded) return "PET";

                return "PR_EXE";
            }
        }

        /// <summary>
        /// For example, with Name "VersionRevisionImportConfig" and the reporter exe not loaded,
        /// the file is PET.VersionRevisionImportConfig.xml in GeneralWorkspaceManagerPath.
        /// </summary>
        private string WorkspaceFilePath => Path.Combine(ProjectConstants.GeneralWorkspaceManagerPath, WorkspaceModulKey + "." + Name + ".xml");

        #endregion Workspace Loading and Storing

      
        #region OnVersionRevisionImportConfig_Load / OnVersionRevisionImportConfig_FormClosed
        private void OnVersionRevisionImportConfig_Load(object sender, EventArgs e)
        {
            // The workspace is applied only when loading succeeded, so the first start, with no
            // saved file, keeps the designer layout.
            if (_workspaceManager.LoadWorkspace("Compact", WorkspaceFilePath, true))
            {
                _workspaceManager.ApplyWorkspace("Compact");
            }
        }

        private void OnVersionRevisionImportConfig_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The current layout is captured first. Directory.CreateDirectory does nothing if the
            // folder exists and otherwise creates it so that saving does not fail on a missing
            // path.
            _workspaceManager.CaptureWorkspace("Compact");
            Directory.CreateDirectory(ProjectConstants.GeneralWorkspaceManagerPath);
            _workspaceManager.SaveWorkspace("Compact", WorkspaceFilePath, true);
        }
        #endregion
        #region OnVersionRevisionImportConfig_HelpButtonClicked/OnVersionRevisionImportConfig_HelpRequested

        /// <summary>
        /// The title-bar help button and F1 both end in the same ShowHelp call.
        /// </summary>
        private void OnVersionRevisionImportConfig_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }

        private void OnVersionRevisionImportConfig_HelpRequested(object sender, HelpEventArgs e)
        {
            ShowHelp();
        }

        internal void ShowHelp()
        {
            ShowHelp(PlantToolResources.Resources.PlantToolsResources.VersionRevision_ImportConfig_HelpSource);
        }

        /// <summary>
        /// If HelpViewer throws, the url is handed to Process.Start instead. An exception from that
        /// fallback is discarded, so a help failure never reaches the event handlers.
        /// </summary>
        internal void ShowHelp(string url)
        {
            try
            {
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    Process.Start(url);
                }
                catch (Exception)
                {
                }
            }

        }
        #endregion OnVersionRevisionImportConfig_HelpButtonClicked/OnVersionRevisionImportConfig_HelpRequested
        #endregion


        #region Eigene Klassen

        /// <summary>
        /// None means the current path is not one of the two recognised file names.
        /// </summary>
        public enum SelectFileTypes
        {
            None,

            /// <summary>
            /// CategorySettings.xml
            /// </summary>
            Category,

            /// <summary>
            /// VersionsRevisionsSettings.xml
            /// </summary>
            VersionInfo
        }

        #region Imports Category/VersionsRevisionsSettings

        /// <summary>
        /// Chooses the loader by file name and returns whether it collected at least one entry. On
        /// false the caller skips UpdateTreeList, so the tree keeps its previous nodes.
        /// </summary>
        private bool SelectFile_Validate(string currentImportFilePath)
        {
            bool result = false;

            try
            {
                // Clears any earlier error so only the current attempt's problem is shown.
                _bteSelectFile.ErrorText = null;

                string cFile = Path.GetFileName(currentImportFilePath);

                if (cFile.Equals("CategorySettings.xml", StringComparison.CurrentCultureIgnoreCase))
                {
                    SelectedFileType = SelectFileTypes.Category;
                    SelectedFile = currentImportFilePath;
                    result = ImportFromCategorySettings(SelectedFile);
                }
                else if (cFile.Equals("VersionsRevisionsSettings.xml", StringComparison.CurrentCultureIgnoreCase))
                {
                    SelectedFileType = SelectFileTypes.VersionInfo;
                    SelectedFile = currentImportFilePath;
                    result = ImportFromVersionsRevisionsSettings(SelectedFile);
                }
                else
                {
                    // SelectedFile still holds the previous selection here. The error appears only
                    // when a valid file was chosen before, and that selection is then reset.
                    if (!string.IsNullOrWhiteSpace(SelectedFile))
                    {
                        _bteSelectFile.ErrorText = PlantToolResources.Resources.PlantToolsResources.VersionRevision_ImportDialog_Error_InvalidFile;
                    }

                    SelectedFileType = SelectFileTypes.None;
                    SelectedFile = null;
                }

                return result;

            }
            catch (Exception ex)
            {
                // The exception message is logged and shown on the path box. Dropping the
                // collected map means a half-finished load is never kept.
                Log.Error(ex.Message, ex);

                _bteSelectFile.ErrorText = ex.Message;

                _collectedVersionsRevisions = null;

                result = false;

                return result;
            }

        }

        /// <summary>
        /// A blank path returns false without touching the collected map.
        /// </summary>
        private bool ImportFromVersionsRevisionsSettings(string currentImportFileName)
        {
            bool result = false;

            if (!string.IsNullOrWhiteSpace(currentImportFileName))
            {
                // The map is cleared before loading so a file with no usable entries leaves it
                // null.
                _collectedVersionsRevisions = null;

                VersionsRevisionsSettings vSettings = VersionsRevisionsSettings.Instance.Load(currentImportFileName, true);

                if (vSettings != null)
                {
                    List<VersionsRevisions> versionsRevisions = vSettings.Configurations;

                    if (versionsRevisions != null && versionsRevisions.Count > 0)
                    {
                        foreach (VersionsRevisions cat in versionsRevisions)
                        {
                            VersionsRevisions vRevision = cat.Clone(false);

                            if (vRevision != null)
                            {
                                if (_collectedVersionsRevisions == null)
                                {
                                    _collectedVersionsRevisions = new Dictionary<string, VersionsRevisions>();
                                }

                                // Entries are keyed by the loaded configuration's Name, so
                                // duplicate names overwrite earlier ones. For example,
                                // configurations [A, B, A] give two keys, and the second A wins.
                                // The result becomes true once any entry is stored.
                                _collectedVersionsRevisions[cat.Name] = vRevision;

                                result = true;
                            }
                        }
                    }
                }
            }

            return result;
        }

        private bool ImportFromCategorySettings(string currentImportFileName)
        {
            bool result = false;

            // As with the other loader, clearing first means a failed or empty load leaves the map
            // null.
            _collectedVersionsRevisions = null;

            CategorySettings defCat = CategorySettings.Instance.Load(currentImportFileName, true);

            if (defCat != null)
            {
                List<FenroNor.PlantProjectConfig.Configs.CategoryConfig.Category> categories = defCat.Categories;

                if (categories != null && categories.Count > 0)
                {
                    foreach (FenroNor.PlantProjectConfig.Configs.CategoryConfig.Category cat in categories)
                    {
                        // Each category is converted by FromCategory; categories that give null
                        // are left out of the map.
                        VersionsRevisions vRevision = VersionsRevisionsSettings.FromCategory(cat, out bool filtered, false);

                        if (vRevision != null)
                        {
                            if (_collectedVersionsRevisions == null)
                            {
                                _collectedVersionsRevisions = new Dictionary<string, VersionsRevisions>();
                            }

                            // Keyed by category name, so the last category with a given name wins.
                            _collectedVersionsRevisions[cat.Name] = vRevision;

                            result = true;
                        }
                    }
                }
            }

            return result;
        }
       
        /// <summary>
        /// Fires on every edit, but only paths of existing files are processed. A partly typed path
        /// does nothing until it names a real file.
        /// </summary>
        private void OnSelectFile_EditValueChanged(object sender, EventArgs e)
        {
            if (sender is DevExpress.XtraEditors.ButtonEdit editPathProperty)
            {
                string currentImportFileName = editPathProperty.Text;

                if (File.Exists(currentImportFileName))
                {
                    // The tree is rebuilt only when something was collected.
                    if (SelectFile_Validate(currentImportFileName))
                    {
                        UpdateTreeList();
                    }
                }
            }
        }
        #endregion Imports Category/VersionsRevisionsSettings
        #region OnSelectFile_ButtonClick
        private void OnSelectFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (sender is DevExpress.XtraEditors.ButtonEdit editPathProperty)
            {
                string currentImportFileName = editPathProperty.Text;

                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    // The dialog starts in the project folder unless a current path overrides this
                    // below.
                    openFileDialog.InitialDirectory = PlantProject_.ProjectFolderPath;
                    openFileDialog.Filter = string.Format(PlantToolResources.Resources.PlantToolsResources.VersionRevision_ImportDialog_FileFilter, "VersionsRevisionsSettings.xml", "CategorySettings.xml");

                    // Filter entry 1 corresponds to VersionsRevisionsSettings.xml, the first name
                    // passed to the format. The code below switches to entry 2,
                    // CategorySettings.xml, when that file is already selected.
                    openFileDialog.FilterIndex = 1;
                    openFileDialog.RestoreDirectory = true;
                    openFileDialog.CheckFileExists = true;

                    if (!string.IsNullOrWhiteSpace(currentImportFileName))
                    {
                        if (Path.GetFileName(currentImportFileName).Equals("CategorySettings.xml", StringComparison.CurrentCultureIgnoreCase))
                        {
                            openFileDialog.FilterIndex = 2;
                        }

                        // The dialog reopens in the current file's folder with that file
                        // preselected.
                        openFileDialog.InitialDirectory = Path.GetDirectoryName(currentImportFileName);
                        openFileDialog.FileName = currentImportFileName;
                    }

                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        string fileName = openFileDialog.FileName;
                        // Writing the path into the box sends the choice through
                        // OnSelectFile_EditValueChanged, which loads the file and fills the tree.
                        editPathProperty.Text = fileName;
                    }
                }
            }
        }
        #endregion OnSelectFile_ButtonClick
        #endregion

        #region Designer
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _mainLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton _btnCancel;
        private DevExpress.XtraEditors.SimpleButton _btnImport;
        private System.Windows.Forms.Panel _plInfo;
        private System.Windows.Forms.TableLayoutPanel _lpInfo;
        private DevExpress.XtraEditors.LabelControl _description;
        private DevExpress.XtraEditors.LabelControl _header;
        private DevExpress.XtraEditors.ButtonEdit _bteSelectFile;
        private DevExpress.Utils.Behaviors.BehaviorManager _bteBehaviorManager;
        private DevExpress.XtraTreeList.TreeList _tlsSelectConfigurations;
        private DevExpress.XtraTreeList.Columns.TreeListColumn coltreeListColumn0;
        private DevExpress.Utils.WorkspaceManager _workspaceManager;
        private DevExpress.XtraBars.BarAndDockingController _barAndDockingController;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarManager _barManager;
        private DevExpress.XtraBars.Bar _barStatus;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarStaticItem _bsiDialogId;

        /// <summary>
        /// Disposing the container also releases the components created with it, such as the
        /// workspace manager and the bar manager.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout as a four-row table: header, path box, the tree that takes the
        /// remaining height, and the button row. It also sets recursive node checking, the path
        /// box's file-path completion and all event wiring, and its "ResXX:" texts are replaced by
        /// Localize.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DevExpress.Utils.Animation.PushTransition pushTransition1 = new DevExpress.Utils.Animation.PushTransition();
            _mainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _plInfo = new System.Windows.Forms.Panel();
            _lpInfo = new System.Windows.Forms.TableLayoutPanel();
            _description = new DevExpress.XtraEditors.LabelControl();
            _header = new DevExpress.XtraEditors.LabelControl();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            _btnCancel = new DevExpress.XtraEditors.SimpleButton();
            _btnImport = new DevExpress.XtraEditors.SimpleButton();
            _bteSelectFile = new DevExpress.XtraEditors.ButtonEdit();
            _tlsSelectConfigurations = new DevExpress.XtraTreeList.TreeList();
            coltreeListColumn0 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            _bteBehaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(components);
            _workspaceManager = new DevExpress.Utils.WorkspaceManager(components);
            _barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(components);
            _barManager = new DevExpress.XtraBars.BarManager(components);
            _barStatus = new DevExpress.XtraBars.Bar();
            _bsiDialogId = new DevExpress.XtraBars.BarStaticItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            _mainLayoutPanel.SuspendLayout();
            _plInfo.SuspendLayout();
            _lpInfo.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_bteSelectFile.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_tlsSelectConfigurations).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_bteBehaviorManager).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_barAndDockingController).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_barManager).BeginInit();
            SuspendLayout();
            // 
            // _mainLayoutPanel
            // 
            _mainLayoutPanel.ColumnCount = 1;
            _mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainLayoutPanel.Controls.Add(_plInfo, 0, 0);
            _mainLayoutPanel.Controls.Add(tableLayoutPanel1, 0, 3);
            _mainLayoutPanel.Controls.Add(_bteSelectFile, 0, 1);
            _mainLayoutPanel.Controls.Add(_tlsSelectConfigurations, 0, 2);
            _mainLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _mainLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _mainLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            _mainLayoutPanel.Name = "_mainLayoutPanel";
            _mainLayoutPanel.RowCount = 4;
            _mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _mainLayoutPanel.Size = new System.Drawing.Size(490, 445);
            _mainLayoutPanel.TabIndex = 0;
            // 
            // _plInfo
            // 
            _plInfo.AutoSize = true;
            _plInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _plInfo.BackColor = System.Drawing.Color.White;
            _plInfo.Controls.Add(_lpInfo);
            _plInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            _plInfo.Location = new System.Drawing.Point(0, 0);
            _plInfo.Margin = new System.Windows.Forms.Padding(0);
            _plInfo.Name = "_plInfo";
            _plInfo.Size = new System.Drawing.Size(490, 71);
            _plInfo.TabIndex = 3;
            // 
            // _lpInfo
            // 
            _lpInfo.AutoSize = true;
            _lpInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _lpInfo.ColumnCount = 1;
            _lpInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _lpInfo.Controls.Add(_description, 0, 1);
            _lpInfo.Controls.Add(_header, 0, 0);
            _lpInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            _lpInfo.Location = new System.Drawing.Point(0, 0);
            _lpInfo.Name = "_lpInfo";
            _lpInfo.Padding = new System.Windows.Forms.Padding(10);
            _lpInfo.RowCount = 2;
            _lpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _lpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _lpInfo.Size = new System.Drawing.Size(490, 71);
            _lpInfo.TabIndex = 0;
            // 
            // _description
            // 
            _description.AllowHtmlString = true;
            _description.Appearance.Options.UseTextOptions = true;
            _description.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            _description.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            _description.Dock = System.Windows.Forms.DockStyle.Fill;
            _description.Location = new System.Drawing.Point(10, 38);
            _description.Margin = new System.Windows.Forms.Padding(0, 5, 0, 10);
            _description.Name = "_description";
            _description.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            _description.Size = new System.Drawing.Size(470, 13);
            _description.TabIndex = 3;
            _description.Text = "ResXX:After selecting a file ...";
            // 
            // _header
            // 
            _header.AllowHtmlString = true;
            _header.Appearance.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _header.Appearance.Options.UseFont = true;
            _header.Appearance.Options.UseTextOptions = true;
            _header.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            _header.Dock = System.Windows.Forms.DockStyle.Fill;
            _header.Location = new System.Drawing.Point(13, 10);
            _header.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            _header.Name = "_header";
            _header.Size = new System.Drawing.Size(457, 23);
            _header.TabIndex = 2;
            _header.Text = "ResXX:Select Version/Revision Defintions for Import";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.Controls.Add(_btnCancel, 2, 0);
            tableLayoutPanel1.Controls.Add(_btnImport, 1, 0);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(10, 412);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(10);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new System.Drawing.Size(470, 23);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // _btnCancel
            // 
            _btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _btnCancel.Location = new System.Drawing.Point(395, 0);
            _btnCancel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Size = new System.Drawing.Size(75, 23);
            _btnCancel.TabIndex = 0;
            _btnCancel.Text = "ResXX:Cancel";
            _btnCancel.Click += new System.EventHandler(OnBtnCancel_Click);
            // 
            // _btnImport
            // 
            _btnImport.Dock = System.Windows.Forms.DockStyle.Fill;
            _btnImport.Location = new System.Drawing.Point(310, 0);
            _btnImport.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            _btnImport.Name = "_btnImport";
            _btnImport.Size = new System.Drawing.Size(75, 23);
            _btnImport.TabIndex = 1;
            _btnImport.Text = "ResXX:Import";
            _btnImport.Click += new System.EventHandler(OnBtnImport_Click);
            // 
            // _bteSelectFile
            // 
            _bteBehaviorManager.SetBehaviors(_bteSelectFile, new DevExpress.Utils.Behaviors.Behavior[] {
                DevExpress.Utils.Behaviors.Common.FilePathBehavior.Create(
                    typeof(DevExpress.XtraEditors.Behaviors.FilePathBehaviorSourceForTextEdit),
                    DevExpress.Utils.Behaviors.Common.FileIconSize.Small,
                    null,
                    null,
                    DevExpress.Utils.Behaviors.Common.CompletionMode.FilesAndDirectories,
                    "Version/Revision files (VersionsRevisionsSettings.xml)|VersionsRevisionsSettings.xml|Category files (CategorySettings.xml)|CategorySettings.xml|All Files (*.*)|*.*")});
            _bteSelectFile.Dock = System.Windows.Forms.DockStyle.Fill;
            _bteSelectFile.EditValue = "ResXX:";
            _bteSelectFile.Location = new System.Drawing.Point(10, 81);
            _bteSelectFile.Margin = new System.Windows.Forms.Padding(10);
            _bteSelectFile.Name = "_bteSelectFile";
            _bteSelectFile.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            _bteSelectFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton()});
            _bteSelectFile.Properties.NullValuePrompt = "ResXX:Select Configuration Definitions File for import";
            _bteSelectFile.Size = new System.Drawing.Size(470, 20);
            _bteSelectFile.TabIndex = 4;
            _bteSelectFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnSelectFile_ButtonClick);
            _bteSelectFile.EditValueChanged += new System.EventHandler(OnSelectFile_EditValueChanged);
            // 
            // _tlsSelectConfigurations
            // 
            _tlsSelectConfigurations.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
                coltreeListColumn0});
            _tlsSelectConfigurations.Dock = System.Windows.Forms.DockStyle.Fill;
            _tlsSelectConfigurations.Location = new System.Drawing.Point(10, 111);
            _tlsSelectConfigurations.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            _tlsSelectConfigurations.Name = "_tlsSelectConfigurations";
            _tlsSelectConfigurations.OptionsBehavior.AllowRecursiveNodeChecking = true;
            _tlsSelectConfigurations.OptionsSelection.MultiSelect = true;
            _tlsSelectConfigurations.OptionsView.CheckBoxStyle = DevExpress.XtraTreeList.DefaultNodeCheckBoxStyle.Check;
            _tlsSelectConfigurations.OptionsView.RootCheckBoxStyle = DevExpress.XtraTreeList.NodeCheckBoxStyle.Check;
            _tlsSelectConfigurations.OptionsView.ShowColumns = false;
            _tlsSelectConfigurations.OptionsView.ShowHorzLines = false;
            _tlsSelectConfigurations.OptionsView.ShowIndicator = false;
            _tlsSelectConfigurations.OptionsView.ShowVertLines = false;
            _tlsSelectConfigurations.Size = new System.Drawing.Size(470, 291);
            _tlsSelectConfigurations.TabIndex = 5;
            _tlsSelectConfigurations.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(OnSelectConfigurations_AfterCheckNode);
            _tlsSelectConfigurations.SelectionChanged += new System.EventHandler(OnSelectConfigurations_SelectionChanged);
            // 
            // coltreeListColumn0
            // 
            coltreeListColumn0.Caption = "coltreeListColumn0";
            coltreeListColumn0.FieldName = "treeListColumn0";
            coltreeListColumn0.Name = "coltreeListColumn0";
            coltreeListColumn0.Visible = true;
            coltreeListColumn0.VisibleIndex = 0;
            // 
            // _workspaceManager
            // 
            _workspaceManager.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
            _workspaceManager.SaveTargetControlSettings = true;
            _workspaceManager.TargetControl = this;
            _workspaceManager.TransitionType = pushTransition1;
            // 
            // _barManager
            // 
            _barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
                _barStatus});
            _barManager.Controller = _barAndDockingController;
            _barManager.DockControls.Add(barDockControlTop);
            _barManager.DockControls.Add(barDockControlBottom);
            _barManager.DockControls.Add(barDockControlLeft);
            _barManager.DockControls.Add(barDockControlRight);
            _barManager.Form = this;
            _barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
                _bsiDialogId});
            _barManager.MaxItemId = 1;
            _barManager.StatusBar = _barStatus;
            // 
            // _barStatus
            // 
            _barStatus.BarName = "Status bar";
            _barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            _barStatus.DockCol = 0;
            _barStatus.DockRow = 0;
            _barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            _barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
                new DevExpress.XtraBars.LinkPersistInfo(_bsiDialogId)});
            _barStatus.OptionsBar.AllowQuickCustomization = false;
            _barStatus.OptionsBar.DrawDragBorder = false;
            _barStatus.OptionsBar.DrawSizeGrip = true;
            _barStatus.OptionsBar.UseWholeRow = true;
            _barStatus.Text = "ResXX:Status bar";
            // 
            // _bsiDialogId
            // 
            _bsiDialogId.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _bsiDialogId.Caption = "ResXX:#9999";
            _bsiDialogId.Id = 0;
            _bsiDialogId.Name = "_bsiDialogId";
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = _barManager;
            barDockControlTop.Size = new System.Drawing.Size(490, 0);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 445);
            barDockControlBottom.Manager = _barManager;
            barDockControlBottom.Size = new System.Drawing.Size(490, 23);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            barDockControlLeft.Manager = _barManager;
            barDockControlLeft.Size = new System.Drawing.Size(0, 445);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(490, 0);
            barDockControlRight.Manager = _barManager;
            barDockControlRight.Size = new System.Drawing.Size(0, 445);
            // 
            // VersionRevisionImportConfig
            // 
            AcceptButton = _btnImport;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            CancelButton = _btnCancel;
            ClientSize = new System.Drawing.Size(490, 468);
            Controls.Add(_mainLayoutPanel);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            HelpButton = true;
            MinimumSize = new System.Drawing.Size(500, 350);
            Name = "VersionRevisionImportConfig";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "ResXX:Import existing Version/Revision Definition";
            HelpButtonClicked += new System.ComponentModel.CancelEventHandler(OnVersionRevisionImportConfig_HelpButtonClicked);
            Activated += new System.EventHandler(OnVersionRevisionImportConfig_Activated);
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(OnVersionRevisionImportConfig_FormClosed);
            Load += new System.EventHandler(OnVersionRevisionImportConfig_Load);
            HelpRequested += new System.Windows.Forms.HelpEventHandler(OnVersionRevisionImportConfig_HelpRequested);
            _mainLayoutPanel.ResumeLayout(false);
            _mainLayoutPanel.PerformLayout();
            _plInfo.ResumeLayout(false);
            _plInfo.PerformLayout();
            _lpInfo.ResumeLayout(false);
            _lpInfo.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_bteSelectFile.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_tlsSelectConfigurations).EndInit();
            ((System.ComponentModel.ISupportInitialize)_bteBehaviorManager).EndInit();
            ((System.ComponentModel.ISupportInitialize)_barAndDockingController).EndInit();
            ((System.ComponentModel.ISupportInitialize)_barManager).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion Designer
    }
}
