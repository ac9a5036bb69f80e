using System.ComponentModel;
using DevExpress.XtraEditors;

namespace FenroNor.PlantSpecDriven;

partial class AttributeFlowTaskListForm
{
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this._closeBtn = new SimpleButton();
        this._treeView = new System.Windows.Forms.TreeView();
        this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        this._dataGridView = new System.Windows.Forms.DataGridView();
        this._plsTagColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this._propertyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this._oldValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this._newValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this._descriptionLbl = new System.Windows.Forms.Label();
        this._infoLbl = new System.Windows.Forms.Label();
        this._chkNoDialogForAttributeFlowTaskList = new System.Windows.Forms.CheckBox();
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this._runAttribFlowBtn = new SimpleButton();
        this._tableLayoutPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
        this.tableLayoutPanel1.SuspendLayout();
        this.SuspendLayout();
        //
        // _closeBtn
        //
        this._closeBtn.AutoSize = false;
        this._closeBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        this._closeBtn.Location = new System.Drawing.Point(399, 0);
        this._closeBtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
        this._closeBtn.MinimumSize = new System.Drawing.Size(120, 0);
        this._closeBtn.Name = "_closeBtn";
        this._closeBtn.Size = new System.Drawing.Size(120, 27);
        this._closeBtn.TabIndex = 2;
        this._closeBtn.Text = "Close";
        this._closeBtn.Click += OnCloseBtn_Click;
        //
        // _treeView
        //
        this._treeView.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)); ;
        this._treeView.HideSelection = false;
        this._treeView.Location = new System.Drawing.Point(1, 24);
        this._treeView.Margin = new System.Windows.Forms.Padding(1);
        this._treeView.Name = "_treeView";
        this._treeView.Size = new System.Drawing.Size(152, 203);
        this._treeView.TabIndex = 3;
        this._treeView.AfterSelect += OnTreeView_AfterSelect;
        this._treeView.NodeMouseDoubleClick += OnTreeView_NodeMouseDoubleClick;
        //
        // _tableLayoutPanel
        //
        this._tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)); ;
        this._tableLayoutPanel.ColumnCount = 2;
        this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
        this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
        this._tableLayoutPanel.Controls.Add(this._treeView, 0, 1);
        this._tableLayoutPanel.Controls.Add(this._dataGridView, 1, 1);
        this._tableLayoutPanel.Controls.Add(this._descriptionLbl, 0, 0);
        this._tableLayoutPanel.Controls.Add(this._infoLbl, 0, 2);
        this._tableLayoutPanel.Controls.Add(this._chkNoDialogForAttributeFlowTaskList, 0, 3);
        this._tableLayoutPanel.Location = new System.Drawing.Point(5, 4);
        this._tableLayoutPanel.Name = "_tableLayoutPanel";
        this._tableLayoutPanel.RowCount = 4;
        this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._tableLayoutPanel.Size = new System.Drawing.Size(514, 267);
        this._tableLayoutPanel.TabIndex = 4;
        //
        // _dataGridView
        //
        this._dataGridView.AllowUserToAddRows = false;
        this._dataGridView.AllowUserToDeleteRows = false;
        this._dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this._dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this._plsTagColumn, this._propertyColumn, this._oldValueColumn, this._newValueColumn });
        this._dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
        this._dataGridView.Location = new System.Drawing.Point(155, 24);
        this._dataGridView.Margin = new System.Windows.Forms.Padding(1);
        this._dataGridView.Name = "_dataGridView";
        this._dataGridView.ReadOnly = true;
        this._dataGridView.RowHeadersVisible = false;
        this._dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this._dataGridView.Size = new System.Drawing.Size(358, 203);
        this._dataGridView.TabIndex = 4;
        this._dataGridView.CellDoubleClick += OnDataGridView_CellDoubleClick;
        //
        // _plsTagColumn
        //
        this._plsTagColumn.HeaderText = "Pipe line segment";
        this._plsTagColumn.Name = "_plsTagColumn";
        this._plsTagColumn.ReadOnly = true;
        //
        // _propertyColumn
        //
        this._propertyColumn.HeaderText = "Property";
        this._propertyColumn.Name = "_propertyColumn";
        this._propertyColumn.ReadOnly = true;
        //
        // _oldValueColumn
        //
        this._oldValueColumn.HeaderText = "Old value";
        this._oldValueColumn.Name = "_oldValueColumn";
        this._oldValueColumn.ReadOnly = true;
        //
        // _newValueColumn
        //
        this._newValueColumn.HeaderText = "New value";
        this._newValueColumn.Name = "_newValueColumn";
        this._newValueColumn.ReadOnly = true;
        //
        // _descriptionLbl
        //
        this._tableLayoutPanel.SetColumnSpan(this._descriptionLbl, 2);
        this._descriptionLbl.AutoSize = true;
        this._descriptionLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        this._descriptionLbl.Location = new System.Drawing.Point(3, 5);
        this._descriptionLbl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
        this._descriptionLbl.Name = "_descriptionLbl";
        this._descriptionLbl.Size = new System.Drawing.Size(508, 13);
        this._descriptionLbl.TabIndex = 5;
        this._descriptionLbl.Text = "The following attribute flow tasks are stored for drawing '{0}':";
        //
        // _infoLbl
        //
        this._tableLayoutPanel.SetColumnSpan(this._infoLbl, 2);
        this._infoLbl.AutoSize = true;
        this._infoLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        this._infoLbl.Location = new System.Drawing.Point(3, 231);
        this._infoLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
        this._infoLbl.Name = "_infoLbl";
        this._infoLbl.Size = new System.Drawing.Size(508, 13);
        this._infoLbl.TabIndex = 6;
        this._infoLbl.Text = "Double-Click zooms onto object!";
        //
        // _chkNoDialogForAttributeFlowTaskList
        //
        this._tableLayoutPanel.SetColumnSpan(this._chkNoDialogForAttributeFlowTaskList, 2);
        this._chkNoDialogForAttributeFlowTaskList.AutoSize = true;
        this._chkNoDialogForAttributeFlowTaskList.Dock = System.Windows.Forms.DockStyle.Fill;
        this._chkNoDialogForAttributeFlowTaskList.Location = new System.Drawing.Point(3, 247);
        this._chkNoDialogForAttributeFlowTaskList.Name = "_chkNoDialogForAttributeFlowTaskList";
        this._chkNoDialogForAttributeFlowTaskList.Size = new System.Drawing.Size(508, 17);
        this._chkNoDialogForAttributeFlowTaskList.TabIndex = 7;
        this._chkNoDialogForAttributeFlowTaskList.Text = "Do not show this dialog again when opening a drawing";
        this._chkNoDialogForAttributeFlowTaskList.UseVisualStyleBackColor = true;
        //
        // tableLayoutPanel1
        //
        this.tableLayoutPanel1.ColumnCount = 3;
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel1.Controls.Add(this._closeBtn, 2, 0);
        this.tableLayoutPanel1.Controls.Add(this._runAttribFlowBtn, 1, 0);
        this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 274);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.RowCount = 1;
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.Size = new System.Drawing.Size(522, 30);
        this.tableLayoutPanel1.TabIndex = 5;
        //
        // _runAttribFlowBtn
        //
        this._runAttribFlowBtn.AutoSize = false;
        this._runAttribFlowBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        this._runAttribFlowBtn.Location = new System.Drawing.Point(273, 0);
        this._runAttribFlowBtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
        this._runAttribFlowBtn.MinimumSize = new System.Drawing.Size(120, 0);
        this._runAttribFlowBtn.Name = "_runAttribFlowBtn";
        this._runAttribFlowBtn.Size = new System.Drawing.Size(120, 27);
        this._runAttribFlowBtn.TabIndex = 3;
        this._runAttribFlowBtn.Text = "Run attribute flow";
        this._runAttribFlowBtn.Click += OnRunAttribFlowBtn_Click;
        //
        // AttributeFlowTaskListForm
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(522, 304);
        this.Controls.Add(this.tableLayoutPanel1);
        this.Controls.Add(this._tableLayoutPanel);
        this.FormClosing += AttributeFlowTaskListForm_FormClosing;
        this.HelpButton = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = FormAlias;
        this.ShowInTaskbar = false;
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        this.Text = "Attribute flow tasks";

        this.HelpButtonClicked += OnAttributeFlowTaskListForm_HelpButtonClicked;
        this.HelpRequested += OnAttributeFlowTaskListForm_HelpRequested;

        this._tableLayoutPanel.ResumeLayout(false);
        this._tableLayoutPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.ResumeLayout(false);
    }

    private IContainer components = null;
    private SimpleButton _closeBtn;
    private System.Windows.Forms.TreeView _treeView;
    private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
    private System.Windows.Forms.DataGridView _dataGridView;
    private System.Windows.Forms.DataGridViewTextBoxColumn _plsTagColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn _propertyColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn _oldValueColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn _newValueColumn;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private SimpleButton _runAttribFlowBtn;
    private System.Windows.Forms.Label _descriptionLbl;
    private System.Windows.Forms.Label _infoLbl;
    private System.Windows.Forms.CheckBox _chkNoDialogForAttributeFlowTaskList;
}
