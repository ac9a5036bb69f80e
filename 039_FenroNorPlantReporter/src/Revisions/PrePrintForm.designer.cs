using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantReporter.Revisions
{
    public partial class PrePrintForm : XtraFormWithHelpButton
    {
        private void InitializeComponent()
        {
            this._prePrintTableLayoutPanel = new DBufferedTableLayoutPanel();
            this._compareVersionsRevisionsRadioButton = new CheckEdit();
            this._createNewRevisionRadioButton = new CheckEdit();
            this._createNewVersionRadioButton = new CheckEdit();
            this._createNoVersionRadioButton = new CheckEdit();
            this._nextVersionLabel = new LabelControl();
            this._previousVersionLabel = new LabelControl();
            this._previousRevisionLabel = new LabelControl();
            this._nextRevisionLabel = new LabelControl();
            this._nextVersionTextBox = new TextEdit();
            this._selectVersionsRevisionsLabel = new LabelControl();
            this._previousVersionRevisionLabel = new LabelControl();
            this._datasetsLabel = new LabelControl();
            this._newerVersionRevisionLabel = new LabelControl();
            this._newerVersionRevisionComboBox = new LookUpEdit();
            this._previousVersionRevisionComboBox = new LookUpEdit();
            this._fieldsLabel = new LabelControl();
            this._valuesLabel = new LabelControl();
            this._coloringLabel = new LabelControl();
            this._coloringCheckBox = new CheckEdit();
            this._datasetsTableLayoutPanel = new DBufferedTableLayoutPanel();
            this._noChangesCheckBox = new CheckEdit();
            this._changesCheckBox = new CheckEdit();
            this._additionsCheckBox = new CheckEdit();
            this._deletionsCheckBox = new CheckEdit();
            this._fieldsTableLayoutPanel = new DBufferedTableLayoutPanel();
            this._fieldsInQueryRadioButton = new CheckEdit();
            this._fieldsInReportRadioButton = new CheckEdit();
            this._valuesTableLayoutPanel = new DBufferedTableLayoutPanel();
            this._valuesShowOldAndNewRadioButton = new CheckEdit();
            this._valuesShowOnlyNewRadioButton = new CheckEdit();
            this._valuesShowOnlyOldRadioButton = new CheckEdit();
            this._valuesPrefixSuffixTableLayoutPanel = new DBufferedTableLayoutPanel();
            this._valuesPrefixNewLabel = new LabelControl();
            this._valuesPrefixOldLabel = new LabelControl();
            this._valuesPrefixNewTextBox = new TextEdit();
            this._valuesPrefixOldTextBox = new TextEdit();
            this._valuesSuffixNewLabel = new LabelControl();
            this._valuesSuffixOldLabel = new LabelControl();
            this._valuesSuffixNewTextBox = new TextEdit();
            this._valuesSuffixOldTextBox = new TextEdit();
            this._valuesDelimiterTableLayoutPanel = new DBufferedTableLayoutPanel();
            this._valuesLineBreakRadioButton = new CheckEdit();
            this._valuesDelimiterRadioButton = new CheckEdit();
            this._valuesDelimiterTextBox = new TextEdit();
            this._previousRevisionTextBox = new TextEdit();
            this._previousVersionTextBox = new TextEdit();
            this._nextRevisionTextBox = new TextEdit();
            this._cancelButton = new SimpleButton();
            this._createButton = new SimpleButton();

            this._prePrintTableLayoutPanel.SuspendLayout();
            this._compareVersionsRevisionsRadioButton.Properties.BeginInit();
            this._createNewRevisionRadioButton.Properties.BeginInit();
            this._createNewVersionRadioButton.Properties.BeginInit();
            this._createNoVersionRadioButton.Properties.BeginInit();
            this._nextVersionTextBox.Properties.BeginInit();
            this._newerVersionRevisionComboBox.Properties.BeginInit();
            this._previousVersionRevisionComboBox.Properties.BeginInit();
            this._coloringCheckBox.Properties.BeginInit();
            this._datasetsTableLayoutPanel.SuspendLayout();
            this._noChangesCheckBox.Properties.BeginInit();
            this._changesCheckBox.Properties.BeginInit();
            this._additionsCheckBox.Properties.BeginInit();
            this._deletionsCheckBox.Properties.BeginInit();
            this._fieldsTableLayoutPanel.SuspendLayout();
            this._fieldsInQueryRadioButton.Properties.BeginInit();
            this._fieldsInReportRadioButton.Properties.BeginInit();
            this._valuesTableLayoutPanel.SuspendLayout();
            this._valuesShowOldAndNewRadioButton.Properties.BeginInit();
            this._valuesShowOnlyNewRadioButton.Properties.BeginInit();
            this._valuesShowOnlyOldRadioButton.Properties.BeginInit();
            this._valuesPrefixSuffixTableLayoutPanel.SuspendLayout();
            this._valuesPrefixNewTextBox.Properties.BeginInit();
            this._valuesPrefixOldTextBox.Properties.BeginInit();
            this._valuesSuffixNewTextBox.Properties.BeginInit();
            this._valuesSuffixOldTextBox.Properties.BeginInit();
            this._valuesDelimiterTableLayoutPanel.SuspendLayout();
            this._valuesLineBreakRadioButton.Properties.BeginInit();
            this._valuesDelimiterRadioButton.Properties.BeginInit();
            this._valuesDelimiterTextBox.Properties.BeginInit();
            this._previousRevisionTextBox.Properties.BeginInit();
            this._previousVersionTextBox.Properties.BeginInit();
            this._nextRevisionTextBox.Properties.BeginInit();
            this.SuspendLayout();
            // 
            // _prePrintTableLayoutPanel
            // 
            this._prePrintTableLayoutPanel.AutoSize = true;
            this._prePrintTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._prePrintTableLayoutPanel.ColumnCount = 7;
            this._prePrintTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this._prePrintTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._prePrintTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._prePrintTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._prePrintTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._prePrintTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._prePrintTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._prePrintTableLayoutPanel.Controls.Add(this._compareVersionsRevisionsRadioButton, 0, 9);
            this._prePrintTableLayoutPanel.Controls.Add(this._createNewRevisionRadioButton, 0, 6);
            this._prePrintTableLayoutPanel.Controls.Add(this._createNewVersionRadioButton, 0, 3);
            this._prePrintTableLayoutPanel.Controls.Add(this._createNoVersionRadioButton, 0, 2);
            this._prePrintTableLayoutPanel.Controls.Add(this._nextVersionLabel, 1, 5);
            this._prePrintTableLayoutPanel.Controls.Add(this._previousVersionLabel, 1, 4);
            this._prePrintTableLayoutPanel.Controls.Add(this._previousRevisionLabel, 1, 7);
            this._prePrintTableLayoutPanel.Controls.Add(this._nextRevisionLabel, 1, 8);
            this._prePrintTableLayoutPanel.Controls.Add(this._nextVersionTextBox, 2, 5);
            this._prePrintTableLayoutPanel.Controls.Add(this._selectVersionsRevisionsLabel, 1, 10);
            this._prePrintTableLayoutPanel.Controls.Add(this._previousVersionRevisionLabel, 1, 11);
            this._prePrintTableLayoutPanel.Controls.Add(this._datasetsLabel, 1, 12);
            this._prePrintTableLayoutPanel.Controls.Add(this._newerVersionRevisionLabel, 4, 11);
            this._prePrintTableLayoutPanel.Controls.Add(this._newerVersionRevisionComboBox, 5, 11);
            this._prePrintTableLayoutPanel.Controls.Add(this._previousVersionRevisionComboBox, 3, 11);
            this._prePrintTableLayoutPanel.Controls.Add(this._fieldsLabel, 1, 14);
            this._prePrintTableLayoutPanel.Controls.Add(this._valuesLabel, 1, 16);
            this._prePrintTableLayoutPanel.Controls.Add(this._coloringLabel, 1, 18);
            this._prePrintTableLayoutPanel.Controls.Add(this._coloringCheckBox, 1, 19);
            this._prePrintTableLayoutPanel.Controls.Add(this._datasetsTableLayoutPanel, 1, 13);
            this._prePrintTableLayoutPanel.Controls.Add(this._fieldsTableLayoutPanel, 1, 15);
            this._prePrintTableLayoutPanel.Controls.Add(this._valuesTableLayoutPanel, 1, 17);
            this._prePrintTableLayoutPanel.Controls.Add(this._previousRevisionTextBox, 2, 7);
            this._prePrintTableLayoutPanel.Controls.Add(this._previousVersionTextBox, 2, 4);
            this._prePrintTableLayoutPanel.Controls.Add(this._nextRevisionTextBox, 2, 8);
            this._prePrintTableLayoutPanel.Dock = DockStyle.Fill;
            this._prePrintTableLayoutPanel.Location = new System.Drawing.Point(10, 10);
            this._prePrintTableLayoutPanel.Name = "_prePrintTableLayoutPanel";
            this._prePrintTableLayoutPanel.RowCount = 20;
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._prePrintTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._prePrintTableLayoutPanel.Size = new System.Drawing.Size(648, 643);
            this._prePrintTableLayoutPanel.TabIndex = 0;
            // 
            // _compareVersionsRevisionsRadioButton
            // 
            this._prePrintTableLayoutPanel.SetColumnSpan(this._compareVersionsRevisionsRadioButton, 4);
            this._compareVersionsRevisionsRadioButton.Location = new System.Drawing.Point(3, 187);
            this._compareVersionsRevisionsRadioButton.Name = "_compareVersionsRevisionsRadioButton";
            this._compareVersionsRevisionsRadioButton.Properties.Caption = "_compare Versions/Revisions";
            this._compareVersionsRevisionsRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.RadioButton;
            this._compareVersionsRevisionsRadioButton.Properties.RadioGroupIndex = 1;
            this._compareVersionsRevisionsRadioButton.Size = new System.Drawing.Size(164, 19);
            this._compareVersionsRevisionsRadioButton.TabIndex = 2;
            this._compareVersionsRevisionsRadioButton.TabStop = false;
            this._compareVersionsRevisionsRadioButton.CheckedChanged += new System.EventHandler(this.OnCompareVersionsRevisionsRadioButton_CheckedChanged);
            // 
            // _createNewRevisionRadioButton
            // 
            this._prePrintTableLayoutPanel.SetColumnSpan(this._createNewRevisionRadioButton, 4);
            this._createNewRevisionRadioButton.Location = new System.Drawing.Point(3, 110);
            this._createNewRevisionRadioButton.Name = "_createNewRevisionRadioButton";
            this._createNewRevisionRadioButton.Properties.Caption = "_create new Revision";
            this._createNewRevisionRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.RadioButton;
            this._createNewRevisionRadioButton.Properties.RadioGroupIndex = 1;
            this._createNewRevisionRadioButton.Size = new System.Drawing.Size(128, 19);
            this._createNewRevisionRadioButton.TabIndex = 1;
            this._createNewRevisionRadioButton.TabStop = false;
            this._createNewRevisionRadioButton.CheckedChanged += new System.EventHandler(this.OnCreateNewRevisionRadioButton_CheckedChanged);
            // 
            // _createNewVersionRadioButton
            // 
            this._prePrintTableLayoutPanel.SetColumnSpan(this._createNewVersionRadioButton, 4);
            this._createNewVersionRadioButton.Location = new System.Drawing.Point(3, 33);
            this._createNewVersionRadioButton.Name = "_createNewVersionRadioButton";
            this._createNewVersionRadioButton.Properties.Caption = "_create new Version";
            this._createNewVersionRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.RadioButton;
            this._createNewVersionRadioButton.Properties.RadioGroupIndex = 1;
            this._createNewVersionRadioButton.Size = new System.Drawing.Size(123, 19);
            this._createNewVersionRadioButton.TabIndex = 0;
            this._createNewVersionRadioButton.TabStop = false;
            this._createNewVersionRadioButton.CheckedChanged += new System.EventHandler(this.OnCreateNewVersionRadioButton_CheckedChanged);
            // 
            // _createNoVersionRadioButton
            // 
            this._prePrintTableLayoutPanel.SetColumnSpan(this._createNoVersionRadioButton, 4);
            this._createNoVersionRadioButton.Location = new System.Drawing.Point(3, 8);
            this._createNoVersionRadioButton.Name = "_createNoVersionRadioButton";
            this._createNoVersionRadioButton.Properties.Caption = "_create no Version/Revision";
            this._createNoVersionRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.RadioButton;
            this._createNoVersionRadioButton.Properties.RadioGroupIndex = 1;
            this._createNoVersionRadioButton.Size = new System.Drawing.Size(240, 19);
            this._createNoVersionRadioButton.TabIndex = 0;
            this._createNoVersionRadioButton.TabStop = false;
            this._createNoVersionRadioButton.CheckedChanged += new System.EventHandler(this.OnCreateNoVersionRadioButton_CheckedChanged);
            // 
            // _nextVersionLabel
            // 
            this._nextVersionLabel.Anchor = AnchorStyles.Left;
            this._nextVersionLabel.Location = new System.Drawing.Point(23, 87);
            this._nextVersionLabel.Name = "_nextVersionLabel";
            this._nextVersionLabel.Size = new System.Drawing.Size(70, 13);
            this._nextVersionLabel.TabIndex = 3;
            this._nextVersionLabel.Text = "_next Version:";
            // 
            // _previousVersionLabel
            // 
            this._previousVersionLabel.Anchor = AnchorStyles.Left;
            this._previousVersionLabel.Location = new System.Drawing.Point(23, 61);
            this._previousVersionLabel.Name = "_previousVersionLabel";
            this._previousVersionLabel.Size = new System.Drawing.Size(89, 13);
            this._previousVersionLabel.TabIndex = 4;
            this._previousVersionLabel.Text = "_previous Version:";
            // 
            // _previousRevisionLabel
            // 
            this._previousRevisionLabel.Anchor = AnchorStyles.Left;
            this._previousRevisionLabel.Location = new System.Drawing.Point(23, 138);
            this._previousRevisionLabel.Name = "_previousRevisionLabel";
            this._previousRevisionLabel.Size = new System.Drawing.Size(94, 13);
            this._previousRevisionLabel.TabIndex = 5;
            this._previousRevisionLabel.Text = "_previous Revision:";
            // 
            // _nextRevisionLabel
            // 
            this._nextRevisionLabel.Anchor = AnchorStyles.Left;
            this._nextRevisionLabel.Location = new System.Drawing.Point(23, 164);
            this._nextRevisionLabel.Name = "_nextRevisionLabel";
            this._nextRevisionLabel.Size = new System.Drawing.Size(75, 13);
            this._nextRevisionLabel.TabIndex = 6;
            this._nextRevisionLabel.Text = "_next Revision:";
            // 
            // _nextVersionTextBox
            // 
            this._prePrintTableLayoutPanel.SetColumnSpan(this._nextVersionTextBox, 2);
            this._nextVersionTextBox.Location = new System.Drawing.Point(123, 84);
            this._nextVersionTextBox.Name = "_nextVersionTextBox";
            this._nextVersionTextBox.Size = new System.Drawing.Size(100, 20);
            this._nextVersionTextBox.TabIndex = 10;
            // 
            // _selectVersionsRevisionsLabel
            // 
            this._selectVersionsRevisionsLabel.Anchor = AnchorStyles.Left;
            this._selectVersionsRevisionsLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this._selectVersionsRevisionsLabel.Appearance.Options.UseFont = true;
            this._prePrintTableLayoutPanel.SetColumnSpan(this._selectVersionsRevisionsLabel, 4);
            this._selectVersionsRevisionsLabel.Location = new System.Drawing.Point(23, 217);
            this._selectVersionsRevisionsLabel.Name = "_selectVersionsRevisionsLabel";
            this._selectVersionsRevisionsLabel.Size = new System.Drawing.Size(155, 13);
            this._selectVersionsRevisionsLabel.TabIndex = 11;
            this._selectVersionsRevisionsLabel.Text = "_select Versions/Revisions:";
            // 
            // _previousVersionRevisionLabel
            // 
            this._previousVersionRevisionLabel.Anchor = AnchorStyles.Left;
            this._prePrintTableLayoutPanel.SetColumnSpan(this._previousVersionRevisionLabel, 2);
            this._previousVersionRevisionLabel.Location = new System.Drawing.Point(23, 245);
            this._previousVersionRevisionLabel.Name = "_previousVersionRevisionLabel";
            this._previousVersionRevisionLabel.Size = new System.Drawing.Size(133, 13);
            this._previousVersionRevisionLabel.TabIndex = 12;
            this._previousVersionRevisionLabel.Text = "_previous Version/Revision:";
            // 
            // _datasetsLabel
            // 
            this._datasetsLabel.Anchor = AnchorStyles.Left;
            this._datasetsLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this._datasetsLabel.Appearance.Options.UseFont = true;
            this._prePrintTableLayoutPanel.SetColumnSpan(this._datasetsLabel, 4);
            this._datasetsLabel.Location = new System.Drawing.Point(23, 273);
            this._datasetsLabel.Name = "_datasetsLabel";
            this._datasetsLabel.Size = new System.Drawing.Size(60, 13);
            this._datasetsLabel.TabIndex = 13;
            this._datasetsLabel.Text = "_datasets:";
            // 
            // _newerVersionRevisionLabel
            // 
            this._newerVersionRevisionLabel.Anchor = AnchorStyles.Left;
            this._newerVersionRevisionLabel.Location = new System.Drawing.Point(338, 245);
            this._newerVersionRevisionLabel.Margin = new Padding(23, 0, 3, 0);
            this._newerVersionRevisionLabel.Name = "_newerVersionRevisionLabel";
            this._newerVersionRevisionLabel.Size = new System.Drawing.Size(122, 13);
            this._newerVersionRevisionLabel.TabIndex = 14;
            this._newerVersionRevisionLabel.Text = "_newer Version/Revision:";
            // 
            // _newerVersionRevisionComboBox
            // 
            this._newerVersionRevisionComboBox.Location = new System.Drawing.Point(466, 242);
            this._newerVersionRevisionComboBox.Name = "_newerVersionRevisionComboBox";
            this._newerVersionRevisionComboBox.Size = new System.Drawing.Size(150, 20);
            this._newerVersionRevisionComboBox.TabIndex = 15;
            // 
            // _previousVersionRevisionComboBox
            // 
            this._previousVersionRevisionComboBox.Dock = DockStyle.Fill;
            this._previousVersionRevisionComboBox.Location = new System.Drawing.Point(162, 242);
            this._previousVersionRevisionComboBox.Name = "_previousVersionRevisionComboBox";
            this._previousVersionRevisionComboBox.Size = new System.Drawing.Size(150, 20);
            this._previousVersionRevisionComboBox.TabIndex = 16;
            // 
            // _fieldsLabel
            // 
            this._fieldsLabel.Anchor = AnchorStyles.Left;
            this._fieldsLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this._fieldsLabel.Appearance.Options.UseFont = true;
            this._prePrintTableLayoutPanel.SetColumnSpan(this._fieldsLabel, 4);
            this._fieldsLabel.Location = new System.Drawing.Point(23, 333);
            this._fieldsLabel.Name = "_fieldsLabel";
            this._fieldsLabel.Size = new System.Drawing.Size(40, 13);
            this._fieldsLabel.TabIndex = 17;
            this._fieldsLabel.Text = "_fields:";
            // 
            // _valuesLabel
            // 
            this._valuesLabel.Anchor = AnchorStyles.Left;
            this._valuesLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this._valuesLabel.Appearance.Options.UseFont = true;
            this._prePrintTableLayoutPanel.SetColumnSpan(this._valuesLabel, 4);
            this._valuesLabel.Location = new System.Drawing.Point(23, 390);
            this._valuesLabel.Name = "_valuesLabel";
            this._valuesLabel.Size = new System.Drawing.Size(47, 13);
            this._valuesLabel.TabIndex = 18;
            this._valuesLabel.Text = "_values:";
            // 
            // _coloringLabel
            // 
            this._coloringLabel.Anchor = AnchorStyles.Left;
            this._coloringLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this._coloringLabel.Appearance.Options.UseFont = true;
            this._prePrintTableLayoutPanel.SetColumnSpan(this._coloringLabel, 4);
            this._coloringLabel.Location = new System.Drawing.Point(23, 586);
            this._coloringLabel.Name = "_coloringLabel";
            this._coloringLabel.Size = new System.Drawing.Size(55, 13);
            this._coloringLabel.TabIndex = 19;
            this._coloringLabel.Text = "_coloring:";
            // 
            // _coloringCheckBox
            // 
            this._prePrintTableLayoutPanel.SetColumnSpan(this._coloringCheckBox, 5);
            this._coloringCheckBox.Location = new System.Drawing.Point(43, 611);
            this._coloringCheckBox.Margin = new Padding(23, 3, 3, 3);
            this._coloringCheckBox.Name = "_coloringCheckBox";
            this._coloringCheckBox.Properties.Caption = "_use colors to indicate differences";
            this._coloringCheckBox.Size = new System.Drawing.Size(269, 19);
            this._coloringCheckBox.TabIndex = 20;
            // 
            // _datasetsTableLayoutPanel
            // 
            this._datasetsTableLayoutPanel.ColumnCount = 5;
            this._prePrintTableLayoutPanel.SetColumnSpan(this._datasetsTableLayoutPanel, 5);
            this._datasetsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._datasetsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._datasetsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._datasetsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._datasetsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._datasetsTableLayoutPanel.Controls.Add(this._noChangesCheckBox, 0, 0);
            this._datasetsTableLayoutPanel.Controls.Add(this._changesCheckBox, 1, 0);
            this._datasetsTableLayoutPanel.Controls.Add(this._additionsCheckBox, 2, 0);
            this._datasetsTableLayoutPanel.Controls.Add(this._deletionsCheckBox, 4, 0);
            this._datasetsTableLayoutPanel.Dock = DockStyle.Fill;
            this._datasetsTableLayoutPanel.Location = new System.Drawing.Point(43, 298);
            this._datasetsTableLayoutPanel.Margin = new Padding(23, 3, 3, 3);
            this._datasetsTableLayoutPanel.Name = "_datasetsTableLayoutPanel";
            this._datasetsTableLayoutPanel.RowCount = 1;
            this._datasetsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this._datasetsTableLayoutPanel.Size = new System.Drawing.Size(596, 24);
            this._datasetsTableLayoutPanel.TabIndex = 21;
            // 
            // _noChangesCheckBox
            // 
            this._noChangesCheckBox.Location = new System.Drawing.Point(3, 3);
            this._noChangesCheckBox.Margin = new Padding(3, 3, 15, 3);
            this._noChangesCheckBox.Name = "_noChangesCheckBox";
            this._noChangesCheckBox.Properties.Caption = "No changes";
            this._noChangesCheckBox.Size = new System.Drawing.Size(120, 19);
            this._noChangesCheckBox.TabIndex = 0;
            // 
            // _changesCheckBox
            // 
            this._changesCheckBox.Location = new System.Drawing.Point(141, 3);
            this._changesCheckBox.Margin = new Padding(3, 3, 15, 3);
            this._changesCheckBox.Name = "_changesCheckBox";
            this._changesCheckBox.Properties.Caption = "Changes";
            this._changesCheckBox.Size = new System.Drawing.Size(120, 19);
            this._changesCheckBox.TabIndex = 1;
            // 
            // _additionsCheckBox
            // 
            this._additionsCheckBox.Location = new System.Drawing.Point(279, 3);
            this._additionsCheckBox.Margin = new Padding(3, 3, 15, 3);
            this._additionsCheckBox.Name = "_additionsCheckBox";
            this._additionsCheckBox.Properties.Caption = "Additions";
            this._additionsCheckBox.Size = new System.Drawing.Size(120, 19);
            this._additionsCheckBox.TabIndex = 2;
            // 
            // _deletionsCheckBox
            // 
            this._deletionsCheckBox.Location = new System.Drawing.Point(417, 3);
            this._deletionsCheckBox.Name = "_deletionsCheckBox";
            this._deletionsCheckBox.Properties.Caption = "Deletions";
            this._deletionsCheckBox.Size = new System.Drawing.Size(120, 19);
            this._deletionsCheckBox.TabIndex = 3;
            // 
            // _fieldsTableLayoutPanel
            // 
            this._fieldsTableLayoutPanel.ColumnCount = 2;
            this._prePrintTableLayoutPanel.SetColumnSpan(this._fieldsTableLayoutPanel, 5);
            this._fieldsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._fieldsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._fieldsTableLayoutPanel.Controls.Add(this._fieldsInQueryRadioButton, 1, 0);
            this._fieldsTableLayoutPanel.Controls.Add(this._fieldsInReportRadioButton, 0, 0);
            this._fieldsTableLayoutPanel.Dock = DockStyle.Fill;
            this._fieldsTableLayoutPanel.Location = new System.Drawing.Point(43, 358);
            this._fieldsTableLayoutPanel.Margin = new Padding(23, 3, 3, 3);
            this._fieldsTableLayoutPanel.Name = "_fieldsTableLayoutPanel";
            this._fieldsTableLayoutPanel.RowCount = 1;
            this._fieldsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this._fieldsTableLayoutPanel.Size = new System.Drawing.Size(596, 21);
            this._fieldsTableLayoutPanel.TabIndex = 24;
            // 
            // _fieldsInQueryRadioButton
            // 
            this._fieldsInQueryRadioButton.Location = new System.Drawing.Point(213, 3);
            this._fieldsInQueryRadioButton.Margin = new Padding(23, 3, 3, 3);
            this._fieldsInQueryRadioButton.Name = "_fieldsInQueryRadioButton";
            this._fieldsInQueryRadioButton.Properties.Caption = "_all Fields used in report query";
            this._fieldsInQueryRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.RadioButton;
            this._fieldsInQueryRadioButton.Properties.RadioGroupIndex = 2;
            this._fieldsInQueryRadioButton.Size = new System.Drawing.Size(172, 19);
            this._fieldsInQueryRadioButton.TabIndex = 1;
            this._fieldsInQueryRadioButton.TabStop = false;
            // 
            // _fieldsInReportRadioButton
            // 
            this._fieldsInReportRadioButton.Location = new System.Drawing.Point(3, 3);
            this._fieldsInReportRadioButton.Name = "_fieldsInReportRadioButton";
            this._fieldsInReportRadioButton.Properties.Caption = "_only Fields used in report layout";
            this._fieldsInReportRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.RadioButton;
            this._fieldsInReportRadioButton.Properties.RadioGroupIndex = 2;
            this._fieldsInReportRadioButton.Size = new System.Drawing.Size(184, 19);
            this._fieldsInReportRadioButton.TabIndex = 0;
            this._fieldsInReportRadioButton.TabStop = false;
            // 
            // _valuesTableLayoutPanel
            // 
            this._valuesTableLayoutPanel.ColumnCount = 1;
            this._prePrintTableLayoutPanel.SetColumnSpan(this._valuesTableLayoutPanel, 5);
            this._valuesTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._valuesTableLayoutPanel.Controls.Add(this._valuesShowOldAndNewRadioButton, 0, 0);
            this._valuesTableLayoutPanel.Controls.Add(this._valuesShowOnlyNewRadioButton, 0, 3);
            this._valuesTableLayoutPanel.Controls.Add(this._valuesShowOnlyOldRadioButton, 0, 4);
            this._valuesTableLayoutPanel.Controls.Add(this._valuesPrefixSuffixTableLayoutPanel, 0, 2);
            this._valuesTableLayoutPanel.Controls.Add(this._valuesDelimiterTableLayoutPanel, 0, 1);
            this._valuesTableLayoutPanel.Dock = DockStyle.Fill;
            this._valuesTableLayoutPanel.Location = new System.Drawing.Point(43, 415);
            this._valuesTableLayoutPanel.Margin = new Padding(23, 3, 3, 3);
            this._valuesTableLayoutPanel.Name = "_valuesTableLayoutPanel";
            this._valuesTableLayoutPanel.RowCount = 5;
            this._valuesTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._valuesTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._valuesTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._valuesTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._valuesTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._valuesTableLayoutPanel.Size = new System.Drawing.Size(596, 160);
            this._valuesTableLayoutPanel.TabIndex = 26;
            // 
            // _valuesShowOldAndNewRadioButton
            // 
            this._valuesShowOldAndNewRadioButton.Location = new System.Drawing.Point(3, 3);
            this._valuesShowOldAndNewRadioButton.Name = "_valuesShowOldAndNewRadioButton";
            this._valuesShowOldAndNewRadioButton.Properties.Caption = "_show old and new Values";
            this._valuesShowOldAndNewRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.RadioButton;
            this._valuesShowOldAndNewRadioButton.Properties.RadioGroupIndex = 3;
            this._valuesShowOldAndNewRadioButton.Size = new System.Drawing.Size(151, 19);
            this._valuesShowOldAndNewRadioButton.TabIndex = 0;
            this._valuesShowOldAndNewRadioButton.TabStop = false;
            this._valuesShowOldAndNewRadioButton.CheckedChanged += new System.EventHandler(this.OnValuesShowOldAndNewRadioButton_CheckedChanged);
            // 
            // _valuesShowOnlyNewRadioButton
            // 
            this._valuesShowOnlyNewRadioButton.Location = new System.Drawing.Point(3, 117);
            this._valuesShowOnlyNewRadioButton.Name = "_valuesShowOnlyNewRadioButton";
            this._valuesShowOnlyNewRadioButton.Properties.Caption = "_show only new Values";
            this._valuesShowOnlyNewRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.RadioButton;
            this._valuesShowOnlyNewRadioButton.Properties.RadioGroupIndex = 3;
            this._valuesShowOnlyNewRadioButton.Size = new System.Drawing.Size(136, 19);
            this._valuesShowOnlyNewRadioButton.TabIndex = 1;
            this._valuesShowOnlyNewRadioButton.TabStop = false;
            // 
            // _valuesShowOnlyOldRadioButton
            // 
            this._valuesShowOnlyOldRadioButton.Location = new System.Drawing.Point(3, 142);
            this._valuesShowOnlyOldRadioButton.Name = "_valuesShowOnlyOldRadioButton";
            this._valuesShowOnlyOldRadioButton.Properties.Caption = "_show only old Values";
            this._valuesShowOnlyOldRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.RadioButton;
            this._valuesShowOnlyOldRadioButton.Properties.RadioGroupIndex = 3;
            this._valuesShowOnlyOldRadioButton.Size = new System.Drawing.Size(130, 19);
            this._valuesShowOnlyOldRadioButton.TabIndex = 2;
            this._valuesShowOnlyOldRadioButton.TabStop = false;
            // 
            // _valuesPrefixSuffixTableLayoutPanel
            // 
            this._valuesPrefixSuffixTableLayoutPanel.ColumnCount = 5;
            this._valuesPrefixSuffixTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._valuesPrefixSuffixTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._valuesPrefixSuffixTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._valuesPrefixSuffixTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._valuesPrefixSuffixTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._valuesPrefixSuffixTableLayoutPanel.Controls.Add(this._valuesPrefixNewLabel, 0, 0);
            this._valuesPrefixSuffixTableLayoutPanel.Controls.Add(this._valuesPrefixOldLabel, 0, 1);
            this._valuesPrefixSuffixTableLayoutPanel.Controls.Add(this._valuesPrefixNewTextBox, 1, 0);
            this._valuesPrefixSuffixTableLayoutPanel.Controls.Add(this._valuesPrefixOldTextBox, 1, 1);
            this._valuesPrefixSuffixTableLayoutPanel.Controls.Add(this._valuesSuffixNewLabel, 2, 0);
            this._valuesPrefixSuffixTableLayoutPanel.Controls.Add(this._valuesSuffixOldLabel, 2, 1);
            this._valuesPrefixSuffixTableLayoutPanel.Controls.Add(this._valuesSuffixNewTextBox, 3, 0);
            this._valuesPrefixSuffixTableLayoutPanel.Controls.Add(this._valuesSuffixOldTextBox, 3, 1);
            this._valuesPrefixSuffixTableLayoutPanel.Dock = DockStyle.Fill;
            this._valuesPrefixSuffixTableLayoutPanel.Location = new System.Drawing.Point(23, 58);
            this._valuesPrefixSuffixTableLayoutPanel.Margin = new Padding(23, 3, 3, 3);
            this._valuesPrefixSuffixTableLayoutPanel.Name = "_valuesPrefixSuffixTableLayoutPanel";
            this._valuesPrefixSuffixTableLayoutPanel.RowCount = 2;
            this._valuesPrefixSuffixTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._valuesPrefixSuffixTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._valuesPrefixSuffixTableLayoutPanel.Size = new System.Drawing.Size(590, 53);
            this._valuesPrefixSuffixTableLayoutPanel.TabIndex = 3;
            // 
            // _valuesPrefixNewLabel
            // 
            this._valuesPrefixNewLabel.Anchor = AnchorStyles.Left;
            this._valuesPrefixNewLabel.Location = new System.Drawing.Point(3, 6);
            this._valuesPrefixNewLabel.Name = "_valuesPrefixNewLabel";
            this._valuesPrefixNewLabel.Size = new System.Drawing.Size(90, 13);
            this._valuesPrefixNewLabel.TabIndex = 1;
            this._valuesPrefixNewLabel.Text = "_prefix new Value:";
            // 
            // _valuesPrefixOldLabel
            // 
            this._valuesPrefixOldLabel.Anchor = AnchorStyles.Left;
            this._valuesPrefixOldLabel.Location = new System.Drawing.Point(3, 33);
            this._valuesPrefixOldLabel.Name = "_valuesPrefixOldLabel";
            this._valuesPrefixOldLabel.Size = new System.Drawing.Size(84, 13);
            this._valuesPrefixOldLabel.TabIndex = 2;
            this._valuesPrefixOldLabel.Text = "_prefix old Value:";
            // 
            // _valuesPrefixNewTextBox
            // 
            this._valuesPrefixNewTextBox.Location = new System.Drawing.Point(99, 3);
            this._valuesPrefixNewTextBox.Name = "_valuesPrefixNewTextBox";
            this._valuesPrefixNewTextBox.Size = new System.Drawing.Size(100, 20);
            this._valuesPrefixNewTextBox.TabIndex = 3;
            // 
            // _valuesPrefixOldTextBox
            // 
            this._valuesPrefixOldTextBox.Location = new System.Drawing.Point(99, 29);
            this._valuesPrefixOldTextBox.Name = "_valuesPrefixOldTextBox";
            this._valuesPrefixOldTextBox.Size = new System.Drawing.Size(100, 20);
            this._valuesPrefixOldTextBox.TabIndex = 4;
            // 
            // _valuesSuffixNewLabel
            // 
            this._valuesSuffixNewLabel.Anchor = AnchorStyles.Left;
            this._valuesSuffixNewLabel.Location = new System.Drawing.Point(215, 6);
            this._valuesSuffixNewLabel.Margin = new Padding(13, 0, 3, 0);
            this._valuesSuffixNewLabel.Name = "_valuesSuffixNewLabel";
            this._valuesSuffixNewLabel.Size = new System.Drawing.Size(89, 13);
            this._valuesSuffixNewLabel.TabIndex = 7;
            this._valuesSuffixNewLabel.Text = "_suffix new Value:";
            // 
            // _valuesSuffixOldLabel
            // 
            this._valuesSuffixOldLabel.Anchor = AnchorStyles.Left;
            this._valuesSuffixOldLabel.Location = new System.Drawing.Point(215, 33);
            this._valuesSuffixOldLabel.Margin = new Padding(13, 0, 3, 0);
            this._valuesSuffixOldLabel.Name = "_valuesSuffixOldLabel";
            this._valuesSuffixOldLabel.Size = new System.Drawing.Size(83, 13);
            this._valuesSuffixOldLabel.TabIndex = 8;
            this._valuesSuffixOldLabel.Text = "_suffix old Value:";
            // 
            // _valuesSuffixNewTextBox
            // 
            this._valuesSuffixNewTextBox.Location = new System.Drawing.Point(310, 3);
            this._valuesSuffixNewTextBox.Name = "_valuesSuffixNewTextBox";
            this._valuesSuffixNewTextBox.Size = new System.Drawing.Size(100, 20);
            this._valuesSuffixNewTextBox.TabIndex = 9;
            // 
            // _valuesSuffixOldTextBox
            // 
            this._valuesSuffixOldTextBox.Location = new System.Drawing.Point(310, 29);
            this._valuesSuffixOldTextBox.Name = "_valuesSuffixOldTextBox";
            this._valuesSuffixOldTextBox.Size = new System.Drawing.Size(100, 20);
            this._valuesSuffixOldTextBox.TabIndex = 10;
            // 
            // _valuesDelimiterTableLayoutPanel
            // 
            this._valuesDelimiterTableLayoutPanel.ColumnCount = 3;
            this._valuesDelimiterTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._valuesDelimiterTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._valuesDelimiterTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._valuesDelimiterTableLayoutPanel.Controls.Add(this._valuesLineBreakRadioButton, 0, 0);
            this._valuesDelimiterTableLayoutPanel.Controls.Add(this._valuesDelimiterRadioButton, 1, 0);
            this._valuesDelimiterTableLayoutPanel.Controls.Add(this._valuesDelimiterTextBox, 2, 0);
            this._valuesDelimiterTableLayoutPanel.Dock = DockStyle.Fill;
            this._valuesDelimiterTableLayoutPanel.Location = new System.Drawing.Point(23, 28);
            this._valuesDelimiterTableLayoutPanel.Margin = new Padding(23, 3, 3, 3);
            this._valuesDelimiterTableLayoutPanel.Name = "_valuesDelimiterTableLayoutPanel";
            this._valuesDelimiterTableLayoutPanel.RowCount = 1;
            this._valuesDelimiterTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._valuesDelimiterTableLayoutPanel.Size = new System.Drawing.Size(590, 24);
            this._valuesDelimiterTableLayoutPanel.TabIndex = 4;
            // 
            // _valuesLineBreakRadioButton
            // 
            this._valuesLineBreakRadioButton.Location = new System.Drawing.Point(3, 3);
            this._valuesLineBreakRadioButton.Name = "_valuesLineBreakRadioButton";
            this._valuesLineBreakRadioButton.Properties.Caption = "_line Break";
            this._valuesLineBreakRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.RadioButton;
            this._valuesLineBreakRadioButton.Properties.RadioGroupIndex = 4;
            this._valuesLineBreakRadioButton.Size = new System.Drawing.Size(77, 19);
            this._valuesLineBreakRadioButton.TabIndex = 0;
            this._valuesLineBreakRadioButton.TabStop = false;
            // 
            // _valuesDelimiterRadioButton
            // 
            this._valuesDelimiterRadioButton.Location = new System.Drawing.Point(126, 3);
            this._valuesDelimiterRadioButton.Margin = new Padding(43, 3, 3, 3);
            this._valuesDelimiterRadioButton.Name = "_valuesDelimiterRadioButton";
            this._valuesDelimiterRadioButton.Properties.Caption = "_delimiter:";
            this._valuesDelimiterRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.RadioButton;
            this._valuesDelimiterRadioButton.Properties.RadioGroupIndex = 4;
            this._valuesDelimiterRadioButton.Size = new System.Drawing.Size(75, 19);
            this._valuesDelimiterRadioButton.TabIndex = 1;
            this._valuesDelimiterRadioButton.TabStop = false;
            this._valuesDelimiterRadioButton.CheckedChanged += new System.EventHandler(this.OnValuesDelimiterRadioButton_CheckedChanged);
            // 
            // _valuesDelimiterTextBox
            // 
            this._valuesDelimiterTextBox.Location = new System.Drawing.Point(207, 3);
            this._valuesDelimiterTextBox.Name = "_valuesDelimiterTextBox";
            this._valuesDelimiterTextBox.Size = new System.Drawing.Size(84, 20);
            this._valuesDelimiterTextBox.TabIndex = 2;
            // 
            // _previousRevisionTextBox
            // 
            this._prePrintTableLayoutPanel.SetColumnSpan(this._previousRevisionTextBox, 2);
            this._previousRevisionTextBox.Location = new System.Drawing.Point(123, 135);
            this._previousRevisionTextBox.Name = "_previousRevisionTextBox";
            this._previousRevisionTextBox.Properties.ReadOnly = true;
            this._previousRevisionTextBox.Size = new System.Drawing.Size(100, 20);
            this._previousRevisionTextBox.TabIndex = 27;
            // 
            // _previousVersionTextBox
            // 
            this._prePrintTableLayoutPanel.SetColumnSpan(this._previousVersionTextBox, 2);
            this._previousVersionTextBox.Location = new System.Drawing.Point(123, 58);
            this._previousVersionTextBox.Name = "_previousVersionTextBox";
            this._previousVersionTextBox.Properties.ReadOnly = true;
            this._previousVersionTextBox.Size = new System.Drawing.Size(100, 20);
            this._previousVersionTextBox.TabIndex = 28;
            // 
            // _nextRevisionTextBox
            // 
            this._prePrintTableLayoutPanel.SetColumnSpan(this._nextRevisionTextBox, 2);
            this._nextRevisionTextBox.Location = new System.Drawing.Point(123, 161);
            this._nextRevisionTextBox.Name = "_nextRevisionTextBox";
            this._nextRevisionTextBox.Size = new System.Drawing.Size(100, 20);
            this._nextRevisionTextBox.TabIndex = 7;
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._cancelButton.Location = new System.Drawing.Point(568, 660);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(90, 23);
            this._cancelButton.TabIndex = 1;
            this._cancelButton.Text = "_cancel";
            this._cancelButton.Click += new System.EventHandler(this.OnCancelButton_Click);
            // 
            // _createButton
            // 
            this._createButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._createButton.Location = new System.Drawing.Point(472, 660);
            this._createButton.Name = "_createButton";
            this._createButton.Size = new System.Drawing.Size(90, 23);
            this._createButton.TabIndex = 3;
            this._createButton.Text = "_create";
            this._createButton.Click += new System.EventHandler(this.OnCreateButton_Click);
            // 
            // PrePrintForm
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(668, 693);
            this.Controls.Add(this._createButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._prePrintTableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrePrintForm";
            this.Padding = new Padding(10, 10, 10, 40);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "_prePrintForm";
            this.FormClosing += new FormClosingEventHandler(this.OnPrePrintForm_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnPrePrintForm_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnPrePrintForm_HelpButtonClicked);
            this._prePrintTableLayoutPanel.ResumeLayout(false);
            this._prePrintTableLayoutPanel.PerformLayout();
            this._compareVersionsRevisionsRadioButton.Properties.EndInit();
            this._createNewRevisionRadioButton.Properties.EndInit();
            this._createNewVersionRadioButton.Properties.EndInit();
            this._createNoVersionRadioButton.Properties.EndInit();
            this._nextVersionTextBox.Properties.EndInit();
            this._newerVersionRevisionComboBox.Properties.EndInit();
            this._previousVersionRevisionComboBox.Properties.EndInit();
            this._coloringCheckBox.Properties.EndInit();
            this._datasetsTableLayoutPanel.ResumeLayout(false);
            this._noChangesCheckBox.Properties.EndInit();
            this._changesCheckBox.Properties.EndInit();
            this._additionsCheckBox.Properties.EndInit();
            this._deletionsCheckBox.Properties.EndInit();
            this._fieldsTableLayoutPanel.ResumeLayout(false);
            this._fieldsInQueryRadioButton.Properties.EndInit();
            this._fieldsInReportRadioButton.Properties.EndInit();
            this._valuesTableLayoutPanel.ResumeLayout(false);
            this._valuesShowOldAndNewRadioButton.Properties.EndInit();
            this._valuesShowOnlyNewRadioButton.Properties.EndInit();
            this._valuesShowOnlyOldRadioButton.Properties.EndInit();
            this._valuesPrefixSuffixTableLayoutPanel.ResumeLayout(false);
            this._valuesPrefixSuffixTableLayoutPanel.PerformLayout();
            this._valuesPrefixNewTextBox.Properties.EndInit();
            this._valuesPrefixOldTextBox.Properties.EndInit();
            this._valuesSuffixNewTextBox.Properties.EndInit();
            this._valuesSuffixOldTextBox.Properties.EndInit();
            this._valuesDelimiterTableLayoutPanel.ResumeLayout(false);
            this._valuesLineBreakRadioButton.Properties.EndInit();
            this._valuesDelimiterRadioButton.Properties.EndInit();
            this._valuesDelimiterTextBox.Properties.EndInit();
            this._previousRevisionTextBox.Properties.EndInit();
            this._previousVersionTextBox.Properties.EndInit();
            this._nextRevisionTextBox.Properties.EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
