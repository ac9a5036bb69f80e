/*
 * Drives two groups of grids in a bolt-calculation setup form: a categorized property grid for the
 * selected tree node, and two bolt-part grids shown when that node is a nominal diameter. The
 * property-grid handlers colour cells by row state, decide which columns may open an editor, and
 * remember collapsed categories by name in _collapsedGroupNodes so
 * RestoreGroupCollapsedExpandedState can reapply them. UpdateBoltDetailGridData rebuilds both part
 * grids from the diameter's SingleBoltParts, putting "BoltSet" parts in one table and every other
 * part type in the other. Focus and row changes in those grids set CurrentSelectedSinglePart and
 * refresh the property grid. _isGridRefreshing is raised during a rebuild so the focus handler
 * ignores the row changes the rebuild itself causes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.XtraEditors;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantProjectConfig;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using System.ComponentModel;
using DevExpress.XtraGrid.Columns;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup {
  public partial class PlantProjectSetupControlBoltCalculationPartsContent
      : XtraFormWithHelpButton {

    #region Properties grid events

    /// <summary>
    /// Fired when the row cell is starting to draw.
    /// </summary>
    void OnPropertiesGridView_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e) {

      // Name and category columns only get the fixed name-column colour and skip the state-based
      // styling below.
      if (e.Column == _propertyDisplayNameGridCol || e.Column == _categoryGridCol) {
        e.Appearance.BackColor = PlantProjectSetup.NameColumnBackColor;
        return;
      }

      // Every column other than the value column keeps the grid's default look.
      if (e.Column.FieldName != _propertyValueGridCol.FieldName)
        return;

      var found = _gvProperties.GetRow(e.RowHandle) as CategorizedPropertyObject;
      var isReadOnly = IsPropertyReadOnly(found);

      bool spec_is_valid = !found.SpecDefinitionIsValid;
      string val_err = null;
      PlantProjectSetup.SetRowCellStyle(e.Appearance
        , PropertyIsDeleted
        , isReadOnly
        , PropertyIsNew
        , PropertyIsFreshAdded
        , false
        , false
        , spec_is_valid
        , val_err
        );
    }

    /// <summary>
    /// Fired when showing the editor.
    /// </summary>
    void OnPropertiesGridView_ShowEditor(object sender, EventArgs e) {
      var edit = sender as GridView;
      var property_value = GetRowPropertyData(edit.FocusedRowHandle);
      // The spec-link column keeps its own editor; every other column has its active editor
      // adjusted for the focused property, the selected tree node and PropertyPartType.
      if (edit.FocusedColumn != this._propertySpecLnkGridCol)
        UpdateEditor(property_value.ColumnName, SelectedTreeData, edit.ActiveEditor, PropertyPartType);

      var edit_base = edit.ActiveEditor;
      if (edit_base != null) {
        // BeginInvoke queues SelectAll until the current event has returned and the editor is on
        // screen, so the whole value is selected when editing starts.
        this.BeginInvoke(new Action(() => {
          // Select all the text in the editor
          edit_base.SelectAll();
        }));
      }
    }

    /// <summary>
    /// Fired when showing the editor.
    /// </summary>
    void OnPropertiesGridView_ShowingEditor(object sender, CancelEventArgs e) {

      // Only the value, value-copy and spec-link columns can open an editor; the value column is
      // matched by FieldName and the other two by Name.
      if (_gvProperties.FocusedColumn.FieldName != this._propertyValueGridCol.FieldName &&
          _gvProperties.FocusedColumn.Name != this._propertyValueCopyGridCol.Name &&
          _gvProperties.FocusedColumn.Name != this._propertySpecLnkGridCol.Name) {
        e.Cancel = true;
        return;
      }

      var propertyWithoutSpecLink = false;
      // Properties listed in PropertyWithoutSpecLink cannot open the spec-link editor.
      if (_gvProperties.FocusedColumn.Name == this._propertySpecLnkGridCol.Name) {
        var found = _gvProperties.GetRow(_gvProperties.FocusedRowHandle) as CategorizedPropertyValue;
        propertyWithoutSpecLink = PropertyWithoutSpecLink.Contains(found.PropertyName);
      }

      // Editing is cancelled when either the whole property set is read-only or the spec-link case
      // above applies.
      if (this.PropertyIsReadOnly | propertyWithoutSpecLink) {
        e.Cancel = true;
        return;
      }
    }

    void RestoreGroupCollapsedExpandedState() {
      // Group rows in the grid have negative handles counting down from -1, so the loop walks the
      // groups until it reaches a handle that is invalid or is not a group row.
      for (int i = -1; _gvProperties.IsValidRowHandle(i) && _gvProperties.IsGroupRow(i); i--) {
        var groupRowValue = _gvProperties.GetRow(i) as CategorizedPropertyObject;
        if (groupRowValue != null) {
          var nodeTag = groupRowValue.CategoryName;
          // Categories are matched by name rather than by row handle, so the state still applies
          // after the grid is regrouped or refilled.
          if (_collapsedGroupNodes.Contains(nodeTag)) {
            _gvProperties.CollapseGroupRow(i);
          } else {
            _gvProperties.ExpandGroupRow(i);
          }
        }
      }
    }

    private void OnProperties_GroupRowCollapsing(object sender, RowAllowEventArgs e) {
      var handle = e.RowHandle;
      var groupRowValue = _gvProperties.GetRow(handle) as CategorizedPropertyObject;
      if (groupRowValue != null) {
        var nodeTag = groupRowValue.CategoryName;
        // The check keeps each category name in the set only once.
        if (!_collapsedGroupNodes.Contains(nodeTag)) {
          _collapsedGroupNodes.Add(nodeTag);
        }
      }
    }

    private void OnProperties_GroupRowExpanding(object sender, RowAllowEventArgs e) {
      var handle = e.RowHandle;
      var groupRowValue = _gvProperties.GetRow(handle) as CategorizedPropertyObject;
      if (groupRowValue != null) {
        var nodeTag = groupRowValue.CategoryName;
        // Expanding removes the name, so RestoreGroupCollapsedExpandedState will expand that
        // category on its next pass.
        if (_collapsedGroupNodes.Contains(nodeTag)) {
          _collapsedGroupNodes.Remove(nodeTag);
        }
      }
    }
    #endregion

    #region Bolt part grids
    /// <summary>
    /// Resets a part grid to five fixed columns. Only PartType is left editable and focusable; the
    /// other four are display-only.
    /// </summary>
    void InitDataGrid(DevExpress.XtraGrid.GridControl gridControl) {
      // The data source is cleared before Columns.Clear so the grid does not rebuild against the
      // old table while its columns are being replaced.
      gridControl.DataSource = null;

      GridView gridView = gridControl.MainView as GridView;
      gridView.OptionsView.ShowGroupPanel = false;
      gridView.OptionsView.ColumnAutoWidth = false;
      gridView.OptionsView.ShowHorizontalLines = DefaultBoolean.False;
      gridView.Columns.Clear();

      // Captions come from the bolt-calculation settings display names, with the field name used
      // as the key.
      var col = new GridColumn() {
        Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("PartType"),
        FieldName = "PartType",
        Name = "_columnPartType",
        Visible = true,
      };
      gridView.Columns.Add(col);

      col = new GridColumn() {
        Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("ShortDescription"),
        FieldName = "ShortDescription",
        Name = "_columnShortDescription",
        Visible = true,
      };
      col.OptionsColumn.AllowEdit = false;
      col.OptionsColumn.AllowFocus = false;
      gridView.Columns.Add(col);

      col = new GridColumn() {
        Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("BoltSize"),
        FieldName = "BoltSize",
        Name = "_columnBoltSize",
        Visible = true,
      };
      col.OptionsColumn.AllowEdit = false;
      col.OptionsColumn.AllowFocus = false;
      gridView.Columns.Add(col);

      col = new GridColumn() {
        Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("NumberInSet"),
        FieldName = "NumberInSet",
        Name = "_columnNumberInSet",
        Visible = true,
      };
      col.OptionsColumn.AllowEdit = false;
      col.OptionsColumn.AllowFocus = false;
      gridView.Columns.Add(col);

      col = new GridColumn() {
        Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("PartSizeLongDesc"),
        FieldName = "PartSizeLongDesc",
        Name = "_columnPartSizeLongDesc",
        Visible = true,
      };
      col.OptionsColumn.AllowEdit = false;
      col.OptionsColumn.AllowFocus = false;
      gridView.Columns.Add(col);

      // The last column, PartSizeLongDesc, is the one stretched to fill leftover width.
      gridView.AutoFillColumn = col;

      // Each handler is removed before it is added because this method runs on every rebuild;
      // without the removal each rebuild would attach one more copy of the handler.
      gridView.CustomRowCellEditForEditing -= OnBoltDef_CustomRowCellEditForEditing;
      gridView.CustomRowCellEditForEditing += OnBoltDef_CustomRowCellEditForEditing;

      gridView.CustomRowCellEdit -= new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(OnBoltDef_CustomRowCellEdit);
      gridView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(OnBoltDef_CustomRowCellEdit);

      gridView.GotFocus -= OnBoltDef_GotFocus;
      gridView.GotFocus += OnBoltDef_GotFocus;

      gridView.FocusedRowChanged -= OnBoltDef_FocusedRowChanged;
      gridView.FocusedRowChanged += OnBoltDef_FocusedRowChanged;

      gridView.ShownEditor -= OnBoltDef_ShowEditor;
      gridView.ShownEditor += OnBoltDef_ShowEditor;

      gridView.RowCellStyle -= OnBoltDef_RowCellStyle;
      gridView.RowCellStyle += OnBoltDef_RowCellStyle;

      gridView.ShowingEditor -= OnBoltDef_ShowingEditor;
      gridView.ShowingEditor += OnBoltDef_ShowingEditor;
    }

    void UpdateBoltDetailGridData(bool isValueChanged = false) {
      // Both areas are disabled during the rebuild. Only _gcBoltDef is turned back on here, and
      // only in the nominal-diameter branch.
      _gcBoltDef.Enabled = false;
      _gcProperties.Enabled = false;

      InitDataGrid(this._dgBoltDefSet);
      InitDataGrid(this._dgBoltDefParts);

      var partTypeDefName = PlantToolResources.Resources.PlantToolsResources.BoltCalculationSetup_BoltPart_Property;

      _tbBoltDefParts.DeleteBtn_ToolTip = string.Format(PlantToolResources.Resources.PlantToolsResources.PlantProjectSetupControl_DeleteBtn_ToolTip
        , partTypeDefName);
      _tbBoltDefParts.RestoreBtn_ToolTip = string.Format(PlantToolResources.Resources.PlantToolsResources.PlantProjectSetupControl_RestoreBtn_ToolTip
        , partTypeDefName);
      // The part toolbar's add, delete and restore buttons are wired to the part-type handlers,
      // and its show-deleted button is hidden.
      _tbBoltDefParts.OnAddBtnClick = OnAddPartTypeBtn_Click;
      _tbBoltDefParts.OnDeleteBtnClick = OnDeletePartTypeBtn_Click;
      _tbBoltDefParts.OnRestoreBtnClick = OnRestorePartTypeBtn_Click;
      _tbBoltDefParts.ShowDeletedBtn.Visible = false;

      // Suppresses OnBoltDef_FocusedRowChanged while the data sources are replaced below.
      _isGridRefreshing = true;
      // Nothing is filled unless a tree node is both set as SelectedTreeData and selected in
      // _tlPartsTree.
      if (SelectedTreeData != null && _tlPartsTree.Selection.Count >= 1) {
        var isSelection = false;
        var isBoltParts = SelectedTreeData.ClassType == BoltPartsClassType.NominalDiameter;
        if (isBoltParts) {
          var footingDef = SelectedTreeData as BoltPartsDiameter;
          if (footingDef != null) {
            DataTable boltSetDt = null;
            DataTable boltPartsDt = null;

            var boltPartsDef = footingDef.SingleBoltParts;
            if (!ShowMarkedForRemovedTreeNodes)
              boltPartsDef = footingDef.SingleBoltParts.Where<BoltPartsPart>(o => !o.IsDeleted).ToList();
            _treeSortDict = new Dictionary<string, string[]>();
            boltPartsDef.Sort((BoltPartsPart first, BoltPartsPart second) => TreeCompare(first, second));
            foreach (var one in boltPartsDef) {
              var onePartType = one.PartType;
              if (one != null) {
                if (onePartType == "BoltSet") {
                  if (boltSetDt == null)
                    boltSetDt = BoltPartsPart.GetWorkDataTable(one).Clone();

                  var row = boltSetDt.NewRow();
                  // The part's values are copied into a new row of the grid table. The grid
                  // therefore shows a copy of the part's data, not the part's own row.
                  row.ItemArray = ((DataRow)one).ItemArray;
                  boltSetDt.Rows.Add(row);

                  // A freshly added part is selected when isValueChanged is true, or when its tab
                  // is active and its grid already has a valid focused row.
                  isSelection = isValueChanged || (_tpBoltDef.SelectedTabPage == _npBoltDefSet && _gvBoltDefSet.IsValidRowHandle(_gvBoltDefSet.FocusedRowHandle));
                } else {
                  if (boltPartsDt == null)
                    boltPartsDt = BoltPartsPart.GetWorkDataTable(one).Clone();

                  var row = boltPartsDt.NewRow();
                  row.ItemArray = ((DataRow)one).ItemArray;
                  boltPartsDt.Rows.Add(row);

                  isSelection = isValueChanged || (_tpBoltDef.SelectedTabPage == _npBoltDefParts && _gvBoltDefParts.IsValidRowHandle(_gvBoltDefParts.FocusedRowHandle));
                }
                // Example: after adding a part on the Parts tab with a row focused, that part
                // becomes CurrentSelectedSinglePart and is focused further down.
                if (one.IsFreshAdded & isSelection) // Select the new row added on this row
                  CurrentSelectedSinglePart = one;
              }
            }
            _dgBoltDefSet.DataSource = boltSetDt;
            _gvBoltDefSet.BestFitColumns(false);

            _dgBoltDefParts.DataSource = boltPartsDt;
            _gvBoltDefParts.BestFitColumns(false);

            // CurrentSelectedSinglePart may still hold a part from an earlier selection; it is
            // only replaced by fresh parts or by focus changes.
            if (CurrentSelectedSinglePart != null) {
              if (CurrentSelectedSinglePart.PartType == "BoltSet") {
                // For bolt sets the first row is focused, whatever its PartType is.
                _gvBoltDefSet.FocusedRowHandle = 0;
                _gvBoltDefSet.SelectRow(0);
              } else {
                // LocateByValue returns int.MinValue, the grid's invalid handle, when no row has
                // that PartType; focus is then left unchanged.
                var idx = _gvBoltDefParts.LocateByValue("PartType", CurrentSelectedSinglePart.PartType);
                if (idx != int.MinValue) {
                  _gvBoltDefParts.FocusedRowHandle = idx;
                  _gvBoltDefParts.SelectRow(idx);
                }
              }
            }

            UpdateBoltPartsTopButtonsState();

            _gcBoltDef.Enabled = true;
            // With no part selected, the property grid shows the diameter node itself instead of a
            // part.
            if (CurrentSelectedSinglePart != null) {
              UpdatePropertiesGrid(_tpBoltDef.SelectedTabPage);
            } else {
              FillPropertiesGrid(footingDef, (DataRow)footingDef, footingDef.Guid);
            }
          }
        } else if (SelectedTreeData.ClassType == BoltPartsClassType.PressureClass) {
          var pressureDef = SelectedTreeData as BoltPartsPressure;
          if (pressureDef != null) {
            FillPropertiesGrid(pressureDef, (DataRow)pressureDef, pressureDef.Guid);
          }
        } else if (SelectedTreeData.ClassType == BoltPartsClassType.Joint) {
          var jointDef = SelectedTreeData as BoltPartsJoint;
          if (jointDef != null) {
            FillPropertiesGrid(jointDef, (DataRow)jointDef, jointDef.Guid);
          }
        } else if (SelectedTreeData.ClassType == BoltPartsClassType.FlangeStandard) {
          var flangeDef = SelectedTreeData as BoltPartsFlangeStandard;
          if (flangeDef != null) {
            FillPropertiesGrid(flangeDef, (DataRow)flangeDef, flangeDef.Guid);
          }
        } else if (SelectedTreeData.ClassType == BoltPartsClassType.Spec) {
          var spec = SelectedTreeData as BoltPartsSpec;
          if (spec != null) {
            FillPropertiesGrid(spec, (DataRow)spec, spec.Guid);
          }
        }
      }
      _isGridRefreshing = false;
    }

    private void OnBoltDef_SelectedPageChanged(Object sender, DevExpress.XtraTab.TabPageChangedEventArgs e) {
      UpdatePropertiesGrid(e.Page);
    }

    /// <summary>
    /// Hidden keeps the form designer from writing this property into generated initialization
    /// code.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public BoltPartsPart CurrentSelectedSinglePart {
      get { return this._currentSelectedSinglePart; }
      set { _currentSelectedSinglePart = value; }
    }

    /// <summary>
    /// Looks up the part by type through the indexer of the selected diameter. It returns null when
    /// the selected node is not a BoltPartsDiameter.
    /// </summary>
    BoltPartsPart GetCurrentSelectedPartTypeData(string propertyPartType) {
      if (SelectedTreeData != null) {
        var footDef = SelectedTreeData as BoltPartsDiameter;
        if (footDef != null) {
          return footDef[propertyPartType];
        }
      }
      return null;
    }

    BoltPartsPart GetCurrentSelectedPartTypeData() {
      return GetCurrentSelectedPartTypeData(this.PropertyPartType);
    }

    /// <summary>
    /// Maps a grid row back to the model part through its PartType value. It returns null when the
    /// handle has no data row, such as a group or invalid handle.
    /// </summary>
    BoltPartsPart GetCurrentSelectedPartTypeData(GridView view, int rowHandle) {
      var row = view.GetDataRow(rowHandle);
      if (row != null) {
        var partType = row["PartType"];
        if (partType != null) {
          return GetCurrentSelectedPartTypeData(partType.ToString());
        }
      }
      return null;
    }

    private void OnBoltDef_GotFocus(Object sender, EventArgs e) {
      UpdateBoltPartsTopButtonsState();
      UpdatePropertiesGrid(_tpBoltDef.SelectedTabPage);
    }

    private void OnBoltDef_FocusedRowChanged(Object sender, FocusedRowChangedEventArgs e) {
      var parentGridRow = GetCurrentSelectedPartTypeData(sender as GridView, e.FocusedRowHandle);
      // Focus changes during a rebuild, or on rows with no matching part, are ignored.
      if (!_isGridRefreshing && parentGridRow != null) {
        // The fresh-added marking is reset only when focus moves to a different part, so
        // re-focusing the same part keeps it.
        if (this.CurrentSelectedSinglePart != parentGridRow) {
          ResetFreshAddedPartType();
        }
        this.CurrentSelectedSinglePart = parentGridRow;
        UpdateBoltPartsTopButtonsState();
        UpdatePropertiesGrid(_tpBoltDef.SelectedTabPage);
      }
    }

    private void OnBoltDef_RowCellStyle(Object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e) {
      // All cells of a row are styled from the flags of the model part that row maps to.
      var part = GetCurrentSelectedPartTypeData(sender as GridView, e.RowHandle);
      if (part != null) {
        string property_value_error = null;
        PlantProjectSetup.SetRowCellStyle(e.Appearance, part.IsDeleted, part.IsReadOnly, part.IsNew,
            part.IsFreshAdded, part.IsModified, false, false, property_value_error);
      }
    }

    private void OnBoltDef_CustomRowCellEdit(Object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e) {
      OnBoltDef_CustomNodeCellEdit(sender as GridView, e);
    }

    private void OnBoltDef_CustomRowCellEditForEditing(Object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e) {
      OnBoltDef_CustomNodeCellEdit(sender as GridView, e);
    }

    /// <summary>
    /// Both the display and the in-place editing events come here, so a cell shows and edits with
    /// the same repository item.
    /// </summary>
    private void OnBoltDef_CustomNodeCellEdit(GridView view, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e) {

      DevExpress.XtraEditors.Repository.RepositoryItem repositoryItem = null;
      var parentGridRow = GetCurrentSelectedPartTypeData(view, e.RowHandle);
      if (parentGridRow != null) {
        repositoryItem = GetRepositoryItemEditor(SelectedTreeData, e.Column.FieldName, true, parentGridRow.PartType);
      }
      // When there is no part or no special editor, the column's default editor is used.
      if (repositoryItem == null)
        return;

      e.RepositoryItem = repositoryItem;
    }

    private void OnBoltDef_ShowingEditor(Object sender, CancelEventArgs e) {
      var view = sender as GridView;
      var part = GetCurrentSelectedPartTypeData(view, view.FocusedRowHandle);
      if (part != null) {
        // Only new, editable, undeleted parts may start editing. Since InitDataGrid leaves only
        // PartType editable, this limits edits to the PartType of new parts. Rows that map to no
        // part are not blocked here.
        if (!part.IsNew || part.IsReadOnly || part.IsDeleted) {
          e.Cancel = true;
          return;
        }
      }
    }
    #endregion
  }
}
