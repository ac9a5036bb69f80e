/*
 * Edits the legend area settings in the wizard's LegendConfig: start point, maximum length and
 * height, model or paper space, and an optional continuation from an existing list with X and Y
 * offsets. On entry, UpdateControls copies the config into the controls. From then on, each
 * control's change handler writes straight back into the same LegendConfig object, so leaving the
 * page needs no save step. The "Define in DWG" buttons ask the wizard's ExpressToolsUtils for a
 * value and put it in a text box, and that box's TextChanged handler stores it. Labels are
 * localized again whenever PlantToolsLanguageChanged fires.
 */
using System;
using System.Data;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs.Enums;
using DevExpress.XtraEditors;

namespace FenroNor.PluginUtils.Legend.Wizard
{
    internal class LegendAreaWizardPage : LegendConfigWizardPage
    {
        #region Field
        /// <summary>
        /// True only while PopulateList rebinds the combo. This makes
        /// OnListcombo_SelectedIndexChanged ignore the selection changes raised by binding, so they
        /// do not overwrite ContinueFrom.Name.
        /// </summary>
        private bool _isLoading;
        #endregion

        #region Constant
        /// <summary>
        /// Columns of the table built in PopulateList. Both hold the same list string. NameColumn
        /// is the combo's ValueMember, and DisplayNameColumn is its DisplayMember and sort key.
        /// </summary>
        private const string NameColumn = "Name";
        private const string DisplayNameColumn = "DisplayName";
        #endregion
        #region Properties

        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

        #endregion

        #region Controls
#nullable enable
        private System.ComponentModel.IContainer? components = null;
        private Label m_startptLbl;
        private TextBox m_StartptTextBox;
        private PlantToolsCommon.DBufferedTableLayoutPanel m_tableLayoutPanel;
        private Label m_maxHeightLbl;
        private TextBox m_maxLengthTextBox;
        private TextBox m_maxHeightTextBox;
        private Label m_MaxLengthLbl;
        private Label m_AreaLable;
        private SimpleButton m_btnGetStartPt;
        private SimpleButton m_btnGetHeight;
        private SimpleButton m_btnGetLength;
        private Label m_SpaceTypeLbl;
        private RadioButton m_rdPaper;
        private RadioButton m_rdModel;
        private CheckBox _ContinueFromListCheckBox;
        private Label m_ListLbl;
        private TextBox _OffsetYtextBox;
        private TextBox _OffsetXTextbox;
        private Label m_offsetYLbl;
        private Label m_offsetXlbl;
        private ComboBox _listcombo;
#nullable restore
        #endregion

        #region Constructor
        public LegendAreaWizardPage(LegendConfigWizard wizard)
            : base(wizard)
        {
            // Removing the handler before adding it keeps it from being attached twice for this
            // instance.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Must run before skinning, Localize and the double-buffer call, since all of them
            // touch controls created here.
            InitializeComponent();

            PlantToolsCommon.SkinColorHelper.ApplySkinColors(this);

            Localize();
            PlantToolsCommon.ControlUtils.SetControlDoubleBuffer(m_tableLayoutPanel);
        }
        #endregion

        #region Ovvrride Properties
        /// <summary>
        /// The page never reports itself incomplete, so RaiseCompletedStatusChangedEvent here only
        /// notifies the wizard.
        /// </summary>
        public override bool IsCompleted => true;
        public override string PageName => PlantToolResources.Resources.PlantToolsResources.LegendAreaPageName;
        public override string PageNumber => "4 " + PlantToolResources.Resources.PlantToolsResources.PageNumberSuffix;
        public override string PageDescription => PlantToolResources.Resources.PlantToolsResources.LegendAreaPageDescription;
        #endregion

        #region Ovvrride Function
        public override void OnEnterWizardPage()
        {
            UpdateControls();
            RaiseCompletedStatusChangedEvent();
        }
        /// <summary>
        /// Nothing to commit on leaving, because the change handlers have already written every
        /// value into LegendConfig.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            return true;
        }
        #endregion

