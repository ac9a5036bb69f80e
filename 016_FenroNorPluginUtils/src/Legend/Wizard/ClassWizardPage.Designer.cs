namespace FenroNor.PluginUtils.Legend.Wizard
{
    partial class ClassWizardPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tvcClassTree = new System.Windows.Forms.TreeView();
            this._tlpDataLayout = new System.Windows.Forms.TableLayoutPanel();
            this._tlpAddRemoveButtonsColumn = new System.Windows.Forms.TableLayoutPanel();
            this._tlpAddRemButtonRow = new System.Windows.Forms.TableLayoutPanel();
            this._btnRemove = new DevExpress.XtraEditors.SimpleButton();
            this._btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this._tlpOptionsLayout = new System.Windows.Forms.TableLayoutPanel();
            this._generalSortPropertyComboBox = new System.Windows.Forms.ComboBox();
            this._generalSortModeComboBox = new System.Windows.Forms.ComboBox();
            this._generalSortingLabel = new DevExpress.XtraEditors.LabelControl();
            this._lblGeneralFilter = new DevExpress.XtraEditors.LabelControl();
            this._bteGeneralFilter = new DevExpress.XtraEditors.ButtonEdit();
            this._tlpMoveButtonsRow = new System.Windows.Forms.TableLayoutPanel();
            this._btnMoveBottomClass = new DevExpress.XtraEditors.SimpleButton();
            this._btnMoveTopClass = new DevExpress.XtraEditors.SimpleButton();
            this._btnMoveDownClass = new DevExpress.XtraEditors.SimpleButton();
            this._btnMoveUpClass = new DevExpress.XtraEditors.SimpleButton();
            this._classAnnoDataGrid = new System.Windows.Forms.DataGridView();
            this._classNameGridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._AnnotationStyleName = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._Offset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._Gap = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._OrderByLevel1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._Reverselevel1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._Orderbylevel2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._Reverselevel2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._classFilterGridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._sccMainLaut = new DevExpress.XtraEditors.SplitContainerControl();
            this._tlpDataLayout.SuspendLayout();
            this._tlpAddRemoveButtonsColumn.SuspendLayout();
            this._tlpAddRemButtonRow.SuspendLayout();
            this._tlpOptionsLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bteGeneralFilter.Properties)).BeginInit();
            this._tlpMoveButtonsRow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._classAnnoDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._sccMainLaut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._sccMainLaut.Panel1)).BeginInit();
            this._sccMainLaut.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._sccMainLaut.Panel2)).BeginInit();
            this._sccMainLaut.Panel2.SuspendLayout();
            this._sccMainLaut.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tvcClassTree
            // 
            this._tvcClassTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tvcClassTree.HideSelection = false;
            this._tvcClassTree.Location = new System.Drawing.Point(10, 10);
            this._tvcClassTree.Name = "_tvcClassTree";
            this._tvcClassTree.Size = new System.Drawing.Size(187, 434);
            this._tvcClassTree.TabIndex = 0;
            this._tvcClassTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnClassTree_BeforeExpand);
            this._tvcClassTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnClassTree_AfterSelect);
            // 
            // _tlpDataLayout
            // 
            this._tlpDataLayout.ColumnCount = 1;
            this._tlpDataLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpDataLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpDataLayout.Controls.Add(this._tlpAddRemoveButtonsColumn, 0, 1);
            this._tlpDataLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpDataLayout.Location = new System.Drawing.Point(3, 10);
            this._tlpDataLayout.Name = "_tlpDataLayout";
            this._tlpDataLayout.RowCount = 3;
            this._tlpDataLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDataLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpDataLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDataLayout.Size = new System.Drawing.Size(774, 434);
            this._tlpDataLayout.TabIndex = 4;
            // 
            // _tlpAddRemoveButtonsColumn
            // 
            this._tlpAddRemoveButtonsColumn.AutoSize = true;
            this._tlpAddRemoveButtonsColumn.ColumnCount = 2;
            this._tlpAddRemoveButtonsColumn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpAddRemoveButtonsColumn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpAddRemoveButtonsColumn.Controls.Add(this._tlpAddRemButtonRow, 0, 1);
            this._tlpAddRemoveButtonsColumn.Controls.Add(this._tlpOptionsLayout, 1, 2);
            this._tlpAddRemoveButtonsColumn.Controls.Add(this._tlpMoveButtonsRow, 1, 0);
            this._tlpAddRemoveButtonsColumn.Controls.Add(this._classAnnoDataGrid, 1, 1);
            this._tlpAddRemoveButtonsColumn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpAddRemoveButtonsColumn.Location = new System.Drawing.Point(0, 0);
            this._tlpAddRemoveButtonsColumn.Margin = new System.Windows.Forms.Padding(0);
            this._tlpAddRemoveButtonsColumn.Name = "_tlpAddRemoveButtonsColumn";
            this._tlpAddRemoveButtonsColumn.RowCount = 3;
            this._tlpAddRemoveButtonsColumn.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpAddRemoveButtonsColumn.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpAddRemoveButtonsColumn.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpAddRemoveButtonsColumn.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpAddRemoveButtonsColumn.Size = new System.Drawing.Size(774, 434);
            this._tlpAddRemoveButtonsColumn.TabIndex = 11;
            // 
            // _tlpAddRemButtonRow
            // 
            this._tlpAddRemButtonRow.AutoSize = true;
            this._tlpAddRemButtonRow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpAddRemButtonRow.ColumnCount = 1;
            this._tlpAddRemButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpAddRemButtonRow.Controls.Add(this._btnRemove, 0, 2);
            this._tlpAddRemButtonRow.Controls.Add(this._btnAdd, 0, 1);
            this._tlpAddRemButtonRow.Cursor = System.Windows.Forms.Cursors.Arrow;
            this._tlpAddRemButtonRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpAddRemButtonRow.Location = new System.Drawing.Point(3, 23);
            this._tlpAddRemButtonRow.Name = "_tlpAddRemButtonRow";
            this._tlpAddRemButtonRow.Padding = new System.Windows.Forms.Padding(1, 1, 1, 3);
            this._tlpAddRemButtonRow.RowCount = 4;
            this._tlpAddRemButtonRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tlpAddRemButtonRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this._tlpAddRemButtonRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this._tlpAddRemButtonRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tlpAddRemButtonRow.Size = new System.Drawing.Size(59, 355);
            this._tlpAddRemButtonRow.TabIndex = 7;
            this._tlpAddRemButtonRow.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnAddRemButtonRow_MouseMove);
            // 
            // _btnRemove
            // 
            this._btnRemove.AutoSize = false;
            this._btnRemove.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btnRemove.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnRemove.Location = new System.Drawing.Point(4, 176);
            this._btnRemove.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this._btnRemove.Name = "_btnRemove";
            this._btnRemove.Size = new System.Drawing.Size(51, 30);
            this._btnRemove.TabIndex = 1;
            this._btnRemove.Text = "ResXX:<";
            this._btnRemove.Click += new System.EventHandler(this.OnRemoveBtn_Click);
            // 
            // _btnAdd
            // 
            this._btnAdd.AutoSize = false;
            this._btnAdd.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btnAdd.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnAdd.Location = new System.Drawing.Point(4, 146);
            this._btnAdd.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._btnAdd.Name = "_btnAdd";
            this._btnAdd.Size = new System.Drawing.Size(51, 30);
            this._btnAdd.TabIndex = 0;
            this._btnAdd.Text = "ResXX:>";
            this._btnAdd.Click += new System.EventHandler(this.OnAddBtn_Click);
            // 
            // _tlpOptionsLayout
            // 
            this._tlpOptionsLayout.AutoSize = true;
            this._tlpOptionsLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpOptionsLayout.ColumnCount = 4;
            this._tlpOptionsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpOptionsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpOptionsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpOptionsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpOptionsLayout.Controls.Add(this._generalSortPropertyComboBox, 1, 0);
            this._tlpOptionsLayout.Controls.Add(this._generalSortModeComboBox, 2, 0);
            this._tlpOptionsLayout.Controls.Add(this._generalSortingLabel, 0, 0);
            this._tlpOptionsLayout.Controls.Add(this._lblGeneralFilter, 0, 1);
            this._tlpOptionsLayout.Controls.Add(this._bteGeneralFilter, 1, 1);
            this._tlpOptionsLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpOptionsLayout.Location = new System.Drawing.Point(65, 381);
            this._tlpOptionsLayout.Margin = new System.Windows.Forms.Padding(0);
            this._tlpOptionsLayout.Name = "_tlpOptionsLayout";
            this._tlpOptionsLayout.RowCount = 2;
            this._tlpOptionsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpOptionsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpOptionsLayout.Size = new System.Drawing.Size(709, 53);
            this._tlpOptionsLayout.TabIndex = 5;
            // 
            // _generalSortPropertyComboBox
            // 
            this._generalSortPropertyComboBox.FormattingEnabled = true;
            this._generalSortPropertyComboBox.Location = new System.Drawing.Point(130, 3);
            this._generalSortPropertyComboBox.Name = "_generalSortPropertyComboBox";
            this._generalSortPropertyComboBox.Size = new System.Drawing.Size(156, 21);
            this._generalSortPropertyComboBox.TabIndex = 0;
            this._generalSortPropertyComboBox.SelectedIndexChanged += new System.EventHandler(this.OnGeneralSortPropertyComboBox_SelectedIndexChanged);
            // 
            // _generalSortModeComboBox
            // 
            this._generalSortModeComboBox.FormattingEnabled = true;
            this._generalSortModeComboBox.Location = new System.Drawing.Point(292, 3);
            this._generalSortModeComboBox.Name = "_generalSortModeComboBox";
            this._generalSortModeComboBox.Size = new System.Drawing.Size(81, 21);
            this._generalSortModeComboBox.TabIndex = 1;
            this._generalSortModeComboBox.SelectedValueChanged += new System.EventHandler(this.OnGeneralSortModeComboBox_SelectedValueChanged);
            // 
            // _generalSortingLabel
            // 
            this._generalSortingLabel.Appearance.Options.UseTextOptions = true;
            this._generalSortingLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this._generalSortingLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._generalSortingLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._generalSortingLabel.Location = new System.Drawing.Point(3, 3);
            this._generalSortingLabel.MaximumSize = new System.Drawing.Size(0, 27);
            this._generalSortingLabel.Name = "_generalSortingLabel";
            this._generalSortingLabel.Size = new System.Drawing.Size(121, 21);
            this._generalSortingLabel.TabIndex = 2;
            this._generalSortingLabel.Text = "ResXX:Top Level Sorting:";
            // 
            // _lblGeneralFilter
            // 
            this._lblGeneralFilter.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._lblGeneralFilter.Appearance.Options.UseFont = true;
            this._lblGeneralFilter.Appearance.Options.UseTextOptions = true;
            this._lblGeneralFilter.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this._lblGeneralFilter.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._lblGeneralFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblGeneralFilter.Location = new System.Drawing.Point(3, 27);
            this._lblGeneralFilter.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._lblGeneralFilter.MaximumSize = new System.Drawing.Size(0, 27);
            this._lblGeneralFilter.Name = "_lblGeneralFilter";
            this._lblGeneralFilter.Size = new System.Drawing.Size(121, 26);
            this._lblGeneralFilter.TabIndex = 3;
            this._lblGeneralFilter.Text = "ResXX:Filter:";
            // 
            // _bteGeneralFilter
            // 
            this._tlpOptionsLayout.SetColumnSpan(this._bteGeneralFilter, 2);
            this._bteGeneralFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._bteGeneralFilter.EditValue = "ResXX:";
            this._bteGeneralFilter.Location = new System.Drawing.Point(130, 30);
            this._bteGeneralFilter.Name = "_bteGeneralFilter";
            this._bteGeneralFilter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._bteGeneralFilter.Properties.ValidateOnEnterKey = true;
            this._bteGeneralFilter.Size = new System.Drawing.Size(243, 20);
            this._bteGeneralFilter.TabIndex = 4;
            this._bteGeneralFilter.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnGeneralFilter_ButtonClick);
            this._bteGeneralFilter.EditValueChanged += new System.EventHandler(this.OnGeneralFilter_EditValueChanged);
            this._bteGeneralFilter.Validating += new System.ComponentModel.CancelEventHandler(this.OnGeneralFilter_Validating);
            // 
            // _tlpMoveButtonsRow
            // 
            this._tlpMoveButtonsRow.AutoSize = true;
            this._tlpMoveButtonsRow.ColumnCount = 5;
            this._tlpMoveButtonsRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpMoveButtonsRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpMoveButtonsRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpMoveButtonsRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpMoveButtonsRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMoveButtonsRow.Controls.Add(this._btnMoveBottomClass, 3, 0);
            this._tlpMoveButtonsRow.Controls.Add(this._btnMoveTopClass, 0, 0);
            this._tlpMoveButtonsRow.Controls.Add(this._btnMoveDownClass, 2, 0);
            this._tlpMoveButtonsRow.Controls.Add(this._btnMoveUpClass, 1, 0);
            this._tlpMoveButtonsRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpMoveButtonsRow.Location = new System.Drawing.Point(65, 0);
            this._tlpMoveButtonsRow.Margin = new System.Windows.Forms.Padding(0);
            this._tlpMoveButtonsRow.Name = "_tlpMoveButtonsRow";
            this._tlpMoveButtonsRow.RowCount = 1;
            this._tlpMoveButtonsRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMoveButtonsRow.Size = new System.Drawing.Size(709, 20);
            this._tlpMoveButtonsRow.TabIndex = 10;
            // 
            // _btnMoveBottomClass
            // 
            this._btnMoveBottomClass.AutoSize = false;
            this._btnMoveBottomClass.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btnMoveBottomClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnMoveBottomClass.Location = new System.Drawing.Point(155, 0);
            this._btnMoveBottomClass.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._btnMoveBottomClass.Name = "_btnMoveBottomClass";
            this._btnMoveBottomClass.Size = new System.Drawing.Size(49, 20);
            this._btnMoveBottomClass.TabIndex = 3;
            this._btnMoveBottomClass.Text = "ResXX:B";
            this._btnMoveBottomClass.Click += new System.EventHandler(this.OnBottomBtn_Click);
            // 
            // _btnMoveTopClass
            // 
            this._btnMoveTopClass.AutoSize = false;
            this._btnMoveTopClass.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btnMoveTopClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnMoveTopClass.Location = new System.Drawing.Point(3, 0);
            this._btnMoveTopClass.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this._btnMoveTopClass.Name = "_btnMoveTopClass";
            this._btnMoveTopClass.Size = new System.Drawing.Size(49, 20);
            this._btnMoveTopClass.TabIndex = 2;
            this._btnMoveTopClass.Text = "ResXX:T";
            this._btnMoveTopClass.Click += new System.EventHandler(this.OnTopBtn_Click);
            // 
            // _btnMoveDownClass
            // 
            this._btnMoveDownClass.AutoSize = false;
            this._btnMoveDownClass.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btnMoveDownClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnMoveDownClass.Location = new System.Drawing.Point(105, 0);
            this._btnMoveDownClass.Margin = new System.Windows.Forms.Padding(0);
            this._btnMoveDownClass.Name = "_btnMoveDownClass";
            this._btnMoveDownClass.Size = new System.Drawing.Size(50, 20);
            this._btnMoveDownClass.TabIndex = 1;
            this._btnMoveDownClass.Text = "ResXX:D";
            this._btnMoveDownClass.Click += new System.EventHandler(this.OnDownBtn_Click);
            // 
            // _btnMoveUpClass
            // 
            this._btnMoveUpClass.AutoSize = false;
            this._btnMoveUpClass.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btnMoveUpClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnMoveUpClass.Location = new System.Drawing.Point(52, 0);
            this._btnMoveUpClass.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._btnMoveUpClass.Name = "_btnMoveUpClass";
            this._btnMoveUpClass.Size = new System.Drawing.Size(50, 20);
            this._btnMoveUpClass.TabIndex = 0;
            this._btnMoveUpClass.Text = "ResXX:U";
            this._btnMoveUpClass.Click += new System.EventHandler(this.OnUpBtn_Click);
            // 
            // _classAnnoDataGrid
            // 
            this._classAnnoDataGrid.AllowUserToAddRows = false;
            this._classAnnoDataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._classAnnoDataGrid.ColumnHeadersHeight = 45;
            this._classAnnoDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this._classAnnoDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._classNameGridColumn,
            this._AnnotationStyleName,
            this._Offset,
            this._Gap,
            this._OrderByLevel1,
            this._Reverselevel1,
            this._Orderbylevel2,
            this._Reverselevel2,
            this._classFilterGridColumn});
            this._classAnnoDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._classAnnoDataGrid.Location = new System.Drawing.Point(68, 23);
            this._classAnnoDataGrid.Name = "_classAnnoDataGrid";
            this._classAnnoDataGrid.RowHeadersWidth = 30;
            this._classAnnoDataGrid.Size = new System.Drawing.Size(703, 355);
            this._classAnnoDataGrid.TabIndex = 4;
            this._classAnnoDataGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnClassAnnoDGV_CellClick);
            this._classAnnoDataGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridView_ClassAnnoDGV_CellDoubleClick);
            this._classAnnoDataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridView_ClassAnnoDGV_CellEndEdit);
            this._classAnnoDataGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.OnDataGridView_ClassAnnoDGV_CellFormatting);
            this._classAnnoDataGrid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.OnDataGridView_ClassAnnoDGV_CellValidating);
            this._classAnnoDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridView_CellValueChanged);
            this._classAnnoDataGrid.CurrentCellDirtyStateChanged += new System.EventHandler(this.OnDataGridView_CurrentCellDirtyStateChanged);
            this._classAnnoDataGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.OnDataGridView_ClassAnnoDGV_DataError);
            this._classAnnoDataGrid.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.OnDataGridView_UserDeletedRow);
            // 
            // _classNameGridColumn
            // 
            this._classNameGridColumn.FillWeight = 93.44457F;
            this._classNameGridColumn.HeaderText = "ResXX:Class Name";
            this._classNameGridColumn.Name = "_classNameGridColumn";
            this._classNameGridColumn.ReadOnly = true;
            this._classNameGridColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _AnnotationStyleName
            // 
            this._AnnotationStyleName.FillWeight = 120F;
            this._AnnotationStyleName.HeaderText = "ResXX:Annotation Style Name";
            this._AnnotationStyleName.Name = "_AnnotationStyleName";
            this._AnnotationStyleName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // _Offset
            // 
            this._Offset.FillWeight = 70F;
            this._Offset.HeaderText = "ResXX:Offset";
            this._Offset.Name = "_Offset";
            this._Offset.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _Gap
            // 
            this._Gap.FillWeight = 70F;
            this._Gap.HeaderText = "ResXX:Gap";
            this._Gap.Name = "_Gap";
            this._Gap.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _OrderByLevel1
            // 
            this._OrderByLevel1.FillWeight = 110F;
            this._OrderByLevel1.HeaderText = "ResXX:Order by level 1";
            this._OrderByLevel1.Name = "_OrderByLevel1";
            // 
            // _Reverselevel1
            // 
            this._Reverselevel1.FillWeight = 93.44457F;
            this._Reverselevel1.HeaderText = "ResXX:Reverse level 1";
            this._Reverselevel1.Name = "_Reverselevel1";
            // 
            // _Orderbylevel2
            // 
            this._Orderbylevel2.FillWeight = 110F;
            this._Orderbylevel2.HeaderText = "ResXX:Order by level 2";
            this._Orderbylevel2.Name = "_Orderbylevel2";
            // 
            // _Reverselevel2
            // 
            this._Reverselevel2.FillWeight = 93.44457F;
            this._Reverselevel2.HeaderText = "ResXX:Reverse level 2";
            this._Reverselevel2.Name = "_Reverselevel2";
            // 
            // _classFilterGridColumn
            // 
            this._classFilterGridColumn.HeaderText = "ResXX:Filter";
            this._classFilterGridColumn.Name = "_classFilterGridColumn";
            this._classFilterGridColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this._classFilterGridColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _toolTipController
            // 
            this._toolTipController.AllowHtmlText = true;
            // 
            // _sccMainLaut
            // 
            this._sccMainLaut.Dock = System.Windows.Forms.DockStyle.Fill;
            this._sccMainLaut.Location = new System.Drawing.Point(0, 0);
            this._sccMainLaut.Name = "_sccMainLaut";
            // 
            // _sccMainLaut.Panel1
            // 
            this._sccMainLaut.Panel1.AutoScroll = true;
            this._sccMainLaut.Panel1.Controls.Add(this._tvcClassTree);
            this._sccMainLaut.Panel1.MinSize = 200;
            this._sccMainLaut.Panel1.Padding = new System.Windows.Forms.Padding(10, 10, 3, 10);
            this._sccMainLaut.Panel1.Text = "ResXX:Panel1";
            // 
            // _sccMainLaut.Panel2
            // 
            this._sccMainLaut.Panel2.Controls.Add(this._tlpDataLayout);
            this._sccMainLaut.Panel2.Padding = new System.Windows.Forms.Padding(3, 10, 10, 10);
            this._sccMainLaut.Panel2.Text = "ResXX:Panel2";
            this._sccMainLaut.Size = new System.Drawing.Size(992, 454);
            this._sccMainLaut.SplitterPosition = 200;
            this._sccMainLaut.TabIndex = 12;
            // 
            // ClassWizardPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._sccMainLaut);
            this.Name = "ClassWizardPage";
            this.Size = new System.Drawing.Size(992, 454);
            this._tlpDataLayout.ResumeLayout(false);
            this._tlpDataLayout.PerformLayout();
            this._tlpAddRemoveButtonsColumn.ResumeLayout(false);
            this._tlpAddRemoveButtonsColumn.PerformLayout();
            this._tlpAddRemButtonRow.ResumeLayout(false);
            this._tlpAddRemButtonRow.PerformLayout();
            this._tlpOptionsLayout.ResumeLayout(false);
            this._tlpOptionsLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bteGeneralFilter.Properties)).EndInit();
            this._tlpMoveButtonsRow.ResumeLayout(false);
            this._tlpMoveButtonsRow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._classAnnoDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._sccMainLaut.Panel1)).EndInit();
            this._sccMainLaut.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._sccMainLaut.Panel2)).EndInit();
            this._sccMainLaut.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._sccMainLaut)).EndInit();
            this._sccMainLaut.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView _tvcClassTree;
        private System.Windows.Forms.DataGridView _classAnnoDataGrid;
        private System.Windows.Forms.ComboBox _generalSortPropertyComboBox;
        private System.Windows.Forms.ComboBox _generalSortModeComboBox;
        private DevExpress.XtraEditors.SimpleButton _btnMoveUpClass;
        private DevExpress.XtraEditors.SimpleButton _btnMoveDownClass;
        private DevExpress.XtraEditors.SimpleButton _btnRemove;
        private DevExpress.XtraEditors.SimpleButton _btnAdd;
        private DevExpress.XtraEditors.LabelControl _generalSortingLabel;
        private DevExpress.XtraEditors.LabelControl _lblGeneralFilter;
        private DevExpress.XtraEditors.ButtonEdit _bteGeneralFilter;
        private DevExpress.Utils.ToolTipController _toolTipController;
        private DevExpress.XtraEditors.SimpleButton _btnMoveBottomClass;
        private DevExpress.XtraEditors.SimpleButton _btnMoveTopClass;
        private DevExpress.XtraEditors.SplitContainerControl _sccMainLaut;
        private System.Windows.Forms.TableLayoutPanel _tlpAddRemButtonRow;
        private System.Windows.Forms.TableLayoutPanel _tlpMoveButtonsRow;
        private System.Windows.Forms.TableLayoutPanel _tlpDataLayout;
        private System.Windows.Forms.TableLayoutPanel _tlpAddRemoveButtonsColumn;
        private System.Windows.Forms.TableLayoutPanel _tlpOptionsLayout;
        private System.Windows.Forms.DataGridViewTextBoxColumn _classNameGridColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn _AnnotationStyleName;
        private System.Windows.Forms.DataGridViewTextBoxColumn _Offset;
        private System.Windows.Forms.DataGridViewTextBoxColumn _Gap;
        private System.Windows.Forms.DataGridViewComboBoxColumn _OrderByLevel1;
        private System.Windows.Forms.DataGridViewComboBoxColumn _Reverselevel1;
        private System.Windows.Forms.DataGridViewComboBoxColumn _Orderbylevel2;
        private System.Windows.Forms.DataGridViewComboBoxColumn _Reverselevel2;
        private System.Windows.Forms.DataGridViewTextBoxColumn _classFilterGridColumn;
    }
}
