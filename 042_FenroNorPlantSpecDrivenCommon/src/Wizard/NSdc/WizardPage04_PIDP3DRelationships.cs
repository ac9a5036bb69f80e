/*
 * Edits the non-spec-driven link settings: which 3D class property holds the P&ID PnPID
 * identifier, and a grid of P&ID-to-3D property pairs. On entering the page, the identifier combo
 * and the grid's drop-down columns are filled from class definitions in the P&ID and piping
 * project databases, and then the saved values in NonSpecDrivenConfig are loaded into them. User
 * edits, row deletions, row leaves and leaving the page each rebuild PIDToP3DPropertiesMap from
 * every grid row. The shared _updating flag marks changes made by code, so the change handlers
 * skip writing back while controls are being filled. The page counts as completed once the
 * identifier property is non-empty.
 */
using FenroNor.ElriTor;
using System.Collections.Generic;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using System.Windows.Forms;
using System.Data;
using System;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.NSdc
{
  internal partial class WizardPage04_PIDP3DRelationships : LinkConfigWizardPage
  {
    /// <summary>
    /// Column names of the in-memory tables behind the combo boxes. Name holds the internal
    /// property name that is stored in the configuration (the ValueMember). DisplayName is the text
    /// shown to the user and used for sorting.
    /// </summary>
    private const string NameColumn = "Name";
    private const string DisplayNameColumn = "DisplayName";

    /// <summary>
    /// Removing the handler before adding it keeps a repeated subscription from firing Localize
    /// twice. The Disposed handler detaches the page from the static event once the page is
    /// disposed.
    /// </summary>
    public WizardPage04_PIDP3DRelationships()
    {
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
      Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      InitializeComponent();
      SkinColorHelper.ApplySkinColors(this);
      Localize();
      SetVisualStyle();
    }

    /// <summary>
    /// Unlike the parameterless constructor, this one does not subscribe to the language-changed
    /// event, so the texts are localized only once, here.
    /// </summary>
    public WizardPage04_PIDP3DRelationships(LinkConfigWizard wizard) : base(wizard)
    {
      InitializeComponent();
      SkinColorHelper.ApplySkinColors(this);
      Localize();
      SetVisualStyle();
    }

    #region Overidden Properties

    public override string PageName
    {
      get { return PlantToolsResources.PIDP3DRelationship_PageName; }
    }

    public override string PageDescription
    {
      get { return PlantToolsResources.PIDP3DRelationship_Desc; }
    }

    public override string PageTitle
    {
      get { return Wizard.WizardName + " (" + PlantToolsResources.NonSpecDriven + ")"; }
    }

    /// <summary>
    /// Completion depends only on the identifier property, so a page with an empty mapping grid
    /// still counts as completed.
    /// </summary>
    public override bool IsCompleted
    {
      get { return (!string.IsNullOrEmpty(NonSpecDrivenConfig.P3D_PIDPnPIDProperty)); }
    }

    #endregion

    #region Overidden Methods

    /// <summary>
    /// The enable state is first set from the combo's SelectedText. Later, the selection-changed
    /// handler, which runs inside UpdateControls while _updating is set, re-enables the controls if
    /// a stored identifier exists. The order matters: the choice sources are bound and the rows
    /// cleared before UpdateControls sets values, so restored values have matching choices and rows
    /// are not duplicated.
    /// </summary>
    public override void OnEnterWizardPage()
    {
      _pid_pnpid_propCombo.Enabled = true;
      if (!string.IsNullOrEmpty(_pid_pnpid_propCombo.SelectedText))
      {
        _mapDgv.Enabled = true;
        _deletePnPIDPropBtn.Enabled = true;
      }
      else
      {
        _mapDgv.Enabled = false;
        _deletePnPIDPropBtn.Enabled = false;
      }
      PopulateP3DClassProperties();
      PopulateDataGrid();
      UpdateControls();

      RaiseCompletedStatusChangedEvent();
    }

    /// <summary>
    /// Always returns true, so this page never blocks navigation. The grid is written back first so
    /// that edits not yet committed by a row leave are kept.
    /// </summary>
    public override bool OnLeaveWizardPage()
    {
      Log.Debug("OnLeaveWizardPage");
      // Update the grid.
      AddGridValuetoLinkConfig();

      return true;
    }
    #endregion
    #region Private Methods
    private void SetVisualStyle()
    {
      _deletePnPIDPropBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(PlantToolsResources.DeleteImage, System.Drawing.Color.White);
    }

    private DialogResult ShowYNQuestion(string msg)
    {
      return GenericDialog.ShowYNQuestion(823, this, PlantToolsResources.LinkConfigurations, msg);
    }

    #region Localization
    public void Localize()
    {
      _useForInconsistencyGridColumn.HeaderText = PlantToolsResources.PIDuseForInconsistencyGridHeader;
      _pidPropertyGridColumn.HeaderText = PlantToolsResources.PIDPropertyGridHeader;
      _p3dPropertyGridColumn.HeaderText = PlantToolsResources.P3DPropertyGridHeader;
      _mapGridColumn.HeaderText = PlantToolsResources.PIDMapGridHeader;
      _updateTypeGridColumn.HeaderText = PlantToolsResources.PIDUpdateTypeGridHeader;
      _pid3DMapLbl.Text = PlantToolsResources.PIDP3D_MappingDGVLbl;
      _pidPnPID_PropLbl.Text = PlantToolsResources.PIDPnPID_Property;
    }

    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
      Localize();
    }
    #endregion

    /// <summary>
    /// Populate the Data Grid View.
    ///    
    /// </summary>
    private void PopulateDataGrid()
    {
      // Rows are cleared on every entry. UpdateControls re-adds them from the stored map, so
      // entering the page repeatedly does not duplicate rows.
      _mapDgv.Rows.Clear();

      PopulateUpdateTypeColumn();
      PopulatePIDClassPropertiesColumn();
      PopulateP3DClassPropertiesColumn();
    }

    /// <summary>
    /// Builds a Name/DisplayName table sorted by display name. Each key/value pair from
    /// GetAllProperties becomes one row: the key is the internal name and the value is the display
    /// name. If the class is not found, the column keeps whatever data source it already had.
    /// </summary>
    private void PopulatePIDClassPropertiesColumn()
    {
      var classDef = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(
          NonSpecDrivenConfig.PIDClassName);

      if (classDef != null)
      {
        System.Data.DataTable t = new System.Data.DataTable();
        System.Data.DataColumn nameCol = new System.Data.DataColumn(NameColumn);
        System.Data.DataColumn displayNameCol = new System.Data.DataColumn(DisplayNameColumn);

        t.Columns.Add(nameCol);
        t.Columns.Add(displayNameCol);

        var props = PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.GetAllProperties(classDef, out _, true);
        foreach (KeyValuePair<string, string> pair in props)
        {
          System.Data.DataRow dr = t.NewRow();
          dr[NameColumn] = pair.Key;
          dr[DisplayNameColumn] = pair.Value;
          t.Rows.Add(dr);
        }
        var v = new DataView(t)
        {
          Sort = DisplayNameColumn
        };
        _pidPropertyGridColumn.DataSource = v;
        _pidPropertyGridColumn.ValueMember = NameColumn;
        _pidPropertyGridColumn.DisplayMember = DisplayNameColumn;
      }
    }

    private void PopulateP3DClassPropertiesColumn()
    {
      // Without a piping project part there are no 3D properties to offer, and the column is left
      // unbound.
      if (Wizard.Project.PipingProjectPart == null)
        return;
      var classDef = Wizard.Project.PipingProjectPart.Database.GetClassDefinition(
          NonSpecDrivenConfig.P3DClassName);

      if (classDef != null)
      {
        System.Data.DataTable t = new System.Data.DataTable();
        System.Data.DataColumn nameCol = new System.Data.DataColumn(NameColumn);
        System.Data.DataColumn displayNameCol = new System.Data.DataColumn(DisplayNameColumn);

        t.Columns.Add(nameCol);
        t.Columns.Add(displayNameCol);

        var props = PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.GetAllProperties(classDef, out _, true);
        foreach (KeyValuePair<string, string> pair in props)
        {
          System.Data.DataRow dr = t.NewRow();
          dr[NameColumn] = pair.Key;
          dr[DisplayNameColumn] = pair.Value;
          t.Rows.Add(dr);
        }
        var v = new DataView(t)
        {
          Sort = DisplayNameColumn
        };
        _p3dPropertyGridColumn.DataSource = v;
        _p3dPropertyGridColumn.ValueMember = NameColumn;
        _p3dPropertyGridColumn.DisplayMember = DisplayNameColumn;
      }
    }

    /// <summary>
    /// The cell value is each choice's Value, which AddGridRowLinkConfig casts back to
    /// InconsistencyUpdateType; the Name is what the user sees.
    /// </summary>
    private void PopulateUpdateTypeColumn()
    {
      _updateTypeGridColumn.DataSource = InconsistencyUpdateTypeChoice.GetChoices();
      _updateTypeGridColumn.DisplayMember = NameColumn;
      _updateTypeGridColumn.ValueMember = "Value";
    }

    /// <summary>
    /// Fills the identifier combo with the 3D class's properties and then clears its selection.
    /// Binding and clearing can raise SelectedIndexChanged, which is why _updating is set. The
    /// finally block resets the flag even if filling throws.
    /// </summary>
    private void PopulateP3DClassProperties()
    {
      try
      {
        _updating = true;

        IClassDefinition classDef = null;
               
        if ((Wizard.Project.PipingProjectPart != null ) && ( Wizard.Project.PipingProjectPart.Database != null))
        {
          classDef = Wizard.Project.PipingProjectPart.Database.GetClassDefinition(
            NonSpecDrivenConfig.P3DClassName);
        }

        if (classDef != null)
        {
          System.Data.DataTable t = new System.Data.DataTable();
          System.Data.DataColumn nameCol = new System.Data.DataColumn(NameColumn);
          System.Data.DataColumn displayNameCol = new System.Data.DataColumn(DisplayNameColumn);
          t.Columns.Add(nameCol);
          t.Columns.Add(displayNameCol);
          var props = PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.GetAllProperties(classDef, out _, true);
          foreach (KeyValuePair<string, string> pair in props)
          {
            System.Data.DataRow dr = t.NewRow();
            dr[NameColumn] = pair.Key;
            dr[DisplayNameColumn] = pair.Value;
            t.Rows.Add(dr);
          }
          var v = new DataView(t)
          {
            Sort = DisplayNameColumn
          };
          _pid_pnpid_propCombo.DataSource = v;
          _pid_pnpid_propCombo.ValueMember = NameColumn;
          _pid_pnpid_propCombo.DisplayMember = DisplayNameColumn;
        }
        try
        {
          _pid_pnpid_propCombo.SelectedItem = null;
        }
        catch (Exception) { // Ignore - Non serious error
        }
      }
      finally
      {
        _updating = false;
      }
    }

    /// <summary>
    /// Try to add the PIDPnPID selected property to Link Configuration
    /// </summary>
    private void AddPIDPnPIDPropertyToLinkConfig()
    {
      if (_pid_pnpid_propCombo.SelectedItem != null)
      {
        // SelectedValue holds the internal name of the chosen item (its ValueMember).
        NonSpecDrivenConfig.P3D_PIDPnPIDProperty = _pid_pnpid_propCombo.SelectedValue as string;
      }
    }

    /// <summary>
    /// Add the grid values to link configuration.
    /// </summary>
    private void AddGridValuetoLinkConfig()
    {
      // The map is rebuilt from scratch on each call, so it follows grid order and drops any row
      // that lacks either property. Each row's Tag object is updated in place and added back, so
      // rows and map share the same PropertyPair instances.
      NonSpecDrivenConfig.PIDToP3DPropertiesMap.Clear();
      foreach (DataGridViewRow row in _mapDgv.Rows)
      {
        AddGridRowLinkConfig(row);
      }
    }

    /// <summary>
    /// Add a particular grid row to linkconfig.
    /// </summary>
    private void AddGridRowLinkConfig(DataGridViewRow row)
    {
      // Do the needful
      if (row.Cells[_pidPropertyGridColumn.Name].Value == null || row.Cells[_p3dPropertyGridColumn.Name].Value == null)
      {
        // Rows with no P&ID or no 3D property chosen, such as a freshly added row, are left out of
        // the map.
        return;
      }
      // The Tag is set by UpdateGrid or OnMapDgv_DefaultValuesNeeded; a row without one cannot be
      // stored.
      var p = row.Tag as PropertyPair;
      if (p == null)
      {
        Log.Error("AddGridRowLinkConfig: - empty tag");
        return;
      }
      p.PIDProperty = (string)row.Cells[_pidPropertyGridColumn.Name].Value;
      p.P3DProperty = (string)row.Cells[_p3dPropertyGridColumn.Name].Value;
      // Empty check and update-type cells leave the pair's existing values untouched instead of
      // overwriting them.
      if (row.Cells[_mapGridColumn.Name].Value != null)
      {
        p.MapProperty = (bool)row.Cells[_mapGridColumn.Name].Value;
      }
      if (row.Cells[_useForInconsistencyGridColumn.Name].Value != null)
      {
        p.UseForInconsistencyCheck = (bool)row.Cells[_useForInconsistencyGridColumn.Name].Value;
      }
      if (row.Cells[_updateTypeGridColumn.Name].Value != null)
      {
        p.InconsistencyUpdateType = (InconsistencyUpdateType)row.Cells[_updateTypeGridColumn.Name].Value;
      }
      // Add to list
      NonSpecDrivenConfig.PIDToP3DPropertiesMap.Add(p);
    }

    /// <summary>
    /// Update the Link Configuration Map with property pairings from Link Config
    /// </summary>
    private void UpdateGrid()
    {
      // Only pairs with both names present get a row. A pair with a null side is therefore lost
      // from the config the next time AddGridValuetoLinkConfig clears and rebuilds the map. Names
      // are trimmed so they match the combo ValueMember entries.
      foreach (PropertyPair p in NonSpecDrivenConfig.PIDToP3DPropertiesMap)
      {
        if (p.PIDProperty != null && p.P3DProperty != null)
        {
          // Rows.Add returns the new row's index, which is used to reach the row.
          var row = _mapDgv.Rows.Add();
          _mapDgv.Rows[row].Tag = p;
          _mapDgv.Rows[row].Cells[_pidPropertyGridColumn.Name].Value = p.PIDProperty.Trim();
          _mapDgv.Rows[row].Cells[_p3dPropertyGridColumn.Name].Value = p.P3DProperty.Trim();
          _mapDgv.Rows[row].Cells[_mapGridColumn.Name].Value = p.MapProperty;
          _mapDgv.Rows[row].Cells[_useForInconsistencyGridColumn.Name].Value = p.UseForInconsistencyCheck;
          _mapDgv.Rows[row].Cells[_updateTypeGridColumn.Name].Value = p.InconsistencyUpdateType;
        }
      }
    }

    private void UpdateControls()
    {
      try
      {
        // Setting SelectedValue and cell values from code raises the change events. _updating
        // makes those handlers skip writing back into the configuration that is being read.
        _updating = true;

        // PID/PNPID Property
        if (NonSpecDrivenConfig.P3D_PIDPnPIDProperty != null)
        {
          _pid_pnpid_propCombo.SelectedValue = NonSpecDrivenConfig.P3D_PIDPnPIDProperty;
        }

        // p&id <--> 3d mapping data grid
        if (NonSpecDrivenConfig.PIDToP3DPropertiesMap != null && (NonSpecDrivenConfig.PIDToP3DPropertiesMap.Count > 0))
        {
          UpdateGrid();
        }
      }
      finally
      {
        _updating = false;
      }
    }
    #endregion

    /// <summary>
    /// React to changes to the PnPID property combo.
    /// </summary>
    private void OnPid_pnpid_propCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
      // During loading the controls are only enabled, and only when a stored identifier exists;
      // nothing is written. A user selection enables the grid and delete button, stores the chosen
      // name, and lets the wizard recheck IsCompleted.
      if (_updating)
      {
        if (!string.IsNullOrEmpty(NonSpecDrivenConfig.P3D_PIDPnPIDProperty))
        {
          _pid_pnpid_propCombo.Enabled = true;
          _mapDgv.Enabled = true;
          _deletePnPIDPropBtn.Enabled = true;
        }
      }
      else
      {
        _pid_pnpid_propCombo.Enabled = true;
        _mapDgv.Enabled = true;
        _deletePnPIDPropBtn.Enabled = true;
        AddPIDPnPIDPropertyToLinkConfig();
        RaiseCompletedStatusChangedEvent();
      }
    }

    /// <summary>
    /// Ignore data errors in the grid.
    /// </summary>
    private void OnMapDgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {

    }

    /// <summary>
    /// The map is rebuilt from the remaining rows, so the deleted row's pair is no longer stored.
    /// </summary>
    private void OnMapDgv_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
    {
      // After the row has been deleted, add a grid value pair to link configuraiton
      AddGridValuetoLinkConfig();
      RaiseCompletedStatusChangedEvent();
    }

    private void OnMapDgv_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      if (_updating)
      {
        return;
      }

      // Check if the selection is in a proper row
      if (e.RowIndex != -1 && e.ColumnIndex != -1)
      {
        AddGridValuetoLinkConfig();
        RaiseCompletedStatusChangedEvent();
      }
    }

    /// <summary>
    /// Writes the row back when the user moves off it. No completion event is raised here, since
    /// completion does not depend on the grid.
    /// </summary>
    private void OnMapDgv_RowLeave(object sender, DataGridViewCellEventArgs e)
    {
      if (_updating)
      {
        return;
      }

      // Check if the selection is in a proper row
      if (e.RowIndex != -1 && e.ColumnIndex != -1)
      {
        AddGridValuetoLinkConfig();
      }
    }

    /// <summary>
    /// Gives each new row its own PropertyPair as Tag, so that AddGridRowLinkConfig can store it,
    /// and shows that pair's defaults in the check and update-type cells. _updating keeps these
    /// cell assignments from triggering a write-back of the half-filled row.
    /// </summary>
    private void OnMapDgv_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
    {
      if (e.Row != null)
      {
        try
        {
          _updating = true;

          PropertyPair p = new PropertyPair();
          e.Row.Tag = p;
          e.Row.Cells[_mapGridColumn.Name].Value = p.MapProperty;
          e.Row.Cells[_useForInconsistencyGridColumn.Name].Value = p.UseForInconsistencyCheck;
          e.Row.Cells[_updateTypeGridColumn.Name].Value = p.InconsistencyUpdateType;
        }
        finally
        {
          _updating = false;
        }
      }
    }

    /// <summary>
    /// After the user confirms, the selection and stored identifier are cleared, and the grid rows
    /// and mapping are removed. The page then becomes incomplete.
    /// </summary>
    private void OnDeletePnPIDPropBtn_Click(object sender, EventArgs e)
    {
      if (_updating)
      {
        return;
      }

      // Add a yes/no dialog before deleting the current data saved in the PnPIdMappingGrid       
      if (ShowYNQuestion(PlantToolResources.Resources.PlantToolsResources.Nsdc_PnPIDComboDeleteBtnMsg) == DialogResult.Yes)
      {
        _pid_pnpid_propCombo.SelectedText = string.Empty;
        // With no item selected AddPIDPnPIDPropertyToLinkConfig writes nothing, so the stored
        // identifier value is cleared explicitly.
        _pid_pnpid_propCombo.SelectedIndex = -1;
        _pid_pnpid_propCombo.Enabled = true;
        AddPIDPnPIDPropertyToLinkConfig();
        NonSpecDrivenConfig.P3D_PIDPnPIDProperty = string.Empty;
        // Clearing the rows before AddGridValuetoLinkConfig makes that call leave
        // PIDToP3DPropertiesMap empty.
        _mapDgv.Rows.Clear();
        _mapDgv.Enabled = false;
        AddGridValuetoLinkConfig();
        _deletePnPIDPropBtn.Enabled = false;
        RaiseCompletedStatusChangedEvent();
      }
    }

    /// <summary>
    /// The logger is fetched from LogHelper on each access rather than kept in a field.
    /// </summary>
    private static ILog Log { get { return LogHelper.Log(); } }

    /// <summary>
    /// True while code fills controls; the change handlers check it to avoid writing partial state
    /// back to NonSpecDrivenConfig.
    /// </summary>
    private bool _updating;
  }
}