        #region Function
        private void Localize()
        {
            m_AreaLable.Text = PlantToolResources.Resources.PlantToolsResources.LegendAreaPage_AreaLableText;
            m_startptLbl.Text = PlantToolResources.Resources.PlantToolsResources.LegendAreaPage_StartptLableText;
            m_maxHeightLbl.Text = PlantToolResources.Resources.PlantToolsResources.LegendAreaPage_MaxHeightText;
            m_MaxLengthLbl.Text = PlantToolResources.Resources.PlantToolsResources.LegendAreaPage_MaxLengthText;

            m_btnGetHeight.Text = PlantToolResources.Resources.PlantToolsResources.ListAreaPage_DefineInDwgText;
            m_btnGetLength.Text = PlantToolResources.Resources.PlantToolsResources.ListAreaPage_DefineInDwgText;
            m_btnGetStartPt.Text = PlantToolResources.Resources.PlantToolsResources.ListAreaPage_DefineInDwgText;


            m_SpaceTypeLbl.Text = PlantToolResources.Resources.PlantToolsResources.LegendArea_SpacelblText;
            m_rdPaper.Text = PlantToolResources.Resources.PlantToolsResources.LegendArea_PaperSpace;
            m_rdModel.Text = PlantToolResources.Resources.PlantToolsResources.LegendArea_ModelSpace;
            _ContinueFromListCheckBox.Text = PlantToolResources.Resources.PlantToolsResources.LegendAreaPage_ContinuefromlistText;
            m_ListLbl.Text = PlantToolResources.Resources.PlantToolsResources.LegendAreaPage_listText;
            m_offsetXlbl.Text = PlantToolResources.Resources.PlantToolsResources.LegendAreaPage_OffsetXText;
            m_offsetYLbl.Text = PlantToolResources.Resources.PlantToolsResources.LegendAreaPage_OffsetYText;
        }
        private void OnCurrentLanguageChanged(object? sender, EventArgs e)
        {
            Localize();
        }
        /// <summary>
        /// Assigning Text and Checked here raises the change handlers, which parse the values and
        /// write them back. For example, MaxLength 12.5 becomes "12.5" and is stored again as 12.5.
        /// </summary>
        private void UpdateControls()
        {
            m_StartptTextBox.Text = this.LegendConfig.LegendArea.Area.StartPoint;
            m_maxLengthTextBox.Text = this.LegendConfig.LegendArea.Area.MaxLength.ToString();
            m_maxHeightTextBox.Text = this.LegendConfig.LegendArea.Area.MaxHeight.ToString();
            if (LegendConfig.LegendArea.ListSpace == SpaceType.Model)
            {
                m_rdModel.Checked = true;
            }
            else
            {
                m_rdPaper.Checked = true;
            }

            _ContinueFromListCheckBox.Checked = LegendConfig.LegendArea.ContinueFrom.List;


            // Enablement is set here as well as in the checkbox handler, because assigning an
            // unchanged Checked value raises no CheckedChanged event.
            _listcombo.Enabled =  _OffsetXTextbox.Enabled= _OffsetYtextBox.Enabled = _ContinueFromListCheckBox.Checked;
            // PopulateList leaves nothing selected. The saved name is then restored by FindString,
            // a case-insensitive prefix match. If no item matches, the index is -1, which the
            // selection handler ignores, so Name stays as saved.
            this.PopulateList();
            if (!string.IsNullOrEmpty(this.LegendConfig.LegendArea.ContinueFrom.Name))
            {
                _listcombo.SelectedIndex = _listcombo.FindString(this.LegendConfig.LegendArea.ContinueFrom.Name);
            }
            _OffsetXTextbox.Text = LegendConfig.LegendArea.ContinueFrom.OffsetX.ToString();
            _OffsetYtextBox.Text = LegendConfig.LegendArea.ContinueFrom.OffsetY.ToString();

        }
        /// <summary>
        /// Rebuilds the combo from Wizard.Lists as a two-column table sorted by display name. An
        /// empty Lists gives an empty combo, and duplicate entries appear twice.
        /// </summary>
        private void PopulateList()
        {
            _isLoading = true;
            DataTable dt = new DataTable();
            DataColumn col1 = new DataColumn(NameColumn);
            DataColumn col2 = new DataColumn(DisplayNameColumn);
            dt.Columns.Add(col1);
            dt.Columns.Add(col2);

            foreach (string list in Wizard.Lists)
            {
                DataRow dr = dt.NewRow();
                dr[NameColumn] = list;
                dr[DisplayNameColumn] = list;
                dt.Rows.Add(dr);
            }

            DataView dataView = new DataView(dt);
            dataView.Sort = DisplayNameColumn;

            this._listcombo.DataSource = dataView;
            this._listcombo.ValueMember = NameColumn;
            this._listcombo.DisplayMember = DisplayNameColumn;
            // Binding a data source can select the first row. Resetting to -1 leaves no list
            // chosen until UpdateControls or the user picks one.
            this._listcombo.SelectedIndex = -1;
            _isLoading = false;
        }
        #endregion

