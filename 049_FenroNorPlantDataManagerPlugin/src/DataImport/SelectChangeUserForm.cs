/*
 * Shows a dialog that lists competing new values for one object property and lets the user pick
 * one. The grid has one row for the given change and one for each earlier change in its PrevData.
 * The constructor stores the change, hooks language updates, builds the controls, sets the skin,
 * localizes and fills the grid, in that order, because Localize and FillUsersGrid write to
 * controls that InitializeComponent creates. After Accept closes the dialog with OK, callers read
 * SelectedItem, which maps the selected row's user name back to a change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.LookAndFeel;
using log4net;
using FenroNor.ElriTor;

namespace FenroNor.PlantDataManagerPlugin.DataImport
{
  public class SelectChangeUserForm : XtraFormWithHelpButton
  {
    /// <summary>
    /// Fetches the logger anew on every access instead of caching it.
    /// </summary>
    private static ILog Log
    {
      get
      {
        return LogHelper.Log();
      }
    }

    /// <summary>
    /// MultiSelect is off and full-row selection is on, so at most one row is selected; with none,
    /// a new empty PropertyDataChange is returned rather than null.
    /// </summary>
    public PropertyDataChange SelectedItem
    {
      get
      {
        PropertyDataChange result = new PropertyDataChange();
        DataGridViewSelectedRowCollection selectedRows = _usersGrid.SelectedRows;
        if (selectedRows.Count > 0)
        {
          // The row is identified only by its user-name cell, so the result depends on how
          // GetUserChange resolves that name.
          result = _dataChange.GetUserChange(selectedRows[0].Cells["_userNameColumn"].Value.ToString());
        }
        return result;
      }
    }

    /// <summary>
    /// The container control for designer support		
    /// </summary>
    private IContainer components;
    private int _objectId;
    private Label _descriptionLbl;
    private PropertyDataChange _dataChange;
    private DataGridView _usersGrid;
    private DataGridViewTextBoxColumn _oldValueColumn;
    private DataGridViewTextBoxColumn _userNameColumn;
    private DataGridViewTextBoxColumn _changeDateColumn;
    private DevExpress.XtraEditors.SimpleButton _cancelBtn;
    private DevExpress.XtraEditors.SimpleButton _acceptBtn;

    public SelectChangeUserForm(int objectId, PropertyDataChange change)
    {
      _dataChange = new PropertyDataChange();
      _objectId = objectId;

      _dataChange = change;
       

      // Removing the handler before adding it keeps it from being attached twice to this static
      // event.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

      InitializeComponent();
      SetCurrentSkin();
      SkinColorHelper.ApplySkinColors(this);
      Icon = PlantToolsResources.ApplicationIconPDM;
      Localize();

      FillUsersGrid();
    }

    private void SetCurrentSkin()
    {
      try
      {
        // When IsInsideExe is false the skin follows the AutoCAD colour scheme; otherwise the
        // DevExpress skin is used. Failures are logged and the form keeps its default look.
        if (LookAndFeel != null)
        {
          string skinToSetBasedOnAutocadColorScheme;
          if (!AllModuleSettings.IsInsideExe)
            skinToSetBasedOnAutocadColorScheme = ColorSchemeExtension.GetSkinName(AcadColorSchemeUtils.GetAutocadColorScheme());
          else
            skinToSetBasedOnAutocadColorScheme = SkinStyle.DevExpress;
          UserLookAndFeel.Default.SetSkinStyle(skinToSetBasedOnAutocadColorScheme);
          Refresh();
        }
      }
      catch (Exception exception)
      {
        Log.Error(exception.Message,exception);
      }
    }

    #region Localization
    private void Localize()
    {
      Text = PlantToolsResources.SelectUserForm_Title;
      // Fills the placeholders as {0} object id, {1} PDM old value and {2} property name.
      _descriptionLbl.Text = String.Format(PlantToolsResources.SelectUserForm_Description, _objectId, _dataChange.PDMOldValue, _dataChange.PropertyName);
      // The first column holds PDMNewValue values (see FillUsersGrid), which is why it gets the
      // new-value header despite its field name.
      _oldValueColumn.HeaderText = PlantToolsResources.SelectUserForm_NewValueHeader;
      _userNameColumn.HeaderText = PlantToolsResources.SelectUserForm_UserHeader;
      _changeDateColumn.HeaderText = PlantToolsResources.SelecrUserForm_ChangeDateHeader;
      _acceptBtn.Text = PlantToolsResources.SelectUserForm_Accept;
      _cancelBtn.Text = PlantToolsResources.SelectUserForm_Cancel;
    }
 
    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
      Localize();
    }
    #endregion

    protected void FillUsersGrid()
    {
      // Values are given in column order: value, user name, timestamp. The current change is
      // always the first row, followed by PrevData in its iteration order.
      _usersGrid.Rows.Add(_dataChange.PDMNewValue, _dataChange.User.User, _dataChange.Timestamp);
      foreach (PropertyDataChange pd in _dataChange.PrevData)
      {
        _usersGrid.Rows.Add(pd.PDMNewValue, pd.User.User, pd.Timestamp);
      }
    }

    private void OnSelectChangeUserForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      ShowHelp();
    }

    private void OnSelectChangeUserForm_HelpButtonClicked(object sender, CancelEventArgs e)
    {
      ShowHelp();
    }

    /// <summary>
    /// If the help viewer throws, this falls back to opening the help location through the shell;
    /// any failure there is ignored, so help requests never raise errors.
    /// </summary>
    private void ShowHelp()
    {
      string helpFileLocation = PlantToolsResources.PDMSelectChangeUserForm_HelpSource;
      try
      {
        HelpViewer.ShowHelp(helpFileLocation);
      }
      catch (Exception)
      {
        try
        {
          Process.Start(helpFileLocation);
        }
        catch (Exception)
        {
        }
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region component designer

    /// <summary>
    /// Accept and Cancel carry DialogResult OK and Cancel, which close the form when it is shown
    /// modally. The columns are not sortable, so rows keep the order in which they were filled.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectChangeUserForm));
      _descriptionLbl = new System.Windows.Forms.Label();
      _usersGrid = new System.Windows.Forms.DataGridView();
      _oldValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      _userNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      _changeDateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      _cancelBtn = new DevExpress.XtraEditors.SimpleButton();
      _acceptBtn = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(_usersGrid)).BeginInit();
      SuspendLayout();
      // 
      // _descriptionLbl
      // 
      _descriptionLbl.Dock = System.Windows.Forms.DockStyle.Top;
      _descriptionLbl.Location = new System.Drawing.Point(0, 0);
      _descriptionLbl.Margin = new System.Windows.Forms.Padding(10);
      _descriptionLbl.Name = "_descriptionLbl";
      _descriptionLbl.Padding = new System.Windows.Forms.Padding(10);
      _descriptionLbl.Size = new System.Drawing.Size(542, 45);
      _descriptionLbl.TabIndex = 0;
      _descriptionLbl.Text = "For object ‘{0}’ multiple new values are available.\nOld Value: ‘{1}’";
      _descriptionLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _usersGrid
      // 
      _usersGrid.AllowUserToAddRows = false;
      _usersGrid.AllowUserToDeleteRows = false;
      _usersGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      _usersGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      _usersGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            _oldValueColumn,
            _userNameColumn,
            _changeDateColumn});
      _usersGrid.Location = new System.Drawing.Point(12, 52);
      _usersGrid.MultiSelect = false;
      _usersGrid.Name = "_usersGrid";
      _usersGrid.ReadOnly = true;
      _usersGrid.RowHeadersVisible = false;
      _usersGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      _usersGrid.Size = new System.Drawing.Size(518, 162);
      _usersGrid.TabIndex = 1;
      // 
      // _oldValueColumn
      // 
      _oldValueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      _oldValueColumn.HeaderText = "Old Value";
      _oldValueColumn.Name = "_oldValueColumn";
      _oldValueColumn.ReadOnly = true;
      _oldValueColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // _userNameColumn
      // 
      _userNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      _userNameColumn.HeaderText = "User";
      _userNameColumn.Name = "_userNameColumn";
      _userNameColumn.ReadOnly = true;
      _userNameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // _changeDateColumn
      // 
      _changeDateColumn.HeaderText = "Time Stamp";
      _changeDateColumn.Name = "_changeDateColumn";
      _changeDateColumn.ReadOnly = true;
      _changeDateColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      _changeDateColumn.Width = 150;
      // 
      // _cancelBtn
      // 
      _cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      _cancelBtn.Location = new System.Drawing.Point(455, 220);
      _cancelBtn.Name = "_cancelBtn";
      _cancelBtn.Size = new System.Drawing.Size(75, 23);
      _cancelBtn.TabIndex = 2;
      _cancelBtn.Text = "Cancel";
      // 
      // _acceptBtn
      // 
      _acceptBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._acceptBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
      _acceptBtn.Location = new System.Drawing.Point(374, 220);
      _acceptBtn.Name = "_acceptBtn";
      _acceptBtn.Size = new System.Drawing.Size(75, 23);
      _acceptBtn.TabIndex = 3;
      _acceptBtn.Text = "Accept";
      // 
      // SelectChangeUserForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(542, 255);
      this.Controls.Add(_acceptBtn);
      this.Controls.Add(_cancelBtn);
      this.Controls.Add(_usersGrid);
      this.Controls.Add(_descriptionLbl);
      this.HelpButton = true;
      this.Name = "SelectChangeUserForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Accepting Changes";
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnSelectChangeUserForm_HelpRequested);
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnSelectChangeUserForm_HelpButtonClicked);
      ((System.ComponentModel.ISupportInitialize)(_usersGrid)).EndInit();
      ResumeLayout(false);

    }

    #endregion
  }
}
