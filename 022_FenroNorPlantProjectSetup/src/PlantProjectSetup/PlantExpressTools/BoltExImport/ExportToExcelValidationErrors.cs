using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltExImport
{
    /// <summary>
    /// Dialog showing the row validation messages from an Excel import
    /// </summary>
    public class ExportToExcelValidationErrors : XtraFormWithHelpButton
    {
        #region Properties

        private const string _warningImage = "WarningImage";
        private const string _errorImage = "ErrorImage";

        private static log4net.ILog Log => LogHelper.Log();

        private readonly string _excelFileName;

        #endregion
        #region Code for dialog
        public ExportToExcelValidationErrors(string excelFileName, Dictionary<int, List<string>> importErrors, Dictionary<string, Guid> importErrorGuids, Dictionary<Guid, bool> importErrorIsError)
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            _excelFileName = excelFileName;

            InitializeComponent();

            //--- Icons added manually to prevent using the Designer!
            var img = new ImageList
            {
                ImageSize = new System.Drawing.Size(16, 16),
                ColorDepth = ColorDepth.Depth32Bit,
                TransparentColor = System.Drawing.Color.Transparent
            };

            img.Images.Add(_warningImage, PlantToolResources.Resources.PlantToolsResources.Image_Warning_16x16);
            img.Images.Add(_errorImage, PlantToolResources.Resources.PlantToolsResources.CancelImage16x16);
            _tlRowErrorMessages.StateImageList = img;

            Localize();
            //--- End of icons

            AddNodes(excelFileName, importErrors, importErrorGuids, importErrorIsError, img);
        }
        private void AddNodes(string excelFileName, Dictionary<int, List<string>> importErrors, Dictionary<string, Guid> importErrorGuids, Dictionary<Guid, bool> importErrorIsError, ImageList img)
        {
            TreeListNode ParentRowErrors = null;
            List<int> rowKeys = importErrors.Keys.ToList();
            rowKeys.Sort();

            foreach (int key in rowKeys)
            {
                ParentRowErrors = _tlRowErrorMessages.AppendNode(new Object[] { String.Format(PlantToolResources.Resources.PlantToolsResources.ExcelExImportBase_ErrorDialog_RowNode, key + 1) }, null);
                foreach (string row in importErrors[key])
                {
                    Guid guid = ExcelExImportBase.GetErrorGuid(key, row, true);
                    bool isError = importErrorIsError[guid];
                    string[] split = row.Split(new string[] { Environment.NewLine }, 2, StringSplitOptions.None);
                    TreeListNode nodeRow = _tlRowErrorMessages.AppendNode(new Object[] { split[0] }, ParentRowErrors);
                    nodeRow.Tag = isError ? PlantToolResources.Resources.PlantToolsResources.ExcelExImportBase_ErrorDialog_ToolTip_Error : PlantToolResources.Resources.PlantToolsResources.ExcelExImportBase_ErrorDialog_ToolTip_Warning;
                    if (img != null)
                        nodeRow.StateImageIndex = img.Images.IndexOfKey(isError ? _errorImage : _warningImage);
                    if (split.Count() > 1)
                    {
                        for (int j = 1; j < split.Count(); j++)
                        {
                            _tlRowErrorMessages.AppendNode(new Object[] { split[j] + Environment.NewLine }, nodeRow);
                        }
                    }
                }
            }
            _tlRowErrorMessages.ExpandAll();
        }
        private void Localize()
        {
            Icon = PlantProjectSetup.ModuleIcon;

            _btnOK.Text = PlantToolResources.Resources.PlantToolsResources.OKBtn;
            _description.Text = String.Format(PlantToolResources.Resources.PlantToolsResources.ExcelExImportBase_ErrorDialog_Description, _excelFileName);
            _header.Text = PlantToolResources.Resources.PlantToolsResources.ExcelExImportBase_ErrorDialog_Text;
            Text = PlantToolResources.Resources.PlantToolsResources.ExcelExImportBase_ErrorDialog_Text;
        }
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }
        /// <summary>
        /// See Form.ShowDialog()
        /// </summary>
        /// <returns>Result of Form.ShowDialog()</returns>
        public new DialogResult ShowDialog()
        {
            CommonUiUtils.CenterToCursor(this);
            return base.ShowDialog();
        }
        /// <summary>
        /// See Form.ShowDialog(owner)
        /// </summary>
        /// <param name="owner">See Form.ShowDialog()</param>
        /// <returns>Result of Form.ShowDialog()</returns>
        public new DialogResult ShowDialog(IWin32Window owner)
        {
            return owner == null ? ShowDialog() : base.ShowDialog(owner);
        }
        //--- Button events
        private void OnBtnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// Add tooltips to the TreeList
        /// </summary>
        private void OnRowErrorMessages_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl is TreeList tree)
            {
                TreeListHitInfo hit = tree.CalcHitInfo(e.ControlMousePosition);
                if (hit.HitInfoType == HitInfoType.Cell)
                {
                    object o = new TreeListCellToolTipInfo(hit.Node, hit.Column, null);
                    if (hit.Node.Tag != null)
                    {
                        e.Info = new DevExpress.Utils.ToolTipControlInfo(o, hit.Node.Tag.ToString());
                    }
                }
            }
        }

        #endregion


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


        #region Component Designer generated code

        private IContainer components;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _treeListMainColumn;
        private TableLayoutPanel _mainLayoutPanel;
        private TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton _btnOK;
        private TreeList _tlRowErrorMessages;

        /// <summary>
        /// Required method for Designer support - do not edit
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._treeListMainColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this._mainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._plInfo = new System.Windows.Forms.Panel();
            this._lpInfo = new System.Windows.Forms.TableLayoutPanel();
            this._description = new DevExpress.XtraEditors.LabelControl();
            this._header = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._btnOK = new DevExpress.XtraEditors.SimpleButton();
            this._tlRowErrorMessages = new DevExpress.XtraTreeList.TreeList();
            this._ttRowErrorMessages = new DevExpress.Utils.ToolTipController(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
            this._mainLayoutPanel.SuspendLayout();
            this._plInfo.SuspendLayout();
            this._lpInfo.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tlRowErrorMessages)).BeginInit();
            this.SuspendLayout();
            // 
            // _treeListMainColumn
            // 
            this._treeListMainColumn.Caption = "ResXX:treeListColumn1";
            this._treeListMainColumn.ColumnEdit = this.repositoryItemMemoEdit1;
            this._treeListMainColumn.FieldName = "Name";
            this._treeListMainColumn.MinWidth = 34;
            this._treeListMainColumn.Name = "_treeListMainColumn";
            this._treeListMainColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this._treeListMainColumn.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this._treeListMainColumn.Visible = true;
            this._treeListMainColumn.VisibleIndex = 0;
            this._treeListMainColumn.Width = 93;
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // _mainLayoutPanel
            // 
            this._mainLayoutPanel.ColumnCount = 1;
            this._mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainLayoutPanel.Controls.Add(this._plInfo, 0, 0);
            this._mainLayoutPanel.Controls.Add(this.tableLayoutPanel1, 0, 2);
            this._mainLayoutPanel.Controls.Add(this._tlRowErrorMessages, 0, 1);
            this._mainLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._mainLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._mainLayoutPanel.Name = "_mainLayoutPanel";
            this._mainLayoutPanel.RowCount = 3;
            this._mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainLayoutPanel.Size = new System.Drawing.Size(655, 359);
            this._mainLayoutPanel.TabIndex = 0;
            // 
            // _plInfo
            // 
            this._plInfo.AutoSize = true;
            this._plInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._plInfo.BackColor = System.Drawing.Color.White;
            this._plInfo.Controls.Add(this._lpInfo);
            this._plInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._plInfo.Location = new System.Drawing.Point(0, 0);
            this._plInfo.Margin = new System.Windows.Forms.Padding(0);
            this._plInfo.Name = "_plInfo";
            this._plInfo.Size = new System.Drawing.Size(655, 71);
            this._plInfo.TabIndex = 3;
            // 
            // _lpInfo
            // 
            this._lpInfo.AutoSize = true;
            this._lpInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpInfo.ColumnCount = 1;
            this._lpInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpInfo.Controls.Add(this._description, 0, 1);
            this._lpInfo.Controls.Add(this._header, 0, 0);
            this._lpInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpInfo.Location = new System.Drawing.Point(0, 0);
            this._lpInfo.Name = "_lpInfo";
            this._lpInfo.Padding = new System.Windows.Forms.Padding(10);
            this._lpInfo.RowCount = 2;
            this._lpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpInfo.Size = new System.Drawing.Size(655, 71);
            this._lpInfo.TabIndex = 0;
            // 
            // _description
            // 
            this._description.Appearance.Options.UseTextOptions = true;
            this._description.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this._description.AppearanceDisabled.Options.UseTextOptions = true;
            this._description.AppearanceDisabled.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this._description.AppearanceHovered.Options.UseTextOptions = true;
            this._description.AppearanceHovered.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this._description.AppearancePressed.Options.UseTextOptions = true;
            this._description.AppearancePressed.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this._description.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._description.Dock = System.Windows.Forms.DockStyle.Fill;
            this._description.Location = new System.Drawing.Point(10, 38);
            this._description.Margin = new System.Windows.Forms.Padding(0, 5, 0, 10);
            this._description.Name = "_description";
            this._description.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._description.Size = new System.Drawing.Size(635, 13);
            this._description.TabIndex = 3;
            this._description.Text = "ResXX:For some Pipe Lines we could not run a succesfully ...";
            this._description.UseMnemonic = false;
            // 
            // _header
            // 
            this._header.Appearance.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._header.Appearance.Options.UseFont = true;
            this._header.Appearance.Options.UseTextOptions = true;
            this._header.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._header.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header.Location = new System.Drawing.Point(13, 10);
            this._header.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this._header.Name = "_header";
            this._header.Size = new System.Drawing.Size(622, 23);
            this._header.TabIndex = 2;
            this._header.Text = "ResXX:Validation information when importing from Excel";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this._btnOK, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 326);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(10);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(635, 23);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // _btnOK
            // 
            this._btnOK.Location = new System.Drawing.Point(560, 0);
            this._btnOK.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(75, 23);
            this._btnOK.TabIndex = 1;
            this._btnOK.Text = "ResXX:OK";
            this._btnOK.Click += new System.EventHandler(this.OnBtnOK_Click);
            // 
            // _tlRowErrorMessages
            // 
            this._tlRowErrorMessages.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this._treeListMainColumn});
            this._tlRowErrorMessages.Cursor = System.Windows.Forms.Cursors.Default;
            this._tlRowErrorMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlRowErrorMessages.Location = new System.Drawing.Point(10, 81);
            this._tlRowErrorMessages.Margin = new System.Windows.Forms.Padding(10, 10, 10, 0);
            this._tlRowErrorMessages.Name = "_tlRowErrorMessages";
            this._tlRowErrorMessages.OptionsBehavior.Editable = false;
            this._tlRowErrorMessages.OptionsBehavior.ReadOnly = true;
            this._tlRowErrorMessages.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.True;
            this._tlRowErrorMessages.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
            this._tlRowErrorMessages.OptionsClipboard.CopyNodeHierarchy = DevExpress.Utils.DefaultBoolean.True;
            this._tlRowErrorMessages.OptionsPrint.PrintCheckBoxes = true;
            this._tlRowErrorMessages.OptionsSelection.KeepSelectedOnClick = false;
            this._tlRowErrorMessages.OptionsSelection.MultiSelect = true;
            this._tlRowErrorMessages.OptionsView.RootCheckBoxStyle = DevExpress.XtraTreeList.NodeCheckBoxStyle.Check;
            this._tlRowErrorMessages.OptionsView.ShowBandsMode = DevExpress.Utils.DefaultBoolean.False;
            this._tlRowErrorMessages.OptionsView.ShowColumns = false;
            this._tlRowErrorMessages.OptionsView.ShowHorzLines = false;
            this._tlRowErrorMessages.OptionsView.ShowIndicator = false;
            this._tlRowErrorMessages.OptionsView.ShowVertLines = false;
            this._tlRowErrorMessages.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemMemoEdit1});
            this._tlRowErrorMessages.Size = new System.Drawing.Size(635, 235);
            this._tlRowErrorMessages.TabIndex = 1;
            this._tlRowErrorMessages.ToolTipController = this._ttRowErrorMessages;
            this._tlRowErrorMessages.OptionsMenu.ShowExpandCollapseItems = false;
            // 
            // _ttRowErrorMessages
            // 
            this._ttRowErrorMessages.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.OnRowErrorMessages_GetActiveObjectInfo);
            // 
            // ExportToExcelValidationErrors
            // 
            this.AcceptButton = this._btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(655, 359);
            this.Controls.Add(this._mainLayoutPanel);
            this.HelpButton = true;
            this.Name = "ExportToExcelValidationErrors";
            this.Text = "ResXX:ProjectManagerLingroupMessage";
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
            this._mainLayoutPanel.ResumeLayout(false);
            this._mainLayoutPanel.PerformLayout();
            this._plInfo.ResumeLayout(false);
            this._plInfo.PerformLayout();
            this._lpInfo.ResumeLayout(false);
            this._lpInfo.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tlRowErrorMessages)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
        private DevExpress.XtraEditors.LabelControl _description;
        private DevExpress.XtraEditors.LabelControl _header;
        private DevExpress.Utils.ToolTipController _ttRowErrorMessages;
        private Panel _plInfo;
        private TableLayoutPanel _lpInfo;
    }
}