        #region Event Handler
        private void OnStartPointTextBox_TextChanged(object sender, EventArgs e)
        {
            LegendConfig.LegendArea.Area.StartPoint = m_StartptTextBox.Text;
            RaiseCompletedStatusChangedEvent();
        }

        private void OnMaxLengthTextBox_TextChanged(object sender, EventArgs e)
        {
            // When parsing fails, TryParse yields 0, so empty or non-numeric text stores MaxLength
            // 0. Parsing uses the current culture, matching the ToString in UpdateControls.
            double.TryParse(m_maxLengthTextBox.Text, out var maxLengthiInDouble);
            LegendConfig.LegendArea.Area.MaxLength = maxLengthiInDouble;
            RaiseCompletedStatusChangedEvent();

        }

        private void OnMaxHeightextBox_TextChanged(object sender, EventArgs e)
        {
            // Same rule as max length: unparsable text stores 0.
            double.TryParse(m_maxHeightTextBox.Text, out var maxHeightiInDouble);
            LegendConfig.LegendArea.Area.MaxHeight = maxHeightiInDouble;
            RaiseCompletedStatusChangedEvent();
        }

        private void OnBtnGetStartPt_Click(object sender, EventArgs e)
        {
            // The result goes into the text box rather than the config, so
            // OnStartPointTextBox_TextChanged stores it and the box and config stay in step.
            string startPt = Wizard.ExpressToolsUtils.DefineStartpointInDrawing();
            m_StartptTextBox.Text = startPt;
        }

        private void OnBtnGetLength_Click(object sender, EventArgs e)
        {
            // The two call sites pass true for length and false for height. The returned text is
            // parsed by the TextChanged handler, so a non-numeric result stores 0.
            var maxLength = Wizard.ExpressToolsUtils.DefineMaxLengthAndHeight(true);
            m_maxLengthTextBox.Text = maxLength;
        }

        private void OnBtnGetHeight_Click(object sender, EventArgs e)
        {
            var maxHeight = Wizard.ExpressToolsUtils.DefineMaxLengthAndHeight(false);
            m_maxHeightTextBox.Text = maxHeight;
        }

