/*
 * Drives the wizard page where the user picks where a legend's title block comes from: no title
 * block, a whole drawing file, or a named block inside a drawing file. Radio buttons write the
 * source type into the shared LegendConfig.TitleBlock and enable only the inputs that belong to
 * the checked option. Typed paths are resolved through the [PP] (project folder) and [PN] (project
 * name) variables before they are stored. For the block option, the names found in the chosen file
 * fill a sorted combo box. The wizard reads IsCompleted whenever the page raises its
 * completed-status event, and calls OnEnterWizardPage and OnLeaveWizardPage to load and commit the
 * page state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using log4net;

namespace FenroNor.PluginUtils.Legend.Wizard
{
internal class TitleBlockWizardPage : LegendConfigWizardPage
{
#region Consts

    const string NameColumn = "Name";
    const string DisplayNameColumn = "DisplayName";

    #endregion

    /// <summary>
    /// Maps each radio button to the controls it enables; built once by InitDependentControls and
    /// read by OnRadio_CheckedChanged.
    /// </summary>
    private Dictionary<RadioButton, List<Control>> _radioDependentControls;
    /// <summary>
    /// Scratch path shared by the Validate* methods and SetPathVariables: it first holds the text
    /// as typed, then the resolved path, which is later handed to block extraction.
    /// </summary>
    private string _TitleBlockSourcePath;
    private static ILog Log => LogHelper.Log();
    /// <summary>
    /// True while PopulateBlockNames rebinds the combo, so OnBlockcombo_SelectedIndexChanged does
    /// not overwrite the stored block name during the rebuild.
    /// </summary>
    private bool _isLoading;
    /// <summary>
    /// Block names read from the current file, keyed by the value stored in TitleBlock.Name, with
    /// the text shown in the combo as the value.
    /// </summary>
    private Dictionary<string, string> _blockNames = new Dictionary<string, string>();

    private IContainer components;
    private RadioButton _rdNone;
    private TextBox _txtDwg;
    private SimpleButton _btnDwgBrowse;
    private RadioButton _rdFromDrawing;
    private TextBox _txtblock;
    private SimpleButton _btnBlockBrowse;
    private DBufferedTableLayoutPanel _tableLayoutPanel;
    private GroupBox _DwgvariablesGroupBox;
    private Label _pnVariableLbl1;
    private Label _projectPathLbl;
    private Label _ppVariableLbl1;
    private Label _projectNameLbl;
    private Label _exampleLbl;
    private CheckBox _repeatHederCheckBox;
    private ComboBox _blockcombo;
    private Label _blockNamelbl;
    private GroupBox _blockvariablesGroupBox;
    private Label _blkexampleLbl;
    private Label _blkprojectNameLbl;
    private Label _pnVariableLbl2;
    private Label _blkprojectPathLbl;
    private Label _ppVariableLbl2;
    private RadioButton _rdFromBlock;
    private TableLayoutPanel _tableLayoutPanel1;
    private TextBox _blkWidthtxt;
    private TextBox _blkHeighttxt;
    private Label _blkHeightlbl;
    private Label _blkWidthlbl;
    private TableLayoutPanel _tableLayoutPanel2;
    private TableLayoutPanel _tableLayoutPanel3;
    private TableLayoutPanel _tableLayoutPanel4;
    private ToolTip _toolTip;

    public TitleBlockWizardPage(LegendConfigWizard wizard)
            : base(wizard)
        {
            // Removing the handler before adding it keeps the static language event from holding
            // more than one subscription for this handler.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // InitializeComponent must run first because every later step touches the
            // designer-created controls. InitDependentControls must also run before
            // AssignRadioEvents, since the radio handler walks the dictionary it builds.
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();
            InitDependentControls();
            AssignRadioEvents();

            ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
        }

        #region - Wizardpage implementation

        /// <summary>
        /// The None source type always counts as complete. The drawing source needs a non-empty
        /// resolved path that exists on disk. The block source also needs a selected block name.
        /// Any other source type falls through to true.
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
                // check if each input is Valid
                if (LegendConfig.TitleBlock.SourceType == TitleBlockSource.BlockName)
                {
                    if (string.IsNullOrEmpty(LegendConfig.TitleBlock.FileNameInternal) ||
                        !File.Exists(LegendConfig.TitleBlock.FileNameInternal))
                    {
                        return false;
                    }

                    if (string.IsNullOrEmpty(LegendConfig.TitleBlock.Name))
                    {
                        return false;
                    }
                }
                if (LegendConfig.TitleBlock.SourceType == TitleBlockSource.fromFile)
                {
                    if (string.IsNullOrEmpty(LegendConfig.TitleBlock.FileNameInternal) ||
                        !File.Exists(LegendConfig.TitleBlock.FileNameInternal))
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        public override string PageName => PlantToolsResources.TitleBlockPageName;
        /// <summary>
        /// Prefixes the localized suffix with a fixed "2 ", so the page shows as number 2 whatever
        /// the language.
        /// </summary>
        public override string PageNumber => @"2 " + PlantToolsResources.PageNumberSuffix;
        public override string PageDescription => PlantToolsResources.TitleBlockPageDescription;

        public override void OnEnterWizardPage()
        {
            UpdateControls();
        }

        /// <summary>
        /// Returns false when no radio button is checked. The None branch clears the file, name and
        /// size and always succeeds, and the drawing branch clears the block-only values whether or
        /// not its path validated.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            bool ret = false;
            if(_rdFromDrawing.Checked)
            {
                ret = ValidateDwgFilePath();

                LegendConfig.TitleBlock.Name = null;
                LegendConfig.TitleBlock.Width = 0;
                LegendConfig.TitleBlock.Height = 0;
            }
            else if(_rdNone.Checked)
            {
                LegendConfig.TitleBlock.FileNameInternal = null;
                LegendConfig.TitleBlock.Name = null;
                LegendConfig.TitleBlock.Width = 0;
                LegendConfig.TitleBlock.Height = 0;
                return true;
            }
            else if (_rdFromBlock.Checked)
            {
                ret = ValidateBlockFilePath();
            }            

            return ret;
        }

        #endregion

        /// This method will appear to be relatively specific to the rest of
        /// the class. It is called by the constructor to set up dependent 
        /// lists of controls that need to be enabled/disabled when radio
        /// buttons are checked/unchecked.
        private void InitDependentControls()
        {
            // Returns early once the map is filled, so a second call does not rebuild it.
            if ((_radioDependentControls != null) && (_radioDependentControls.Count > 0))
            {
                return;
            }

            // The None option enables nothing, so its list stays empty and only the disabling loop
            // in OnRadio_CheckedChanged applies to it.
            var rdbNoneControls = new List<Control>();

            var rdbFileControls = new List<Control>
            {
                _txtDwg,
                _btnDwgBrowse
            };

            var rdbBlockNameControls = new List<Control>
            {
                _txtblock,
                _btnBlockBrowse,
                _blkHeighttxt,
                _blkWidthtxt,
                _blockcombo
            };

            _radioDependentControls = new Dictionary<RadioButton, List<Control>>()
            {
                { _rdFromDrawing, rdbFileControls },
                { _rdFromBlock, rdbBlockNameControls },
                { _rdNone, rdbNoneControls }
            };
        }

        /// This method will appear to be relatively specific to the rest of
        /// the class. It is called by the constructor to set up events that
        /// need to be handled for each of the radio buttons.
        private void AssignRadioEvents()
        {
            _rdNone.CheckedChanged += OnRadio_CheckedChanged;
            _rdFromDrawing.CheckedChanged += OnRadio_CheckedChanged;
            _rdFromBlock.CheckedChanged += OnRadio_CheckedChanged;
        }
        private void Localize()
        {
            _rdNone.Text = PlantToolsResources.TitleBlk_None;
            _rdFromDrawing.Text = PlantToolsResources.TitleBlk_FromDwg;
            _rdFromBlock.Text = PlantToolsResources.TitleBlk_FromBlk;
            _repeatHederCheckBox.Text = PlantToolsResources.TitleBlk_RepeatHeader;
            _btnDwgBrowse.Text = PlantToolsResources.TitelBlk_Browse;
            _btnBlockBrowse.Text = PlantToolsResources.TitelBlk_Browse;

            _DwgvariablesGroupBox.Text = PlantToolsResources.Variables;
            _projectPathLbl.Text = PlantToolsResources.ProjectPath;
            _projectNameLbl.Text = PlantToolsResources.ProjectName;
            _exampleLbl.Text = PlantToolsResources.Example + @": [PP]\ProcessPower.dcf";

            _blockvariablesGroupBox.Text = PlantToolsResources.Variables;
            _blkprojectPathLbl.Text = PlantToolsResources.ProjectPath;
            _blkprojectNameLbl.Text = PlantToolsResources.ProjectName;
            _blkexampleLbl.Text = PlantToolsResources.Example + @": [PP]\ProcessPower.dcf";

            _blkHeightlbl.Text = PlantToolsResources.TitelBlk_Heightlbl;
            _blkWidthlbl.Text = PlantToolsResources.TitelBlk_Widthlbl;
            _blockNamelbl.Text = PlantToolsResources.TitleBlk_BlockNamelblText;

            // These run after the resource assignments above, so the browse buttons finally show
            // "..." instead of the localized browse text.
            _btnDwgBrowse.Text = @"...";
            _btnBlockBrowse.Text = @"...";

            _pnVariableLbl2.Text = @"[PN] =";
            _ppVariableLbl2.Text = @"[PP] =";
            _pnVariableLbl1.Text = @"[PN] =";
            _ppVariableLbl1.Text = @"[PP] =";
        }

        #region - Events

        private void OnCurrentLanguageChanged(object sender,
            EventArgs e)
        {
            Localize();
        }

        #endregion

        /// This is the other method that's specific to the rest of the class.
        /// It is called by OnEnterWizardPage to set the starting state of the
        /// checkboxes on the page (to reflect any stored configuration that the
        /// user is returning to the page to modify).
        private void UpdateControls()
        {
            // Each assignment to Checked can raise OnRadio_CheckedChanged, which writes the same
            // source type back and re-enables the dependent controls. The chained assignments also
            // set each text box's Enabled state, which the checks below use to decide what to
            // load.
            _rdNone.Checked = LegendConfig.TitleBlock.SourceType == TitleBlockSource.None;
            
            _rdFromDrawing.Checked = _txtDwg.Enabled = LegendConfig.TitleBlock.SourceType == TitleBlockSource.fromFile;
            _rdFromBlock.Checked = _txtblock.Enabled = LegendConfig.TitleBlock.SourceType == TitleBlockSource.BlockName;
            
            _repeatHederCheckBox.Checked = LegendConfig.TitleBlock.RepeatHeader;

            if (_txtDwg.Enabled)
            {
                // The text box shows the path as stored with variables, while the tooltip shows
                // the internal form.
                _txtDwg.Text = LegendConfig.TitleBlock.PathVarFileName;
                _toolTip.SetToolTip(_txtDwg, LegendConfig.TitleBlock.PathVarFileNameInternal);
            }

            if(_txtblock.Enabled)
            {
                _txtblock.Text = LegendConfig.TitleBlock.PathVarFileName;
                _toolTip.SetToolTip(_txtblock, LegendConfig.TitleBlock.PathVarFileNameInternal);

                _blkWidthtxt.Text = LegendConfig.TitleBlock.Width.ToString();
                _blkHeighttxt.Text = LegendConfig.TitleBlock.Height.ToString();

                // Validating here resolves the stored path again, so the block list is built from
                // the resolved file. That file is held in _TitleBlockSourcePath, not in the raw
                // text box value.
                if(ValidateBlockFilePath())
                {
                    _blockNames = Wizard.ExpressToolsUtils.ExtractObjectsFromFile(_TitleBlockSourcePath);

                    PopulateBlockNames();
                    if (!string.IsNullOrEmpty(LegendConfig.TitleBlock.Name))
                    {
                        // FindString does a prefix match on the displayed DisplayName text and
                        // returns -1 if nothing matches, which leaves no selection. Because
                        // _isLoading is false by now, a match raises the selection handler and
                        // writes the block name back.
                        _blockcombo.SelectedIndex = _blockcombo.FindString(LegendConfig.TitleBlock.Name);
                    }
                }
            }
        }

        // This is the other non-generic method that's specific to the rest of 
        // the class. It is called by the OnRadio_CheckedChanged event handler 
        // to set any stored configuration parameters to match the current 
        // state of the radiobuttons on the page.
        private void UpdateLegendConfig()
        {
            // This handler also runs for the radio button that was just unchecked. If no button is
            // checked, none of these branches match and the source type is left unchanged.
            if (_rdNone.Checked)
            {
                LegendConfig.TitleBlock.SourceType = TitleBlockSource.None;
            }
            else if (_rdFromDrawing.Checked)
            {
                LegendConfig.TitleBlock.SourceType = TitleBlockSource.fromFile;
            }
            else if (_rdFromBlock.Checked)
            {
                LegendConfig.TitleBlock.SourceType = TitleBlockSource.BlockName;
            }
        }
        
        /// <summary>
        /// FileNameInternal holds the resolved path, and PathVarFileName holds the user-facing
        /// form: the typed text with its variables, or the same file name when none is given, as
        /// from the browse dialog. The first raise happens while the file name is empty, so the
        /// drawing and block options report incomplete before the final raise reports the new
        /// state.
        /// </summary>
        private void InitialLegendConfigSetup(string fileName, TitleBlockSource tbsType, string varFilePath = "")
        {
            LegendConfig.TitleBlock.FileNameInternal = string.Empty;         // clear to allow event handler to be fired

            RaiseCompletedStatusChangedEvent();

            LegendConfig.TitleBlock.FileNameInternal = fileName;
            if (string.IsNullOrEmpty(varFilePath))
            {
                LegendConfig.TitleBlock.PathVarFileName = fileName;
            }
            else
            {
                LegendConfig.TitleBlock.PathVarFileName = varFilePath;
            }

            LegendConfig.TitleBlock.SourceType = tbsType;
            RaiseCompletedStatusChangedEvent();
        }
        /// <summary>
        /// Registers PP as a path variable and PN as a plain variable, binds them to the wizard
        /// project's folder and name, and replaces _TitleBlockSourcePath with the resolved result.
        /// On any exception the message is shown, false is returned, and the field keeps the
        /// unresolved text.
        /// </summary>
        private bool SetPathVariables()
        {
            try
            {
                var pathVariables = new PathVariables();
                var projFolder = Wizard.Project.ProjectFolder;
                var projName = Wizard.Project.Name;

                pathVariables.DefinePathVariable("PP");
                pathVariables.DefineVariable("PN");
                pathVariables.SetVariableValue("PP", projFolder);
                pathVariables.SetVariableValue("PN", projName);

                _TitleBlockSourcePath = pathVariables.SolvePath(_TitleBlockSourcePath, true, string.Empty);
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
                return false;
            }
            return true;
        }

        private bool ValidateDwgFilePath()
        {
            // Stored before validation because SetPathVariables resolves this field in place.
            _TitleBlockSourcePath = _txtDwg.Text;

            var conf = new OpenFileDialogConfiguration("Dwg", "dwg", "DWG", TitleBlockSource.fromFile);
            return ValidateFilePath(conf, _txtDwg.Text);
        }

        private bool ValidateBlockFilePath()
        {
            _TitleBlockSourcePath = _txtblock.Text;

            var conf = new OpenFileDialogConfiguration("Dwg", "dwg", "DWG", TitleBlockSource.BlockName);
            return ValidateFilePath(conf, _txtblock.Text);
        }

        /// <summary>
        /// Compares the resolved path with the stored one without regard to case. A different path
        /// goes through InitialLegendConfigSetup, which raises the completed-status events. The
        /// same path only refreshes the variable form of the name, so retyping "[PP]\a.dwg" as a
        /// path that resolves to the same file raises no events. The file's existence is not
        /// checked here; IsCompleted does that.
        /// </summary>
        private bool ValidateFilePath(OpenFileDialogConfiguration conf, string filePath)
        {
            if (SetPathVariables())
            {
                bool ret = false;
                try
                {
                    if (string.Compare(LegendConfig.TitleBlock.FileNameInternal, _TitleBlockSourcePath,
                                       true) != 0)
                    {
                        InitialLegendConfigSetup(_TitleBlockSourcePath, conf.TitleBlockSourceType, filePath);
                        ret = true;
                    }
                    else
                    {
                        LegendConfig.TitleBlock.PathVarFileName = filePath;
                        ret = true;
                    }
                }
                catch (Exception ex)
                {
                    ShowError(ex);
                    ret = false;
                }

                return ret;
            }
            else
            {
                return false;
            }
        }

        private void PopulateBlockNames()
        {
            // The flag stays set through the DataSource, member and SelectedIndex assignments,
            // each of which can raise SelectedIndexChanged.
            _isLoading = true;
            
            DataTable blockNamesTable = new DataTable();
            DataColumn nameColumn = new DataColumn(NameColumn);
            DataColumn displayNameColumn = new DataColumn(DisplayNameColumn);
            blockNamesTable.Columns.Add(nameColumn);
            blockNamesTable.Columns.Add(displayNameColumn);

            foreach (var kvp in _blockNames)
            {
                DataRow row = blockNamesTable.NewRow();
                row[NameColumn] = kvp.Key;
                row[DisplayNameColumn] = kvp.Value;
                blockNamesTable.Rows.Add(row);
            }

            DataView view = new DataView(blockNamesTable);
            // Sorting the view by display text orders the combo alphabetically by what the user
            // sees. ValueMember still returns the dictionary key.
            view.Sort = DisplayNameColumn;

            _blockcombo.DataSource = view;
            _blockcombo.ValueMember = NameColumn;
            _blockcombo.DisplayMember = DisplayNameColumn ;
            // Starts with no selection, so the user must pick a block. TitleBlock.Name is not
            // cleared here and keeps any earlier value.
            _blockcombo.SelectedIndex = -1;
            _isLoading = false;
        }

#region events

        private void OnDrawingBrowseBtn_Click(object sender, EventArgs e)
        {
            var conf = new OpenFileDialogConfiguration("DWG", "Dwg", "dwg",
                TitleBlockSource.fromFile);

            OnBrowseFile(conf);
        }

        private void OnBlockBrowseBtn_Click(object sender, EventArgs e)
        {
            var conf = new OpenFileDialogConfiguration("DWG", "Dwg", "dwg",
                TitleBlockSource.BlockName);

            OnBrowseFile(conf);
        }

        private void OnBrowseFile(OpenFileDialogConfiguration conf)
        {
            OpenFileDialog fd = new OpenFileDialog
            {
                Filter = string.Format(PlantToolsResources.FileDialog_Filter, conf.FileType, conf.FileExtension),
                FilterIndex = 1,
                Multiselect = false,
                CheckPathExists = true,
                CheckFileExists = true,
                Title = string.Format(PlantToolsResources.FileDialog_Title, conf.DialogTitle)
            };

            // Opens the dialog in the folder of the stored internal path with that file
            // preselected. With no stored path, the dialog only restores the working directory
            // afterwards.
            string dwgPath = LegendConfig.TitleBlock.PathVarFileNameInternal;
            if (string.IsNullOrWhiteSpace(dwgPath))
            {
                fd.RestoreDirectory = true;
            }
            else
            {
                fd.InitialDirectory = Path.GetDirectoryName(dwgPath);
                fd.FileName = Path.GetFileName(dwgPath);
            }

            if (fd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // No variable path is passed, so both stored forms of the file name become the
                    // absolute path the dialog returned.
                    InitialLegendConfigSetup(fd.FileName, conf.TitleBlockSourceType);

                    if (conf.TitleBlockSourceType == TitleBlockSource.BlockName)
                    {
                        _blockNames = Wizard.ExpressToolsUtils.ExtractObjectsFromFile(fd.FileName);
                    }
                }
                catch (Exception ex)
                {
                    ShowError(ex);
                }
                finally
                {
                    // UpdateControls runs after a successful or failed selection, so the UI
                    // matches whatever ended up in LegendConfig. Its own failures are logged
                    // rather than shown.
                    Cursor.Current = Cursors.Default;
                    try
                    {
                        // For the block source this reloads the names from the resolved path and
                        // rebuilds the combo.
                        UpdateControls();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.Message, ex);
                    }
                }
            }
        }

        private void OnRadio_CheckedChanged(object sender, EventArgs e)
        {
            UpdateLegendConfig();

            RaiseCompletedStatusChangedEvent();

            // Every mapped control takes the Checked state of its own radio button, so switching
            // options disables the previous option's inputs and enables the new option's inputs.
            foreach (var kvp in _radioDependentControls)
            {
                foreach (var child in kvp.Value)
                {
                    child.Enabled = kvp.Key.Checked;
                }
            }
        }

        private void OnBlockcombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips the -1 index that a rebind or an empty list produces, and any change made
            // while the list is being rebuilt.
            if (_blockcombo.SelectedIndex != -1 && !_isLoading)
            {
                LegendConfig.TitleBlock.Name = _blockcombo.SelectedValue.ToString();
                RaiseCompletedStatusChangedEvent();
            }
        }

        private void OnRepeatHederCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            LegendConfig.TitleBlock.RepeatHeader = _repeatHederCheckBox.Checked;
        }

        private void OnBlkWidthtxt_TextChanged(object sender, EventArgs e)
        {
            // TryParse uses the current culture and sets the result to 0 on failure, so empty or
            // non-numeric text stores a width of 0.
            double.TryParse(_blkWidthtxt.Text, out var result);
            LegendConfig.TitleBlock.Width = result;
        }
        private void OnBlkHeighttxt_TextChanged(object sender, EventArgs e)
        {
            // Same rule as width: unparseable text stores a height of 0.
            double.TryParse(_blkHeighttxt.Text, out var result);
            LegendConfig.TitleBlock.Height = result;
        }

        /// <summary>
        /// Committing the typed path when focus leaves the box resolves it, reloads the block list
        /// from that file, and rebuilds the combo with no selection.
        /// </summary>
        private void OnTxtblock_Leave(object sender, EventArgs e)
        {
            if(ValidateBlockFilePath())
            {
                _blockNames = Wizard.ExpressToolsUtils.ExtractObjectsFromFile(_TitleBlockSourcePath);

                PopulateBlockNames();

                RaiseCompletedStatusChangedEvent();
            }
        }

        private void OnTxtDwg_Leave(object sender, EventArgs e)
        {
            if (ValidateDwgFilePath())
            {
                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// Bundles the file dialog's filter parts (type and extension, formatted into the localized
        /// filter string) and title with the source type that a chosen file should set. The
        /// Validate* methods read only TitleBlockSourceType from it.
        /// </summary>
        private class OpenFileDialogConfiguration
        {
            public string FileType { get; private set; }
            public string FileExtension { get; private set; }
            public string DialogTitle { get; private set; }
            public TitleBlockSource TitleBlockSourceType { get; private set; }

            public OpenFileDialogConfiguration(string ft, string ext, string dlg,
                TitleBlockSource tbs)
            {
                FileType = ft;
                FileExtension = ext;
                DialogTitle = dlg;
                TitleBlockSourceType = tbs;
            }
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // The components container owns the tooltip, which was created with it, so the tooltip
            // is disposed here too.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a three-column, fourteen-row table holds the radio buttons, the path
        /// rows, the variable legends and the block name combo. The width and height boxes and
        /// their labels are created hidden. The text Leave, button Click, check and combo handlers
        /// are wired here. The "ResXX:" texts are replaced by Localize once the constructor runs.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _rdNone = new RadioButton();
            _txtDwg = new TextBox();
            _btnDwgBrowse = new SimpleButton();
            _rdFromDrawing = new RadioButton();
            _txtblock = new TextBox();
            _btnBlockBrowse = new SimpleButton();
            _tableLayoutPanel = new DBufferedTableLayoutPanel();
            _repeatHederCheckBox = new CheckBox();
            _blockcombo = new ComboBox();
            _blockNamelbl = new Label();
            _blockvariablesGroupBox = new GroupBox();
            _blkexampleLbl = new Label();
            _blkprojectNameLbl = new Label();
            _pnVariableLbl2 = new Label();
            _blkprojectPathLbl = new Label();
            _ppVariableLbl2 = new Label();
            _DwgvariablesGroupBox = new GroupBox();
            _exampleLbl = new Label();
            _projectNameLbl = new Label();
            _pnVariableLbl1 = new Label();
            _projectPathLbl = new Label();
            _ppVariableLbl1 = new Label();
            _rdFromBlock = new RadioButton();
            _tableLayoutPanel1 = new TableLayoutPanel();
            _blkWidthtxt = new TextBox();
            _blkHeighttxt = new TextBox();
            _tableLayoutPanel2 = new TableLayoutPanel();
            _blkWidthlbl = new Label();
            _blkHeightlbl = new Label();
            _tableLayoutPanel3 = new TableLayoutPanel();
            _tableLayoutPanel4 = new TableLayoutPanel();
            _toolTip = new ToolTip(components);
            _tableLayoutPanel.SuspendLayout();
            _blockvariablesGroupBox.SuspendLayout();
            _DwgvariablesGroupBox.SuspendLayout();
            _tableLayoutPanel1.SuspendLayout();
            _tableLayoutPanel2.SuspendLayout();
            _tableLayoutPanel3.SuspendLayout();
            _tableLayoutPanel4.SuspendLayout();
            SuspendLayout();
            // 
            // _rdNone
            // 
            _rdNone.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_rdNone, 3);
            _rdNone.Dock = DockStyle.Fill;
            _rdNone.Location = new Point(13, 13);
            _rdNone.Name = "_rdNone";
            _rdNone.Size = new Size(474, 17);
            _rdNone.TabIndex = 0;
            _rdNone.TabStop = true;
            _rdNone.Text = "ResXX:None";
            // 
            // _txtDwg
            // 
            _txtDwg.Dock = DockStyle.Fill;
            _txtDwg.Location = new Point(0, 0);
            _txtDwg.Margin = new Padding(0);
            _txtDwg.Name = "_txtDwg";
            _txtDwg.Size = new Size(391, 21);
            _txtDwg.TabIndex = 5;
            _toolTip.SetToolTip(_txtDwg, "X1");
            _txtDwg.Leave += OnTxtDwg_Leave;
            // 
            // _btnDwgBrowse
            // 
            _btnDwgBrowse.AutoSize = false;
            _btnDwgBrowse.Dock = DockStyle.Fill;
            _btnDwgBrowse.Location = new Point(391, 0);
            _btnDwgBrowse.Margin = new Padding(0);
            _btnDwgBrowse.Name = "_btnDwgBrowse";
            _btnDwgBrowse.Size = new Size(63, 23);
            _btnDwgBrowse.TabIndex = 4;
            _btnDwgBrowse.Text = "ResXX:...";
            _btnDwgBrowse.Click += OnDrawingBrowseBtn_Click;
            // 
            // _rdFromDrawing
            // 
            _rdFromDrawing.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_rdFromDrawing, 3);
            _rdFromDrawing.Dock = DockStyle.Fill;
            _rdFromDrawing.Location = new Point(13, 36);
            _rdFromDrawing.Name = "_rdFromDrawing";
            _rdFromDrawing.Size = new Size(474, 17);
            _rdFromDrawing.TabIndex = 1;
            _rdFromDrawing.TabStop = true;
            _rdFromDrawing.Text = "ResXX:From Drawing";
            // 
            // _txtblock
            // 
            _txtblock.Dock = DockStyle.Fill;
            _txtblock.Location = new Point(0, 0);
            _txtblock.Margin = new Padding(0);
            _txtblock.Name = "_txtblock";
            _txtblock.Size = new Size(391, 21);
            _txtblock.TabIndex = 7;
            _toolTip.SetToolTip(_txtblock, "X2");
            _txtblock.Leave += OnTxtblock_Leave;
            // 
            // _btnBlockBrowse
            // 
            _btnBlockBrowse.AutoSize = false;
            _btnBlockBrowse.Dock = DockStyle.Fill;
            _btnBlockBrowse.Location = new Point(391, 0);
            _btnBlockBrowse.Margin = new Padding(0);
            _btnBlockBrowse.Name = "_btnBlockBrowse";
            _btnBlockBrowse.Size = new Size(63, 23);
            _btnBlockBrowse.TabIndex = 6;
            _btnBlockBrowse.Text = "ResXX:...";
            _btnBlockBrowse.Click += OnBlockBrowseBtn_Click;
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 3;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.Controls.Add(_repeatHederCheckBox, 0, 12);
            _tableLayoutPanel.Controls.Add(_blockcombo, 1, 10);
            _tableLayoutPanel.Controls.Add(_blockNamelbl, 1, 9);
            _tableLayoutPanel.Controls.Add(_blockvariablesGroupBox, 1, 8);
            _tableLayoutPanel.Controls.Add(_rdNone, 0, 0);
            _tableLayoutPanel.Controls.Add(_rdFromDrawing, 0, 1);
            _tableLayoutPanel.Controls.Add(_DwgvariablesGroupBox, 1, 4);
            _tableLayoutPanel.Controls.Add(_rdFromBlock, 0, 5);
            _tableLayoutPanel.Controls.Add(_tableLayoutPanel1, 2, 10);
            _tableLayoutPanel.Controls.Add(_tableLayoutPanel2, 2, 9);
            _tableLayoutPanel.Controls.Add(_tableLayoutPanel3, 1, 3);
            _tableLayoutPanel.Controls.Add(_tableLayoutPanel4, 1, 7);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new Padding(10);
            _tableLayoutPanel.RowCount = 14;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Size = new Size(500, 420);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // _repeatHederCheckBox
            // 
            _repeatHederCheckBox.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_repeatHederCheckBox, 3);
            _repeatHederCheckBox.Dock = DockStyle.Fill;
            _repeatHederCheckBox.Location = new Point(13, 303);
            _repeatHederCheckBox.Name = "_repeatHederCheckBox";
            _repeatHederCheckBox.Size = new Size(474, 17);
            _repeatHederCheckBox.TabIndex = 3;
            _repeatHederCheckBox.Text = "ResXX:Repeat Header";
            _repeatHederCheckBox.UseVisualStyleBackColor = true;
            _repeatHederCheckBox.CheckedChanged += OnRepeatHederCheckBox_CheckedChanged;
            // 
            // _blockcombo
            // 
            _blockcombo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _blockcombo.DropDownStyle = ComboBoxStyle.DropDownList;
            _blockcombo.FormattingEnabled = true;
            _blockcombo.Location = new Point(33, 276);
            _blockcombo.Name = "_blockcombo";
            _blockcombo.Size = new Size(242, 21);
            _blockcombo.TabIndex = 8;
            _blockcombo.SelectedIndexChanged += OnBlockcombo_SelectedIndexChanged;
            // 
            // _blockNamelbl
            // 
            _blockNamelbl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _blockNamelbl.AutoSize = true;
            _blockNamelbl.Location = new Point(30, 253);
            _blockNamelbl.Margin = new Padding(0);
            _blockNamelbl.Name = "_blockNamelbl";
            _blockNamelbl.Padding = new Padding(0, 5, 0, 0);
            _blockNamelbl.Size = new Size(248, 20);
            _blockNamelbl.TabIndex = 13;
            _blockNamelbl.Text = "ResXX:Select Blockname :";
            // 
            // _blockvariablesGroupBox
            // 
            _tableLayoutPanel.SetColumnSpan(_blockvariablesGroupBox, 2);
            _blockvariablesGroupBox.Controls.Add(_blkexampleLbl);
            _blockvariablesGroupBox.Controls.Add(_blkprojectNameLbl);
            _blockvariablesGroupBox.Controls.Add(_pnVariableLbl2);
            _blockvariablesGroupBox.Controls.Add(_blkprojectPathLbl);
            _blockvariablesGroupBox.Controls.Add(_ppVariableLbl2);
            _blockvariablesGroupBox.Dock = DockStyle.Fill;
            _blockvariablesGroupBox.Location = new Point(33, 198);
            _blockvariablesGroupBox.Name = "_blockvariablesGroupBox";
            _blockvariablesGroupBox.Size = new Size(454, 52);
            _blockvariablesGroupBox.TabIndex = 12;
            _blockvariablesGroupBox.TabStop = false;
            _blockvariablesGroupBox.Text = "ResXX:Variables";
            // 
            // _blkexampleLbl
            // 
            _blkexampleLbl.AutoSize = true;
            _blkexampleLbl.Location = new Point(5, 34);
            _blkexampleLbl.Name = "_blkexampleLbl";
            _blkexampleLbl.Size = new Size(198, 13);
            _blkexampleLbl.TabIndex = 4;
            _blkexampleLbl.Text = "ResXX:Example: [PP]\\ProcessPower.dcf";
            // 
            // _blkprojectNameLbl
            // 
            _blkprojectNameLbl.AutoSize = true;
            _blkprojectNameLbl.Location = new Point(226, 17);
            _blkprojectNameLbl.Name = "_blkprojectNameLbl";
            _blkprojectNameLbl.Size = new Size(105, 13);
            _blkprojectNameLbl.TabIndex = 3;
            _blkprojectNameLbl.Text = "ResXX:Project Name";
            // 
            // _pnVariableLbl2
            // 
            _pnVariableLbl2.AutoSize = true;
            _pnVariableLbl2.Location = new Point(181, 17);
            _pnVariableLbl2.Name = "_pnVariableLbl2";
            _pnVariableLbl2.Size = new Size(73, 13);
            _pnVariableLbl2.TabIndex = 2;
            _pnVariableLbl2.Text = "ResXX:[PN] =";
            // 
            // _blkprojectPathLbl
            // 
            _blkprojectPathLbl.AutoSize = true;
            _blkprojectPathLbl.Location = new Point(44, 17);
            _blkprojectPathLbl.Name = "_blkprojectPathLbl";
            _blkprojectPathLbl.Size = new Size(100, 13);
            _blkprojectPathLbl.TabIndex = 1;
            _blkprojectPathLbl.Text = "ResXX:Project Path";
            // 
            // _ppVariableLbl2
            // 
            _ppVariableLbl2.AutoSize = true;
            _ppVariableLbl2.Location = new Point(5, 17);
            _ppVariableLbl2.Name = "_ppVariableLbl2";
            _ppVariableLbl2.Size = new Size(72, 13);
            _ppVariableLbl2.TabIndex = 0;
            _ppVariableLbl2.Text = "ResXX:[PP] =";
            // 
            // _DwgvariablesGroupBox
            // 
            _tableLayoutPanel.SetColumnSpan(_DwgvariablesGroupBox, 2);
            _DwgvariablesGroupBox.Controls.Add(_exampleLbl);
            _DwgvariablesGroupBox.Controls.Add(_projectNameLbl);
            _DwgvariablesGroupBox.Controls.Add(_pnVariableLbl1);
            _DwgvariablesGroupBox.Controls.Add(_projectPathLbl);
            _DwgvariablesGroupBox.Controls.Add(_ppVariableLbl1);
            _DwgvariablesGroupBox.Dock = DockStyle.Fill;
            _DwgvariablesGroupBox.Location = new Point(33, 88);
            _DwgvariablesGroupBox.Name = "_DwgvariablesGroupBox";
            _DwgvariablesGroupBox.Size = new Size(454, 52);
            _DwgvariablesGroupBox.TabIndex = 10;
            _DwgvariablesGroupBox.TabStop = false;
            _DwgvariablesGroupBox.Text = "ResXX:Variables";
            // 
            // _exampleLbl
            // 
            _exampleLbl.AutoSize = true;
            _exampleLbl.Location = new Point(5, 34);
            _exampleLbl.Name = "_exampleLbl";
            _exampleLbl.Size = new Size(198, 13);
            _exampleLbl.TabIndex = 4;
            _exampleLbl.Text = "ResXX:Example: [PP]\\ProcessPower.dcf";
            // 
            // _projectNameLbl
            // 
            _projectNameLbl.AutoSize = true;
            _projectNameLbl.Location = new Point(226, 17);
            _projectNameLbl.Name = "_projectNameLbl";
            _projectNameLbl.Size = new Size(105, 13);
            _projectNameLbl.TabIndex = 3;
            _projectNameLbl.Text = "ResXX:Project Name";
            // 
            // _pnVariableLbl1
            // 
            _pnVariableLbl1.AutoSize = true;
            _pnVariableLbl1.Location = new Point(181, 17);
            _pnVariableLbl1.Name = "_pnVariableLbl1";
            _pnVariableLbl1.Size = new Size(73, 13);
            _pnVariableLbl1.TabIndex = 2;
            _pnVariableLbl1.Text = "ResXX:[PN] =";
            // 
            // _projectPathLbl
            // 
            _projectPathLbl.AutoSize = true;
            _projectPathLbl.Location = new Point(44, 17);
            _projectPathLbl.Name = "_projectPathLbl";
            _projectPathLbl.Size = new Size(100, 13);
            _projectPathLbl.TabIndex = 1;
            _projectPathLbl.Text = "ResXX:Project Path";
            // 
            // _ppVariableLbl1
            // 
            _ppVariableLbl1.AutoSize = true;
            _ppVariableLbl1.Location = new Point(5, 17);
            _ppVariableLbl1.Name = "_ppVariableLbl1";
            _ppVariableLbl1.Size = new Size(72, 13);
            _ppVariableLbl1.TabIndex = 0;
            _ppVariableLbl1.Text = "ResXX:[PP] =";
            // 
            // _rdFromBlock
            // 
            _rdFromBlock.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_rdFromBlock, 3);
            _rdFromBlock.Dock = DockStyle.Fill;
            _rdFromBlock.Location = new Point(13, 146);
            _rdFromBlock.Name = "_rdFromBlock";
            _rdFromBlock.Size = new Size(474, 17);
            _rdFromBlock.TabIndex = 2;
            _rdFromBlock.TabStop = true;
            _rdFromBlock.Text = "ResXX:From Drawing";
            // 
            // _tableLayoutPanel1
            // 
            _tableLayoutPanel1.ColumnCount = 2;
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            _tableLayoutPanel1.Controls.Add(_blkWidthtxt, 0, 0);
            _tableLayoutPanel1.Controls.Add(_blkHeighttxt, 1, 0);
            _tableLayoutPanel1.Dock = DockStyle.Fill;
            _tableLayoutPanel1.Location = new Point(278, 273);
            _tableLayoutPanel1.Margin = new Padding(0);
            _tableLayoutPanel1.Name = "_tableLayoutPanel1";
            _tableLayoutPanel1.RowCount = 1;
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.Size = new Size(212, 27);
            _tableLayoutPanel1.TabIndex = 19;
            // 
            // _blkWidthtxt
            // 
            _blkWidthtxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _blkWidthtxt.Location = new Point(3, 3);
            _blkWidthtxt.Margin = new Padding(3, 3, 0, 0);
            _blkWidthtxt.Name = "_blkWidthtxt";
            _blkWidthtxt.RightToLeft = RightToLeft.Yes;
            _blkWidthtxt.Size = new Size(100, 21);
            _blkWidthtxt.TabIndex = 0;
            _blkWidthtxt.Visible = false;
            _blkWidthtxt.TextChanged += OnBlkWidthtxt_TextChanged;
            // 
            // _blkHeighttxt
            // 
            _blkHeighttxt.Location = new Point(106, 3);
            _blkHeighttxt.Margin = new Padding(3, 3, 0, 0);
            _blkHeighttxt.Name = "_blkHeighttxt";
            _blkHeighttxt.RightToLeft = RightToLeft.Yes;
            _blkHeighttxt.Size = new Size(100, 21);
            _blkHeighttxt.TabIndex = 1;
            _blkHeighttxt.Visible = false;
            _blkHeighttxt.TextChanged += OnBlkHeighttxt_TextChanged;
            // 
            // _tableLayoutPanel2
            // 
            _tableLayoutPanel2.ColumnCount = 2;
            _tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            _tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel2.Controls.Add(_blkWidthlbl, 0, 0);
            _tableLayoutPanel2.Controls.Add(_blkHeightlbl, 1, 0);
            _tableLayoutPanel2.Location = new Point(278, 253);
            _tableLayoutPanel2.Margin = new Padding(0);
            _tableLayoutPanel2.Name = "_tableLayoutPanel2";
            _tableLayoutPanel2.RowCount = 1;
            _tableLayoutPanel2.RowStyles.Add(new RowStyle());
            _tableLayoutPanel2.Size = new Size(212, 20);
            _tableLayoutPanel2.TabIndex = 22;
            // 
            // _blkWidthlbl
            // 
            _blkWidthlbl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _blkWidthlbl.AutoSize = true;
            _blkWidthlbl.Location = new Point(0, 0);
            _blkWidthlbl.Margin = new Padding(0);
            _blkWidthlbl.Name = "_blkWidthlbl";
            _blkWidthlbl.Padding = new Padding(0, 5, 0, 0);
            _blkWidthlbl.Size = new Size(110, 20);
            _blkWidthlbl.TabIndex = 20;
            _blkWidthlbl.Text = "ResXX:Width";
            _blkWidthlbl.Visible = false;
            // 
            // _blkHeightlbl
            // 
            _blkHeightlbl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _blkHeightlbl.AutoSize = true;
            _blkHeightlbl.Location = new Point(110, 0);
            _blkHeightlbl.Margin = new Padding(0);
            _blkHeightlbl.Name = "_blkHeightlbl";
            _blkHeightlbl.Padding = new Padding(0, 5, 0, 0);
            _blkHeightlbl.Size = new Size(102, 20);
            _blkHeightlbl.TabIndex = 21;
            _blkHeightlbl.Text = "ResXX:Height";
            _blkHeightlbl.Visible = false;
            // 
            // _tableLayoutPanel3
            // 
            _tableLayoutPanel3.AutoSize = true;
            _tableLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel3.ColumnCount = 2;
            _tableLayoutPanel.SetColumnSpan(_tableLayoutPanel3, 2);
            _tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel3.Controls.Add(_txtDwg, 0, 0);
            _tableLayoutPanel3.Controls.Add(_btnDwgBrowse, 1, 0);
            _tableLayoutPanel3.Dock = DockStyle.Fill;
            _tableLayoutPanel3.Location = new Point(33, 59);
            _tableLayoutPanel3.Name = "_tableLayoutPanel3";
            _tableLayoutPanel3.RowCount = 1;
            _tableLayoutPanel3.RowStyles.Add(new RowStyle());
            _tableLayoutPanel3.Size = new Size(454, 23);
            _tableLayoutPanel3.TabIndex = 23;
            // 
            // _tableLayoutPanel4
            // 
            _tableLayoutPanel4.AutoSize = true;
            _tableLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel4.ColumnCount = 2;
            _tableLayoutPanel.SetColumnSpan(_tableLayoutPanel4, 2);
            _tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel4.Controls.Add(_txtblock, 0, 0);
            _tableLayoutPanel4.Controls.Add(_btnBlockBrowse, 1, 0);
            _tableLayoutPanel4.Dock = DockStyle.Fill;
            _tableLayoutPanel4.Location = new Point(33, 169);
            _tableLayoutPanel4.Name = "_tableLayoutPanel4";
            _tableLayoutPanel4.RowCount = 1;
            _tableLayoutPanel4.RowStyles.Add(new RowStyle());
            _tableLayoutPanel4.Size = new Size(454, 23);
            _tableLayoutPanel4.TabIndex = 24;
            // 
            // TitleBlockWizardPage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "TitleBlockWizardPage";
            Size = new Size(500, 420);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            _blockvariablesGroupBox.ResumeLayout(false);
            _blockvariablesGroupBox.PerformLayout();
            _DwgvariablesGroupBox.ResumeLayout(false);
            _DwgvariablesGroupBox.PerformLayout();
            _tableLayoutPanel1.ResumeLayout(false);
            _tableLayoutPanel1.PerformLayout();
            _tableLayoutPanel2.ResumeLayout(false);
            _tableLayoutPanel2.PerformLayout();
            _tableLayoutPanel3.ResumeLayout(false);
            _tableLayoutPanel3.PerformLayout();
            _tableLayoutPanel4.ResumeLayout(false);
            _tableLayoutPanel4.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
