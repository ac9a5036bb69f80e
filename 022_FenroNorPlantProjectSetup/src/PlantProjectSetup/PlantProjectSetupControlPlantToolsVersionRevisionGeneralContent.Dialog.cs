/*
 * Builds the version and revision settings layout: a configuration selector, revision and version
 * numbering groups, and change-color pickers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlPlantToolsVersionRevisionGeneralContent : XtraFormWithHelpButton
    {
        #region --- Methods ---

        /// <summary>
        /// Each automatic panel is enabled only while its Automatic check is set, and each length
        /// spin (1 to 6) only while Numerical is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tplMain = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this._tlpVersionRevisionsColor = new System.Windows.Forms.TableLayoutPanel();
            this._tlpConfigurationSelector = new System.Windows.Forms.TableLayoutPanel();
            this._lbcConfigurationSelector = new DevExpress.XtraEditors.LabelControl();
            this._cbeConfigurationSelector = new DevExpress.XtraEditors.ComboBoxEdit();
            this._revisions_Group = new DevExpress.XtraEditors.GroupControl();
            this._revisions_Panel = new System.Windows.Forms.TableLayoutPanel();
            this._revisions_Automatic = new DevExpress.XtraEditors.CheckEdit();
            this._revisions_Manual = new DevExpress.XtraEditors.CheckEdit();
            this._revisions_Automatic_Panel = new System.Windows.Forms.TableLayoutPanel();
            this._revisions_Automatic_Num = new DevExpress.XtraEditors.CheckEdit();
            this._revisions_Automatic_Alpha = new DevExpress.XtraEditors.CheckEdit();
            this._revisions_Automatic_Prop_Panel = new System.Windows.Forms.TableLayoutPanel();
            this._revisions_Automatic_Prop_NumberingMode_AllowOverride = new DevExpress.XtraEditors.CheckEdit();
            this._revisions_Automatic_Prop_Length_Label = new DevExpress.XtraEditors.LabelControl();
            this._revisions_Automatic_Prop_NumberingMode_Label = new DevExpress.XtraEditors.LabelControl();
            this._revisions_Automatic_Prop_Length_Edit = new DevExpress.XtraEditors.SpinEdit();
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit = new DevExpress.XtraEditors.LookUpEdit();
            this._revisions_IsMaster = new DevExpress.XtraEditors.CheckEdit();
            this._revisions_Spacer = new DevExpress.XtraEditors.LabelControl();
            this._versions_Group = new DevExpress.XtraEditors.GroupControl();
            this._versions_Panel = new System.Windows.Forms.TableLayoutPanel();
            this._versions_Automatic = new DevExpress.XtraEditors.CheckEdit();
            this._versions_Manual = new DevExpress.XtraEditors.CheckEdit();
            this._versions_Automatic_Panel = new System.Windows.Forms.TableLayoutPanel();
            this._versions_Automatic_Num = new DevExpress.XtraEditors.CheckEdit();
            this._versions_Automatic_Alpha = new DevExpress.XtraEditors.CheckEdit();
            this._versions_Automatic_Prop_Panel = new System.Windows.Forms.TableLayoutPanel();
            this._versions_Automatic_Prop_NumberingMode_AllowOverride = new DevExpress.XtraEditors.CheckEdit();
            this._versions_Automatic_Prop_Length_Label = new DevExpress.XtraEditors.LabelControl();
            this._versions_Automatic_Prop_NumberingMode_Label = new DevExpress.XtraEditors.LabelControl();
            this._versions_Automatic_Prop_Length_Edit = new DevExpress.XtraEditors.SpinEdit();
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit = new DevExpress.XtraEditors.LookUpEdit();
            this._revisions_IsMaster_DefaultVersion_Panel = new System.Windows.Forms.TableLayoutPanel();
            this._revisions_IsMaster_DefaultVersion_Label = new DevExpress.XtraEditors.LabelControl();
            this._revisions_IsMaster_DefaultVersion = new DevExpress.XtraEditors.TextEdit();
            this._versions_Spacer = new DevExpress.XtraEditors.LabelControl();
            this._grpRevisionsChangeColors = new DevExpress.XtraEditors.GroupControl();
            this._tlpRevisionsChangeColors = new System.Windows.Forms.TableLayoutPanel();
            this._revisionsAddedObjectsLabel = new DevExpress.XtraEditors.LabelControl();
            this._revisionsDeletedObjectsLabel = new DevExpress.XtraEditors.LabelControl();
            this._revisionsChangedDataLabel = new DevExpress.XtraEditors.LabelControl();
            this._revisionsIncreaseLabel = new DevExpress.XtraEditors.LabelControl();
            this._revisionsDecreaseLabel = new DevExpress.XtraEditors.LabelControl();
            this._revisionsAddedObjectsColorEdit = new DevExpress.XtraEditors.ColorPickEdit();
            this._revisionsDeletedObjectsColorEdit = new DevExpress.XtraEditors.ColorPickEdit();
            this._revisionsChangedDataColorEdit = new DevExpress.XtraEditors.ColorPickEdit();
            this._revisionsIncreaseColorEdit = new DevExpress.XtraEditors.ColorPickEdit();
            this._revisionsDecreaseColorEdit = new DevExpress.XtraEditors.ColorPickEdit();
            DevExpress.Utils.ToolTipController tt_Cntrl = new DevExpress.Utils.ToolTipController(this.components);
            this._tplMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this._tlpVersionRevisionsColor.SuspendLayout();
            this._tlpConfigurationSelector.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbeConfigurationSelector.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Group)).BeginInit();
            this._revisions_Group.SuspendLayout();
            this._revisions_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Automatic.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Manual.Properties)).BeginInit();
            this._revisions_Automatic_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Automatic_Num.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Automatic_Alpha.Properties)).BeginInit();
            this._revisions_Automatic_Prop_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Automatic_Prop_NumberingMode_AllowOverride.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Automatic_Prop_Length_Edit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_IsMaster.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Group)).BeginInit();
            this._versions_Group.SuspendLayout();
            this._versions_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Automatic.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Manual.Properties)).BeginInit();
            this._versions_Automatic_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Automatic_Num.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Automatic_Alpha.Properties)).BeginInit();
            this._versions_Automatic_Prop_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Automatic_Prop_NumberingMode_AllowOverride.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Automatic_Prop_Length_Edit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Automatic_Prop_NumberingMode_LookUpEdit.Properties)).BeginInit();
            this._revisions_IsMaster_DefaultVersion_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_IsMaster_DefaultVersion.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpRevisionsChangeColors)).BeginInit();
            this._grpRevisionsChangeColors.SuspendLayout();
            this._tlpRevisionsChangeColors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._revisionsAddedObjectsColorEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisionsDeletedObjectsColorEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisionsChangedDataColorEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisionsIncreaseColorEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisionsDecreaseColorEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tt_Cntrl
            // 
            tt_Cntrl.AllowHtmlText = true;
            // 
            // _tplMain
            // 
            this._tplMain.AutoScroll = true;
            this._tplMain.AutoSize = true;
            this._tplMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tplMain.ColumnCount = 1;
            this._tplMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tplMain.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this._tplMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tplMain.Location = new System.Drawing.Point(0, 0);
            this._tplMain.Margin = new System.Windows.Forms.Padding(10, 10, 10, 0);
            this._tplMain.Name = "_tplMain";
            this._tplMain.Padding = new System.Windows.Forms.Padding(10);
            this._tplMain.RowCount = 1;
            this._tplMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tplMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 593F));
            this._tplMain.Size = new System.Drawing.Size(819, 613);
            this._tplMain.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.labelControl1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelControl2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelControl3, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this._tlpVersionRevisionsColor, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(13, 13);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(793, 587);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 20F);
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelControl1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelControl1.Location = new System.Drawing.Point(3, 378);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(787, 33);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "labelControl1";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.labelControl2.Appearance.ForeColor = System.Drawing.Color.SpringGreen;
            this.labelControl2.Appearance.Options.UseFont = true;
            this.labelControl2.Appearance.Options.UseForeColor = true;
            this.labelControl2.Appearance.Options.UseTextOptions = true;
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelControl2.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.labelControl2.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelControl2.Location = new System.Drawing.Point(3, 417);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(787, 33);
            this.labelControl2.TabIndex = 2;
            this.labelControl2.Text = "labelControl2";
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.Font = new System.Drawing.Font("Tahoma", 16F);
            this.labelControl3.Appearance.ForeColor = System.Drawing.Color.Plum;
            this.labelControl3.Appearance.Options.UseFont = true;
            this.labelControl3.Appearance.Options.UseForeColor = true;
            this.labelControl3.Appearance.Options.UseTextOptions = true;
            this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelControl3.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.labelControl3.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelControl3.Location = new System.Drawing.Point(3, 463);
            this.labelControl3.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(787, 25);
            this.labelControl3.TabIndex = 3;
            this.labelControl3.Text = "labelControl3";
            // 
            // _tlpVersionRevisionsColor
            // 
            this._tlpVersionRevisionsColor.AutoSize = true;
            this._tlpVersionRevisionsColor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpVersionRevisionsColor.ColumnCount = 4;
            this._tlpVersionRevisionsColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpVersionRevisionsColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpVersionRevisionsColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpVersionRevisionsColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpVersionRevisionsColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpVersionRevisionsColor.Controls.Add(this._tlpConfigurationSelector, 0, 0);
            this._tlpVersionRevisionsColor.Controls.Add(this._revisions_Group, 0, 1);
            this._tlpVersionRevisionsColor.Controls.Add(this._versions_Group, 1, 1);
            this._tlpVersionRevisionsColor.Controls.Add(this._grpRevisionsChangeColors, 2, 1);
            this._tlpVersionRevisionsColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpVersionRevisionsColor.Location = new System.Drawing.Point(0, 0);
            this._tlpVersionRevisionsColor.Margin = new System.Windows.Forms.Padding(0);
            this._tlpVersionRevisionsColor.Name = "_tlpVersionRevisionsColor";
            this._tlpVersionRevisionsColor.RowCount = 2;
            this._tlpVersionRevisionsColor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpVersionRevisionsColor.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpVersionRevisionsColor.Size = new System.Drawing.Size(793, 279);
            this._tlpVersionRevisionsColor.TabIndex = 4;
            // 
            // _tlpConfigurationSelector
            // 
            this._tlpConfigurationSelector.AutoSize = true;
            this._tlpConfigurationSelector.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpConfigurationSelector.ColumnCount = 2;
            this._tlpVersionRevisionsColor.SetColumnSpan(this._tlpConfigurationSelector, 3);
            this._tlpConfigurationSelector.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpConfigurationSelector.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpConfigurationSelector.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpConfigurationSelector.Controls.Add(this._lbcConfigurationSelector, 0, 0);
            this._tlpConfigurationSelector.Controls.Add(this._cbeConfigurationSelector, 1, 0);
            this._tlpConfigurationSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpConfigurationSelector.Location = new System.Drawing.Point(5, 0);
            this._tlpConfigurationSelector.Margin = new System.Windows.Forms.Padding(5, 0, 0, 10);
            this._tlpConfigurationSelector.Name = "_tlpConfigurationSelector";
            this._tlpConfigurationSelector.RowCount = 1;
            this._tlpConfigurationSelector.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpConfigurationSelector.Size = new System.Drawing.Size(777, 23);
            this._tlpConfigurationSelector.TabIndex = 0;
            // 
            // _lbcConfigurationSelector
            // 
            this._lbcConfigurationSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbcConfigurationSelector.Location = new System.Drawing.Point(0, 0);
            this._lbcConfigurationSelector.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this._lbcConfigurationSelector.MinimumSize = new System.Drawing.Size(0, 23);
            this._lbcConfigurationSelector.Name = "_lbcConfigurationSelector";
            this._lbcConfigurationSelector.Size = new System.Drawing.Size(129, 23);
            this._lbcConfigurationSelector.TabIndex = 0;
            this._lbcConfigurationSelector.Text = "ResXX:Configuration Name";
            this._lbcConfigurationSelector.ToolTipController = tt_Cntrl;
            // 
            // _cbeConfigurationSelector
            // 
            this._cbeConfigurationSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cbeConfigurationSelector.Location = new System.Drawing.Point(134, 0);
            this._cbeConfigurationSelector.Margin = new System.Windows.Forms.Padding(0);
            this._cbeConfigurationSelector.MinimumSize = new System.Drawing.Size(0, 23);
            this._cbeConfigurationSelector.Name = "_cbeConfigurationSelector";
            this._cbeConfigurationSelector.Properties.AutoComplete = false;
            this._cbeConfigurationSelector.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._cbeConfigurationSelector.Properties.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._cbeConfigurationSelector.Size = new System.Drawing.Size(643, 20);
            this._cbeConfigurationSelector.TabIndex = 2;
            this._cbeConfigurationSelector.ToolTipController = tt_Cntrl;
            // 
            // _revisions_Group
            // 
            this._revisions_Group.AutoSize = true;
            this._revisions_Group.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._revisions_Group.Controls.Add(this._revisions_Panel);
            this._revisions_Group.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_Group.Location = new System.Drawing.Point(0, 33);
            this._revisions_Group.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this._revisions_Group.Name = "_revisions_Group";
            this._revisions_Group.Padding = new System.Windows.Forms.Padding(3);
            this._revisions_Group.Size = new System.Drawing.Size(262, 236);
            this._revisions_Group.TabIndex = 51;
            this._revisions_Group.Text = "ResXX:Revisions";
            this._revisions_Group.ToolTipController = tt_Cntrl;
            // 
            // _revisions_Panel
            // 
            this._revisions_Panel.AutoSize = true;
            this._revisions_Panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._revisions_Panel.ColumnCount = 1;
            this._revisions_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._revisions_Panel.Controls.Add(this._revisions_Automatic, 0, 1);
            this._revisions_Panel.Controls.Add(this._revisions_Manual, 0, 3);
            this._revisions_Panel.Controls.Add(this._revisions_Automatic_Panel, 0, 2);
            this._revisions_Panel.Controls.Add(this._revisions_IsMaster, 0, 0);
            this._revisions_Panel.Controls.Add(this._revisions_Spacer, 0, 4);
            this._revisions_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_Panel.Location = new System.Drawing.Point(5, 23);
            this._revisions_Panel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._revisions_Panel.Name = "_revisions_Panel";
            this._revisions_Panel.RowCount = 5;
            this._revisions_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._revisions_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._revisions_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._revisions_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._revisions_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._revisions_Panel.Size = new System.Drawing.Size(252, 208);
            this._revisions_Panel.TabIndex = 49;
            // 
            // _revisions_Automatic
            // 
            this._revisions_Automatic.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_Automatic.EditValue = true;
            this._revisions_Automatic.Location = new System.Drawing.Point(0, 26);
            this._revisions_Automatic.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._revisions_Automatic.MinimumSize = new System.Drawing.Size(0, 23);
            this._revisions_Automatic.Name = "_revisions_Automatic";
            this._revisions_Automatic.Properties.Caption = "ResXX:Automatic";
            this._revisions_Automatic.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this._revisions_Automatic.Properties.RadioGroupIndex = 3;
            this._revisions_Automatic.Size = new System.Drawing.Size(252, 23);
            this._revisions_Automatic.TabIndex = 0;
            this._revisions_Automatic.ToolTipController = tt_Cntrl;
            // 
            // _revisions_Manual
            // 
            this._revisions_Manual.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_Manual.Location = new System.Drawing.Point(0, 156);
            this._revisions_Manual.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._revisions_Manual.MinimumSize = new System.Drawing.Size(0, 23);
            this._revisions_Manual.Name = "_revisions_Manual";
            this._revisions_Manual.Properties.Caption = "ResXX:Manual";
            this._revisions_Manual.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this._revisions_Manual.Properties.RadioGroupIndex = 3;
            this._revisions_Manual.Size = new System.Drawing.Size(252, 23);
            this._revisions_Manual.TabIndex = 1;
            this._revisions_Manual.TabStop = false;
            this._revisions_Manual.ToolTipController = tt_Cntrl;
            // 
            // _revisions_Automatic_Panel
            // 
            this._revisions_Automatic_Panel.AutoSize = true;
            this._revisions_Automatic_Panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._revisions_Automatic_Panel.ColumnCount = 3;
            this._revisions_Automatic_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._revisions_Automatic_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._revisions_Automatic_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._revisions_Automatic_Panel.Controls.Add(this._revisions_Automatic_Num, 0, 0);
            this._revisions_Automatic_Panel.Controls.Add(this._revisions_Automatic_Alpha, 1, 0);
            this._revisions_Automatic_Panel.Controls.Add(this._revisions_Automatic_Prop_Panel, 0, 1);
            this._revisions_Automatic_Panel.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this._revisions_Automatic, "Checked", true));
            this._revisions_Automatic_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_Automatic_Panel.Location = new System.Drawing.Point(10, 52);
            this._revisions_Automatic_Panel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._revisions_Automatic_Panel.Name = "_revisions_Automatic_Panel";
            this._revisions_Automatic_Panel.RowCount = 2;
            this._revisions_Automatic_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._revisions_Automatic_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._revisions_Automatic_Panel.Size = new System.Drawing.Size(242, 104);
            this._revisions_Automatic_Panel.TabIndex = 2;
            // 
            // _revisions_Automatic_Num
            // 
            this._revisions_Automatic_Num.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_Automatic_Num.Location = new System.Drawing.Point(0, 0);
            this._revisions_Automatic_Num.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._revisions_Automatic_Num.MinimumSize = new System.Drawing.Size(0, 23);
            this._revisions_Automatic_Num.Name = "_revisions_Automatic_Num";
            this._revisions_Automatic_Num.Properties.Caption = "ResXX:Numerical";
            this._revisions_Automatic_Num.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this._revisions_Automatic_Num.Properties.RadioGroupIndex = 4;
            this._revisions_Automatic_Num.Size = new System.Drawing.Size(105, 23);
            this._revisions_Automatic_Num.TabIndex = 0;
            this._revisions_Automatic_Num.TabStop = false;
            this._revisions_Automatic_Num.ToolTipController = tt_Cntrl;
            // 
            // _revisions_Automatic_Alpha
            // 
            this._revisions_Automatic_Alpha.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_Automatic_Alpha.EditValue = true;
            this._revisions_Automatic_Alpha.Location = new System.Drawing.Point(115, 0);
            this._revisions_Automatic_Alpha.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._revisions_Automatic_Alpha.MinimumSize = new System.Drawing.Size(0, 23);
            this._revisions_Automatic_Alpha.Name = "_revisions_Automatic_Alpha";
            this._revisions_Automatic_Alpha.Properties.Caption = "ResXX:Alphabetical";
            this._revisions_Automatic_Alpha.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this._revisions_Automatic_Alpha.Properties.RadioGroupIndex = 4;
            this._revisions_Automatic_Alpha.Size = new System.Drawing.Size(117, 23);
            this._revisions_Automatic_Alpha.TabIndex = 1;
            this._revisions_Automatic_Alpha.ToolTipController = tt_Cntrl;
            // 
            // _revisions_Automatic_Prop_Panel
            // 
            this._revisions_Automatic_Prop_Panel.AutoSize = true;
            this._revisions_Automatic_Prop_Panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._revisions_Automatic_Prop_Panel.ColumnCount = 3;
            this._revisions_Automatic_Panel.SetColumnSpan(this._revisions_Automatic_Prop_Panel, 3);
            this._revisions_Automatic_Prop_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._revisions_Automatic_Prop_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._revisions_Automatic_Prop_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._revisions_Automatic_Prop_Panel.Controls.Add(this._revisions_Automatic_Prop_NumberingMode_AllowOverride, 0, 2);
            this._revisions_Automatic_Prop_Panel.Controls.Add(this._revisions_Automatic_Prop_Length_Label, 0, 0);
            this._revisions_Automatic_Prop_Panel.Controls.Add(this._revisions_Automatic_Prop_NumberingMode_Label, 0, 1);
            this._revisions_Automatic_Prop_Panel.Controls.Add(this._revisions_Automatic_Prop_Length_Edit, 1, 0);
            this._revisions_Automatic_Prop_Panel.Controls.Add(this._revisions_Automatic_Prop_NumberingMode_LookUpEdit, 1, 1);
            this._revisions_Automatic_Prop_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_Automatic_Prop_Panel.Location = new System.Drawing.Point(3, 26);
            this._revisions_Automatic_Prop_Panel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this._revisions_Automatic_Prop_Panel.Name = "_revisions_Automatic_Prop_Panel";
            this._revisions_Automatic_Prop_Panel.RowCount = 3;
            this._revisions_Automatic_Prop_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._revisions_Automatic_Prop_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._revisions_Automatic_Prop_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._revisions_Automatic_Prop_Panel.Size = new System.Drawing.Size(239, 78);
            this._revisions_Automatic_Prop_Panel.TabIndex = 2;
            // 
            // _revisions_Automatic_Prop_NumberingMode_AllowOverride
            // 
            this._revisions_Automatic_Prop_Panel.SetColumnSpan(this._revisions_Automatic_Prop_NumberingMode_AllowOverride, 2);
            this._revisions_Automatic_Prop_NumberingMode_AllowOverride.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_Automatic_Prop_NumberingMode_AllowOverride.Location = new System.Drawing.Point(0, 52);
            this._revisions_Automatic_Prop_NumberingMode_AllowOverride.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._revisions_Automatic_Prop_NumberingMode_AllowOverride.MinimumSize = new System.Drawing.Size(0, 23);
            this._revisions_Automatic_Prop_NumberingMode_AllowOverride.Name = "_revisions_Automatic_Prop_NumberingMode_AllowOverride";
            this._revisions_Automatic_Prop_NumberingMode_AllowOverride.Properties.Caption = "ResXX:Allow override";
            this._revisions_Automatic_Prop_NumberingMode_AllowOverride.Size = new System.Drawing.Size(229, 23);
            this._revisions_Automatic_Prop_NumberingMode_AllowOverride.TabIndex = 5;
            this._revisions_Automatic_Prop_NumberingMode_AllowOverride.ToolTip = "ResXX:Allow to override automatic generated Revision number";
            this._revisions_Automatic_Prop_NumberingMode_AllowOverride.ToolTipController = tt_Cntrl;
            // 
            // _revisions_Automatic_Prop_Length_Label
            // 
            this._revisions_Automatic_Prop_Length_Label.Appearance.Options.UseTextOptions = true;
            this._revisions_Automatic_Prop_Length_Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._revisions_Automatic_Prop_Length_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_Automatic_Prop_Length_Label.Location = new System.Drawing.Point(0, 0);
            this._revisions_Automatic_Prop_Length_Label.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this._revisions_Automatic_Prop_Length_Label.MinimumSize = new System.Drawing.Size(0, 23);
            this._revisions_Automatic_Prop_Length_Label.Name = "_revisions_Automatic_Prop_Length_Label";
            this._revisions_Automatic_Prop_Length_Label.Size = new System.Drawing.Size(99, 23);
            this._revisions_Automatic_Prop_Length_Label.TabIndex = 0;
            this._revisions_Automatic_Prop_Length_Label.Text = "ResXX:Length:";
            this._revisions_Automatic_Prop_Length_Label.ToolTipController = tt_Cntrl;
            // 
            // _revisions_Automatic_Prop_NumberingMode_Label
            // 
            this._revisions_Automatic_Prop_NumberingMode_Label.Appearance.Options.UseTextOptions = true;
            this._revisions_Automatic_Prop_NumberingMode_Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._revisions_Automatic_Prop_NumberingMode_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_Automatic_Prop_NumberingMode_Label.Location = new System.Drawing.Point(0, 26);
            this._revisions_Automatic_Prop_NumberingMode_Label.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this._revisions_Automatic_Prop_NumberingMode_Label.MinimumSize = new System.Drawing.Size(0, 23);
            this._revisions_Automatic_Prop_NumberingMode_Label.Name = "_revisions_Automatic_Prop_NumberingMode_Label";
            this._revisions_Automatic_Prop_NumberingMode_Label.Size = new System.Drawing.Size(99, 23);
            this._revisions_Automatic_Prop_NumberingMode_Label.TabIndex = 1;
            this._revisions_Automatic_Prop_NumberingMode_Label.Text = "ResXX:First revision:";
            this._revisions_Automatic_Prop_NumberingMode_Label.ToolTipController = tt_Cntrl;
            // 
            // _revisions_Automatic_Prop_Length_Edit
            // 
            this._revisions_Automatic_Prop_Length_Edit.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this._revisions_Automatic_Num, "Checked", true));
            this._revisions_Automatic_Prop_Length_Edit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_Automatic_Prop_Length_Edit.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._revisions_Automatic_Prop_Length_Edit.Location = new System.Drawing.Point(102, 0);
            this._revisions_Automatic_Prop_Length_Edit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this._revisions_Automatic_Prop_Length_Edit.MaximumSize = new System.Drawing.Size(80, 0);
            this._revisions_Automatic_Prop_Length_Edit.MinimumSize = new System.Drawing.Size(0, 23);
            this._revisions_Automatic_Prop_Length_Edit.Name = "_revisions_Automatic_Prop_Length_Edit";
            this._revisions_Automatic_Prop_Length_Edit.Properties.Appearance.Options.UseTextOptions = true;
            this._revisions_Automatic_Prop_Length_Edit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this._revisions_Automatic_Prop_Length_Edit.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._revisions_Automatic_Prop_Length_Edit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._revisions_Automatic_Prop_Length_Edit.Properties.IsFloatValue = false;
            this._revisions_Automatic_Prop_Length_Edit.Properties.MaskSettings.Set("mask", "ResXX:N00");
            this._revisions_Automatic_Prop_Length_Edit.Properties.MaxValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this._revisions_Automatic_Prop_Length_Edit.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._revisions_Automatic_Prop_Length_Edit.Size = new System.Drawing.Size(80, 23);
            this._revisions_Automatic_Prop_Length_Edit.TabIndex = 2;
            this._revisions_Automatic_Prop_Length_Edit.ToolTipController = tt_Cntrl;
            // 
            // _revisions_Automatic_Prop_NumberingMode_LookUpEdit
            // 
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.Location = new System.Drawing.Point(102, 26);
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.MaximumSize = new System.Drawing.Size(80, 0);
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.MinimumSize = new System.Drawing.Size(0, 23);
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.Name = "_revisions_Automatic_Prop_NumberingMode_LookUpEdit";
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.Properties.Appearance.Options.UseTextOptions = true;
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DisplayValue", "DisplayValue", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Center, DevExpress.Data.ColumnSortOrder.Ascending, DevExpress.Utils.DefaultBoolean.Default)});
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.Properties.SearchMode = DevExpress.XtraEditors.Controls.SearchMode.OnlyInPopup;
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.Properties.ShowFooter = false;
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.Properties.ShowHeader = false;
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.Size = new System.Drawing.Size(80, 23);
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.TabIndex = 7;
            this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.ToolTipController = tt_Cntrl;
            // 
            // _revisions_IsMaster
            // 
            this._revisions_IsMaster.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_IsMaster.Location = new System.Drawing.Point(0, 0);
            this._revisions_IsMaster.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._revisions_IsMaster.MinimumSize = new System.Drawing.Size(0, 23);
            this._revisions_IsMaster.Name = "_revisions_IsMaster";
            this._revisions_IsMaster.Properties.Caption = "ResXX:Revision is master";
            this._revisions_IsMaster.Size = new System.Drawing.Size(252, 23);
            this._revisions_IsMaster.TabIndex = 3;
            this._revisions_IsMaster.ToolTip = "ResXX:If Revision is defined as master a change resets the Version to default ";
            this._revisions_IsMaster.ToolTipController = tt_Cntrl;
            // 
            // _revisions_Spacer
            // 
            this._revisions_Spacer.Appearance.ForeColor = System.Drawing.Color.Silver;
            this._revisions_Spacer.Appearance.Options.UseForeColor = true;
            this._revisions_Spacer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_Spacer.Location = new System.Drawing.Point(0, 182);
            this._revisions_Spacer.Margin = new System.Windows.Forms.Padding(0);
            this._revisions_Spacer.MinimumSize = new System.Drawing.Size(0, 23);
            this._revisions_Spacer.Name = "_revisions_Spacer";
            this._revisions_Spacer.Size = new System.Drawing.Size(252, 26);
            this._revisions_Spacer.TabIndex = 4;
            this._revisions_Spacer.Text = "ResXX:Spacer";
            // 
            // _versions_Group
            // 
            this._versions_Group.AutoSize = true;
            this._versions_Group.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._versions_Group.Controls.Add(this._versions_Panel);
            this._versions_Group.Dock = System.Windows.Forms.DockStyle.Fill;
            this._versions_Group.Location = new System.Drawing.Point(272, 33);
            this._versions_Group.Margin = new System.Windows.Forms.Padding(10, 0, 0, 10);
            this._versions_Group.Name = "_versions_Group";
            this._versions_Group.Padding = new System.Windows.Forms.Padding(3);
            this._versions_Group.Size = new System.Drawing.Size(262, 236);
            this._versions_Group.TabIndex = 50;
            this._versions_Group.Text = "ResXX:Versions";
            this._versions_Group.ToolTipController = tt_Cntrl;
            // 
            // _versions_Panel
            // 
            this._versions_Panel.AutoSize = true;
            this._versions_Panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._versions_Panel.ColumnCount = 1;
            this._versions_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._versions_Panel.Controls.Add(this._versions_Automatic, 0, 1);
            this._versions_Panel.Controls.Add(this._versions_Manual, 0, 3);
            this._versions_Panel.Controls.Add(this._versions_Automatic_Panel, 0, 2);
            this._versions_Panel.Controls.Add(this._revisions_IsMaster_DefaultVersion_Panel, 0, 4);
            this._versions_Panel.Controls.Add(this._versions_Spacer, 0, 0);
            this._versions_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._versions_Panel.Location = new System.Drawing.Point(5, 23);
            this._versions_Panel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._versions_Panel.Name = "_versions_Panel";
            this._versions_Panel.RowCount = 5;
            this._versions_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._versions_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._versions_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._versions_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._versions_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._versions_Panel.Size = new System.Drawing.Size(252, 208);
            this._versions_Panel.TabIndex = 48;
            // 
            // _versions_Automatic
            // 
            this._versions_Automatic.Dock = System.Windows.Forms.DockStyle.Fill;
            this._versions_Automatic.EditValue = true;
            this._versions_Automatic.Location = new System.Drawing.Point(0, 26);
            this._versions_Automatic.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._versions_Automatic.MinimumSize = new System.Drawing.Size(0, 23);
            this._versions_Automatic.Name = "_versions_Automatic";
            this._versions_Automatic.Properties.Caption = "ResXX:Automatic";
            this._versions_Automatic.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this._versions_Automatic.Properties.RadioGroupIndex = 1;
            this._versions_Automatic.Size = new System.Drawing.Size(252, 23);
            this._versions_Automatic.TabIndex = 0;
            this._versions_Automatic.ToolTipController = tt_Cntrl;
            // 
            // _versions_Manual
            // 
            this._versions_Manual.Dock = System.Windows.Forms.DockStyle.Fill;
            this._versions_Manual.Location = new System.Drawing.Point(0, 156);
            this._versions_Manual.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._versions_Manual.MinimumSize = new System.Drawing.Size(0, 23);
            this._versions_Manual.Name = "_versions_Manual";
            this._versions_Manual.Properties.Caption = "ResXX:Manual";
            this._versions_Manual.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this._versions_Manual.Properties.RadioGroupIndex = 1;
            this._versions_Manual.Size = new System.Drawing.Size(252, 23);
            this._versions_Manual.TabIndex = 1;
            this._versions_Manual.TabStop = false;
            this._versions_Manual.ToolTipController = tt_Cntrl;
            // 
            // _versions_Automatic_Panel
            // 
            this._versions_Automatic_Panel.AutoSize = true;
            this._versions_Automatic_Panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._versions_Automatic_Panel.ColumnCount = 3;
            this._versions_Automatic_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._versions_Automatic_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._versions_Automatic_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._versions_Automatic_Panel.Controls.Add(this._versions_Automatic_Num, 0, 0);
            this._versions_Automatic_Panel.Controls.Add(this._versions_Automatic_Alpha, 1, 0);
            this._versions_Automatic_Panel.Controls.Add(this._versions_Automatic_Prop_Panel, 0, 1);
            this._versions_Automatic_Panel.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this._versions_Automatic, "Checked", true));
            this._versions_Automatic_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._versions_Automatic_Panel.Location = new System.Drawing.Point(10, 52);
            this._versions_Automatic_Panel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._versions_Automatic_Panel.Name = "_versions_Automatic_Panel";
            this._versions_Automatic_Panel.RowCount = 2;
            this._versions_Automatic_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._versions_Automatic_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._versions_Automatic_Panel.Size = new System.Drawing.Size(242, 104);
            this._versions_Automatic_Panel.TabIndex = 2;
            // 
            // _versions_Automatic_Num
            // 
            this._versions_Automatic_Num.Dock = System.Windows.Forms.DockStyle.Fill;
            this._versions_Automatic_Num.EditValue = true;
            this._versions_Automatic_Num.Location = new System.Drawing.Point(0, 0);
            this._versions_Automatic_Num.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._versions_Automatic_Num.MinimumSize = new System.Drawing.Size(0, 23);
            this._versions_Automatic_Num.Name = "_versions_Automatic_Num";
            this._versions_Automatic_Num.Properties.Caption = "ResXX:Numerical";
            this._versions_Automatic_Num.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this._versions_Automatic_Num.Properties.RadioGroupIndex = 2;
            this._versions_Automatic_Num.Size = new System.Drawing.Size(105, 23);
            this._versions_Automatic_Num.TabIndex = 0;
            this._versions_Automatic_Num.ToolTipController = tt_Cntrl;
            // 
            // _versions_Automatic_Alpha
            // 
            this._versions_Automatic_Alpha.Dock = System.Windows.Forms.DockStyle.Fill;
            this._versions_Automatic_Alpha.Location = new System.Drawing.Point(115, 0);
            this._versions_Automatic_Alpha.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._versions_Automatic_Alpha.MinimumSize = new System.Drawing.Size(0, 23);
            this._versions_Automatic_Alpha.Name = "_versions_Automatic_Alpha";
            this._versions_Automatic_Alpha.Properties.Caption = "ResXX:Alphabetical";
            this._versions_Automatic_Alpha.Properties.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this._versions_Automatic_Alpha.Properties.RadioGroupIndex = 2;
            this._versions_Automatic_Alpha.Size = new System.Drawing.Size(117, 23);
            this._versions_Automatic_Alpha.TabIndex = 1;
            this._versions_Automatic_Alpha.TabStop = false;
            this._versions_Automatic_Alpha.ToolTipController = tt_Cntrl;
            // 
            // _versions_Automatic_Prop_Panel
            // 
            this._versions_Automatic_Prop_Panel.AutoSize = true;
            this._versions_Automatic_Prop_Panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._versions_Automatic_Prop_Panel.ColumnCount = 3;
            this._versions_Automatic_Panel.SetColumnSpan(this._versions_Automatic_Prop_Panel, 3);
            this._versions_Automatic_Prop_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._versions_Automatic_Prop_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._versions_Automatic_Prop_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._versions_Automatic_Prop_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._versions_Automatic_Prop_Panel.Controls.Add(this._versions_Automatic_Prop_NumberingMode_AllowOverride, 0, 2);
            this._versions_Automatic_Prop_Panel.Controls.Add(this._versions_Automatic_Prop_Length_Label, 0, 0);
            this._versions_Automatic_Prop_Panel.Controls.Add(this._versions_Automatic_Prop_NumberingMode_Label, 0, 1);
            this._versions_Automatic_Prop_Panel.Controls.Add(this._versions_Automatic_Prop_Length_Edit, 1, 0);
            this._versions_Automatic_Prop_Panel.Controls.Add(this._versions_Automatic_Prop_NumberingMode_LookUpEdit, 1, 1);
            this._versions_Automatic_Prop_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._versions_Automatic_Prop_Panel.Location = new System.Drawing.Point(3, 26);
            this._versions_Automatic_Prop_Panel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this._versions_Automatic_Prop_Panel.Name = "_versions_Automatic_Prop_Panel";
            this._versions_Automatic_Prop_Panel.RowCount = 3;
            this._versions_Automatic_Prop_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._versions_Automatic_Prop_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._versions_Automatic_Prop_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._versions_Automatic_Prop_Panel.Size = new System.Drawing.Size(239, 78);
            this._versions_Automatic_Prop_Panel.TabIndex = 2;
            // 
            // _versions_Automatic_Prop_NumberingMode_AllowOverride
            // 
            this._versions_Automatic_Prop_Panel.SetColumnSpan(this._versions_Automatic_Prop_NumberingMode_AllowOverride, 3);
            this._versions_Automatic_Prop_NumberingMode_AllowOverride.Dock = System.Windows.Forms.DockStyle.Fill;
            this._versions_Automatic_Prop_NumberingMode_AllowOverride.Location = new System.Drawing.Point(0, 52);
            this._versions_Automatic_Prop_NumberingMode_AllowOverride.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._versions_Automatic_Prop_NumberingMode_AllowOverride.MinimumSize = new System.Drawing.Size(0, 23);
            this._versions_Automatic_Prop_NumberingMode_AllowOverride.Name = "_versions_Automatic_Prop_NumberingMode_AllowOverride";
            this._versions_Automatic_Prop_NumberingMode_AllowOverride.Properties.Caption = "ResXX:Allow override";
            this._versions_Automatic_Prop_NumberingMode_AllowOverride.Size = new System.Drawing.Size(239, 23);
            this._versions_Automatic_Prop_NumberingMode_AllowOverride.TabIndex = 6;
            this._versions_Automatic_Prop_NumberingMode_AllowOverride.ToolTip = "ResXX:Allow to override automatic generated Version number";
            this._versions_Automatic_Prop_NumberingMode_AllowOverride.ToolTipController = tt_Cntrl;
            // 
            // _versions_Automatic_Prop_Length_Label
            // 
            this._versions_Automatic_Prop_Length_Label.Appearance.Options.UseTextOptions = true;
            this._versions_Automatic_Prop_Length_Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._versions_Automatic_Prop_Length_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this._versions_Automatic_Prop_Length_Label.Location = new System.Drawing.Point(0, 0);
            this._versions_Automatic_Prop_Length_Label.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this._versions_Automatic_Prop_Length_Label.MinimumSize = new System.Drawing.Size(0, 23);
            this._versions_Automatic_Prop_Length_Label.Name = "_versions_Automatic_Prop_Length_Label";
            this._versions_Automatic_Prop_Length_Label.Size = new System.Drawing.Size(97, 23);
            this._versions_Automatic_Prop_Length_Label.TabIndex = 0;
            this._versions_Automatic_Prop_Length_Label.Text = "ResXX:Length:";
            this._versions_Automatic_Prop_Length_Label.ToolTipController = tt_Cntrl;
            // 
            // _versions_Automatic_Prop_NumberingMode_Label
            // 
            this._versions_Automatic_Prop_NumberingMode_Label.Appearance.Options.UseTextOptions = true;
            this._versions_Automatic_Prop_NumberingMode_Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._versions_Automatic_Prop_NumberingMode_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this._versions_Automatic_Prop_NumberingMode_Label.Location = new System.Drawing.Point(0, 26);
            this._versions_Automatic_Prop_NumberingMode_Label.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this._versions_Automatic_Prop_NumberingMode_Label.MinimumSize = new System.Drawing.Size(0, 23);
            this._versions_Automatic_Prop_NumberingMode_Label.Name = "_versions_Automatic_Prop_NumberingMode_Label";
            this._versions_Automatic_Prop_NumberingMode_Label.Size = new System.Drawing.Size(97, 23);
            this._versions_Automatic_Prop_NumberingMode_Label.TabIndex = 1;
            this._versions_Automatic_Prop_NumberingMode_Label.Text = "ResXX:First version:";
            this._versions_Automatic_Prop_NumberingMode_Label.ToolTipController = tt_Cntrl;
            // 
            // _versions_Automatic_Prop_Length_Edit
            // 
            this._versions_Automatic_Prop_Length_Edit.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this._versions_Automatic_Num, "Checked", true));
            this._versions_Automatic_Prop_Length_Edit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._versions_Automatic_Prop_Length_Edit.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._versions_Automatic_Prop_Length_Edit.Location = new System.Drawing.Point(100, 0);
            this._versions_Automatic_Prop_Length_Edit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this._versions_Automatic_Prop_Length_Edit.MaximumSize = new System.Drawing.Size(80, 0);
            this._versions_Automatic_Prop_Length_Edit.MinimumSize = new System.Drawing.Size(0, 23);
            this._versions_Automatic_Prop_Length_Edit.Name = "_versions_Automatic_Prop_Length_Edit";
            this._versions_Automatic_Prop_Length_Edit.Properties.Appearance.Options.UseTextOptions = true;
            this._versions_Automatic_Prop_Length_Edit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this._versions_Automatic_Prop_Length_Edit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._versions_Automatic_Prop_Length_Edit.Properties.IsFloatValue = false;
            this._versions_Automatic_Prop_Length_Edit.Properties.MaskSettings.Set("mask", "ResXX:N00");
            this._versions_Automatic_Prop_Length_Edit.Properties.MaxValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this._versions_Automatic_Prop_Length_Edit.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._versions_Automatic_Prop_Length_Edit.Size = new System.Drawing.Size(80, 20);
            this._versions_Automatic_Prop_Length_Edit.TabIndex = 2;
            this._versions_Automatic_Prop_Length_Edit.ToolTipController = tt_Cntrl;
            // 
            // _versions_Automatic_Prop_NumberingMode_LookUpEdit
            // 
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.Location = new System.Drawing.Point(100, 26);
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.MaximumSize = new System.Drawing.Size(80, 0);
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.MinimumSize = new System.Drawing.Size(0, 23);
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.Name = "_versions_Automatic_Prop_NumberingMode_LookUpEdit";
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.Properties.Appearance.Options.UseTextOptions = true;
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DisplayValue", "DisplayValue", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Center, DevExpress.Data.ColumnSortOrder.Ascending, DevExpress.Utils.DefaultBoolean.Default)});
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.Properties.SearchMode = DevExpress.XtraEditors.Controls.SearchMode.OnlyInPopup;
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.Properties.ShowFooter = false;
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.Properties.ShowHeader = false;
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.Size = new System.Drawing.Size(80, 20);
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.TabIndex = 8;
            this._versions_Automatic_Prop_NumberingMode_LookUpEdit.ToolTipController = tt_Cntrl;
            // 
            // _revisions_IsMaster_DefaultVersion_Panel
            // 
            this._revisions_IsMaster_DefaultVersion_Panel.AutoSize = true;
            this._revisions_IsMaster_DefaultVersion_Panel.ColumnCount = 3;
            this._revisions_IsMaster_DefaultVersion_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._revisions_IsMaster_DefaultVersion_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._revisions_IsMaster_DefaultVersion_Panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._revisions_IsMaster_DefaultVersion_Panel.Controls.Add(this._revisions_IsMaster_DefaultVersion_Label, 0, 0);
            this._revisions_IsMaster_DefaultVersion_Panel.Controls.Add(this._revisions_IsMaster_DefaultVersion, 1, 0);
            this._revisions_IsMaster_DefaultVersion_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_IsMaster_DefaultVersion_Panel.Location = new System.Drawing.Point(10, 182);
            this._revisions_IsMaster_DefaultVersion_Panel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._revisions_IsMaster_DefaultVersion_Panel.Name = "_revisions_IsMaster_DefaultVersion_Panel";
            this._revisions_IsMaster_DefaultVersion_Panel.RowCount = 1;
            this._revisions_IsMaster_DefaultVersion_Panel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._revisions_IsMaster_DefaultVersion_Panel.Size = new System.Drawing.Size(242, 26);
            this._revisions_IsMaster_DefaultVersion_Panel.TabIndex = 3;
            // 
            // _revisions_IsMaster_DefaultVersion_Label
            // 
            this._revisions_IsMaster_DefaultVersion_Label.Appearance.Options.UseTextOptions = true;
            this._revisions_IsMaster_DefaultVersion_Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._revisions_IsMaster_DefaultVersion_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_IsMaster_DefaultVersion_Label.Location = new System.Drawing.Point(0, 0);
            this._revisions_IsMaster_DefaultVersion_Label.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this._revisions_IsMaster_DefaultVersion_Label.MinimumSize = new System.Drawing.Size(0, 23);
            this._revisions_IsMaster_DefaultVersion_Label.Name = "_revisions_IsMaster_DefaultVersion_Label";
            this._revisions_IsMaster_DefaultVersion_Label.Size = new System.Drawing.Size(102, 23);
            this._revisions_IsMaster_DefaultVersion_Label.TabIndex = 1;
            this._revisions_IsMaster_DefaultVersion_Label.Text = "ResXX:Default Value:";
            this._revisions_IsMaster_DefaultVersion_Label.ToolTipController = tt_Cntrl;
            // 
            // _revisions_IsMaster_DefaultVersion
            // 
            this._revisions_IsMaster_DefaultVersion.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisions_IsMaster_DefaultVersion.Location = new System.Drawing.Point(105, 0);
            this._revisions_IsMaster_DefaultVersion.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this._revisions_IsMaster_DefaultVersion.MaximumSize = new System.Drawing.Size(80, 0);
            this._revisions_IsMaster_DefaultVersion.MinimumSize = new System.Drawing.Size(0, 23);
            this._revisions_IsMaster_DefaultVersion.Name = "_revisions_IsMaster_DefaultVersion";
            this._revisions_IsMaster_DefaultVersion.Properties.Appearance.Options.UseTextOptions = true;
            this._revisions_IsMaster_DefaultVersion.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this._revisions_IsMaster_DefaultVersion.Properties.NullValuePrompt = "ResXX:Set version";
            this._revisions_IsMaster_DefaultVersion.Size = new System.Drawing.Size(80, 20);
            this._revisions_IsMaster_DefaultVersion.TabIndex = 2;
            this._revisions_IsMaster_DefaultVersion.ToolTipController = tt_Cntrl;
            // 
            // _versions_Spacer
            // 
            this._versions_Spacer.Appearance.ForeColor = System.Drawing.Color.Silver;
            this._versions_Spacer.Appearance.Options.UseForeColor = true;
            this._versions_Spacer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._versions_Spacer.Location = new System.Drawing.Point(0, 0);
            this._versions_Spacer.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._versions_Spacer.MinimumSize = new System.Drawing.Size(0, 23);
            this._versions_Spacer.Name = "_versions_Spacer";
            this._versions_Spacer.Size = new System.Drawing.Size(252, 23);
            this._versions_Spacer.TabIndex = 4;
            this._versions_Spacer.Text = "ResXX:Spacer";
            // 
            // _grpRevisionsChangeColors
            // 
            this._grpRevisionsChangeColors.AutoSize = true;
            this._grpRevisionsChangeColors.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpRevisionsChangeColors.Controls.Add(this._tlpRevisionsChangeColors);
            this._grpRevisionsChangeColors.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpRevisionsChangeColors.Location = new System.Drawing.Point(544, 33);
            this._grpRevisionsChangeColors.Margin = new System.Windows.Forms.Padding(10, 0, 0, 10);
            this._grpRevisionsChangeColors.Name = "_grpRevisionsChangeColors";
            this._grpRevisionsChangeColors.Padding = new System.Windows.Forms.Padding(5);
            this._grpRevisionsChangeColors.Size = new System.Drawing.Size(238, 236);
            this._grpRevisionsChangeColors.TabIndex = 54;
            this._grpRevisionsChangeColors.Text = "ResXX:Change Colors";
            this._grpRevisionsChangeColors.ToolTipController = tt_Cntrl;
            // 
            // _tlpRevisionsChangeColors
            // 
            this._tlpRevisionsChangeColors.AutoSize = true;
            this._tlpRevisionsChangeColors.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpRevisionsChangeColors.ColumnCount = 3;
            this._tlpRevisionsChangeColors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpRevisionsChangeColors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpRevisionsChangeColors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpRevisionsChangeColors.Controls.Add(this._revisionsAddedObjectsLabel, 0, 0);
            this._tlpRevisionsChangeColors.Controls.Add(this._revisionsDeletedObjectsLabel, 0, 1);
            this._tlpRevisionsChangeColors.Controls.Add(this._revisionsChangedDataLabel, 0, 2);
            this._tlpRevisionsChangeColors.Controls.Add(this._revisionsIncreaseLabel, 0, 4);
            this._tlpRevisionsChangeColors.Controls.Add(this._revisionsDecreaseLabel, 0, 5);
            this._tlpRevisionsChangeColors.Controls.Add(this._revisionsAddedObjectsColorEdit, 1, 0);
            this._tlpRevisionsChangeColors.Controls.Add(this._revisionsDeletedObjectsColorEdit, 1, 1);
            this._tlpRevisionsChangeColors.Controls.Add(this._revisionsChangedDataColorEdit, 1, 2);
            this._tlpRevisionsChangeColors.Controls.Add(this._revisionsIncreaseColorEdit, 1, 4);
            this._tlpRevisionsChangeColors.Controls.Add(this._revisionsDecreaseColorEdit, 1, 5);
            this._tlpRevisionsChangeColors.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpRevisionsChangeColors.Location = new System.Drawing.Point(7, 25);
            this._tlpRevisionsChangeColors.Name = "_tlpRevisionsChangeColors";
            this._tlpRevisionsChangeColors.RowCount = 7;
            this._tlpRevisionsChangeColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpRevisionsChangeColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpRevisionsChangeColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpRevisionsChangeColors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpRevisionsChangeColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpRevisionsChangeColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpRevisionsChangeColors.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpRevisionsChangeColors.Size = new System.Drawing.Size(224, 204);
            this._tlpRevisionsChangeColors.TabIndex = 0;
            // 
            // _revisionsAddedObjectsLabel
            // 
            this._revisionsAddedObjectsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisionsAddedObjectsLabel.Location = new System.Drawing.Point(0, 0);
            this._revisionsAddedObjectsLabel.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._revisionsAddedObjectsLabel.MinimumSize = new System.Drawing.Size(0, 21);
            this._revisionsAddedObjectsLabel.Name = "_revisionsAddedObjectsLabel";
            this._revisionsAddedObjectsLabel.Size = new System.Drawing.Size(111, 21);
            this._revisionsAddedObjectsLabel.TabIndex = 0;
            this._revisionsAddedObjectsLabel.Text = "ResXX:Added Objects";
            this._revisionsAddedObjectsLabel.ToolTipController = tt_Cntrl;
            // 
            // _revisionsDeletedObjectsLabel
            // 
            this._revisionsDeletedObjectsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisionsDeletedObjectsLabel.Location = new System.Drawing.Point(0, 24);
            this._revisionsDeletedObjectsLabel.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._revisionsDeletedObjectsLabel.MinimumSize = new System.Drawing.Size(0, 21);
            this._revisionsDeletedObjectsLabel.Name = "_revisionsDeletedObjectsLabel";
            this._revisionsDeletedObjectsLabel.Size = new System.Drawing.Size(111, 21);
            this._revisionsDeletedObjectsLabel.TabIndex = 1;
            this._revisionsDeletedObjectsLabel.Text = "ResXX:Deleted Objects";
            this._revisionsDeletedObjectsLabel.ToolTipController = tt_Cntrl;
            // 
            // _revisionsChangedDataLabel
            // 
            this._revisionsChangedDataLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisionsChangedDataLabel.Location = new System.Drawing.Point(0, 48);
            this._revisionsChangedDataLabel.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this._revisionsChangedDataLabel.MinimumSize = new System.Drawing.Size(0, 21);
            this._revisionsChangedDataLabel.Name = "_revisionsChangedDataLabel";
            this._revisionsChangedDataLabel.Size = new System.Drawing.Size(111, 21);
            this._revisionsChangedDataLabel.TabIndex = 2;
            this._revisionsChangedDataLabel.Text = "ResXX:Changed Data";
            this._revisionsChangedDataLabel.ToolTipController = tt_Cntrl;
            // 
            // _revisionsIncreaseLabel
            // 
            this._revisionsIncreaseLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisionsIncreaseLabel.Location = new System.Drawing.Point(0, 89);
            this._revisionsIncreaseLabel.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._revisionsIncreaseLabel.MinimumSize = new System.Drawing.Size(0, 21);
            this._revisionsIncreaseLabel.Name = "_revisionsIncreaseLabel";
            this._revisionsIncreaseLabel.Size = new System.Drawing.Size(111, 21);
            this._revisionsIncreaseLabel.TabIndex = 3;
            this._revisionsIncreaseLabel.Text = "ResXX:Increase";
            this._revisionsIncreaseLabel.ToolTipController = tt_Cntrl;
            // 
            // _revisionsDecreaseLabel
            // 
            this._revisionsDecreaseLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisionsDecreaseLabel.Location = new System.Drawing.Point(0, 113);
            this._revisionsDecreaseLabel.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._revisionsDecreaseLabel.MinimumSize = new System.Drawing.Size(0, 21);
            this._revisionsDecreaseLabel.Name = "_revisionsDecreaseLabel";
            this._revisionsDecreaseLabel.Size = new System.Drawing.Size(111, 21);
            this._revisionsDecreaseLabel.TabIndex = 4;
            this._revisionsDecreaseLabel.Text = "ResXX:Decrease";
            this._revisionsDecreaseLabel.ToolTipController = tt_Cntrl;
            // 
            // _revisionsAddedObjectsColorEdit
            // 
            this._revisionsAddedObjectsColorEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisionsAddedObjectsColorEdit.EditValue = System.Drawing.Color.Empty;
            this._revisionsAddedObjectsColorEdit.Location = new System.Drawing.Point(121, 0);
            this._revisionsAddedObjectsColorEdit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._revisionsAddedObjectsColorEdit.Name = "_revisionsAddedObjectsColorEdit";
            this._revisionsAddedObjectsColorEdit.Properties.AutomaticColor = System.Drawing.Color.Black;
            this._revisionsAddedObjectsColorEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._revisionsAddedObjectsColorEdit.Properties.ShowSystemColors = false;
            this._revisionsAddedObjectsColorEdit.Size = new System.Drawing.Size(100, 20);
            this._revisionsAddedObjectsColorEdit.TabIndex = 21;
            this._revisionsAddedObjectsColorEdit.ToolTipController = tt_Cntrl;
            // 
            // _revisionsDeletedObjectsColorEdit
            // 
            this._revisionsDeletedObjectsColorEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisionsDeletedObjectsColorEdit.EditValue = System.Drawing.Color.Empty;
            this._revisionsDeletedObjectsColorEdit.Location = new System.Drawing.Point(121, 24);
            this._revisionsDeletedObjectsColorEdit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._revisionsDeletedObjectsColorEdit.Name = "_revisionsDeletedObjectsColorEdit";
            this._revisionsDeletedObjectsColorEdit.Properties.AutomaticColor = System.Drawing.Color.Black;
            this._revisionsDeletedObjectsColorEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._revisionsDeletedObjectsColorEdit.Properties.ShowSystemColors = false;
            this._revisionsDeletedObjectsColorEdit.Size = new System.Drawing.Size(100, 20);
            this._revisionsDeletedObjectsColorEdit.TabIndex = 22;
            this._revisionsDeletedObjectsColorEdit.ToolTipController = tt_Cntrl;
            // 
            // _revisionsChangedDataColorEdit
            // 
            this._revisionsChangedDataColorEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisionsChangedDataColorEdit.EditValue = System.Drawing.Color.Empty;
            this._revisionsChangedDataColorEdit.Location = new System.Drawing.Point(121, 48);
            this._revisionsChangedDataColorEdit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._revisionsChangedDataColorEdit.Name = "_revisionsChangedDataColorEdit";
            this._revisionsChangedDataColorEdit.Properties.AutomaticColor = System.Drawing.Color.Black;
            this._revisionsChangedDataColorEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._revisionsChangedDataColorEdit.Properties.ShowSystemColors = false;
            this._revisionsChangedDataColorEdit.Size = new System.Drawing.Size(100, 20);
            this._revisionsChangedDataColorEdit.TabIndex = 23;
            this._revisionsChangedDataColorEdit.ToolTipController = tt_Cntrl;
            // 
            // _revisionsIncreaseColorEdit
            // 
            this._revisionsIncreaseColorEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisionsIncreaseColorEdit.EditValue = System.Drawing.Color.Empty;
            this._revisionsIncreaseColorEdit.Location = new System.Drawing.Point(121, 89);
            this._revisionsIncreaseColorEdit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._revisionsIncreaseColorEdit.Name = "_revisionsIncreaseColorEdit";
            this._revisionsIncreaseColorEdit.Properties.AutomaticColor = System.Drawing.Color.Black;
            this._revisionsIncreaseColorEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._revisionsIncreaseColorEdit.Properties.ShowSystemColors = false;
            this._revisionsIncreaseColorEdit.Size = new System.Drawing.Size(100, 20);
            this._revisionsIncreaseColorEdit.TabIndex = 24;
            this._revisionsIncreaseColorEdit.ToolTipController = tt_Cntrl;
            // 
            // _revisionsDecreaseColorEdit
            // 
            this._revisionsDecreaseColorEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._revisionsDecreaseColorEdit.EditValue = System.Drawing.Color.Empty;
            this._revisionsDecreaseColorEdit.Location = new System.Drawing.Point(121, 113);
            this._revisionsDecreaseColorEdit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._revisionsDecreaseColorEdit.Name = "_revisionsDecreaseColorEdit";
            this._revisionsDecreaseColorEdit.Properties.AutomaticColor = System.Drawing.Color.Black;
            this._revisionsDecreaseColorEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._revisionsDecreaseColorEdit.Properties.ShowSystemColors = false;
            this._revisionsDecreaseColorEdit.Size = new System.Drawing.Size(100, 20);
            this._revisionsDecreaseColorEdit.TabIndex = 25;
            this._revisionsDecreaseColorEdit.ToolTipController = tt_Cntrl;
            // 
            // PlantProjectSetupControlPlantToolsVersionRevisionGeneralContent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(819, 613);
            this.Controls.Add(this._tplMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PlantProjectSetupControlPlantToolsVersionRevisionGeneralContent";
            this._tplMain.ResumeLayout(false);
            this._tplMain.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this._tlpVersionRevisionsColor.ResumeLayout(false);
            this._tlpVersionRevisionsColor.PerformLayout();
            this._tlpConfigurationSelector.ResumeLayout(false);
            this._tlpConfigurationSelector.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbeConfigurationSelector.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Group)).EndInit();
            this._revisions_Group.ResumeLayout(false);
            this._revisions_Group.PerformLayout();
            this._revisions_Panel.ResumeLayout(false);
            this._revisions_Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Automatic.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Manual.Properties)).EndInit();
            this._revisions_Automatic_Panel.ResumeLayout(false);
            this._revisions_Automatic_Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Automatic_Num.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Automatic_Alpha.Properties)).EndInit();
            this._revisions_Automatic_Prop_Panel.ResumeLayout(false);
            this._revisions_Automatic_Prop_Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Automatic_Prop_NumberingMode_AllowOverride.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Automatic_Prop_Length_Edit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_Automatic_Prop_NumberingMode_LookUpEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_IsMaster.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Group)).EndInit();
            this._versions_Group.ResumeLayout(false);
            this._versions_Group.PerformLayout();
            this._versions_Panel.ResumeLayout(false);
            this._versions_Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Automatic.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Manual.Properties)).EndInit();
            this._versions_Automatic_Panel.ResumeLayout(false);
            this._versions_Automatic_Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Automatic_Num.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Automatic_Alpha.Properties)).EndInit();
            this._versions_Automatic_Prop_Panel.ResumeLayout(false);
            this._versions_Automatic_Prop_Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Automatic_Prop_NumberingMode_AllowOverride.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Automatic_Prop_Length_Edit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._versions_Automatic_Prop_NumberingMode_LookUpEdit.Properties)).EndInit();
            this._revisions_IsMaster_DefaultVersion_Panel.ResumeLayout(false);
            this._revisions_IsMaster_DefaultVersion_Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._revisions_IsMaster_DefaultVersion.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpRevisionsChangeColors)).EndInit();
            this._grpRevisionsChangeColors.ResumeLayout(false);
            this._grpRevisionsChangeColors.PerformLayout();
            this._tlpRevisionsChangeColors.ResumeLayout(false);
            this._tlpRevisionsChangeColors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._revisionsAddedObjectsColorEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisionsDeletedObjectsColorEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisionsChangedDataColorEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisionsIncreaseColorEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._revisionsDecreaseColorEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