        /// <summary>
        /// Both radio buttons share this handler, so it runs for the button being unchecked and
        /// again for the one being checked. Each run reads m_rdModel, so both runs end with the
        /// same value. Any state other than model checked means Paper.
        /// </summary>
        private void OnRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (m_rdModel.Checked)
            {
                LegendConfig.LegendArea.ListSpace = SpaceType.Model;
            }
            else
            {
                LegendConfig.LegendArea.ListSpace = SpaceType.Paper;
            }
        }

        /// <summary>
        /// Disabling the list and offset controls leaves their stored values in ContinueFrom
        /// untouched.
        /// </summary>
        private void OnContinueFromListCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            LegendConfig.LegendArea.ContinueFrom.List = _ContinueFromListCheckBox.Checked;

            _listcombo.Enabled = _OffsetXTextbox.Enabled = _OffsetYtextBox.Enabled = _ContinueFromListCheckBox.Checked;
        }

        private void OnListcombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips the cleared selection (-1) and any change raised while PopulateList is
            // rebinding.
            if (_listcombo.SelectedIndex != -1 && !_isLoading)
            {
                // SelectedValue comes from the Name column, the raw list string.
                LegendConfig.LegendArea.ContinueFrom.Name = _listcombo.SelectedValue.ToString();
                RaiseCompletedStatusChangedEvent();
            }
        }

        private void OnOffsetXTextbox_TextChanged(object sender, EventArgs e)
        {
            // Unparsable text stores an offset of 0. Unlike the area handlers, the offset handlers
            // raise no completed-status event.
            double.TryParse(_OffsetXTextbox.Text, out var offsetX);
            LegendConfig.LegendArea.ContinueFrom.OffsetX = offsetX;
        }

        private void OnOffsetYtextBox_TextChanged(object sender, EventArgs e)
        {
            double.TryParse(_OffsetYtextBox.Text, out var offsetY);
            LegendConfig.LegendArea.ContinueFrom.OffsetY = offsetY;
        }

        #endregion

        #region Dispose pattern / Windows Form Designer

        /// <summary>
        /// Disposes the designer container when one exists, then lets the base class dispose the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components is not null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds a 4-column, 16-row table. Labels sit in column 0, inputs in column 1 and the
        /// "Define in DWG" buttons in column 2, with fixed-height spacer rows between groups. It
        /// also wires every change handler above. The label texts set here are overwritten by
        /// Localize.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_tableLayoutPanel = new PlantToolsCommon.DBufferedTableLayoutPanel();
            this._OffsetYtextBox = new System.Windows.Forms.TextBox();
            this._OffsetXTextbox = new System.Windows.Forms.TextBox();
            this.m_offsetYLbl = new System.Windows.Forms.Label();
            this.m_offsetXlbl = new System.Windows.Forms.Label();
            this._listcombo = new System.Windows.Forms.ComboBox();
            this.m_ListLbl = new System.Windows.Forms.Label();
            this._ContinueFromListCheckBox = new System.Windows.Forms.CheckBox();
            this.m_rdPaper = new System.Windows.Forms.RadioButton();
            this.m_rdModel = new System.Windows.Forms.RadioButton();
            this.m_SpaceTypeLbl = new System.Windows.Forms.Label();
            this.m_btnGetHeight = new DevExpress.XtraEditors.SimpleButton();
            this.m_btnGetLength = new DevExpress.XtraEditors.SimpleButton();
            this.m_btnGetStartPt = new DevExpress.XtraEditors.SimpleButton();
            this.m_AreaLable = new System.Windows.Forms.Label();
            this.m_maxHeightLbl = new System.Windows.Forms.Label();
            this.m_maxLengthTextBox = new System.Windows.Forms.TextBox();
            this.m_maxHeightTextBox = new System.Windows.Forms.TextBox();
            this.m_MaxLengthLbl = new System.Windows.Forms.Label();
            this.m_StartptTextBox = new System.Windows.Forms.TextBox();
            this.m_startptLbl = new System.Windows.Forms.Label();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.ColumnCount = 4;
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 219F));
            this.m_tableLayoutPanel.Controls.Add(this._OffsetYtextBox, 1, 14);
            this.m_tableLayoutPanel.Controls.Add(this._OffsetXTextbox, 1, 13);
            this.m_tableLayoutPanel.Controls.Add(this.m_offsetYLbl, 0, 14);
            this.m_tableLayoutPanel.Controls.Add(this.m_offsetXlbl, 0, 13);
            this.m_tableLayoutPanel.Controls.Add(this._listcombo, 1, 12);
            this.m_tableLayoutPanel.Controls.Add(this.m_ListLbl, 0, 12);
            this.m_tableLayoutPanel.Controls.Add(this._ContinueFromListCheckBox, 0, 11);
            this.m_tableLayoutPanel.Controls.Add(this.m_rdPaper, 1, 8);
            this.m_tableLayoutPanel.Controls.Add(this.m_rdModel, 0, 8);
            this.m_tableLayoutPanel.Controls.Add(this.m_SpaceTypeLbl, 0, 7);
            this.m_tableLayoutPanel.Controls.Add(this.m_btnGetHeight, 2, 5);
            this.m_tableLayoutPanel.Controls.Add(this.m_btnGetLength, 2, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_btnGetStartPt, 2, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_AreaLable, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_maxHeightLbl, 0, 5);
            this.m_tableLayoutPanel.Controls.Add(this.m_maxLengthTextBox, 1, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_maxHeightTextBox, 1, 5);
            this.m_tableLayoutPanel.Controls.Add(this.m_MaxLengthLbl, 0, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_StartptTextBox, 1, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_startptLbl, 0, 1);
            this.m_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this.m_tableLayoutPanel.RowCount = 16;
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.Size = new System.Drawing.Size(549, 379);
            this.m_tableLayoutPanel.TabIndex = 2;
            // 
            // _OffsetYtextBox
            // 
            this._OffsetYtextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._OffsetYtextBox.Location = new System.Drawing.Point(121, 269);
            this._OffsetYtextBox.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this._OffsetYtextBox.Name = "_OffsetYtextBox";
            this._OffsetYtextBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this._OffsetYtextBox.Size = new System.Drawing.Size(114, 20);
            this._OffsetYtextBox.TabIndex = 19;
            this._OffsetYtextBox.TextChanged += new System.EventHandler(this.OnOffsetYtextBox_TextChanged);
            // 
            // _OffsetXTextbox
            // 
            this._OffsetXTextbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._OffsetXTextbox.Location = new System.Drawing.Point(121, 241);
            this._OffsetXTextbox.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this._OffsetXTextbox.Name = "_OffsetXTextbox";
            this._OffsetXTextbox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this._OffsetXTextbox.Size = new System.Drawing.Size(114, 20);
            this._OffsetXTextbox.TabIndex = 18;
            this._OffsetXTextbox.TextChanged += new System.EventHandler(this.OnOffsetXTextbox_TextChanged);
            // 
            // m_offsetYLbl
            // 
            this.m_offsetYLbl.AutoSize = true;
            this.m_offsetYLbl.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_offsetYLbl.Location = new System.Drawing.Point(13, 271);
            this.m_offsetYLbl.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.m_offsetYLbl.Name = "m_offsetYLbl";
            this.m_offsetYLbl.Size = new System.Drawing.Size(102, 13);
            this.m_offsetYLbl.TabIndex = 17;
            this.m_offsetYLbl.Text = "ResXX:Offset Y:";
            // 
            // m_offsetXlbl
            // 
            this.m_offsetXlbl.AutoSize = true;
            this.m_offsetXlbl.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_offsetXlbl.Location = new System.Drawing.Point(13, 243);
            this.m_offsetXlbl.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.m_offsetXlbl.Name = "m_offsetXlbl";
            this.m_offsetXlbl.Size = new System.Drawing.Size(102, 13);
            this.m_offsetXlbl.TabIndex = 16;
            this.m_offsetXlbl.Text = "ResXX:Offset X:";
            // 
            // _listcombo
            // 
            this._listcombo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tableLayoutPanel.SetColumnSpan(this._listcombo, 2);
            this._listcombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._listcombo.FormattingEnabled = true;
            this._listcombo.Location = new System.Drawing.Point(121, 212);
            this._listcombo.Name = "_listcombo";
            this._listcombo.Size = new System.Drawing.Size(232, 21);
            this._listcombo.TabIndex = 15;
            this._listcombo.SelectedIndexChanged += new System.EventHandler(this.OnListcombo_SelectedIndexChanged);
            // 
            // m_ListLbl
            // 
            this.m_ListLbl.AutoSize = true;
            this.m_ListLbl.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_ListLbl.Location = new System.Drawing.Point(13, 216);
            this.m_ListLbl.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.m_ListLbl.Name = "m_ListLbl";
            this.m_ListLbl.Size = new System.Drawing.Size(102, 13);
            this.m_ListLbl.TabIndex = 14;
            this.m_ListLbl.Text = "ResXX:List:";
            // 
            // _ContinueFromListCheckBox
            // 
            this._ContinueFromListCheckBox.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this._ContinueFromListCheckBox, 3);
            this._ContinueFromListCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ContinueFromListCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._ContinueFromListCheckBox.Location = new System.Drawing.Point(13, 189);
            this._ContinueFromListCheckBox.Name = "_ContinueFromListCheckBox";
            this._ContinueFromListCheckBox.Size = new System.Drawing.Size(340, 17);
            this._ContinueFromListCheckBox.TabIndex = 13;
            this._ContinueFromListCheckBox.Text = "ResXX:Continue From List";
            this._ContinueFromListCheckBox.UseVisualStyleBackColor = true;
            this._ContinueFromListCheckBox.CheckedChanged += new System.EventHandler(this.OnContinueFromListCheckBox_CheckedChanged);
            // 
            // m_rdPaper
            // 
            this.m_rdPaper.AutoSize = true;
            this.m_rdPaper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_rdPaper.Location = new System.Drawing.Point(121, 161);
            this.m_rdPaper.Name = "m_rdPaper";
            this.m_rdPaper.Size = new System.Drawing.Size(114, 17);
            this.m_rdPaper.TabIndex = 12;
            this.m_rdPaper.TabStop = true;
            this.m_rdPaper.Text = "ResXX:Paper";
            this.m_rdPaper.CheckedChanged += new System.EventHandler(this.OnRadioButton_CheckedChanged);
            // 
            // m_rdModel
            // 
            this.m_rdModel.AutoSize = true;
            this.m_rdModel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_rdModel.Location = new System.Drawing.Point(13, 161);
            this.m_rdModel.Name = "m_rdModel";
            this.m_rdModel.Size = new System.Drawing.Size(102, 17);
            this.m_rdModel.TabIndex = 11;
            this.m_rdModel.TabStop = true;
            this.m_rdModel.Text = "ResXX:Model";
            this.m_rdModel.CheckedChanged += new System.EventHandler(this.OnRadioButton_CheckedChanged);
            // 
            // m_SpaceTypeLbl
            // 
            this.m_SpaceTypeLbl.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_SpaceTypeLbl, 2);
            this.m_SpaceTypeLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SpaceTypeLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_SpaceTypeLbl.Location = new System.Drawing.Point(13, 138);
            this.m_SpaceTypeLbl.Name = "m_SpaceTypeLbl";
            this.m_SpaceTypeLbl.Size = new System.Drawing.Size(222, 20);
            this.m_SpaceTypeLbl.TabIndex = 10;
            this.m_SpaceTypeLbl.Text = "ResXX:Model-/Paper space";
            // 
            // m_btnGetHeight
            // 
            this.m_btnGetHeight.Location = new System.Drawing.Point(241, 105);
            this.m_btnGetHeight.Name = "m_btnGetHeight";
            this.m_btnGetHeight.Size = new System.Drawing.Size(112, 25);
            this.m_btnGetHeight.TabIndex = 9;
            this.m_btnGetHeight.Text = "ResXX:Define in DWG";
            this.m_btnGetHeight.Click += new System.EventHandler(this.OnBtnGetHeight_Click);
            // 
            // m_btnGetLength
            // 
            this.m_btnGetLength.Location = new System.Drawing.Point(241, 69);
            this.m_btnGetLength.Name = "m_btnGetLength";
            this.m_btnGetLength.Size = new System.Drawing.Size(112, 25);
            this.m_btnGetLength.TabIndex = 8;
            this.m_btnGetLength.Text = "ResXX:Define in DWG";
            this.m_btnGetLength.Click += new System.EventHandler(this.OnBtnGetLength_Click);
            // 
            // m_btnGetStartPt
            // 
            this.m_btnGetStartPt.Location = new System.Drawing.Point(241, 33);
            this.m_btnGetStartPt.Name = "m_btnGetStartPt";
            this.m_btnGetStartPt.Size = new System.Drawing.Size(112, 25);
            this.m_btnGetStartPt.TabIndex = 7;
            this.m_btnGetStartPt.Text = "ResXX:Define in DWG";
            this.m_btnGetStartPt.Click += new System.EventHandler(this.OnBtnGetStartPt_Click);
            // 
            // m_AreaLable
            // 
            this.m_AreaLable.AutoSize = true;
            this.m_AreaLable.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_AreaLable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_AreaLable.Location = new System.Drawing.Point(13, 17);
            this.m_AreaLable.Name = "m_AreaLable";
            this.m_AreaLable.Size = new System.Drawing.Size(102, 13);
            this.m_AreaLable.TabIndex = 6;
            this.m_AreaLable.Text = "ResXX:Area";
            // 
            // m_maxHeightLbl
            // 
            this.m_maxHeightLbl.AutoSize = true;
            this.m_maxHeightLbl.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_maxHeightLbl.Location = new System.Drawing.Point(13, 109);
            this.m_maxHeightLbl.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.m_maxHeightLbl.Name = "m_maxHeightLbl";
            this.m_maxHeightLbl.Size = new System.Drawing.Size(102, 13);
            this.m_maxHeightLbl.TabIndex = 5;
            this.m_maxHeightLbl.Text = "ResXX:Max Height:";
            // 
            // m_maxLengthTextBox
            // 
            this.m_maxLengthTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_maxLengthTextBox.Location = new System.Drawing.Point(121, 71);
            this.m_maxLengthTextBox.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.m_maxLengthTextBox.Name = "m_maxLengthTextBox";
            this.m_maxLengthTextBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.m_maxLengthTextBox.Size = new System.Drawing.Size(114, 20);
            this.m_maxLengthTextBox.TabIndex = 1;
            this.m_maxLengthTextBox.TextChanged += new System.EventHandler(this.OnMaxLengthTextBox_TextChanged);
            // 
            // m_maxHeightTextBox
            // 
            this.m_maxHeightTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_maxHeightTextBox.Location = new System.Drawing.Point(121, 107);
            this.m_maxHeightTextBox.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.m_maxHeightTextBox.Name = "m_maxHeightTextBox";
            this.m_maxHeightTextBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.m_maxHeightTextBox.Size = new System.Drawing.Size(114, 20);
            this.m_maxHeightTextBox.TabIndex = 2;
            this.m_maxHeightTextBox.TextChanged += new System.EventHandler(this.OnMaxHeightextBox_TextChanged);
            // 
            // m_MaxLengthLbl
            // 
            this.m_MaxLengthLbl.AutoSize = true;
            this.m_MaxLengthLbl.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_MaxLengthLbl.Location = new System.Drawing.Point(13, 73);
            this.m_MaxLengthLbl.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.m_MaxLengthLbl.Name = "m_MaxLengthLbl";
            this.m_MaxLengthLbl.Size = new System.Drawing.Size(102, 13);
            this.m_MaxLengthLbl.TabIndex = 2;
            this.m_MaxLengthLbl.Text = "ResXX:Max Length:";
            // 
            // m_StartptTextBox
            // 
            this.m_StartptTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_StartptTextBox.Location = new System.Drawing.Point(121, 35);
            this.m_StartptTextBox.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.m_StartptTextBox.Name = "m_StartptTextBox";
            this.m_StartptTextBox.Size = new System.Drawing.Size(114, 20);
            this.m_StartptTextBox.TabIndex = 0;
            this.m_StartptTextBox.TextChanged += new System.EventHandler(this.OnStartPointTextBox_TextChanged);
            // 
            // m_startptLbl
            // 
            this.m_startptLbl.AutoSize = true;
            this.m_startptLbl.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_startptLbl.Location = new System.Drawing.Point(13, 37);
            this.m_startptLbl.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.m_startptLbl.Name = "m_startptLbl";
            this.m_startptLbl.Size = new System.Drawing.Size(102, 13);
            this.m_startptLbl.TabIndex = 0;
            this.m_startptLbl.Text = "ResXX:Start Point :";
            this.m_startptLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LegendAreaWizardPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Name = "LegendAreaWizardPage";
            this.Size = new System.Drawing.Size(549, 379);
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
