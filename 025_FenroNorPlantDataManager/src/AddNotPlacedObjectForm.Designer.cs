namespace FenroNor.PlantDataManager
{
    partial class AddNotPlacedObjectForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Button to add the new not placed object.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton _btnAdd;

        /// <summary>
        /// Button to close the dialog.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton _btnClose;

        /// <summary>
        /// Label to display the line for Class selection.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl _lblSelectClass;

        /// <summary>
        /// Table layout panel for the main content.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel _tlpMain;

        /// <summary>
        /// Label to display the line for the number of objects.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl _lblCounter;

        /// <summary>
        /// Check box to jump to the newly created object(s).
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _chbJumpToNewObject;
        
        /// <summary>
        /// Table layout panel for the buttons.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel _tlpButtonRow;

        /// <summary>
        /// Button to add the new object and close the dialog.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton _btnAddAndClose;

        /// <summary>
        /// Label to display the "owner" line.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl _lbkOwner;

        /// <summary>
        /// Label to display the name of the owner.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl _lblOwnerName;

        /// <summary>
        /// Table layout panel for the owner line.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel _tlpOwner;

        /// <summary>
        /// Table layout panel for the counter line.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel _tlbCounter;
        
        /// <summary>
        /// Tree view to display the classes.
        /// </summary>
        private FenroNor.DevExpressUtils.TreeListFindControl _tlvClasses;
        
        /// <summary>
        /// Column for the tree list.
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tlcMain;
        
        /// <summary>
        /// "Count" spin edit.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit _speCounter;
        
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _btnAdd = new DevExpress.XtraEditors.SimpleButton();
            _btnClose = new DevExpress.XtraEditors.SimpleButton();
            _lblSelectClass = new DevExpress.XtraEditors.LabelControl();
            _tlpMain = new System.Windows.Forms.TableLayoutPanel();
            _chbJumpToNewObject = new DevExpress.XtraEditors.CheckEdit();
            _tlpButtonRow = new System.Windows.Forms.TableLayoutPanel();
            _btnAddAndClose = new DevExpress.XtraEditors.SimpleButton();
            _tlpOwner = new System.Windows.Forms.TableLayoutPanel();
            _lblOwnerName = new DevExpress.XtraEditors.LabelControl();
            _lbkOwner = new DevExpress.XtraEditors.LabelControl();
            _tlbCounter = new System.Windows.Forms.TableLayoutPanel();
            _lblCounter = new DevExpress.XtraEditors.LabelControl();
            _speCounter = new DevExpress.XtraEditors.SpinEdit();
            _tlvClasses = new FenroNor.DevExpressUtils.TreeListFindControl();
            _tlcMain = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            _tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_chbJumpToNewObject.Properties).BeginInit();
            _tlpButtonRow.SuspendLayout();
            _tlpOwner.SuspendLayout();
            _tlbCounter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_speCounter.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_tlvClasses).BeginInit();
            SuspendLayout();
            // 
            // _btnAdd
            // 
            _btnAdd.AutoSize = false;
            _btnAdd.Dock = System.Windows.Forms.DockStyle.Fill;
            _btnAdd.Location = new System.Drawing.Point(111, 0);
            _btnAdd.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            _btnAdd.MinimumSize = new System.Drawing.Size(100, 23);
            _btnAdd.Name = "_btnAdd";
            _btnAdd.Size = new System.Drawing.Size(100, 23);
            _btnAdd.TabIndex = 1;
            _btnAdd.Text = "ResXX:Add";
            _btnAdd.Click += OnAddObjectBtn_Click;
            // 
            // _btnClose
            // 
            _btnClose.AutoSize = false;
            _btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _btnClose.Dock = System.Windows.Forms.DockStyle.Fill;
            _btnClose.Location = new System.Drawing.Point(339, 0);
            _btnClose.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            _btnClose.MinimumSize = new System.Drawing.Size(100, 23);
            _btnClose.Name = "_btnClose";
            _btnClose.Size = new System.Drawing.Size(100, 23);
            _btnClose.TabIndex = 3;
            _btnClose.Text = "ResXX:Close";
            _btnClose.Click += OnCloseBtn_Click;
            // 
            // _lblSelectClass
            // 
            _lblSelectClass.Dock = System.Windows.Forms.DockStyle.Fill;
            _lblSelectClass.Location = new System.Drawing.Point(10, 41);
            _lblSelectClass.Margin = new System.Windows.Forms.Padding(0);
            _lblSelectClass.MinimumSize = new System.Drawing.Size(40, 21);
            _lblSelectClass.Name = "_lblSelectClass";
            _lblSelectClass.Size = new System.Drawing.Size(439, 21);
            _lblSelectClass.TabIndex = 4;
            _lblSelectClass.Text = "ResXX:Select class:";
            // 
            // _tlpMain
            // 
            _tlpMain.ColumnCount = 1;
            _tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlpMain.Controls.Add(_lblSelectClass, 0, 1);
            _tlpMain.Controls.Add(_chbJumpToNewObject, 0, 4);
            _tlpMain.Controls.Add(_tlpButtonRow, 0, 5);
            _tlpMain.Controls.Add(_tlpOwner, 0, 0);
            _tlpMain.Controls.Add(_tlbCounter, 0, 3);
            _tlpMain.Controls.Add(_tlvClasses, 0, 2);
            _tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            _tlpMain.Location = new System.Drawing.Point(0, 0);
            _tlpMain.Margin = new System.Windows.Forms.Padding(0);
            _tlpMain.Name = "_tlpMain";
            _tlpMain.Padding = new System.Windows.Forms.Padding(10);
            _tlpMain.RowCount = 6;
            _tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _tlpMain.Size = new System.Drawing.Size(459, 575);
            _tlpMain.TabIndex = 6;
            // 
            // _chbJumpToNewObject
            // 
            _chbJumpToNewObject.Dock = System.Windows.Forms.DockStyle.Fill;
            _chbJumpToNewObject.Location = new System.Drawing.Point(10, 512);
            _chbJumpToNewObject.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            _chbJumpToNewObject.Name = "_chbJumpToNewObject";
            _chbJumpToNewObject.Properties.Caption = "ResXX:Jump to newly created object(s)";
            _chbJumpToNewObject.Size = new System.Drawing.Size(439, 20);
            _chbJumpToNewObject.TabIndex = 7;
            _chbJumpToNewObject.CheckedChanged += OnJumpToNewObjectChkBox_CheckedChanged;
            // 
            // _tlpButtonRow
            // 
            _tlpButtonRow.AutoSize = true;
            _tlpButtonRow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tlpButtonRow.ColumnCount = 4;
            _tlpButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlpButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlpButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlpButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlpButtonRow.Controls.Add(_btnClose, 3, 0);
            _tlpButtonRow.Controls.Add(_btnAddAndClose, 2, 0);
            _tlpButtonRow.Controls.Add(_btnAdd, 1, 0);
            _tlpButtonRow.Dock = System.Windows.Forms.DockStyle.Fill;
            _tlpButtonRow.Location = new System.Drawing.Point(10, 542);
            _tlpButtonRow.Margin = new System.Windows.Forms.Padding(0);
            _tlpButtonRow.Name = "_tlpButtonRow";
            _tlpButtonRow.RowCount = 1;
            _tlpButtonRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlpButtonRow.Size = new System.Drawing.Size(439, 23);
            _tlpButtonRow.TabIndex = 8;
            // 
            // _btnAddAndClose
            // 
            _btnAddAndClose.AutoSize = false;
            _btnAddAndClose.Dock = System.Windows.Forms.DockStyle.Fill;
            _btnAddAndClose.Location = new System.Drawing.Point(221, 0);
            _btnAddAndClose.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            _btnAddAndClose.MinimumSize = new System.Drawing.Size(100, 23);
            _btnAddAndClose.Name = "_btnAddAndClose";
            _btnAddAndClose.Size = new System.Drawing.Size(108, 23);
            _btnAddAndClose.TabIndex = 4;
            _btnAddAndClose.Text = "ResXX:Add and close";
            _btnAddAndClose.Click += OnAddAndCloseBtn_Click;
            // 
            // _tlpOwner
            // 
            _tlpOwner.AutoSize = true;
            _tlpOwner.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tlpOwner.ColumnCount = 2;
            _tlpOwner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlpOwner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlpOwner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _tlpOwner.Controls.Add(_lblOwnerName, 1, 0);
            _tlpOwner.Controls.Add(_lbkOwner, 0, 0);
            _tlpOwner.Dock = System.Windows.Forms.DockStyle.Fill;
            _tlpOwner.Location = new System.Drawing.Point(10, 10);
            _tlpOwner.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            _tlpOwner.Name = "_tlpOwner";
            _tlpOwner.RowCount = 1;
            _tlpOwner.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpOwner.Size = new System.Drawing.Size(439, 21);
            _tlpOwner.TabIndex = 11;
            // 
            // _lblOwnerName
            // 
            _lblOwnerName.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 0);
            _lblOwnerName.Appearance.Options.UseFont = true;
            _lblOwnerName.Dock = System.Windows.Forms.DockStyle.Fill;
            _lblOwnerName.Location = new System.Drawing.Point(73, 0);
            _lblOwnerName.Margin = new System.Windows.Forms.Padding(0);
            _lblOwnerName.MinimumSize = new System.Drawing.Size(40, 21);
            _lblOwnerName.Name = "_lblOwnerName";
            _lblOwnerName.Size = new System.Drawing.Size(366, 21);
            _lblOwnerName.TabIndex = 10;
            _lblOwnerName.Text = "ResXX:Name";
            // 
            // _lbkOwner
            // 
            _lbkOwner.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            _lbkOwner.Appearance.Options.UseFont = true;
            _lbkOwner.Dock = System.Windows.Forms.DockStyle.Fill;
            _lbkOwner.Location = new System.Drawing.Point(0, 0);
            _lbkOwner.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            _lbkOwner.MinimumSize = new System.Drawing.Size(40, 21);
            _lbkOwner.Name = "_lbkOwner";
            _lbkOwner.Size = new System.Drawing.Size(70, 21);
            _lbkOwner.TabIndex = 9;
            _lbkOwner.Text = "ResXX:Owner:";
            // 
            // _tlbCounter
            // 
            _tlbCounter.AutoSize = true;
            _tlbCounter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tlbCounter.ColumnCount = 3;
            _tlbCounter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlbCounter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlbCounter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlbCounter.Controls.Add(_lblCounter, 0, 0);
            _tlbCounter.Controls.Add(_speCounter, 1, 0);
            _tlbCounter.Dock = System.Windows.Forms.DockStyle.Fill;
            _tlbCounter.Location = new System.Drawing.Point(10, 481);
            _tlbCounter.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            _tlbCounter.Name = "_tlbCounter";
            _tlbCounter.RowCount = 1;
            _tlbCounter.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlbCounter.Size = new System.Drawing.Size(439, 21);
            _tlbCounter.TabIndex = 12;
            // 
            // _lblCounter
            // 
            _lblCounter.Dock = System.Windows.Forms.DockStyle.Fill;
            _lblCounter.Location = new System.Drawing.Point(0, 0);
            _lblCounter.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            _lblCounter.MinimumSize = new System.Drawing.Size(40, 21);
            _lblCounter.Name = "_lblCounter";
            _lblCounter.Size = new System.Drawing.Size(67, 21);
            _lblCounter.TabIndex = 5;
            _lblCounter.Text = "ResXX:Count:";
            // 
            // _speCounter
            // 
            _speCounter.Dock = System.Windows.Forms.DockStyle.Fill;
            _speCounter.EditValue = new decimal(new int[] { 1, 0, 0, 0 });
            _speCounter.Location = new System.Drawing.Point(70, 0);
            _speCounter.Margin = new System.Windows.Forms.Padding(0);
            _speCounter.Name = "_speCounter";
            _speCounter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            _speCounter.Properties.IsFloatValue = false;
            _speCounter.Properties.MaskSettings.Set("mask", "N00");
            _speCounter.Properties.MaskSettings.Set("autoHideDecimalSeparator", true);
            _speCounter.Properties.MaskSettings.Set("hideInsignificantZeros", true);
            _speCounter.Properties.MaxValue = new decimal(new int[] { 99999, 0, 0, 0 });
            _speCounter.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            _speCounter.Properties.UseMaskAsDisplayFormat = true;
            _speCounter.Size = new System.Drawing.Size(50, 20);
            _speCounter.TabIndex = 7;
            // 
            // _tlvClasses
            // 
            _tlvClasses.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { _tlcMain });
            _tlvClasses.Dock = System.Windows.Forms.DockStyle.Fill;
            _tlvClasses.ExpandTreeBeforeSearch = false;
            _tlvClasses.Location = new System.Drawing.Point(10, 62);
            _tlvClasses.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            _tlvClasses.Name = "_tlvClasses";
            _tlvClasses.OptionsBehavior.AllowExpandOnDblClick = false;
            _tlvClasses.OptionsBehavior.Editable = false;
            _tlvClasses.OptionsFilter.ExpandNodesOnFiltering = true;
            _tlvClasses.OptionsFilter.ShowAllValuesInFilterPopup = true;
            _tlvClasses.OptionsFind.AllowIncrementalSearch = true;
            _tlvClasses.OptionsFind.AlwaysVisible = true;
            _tlvClasses.OptionsFind.ExpandNodesOnIncrementalSearch = true;
            _tlvClasses.OptionsFind.FindMode = DevExpress.XtraTreeList.FindMode.Always;
            _tlvClasses.OptionsFind.ShowClearButton = false;
            _tlvClasses.OptionsFind.ShowCloseButton = false;
            _tlvClasses.OptionsFind.ShowFindButton = false;
            _tlvClasses.OptionsMenu.EnableColumnMenu = false;
            _tlvClasses.OptionsMenu.EnableFooterMenu = false;
            _tlvClasses.OptionsMenu.ShowExpandCollapseItems = false;
            _tlvClasses.OptionsNavigation.MoveOnEdit = false;
            _tlvClasses.OptionsSelection.EnableAppearanceFocusedCell = false;
            _tlvClasses.OptionsSelection.MultiSelectMode = DevExpress.XtraTreeList.TreeListMultiSelectMode.RowSelect;
            _tlvClasses.OptionsSelection.SelectNodesOnRightClick = true;
            _tlvClasses.OptionsSelection.UseIndicatorForSelection = true;
            _tlvClasses.OptionsView.ShowBandsMode = DevExpress.Utils.DefaultBoolean.True;
            _tlvClasses.OptionsView.ShowColumns = false;
            _tlvClasses.OptionsView.ShowHorzLines = false;
            _tlvClasses.OptionsView.ShowIndicator = false;
            _tlvClasses.OptionsView.ShowVertLines = false;
            _tlvClasses.Size = new System.Drawing.Size(439, 409);
            _tlvClasses.TabIndex = 13;
            _tlvClasses.UseOnOffToggle = false;
            _tlvClasses.SelectionChanged += OnClassTreeView_SelectionChanged;
            _tlvClasses.MouseDoubleClick += OnTreeList_MouseDoubleClick;
            // 
            // _tlcMain
            // 
            _tlcMain.Caption = "_tlcMain";
            _tlcMain.FieldName = "_tlcMain";
            _tlcMain.Name = "_tlcMain";
            _tlcMain.Visible = true;
            _tlcMain.VisibleIndex = 0;
            // 
            // AddNotPlacedObjectForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = _btnClose;
            ClientSize = new System.Drawing.Size(459, 575);
            Controls.Add(_tlpMain);
            DoubleBuffered = true;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            HelpButton = true;
            IconOptions.ShowIcon = false;
            MinimumSize = new System.Drawing.Size(400, 400);
            Name = "AddNotPlacedObjectForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "ResXX:Add Not Placed Object";
            FormClosing += OnFormClosing;
            HelpRequested += OnAddNotPlacedObjectForm_HelpRequested;
            HelpButtonClicked += OnAddNotPlacedObjectForm_HelpButtonClicked;
            _tlpMain.ResumeLayout(false);
            _tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_chbJumpToNewObject.Properties).EndInit();
            _tlpButtonRow.ResumeLayout(false);
            _tlpButtonRow.PerformLayout();
            _tlpOwner.ResumeLayout(false);
            _tlpOwner.PerformLayout();
            _tlbCounter.ResumeLayout(false);
            _tlbCounter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_speCounter.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_tlvClasses).EndInit();
            ResumeLayout(false);

        }

        #endregion
    }
}
