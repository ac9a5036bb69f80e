using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    ///     Container for data views that allows to switch between grid and report viewer.
    /// </summary>
    internal class DataViewsContainer : DevExpress.XtraEditors.XtraUserControl
    {
        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Static accessors resolve through Manager.Instance on every read. The null-conditional
        /// chain yields null when there is no current project or no active part.
        /// </summary>
        private static ProjectManager CurrentProject => Manager.Instance.CurrentProject;
        private static IDatabase_ CurrentDatabase => CurrentProjectPart?.Database;
        private static IACPDatabase CurrentACPDatabase => CurrentDatabase?.ACPDatabase;
        private static ProjectPartManager CurrentProjectPart => CurrentProject?.ActivePart;

        /// <summary>
        /// Data grid view.
        /// </summary>
        private TabbedDataGridControl _tabbedGrid;
        /// <summary>
        /// Change log data grid view.
        /// </summary>
        private ChangeLogDataGridControl _changeGrid;
        private DataViewControlType _currentControlType;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel _tableLayoutPanel;
        private DevExpress.XtraPrinting.Preview.DocumentViewer _reportViewer;
        private SimpleDataGridControl _simpleGrid;

        public DataViewsContainer()
        {
            InitializeComponent();
            // Only the simple grid is visible after construction. The report viewer shares the
            // panel but stays hidden until ShowControl selects it.
            ShowSimpleDataGridViewEditor();
            // The tabbed and change log grids subscribe to the same handler when they are created
            // on demand, so every grid raises this container's CurrentSelectionChanged.
            _simpleGrid.CurrentSelectionChanged += OnControl_CurrentSelectionChanged;
        }

        public event EventHandler<EventArgs> CurrentSelectionChanged;

        /// <summary>
        /// Report viewer.
        /// </summary>
        public DevExpress.XtraPrinting.Preview.DocumentViewer ReportViewer => _reportViewer;
        /// <summary>
        /// Simple data view container.
        /// </summary>
        public SimpleDataGridControl SimpleDataGridControl => _simpleGrid;
        /// <summary>
        /// Tabbed data view container.
        /// </summary>
        public TabbedDataGridControl TabbedDataGridControl
        {
            get
            {
                // Reading this property has side effects: the first read creates the tabbed grid
                // and adds a panel row for it. The preferred skin is reapplied on every read.
                InitializeTabbedGridControl();

                if (string.IsNullOrEmpty(
                        PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin) == false && _tabbedGrid != null)
                {
                    _tabbedGrid.LookAndFeel.SetSkinStyle(PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin);
                }

                return _tabbedGrid;
            }
        }

        /// <summary>
        /// Change log data view container.
        /// </summary>
        public ChangeLogDataGridControl ChangeLogDataGridControl
        {
            get
            {
                // Reading this property creates the change log grid on first access, like
                // TabbedDataGridControl.
                InitializeChangeLogGridControl();
                return _changeGrid;
            }
        }

        /// <summary>
        ///     Active control.
        /// </summary>
        public Control CurrentControl
        {
            get
            {
                // The tabbed and change log grids are created lazily, so their cases return null
                // until that grid has been created or shown.
                switch (_currentControlType)
                {
                    case DataViewControlType.SimpleGridView:
                        return _simpleGrid;
                    case DataViewControlType.ReportViewer:
                        return _reportViewer;
                    case DataViewControlType.TabbedGridView:
                        return _tabbedGrid;
                    case DataViewControlType.ChangeLogGridView:
                        return _changeGrid;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Hides/unhides the records that have not changed.
        /// </summary>
        public void ToggleRecordsWithoutChangeVisibility()
        {
            _simpleGrid?.HandleRecordsWithoutChangeVisibility();
            _tabbedGrid?.HandleRecordsWithoutChangeVisibility();
        }

        /// <summary>
        /// Localizes the container
        /// </summary>
        internal void Localize()
        {
            _simpleGrid?.Localize();
            _tabbedGrid?.Localize();
            _changeGrid?.Localize();
        }

        /// <summary>
        ///     Shows the control of the given type.
        /// </summary>
        public void ShowControl(DataViewControlType controlType)
        {
            // The type is recorded before the matching Show call runs. Every type-dependent member
            // below reads this field.
            _currentControlType = controlType;
            switch (controlType)
            {
                case DataViewControlType.SimpleGridView:
                    ShowSimpleDataGridViewEditor();
                    break;
                case DataViewControlType.ReportViewer:
                    ShowReportEditor();
                    break;
                case DataViewControlType.TabbedGridView:
                    ShowTabbedGridView();
                    break;
                case DataViewControlType.ChangeLogGridView:
                    ShowChangeLogGridView();
                    break;
                default:
                    // A value outside the four known types is rejected here, after the field has
                    // already been assigned.
                    throw new ArgumentOutOfRangeException(nameof(controlType), controlType, null);
            }
        }

        /// <summary>
        /// Clears the current data used for the sources of the view controls.
        /// </summary>
        public void ClearDataSource()
        {
            // Each view is cleared only if it exists. The lazily created grids stay null until
            // first used.
            if (_reportViewer != null)
            {
                _reportViewer.DocumentSource = null;
            }

            _simpleGrid?.ClearData();
            _tabbedGrid?.ClearData();
            _changeGrid?.ClearData();
        }

        /// <summary>
        /// Hide empty columns.
        /// </summary>
        public void HideEmptyColumns()
        {
            _simpleGrid?.UpdateColumnsVisibility();
            _tabbedGrid?.UpdateColumnsVisibility();
            _changeGrid?.UpdateColumnsVisibility();
        }

        /// <summary>
        /// Saves column settings.
        /// </summary>
        public void SaveDataGridViewColumnsSettings()
        {
            // Only the simple and tabbed grids persist column settings; the change log grid is not
            // included.
            _simpleGrid?.SaveDataGridViewColumnsSettings();
            _tabbedGrid?.SaveDataGridViewColumnsSettings();
        }

        /// <summary>
        ///     Load column settings.
        /// </summary>
        /// <param name="resetIfNeeded"></param>
        public void LoadDataGridViewColumnsSettings(bool resetIfNeeded)
        {
            // resetIfNeeded is passed unchanged to both grids.
            _simpleGrid?.LoadDataGridViewColumnsSettings(resetIfNeeded);
            _tabbedGrid?.LoadDataGridViewColumnsSettings(resetIfNeeded);
        }

        /// <summary>
        ///     Resets column settings (displayed columns and their order), back to the default settings.
        /// </summary>
        public void ResetColumnSettingsToDefault()
        {
            _simpleGrid?.ResetColumnSettingsToDefault();
            _tabbedGrid?.ResetColumnSettingsToDefault();
        }

        /// <summary>
        ///     Activate data view grid.
        /// </summary>
        public void ShowTabbedGridView()
        {
            InitializeTabbedGridControl();
            ShowControlInLayout(_tabbedGrid);
        }


        /// <summary>
        /// Activate data change log view grid.
        /// </summary>
        public void ShowChangeLogGridView()
        {
            InitializeChangeLogGridControl();
            ShowControlInLayout(_changeGrid);
        }

        /// <summary>
        ///     Activate report viewer.
        /// </summary>
        public void ShowReportEditor()
        {
            ShowControlInLayout(_reportViewer);
        }

        /// <summary>
        ///     Activate simple data view grid.
        /// </summary>
        public void ShowSimpleDataGridViewEditor()
        {
            ShowControlInLayout(_simpleGrid);
        }

        /// <summary>
        /// Return true if the editor is in edit mode.
        /// </summary>
        /// <returns></returns>
        public bool IsEditing()
        {
            // Only the simple grid is checked; other views always report false.
            if (_simpleGrid != null && _simpleGrid.Visible && _simpleGrid.IsEditing())
                return true;

            return false;
        }
        /// <summary>
        /// Return true if the editor is in find mode.
        /// </summary>
        /// <returns></returns>
        public bool IsFindControlActive()
        {
            if (_simpleGrid == null || _simpleGrid.Visible == false || _simpleGrid.IsFindControlActive())
                return true;

            return false;
        }

        public void HandleCut()
        {
            // Cut is forwarded only to the active grid, and is skipped while that grid has a cell
            // editor open. The report and change log views ignore it.
            if (_currentControlType == DataViewControlType.SimpleGridView)
            {
                if (_simpleGrid != null && _simpleGrid.Visible && _simpleGrid.IsEditing() == false)
                {
                    _simpleGrid.HandleCut();
                }
            }
            if (_currentControlType == DataViewControlType.TabbedGridView)
            {
                if (_tabbedGrid != null && _tabbedGrid.Visible && _tabbedGrid.IsEditing() == false)
                {
                    _tabbedGrid.HandleCut();
                }
            }
        }

        public void HandlePaste()
        {
            // Paste follows the same rule as HandleCut: active simple or tabbed grid only, and
            // never while a cell editor is open.
            if (_currentControlType == DataViewControlType.SimpleGridView)
            {
                if (_simpleGrid != null && _simpleGrid.Visible && _simpleGrid.IsEditing() == false)
                {
                    _simpleGrid.HandlePaste();
                }
            }
            if (_currentControlType == DataViewControlType.TabbedGridView)
            {
                if (_tabbedGrid != null && _tabbedGrid.Visible && _tabbedGrid.IsEditing() == false)
                {
                    _tabbedGrid.HandlePaste();
                }
            }
        }

        public void HandleCopy()
        {
            // Copy follows the same rule as HandleCut: active simple or tabbed grid only, and
            // never while a cell editor is open.
            if (_currentControlType == DataViewControlType.SimpleGridView)
            {
                if (_simpleGrid != null && _simpleGrid.Visible && _simpleGrid.IsEditing() == false)
                {
                    _simpleGrid.HandleCopy();
                }
            }
            if (_currentControlType == DataViewControlType.TabbedGridView)
            {
                if (_tabbedGrid != null && _tabbedGrid.Visible && _tabbedGrid.IsEditing() == false)
                {
                    _tabbedGrid.HandleCopy();
                }
            }
        }

        /// <summary>
        /// Forwards changed object data to the active grid view.
        /// </summary>
        public void HandleObjectsDataChanged(List<PlantObjectId> objIds)
        {
            // The change log grid does not receive object data changes; only the simple and tabbed
            // grids are updated.
            if (_currentControlType == DataViewControlType.SimpleGridView)
            {
                if (_simpleGrid != null && _simpleGrid.Visible)
                {
                    _simpleGrid.HandleObjectsDataChanged(objIds);
                }
            }
            else if (_currentControlType == DataViewControlType.TabbedGridView)
            {
                if (_tabbedGrid != null && _tabbedGrid.Visible)
                {
                    _tabbedGrid.HandleObjectsDataChanged(objIds);
                }
            }
        }

        /// <summary>
        /// Select a row based on its attached record ID.
        /// </summary>
        /// <param name="objectId">The ID of the corresponding record to focus on the grid view.</param>
        public bool SelectRowForObjectId(PlantObjectId objectId)
        {
            // Returns false when the active view is the report viewer, or when the active grid is
            // hidden or not yet created.
            bool bSelectRow = false;
            if (_currentControlType == DataViewControlType.SimpleGridView)
            {
                if (_simpleGrid != null && _simpleGrid.Visible)
                {
                    bSelectRow = _simpleGrid.SelectRowForObjectId(objectId);
                }
            }
            else if (_currentControlType == DataViewControlType.TabbedGridView)
            {
                if (_tabbedGrid != null && _tabbedGrid.Visible)
                {
                    bSelectRow = _tabbedGrid.SelectRowForObjectId(objectId);
                }
            }
            else if (_currentControlType == DataViewControlType.ChangeLogGridView)
            {
                if (_changeGrid != null && _changeGrid.Visible)
                {
                    bSelectRow = _changeGrid.SelectRowForObjectId(objectId);
                }
            }
            return bSelectRow;
        }

        public void CloseEditor()
        {
            // Only the simple and tabbed grids have an editor to close.
            if (_currentControlType == DataViewControlType.SimpleGridView)
            {
                if (_simpleGrid != null && _simpleGrid.Visible)
                {
                    _simpleGrid.CloseEditor();
                }
            }
            else if (_currentControlType == DataViewControlType.TabbedGridView)
            {
                if (_tabbedGrid != null && _tabbedGrid.Visible)
                {
                    _tabbedGrid.CloseEditor();
                }
            }
        }

        /// <summary>
        /// Freezes the column where the cursor is.
        /// </summary>
        public void FreezeFocusedColumn()
        {
            // Column freezing applies to the simple and change log grids; the tabbed grid and
            // report viewer ignore it.
            if (_currentControlType == DataViewControlType.SimpleGridView)
            {
                if (_simpleGrid != null && _simpleGrid.Visible)
                {
                    _simpleGrid.FreezeFocusedColumn();
                }
            }
            else if (_currentControlType == DataViewControlType.ChangeLogGridView)
            {
                if (_changeGrid != null && _changeGrid.Visible)
                {
                    _changeGrid.FreezeFocusedColumn();
                }
            }
        }

        /// <summary>
        /// Unfreezes all columns.
        /// </summary>
        public void UnfreezeColumns()
        {
            if (_currentControlType == DataViewControlType.SimpleGridView)
            {
                if (_simpleGrid != null && _simpleGrid.Visible)
                {
                    _simpleGrid.UnfreezeColumns();
                }
            }
            else if (_currentControlType == DataViewControlType.ChangeLogGridView)
            {
                if (_changeGrid != null && _changeGrid.Visible)
                {
                    _changeGrid.UnfreezeColumns();
                }
            }

        }

        /// <summary>
        /// Freezes the first (actual) column.
        /// </summary>
        public void FreezeFirstColumn()
        {
            if (_currentControlType == DataViewControlType.SimpleGridView)
            {
                if (_simpleGrid != null && _simpleGrid.Visible)
                {
                    _simpleGrid.FreezeFirstColumn();
                }
            }
            else if (_currentControlType == DataViewControlType.ChangeLogGridView)
            {
                if (_changeGrid != null && _changeGrid.Visible)
                {
                    _changeGrid.FreezeFirstColumn();
                }
            }
        }

        /// <summary>
        ///     Accessor for simple grid editability.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility
            .Hidden)]
        public bool Editable
        {
            get
            {
                // The getter returns false for the report viewer and change log views, and for a
                // hidden grid.
                if (_currentControlType == DataViewControlType.SimpleGridView)
                {
                    if (_simpleGrid != null && _simpleGrid.Visible)
                    {
                        return _simpleGrid.Editable;
                    }

                }
                else if (_currentControlType == DataViewControlType.TabbedGridView)
                {
                    if (_tabbedGrid != null && _tabbedGrid.Visible)
                    {
                        return _tabbedGrid.Editable;
                    }
                }

                return false;
            }
            set
            {
                // The setter is ignored unless the active view is a visible simple or tabbed grid.
                if (_currentControlType == DataViewControlType.SimpleGridView)
                {
                    if (_simpleGrid != null && _simpleGrid.Visible)
                    {
                        _simpleGrid.Editable = value;
                    }

                }
                else if (_currentControlType == DataViewControlType.TabbedGridView)
                {
                    if (_tabbedGrid != null && _tabbedGrid.Visible)
                    {
                        _tabbedGrid.Editable = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the ID of the focused row in the container.
        /// </summary>
        /// <returns>The ID of the focused row in the container or PlantObjectId.Null if no record has focus.</returns>
        public PlantObjectId GetCurrentObjectId()
        {
            // Returns PlantObjectId.Null when no visible grid matches the active type.
            if (_currentControlType == DataViewControlType.SimpleGridView)
            {
                if (_simpleGrid != null && _simpleGrid.Visible)
                {
                    return _simpleGrid.GetCurrentObjectId();
                }
            }
            else if (_currentControlType == DataViewControlType.TabbedGridView)
            {
                if (_tabbedGrid != null && _tabbedGrid.Visible)
                {
                    return _tabbedGrid.GetCurrentObjectId();
                }
            }
            else if (_currentControlType == DataViewControlType.ChangeLogGridView)
            {
                if (_changeGrid != null && _changeGrid.Visible)
                {
                    return _changeGrid.GetCurrentObjectId();
                }
            }

            return PlantObjectId.Null;
        }

        /// <summary>
        /// Get the list of the PlantObjectIds from the selected rows in the DataContainerView
        /// </summary>
        /// <returns>List of PlantObjectIds.</returns>
        public List<PlantObjectId> GetSelectedObjectIds()
        {
            // Returns a new empty list rather than null when no visible grid matches the active
            // type.
            if (_currentControlType == DataViewControlType.SimpleGridView)
            {
                if (_simpleGrid != null && _simpleGrid.Visible)
                {
                    return _simpleGrid.GetSelectedObjectIds();
                }
            }
            else if (_currentControlType == DataViewControlType.TabbedGridView)
            {
                if (_tabbedGrid != null && _tabbedGrid.Visible)
                {
                    return _tabbedGrid.GetSelectedObjectIds();
                }
            }
            else if (_currentControlType == DataViewControlType.ChangeLogGridView)
            {
                if (_changeGrid != null && _changeGrid.Visible)
                {
                    return _changeGrid.GetSelectedObjectIds();
                }
            }

            return new List<PlantObjectId>();
        }

        /// <summary>
        /// Returns the data of the currently selected cell in the grid control.
        /// </summary>
        /// <param name="rowIndex">Rows positional index of the selected cell.</param>
        /// <param name="columnName">Displayed column header of the selected cell.</param>
        public void GetCurrentCellInfo(out int rowIndex, out string columnName)
        {
            // Defaults of -1 and null are left unchanged unless the active view is a visible
            // simple grid.
            rowIndex = -1;
            columnName = null;

            if (_currentControlType == DataViewControlType.SimpleGridView)
            {
                if (_simpleGrid != null && _simpleGrid.Visible)
                {
                    _simpleGrid.GetCurrentCellInfo(out rowIndex, out columnName);
                }
            }
        }

        /// <summary>
        /// Focuses on a cell alocated by the positional index of its row and the column name.
        /// </summary>
        /// <param name="rowIndex">Rows positional index of the cell to focus.</param>
        /// <param name="columnName">Displayed column header of the cell to focus.</param>
        public void SetCurrentCellInfo(int rowIndex, string columnName)
        {
            // Cell positioning is supported only by the simple grid.
            if (_currentControlType != DataViewControlType.SimpleGridView)
                return;

            if (_simpleGrid == null || _simpleGrid.Visible == false)
                return;

            _simpleGrid.SetCurrentCellInfo(rowIndex, columnName);
        }

        /// <summary>
        /// Replaces the value of the currently selected cell by going through the logic of making a change.
        /// </summary>
        /// <param name="fi">Value for replacing text. Other attributes have no use.</param>
        public void ReplaceCurrentCellValue(PlantToolsCommon.FindReplaceInfo fi)
        {
            // Replacing a value is supported only by the simple grid, so find and replace has no
            // effect in other views.
            if (_currentControlType != DataViewControlType.SimpleGridView)
                return;

            if (_simpleGrid == null || _simpleGrid.Visible == false)
                return;

            _simpleGrid.ReplaceCurrentCellValue(fi);
        }

        /// <summary>
        ///     Returns the view configuration of the simple grid.
        /// </summary>
        public ViewConfiguration GetViewConfiguration()
        {
            // Only the simple grid's visibility is checked, not _currentControlType. Null is
            // returned whenever the simple grid is hidden.
            if (_simpleGrid != null && _simpleGrid.Visible)
            {
                return _simpleGrid.GetViewConfiguration();
            }

            return null;
        }

        /// <summary>
        /// Event that forwards a selection change from the actual grid control being used.
        /// </summary>
        private void OnControl_CurrentSelectionChanged(object sender, EventArgs e)
        {
            HandleSelectionChanged();
        }

        /// <summary>
        /// Shows a specific control full screen.
        /// </summary>
        private void ShowControlInLayout(Control control)
        {
            //Make all controls invisible
            foreach (Control c in _tableLayoutPanel.Controls)
            {
                // All panel children are hidden first, so exactly one view is visible when this
                // method returns.
                c.Visible = false;
            }

            //Make the requested control visible
            control.Visible = true;

            //Reset row styling
            foreach (System.Windows.Forms.TableLayoutStyle style in _tableLayoutPanel.RowStyles)
            {
                // With every row set to AutoSize, the rows holding hidden controls collapse to no
                // height.
                style.SizeType = SizeType.AutoSize;
            }

            //Get the row of the control to make fit the whole TableLayoutPanel
            var row = _tableLayoutPanel.GetRow(control);
            // GetRow returns -1 for a control that is not in the panel; the range check skips
            // resizing in that case.
            if (row >= 0 && row < _tableLayoutPanel.RowStyles.Count)
            {
                _tableLayoutPanel.RowStyles[row].SizeType = SizeType.Percent;
                // The visible control's row takes 100 percent, so it fills the whole panel.
                _tableLayoutPanel.RowStyles[row].Height = 100f;
            }
        }

        /// <summary>
        /// Initializes the tabbed grid data grid control.
        /// </summary>
        private void InitializeTabbedGridControl()
        {
            // The early return makes creation, row insertion and event subscription happen only
            // once.
            if (_tabbedGrid != null)
                return;

            // Create instance only on demand
            _tabbedGrid =
                new TabbedDataGridControl
                {
                    Dock = DockStyle.Fill
                };

            // RowCount and RowStyles are grown together so every row has its own style. The index
            // returned by Add is the new row. For example, after InitializeComponent's two rows,
            // the first lazily created grid goes to row 2.
            _tableLayoutPanel.RowCount++;
            var row = _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Controls.Add(_tabbedGrid, 0, row);

            // Subscribed once, together with creation, so a selection change is never forwarded
            // twice.
            _tabbedGrid.CurrentSelectionChanged += OnControl_CurrentSelectionChanged;
        }

        /// <summary>
        /// Initializes the change log data grid control.
        /// </summary>
        private void InitializeChangeLogGridControl()
        {
            if (_changeGrid != null)
                return;

            // Create instance only on demand
            _changeGrid =
                new ChangeLogDataGridControl
                {
                    Dock = DockStyle.Fill
                };

            // RowCount and RowStyles are grown together, and the new style's index is the row for
            // the change log grid.
            _tableLayoutPanel.RowCount++;
            var row = _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Controls.Add(_changeGrid, 0, row);

            _changeGrid.CurrentSelectionChanged += OnControl_CurrentSelectionChanged;
        }

        /// <summary>
        /// Forwards the Current Selection Changed event to all of its subscribers.
        /// </summary>
        private void HandleSelectionChanged()
        {
            // The event is raised with this container as sender, whatever grid it came from.
            CurrentSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer component container is disposed explicitly. Child controls are
            // disposed by the base class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _tableLayoutPanel = new TableLayoutPanel();
            _reportViewer = new DevExpress.XtraPrinting.Preview.DocumentViewer();
            _simpleGrid = new SimpleDataGridControl();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 1;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _tableLayoutPanel.Controls.Add(_reportViewer, 0, 0);
            _tableLayoutPanel.Controls.Add(_simpleGrid, 0, 1);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel.Margin = new Padding(0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Size = new System.Drawing.Size(574, 512);
            _tableLayoutPanel.TabIndex = 5;
            // 
            // _reportViewer
            // 
            _reportViewer.Dock = DockStyle.Fill;
            _reportViewer.IsMetric = false;
            _reportViewer.Location = new System.Drawing.Point(3, 3);
            _reportViewer.Name = "_reportViewer";
            _reportViewer.Size = new System.Drawing.Size(568, 245);
            _reportViewer.TabIndex = 4;
            // 
            // _simpleGrid
            // 
            _simpleGrid.Dock = DockStyle.Fill;
            _simpleGrid.Location = new System.Drawing.Point(3, 254);
            _simpleGrid.Name = "_simpleGrid";
            _simpleGrid.Size = new System.Drawing.Size(568, 255);
            _simpleGrid.TabIndex = 5;
            // 
            // DataViewsContainer
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Name = "DataViewsContainer";
            Size = new System.Drawing.Size(574, 512);
            _tableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
