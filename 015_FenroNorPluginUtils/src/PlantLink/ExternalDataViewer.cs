/*
 * Shows rows of external data for one plant object and lets the user pick one row to import. Each
 * entry in the link configuration combo box is a handler. UpdateDataView asks the selected handler
 * for a DataView, works out whether import is allowed and which status message to show, then hands
 * the view to UpdateGridView. UpdateGridView sets column visibility, order, widths and sorting,
 * and focuses the row already mapped to the object. The handler whose data is on screen is kept in
 * the grid view's Tag, so its column layout can be saved back into its UserSettings before the
 * grid is cleared or the form closes. On import the focused row and the handler are stored and the
 * form closes with DialogResult.OK. The window layout is kept in a workspace XML file, and any
 * older registry values are applied and then removed when the form loads.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Sort;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Win32;
using log4net;
using DevExpress.Utils.Serializing;
using System.IO;

namespace FenroNor.PluginUtils.PlantLink
{
  public partial class ExternalDataViewer : XtraFormWithHelpButton, IXtraSerializable {
    /// <summary>
    /// Shown in the form title and abbreviated into WorkspaceModulKey, which becomes part of the
    /// workspace file name.
    /// </summary>
    private string _appName;
    /// <summary>
    /// Plant object whose linked property values filter the rows, mark cells and pick the row to
    /// focus; every use is guarded by IsValid.
    /// </summary>
    private PlantObjectId _objId;
    /// <summary>
    /// Set only by the first and third constructors. When it is null,
    /// UpdateGridView_SetFilterValues does nothing, so no cell gets the gold mark.
    /// </summary>
    private readonly IPropertyAccessor _propertyAccessor;
    /// <summary>
    /// Filled only by ImportValues just before the form closes with OK; read by callers through
    /// SelectedRow.
    /// </summary>
    private DataRow _selectedDataRow;
    /// <summary>
    /// Set by ImportValues before it checks for a focused row, so it can be non-null even when no
    /// row was chosen.
    /// </summary>
    private ILinkConfigurationHandler _selectedLinkConfigHandler;
    /// <summary>
    /// Only the first constructor overrides the default of true. While it is true, UpdateDataView
    /// skips the checks for empty or missing linked values.
    /// </summary>
    private readonly Boolean _showAllExternalData = true;
    /// <summary>
    /// Chooses the skin source in SetCurrentSkin.
    /// </summary>
    private bool _isInsideExe;
    private Boolean _showAppNameInFormTitle = true;
    /// <summary>
    /// External column names that are linked to object properties, copied from the current handler
    /// by UpdateGridView_ArrangeLinkedColumns. The drawing handler and the column settings methods
    /// read it.
    /// </summary>
    private StringCollection _linkedExternalColumns = null;
    /// <summary>
    /// Position in the DataView's enumeration order of the row matching the object's current
    /// values; -1 means no match. OnGridView_RowStyle turns it into a row handle.
    /// </summary>
    private int _currentlyAssignedRowIndex = -1;
    /// <summary>
    /// Maps an external column name to the property name it is linked to, as used in
    /// UpdateGridView_SetFilterValues.
    /// </summary>
    private Dictionary<string, string> _linkedColumns;
    /// <summary>
    /// Maps an external column name to the object's current property value;
    /// OnGridView_CustomDrawCell compares cells against these values.
    /// </summary>
    private Dictionary<string, Object> _filterValues;
    /// <summary>
    /// Replaced with the skin-translated gold in SetCurrentSkin so the cell highlight fits the
    /// active skin.
    /// </summary>
    private Color _colorGold = Color.Gold;
    /// <summary>
    /// The import decision made from the data and status checks in UpdateDataView;
    /// UpdateImportValuesButton combines it with the grid selection.
    /// </summary>
    private Boolean _importValuesAllowed = true;

    /// <summary>
    /// Resolves the logger each time it is read; nothing is cached in the form.
    /// </summary>
    private static ILog Log => LogHelper.Log();

    /// <summary>
    /// Initialize must run first because it builds the controls. The accessor is assigned before
    /// UpdateDataView, so filter values and row matching can use it.
    /// </summary>
    public ExternalDataViewer(string appName, List<ILinkConfigurationHandler> col, PlantObjectId objId, IPropertyAccessor propertyAccessor, Boolean showAllExternalData)
    {
      Initialize(appName, col, objId);
      _showAllExternalData = showAllExternalData;
      _propertyAccessor = propertyAccessor;

      UpdateDataView(true);
    }

    /// <summary>
    /// Wraps a ready DataTable instead of querying the handler. The two-argument UpdateDataView
    /// sets no status message, and without a property accessor no cells are marked.
    /// </summary>
    public ExternalDataViewer(string appName, ILinkConfigurationHandler handler, PlantObjectId objId, DataTable dt)
    {
      Initialize(appName, new List<ILinkConfigurationHandler>() { handler }, objId);
      DataView dv = new DataView(dt);
      UpdateDataView(true, dv);
    }

    /// <summary>
    /// Same as the DataTable constructor, but it keeps the property accessor, so linked cells whose
    /// value equals the object's property are drawn gold.
    /// </summary>
    public ExternalDataViewer(string appName, ILinkConfigurationHandler handler, PlantObjectId objId, DataTable dt, IPropertyAccessor propertyAccessor)
    {
      Initialize(appName, new List<ILinkConfigurationHandler>() { handler }, objId);
      _propertyAccessor = propertyAccessor;
      DataView dv = new DataView(dt);
      UpdateDataView(true, dv);
    }

    /// <summary>
    /// Order matters: events are hooked, controls are built, texts are localized, the combo box is
    /// filled and the skin is applied. With an empty handler list the combo box stays empty, and
    /// UpdateDataView then does nothing beyond clearing the grid.
    /// </summary>
    public void Initialize(string appName, IEnumerable<ILinkConfigurationHandler> col, PlantObjectId objId)
    {
      _appName = appName;
      _objId = objId;
      _isInsideExe = AllModuleSettings.IsInsideExe;
      // A null or blank abbreviation falls back to "PL", so the workspace file name always has a
      // prefix.
      this.WorkspaceModulKey = appName?.AsAbbreviation();

      if (String.IsNullOrWhiteSpace(WorkspaceModulKey))
      {
        WorkspaceModulKey = "PL";
      }

      // Removing the handler before adding it keeps repeated Initialize calls from subscribing it
      // twice.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

      // Must come before Localize and the combo box filling, which use controls created here.
      InitializeComponent();

      // SetCurrentSkin runs again on every activation, so skin changes made while the form is
      // inactive are picked up.
      this.Activated -= OnCalculationsForm_Activated;
      this.Activated += OnCalculationsForm_Activated;

      Localize();
      
      // The status label stays hidden until UpdateDataView has a message for it.
      _lblLinkConfigStatus.Text = String.Empty;
      _lblLinkConfigStatus.Visible = false;

      foreach (ILinkConfigurationHandler item in col)
      {
        // The items are the handler objects themselves. The designer sets the list to sorted, so
        // index 0 below is the first item after sorting, not necessarily the first one in col.
        _cmbLinkConfigs.Properties.Items.Add(item);
      }
      if (_cmbLinkConfigs.Properties.Items.Count > 0)
      {
        // select 1st item in list
        _cmbLinkConfigs.SelectedIndex = 0;
      }

      SetCurrentSkin();
    }

    /// <summary>
    /// Null until ImportValues succeeds.
    /// </summary>
    public DataRow SelectedRow 
    { 
      get => this._selectedDataRow;
    }

    public ILinkConfigurationHandler SelectedLinkConfigurationHandler
    {
      get => this._selectedLinkConfigHandler;
    }

    /// <summary>
    /// Read only by Localize, so a change made after construction shows in the title only after the
    /// next language change.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Boolean ShowAppNameInFormTitle
    {
      get => this._showAppNameInFormTitle;
      set => this._showAppNameInFormTitle = value;
    }

    #region UI methods

    /// <summary>
    /// Rebuilds the title, dialog id and all captions from the current resource language.
    /// </summary>
    private void Localize()
    {
      this.Text = ShowAppNameInFormTitle ?
        $"{_appName} - {PlantToolsResources.ExtDataViewer_Title}" :
        PlantToolsResources.ExtDataViewer_Title;

      // The dialog id is a fixed offset of 26 from the base id; the override flag returned by
      // FormatDialogId is not used here.
      int dialogId = GenericDialogForm.BaseIdForThisFile + 26;
      bool wasResOverriddenByExcelSettings = false;
      string dialogIdString = GenericDialogForm.FormatDialogId(dialogId, ref wasResOverriddenByExcelSettings);
      _bsiDialogId.Caption = dialogIdString;

      this._lblLinkConfig.Text = PlantToolsResources.ExtDataViewer_LinkConfiguration;
      this._lblDatabaseAttribute.Text = PlantToolsResources.ExtDataViewer_Database;
      this._lblTableNameAttribute.Text = PlantToolsResources.ExtDataViewer_TableName;
      this._btnImportValues.Text = PlantToolsResources.ExtDataViewer_ImportValues;
      this._cbShowOnlySuitableDataSets.Text = PlantToolsResources.LinkedFieldsPage_ShowOnlySuitableDataSets;
      this._btnClose.Text = PlantToolsResources.Close;

      this._cbShowOnlySuitableDataSets.ToolTip = PlantToolsResources.LinkedFieldsPage_ShowOnlySuitableDataSets_Tooltip;
    }

    /// <summary>
    /// Reapplies all texts when the tool language changes while the form is open.
    /// </summary>
    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
      Localize();
    }

    /// <summary>
    /// Stores the current column settings for the selected link configuration in the link configuration's <see cref="UserSettings"/> property.
    /// </summary>
    private void SaveCurrentLinkConfigColumnSettings()
    {
      // Works on the handler in the grid's Tag, which is the one whose data is on screen, not the
      // combo box selection, which may already have changed.
      try
      {
        // get previouslly selected link configuration
        ILinkConfigurationHandler handler = _gcvData.Tag as ILinkConfigurationHandler;

        if (handler != null && handler.UserSettings != null)
        {
          // store column info
          ColumnSettings[] arr = new ColumnSettings[_gcvData.Columns.Count];
          foreach (GridColumn column in _gcvData.Columns)
          {
            ColumnSettings cs = new ColumnSettings(column.FieldName, column.Width);
            if (column.VisibleIndex > -1 && column.VisibleIndex < arr.Length)
            {
              arr[column.VisibleIndex] = cs;
            }
          }

          // Replaces the earlier list; empty slots are skipped.
          handler.UserSettings.ColumnsSettings = new List<ColumnSettings>();
          foreach (ColumnSettings item in arr)
          {
            if (item != null)
            {
              handler.UserSettings.ColumnsSettings.Add(item);
            }
          }

          // store sort info
          handler.UserSettings.SortLevels = new List<SortLevel>();
          // Sort levels are gathered in the order of the Columns collection, not by each column's
          // sort index.
          foreach (GridColumn column in _gcvData.Columns)
          {
            if (column.SortOrder != ColumnSortOrder.None)
            {
              SortLevel sl = new SortLevel()
              {
                Column = column.FieldName,
                SortOrder = SortOrderType.None
              };
              if (column.SortOrder == ColumnSortOrder.Ascending)
              {
                sl.SortOrder = SortOrderType.Ascending;
              }
              else if (column.SortOrder == ColumnSortOrder.Descending)
              {
                sl.SortOrder = SortOrderType.Descending;
              }
              handler.UserSettings.SortLevels.Add(sl);
            }
          }
        }
      }
      catch (Exception e)
      {
        // Errors are only logged, so a failure here does not stop a configuration switch or the
        // form closing.
        Log.Error("[SaveCurrentLinkConfigColumnSettings]", e);
      }
    }

    /// <summary>
    /// Updates the data view based on the current selection of the link configuration combo box.
    /// </summary>
    /// <param name="selectCurrentValues">If <see langword="true" />, tries to match the selected object ID with one dataset in the configuration.</param>
    private void UpdateDataView(Boolean selectCurrentValues)
    {
      // first we remove the EVENT !!!
      _cbShowOnlySuitableDataSets.CheckStateChanged -= this.OnShowOnlySuitableDataSets_CheckStateChanged;
      
      // saves current column settings, so when user later switch back to current link configuration,
      // the last layout of the link configuration is still present :-)
      SaveCurrentLinkConfigColumnSettings();

      // remove any data from view
      ClearDataGridView();

      // Clears the labels and hides the status first, so nothing from the previous configuration
      // stays visible if no handler is selected.
      _lblDatabaseAttributeValue.Text = String.Empty;
      _lblTableNameAttributeValue.Text = String.Empty;
      _lblLinkConfigStatus.Text = String.Empty;
      _lblLinkConfigStatus.Visible = false;
      _gcvData.Tag = null;

      // Null when the combo box is empty; everything below, including reattaching the checkbox
      // event, then gets skipped.
      ILinkConfigurationHandler handler = _cmbLinkConfigs.SelectedItem as ILinkConfigurationHandler;

      if (handler != null)
      {
        // The label shows the data source file name; its tooltip shows the internal file name.
        _lblDatabaseAttributeValue.Text = handler.LinkConfig.DataSource.DataSourceFileName;
        _lblDatabaseAttributeValue.ToolTip = handler.LinkConfig.DataSource.DataSourceFileNameInternal;
        _lblTableNameAttributeValue.Text = handler.LinkConfig.DataSource.ExternalTableName;

        // update checkbox
        _cbShowOnlySuitableDataSets.CheckState = handler.LinkConfig.ShowOnlySuitableDataSetsStateForSession;

        // set tag to current link configuration handler
        _gcvData.Tag = handler;

        // While all external data is shown, or the handler uses only the simple equal operator,
        // rows are fetched filtered to the object or unfiltered, depending on the session flag.
        // Import is allowed only with simple equal.
        DataView dv = null;
        if (_showAllExternalData || handler.IsUsingOnlySimpleEqualOperator)
        {
          // if using "SimpleEqual" we always need this call, as we need the EDW info
          if (handler.LinkConfig.ShowOnlySuitableDataSetsForSession)
          {
            dv = handler.GetExternalDataView(_objId, false);
          }
          else
          {
            dv = handler.GetExternalDataView();
          }
          _lblLinkConfigStatus.Text = String.Empty;
          // this is needed if someone uses this code in other parts
          _btnImportValues.Enabled = handler.IsUsingOnlySimpleEqualOperator;
        }
        else
        {
          //enables import only if any condition is matching
          Boolean linkedValuesEmpty = handler.AreAllLinkedValuesEmpty(_objId);
          // The out list holds the property names that are inserted into the status messages
          // below.
          Boolean linkedValuesNoEmptyValues = handler.AreAllLinkedValuesPresent(_objId, out List<string> linkedValuePropertyNames, true);
          
          // Chooses between the singular and plural wording of the messages.
          Boolean oneLinkedProp = linkedValuePropertyNames.Count == 1;
          // Example: properties "Size" and "Rating" give "Size, Rating" in the message.
          string propNames = String.Join(", ", linkedValuePropertyNames);

          // if at least one prop is not empty, we fetch all entries that *may* fit
          if (!linkedValuesEmpty)
          {
            // The object-filtered query runs only when at least one linked value is filled;
            // otherwise dv stays null and the fallback below runs.
            dv = handler.GetExternalDataView(_objId, false);
          }

          // Rows were found. Import is allowed with simple equal, or when every linked value is
          // present. Otherwise it is blocked and the status names the properties. Example: an
          // advanced operator with one of two linked values empty is blocked, with the plural
          // message.
          if (dv != null && dv.Count > 0)
          {
            // if we only want to show exact "SimpleEqual" matches or one of the "Advanced*" operators is set AND all properties have values, set import button enabled
            // in any other case it should be disabled
            Boolean importEnabled = handler.IsUsingOnlySimpleEqualOperator || linkedValuesNoEmptyValues;

            _btnImportValues.Enabled = importEnabled;
            if (!handler.IsUsingOnlySimpleEqualOperator && !linkedValuesNoEmptyValues)
            {
              _btnImportValues.Enabled = false;

              if (oneLinkedProp)
              {
                _lblLinkConfigStatus.Text = String.Format(PlantToolsResources.Msg_AssignData_AdvancedNonEqual_ImportValuesDisabled_OneProp,
                                                          propNames);
              }
              else
              {
                _lblLinkConfigStatus.Text = String.Format(PlantToolsResources.Msg_AssignData_AdvancedNonEqual_ImportValuesDisabled,
                                                          propNames);
              }
              _lblLinkConfigStatus.Visible = true;
            }
            else
            {
              // Clears any message, because matching rows exist and import is allowed.
              _btnImportValues.Enabled = true;
              _lblLinkConfigStatus.Text = String.Empty;
              _lblLinkConfigStatus.Visible = false;
            }
          }
          else
          {
            // No rows, or no query was run: the rows are fetched again, filtered or unfiltered
            // according to the session flag, so the grid still has something to show.
            if (handler.LinkConfig.ShowOnlySuitableDataSetsForSession)
            {
              dv = handler.GetExternalDataView(_objId, false);
            }
            else
            {
              dv = handler.GetExternalDataView();
            }

            // With simple equal, import stays allowed and the message only explains why nothing
            // matched.
            if (handler.IsUsingOnlySimpleEqualOperator)
            {
              _btnImportValues.Enabled = true;
              _lblLinkConfigStatus.Visible = true;

              // The message is chosen in this order: no linked value filled, all values filled but
              // no match, then one or several properties named.
              if (linkedValuesEmpty)
              {
                _lblLinkConfigStatus.Text = PlantToolsResources.Msg_AssignData_SimpleEqual_NoLinkedFieldsHaveValues;
              }
              else if (linkedValuesNoEmptyValues)
              {
                _lblLinkConfigStatus.Text = PlantToolsResources.Msg_AssignData_SimpleEqual_AllValuesPresent_NoMatchingRecordsFound;
              }
              else if (oneLinkedProp)
              {
                _lblLinkConfigStatus.Text = String.Format(PlantToolsResources.Msg_AssignData_SimpleEqual_NoMatchingRecordsFound_OneProp,
                                                          propNames);
              }
              else
              {
                _lblLinkConfigStatus.Text = String.Format(PlantToolsResources.Msg_AssignData_SimpleEqual_NoMatchingRecordsFound,
                                                          propNames);
              }
            }
            else
            {
              // With advanced operators and no match, import is blocked and the same order of
              // messages applies, using the advanced wording.
              _btnImportValues.Enabled = false;
              _lblLinkConfigStatus.Visible = true;

              if (linkedValuesEmpty)
              {
                _lblLinkConfigStatus.Text = PlantToolsResources.Msg_AssignData_AdvancedNonEqual_LinkedFieldsNotFilled;
              }
              else if (linkedValuesNoEmptyValues)
              {
                _lblLinkConfigStatus.Text = PlantToolsResources.Msg_AssignData_AdvancedNonEqual_AllValuesPresent_NoMatchingRecordsFound;
              }
              else if (oneLinkedProp)
              {
                _lblLinkConfigStatus.Text = String.Format(PlantToolsResources.Msg_AssignData_AdvancedNonEqual_NoMatchingRecordsFound_OneProp,
                                              propNames);
              }
              else
              {
                _lblLinkConfigStatus.Text = String.Format(PlantToolsResources.Msg_AssignData_AdvancedNonEqual_NoMatchingRecordsFound,
                                                                          propNames);
              }
            }
          }
        }

        // Runs even when dv is null; UpdateGridView then leaves the cleared grid empty.
        UpdateGridView(handler, dv, selectCurrentValues);
        // Keeps the Enabled value decided above and in addition requires at least one selected
        // row in the grid.
        _importValuesAllowed = _btnImportValues.Enabled;
        UpdateImportValuesButton();

        // Reattached only after CheckState was set from the handler, so setting it in code does
        // not call UpdateDataView again.
        _cbShowOnlySuitableDataSets.CheckStateChanged += OnShowOnlySuitableDataSets_CheckStateChanged;

      }
    }

    /// <summary>
    /// The data source is dropped before the columns are cleared. A null Tag makes a later save do
    /// nothing until a new handler is set.
    /// </summary>
    private void ClearDataGridView()
    {
      _gcvData.Tag = null;
      _gccData.DataSource = null;
      _gcvData.Columns.Clear();
    }

    private void UpdateImportValuesButton()
    {
      // Needs both the import decision and at least one selected row; a null result from
      // GetSelectedRows counts as zero. The two-argument UpdateDataView sets the flag to true
      // without calling this method, so there the button follows the next selection change.
      _btnImportValues.Enabled = _importValuesAllowed && ((_gcvData.GetSelectedRows() is int[] selectedRows) ? selectedRows.Length : 0) > 0;
    }


    /// <summary>
    /// Update grid view with data rows and column layout.
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="dv"></param>
    /// <param name="selectCurrentValues"></param>
    private void UpdateGridView(ILinkConfigurationHandler handler, DataView dv, Boolean selectCurrentValues)
    {
      // Order matters: setting the data source creates the columns, then visibility and linked
      // order are applied, then filter values, then best fit, and only then the saved widths and
      // order, so the saved widths win over best fit. Any exception is logged and rethrown to the
      // caller.
      try
      {
        if (handler != null && dv != null)
        {
          _gccData.DataSource = dv;

          UpdateGridView_SetColumnVisibility(handler);

          UpdateGridView_ArrangeLinkedColumns(handler);

          UpdateGridView_SetFilterValues(handler);

          _gcvData.BestFitColumns();

          if (handler.UserSettings != null)
          {
            // we need this at this place as we also need to adapt the VisibleIndex
            if (handler.UserSettings.ColumnsSettings != null)
            {
              // we need this at this place as this index helps in case of "UpdateGridView_UseUserSettings_ColumnsSettings_ReOrder"
              int lastLinkedColumnDisplayIndex = -1;

              // update column widths and order
              UpdateGridView_UseUserSettings_ColumnsSettings_SetDisplayText(handler, ref lastLinkedColumnDisplayIndex);
              UpdateGridView_UseUserSettings_ColumnsSettings_ReOrder(handler, ref lastLinkedColumnDisplayIndex);
            }

            UpdateGridView_UseUserSettings_SortOrder(handler);
          }

          UpdateGridView_FocusBestMatch(handler, dv, selectCurrentValues);
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Shows only the columns in the handler's external column list; a null or empty list leaves
    /// every column as it is.
    /// </summary>
    private void UpdateGridView_SetColumnVisibility(ILinkConfigurationHandler handler)
    {
      try
      {
        if (handler != null)
        {
          StringCollection allExcternalColumns = handler.AllExternalColumns;
          if (allExcternalColumns != null && allExcternalColumns.Count > 0)
          {
            foreach (GridColumn column in _gcvData.Columns)
            {
              column.Visible = allExcternalColumns.Contains(column.FieldName);
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
         throw;
      }
    }

    /// <summary>
    /// Stores the linked column lists for the other methods, then places linked columns at
    /// VisibleIndex 0, 1, 2 in list order. Names with no matching grid column are skipped.
    /// </summary>
    private void UpdateGridView_ArrangeLinkedColumns(ILinkConfigurationHandler handler)
    {
      try
      {
        if (handler != null)
        {
          _linkedExternalColumns = handler.LinkedExternalColumns;
          _linkedColumns = handler.LinkedColumns;

          if (_linkedExternalColumns != null && _linkedExternalColumns.Count > 0)
          {
            for (int index = 0; index < _linkedExternalColumns.Count; index++)
            {
              GridColumn column = _gcvData.Columns.ColumnByFieldName(_linkedExternalColumns[index]);
              if (column != null)
              {
                column.VisibleIndex = index;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Builds the values used to mark matching cells. It runs only with a valid object, a property
    /// accessor and both linked lists; otherwise the dictionary is left untouched.
    /// </summary>
    private void UpdateGridView_SetFilterValues(ILinkConfigurationHandler handler)
    {
      try
      {
        if (handler != null && this._objId.IsValid && 
          this._propertyAccessor != null && this._linkedExternalColumns != null && this._linkedColumns != null)
        {
          _filterValues = new Dictionary<string, object>();
          foreach (string extColName in this._linkedExternalColumns)
          {
            string propName;
            if (this._linkedColumns.TryGetValue(extColName, out propName))
            {
              // A linked column with no entry in the property map gets no filter value, so its
              // cells can be bold but never gold.
              _filterValues[extColName] = this._propertyAccessor[propName];
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Applies the saved order and widths. The index grows only for saved columns that still exist,
    /// so positions close up around removed ones. lastLinkedColumnDisplayIndex ends one past the
    /// last linked column placed. Example: saved Tag (linked), Desc, Size (linked) give positions
    /// 0, 1, 2 and a final value of 3.
    /// </summary>
    private void UpdateGridView_UseUserSettings_ColumnsSettings_SetDisplayText(ILinkConfigurationHandler handler, ref int lastLinkedColumnDisplayIndex)
    {
      try
      {
        if (handler != null && handler.UserSettings != null && handler.UserSettings.ColumnsSettings != null)
        {
          int index = 0;
          for (int i = 0; i < handler.UserSettings.ColumnsSettings.Count; i++)
          {
            ColumnSettings colSetting = handler.UserSettings.ColumnsSettings[i];

            if (colSetting != null)
            {
              GridColumn column = _gcvData.Columns.ColumnByFieldName(colSetting.Name);
              if (column != null)
              {
                column.VisibleIndex = index;
                column.Width = colSetting.Width;

                index++;

                // set last visible index
                if (this._linkedExternalColumns != null && this._linkedExternalColumns.Count > 0 && this._linkedExternalColumns.Contains(colSetting.Name) && index > lastLinkedColumnDisplayIndex)
                {
                  lastLinkedColumnDisplayIndex = index;
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Linked columns that have no saved setting are placed after the last saved linked column,
    /// moving up from there. Continuing the example, an unsaved linked column Pipe gets position 3
    /// and the counter becomes 4. It does nothing if no saved linked column was found (-1).
    /// </summary>
    private void UpdateGridView_UseUserSettings_ColumnsSettings_ReOrder(ILinkConfigurationHandler handler, ref int lastLinkedColumnDisplayIndex)
    {
      try
      {
        if (handler != null && handler.UserSettings != null && handler.UserSettings.ColumnsSettings != null &&
          this._linkedExternalColumns != null && this._linkedExternalColumns.Count > 0 && lastLinkedColumnDisplayIndex != -1)
        {
          // now the missing ones (if there is any).
          //   need to be set after those we have set to avoind overwriting index positions. 
          foreach (string strExternalColumn in this._linkedExternalColumns)
          {
            Boolean hasColSetting = false;
            foreach (ColumnSettings colSetting in handler.UserSettings.ColumnsSettings)
            {
              if (colSetting != null && colSetting.Name == strExternalColumn)
              {
                hasColSetting = true;
                break;
              }
            }

            if (!hasColSetting)
            {
              GridColumn column = _gcvData.Columns.ColumnByFieldName(strExternalColumn);

              if (column != null)
              {
                column.VisibleIndex = lastLinkedColumnDisplayIndex;
                lastLinkedColumnDisplayIndex++;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Applies the saved sorting in list order. Invalid levels, columns that are gone and levels
    /// with SortOrderType.None leave the columns unchanged.
    /// </summary>
    private void UpdateGridView_UseUserSettings_SortOrder(ILinkConfigurationHandler handler)
    {
      try
      {
        if (handler != null && handler.UserSettings != null && handler.UserSettings.SortLevels != null && handler.UserSettings.SortLevels.Count > 0)
        {
          foreach (SortLevel sortLevel in handler.UserSettings.SortLevels)
          {
            if (sortLevel != null && sortLevel.IsValid)
            {
              GridColumn column = _gcvData.Columns.ColumnByFieldName(sortLevel.Column);
              if (column != null)
              {
                if (sortLevel.SortOrder == SortOrderType.Ascending)
                {
                  column.SortOrder = ColumnSortOrder.Ascending;
                }
                else if (sortLevel.SortOrder == SortOrderType.Descending)
                {
                  column.SortOrder = ColumnSortOrder.Descending;
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Asks the handler for the row mapped to the object, then walks dv in view order. A row
    /// matches when every column name it shares with that row compares equal through
    /// Utils.AreEqual. The first match is stored and focused. A row with no shared columns counts
    /// as a match.
    /// </summary>
    private void UpdateGridView_FocusBestMatch(ILinkConfigurationHandler handler, DataView dv, Boolean selectCurrentValues)
    {
      try
      {
        if (handler != null && dv != null)
        {
          if (selectCurrentValues && this._objId.IsValid)
          {
            DataRow dr = handler.GetMappedDataRow(this._objId, this._propertyAccessor);
            if (dr != null)
            {
              int rowNumber = -1;
              foreach (DataRowView drv in dv)
              {
                rowNumber++;
                DataRow containerDr = drv.Row;

                Boolean isSame = true;
                foreach (DataColumn dc in dv.Table.Columns)
                {
                  if (dr.Table.Columns.Contains(dc.ColumnName) && !Utils.AreEqual(dr[dc.ColumnName], containerDr[dc.ColumnName]))
                  {
                    isSame = false;
                    break;
                  }
                }
                if (isSame)
                {
                  _currentlyAssignedRowIndex = rowNumber;
                  //focus current row in data
                  _gcvData.FocusedRowHandle = _gcvData.GetRowHandle(_currentlyAssignedRowIndex);
                  break;
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Updates the data view based on the current selection of the link configuration combo box.<br></br>
    /// <br></br>
    /// <para><b>Note: </b>It just updates the data view. It does NOT update the label controls inside this <see cref="ExternalDataViewer"/>.</para>
    /// </summary>
    /// <param name="selectCurrentValues"></param>
    /// <param name="dv">The <see cref="DataView"/> containing all values.</param>
    private void UpdateDataView(Boolean selectCurrentValues, DataView dv)
    {
      // saves current column settings, so when user later switch back to current link configuration,
      // the last layout of the link configuration is still present :-)
      SaveCurrentLinkConfigColumnSettings();

      // remove any data from view
      ClearDataGridView();

      _lblDatabaseAttributeValue.Text = String.Empty;
      _lblTableNameAttributeValue.Text = String.Empty;
      _lblLinkConfigStatus.Text = String.Empty;
      _importValuesAllowed = true;

      ILinkConfigurationHandler handler = _cmbLinkConfigs.SelectedItem as ILinkConfigurationHandler;

      if (handler != null)
      {
        _lblDatabaseAttributeValue.Text = handler.LinkConfig.DataSource.DataSourceFileName;
        _lblDatabaseAttributeValue.ToolTip = handler.LinkConfig.DataSource.DataSourceFileNameInternal;
        _lblTableNameAttributeValue.Text = handler.LinkConfig.DataSource.ExternalTableName;

        // update checkbox
        _cbShowOnlySuitableDataSets.CheckState = handler.LinkConfig.ShowOnlySuitableDataSetsStateForSession;

        // set tag to current link configuration handler
        _gcvData.Tag = handler;

        UpdateGridView(handler, dv, selectCurrentValues);
      }
    }

    /// <summary>
    /// Runs the same import as the Import button.
    /// </summary>
    private void OnGridView_DoubleClick(object sender, EventArgs e)
    {
      ImportValues();
    }

    /// <summary>
    /// Every cell in a linked column is drawn bold. It gets a gold background and black text when
    /// its text is exactly equal (ordinal, case-sensitive) to the text of the object's property
    /// value. Example: a cell holding 100 and a property value "100" match, while a null on either
    /// side never matches.
    /// </summary>
    private void OnGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
      if (this._linkedExternalColumns != null && this._linkedExternalColumns.Contains(e.Column.FieldName))
      {
        Boolean markColumn = false;
        object value;
        if (this._filterValues != null && this._filterValues.TryGetValue(e.Column.FieldName, out value) && e.CellValue?.ToString() is string rowValue && 
          value?.ToString() is string objIdValue && rowValue.Equals(objIdValue))
        {
          markColumn = true;
        }
        
        e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);

        if (markColumn)
        {
          e.Appearance.BackColor = _colorGold;
          e.Appearance.ForeColor = Color.Black;          
        }
      }

    }

    /// <summary>
    /// Occurs when the selected value of the <see cref="_cmbLinkConfigs"/> has changed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnLinkConfigsCmbBox_Properties_SelectedValueChanged(object sender, EventArgs e)
    {
      // Reloads the grid for the new configuration and tries to focus the row already assigned to
      // the object.
      UpdateDataView(true);
    }

    private void OnImportValuesBtn_Click(object sender, EventArgs e)
    {
      ImportValues();
    }

    /// <summary>
    /// Records the handler, then returns without closing if no row is focused (int.MinValue) or if
    /// the focused row is not a DataRowView. On success it stores the row and closes with OK. A
    /// failure shows error dialog 229, is logged, and leaves the form open.
    /// </summary>
    private void ImportValues()
    {
      try
      {
        ILinkConfigurationHandler configHandler = (ILinkConfigurationHandler)_cmbLinkConfigs.SelectedItem;
        _selectedLinkConfigHandler = configHandler;

        // we can not update the data row here but afterwords in 'ImportExternalDataDialog', as afterwords we can show the error message

        if (_gcvData.FocusedRowHandle == int.MinValue)
        {
          // not items selected
          return;
        }

        DataRowView drv = _gcvData.GetRow(_gcvData.FocusedRowHandle) as DataRowView;
        if (drv == null)
        {
          return;
        }

        this._selectedDataRow = drv.Row;

        this.DialogResult = DialogResult.OK;
        this.Close();
      }
      catch (Exception ex)
      {
        GenericDialog.ShowError(229, PlantToolsResources.ErrorText, ex.Message, ex);
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Closes with Cancel; SelectedRow keeps whatever value it had.
    /// </summary>
    private void OnCloseBtn_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    /// <summary>
    /// Store last link configuration columns settings.
    /// </summary>
    /// <param name="e"></param>
    private void OnExternalDataViewer_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Saves the current grid layout into the shown handler's UserSettings, so the layout is kept
      // for as long as the caller keeps that handler.
      SaveCurrentLinkConfigColumnSettings();
    }

    /// <summary>
    /// Makes the row matched by UpdateGridView_FocusBestMatch bold.
    /// </summary>
    private void OnGridView_RowStyle(object sender, RowStyleEventArgs e)
    {
      if (_currentlyAssignedRowIndex != -1 && _gcvData.GetRowHandle(_currentlyAssignedRowIndex) == e.RowHandle)
      {
        e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
      }
    }

    /// <summary>
    /// Prevent showing inline editor.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnGridView_ShowingEditor(object sender, CancelEventArgs e)
    {
      // Every attempt to open a cell editor is cancelled, together with the designer's read-only
      // setting.
      e.Cancel = true;
    }

    /// <summary>
    /// Stores the new checkbox state in the handler's session settings, then reloads the rows with
    /// the filter on or off.
    /// </summary>
    private void OnShowOnlySuitableDataSets_CheckStateChanged(object sender, EventArgs e)
    {
      ILinkConfigurationHandler handler = _cmbLinkConfigs.SelectedItem as ILinkConfigurationHandler;
      if (handler != null)
      {
        handler.LinkConfig.ShowOnlySuitableDataSetsStateForSession = this._cbShowOnlySuitableDataSets.CheckState;
        UpdateDataView(true);
      }
    }

    private void OnData_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
    {
      // Keeps the Import button in step with the grid selection.
      UpdateImportValuesButton();
    }

    private void OnCurrentSkinChanged(object sender, PlantToolResources.SkinEventArgs e)
    {
      SetCurrentSkin();
    }

    /// <summary>
    /// Removes the skin-change subscription first, because this method runs on every activation.
    /// Inside the executable it uses the preferred skin, or the DevExpress skin if none is set, and
    /// subscribes again. Otherwise it takes the skin from the AutoCAD color scheme and does not
    /// subscribe.
    /// </summary>
    private void SetCurrentSkin()
    {
      // Since Pluto work with PlantToolsCommon skin.
      PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;

      if (_isInsideExe)
      {
        // there two instead of one calls, are a workaround for a current intermitting AutoCAD DevEx issue
        if (!String.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
        {
          UserLookAndFeel.Default.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
          UserLookAndFeel.Default.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
        }
        else
        {
          UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);
          UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);
        }

        // Since Pluto work with PlantToolsCommon skin.
        PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;
      }
      else
      {
        // inside AutoCAD get skin by different application AutoCAD Skins
        String skinName = AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName();
        UserLookAndFeel.Default.SetSkinStyle(skinName);
      }

      // fix docking window style bug
      _barAndDockingController.LookAndFeel.ParentLookAndFeel = this.LookAndFeel;

      Skin currentSkin = CommonSkins.GetSkin(this.LookAndFeel);
      // Translates gold through the current skin for the cell highlight in
      // OnGridView_CustomDrawCell.
      _colorGold = currentSkin.TranslateColor(Color.Gold);

      // Redraws so the new skin colors are used right away.
      this.Refresh();
    }

    private void OnCalculationsForm_Activated(object sender, EventArgs e)
    {
      SetCurrentSkin();
    }

    // INSIDER METHODS: persist and restore window state

    public const String c_Reg_SubKey = @"Software\FenroNor\PlantTools\PlantLink\ExternalDataViewer";
    public const String c_Reg_UiSubKey = @"Software\FenroNor\PlantTools\PlantLink\ExternalDataViewer\Ui";
    public const String c_Reg_WindowState = @"WindowState";
    public const String c_Reg_Width = @"Width";
    public const String c_Reg_Height = @"Height";
    public const String c_Reg_LocationX = @"CenterLocationX";
    public const String c_Reg_LocationY = @"CenterLocationY";

    /// <summary>
    /// Returns true only when a stored width exists. The form is hidden while the values are
    /// applied. Width and height are used only if they reach the minimum size of 600 by 400, and a
    /// stored Minimized state is changed to Normal. The center defaults to the current one when no
    /// position is stored. The values must be integers, and the window state must be a
    /// FormWindowState name.
    /// </summary>
    private Boolean RestoreSettings()
    {
      Boolean exists = false;
      RegistryUtils utils = new RegistryUtils()
      {
        BaseRegistryKey = Registry.CurrentUser,
        SubKey = c_Reg_SubKey
      };

      utils.SubKey = c_Reg_UiSubKey;
      object width = utils.Read(c_Reg_Width);
      if (width != null)
      {
        exists = true;
      }

      if (exists)
      {
        this.Visible = false;

        int iWidth = (int)width;
        if (iWidth >= this.MinimumSize.Width)
        {
          this.Width = iWidth;
        }

        object height = utils.Read(c_Reg_Height);
        if (height != null)
        {
          int iHeight = (int)height;
          if (iHeight >= this.MinimumSize.Height)
          {
            this.Height = iHeight;
          }
        }

        object windowState = utils.Read(c_Reg_WindowState);
        if (windowState != null)
        {
          FormWindowState fws = (FormWindowState)Enum.Parse(typeof(FormWindowState), windowState.ToString());
          this.WindowState = fws;
        }

        if (WindowState == FormWindowState.Minimized)
        {
          WindowState = FormWindowState.Normal;
        }

        Point dialogCenterPoint = CommonUiUtils.GetDialogCenterPoint(this.DesktopLocation, this.Size);
        Int32 x = dialogCenterPoint.X;
        Int32 y = dialogCenterPoint.Y;

        object positionX = utils.Read(c_Reg_LocationX);
        if (positionX != null)
        {
          x = (int)positionX;
        }
        object positionY = utils.Read(c_Reg_LocationY);
        if (positionY != null)
        {
          y = (int)positionY;
        }

        Point restoreLocationPoint = new Point(x, y);
        CommonUiUtils.RestoreView(this, restoreLocationPoint, this.ClientSize, null);
        this.Visible = true;
      }
      return exists;
    }

    /// <summary>
    /// Writes the window state and the center, width and height. In Normal state it uses the
    /// current bounds; when maximized or minimized it uses RestoreBounds, so the normal size is the
    /// one saved.
    /// </summary>
    private void StoreSettings()
    {
      RegistryUtils utils = new RegistryUtils()
      {
        BaseRegistryKey = Registry.CurrentUser,
        SubKey = c_Reg_SubKey
      };

      utils.SubKey = c_Reg_UiSubKey;
      utils.Write(c_Reg_WindowState, this.WindowState.ToString());
      if (WindowState == FormWindowState.Normal)
      {
        Point dialogCenterPoint = CommonUiUtils.GetDialogCenterPoint(this.DesktopLocation, this.Size);
        utils.Write(c_Reg_LocationX, dialogCenterPoint.X);
        utils.Write(c_Reg_LocationY, dialogCenterPoint.Y);
        utils.Write(c_Reg_Width, this.Width);
        utils.Write(c_Reg_Height, this.Height);
      }
      else
      {
        Point dialogCenterPoint = CommonUiUtils.GetDialogCenterPoint(this.RestoreBounds.Location, this.Size);
        utils.Write(c_Reg_LocationX, dialogCenterPoint.X);
        utils.Write(c_Reg_LocationY, dialogCenterPoint.Y);
        utils.Write(c_Reg_Width, this.RestoreBounds.Width);
        utils.Write(c_Reg_Height, this.RestoreBounds.Height);
      }
    }

    /// <summary>
    /// Applies any stored registry layout, then calls DeleteSubKeyTree with the base subkey
    /// selected; nothing is deleted when no width was stored.
    /// </summary>
    private void CleanSettings()
    {
      if (RestoreSettings())
      {
        RegistryUtils utils = new RegistryUtils()
        {
          BaseRegistryKey = Registry.CurrentUser,
          SubKey = c_Reg_SubKey
        };
        utils.DeleteSubKeyTree();
      }
    }

    /// <summary>
    /// Included in workspace serialization. The setter ignores points that
    /// FormPositionUtils.IsOnScreen rejects, so a saved position off the visible screens keeps the
    /// current location.
    /// </summary>
    [XtraSerializableProperty]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new Point Location
    {
      get => base.Location;
      set
      {
        if (FormPositionUtils.IsOnScreen(value))
        {
          base.Location = value;
        }
      }
    }

    /// <summary>
    /// Exposed only so the workspace manager serializes the size; it passes straight through to the
    /// base property.
    /// </summary>
    [XtraSerializableProperty]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new Size Size
    {
      get => base.Size;
      set => base.Size = value;
    }

    #endregion

    #region DevEx Workspace Snippet

    /// <summary>
    /// The IXtraSerializable callbacks are empty; nothing extra happens before or after workspace
    /// serialization.
    /// </summary>
    public void OnEndDeserializing(string restoredVersion)
    {
    }

    public void OnEndSerializing()
    {
    }

    public void OnStartDeserializing(DevExpress.Utils.LayoutAllowEventArgs e)
    {
    }

    public void OnStartSerializing()
    {
    }


    private string WorkspaceModulKey { get; set; }

    /// <summary>
    /// Example: the key "PL" and the form name "ExternalDataViewer" give PL.ExternalDataViewer.xml
    /// in the general workspace folder.
    /// </summary>
    private string WorkspaceFilePath => Path.Combine(ProjectConstants.GeneralWorkspaceManagerPath, WorkspaceModulKey + "." + this.Name + ".xml");


    /// <summary>
    /// Older registry values are applied first, then the saved workspace overrides them if its file
    /// loads. If no file loads, the designer defaults and the registry values stay.
    /// </summary>
    private void OnExternalDataViewer_Load(object sender, EventArgs e)
    {
      CleanSettings();

      // restore workspace
      if (_workspaceManager.LoadWorkspace("Compact", WorkspaceFilePath, true))
      {
        _workspaceManager.ApplyWorkspace("Compact");
      }
    }


    /// <summary>
    /// Captures the final layout and creates the folder if it does not exist yet, then writes the
    /// workspace file under the name read on the next load.
    /// </summary>
    private void OnExternalDataViewer_FormClosed(object sender, FormClosedEventArgs e)
    {
      _workspaceManager.CaptureWorkspace("Compact", false);

      Directory.CreateDirectory(ProjectConstants.GeneralWorkspaceManagerPath);

      // Save workspace
      _workspaceManager.SaveWorkspace("Compact", this.WorkspaceFilePath, true);
    }

    #endregion
  }
}
