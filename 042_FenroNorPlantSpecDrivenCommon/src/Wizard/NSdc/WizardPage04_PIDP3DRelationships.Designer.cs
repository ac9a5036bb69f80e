namespace FenroNor.PlantSpecDrivenCommon.Wizard.NSdc
{
  partial class WizardPage04_PIDP3DRelationships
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
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this._deletePnPIDPropBtn = new DevExpress.XtraEditors.SimpleButton();
      this._pidPnPID_PropLbl = new System.Windows.Forms.Label();
      this._pid3DMapLbl = new System.Windows.Forms.Label();
      this._pid_pnpid_propCombo = new System.Windows.Forms.ComboBox();
      this._mapDgv = new System.Windows.Forms.DataGridView();
      this._pidPropertyGridColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this._p3dPropertyGridColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this._mapGridColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this._useForInconsistencyGridColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this._updateTypeGridColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this._tableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._mapDgv)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // _tableLayoutPanel
      // 
      this._tableLayoutPanel.AutoSize = true;
      this._tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._tableLayoutPanel.ColumnCount = 4;
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 168F));
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanel.Controls.Add(this._deletePnPIDPropBtn, 2, 0);
      this._tableLayoutPanel.Controls.Add(this._pidPnPID_PropLbl, 0, 0);
      this._tableLayoutPanel.Controls.Add(this._pid3DMapLbl, 0, 1);
      this._tableLayoutPanel.Controls.Add(this._pid_pnpid_propCombo, 1, 0);
      this._tableLayoutPanel.Controls.Add(this._mapDgv, 0, 2);
      this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this._tableLayoutPanel.Name = "_tableLayoutPanel";
      this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(3);
      this._tableLayoutPanel.RowCount = 3;
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanel.Size = new System.Drawing.Size(453, 380);
      this._tableLayoutPanel.TabIndex = 0;
      // 
      // _deletePnPIDPropBtn
      // 
      this._deletePnPIDPropBtn.Dock = System.Windows.Forms.DockStyle.Left;
      this._deletePnPIDPropBtn.Location = new System.Drawing.Point(339, 6);
      this._deletePnPIDPropBtn.Name = "_deletePnPIDPropBtn";
      this._deletePnPIDPropBtn.Size = new System.Drawing.Size(33, 21);
      this._deletePnPIDPropBtn.TabIndex = 31;
      this._deletePnPIDPropBtn.Click += new System.EventHandler(this.OnDeletePnPIDPropBtn_Click);
      // 
      // _pidPnPID_PropLbl
      // 
      this._pidPnPID_PropLbl.AutoSize = true;
      this._pidPnPID_PropLbl.Dock = System.Windows.Forms.DockStyle.Fill;
      this._pidPnPID_PropLbl.Location = new System.Drawing.Point(6, 10);
      this._pidPnPID_PropLbl.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
      this._pidPnPID_PropLbl.Name = "_pidPnPID_PropLbl";
      this._pidPnPID_PropLbl.Size = new System.Drawing.Size(162, 20);
      this._pidPnPID_PropLbl.TabIndex = 0;
      this._pidPnPID_PropLbl.Text = "P&&ID PnPID Property";
      // 
      // _pid3DMapLbl
      // 
      this._pid3DMapLbl.AutoSize = true;
      this._pid3DMapLbl.Dock = System.Windows.Forms.DockStyle.Fill;
      this._pid3DMapLbl.Location = new System.Drawing.Point(6, 35);
      this._pid3DMapLbl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
      this._pid3DMapLbl.Name = "_pid3DMapLbl";
      this._pid3DMapLbl.Size = new System.Drawing.Size(162, 19);
      this._pid3DMapLbl.TabIndex = 3;
      this._pid3DMapLbl.Text = "P&&ID <--> 3D Mapping";
      // 
      // _pid_pnpid_propCombo
      // 
      this._pid_pnpid_propCombo.Dock = System.Windows.Forms.DockStyle.Fill;
      this._pid_pnpid_propCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._pid_pnpid_propCombo.FormattingEnabled = true;
      this._pid_pnpid_propCombo.Location = new System.Drawing.Point(174, 6);
      this._pid_pnpid_propCombo.Name = "_pid_pnpid_propCombo";
      this._pid_pnpid_propCombo.Size = new System.Drawing.Size(159, 21);
      this._pid_pnpid_propCombo.TabIndex = 4;
      this._pid_pnpid_propCombo.SelectedIndexChanged += new System.EventHandler(this.OnPid_pnpid_propCombo_SelectedIndexChanged);
      // 
      // _mapDgv
      // 
      this._mapDgv.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
      this._mapDgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this._mapDgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._pidPropertyGridColumn,
            this._p3dPropertyGridColumn,
            this._mapGridColumn,
            this._useForInconsistencyGridColumn,
            this._updateTypeGridColumn});
      this._tableLayoutPanel.SetColumnSpan(this._mapDgv, 4);
      this._mapDgv.Dock = System.Windows.Forms.DockStyle.Fill;
      this._mapDgv.Location = new System.Drawing.Point(6, 57);
      this._mapDgv.Name = "_mapDgv";
      this._mapDgv.Size = new System.Drawing.Size(441, 317);
      this._mapDgv.TabIndex = 7;
      this._mapDgv.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnMapDgv_CellValueChanged);
      this._mapDgv.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.OnMapDgv_DataError);
      this._mapDgv.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.OnMapDgv_DefaultValuesNeeded);
      this._mapDgv.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnMapDgv_RowLeave);
      this._mapDgv.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.OnMapDgv_UserDeletedRow);
      // 
      // _pidPropertyGridColumn
      // 
      this._pidPropertyGridColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this._pidPropertyGridColumn.DropDownWidth = 10;
      this._pidPropertyGridColumn.FillWeight = 86.49746F;
      this._pidPropertyGridColumn.HeaderText = "P&ID Property";
      this._pidPropertyGridColumn.Name = "_pidPropertyGridColumn";
      // 
      // _p3dPropertyGridColumn
      // 
      this._p3dPropertyGridColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this._p3dPropertyGridColumn.DropDownWidth = 10;
      this._p3dPropertyGridColumn.FillWeight = 86.49746F;
      this._p3dPropertyGridColumn.HeaderText = "3D Property";
      this._p3dPropertyGridColumn.Name = "_p3dPropertyGridColumn";
      // 
      // _mapGridColumn
      // 
      this._mapGridColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this._mapGridColumn.FillWeight = 167.5127F;
      this._mapGridColumn.HeaderText = "Map";
      this._mapGridColumn.MinimumWidth = 3;
      this._mapGridColumn.Name = "_mapGridColumn";
      this._mapGridColumn.Width = 34;
      // 
      // _useForInconsistencyGridColumn
      // 
      this._useForInconsistencyGridColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this._useForInconsistencyGridColumn.FillWeight = 86.49746F;
      this._useForInconsistencyGridColumn.HeaderText = "Use for Inconsistency";
      this._useForInconsistencyGridColumn.MinimumWidth = 3;
      this._useForInconsistencyGridColumn.Name = "_useForInconsistencyGridColumn";
      // 
      // _updateTypeGridColumn
      // 
      this._updateTypeGridColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this._updateTypeGridColumn.DropDownWidth = 10;
      this._updateTypeGridColumn.FillWeight = 86.49746F;
      this._updateTypeGridColumn.HeaderText = "Update Type";
      this._updateTypeGridColumn.Name = "_updateTypeGridColumn";
      // 
      // _errorProvider
      // 
      this._errorProvider.ContainerControl = this;
      // 
      // WizardPage04_PIDP3DRelationships
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.Controls.Add(this._tableLayoutPanel);
      this.Name = "WizardPage04_PIDP3DRelationships";
      this.Size = new System.Drawing.Size(453, 380);
      this._tableLayoutPanel.ResumeLayout(false);
      this._tableLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._mapDgv)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
    private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
    private System.Windows.Forms.Label _pidPnPID_PropLbl;
    private System.Windows.Forms.Label _pid3DMapLbl;
    private System.Windows.Forms.ComboBox _pid_pnpid_propCombo;
    private System.Windows.Forms.DataGridView _mapDgv;
    private System.Windows.Forms.ErrorProvider _errorProvider;
    private DevExpress.XtraEditors.SimpleButton _deletePnPIDPropBtn;
    private System.Windows.Forms.DataGridViewComboBoxColumn _pidPropertyGridColumn;
    private System.Windows.Forms.DataGridViewComboBoxColumn _p3dPropertyGridColumn;
    private System.Windows.Forms.DataGridViewCheckBoxColumn _mapGridColumn;
    private System.Windows.Forms.DataGridViewCheckBoxColumn _useForInconsistencyGridColumn;
    private System.Windows.Forms.DataGridViewComboBoxColumn _updateTypeGridColumn;
  }
}
