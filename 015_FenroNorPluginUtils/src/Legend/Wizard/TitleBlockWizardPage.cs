/*
 * Lets the user choose where a legend's title block comes from: no title block, a whole drawing
 * file, or a named block inside a drawing file, along with a repeat-header flag and a block width
 * and height. Each radio button writes its source type into LegendConfig.TitleBlock and enables
 * only its own group of controls. Paths come from the text boxes (on Leave) or from a file dialog.
 * Typed paths have their [PP] and [PN] variables resolved, and the result is stored through
 * InitialLegendConfigSetup. For a block source, block names are read from the resolved file
 * through the wizard's ExpressToolsUtils and bound to a sorted combo box, whose selection sets the
 * block name. IsCompleted is judged from the stored config, and RaiseCompletedStatusChangedEvent
 * is raised after changes that can affect it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;

using FenroNor.PlantProjectConfig.Configs;

using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

using log4net;

namespace FenroNor.PluginUtils.Legend.Wizard
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Designer")]
  internal class TitleBlockWizardPage : LegendConfigWizardPage
  {
    #region Fields

    /// <summary>
    /// Column names for the table behind the block combo: Name holds the block key and is the
    /// ValueMember, while DisplayName is shown to the user and is the sort key.
    /// </summary>
    private const string NameColumn = "Name";
    private const string DisplayNameColumn = "DisplayName";

    /// <summary>
    /// Maps block key to display name. It is replaced wholesale by each ExtractObjectsFromFile call
    /// and read by PopulateBlockNames.
    /// </summary>
    private Dictionary<string, string> _blockNames = new Dictionary<string, string>();
    /// <summary>
    /// Each radio button mapped to the controls it enables, built once by InitDependentControls and
    /// walked by OnRadio_CheckedChanged.
    /// </summary>
    private Dictionary<RadioButton, List<Control>> _radioDependentControls;
    /// <summary>
    /// Path under validation: first the raw text-box text, then overwritten by SetPathVariables
    /// with the resolved path that later extraction calls read.
    /// </summary>
    private string _TitleBlockSourcePath;
    /// <summary>
    /// True while PopulateBlockNames rebinds the combo, so that the selection changes raised by
    /// data binding do not write a block name into the config.
    /// </summary>
    private bool _isLoading;

    #endregion Fields

    public TitleBlockWizardPage(LegendConfigWizard wizard)
      : base(wizard)
    {
      // Removing the handler before adding it keeps it from being registered twice for this
      // instance; Dispose removes it again.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;
      this.InitializeComponent();
      SkinColorHelper.ApplySkinColors(this);

      // Localize, init and events assignment
      this.Localize();
      // The dictionary must exist before the radio handlers run, because OnRadio_CheckedChanged
      // iterates it without a null check.
      this.InitDependentControls();
      this.AssignRadioEvents();
#pragma warning disable SA1111 // Closing parenthesis should be on line of last parameter
      ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
#pragma warning restore SA1111 // Closing parenthesis should be on line of last parameter
    }

    /// <summary>
    /// A block source needs an existing file and a non-empty block name, and a drawing source needs
    /// an existing file. Any other source type counts as complete. FileNameInternal holds the
    /// resolved path, so File.Exists sees expanded variables.
    /// </summary>
    public override bool IsCompleted
    {
      get
      {
        if (LegendConfig.TitleBlock.SourceType == TitleBlockSource.FromBlock)
        {
          if (string.IsNullOrEmpty(LegendConfig.TitleBlock.FileNameInternal) || !File.Exists(LegendConfig.TitleBlock.FileNameInternal))
          {
            return false;
          }

          if (string.IsNullOrEmpty(LegendConfig.TitleBlock.Name))
          {
            return false;
          }
        }

        if (LegendConfig.TitleBlock.SourceType == TitleBlockSource.FromDrawing)
        {
          if (string.IsNullOrEmpty(LegendConfig.TitleBlock.FileNameInternal) || !File.Exists(LegendConfig.TitleBlock.FileNameInternal))
          {
            return false;
          }
        }

        return true;
      }
    }

    public override string PageName => PlantToolsResources.TitleBlockPageName;

    /// <summary>
    /// The page number is fixed at 2 and followed by the localized suffix.
    /// </summary>
    public override string PageNumber => "2 " + PlantToolsResources.PageNumberSuffix;

    public override string PageDescription => PlantToolsResources.TitleBlockPageDescription;

    private static ILog Log => LogHelper.Log();

    #region Event Handlers

    public override void OnEnterWizardPage()
    {
      this.UpdateControls();
    }

    /// <summary>
    /// A drawing source is validated, and then its block name and size are cleared whether or not
    /// validation succeeded. None clears every file field and always allows leaving. A block source
    /// keeps its name and size. With no radio checked the result stays false.
    /// </summary>
    public override bool OnLeaveWizardPage()
    {
      bool b = false;

      if (_rdFromDrawing.Checked)
      {
        b = this.ValidateDwgFilePath();
        this.LegendConfig.TitleBlock.Name = null;
        this.LegendConfig.TitleBlock.Width = 0;
        this.LegendConfig.TitleBlock.Height = 0;
      }
      else if (_rdNone.Checked)
      {
        this.LegendConfig.TitleBlock.FileNameInternal = null;
        this.LegendConfig.TitleBlock.Name = null;
        this.LegendConfig.TitleBlock.Width = 0;
        this.LegendConfig.TitleBlock.Height = 0;
        return true;
      }
      else if (_rdFromBlock.Checked)
      {
        b = this.ValidateBlockFilePath();
      }

      return b;
    }

    /// <summary>
    /// Returns early once built, so repeated calls keep the same lists.
    /// </summary>
    private void InitDependentControls()
    {
      if ((_radioDependentControls != null) && (_radioDependentControls.Count > 0))
      {
        return;
      }

      var ctrlDrawing = new List<Control>
      {
        _txtDwg,
        _btnDwgBrowse,
      };

      var ctrlBlock = new List<Control>
      {
        _txtblock,
        _btnBlockBrowse,
       _blkHeighttxt,
       _blkWidthtxt,
        _blockcombo
      };

      // None owns no controls, but checking it still disables the other two groups, because the
      // loop sets every control to its own radio's Checked state.
      var ctrlNone = new List<Control>();

      _radioDependentControls = new Dictionary<RadioButton, List<Control>>
      {
        { _rdFromDrawing, ctrlDrawing },
        { _rdFromBlock, ctrlBlock },
        { _rdNone, ctrlNone },
      };
    }

    private void AssignRadioEvents()
    {
      _rdNone.CheckedChanged += this.OnRadio_CheckedChanged;
      _rdFromDrawing.CheckedChanged += this.OnRadio_CheckedChanged;
      _rdFromBlock.CheckedChanged += this.OnRadio_CheckedChanged;
    }

    /// <summary>
    /// Also runs on each language change. The designer texts are only placeholders until this runs.
    /// </summary>
    private void Localize()
    {
      this._rdNone.Text = PlantToolsResources.TitleBlk_None;
      this._rdFromDrawing.Text = PlantToolsResources.TitleBlk_FromDwg;
      this._rdFromBlock.Text = PlantToolsResources.TitleBlk_FromBlk;
      this._repeatHederCheckBox.Text = PlantToolsResources.TitleBlk_RepeatHeader;

      this._btnDwgBrowse.Text = PlantToolsResources.TitelBlk_Browse;
      this._btnBlockBrowse.Text = PlantToolsResources.TitelBlk_Browse;

      this._DwgvariablesGroupBox.Text = PlantToolsResources.Variables;
      this._projectPathLbl.Text = PlantToolsResources.ProjectPath;
      this._projectNameLbl.Text = PlantToolsResources.ProjectName;
      this._exampleLbl.Text = PlantToolsResources.Example + ": [PP]\\ProcessPower.dcf";
      this._blockvariablesGroupBox.Text = PlantToolsResources.Variables;
      this._blkprojectPathLbl.Text = PlantToolsResources.ProjectPath;
      this._blkprojectNameLbl.Text = PlantToolsResources.ProjectName;
      this._blkexampleLbl.Text = PlantToolsResources.Example + ": [PP]\\ProcessPower.dcf";
      this._blkHeightlbl.Text = PlantToolsResources.TitelBlk_Heightlbl;
      this._blkWidthlbl.Text = PlantToolsResources.TitelBlk_Widthlbl;

      this._blockNamelbl.Text = PlantToolsResources.TitleBlk_BlockNamelblText;

      // Non Localizeable
      this._btnDwgBrowse.Text = "...";
      // The browse buttons end with a fixed "..." caption, and the [PP]/[PN] labels show the
      // literal variable names.
      this._btnBlockBrowse.Text = "...";
      this._pnVariableLbl2.Text = "[PN] =";
      this._ppVariableLbl2.Text = "[PP] =";
      this._pnVariableLbl1.Text = "[PN] =";
      this._ppVariableLbl1.Text = "[PP] =";
    }

    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
      this.Localize();
    }

    #endregion Event Handlers

    #region Methods

    /// <summary>
    /// Pushes the config into the controls whenever the page is entered or a file is browsed.
    /// </summary>
    private void UpdateControls()
    {
      // Each assignment that changes a radio's Checked state raises OnRadio_CheckedChanged, which
      // rewrites SourceType from the radios. Ending on the radio that matches the config leaves
      // SourceType matching it.
      this._rdNone.Checked = this.LegendConfig.TitleBlock.SourceType == TitleBlockSource.None;
      // The chained assignment also enables the path text box only for its own source.
      this._rdFromDrawing.Checked = this._txtDwg.Enabled = this.LegendConfig.TitleBlock.SourceType == TitleBlockSource.FromDrawing;
      this._rdFromBlock.Checked = this._txtblock.Enabled = this.LegendConfig.TitleBlock.SourceType == TitleBlockSource.FromBlock;

      this._repeatHederCheckBox.Checked = this.LegendConfig.TitleBlock.RepeatHeader;
      // Both text boxes show PathVarFileName, the path as typed with its variables; the tooltip
      // shows PathVarFileNameInternal.
      if (this._txtDwg.Enabled)
      {
        this._txtDwg.Text = this.LegendConfig.TitleBlock.PathVarFileName;
        this._toolTip.SetToolTip(this._txtDwg, this.LegendConfig.TitleBlock.PathVarFileNameInternal);
      }

      if (this._txtblock.Enabled)
      {
        this._txtblock.Text = this.LegendConfig.TitleBlock.PathVarFileName;
        this._toolTip.SetToolTip(this._txtblock, this.LegendConfig.TitleBlock.PathVarFileNameInternal);
        // Setting these texts raises TextChanged, which parses the values back into Width and
        // Height.
        this._blkWidthtxt.Text = this.LegendConfig.TitleBlock.Width.ToString();
        this._blkHeighttxt.Text = this.LegendConfig.TitleBlock.Height.ToString();

        // Must call always the program to verify that the file exists
        if (this.ValidateBlockFilePath())
        {
          // _TitleBlockSourcePath now holds the resolved path set by ValidateBlockFilePath, so
          // extraction reads the real file.
          this._blockNames = this.Wizard.ExpressToolsUtils.ExtractObjectsFromFile(this._TitleBlockSourcePath);
          this.PopulateBlockNames();

          // try to match in the combo box the saved value
          if (!string.IsNullOrEmpty(this.LegendConfig.TitleBlock.Name))
          {
            // SelectedValue matches the stored block key exactly; when nothing matches, the combo
            // is left empty.
            this._blockcombo.SelectedValue = this.LegendConfig.TitleBlock.Name;
          }
        }
      }
    }

    /// <summary>
    /// If no radio is checked, SourceType is left unchanged.
    /// </summary>
    private void UpdateLegendConfig()
    {
      // Update the selected radiobutton in the config object: LegendConfig.Title.SourceType
      if (this._rdNone.Checked)
      {
        this.LegendConfig.TitleBlock.SourceType = TitleBlockSource.None;
      }
      else if (this._rdFromDrawing.Checked)
      {
        this.LegendConfig.TitleBlock.SourceType = TitleBlockSource.FromDrawing;
      }
      else if (this._rdFromBlock.Checked)
      {
        this.LegendConfig.TitleBlock.SourceType = TitleBlockSource.FromBlock;
      }
    }

    /// <summary>
    /// Update if exits or create a new legend block and add it to the gloabal object settings
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="tbsType"></param>
    /// <param name="varFilePath"></param>
    private void InitialLegendConfigSetup(string fileName, TitleBlockSource tbsType, string varFilePath = "")
    {
      // A block name chosen for another file does not carry over to the new file.
      if (string.Compare(this.LegendConfig.TitleBlock.FileNameInternal, fileName, true) != 0)
      {
        // The comparison ignores case, so C:\A\tb.dwg and c:\a\TB.DWG count as the same file and
        // keep the block name.
        this.LegendConfig.TitleBlock.Name = null;
      }

      // First gloabal notification, the previous file was null, new non completed status in the wizard
      this.LegendConfig.TitleBlock.FileNameInternal = string.Empty;
      // The empty file name makes IsCompleted false for file sources, so listeners first see an
      // incomplete page and are then notified again by the second raise once the new file is
      // stored.
      this.RaiseCompletedStatusChangedEvent();

      this.LegendConfig.TitleBlock.FileNameInternal = fileName;

      // If it does not exisit, pass the filename value
      if (string.IsNullOrEmpty(varFilePath))
      {
        // From the file dialog varFilePath is empty, so the absolute path becomes the displayed
        // path as well.
        this.LegendConfig.TitleBlock.PathVarFileName = fileName;
      }
      else
      {
        // we use this feature to pass the original value to the "internal" string.
        this.LegendConfig.TitleBlock.PathVarFileName = varFilePath;
      }

      // The source type is stored before the final notification, so that notification sees both
      // the file and the type.
      this.LegendConfig.TitleBlock.SourceType = tbsType;

      // Complete with the valid file name
      this.RaiseCompletedStatusChangedEvent();
    }

    /// <summary>
    /// PP is defined as a path variable holding the project folder and PN as a plain variable
    /// holding the project name. SolvePath then resolves the stored text, for example [PP]\tb.dwg,
    /// in place.
    /// </summary>
    private bool SetPathVariables()
    {
      try
      {
        PathVariables pathVars = new PathVariables();
        string PP = this.Wizard.Project.ProjectFolder;
        string PN = this.Wizard.Project.Name;
        pathVars.DefinePathVariable("PP"); // Project Path
        pathVars.DefineVariable("PN");  // Project Name
        pathVars.SetVariableValue("PP", PP);
        pathVars.SetVariableValue("PN", PN);
        this._TitleBlockSourcePath = pathVars.SolvePath(this._TitleBlockSourcePath, true, string.Empty);
      }
      catch (Exception ex)
      {
        // On failure _TitleBlockSourcePath keeps the unresolved text and the caller receives
        // false.
        this.ShowError(ex.Message);
        return false;
      }

      return true;
    }

    /// <summary>
    /// ValidateFilePath uses only the source type from this configuration.
    /// </summary>
    private bool ValidateDwgFilePath()
    {
      this._TitleBlockSourcePath = this._txtDwg.Text;
      var conf = new OpenFileDialogConfiguration("Dwg", "dwg", "DWG", TitleBlockSource.FromDrawing);
      return this.ValidateFilePath(conf, this._txtDwg.Text);
    }

    private bool ValidateBlockFilePath()
    {
      this._TitleBlockSourcePath = this._txtblock.Text;
      var conf = new OpenFileDialogConfiguration("Dwg", "dwg", "DWG", TitleBlockSource.FromBlock);
      return this.ValidateFilePath(conf, this._txtblock.Text);
    }

    /// <summary>
    /// True means the path resolved and was stored; whether the file exists is left to IsCompleted.
    /// </summary>
    private bool ValidateFilePath(OpenFileDialogConfiguration conf, string filePath)
    {
      if (this.SetPathVariables() == true)
      {
        bool res = false;
        try
        {
          // A new resolved path goes through the full setup, which can clear the block name and
          // raises completion events.
          if (string.Compare(this.LegendConfig.TitleBlock.FileNameInternal, this._TitleBlockSourcePath, true) != 0)
          {
            this.InitialLegendConfigSetup(this._TitleBlockSourcePath, conf.TitleBlockSourceType, filePath);
            res = true;
          }
          else
          {
            // The same file only refreshes the typed form of the path, so the source type and
            // block name stay as they were and no event is raised.
            this.LegendConfig.TitleBlock.PathVarFileName = filePath;
            res = true;
          }
        }
        catch (Exception ex)
        {
          this.ShowError(ex);
          res = false;
        }

        return res;
      }

      return false;
    }

    /// <summary>
    /// Rebuilds the combo from _blockNames as a DataView sorted by display name. An empty
    /// dictionary gives an empty list.
    /// </summary>
    private void PopulateBlockNames()
    {
      _isLoading = true;
      DataTable block = new DataTable();

      DataColumn nameColumn = new DataColumn(NameColumn);
      DataColumn displayColumn = new DataColumn(DisplayNameColumn);
      block.Columns.Add(nameColumn);
      block.Columns.Add(displayColumn);

      foreach (string key in this._blockNames.Keys)
      {
        DataRow row = block.NewRow();
        row[NameColumn] = key;
        row[DisplayNameColumn] = this._blockNames[key];
        block.Rows.Add(row);
      }

      DataView blockView = new DataView(block);
      blockView.Sort = DisplayNameColumn;

      this._blockcombo.DataSource = blockView;
      this._blockcombo.ValueMember = NameColumn;
      this._blockcombo.DisplayMember = DisplayNameColumn;
      // The combo starts with no selection, so the user must pick a block; UpdateControls
      // reselects the stored name afterwards.
      this._blockcombo.SelectedIndex = -1;
      _isLoading = false;
    }

    private void OnDrawingBrowseBtn_Click(object sender, EventArgs e)
    {
      // These values fill the FileDialog_Filter and FileDialog_Title format strings.
      var conf = new OpenFileDialogConfiguration("DWG", "Dwg", "dwg", TitleBlockSource.FromDrawing);
      this.OnBrowseFile(conf);
    }

    private void OnBlockBrowseBtn_Click(object sender, EventArgs e)
    {
      var conf = new OpenFileDialogConfiguration("DWG", "Dwg", "dwg", TitleBlockSource.FromBlock);
      this.OnBrowseFile(conf);
    }

    private void OnBrowseFile(OpenFileDialogConfiguration conf)
    {
      var fileDialog = new OpenFileDialog
      {
        Filter = string.Format(PlantToolsResources.FileDialog_Filter, conf.FileType, conf.FileExtension),
        FilterIndex = 1,
        Multiselect = false,
        CheckPathExists = true,
        CheckFileExists = true,
        Title = string.Format(PlantToolsResources.FileDialog_Title, conf.DialogTitle),
      };

      // The dialog opens on the folder and file of the stored path when there is one, and
      // otherwise restores the last used directory.
      string filePath = this.LegendConfig.TitleBlock.PathVarFileNameInternal;
      if (string.IsNullOrWhiteSpace(filePath))
      {
        fileDialog.RestoreDirectory = true;
      }
      else
      {
        fileDialog.InitialDirectory = Path.GetDirectoryName(filePath);
        fileDialog.FileName = Path.GetFileName(filePath);
      }

      if (fileDialog.ShowDialog() == DialogResult.OK)
      {
        try
        {
          // The dialog returns an absolute path, so no variable resolution is needed and
          // varFilePath is empty.
          this.InitialLegendConfigSetup(fileDialog.FileName, conf.TitleBlockSourceType, string.Empty);

          if (conf.TitleBlockSourceType == TitleBlockSource.FromBlock)
          {
            this._blockNames = this.Wizard.ExpressToolsUtils.ExtractObjectsFromFile(fileDialog.FileName);
          }
        }
        catch (Exception ex)
        {
          this.ShowError(ex);
        }
        finally
        {
          // Runs after errors too. UpdateControls then shows the new path and, for a block source,
          // revalidates it and rebinds the combo from the file.
          Cursor.Current = Cursors.Default;
          this.UpdateControls();
        }
      }
    }

    /// <summary>
    /// Raised for both the radio that was unchecked and the one that was checked, so a switch runs
    /// this twice. Each pass reads only the current radio states.
    /// </summary>
    private void OnRadio_CheckedChanged(object sender, EventArgs e)
    {
      this.UpdateLegendConfig();

      this.RaiseCompletedStatusChangedEvent();

      foreach (var radio in _radioDependentControls.Keys)
      {
        foreach (var control in _radioDependentControls[radio])
        {
          control.Enabled = radio.Checked;
        }
      }
    }

    private void OnBlockcombo_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Skips the cleared selection (-1) and the changes raised while binding.
      if ((this._blockcombo.SelectedIndex != -1) && !_isLoading)
      {
        // SelectedValue comes from the Name column, so the stored value is the block key, not its
        // display text.
        this.LegendConfig.TitleBlock.Name = this._blockcombo.SelectedValue.ToString();

        this.RaiseCompletedStatusChangedEvent();
      }
    }

    private void OnRepeatHederCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      this.LegendConfig.TitleBlock.RepeatHeader = this._repeatHederCheckBox.Checked;
    }

    private void OnBlkWidthtxt_TextChanged(object sender, EventArgs e)
    {
      double width = 0;
      // TryParse sets the output to 0 on failure and parses with the current culture, so empty or
      // non-numeric text stores 0.
      double.TryParse(this._blkWidthtxt.Text, out width);
      this.LegendConfig.TitleBlock.Width = width;
    }

    private void OnBlkHeighttxt_TextChanged(object sender, EventArgs e)
    {
      double height = 0;
      double.TryParse(this._blkHeighttxt.Text, out height);
      this.LegendConfig.TitleBlock.Height = height;
    }

    /// <summary>
    /// Extracts the names again from the resolved path and rebinds the combo with no selection. The
    /// stored block name survives unless the file changed.
    /// </summary>
    private void OnTxtblock_Leave(object sender, EventArgs e)
    {
      if (this.ValidateBlockFilePath())
      {
        this._blockNames = this.Wizard.ExpressToolsUtils.ExtractObjectsFromFile(this._TitleBlockSourcePath);
        this.PopulateBlockNames();
        this.RaiseCompletedStatusChangedEvent();
      }
    }

    private void OnTxtDwg_Leave(object sender, EventArgs e)
    {
      if (this.ValidateDwgFilePath())
      {
        this.RaiseCompletedStatusChangedEvent();
      }
    }

    #endregion Methods

    #region Dispose

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // The language event is static, so unsubscribing here keeps a disposed page from being held
      // and localized again.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion Dispose

    #region Windows Designer

    /// <summary>
    /// Immutable bundle of dialog texts and the source type that a validation or browse applies.
    /// </summary>
    private class OpenFileDialogConfiguration
    {
      public OpenFileDialogConfiguration(string ft, string ext, string dlg, TitleBlockSource tbs)
      {
        this.FileType = ft;
        this.FileExtension = ext;
        this.DialogTitle = dlg;
        this.TitleBlockSourceType = tbs;
      }

      public string FileType { get; private set; }

      public string FileExtension { get; private set; }

      public string DialogTitle { get; private set; }

      public TitleBlockSource TitleBlockSourceType { get; private set; }
    }

    private System.ComponentModel.IContainer components;
    private RadioButton _rdNone;

    private TextBox _txtDwg;
    private DevExpress.XtraEditors.SimpleButton _btnDwgBrowse;
    private RadioButton _rdFromDrawing;
    private TextBox _txtblock;
    private DevExpress.XtraEditors.SimpleButton _btnBlockBrowse;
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

    /// <summary>
    /// Builds a 14-row, 3-column table. Radios span all three columns, and the dependent controls
    /// start in column 1, behind a 20-pixel column 0. The width and height fields and their labels
    /// start hidden.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._rdNone = new System.Windows.Forms.RadioButton();
      this._txtDwg = new System.Windows.Forms.TextBox();
      this._btnDwgBrowse = new DevExpress.XtraEditors.SimpleButton();
      this._rdFromDrawing = new System.Windows.Forms.RadioButton();
      this._txtblock = new System.Windows.Forms.TextBox();
      this._btnBlockBrowse = new DevExpress.XtraEditors.SimpleButton();
      this._tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
      this._repeatHederCheckBox = new System.Windows.Forms.CheckBox();
      this._blockcombo = new System.Windows.Forms.ComboBox();
      this._blockNamelbl = new System.Windows.Forms.Label();
      this._blockvariablesGroupBox = new System.Windows.Forms.GroupBox();
      this._blkexampleLbl = new System.Windows.Forms.Label();
      this._blkprojectNameLbl = new System.Windows.Forms.Label();
      this._pnVariableLbl2 = new System.Windows.Forms.Label();
      this._blkprojectPathLbl = new System.Windows.Forms.Label();
      this._ppVariableLbl2 = new System.Windows.Forms.Label();
      this._DwgvariablesGroupBox = new System.Windows.Forms.GroupBox();
      this._exampleLbl = new System.Windows.Forms.Label();
      this._projectNameLbl = new System.Windows.Forms.Label();
      this._pnVariableLbl1 = new System.Windows.Forms.Label();
      this._projectPathLbl = new System.Windows.Forms.Label();
      this._ppVariableLbl1 = new System.Windows.Forms.Label();
      this._rdFromBlock = new System.Windows.Forms.RadioButton();
      this._tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this._blkWidthtxt = new System.Windows.Forms.TextBox();
      this._blkHeighttxt = new System.Windows.Forms.TextBox();
      this._tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
      this._blkWidthlbl = new System.Windows.Forms.Label();
      this._blkHeightlbl = new System.Windows.Forms.Label();
      this._tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
      this._tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
      this._toolTip = new System.Windows.Forms.ToolTip(this.components);
      this._tableLayoutPanel.SuspendLayout();
      this._blockvariablesGroupBox.SuspendLayout();
      this._DwgvariablesGroupBox.SuspendLayout();
      this._tableLayoutPanel1.SuspendLayout();
      this._tableLayoutPanel2.SuspendLayout();
      this._tableLayoutPanel3.SuspendLayout();
      this._tableLayoutPanel4.SuspendLayout();
      this.SuspendLayout();
      // 
      // _rdNone
      // 
      this._rdNone.AutoSize = true;
      this._tableLayoutPanel.SetColumnSpan(this._rdNone, 3);
      this._rdNone.Dock = System.Windows.Forms.DockStyle.Fill;
      this._rdNone.Location = new System.Drawing.Point(13, 13);
      this._rdNone.Name = "_rdNone";
      this._rdNone.Size = new System.Drawing.Size(474, 17);
      this._rdNone.TabIndex = 0;
      this._rdNone.TabStop = true;
      this._rdNone.Text = "ResXX:None";
      // 
      // _txtDwg
      // 
      this._txtDwg.Dock = System.Windows.Forms.DockStyle.Fill;
      this._txtDwg.Location = new System.Drawing.Point(0, 0);
      this._txtDwg.Margin = new System.Windows.Forms.Padding(0);
      this._txtDwg.Name = "_txtDwg";
      this._txtDwg.Size = new System.Drawing.Size(391, 21);
      this._txtDwg.TabIndex = 5;
      this._toolTip.SetToolTip(this._txtDwg, "X1");
      this._txtDwg.Leave += new System.EventHandler(this.OnTxtDwg_Leave);
      // 
      // _btnDwgBrowse
      // 
      this._btnDwgBrowse.AutoSize = false;
      this._btnDwgBrowse.Dock = System.Windows.Forms.DockStyle.Fill;
      this._btnDwgBrowse.Location = new System.Drawing.Point(391, 0);
      this._btnDwgBrowse.Margin = new System.Windows.Forms.Padding(0);
      this._btnDwgBrowse.Name = "_btnDwgBrowse";
      this._btnDwgBrowse.Size = new System.Drawing.Size(63, 23);
      this._btnDwgBrowse.TabIndex = 4;
      this._btnDwgBrowse.Text = "ResXX:...";
      this._btnDwgBrowse.Click += new System.EventHandler(this.OnDrawingBrowseBtn_Click);
      // 
      // _rdFromDrawing
      // 
      this._rdFromDrawing.AutoSize = true;
      this._tableLayoutPanel.SetColumnSpan(this._rdFromDrawing, 3);
      this._rdFromDrawing.Dock = System.Windows.Forms.DockStyle.Fill;
      this._rdFromDrawing.Location = new System.Drawing.Point(13, 36);
      this._rdFromDrawing.Name = "_rdFromDrawing";
      this._rdFromDrawing.Size = new System.Drawing.Size(474, 17);
      this._rdFromDrawing.TabIndex = 1;
      this._rdFromDrawing.TabStop = true;
      this._rdFromDrawing.Text = "ResXX:From Drawing";
      // 
      // _txtblock
      // 
      this._txtblock.Dock = System.Windows.Forms.DockStyle.Fill;
      this._txtblock.Location = new System.Drawing.Point(0, 0);
      this._txtblock.Margin = new System.Windows.Forms.Padding(0);
      this._txtblock.Name = "_txtblock";
      this._txtblock.Size = new System.Drawing.Size(391, 21);
      this._txtblock.TabIndex = 7;
      this._toolTip.SetToolTip(this._txtblock, "X2");
      this._txtblock.Leave += new System.EventHandler(this.OnTxtblock_Leave);
      // 
      // _btnBlockBrowse
      // 
      this._btnBlockBrowse.AutoSize = false;
      this._btnBlockBrowse.Dock = System.Windows.Forms.DockStyle.Fill;
      this._btnBlockBrowse.Location = new System.Drawing.Point(391, 0);
      this._btnBlockBrowse.Margin = new System.Windows.Forms.Padding(0);
      this._btnBlockBrowse.Name = "_btnBlockBrowse";
      this._btnBlockBrowse.Size = new System.Drawing.Size(63, 23);
      this._btnBlockBrowse.TabIndex = 6;
      this._btnBlockBrowse.Text = "ResXX:...";
      this._btnBlockBrowse.Click += new System.EventHandler(this.OnBlockBrowseBtn_Click);
      // 
      // _tableLayoutPanel
      // 
      this._tableLayoutPanel.ColumnCount = 3;
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tableLayoutPanel.Controls.Add(this._repeatHederCheckBox, 0, 12);
      this._tableLayoutPanel.Controls.Add(this._blockcombo, 1, 10);
      this._tableLayoutPanel.Controls.Add(this._blockNamelbl, 1, 9);
      this._tableLayoutPanel.Controls.Add(this._blockvariablesGroupBox, 1, 8);
      this._tableLayoutPanel.Controls.Add(this._rdNone, 0, 0);
      this._tableLayoutPanel.Controls.Add(this._rdFromDrawing, 0, 1);
      this._tableLayoutPanel.Controls.Add(this._DwgvariablesGroupBox, 1, 4);
      this._tableLayoutPanel.Controls.Add(this._rdFromBlock, 0, 5);
      this._tableLayoutPanel.Controls.Add(this._tableLayoutPanel1, 2, 10);
      this._tableLayoutPanel.Controls.Add(this._tableLayoutPanel2, 2, 9);
      this._tableLayoutPanel.Controls.Add(this._tableLayoutPanel3, 1, 3);
      this._tableLayoutPanel.Controls.Add(this._tableLayoutPanel4, 1, 7);
      this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this._tableLayoutPanel.Name = "_tableLayoutPanel";
      this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
      this._tableLayoutPanel.RowCount = 14;
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanel.Size = new System.Drawing.Size(500, 420);
      this._tableLayoutPanel.TabIndex = 0;
      // 
      // _repeatHederCheckBox
      // 
      this._repeatHederCheckBox.AutoSize = true;
      this._tableLayoutPanel.SetColumnSpan(this._repeatHederCheckBox, 3);
      this._repeatHederCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._repeatHederCheckBox.Location = new System.Drawing.Point(13, 303);
      this._repeatHederCheckBox.Name = "_repeatHederCheckBox";
      this._repeatHederCheckBox.Size = new System.Drawing.Size(474, 17);
      this._repeatHederCheckBox.TabIndex = 3;
      this._repeatHederCheckBox.Text = "ResXX:Repeat Header";
      this._repeatHederCheckBox.UseVisualStyleBackColor = true;
      this._repeatHederCheckBox.CheckedChanged += new System.EventHandler(this.OnRepeatHederCheckBox_CheckedChanged);
      // 
      // _blockcombo
      // 
      this._blockcombo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._blockcombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._blockcombo.FormattingEnabled = true;
      this._blockcombo.Location = new System.Drawing.Point(33, 276);
      this._blockcombo.Name = "_blockcombo";
      this._blockcombo.Size = new System.Drawing.Size(242, 21);
      this._blockcombo.TabIndex = 8;
      this._blockcombo.SelectedIndexChanged += new System.EventHandler(this.OnBlockcombo_SelectedIndexChanged);
      // 
      // _blockNamelbl
      // 
      this._blockNamelbl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._blockNamelbl.AutoSize = true;
      this._blockNamelbl.Location = new System.Drawing.Point(30, 253);
      this._blockNamelbl.Margin = new System.Windows.Forms.Padding(0);
      this._blockNamelbl.Name = "_blockNamelbl";
      this._blockNamelbl.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
      this._blockNamelbl.Size = new System.Drawing.Size(248, 20);
      this._blockNamelbl.TabIndex = 13;
      this._blockNamelbl.Text = "ResXX:Select Blockname :";
      // 
      // _blockvariablesGroupBox
      // 
      this._tableLayoutPanel.SetColumnSpan(this._blockvariablesGroupBox, 2);
      this._blockvariablesGroupBox.Controls.Add(this._blkexampleLbl);
      this._blockvariablesGroupBox.Controls.Add(this._blkprojectNameLbl);
      this._blockvariablesGroupBox.Controls.Add(this._pnVariableLbl2);
      this._blockvariablesGroupBox.Controls.Add(this._blkprojectPathLbl);
      this._blockvariablesGroupBox.Controls.Add(this._ppVariableLbl2);
      this._blockvariablesGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._blockvariablesGroupBox.Location = new System.Drawing.Point(33, 198);
      this._blockvariablesGroupBox.Name = "_blockvariablesGroupBox";
      this._blockvariablesGroupBox.Size = new System.Drawing.Size(454, 52);
      this._blockvariablesGroupBox.TabIndex = 12;
      this._blockvariablesGroupBox.TabStop = false;
      this._blockvariablesGroupBox.Text = "ResXX:Variables";
      // 
      // _blkexampleLbl
      // 
      this._blkexampleLbl.AutoSize = true;
      this._blkexampleLbl.Location = new System.Drawing.Point(5, 34);
      this._blkexampleLbl.Name = "_blkexampleLbl";
      this._blkexampleLbl.Size = new System.Drawing.Size(198, 13);
      this._blkexampleLbl.TabIndex = 4;
      this._blkexampleLbl.Text = "ResXX:Example: [PP]\\ProcessPower.dcf";
      // 
      // _blkprojectNameLbl
      // 
      this._blkprojectNameLbl.AutoSize = true;
      this._blkprojectNameLbl.Location = new System.Drawing.Point(226, 17);
      this._blkprojectNameLbl.Name = "_blkprojectNameLbl";
      this._blkprojectNameLbl.Size = new System.Drawing.Size(105, 13);
      this._blkprojectNameLbl.TabIndex = 3;
      this._blkprojectNameLbl.Text = "ResXX:Project Name";
      // 
      // _pnVariableLbl2
      // 
      this._pnVariableLbl2.AutoSize = true;
      this._pnVariableLbl2.Location = new System.Drawing.Point(181, 17);
      this._pnVariableLbl2.Name = "_pnVariableLbl2";
      this._pnVariableLbl2.Size = new System.Drawing.Size(73, 13);
      this._pnVariableLbl2.TabIndex = 2;
      this._pnVariableLbl2.Text = "ResXX:[PN] =";
      // 
      // _blkprojectPathLbl
      // 
      this._blkprojectPathLbl.AutoSize = true;
      this._blkprojectPathLbl.Location = new System.Drawing.Point(44, 17);
      this._blkprojectPathLbl.Name = "_blkprojectPathLbl";
      this._blkprojectPathLbl.Size = new System.Drawing.Size(100, 13);
      this._blkprojectPathLbl.TabIndex = 1;
      this._blkprojectPathLbl.Text = "ResXX:Project Path";
      // 
      // _ppVariableLbl2
      // 
      this._ppVariableLbl2.AutoSize = true;
      this._ppVariableLbl2.Location = new System.Drawing.Point(5, 17);
      this._ppVariableLbl2.Name = "_ppVariableLbl2";
      this._ppVariableLbl2.Size = new System.Drawing.Size(72, 13);
      this._ppVariableLbl2.TabIndex = 0;
      this._ppVariableLbl2.Text = "ResXX:[PP] =";
      // 
      // _DwgvariablesGroupBox
      // 
      this._tableLayoutPanel.SetColumnSpan(this._DwgvariablesGroupBox, 2);
      this._DwgvariablesGroupBox.Controls.Add(this._exampleLbl);
      this._DwgvariablesGroupBox.Controls.Add(this._projectNameLbl);
      this._DwgvariablesGroupBox.Controls.Add(this._pnVariableLbl1);
      this._DwgvariablesGroupBox.Controls.Add(this._projectPathLbl);
      this._DwgvariablesGroupBox.Controls.Add(this._ppVariableLbl1);
      this._DwgvariablesGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._DwgvariablesGroupBox.Location = new System.Drawing.Point(33, 88);
      this._DwgvariablesGroupBox.Name = "_DwgvariablesGroupBox";
      this._DwgvariablesGroupBox.Size = new System.Drawing.Size(454, 52);
      this._DwgvariablesGroupBox.TabIndex = 10;
      this._DwgvariablesGroupBox.TabStop = false;
      this._DwgvariablesGroupBox.Text = "ResXX:Variables";
      // 
      // _exampleLbl
      // 
      this._exampleLbl.AutoSize = true;
      this._exampleLbl.Location = new System.Drawing.Point(5, 34);
      this._exampleLbl.Name = "_exampleLbl";
      this._exampleLbl.Size = new System.Drawing.Size(198, 13);
      this._exampleLbl.TabIndex = 4;
      this._exampleLbl.Text = "ResXX:Example: [PP]\\ProcessPower.dcf";
      // 
      // _projectNameLbl
      // 
      this._projectNameLbl.AutoSize = true;
      this._projectNameLbl.Location = new System.Drawing.Point(226, 17);
      this._projectNameLbl.Name = "_projectNameLbl";
      this._projectNameLbl.Size = new System.Drawing.Size(105, 13);
      this._projectNameLbl.TabIndex = 3;
      this._projectNameLbl.Text = "ResXX:Project Name";
      // 
      // _pnVariableLbl1
      // 
      this._pnVariableLbl1.AutoSize = true;
      this._pnVariableLbl1.Location = new System.Drawing.Point(181, 17);
      this._pnVariableLbl1.Name = "_pnVariableLbl1";
      this._pnVariableLbl1.Size = new System.Drawing.Size(73, 13);
      this._pnVariableLbl1.TabIndex = 2;
      this._pnVariableLbl1.Text = "ResXX:[PN] =";
      // 
      // _projectPathLbl
      // 
      this._projectPathLbl.AutoSize = true;
      this._projectPathLbl.Location = new System.Drawing.Point(44, 17);
      this._projectPathLbl.Name = "_projectPathLbl";
      this._projectPathLbl.Size = new System.Drawing.Size(100, 13);
      this._projectPathLbl.TabIndex = 1;
      this._projectPathLbl.Text = "ResXX:Project Path";
      // 
      // _ppVariableLbl1
      // 
      this._ppVariableLbl1.AutoSize = true;
      this._ppVariableLbl1.Location = new System.Drawing.Point(5, 17);
      this._ppVariableLbl1.Name = "_ppVariableLbl1";
      this._ppVariableLbl1.Size = new System.Drawing.Size(72, 13);
      this._ppVariableLbl1.TabIndex = 0;
      this._ppVariableLbl1.Text = "ResXX:[PP] =";
      // 
      // _rdFromBlock
      // 
      this._rdFromBlock.AutoSize = true;
      this._tableLayoutPanel.SetColumnSpan(this._rdFromBlock, 3);
      this._rdFromBlock.Dock = System.Windows.Forms.DockStyle.Fill;
      this._rdFromBlock.Location = new System.Drawing.Point(13, 146);
      this._rdFromBlock.Name = "_rdFromBlock";
      this._rdFromBlock.Size = new System.Drawing.Size(474, 17);
      this._rdFromBlock.TabIndex = 2;
      this._rdFromBlock.TabStop = true;
      this._rdFromBlock.Text = "ResXX:From Drawing";
      // 
      // _tableLayoutPanel1
      // 
      this._tableLayoutPanel1.ColumnCount = 2;
      this._tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this._tableLayoutPanel1.Controls.Add(this._blkWidthtxt, 0, 0);
      this._tableLayoutPanel1.Controls.Add(this._blkHeighttxt, 1, 0);
      this._tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanel1.Location = new System.Drawing.Point(278, 273);
      this._tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
      this._tableLayoutPanel1.Name = "_tableLayoutPanel1";
      this._tableLayoutPanel1.RowCount = 1;
      this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel1.Size = new System.Drawing.Size(212, 27);
      this._tableLayoutPanel1.TabIndex = 19;
      // 
      // _blkWidthtxt
      // 
      this._blkWidthtxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._blkWidthtxt.Location = new System.Drawing.Point(3, 3);
      this._blkWidthtxt.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
      this._blkWidthtxt.Name = "_blkWidthtxt";
      this._blkWidthtxt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this._blkWidthtxt.Size = new System.Drawing.Size(100, 21);
      this._blkWidthtxt.TabIndex = 0;
      this._blkWidthtxt.Visible = false;
      this._blkWidthtxt.TextChanged += new System.EventHandler(this.OnBlkWidthtxt_TextChanged);
      // 
      // _blkHeighttxt
      // 
      this._blkHeighttxt.Location = new System.Drawing.Point(106, 3);
      this._blkHeighttxt.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
      this._blkHeighttxt.Name = "_blkHeighttxt";
      this._blkHeighttxt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this._blkHeighttxt.Size = new System.Drawing.Size(100, 21);
      this._blkHeighttxt.TabIndex = 1;
      this._blkHeighttxt.Visible = false;
      this._blkHeighttxt.TextChanged += new System.EventHandler(this.OnBlkHeighttxt_TextChanged);
      // 
      // _tableLayoutPanel2
      // 
      this._tableLayoutPanel2.ColumnCount = 2;
      this._tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
      this._tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tableLayoutPanel2.Controls.Add(this._blkWidthlbl, 0, 0);
      this._tableLayoutPanel2.Controls.Add(this._blkHeightlbl, 1, 0);
      this._tableLayoutPanel2.Location = new System.Drawing.Point(278, 253);
      this._tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
      this._tableLayoutPanel2.Name = "_tableLayoutPanel2";
      this._tableLayoutPanel2.RowCount = 1;
      this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel2.Size = new System.Drawing.Size(212, 20);
      this._tableLayoutPanel2.TabIndex = 22;
      // 
      // _blkWidthlbl
      // 
      this._blkWidthlbl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._blkWidthlbl.AutoSize = true;
      this._blkWidthlbl.Location = new System.Drawing.Point(0, 0);
      this._blkWidthlbl.Margin = new System.Windows.Forms.Padding(0);
      this._blkWidthlbl.Name = "_blkWidthlbl";
      this._blkWidthlbl.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
      this._blkWidthlbl.Size = new System.Drawing.Size(110, 20);
      this._blkWidthlbl.TabIndex = 20;
      this._blkWidthlbl.Text = "ResXX:Width";
      this._blkWidthlbl.Visible = false;
      // 
      // _blkHeightlbl
      // 
      this._blkHeightlbl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._blkHeightlbl.AutoSize = true;
      this._blkHeightlbl.Location = new System.Drawing.Point(110, 0);
      this._blkHeightlbl.Margin = new System.Windows.Forms.Padding(0);
      this._blkHeightlbl.Name = "_blkHeightlbl";
      this._blkHeightlbl.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
      this._blkHeightlbl.Size = new System.Drawing.Size(102, 20);
      this._blkHeightlbl.TabIndex = 21;
      this._blkHeightlbl.Text = "ResXX:Height";
      this._blkHeightlbl.Visible = false;
      // 
      // _tableLayoutPanel3
      // 
      this._tableLayoutPanel3.AutoSize = true;
      this._tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._tableLayoutPanel3.ColumnCount = 2;
      this._tableLayoutPanel.SetColumnSpan(this._tableLayoutPanel3, 2);
      this._tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tableLayoutPanel3.Controls.Add(this._txtDwg, 0, 0);
      this._tableLayoutPanel3.Controls.Add(this._btnDwgBrowse, 1, 0);
      this._tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanel3.Location = new System.Drawing.Point(33, 59);
      this._tableLayoutPanel3.Name = "_tableLayoutPanel3";
      this._tableLayoutPanel3.RowCount = 1;
      this._tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel3.Size = new System.Drawing.Size(454, 23);
      this._tableLayoutPanel3.TabIndex = 23;
      // 
      // _tableLayoutPanel4
      // 
      this._tableLayoutPanel4.AutoSize = true;
      this._tableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._tableLayoutPanel4.ColumnCount = 2;
      this._tableLayoutPanel.SetColumnSpan(this._tableLayoutPanel4, 2);
      this._tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tableLayoutPanel4.Controls.Add(this._txtblock, 0, 0);
      this._tableLayoutPanel4.Controls.Add(this._btnBlockBrowse, 1, 0);
      this._tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanel4.Location = new System.Drawing.Point(33, 169);
      this._tableLayoutPanel4.Name = "_tableLayoutPanel4";
      this._tableLayoutPanel4.RowCount = 1;
      this._tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel4.Size = new System.Drawing.Size(454, 23);
      this._tableLayoutPanel4.TabIndex = 24;
      // 
      // TitleBlockWizardPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._tableLayoutPanel);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Name = "TitleBlockWizardPage";
      this.Size = new System.Drawing.Size(500, 420);
      this._tableLayoutPanel.ResumeLayout(false);
      this._tableLayoutPanel.PerformLayout();
      this._blockvariablesGroupBox.ResumeLayout(false);
      this._blockvariablesGroupBox.PerformLayout();
      this._DwgvariablesGroupBox.ResumeLayout(false);
      this._DwgvariablesGroupBox.PerformLayout();
      this._tableLayoutPanel1.ResumeLayout(false);
      this._tableLayoutPanel1.PerformLayout();
      this._tableLayoutPanel2.ResumeLayout(false);
      this._tableLayoutPanel2.PerformLayout();
      this._tableLayoutPanel3.ResumeLayout(false);
      this._tableLayoutPanel3.PerformLayout();
      this._tableLayoutPanel4.ResumeLayout(false);
      this._tableLayoutPanel4.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
