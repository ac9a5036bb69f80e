using System;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using log4net;

namespace FenroNor.PlantReporter
{
    public class NewReportForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Properties

        /// <summary>
        ///     Logger obtained from <see cref="LogHelper.Log()"/>.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        public string ReportName => _repNameTextBox.Text;

        #endregion

        #region Constructors

        public NewReportForm()
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();
            Localize();
        }

        #endregion

        #region Public methods

        internal NewReportType GetChoosenReportType()
        {
            if (_blankReportRadioBtn.Checked) return NewReportType.Blank;
            return NewReportType.Template;
        }

        internal string TemplateReportFilePath()
        {
            if (_repConfigCmbBox.SelectedIndex != -1) 
                return Manager.Instance.GetRepConfigFullPath((string)_repConfigCmbBox.SelectedItem);

            return null;
        }

        #endregion

        #region Non-Public and Private Methods
        
        private void Localize()
        {
            this.Text = PlantToolsResources.NewRepForm_Title;
            _grpChooseReportType.Text = PlantToolsResources.NewRepForm_ChooseReportTypeLbl;
            _blankReportRadioBtn.Text = PlantToolsResources.NewRepForm_BlankReport;
            _templateReportRadioBtn.Text = PlantToolsResources.NewRepForm_FromTemplateReport;
            _okBtn.Text = PlantToolsResources.OKBtn;
            _cancelBtn.Text = PlantToolsResources.CancelBtn;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void UpdateFields()
        {
            bool isReportNameValid = ValidateReportName();

            _repConfigCmbBox.Enabled = _templateReportRadioBtn.Checked;
            if (_templateReportRadioBtn.Checked)
            {
                _okBtn.Enabled = _repConfigCmbBox.SelectedIndex != -1 && isReportNameValid;
            }
            else
            {
                _okBtn.Enabled = isReportNameValid;
            }
        }

        private void OnOKBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OnNewReportForm_Load(object sender, EventArgs e)
        {
            // Initialize available report templates.
            System.Collections.Specialized.StringCollection availRepConfigs = null;
            try
            {
                availRepConfigs = Manager.Instance.GetAvailableReportConfigs();
            }
            catch
            {
                // ignored
            }

            if (availRepConfigs != null && Manager.Instance.ReportFilesPath != null)
            {
                // Filter any non accessible report types.
                foreach (String availRepConfig in availRepConfigs)
                {
                    if (Manager.Instance.ReportFilesPath.TryGetValue(availRepConfig, out string path) ||
                        Manager.Instance.ReportFilesPath.Any(o => availRepConfig.Equals(o.Key, StringComparison.CurrentCultureIgnoreCase) ||
                                                                  availRepConfig.Equals(System.IO.Path.GetFileNameWithoutExtension(o.Key), StringComparison.CurrentCultureIgnoreCase)))
                    {
                        _repConfigCmbBox.Properties.Items.Add(availRepConfig);
                    }
                }
            }

            UpdateFields();
        }

        private void OnTemplateReportRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            UpdateFields();
        }

        private void OnRepConfigCmbBox_SelectedValueChanged(object sender, EventArgs e)
        {
            UpdateFields();
        }

        private void OnRepConfigNameTextBox_EditValueChanged(object sender, EventArgs e)
        {
            UpdateFields();
        }

        private bool ValidateReportName()
        {
            dxErrorProvider.SetError(_repNameTextBox, string.Empty);

            if (string.IsNullOrWhiteSpace(ReportName))
            {
                dxErrorProvider.SetError(_repNameTextBox, "File name cannot be empty or whitespace.");
                return false;
            }
            foreach (char invalidChar in System.IO.Path.GetInvalidFileNameChars())
            {
                if (ReportName.Contains(invalidChar.ToString()))
                {
                    dxErrorProvider.SetError(_repNameTextBox, $"File name contains invalid character: {invalidChar}");
                    return false;
                }
            }
            foreach (string existingName in Manager.Instance.GetAvailableReportConfigs())
            {
                if (string.Equals(existingName, ReportName, StringComparison.OrdinalIgnoreCase))
                {
                    dxErrorProvider.SetError(_repNameTextBox, "File name already exists.");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Opens the online help page by pressing F1
        /// </summary>
        private void OnNewReportForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// Opens the online help page by clicking on the help button
        /// </summary>
        private void OnNewReportForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Shows the help.
        /// </summary>
        private void ShowHelp()
        {
            string helpSource = PlantToolResources.Resources.PlantToolsResources.PRNewReportForm_HelpSource;
            try
            {
                PlantToolsCommon.HelpViewer.HelpViewer.ShowHelp(helpSource);
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(helpSource);
                }
                catch (Exception)
                {
                    // Do nothing
                }
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _grpChooseReportType = new DevExpress.XtraEditors.GroupControl();
            _tlpChooseReportType = new System.Windows.Forms.TableLayoutPanel();
            _templateReportRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            _blankReportRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            _tblButtonRow = new System.Windows.Forms.TableLayoutPanel();
            _cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            _okBtn = new DevExpress.XtraEditors.SimpleButton();
            _repConfigCmbBox = new DevExpress.XtraEditors.ComboBoxEdit();
            _repNameTextBox = new DevExpress.XtraEditors.TextEdit();
            _repNameLabel = new DevExpress.XtraEditors.LabelControl();
            dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(components);
            _mainTableLayoutPanel.SuspendLayout();
            _tblButtonRow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_grpChooseReportType).BeginInit();
            _grpChooseReportType.SuspendLayout();
            _tlpChooseReportType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_templateReportRadioBtn.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_blankReportRadioBtn.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_repConfigCmbBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_repNameTextBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dxErrorProvider).BeginInit();
            SuspendLayout();
            // 
            // _mainTableLayoutPanel
            // 
            _mainTableLayoutPanel.AutoSize = true;
            _mainTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            _mainTableLayoutPanel.ColumnCount = 2;
            _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainTableLayoutPanel.Controls.Add(_tblButtonRow, 0, 2);
            _mainTableLayoutPanel.Controls.Add(_grpChooseReportType, 0, 0);
            _mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _mainTableLayoutPanel.Location = new System.Drawing.Point(10, 10);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 3;
            _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _mainTableLayoutPanel.Size = new System.Drawing.Size(384, 138);
            _mainTableLayoutPanel.TabIndex = 0;
            // 
            // _grpChooseReportType
            // 
            _grpChooseReportType.AutoSize = true;
            _grpChooseReportType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _mainTableLayoutPanel.SetColumnSpan(_grpChooseReportType, 2);
            _grpChooseReportType.Controls.Add(_tlpChooseReportType);
            _grpChooseReportType.Dock = System.Windows.Forms.DockStyle.Fill;
            _grpChooseReportType.Location = new System.Drawing.Point(0, 0);
            _grpChooseReportType.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            _grpChooseReportType.Name = "_grpChooseReportType";
            _grpChooseReportType.Padding = new System.Windows.Forms.Padding(5);
            _grpChooseReportType.Size = new System.Drawing.Size(384, 101);
            _grpChooseReportType.TabIndex = 6;
            _grpChooseReportType.Text = "ResXX:Choose report type:";
            // 
            // _tlpChooseReportType
            // 
            _tlpChooseReportType.AutoSize = true;
            _tlpChooseReportType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tlpChooseReportType.ColumnCount = 2;
            _tlpChooseReportType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlpChooseReportType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlpChooseReportType.Controls.Add(_templateReportRadioBtn, 0, 1);
            _tlpChooseReportType.Controls.Add(_blankReportRadioBtn, 0, 0);
            _tlpChooseReportType.Controls.Add(_repConfigCmbBox, 1, 1);
            _tlpChooseReportType.Controls.Add(_repNameTextBox, 1, 2);
            _tlpChooseReportType.Controls.Add(_repNameLabel, 0, 2);
            _tlpChooseReportType.Dock = System.Windows.Forms.DockStyle.Fill;
            _tlpChooseReportType.Location = new System.Drawing.Point(7, 28);
            _tlpChooseReportType.Margin = new System.Windows.Forms.Padding(0);
            _tlpChooseReportType.Name = "_tlpChooseReportType";
            _tlpChooseReportType.RowCount = 3;
            _tlpChooseReportType.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpChooseReportType.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpChooseReportType.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpChooseReportType.Size = new System.Drawing.Size(370, 66);
            _tlpChooseReportType.TabIndex = 0;
            // 
            // _templateReportRadioBtn
            // 
            _templateReportRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            _templateReportRadioBtn.EditValue = true;
            _templateReportRadioBtn.Location = new System.Drawing.Point(0, 23);
            _templateReportRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            _templateReportRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
            _templateReportRadioBtn.Name = "_templateReportRadioBtn";
            _templateReportRadioBtn.Properties.AutoWidth = true;
            _templateReportRadioBtn.Properties.Caption = "ResXX:From existing report";
            _templateReportRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadioButton1;
            _templateReportRadioBtn.Properties.RadioGroupIndex = 1001;
            _templateReportRadioBtn.Size = new System.Drawing.Size(154, 21);
            _templateReportRadioBtn.TabIndex = 1;
            _templateReportRadioBtn.CheckedChanged += OnTemplateReportRadioBtn_CheckedChanged;
            // 
            // _blankReportRadioBtn
            // 
            _blankReportRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            _blankReportRadioBtn.Location = new System.Drawing.Point(0, 0);
            _blankReportRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            _blankReportRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
            _blankReportRadioBtn.Name = "_blankReportRadioBtn";
            _blankReportRadioBtn.Properties.AutoWidth = true;
            _blankReportRadioBtn.Properties.Caption = "ResXX:New blank report";
            _blankReportRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadioButton1;
            _blankReportRadioBtn.Properties.RadioGroupIndex = 1001;
            _blankReportRadioBtn.Size = new System.Drawing.Size(154, 21);
            _blankReportRadioBtn.TabIndex = 0;
            _blankReportRadioBtn.TabStop = false;
            // 
            // _tblButtonRow
            // 
            _tblButtonRow.AutoSize = true;
            _tblButtonRow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tblButtonRow.ColumnCount = 3;
            _mainTableLayoutPanel.SetColumnSpan(_tblButtonRow, 2);
            _tblButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tblButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tblButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tblButtonRow.Controls.Add(_cancelBtn, 2, 0);
            _tblButtonRow.Controls.Add(_okBtn, 1, 0);
            _tblButtonRow.Dock = System.Windows.Forms.DockStyle.Fill;
            _tblButtonRow.Location = new System.Drawing.Point(0, 110);
            _tblButtonRow.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            _tblButtonRow.Name = "_tblButtonRow";
            _tblButtonRow.RowCount = 1;
            _tblButtonRow.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tblButtonRow.Size = new System.Drawing.Size(384, 23);
            _tblButtonRow.TabIndex = 5;
            // 
            // _cancelBtn
            // 
            _cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            _cancelBtn.Location = new System.Drawing.Point(284, 0);
            _cancelBtn.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            _cancelBtn.MinimumSize = new System.Drawing.Size(100, 23);
            _cancelBtn.Name = "_cancelBtn";
            _cancelBtn.Size = new System.Drawing.Size(100, 23);
            _cancelBtn.TabIndex = 0;
            _cancelBtn.Text = "ResXX:Cancel";
            _cancelBtn.Click += OnCancelBtn_Click;
            // 
            // _okBtn
            // 
            _okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            _okBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            _okBtn.Location = new System.Drawing.Point(174, 0);
            _okBtn.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            _okBtn.MinimumSize = new System.Drawing.Size(100, 23);
            _okBtn.Name = "_okBtn";
            _okBtn.Size = new System.Drawing.Size(100, 23);
            _okBtn.TabIndex = 2;
            _okBtn.Text = "ResXX:OK";
            _okBtn.Click += OnOKBtn_Click;
            // 
            // _repConfigCmbBox
            // 
            _repConfigCmbBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _repConfigCmbBox.Location = new System.Drawing.Point(164, 23);
            _repConfigCmbBox.Margin = new System.Windows.Forms.Padding(0);
            _repConfigCmbBox.MinimumSize = new System.Drawing.Size(200, 0);
            _repConfigCmbBox.Name = "_repConfigCmbBox";
            _repConfigCmbBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            _repConfigCmbBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            _repConfigCmbBox.Size = new System.Drawing.Size(206, 20);
            _repConfigCmbBox.TabIndex = 7;
            _repConfigCmbBox.SelectedValueChanged += OnRepConfigCmbBox_SelectedValueChanged;
            // 
            // _repNameTextBox
            // 
            _repNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _repNameTextBox.Location = new System.Drawing.Point(164, 46);
            _repNameTextBox.Margin = new System.Windows.Forms.Padding(0);
            _repNameTextBox.Name = "_repNameTextBox";
            _repNameTextBox.Size = new System.Drawing.Size(206, 20);
            _repNameTextBox.TabIndex = 8;
            _repNameTextBox.EditValueChanged += OnRepConfigNameTextBox_EditValueChanged;
            // 
            // _repNameLabel
            // 
            _repNameLabel.Location = new System.Drawing.Point(3, 49);
            _repNameLabel.Name = "_repNameLabel";
            _repNameLabel.Size = new System.Drawing.Size(27, 13);
            _repNameLabel.TabIndex = 9;
            _repNameLabel.Text = "Name";
            // 
            // dxErrorProvider
            // 
            dxErrorProvider.ContainerControl = this;
            // 
            // NewReportForm
            // 
            AcceptButton = _okBtn;
            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            CancelButton = _cancelBtn;
            ClientSize = new System.Drawing.Size(404, 158);
            Controls.Add(_mainTableLayoutPanel);
            Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            IconOptions.ShowIcon = false;
            MaximizeBox = false;
            MinimizeBox = false;
            HelpButton = true;
            MinimumSize = new System.Drawing.Size(406, 173);
            Name = "NewReportForm";
            Padding = new System.Windows.Forms.Padding(10);
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "New Report Configuration";
            Load += OnNewReportForm_Load;
            HelpRequested += OnNewReportForm_HelpRequested;
            HelpButtonClicked += OnNewReportForm_HelpButtonClicked;
            _mainTableLayoutPanel.ResumeLayout(false);
            _mainTableLayoutPanel.PerformLayout();
            _tblButtonRow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_grpChooseReportType).EndInit();
            _grpChooseReportType.ResumeLayout(false);
            _grpChooseReportType.PerformLayout();
            _tlpChooseReportType.ResumeLayout(false);
            _tlpChooseReportType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_templateReportRadioBtn.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_blankReportRadioBtn.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_repConfigCmbBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_repNameTextBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)dxErrorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private TableLayoutPanel _mainTableLayoutPanel;
        private CheckEdit _blankReportRadioBtn;
        private CheckEdit _templateReportRadioBtn;
        private SimpleButton _okBtn;
        private SimpleButton _cancelBtn;
        private TableLayoutPanel _tblButtonRow;
        private GroupControl _grpChooseReportType;
        private TableLayoutPanel _tlpChooseReportType;
        private ComboBoxEdit _repConfigCmbBox;
        private TextEdit _repNameTextBox;
        private LabelControl _repNameLabel;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider;
    }
}
