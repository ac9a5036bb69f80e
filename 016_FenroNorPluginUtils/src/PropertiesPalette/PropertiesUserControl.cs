/*
 * Edits the properties palette layout of one class in one category: a grid of group and property
 * rows on the left and a vertical strip of tab headers on the right, both rebuilt from a
 * ClassConfiguration. Edits to tabs, groups and properties are sent to the
 * PaletteConfigurationBaseHandler. The control then re-reads the resolved class configuration and
 * rebuilds the active tab's rows, so the grid only mirrors the handler's data. Row selection lives
 * in an index set and is shown through cell colors, while the grid's own selection is cleared on
 * every change. Row drags begin on mouse move and are resolved on the source side, which asks each
 * peer IPropertiesControl whether the cursor is over its grid.
 */
using FenroNor.PlantProjectConfig.ACAD;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.Classes;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantResources;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    /// <summary>
    /// Implements IPropertiesControl so that peer palettes listed in PropertyControls can report
    /// whether the cursor is over their grid and can receive copied rows through DropRows.
    /// </summary>
    internal class PropertiesUserControl : DevExpress.XtraEditors.XtraUserControl, IPropertiesControl
    {
        #region Private Fields

        /// <summary>
        /// Width in pixels passed to every VerticalTabHeaderControl. It matches the 20-pixel
        /// absolute column that the designer layout reserves for the tab strip.
        /// </summary>
        private const int TabWidth = 20;
        /// <summary>
        /// Sentinel meaning "no row" or "no pivot" for selection state. When used as a drop
        /// position, it means "at the end": of a group for properties, of the group set for groups,
        /// and of the tab list for tabs.
        /// </summary>
        private const int InvalidIdx = -1;

        /// <summary>
        /// Kept in the same order as _classConfig.Tabs, and each header's Index is its position
        /// here. The flow panel shows these headers followed by _addTabsLabel.
        /// </summary>
        private readonly List<VerticalTabHeaderControl> _tabControls = new List<VerticalTabHeaderControl>();
        /// <summary>
        /// Null when no tab is shown. ActiveTabName reads this header's TabName, and every group
        /// and property call to the handler uses that name.
        /// </summary>
        private VerticalTabHeaderControl _activeTab;
        /// <summary>
        /// Replaced by each call that re-resolves the configuration through the handler, such as
        /// UpdateCurrentTab, AddNewTab and SetClassConfiguration.
        /// </summary>
        private ClassConfiguration _classConfig;
        /// <summary>
        /// Set to null by Clear and left null when SetClassConfiguration gets no configuration.
        /// Every editing method checks it first and does nothing while it is null.
        /// </summary>
        private PaletteConfigurationBaseHandler _paletteConfigHandler;
        private PaletteConfigurationCategory _category;
        private bool _isReadOnly;        

        // Grid selection and D&D
        private int _rowsCount;
        /// <summary>
        /// Indices of selected grid rows. Only indices below _rowsCount are meaningful. Rows are
        /// shown as selected solely through the colors that ShowRows paints.
        /// </summary>
        private HashSet<int> _selectedRowsIdx;
        /// <summary>
        /// Anchor row for Shift+click range selection. It is set by plain and Ctrl clicks, and
        /// cleared when the selection is reset.
        /// </summary>
        private int _selectionPivotRowIdx;
        /// <summary>
        /// Row under the cursor at the last mouse down or up. MouseMove starts a drag only when
        /// this row is part of the selection.
        /// </summary>
        private int _mouseDownRowIdx;
        /// <summary>
        /// Press position in grid client coordinates. At drop time it is compared with the cursor
        /// to tell a real move (more than 7 pixels) from a click.
        /// </summary>
        private Point _mouseDownPoint;
        /// <summary>
        /// Stays true from the start of DoDragDrop until QueryContinueDrag sees the drag end. This
        /// stops further MouseMove events from starting a second drag.
        /// </summary>
        private bool _dragDropStarted;
        /// <summary>
        /// Snapshot of the selection taken when the drag starts. It is read by ReorderRows or
        /// GetDraggedRows at drop time and cleared afterwards.
        /// </summary>
        private List<int> _draggedRowsIdx;
        /// <summary>
        /// One bold style object shared by every group row. It is built once from the grid's
        /// default cell style.
        /// </summary>
        private readonly DataGridViewCellStyle _groupCellStyle;

        /// <summary>
        /// Asks LogHelper for the logger on every access instead of caching it in a field.
        /// </summary>
        private static log4net.ILog Log
        {
            get { return LogHelper.Log(); }
        }

        #endregion Private Fields

        public PropertiesUserControl()
        {
            // Localize
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // The language event is static. Removing the handler before adding it keeps at most
            // one subscription of this handler for this instance.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // Must run first, because Localize, SetVisualStyle and everything below use controls
            // that it creates.
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();
            SetVisualStyle();

            // Default values
            ShowGroups = true;

            // Selection and drag state start empty. Every index starts at InvalidIdx, so no row
            // counts as pressed or as a pivot until the user clicks.
            _rowsCount = 0;
            _selectedRowsIdx = new HashSet<int>();
            _selectionPivotRowIdx = InvalidIdx;
            _mouseDownRowIdx = InvalidIdx;
            _mouseDownPoint = new Point();
            _dragDropStarted = false;
            _draggedRowsIdx = new List<int>();
            // The copy is made from the default style after InitializeComponent, so group rows
            // inherit the grid's font and colors and differ only in being bold.
            _groupCellStyle = new DataGridViewCellStyle(_dataGridView.DefaultCellStyle);
            _groupCellStyle.Font = new Font(_groupCellStyle.Font, FontStyle.Bold);

            // Events
            _dataGridView.MouseDown += On_dataGridView_MouseDown;
            // These handlers are wired here. DragEnter and MouseUp for the grid are wired in
            // InitializeComponent.
            _dataGridView.MouseMove += On_dataGridView_MouseMove;
            _dataGridView.SelectionChanged += On_dataGridView_SelectionChanged;
            _dataGridView.DragOver += On_dataGridView_DragOver;
            _dataGridView.QueryContinueDrag += On_dataGridView_QueryContinueDrag;

            // Column 2 is the expand/collapse image column. A null NullValue makes property rows,
            // whose image is null, show nothing instead of the image column's default placeholder.
            _dataGridView.Columns[2].DefaultCellStyle.NullValue = null;
            // Pre-fills the grid with empty rows. SetRows clears every row before adding the real
            // ones, and ShowRows hides and untags any row past _rowsCount.
            _dataGridView.Rows.Add(50);
        }

        #region Public Methods and Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UserCanAddTabs
        {
            // Hiding the add label removes the only entry point to ShowAddTabForm.
            get { return _addTabsLabel.Visible; }
            set { _addTabsLabel.Visible = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowGroups { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            // Besides toggling drop targets, the flag gates IsGridActive, which controls the
            // context menu and same-grid reordering. It is also passed to tab headers, but only
            // when they are created, so existing headers keep the value they were built with.
            set
            {
                _isReadOnly = value;
                _dataGridView.AllowDrop = !_isReadOnly;
                _tabsFlowLayoutPanel.AllowDrop = !_isReadOnly;
                _tabsPanel.AllowDrop = !_isReadOnly;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IPropertiesControl> PropertyControls { get; set; }

        public void SetClassConfiguration(PaletteConfigurationBaseHandler configHandler, PaletteConfigurationCategory category, ClassConfiguration clsConfig,
            string preferredActiveTab = null)
        {
            // Read before Clear resets _activeTab, so that rebuilding the same class keeps the
            // current tab open when its name still exists.
            var activeTabName = ActiveTabName;
            if (!string.IsNullOrEmpty(preferredActiveTab))
            {
                activeTabName = preferredActiveTab;
            }

            // Clear
            Clear();
            // Clear has already nulled the handler and emptied the strip and grid. Returning here
            // leaves the control inert, and the add label is not put back into the strip.
            if (clsConfig == null)
            {
                return;
            }

            // Set the configuration
            _classConfig = clsConfig;
            _paletteConfigHandler = configHandler;
            _category = category;

            // Create the tabs and rows.
            var activeTabIdx = InvalidIdx;
            // Builds one header per tab definition in configuration order, so each header's Index
            // matches its tab's position. The loop does not stop at a name match, so if two tabs
            // share the wanted name, the later one becomes active.
            for (int tabIdx = 0; tabIdx < _classConfig.Tabs.Count; tabIdx++)
            {
                var tabDef = _classConfig.Tabs[tabIdx];
                var tabControl = new VerticalTabHeaderControl(tabDef.Name, TabWidth, IsReadOnly, tabDef.IsInherited)
                {
                    IsDisabled = tabDef.IsDisabled,
                    Index = tabIdx,
                };

                RegisterTabEvents(tabControl);
                _tabControls.Add(tabControl);

                if (activeTabName == tabDef.Name)
                {
                    activeTabIdx = tabIdx;
                }
            }

            // Add new controls to flowlayout.
            var controls = new Control[_tabControls.Count + 1];
            // The add label is placed after all headers, so it always sits at the bottom of the
            // strip. AddRange inside Suspend/ResumeLayout lays everything out in a single pass.
            for (int i = 0; i < _tabControls.Count; i++)
            {
                controls[i] = _tabControls[i];
            }
            controls[_tabControls.Count] = _addTabsLabel;
            _tabsFlowLayoutPanel.SuspendLayout();
            _tabsFlowLayoutPanel.Controls.Clear();
            _tabsFlowLayoutPanel.Controls.AddRange(controls);
            _tabsFlowLayoutPanel.ResumeLayout(true);
            // Scrolls the strip back to the top. Callers that want to keep the scroll position
            // save and restore the panel location around this call.
            ResetTabsLocation();
            _tabsPanel.PerformLayout();


            // Decide which tab should be set active after opening this control.
            if (activeTabIdx < 0 && _tabControls.Count > 0)
            {
                // Falls back to the first tab when the remembered name is gone, for example after
                // that tab was deleted. With no tabs, SelectTab(null) only deactivates headers,
                // and the grid stays empty from Clear.
                activeTabIdx = 0;
            }
            var activeControl = (activeTabIdx >= 0 ? _tabControls[activeTabIdx] : null);
            SelectTab(activeControl);
        }

        public bool IsCursorOverDataGrid
        {
            // Converts the screen cursor position into grid client coordinates and tests it
            // against the client rectangle. Window stacking is not considered, only geometry.
            get { return _dataGridView.ClientRectangle.Contains(_dataGridView.PointToClient(Control.MousePosition)); }
        }

        /// <summary>
        /// Receives copies of rows dragged from another palette and adds them as local properties
        /// at the cursor position. Example: cursor in the lower half of the property at index 2 of
        /// a group with five properties gives propertyIndex 3, and three dropped properties go to
        /// 3, 4 and 5. Over empty space below the rows, each one is appended to the last group.
        /// </summary>
        public void DropRows(List<GridRow> propertyRows)
        {
            if (_paletteConfigHandler == null)
            {
                return;
            }
            DetermineGroupAndPropertyUnderCursorForPropertyOperation(out GroupDefinition groupDef, out int propertyIndex);
            if (groupDef == null)
            {
                return;
            }

            // Add the new properties.
            int addPosition = 0;
            // Counts only successful inserts, so a property that fails does not leave a gap in the
            // positions used by the ones after it.
            Property addedProperty = null;
            foreach (var propertyRow in propertyRows)
            {
                // Row must have a property definition in the Tag.
                if (propertyRow.Tag != null)
                {
                    // Create a new Property object.
                    Property newProp = null;
                    // Only rows whose GridRow Tag is a Property are added. Group rows dragged with
                    // the selection carry a GroupDefinition and are skipped here.
                    Property prop = propertyRow.Tag as Property;
                    if (prop != null)
                    {
                        newProp = prop.Clone(false);
                        // Dropped copies always become local, non-inherited properties of the
                        // target class.
                        newProp.IsInherited = false;
                    }
                    
                    if (newProp != null)
                    {
                        // Add the new property to where it was dropped.
                        try
                        {
                            // For an end-of-group drop, InvalidIdx is passed unchanged for every
                            // row, so the properties are appended one after another in drag order.
                            if (propertyIndex < 0)
                            {
                                _paletteConfigHandler.AddNewProperty(_category, _classConfig.ClassName, ActiveTabName, groupDef.Name, newProp, propertyIndex);
                            }
                            else
                            {
                                _paletteConfigHandler.AddNewProperty(_category, _classConfig.ClassName, ActiveTabName, groupDef.Name, newProp, propertyIndex + addPosition);
                            }
                            addedProperty = newProp;
                            addPosition++;
                        }
                        catch (PTException excep)
                        {
                            // PTException messages are shown without the exception object, while
                            // other exceptions below are passed to the dialog as well. Both cases
                            // log the error and continue with the next row, so one failure does
                            // not stop the rest of the drop.
                            PlantToolsCommon.GenericDialog.ShowError(317, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                            Log.Error(excep.Message, excep);
                            continue;
                        }
                        catch (Exception excep)
                        {
                            PlantToolsCommon.GenericDialog.ShowError(318, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                            Log.Error(excep.Message, excep);
                            continue;
                        }
                    }
                }
            }
            // Refreshes once after all inserts, rather than after each one.
            UpdateCurrentTab();

            // Set as active cell.
            if (addedProperty != null)
            {
                // Looks in the rebuilt grid for the last added property within the target group,
                // comparing the row's Property tag to it with ==. When nothing matches, the
                // current cell restored by UpdateCurrentTab stays.
                var dgRow = FindPropertyRow(groupDef.Name, addedProperty);
                if (dgRow != null)
                {
                    _dataGridView.CurrentCell = dgRow.Cells[0];
                }
            }
        }

        #endregion Public Methods and Properties

        #region Properties

        private bool IsTabActive { get { return (_activeTab != null); } }

        /// <summary>
        /// Read-only mode and the no-tab state both block the context menu and reordering within
        /// this grid.
        /// </summary>
        private bool IsGridActive { get { return (!IsReadOnly && IsTabActive); } }

        private string ActiveTabName { get { return (_activeTab != null ? _activeTab.TabName : null); } }

        #endregion Properties


        #region Private Methods

        private void Localize()
        {
            // Menu texts come from the localized resources and are refreshed whenever the tool
            // language changes.
            _renameGroupToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.RenameGroup;
            _deleteGroupToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.DeleteGroup;
            _addGroupToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.AddGroup;
            _removePropertyToolStripMenuItem.Text = PlantToolResources.Resources.PlantToolsResources.RemoveProperty;

            // Column headers are hidden by the designer settings, so these header texts are set to
            // fixed strings rather than localized.
            _dataGridViewColumn1.HeaderText = "Column1";
            _dataGridViewColumn2.HeaderText = "Column2";
            _dataGridViewColumn3.HeaderText = "Column3";

            dataGridViewTextBoxColumn1.HeaderText = "Column1";
            dataGridViewTextBoxColumn2.HeaderText = "Column2";
            dataGridViewImageColumn1.HeaderText = "Column3";
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void SetVisualStyle()
        {
            // Images for the add label and the two scroll labels of the tab strip.
            _addTabsLabel.Image = PlantToolResources.Resources.PlantToolsResources.AddTabs;
            _tabsUpLabel.Image = PlantToolResources.Resources.PlantToolsResources.MoveTabsUp;
            _tabsDownLabel.Image = PlantToolResources.Resources.PlantToolsResources.MoveTabsDown;
        }

        /// <summary>
        /// Add a new tab and a subgroup.
        /// </summary>
        private void AddNewTab(string tabName, string groupName)
        {
            // Check parameters.
            if (string.IsNullOrWhiteSpace(tabName) || string.IsNullOrWhiteSpace(groupName))
            {
                return;
            }
            if (_paletteConfigHandler == null)
            {
                return;
            }

            // Add the new tab.
            try
            {
                // Requires non-blank tab and group names and a live handler. The handler creates
                // the tab together with its first group. The configuration is then re-resolved so
                // that SelectTab can find the new tab by name. A new header is appended with the
                // next Index instead of rebuilding the whole strip.
                var newTabDef = _paletteConfigHandler.AddNewClassTab(_category, _classConfig.ClassName, tabName, groupName);
                if (newTabDef != null)
                {
                    _classConfig = _paletteConfigHandler.GetResolvedClassConfiguration(_category, _classConfig.ClassName);
                    var newTabControl = new VerticalTabHeaderControl(newTabDef.Name, TabWidth, IsReadOnly, newTabDef.IsInherited)
                    {
                        IsDisabled = newTabDef.IsDisabled,
                        Index = _tabControls.Count
                    };
                    RegisterTabEvents(newTabControl);
                    _tabControls.Add(newTabControl);
                    _tabsFlowLayoutPanel.Controls.Add(newTabControl);
                    // Controls.Add puts the new header after the add label. Moving the label to
                    // the last index puts it back at the bottom.
                    _tabsFlowLayoutPanel.Controls.SetChildIndex(_addTabsLabel, _tabsFlowLayoutPanel.Controls.Count - 1);

                    SelectTab(newTabControl);
                }
            }
            catch (PTException excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(319, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                Log.Error(excep.Message, excep);
                return;
            }
            catch (Exception excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(320, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                Log.Error(excep.Message, excep);
                return;
            }
        }

        /// <summary>
        /// Delete the tab.
        /// </summary>
        private void DeleteTab(VerticalTabHeaderControl tab)
        {
            // After the handler deletes the tab, the whole control is rebuilt with
            // SetClassConfiguration and no preferred tab. The previously active tab stays active
            // if it still exists; otherwise the first tab is used. The header whose close button
            // started this is discarded in the rebuild.
            if (tab == null)
            {
                return;
            }
            if (_paletteConfigHandler == null)
            {
                return;
            }
            try
            {
                _paletteConfigHandler.DeleteTab(_category, _classConfig.ClassName, tab.TabName);
                SetClassConfiguration(_paletteConfigHandler, _category, _paletteConfigHandler.GetResolvedClassConfiguration(_category, _classConfig.ClassName));
                return;
            }
            catch (PTException excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(321, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                Log.Error(excep.Message, excep);
                return;
            }
            catch (Exception excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(322, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                Log.Error(excep.Message, excep);
                return;
            }
        }

        /// <summary>
        /// Enable or disable the tab.
        /// </summary>
        private void DisableTab(VerticalTabHeaderControl tab)
        {
            // Sends the header's current IsDisabled value to the handler as the tab's status. The
            // grid is not refreshed, because disabling a tab does not change its rows.
            if (tab == null)
            {
                return;
            }
            if (_paletteConfigHandler == null)
            {
                return;
            }
            try
            {
                _paletteConfigHandler.SetTabStatus(_category, _classConfig.ClassName, tab.TabName, tab.IsDisabled);
                return;
            }
            catch (PTException excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(323, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                Log.Error(excep.Message, excep);
                return;
            }
            catch (Exception excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(324, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                Log.Error(excep.Message, excep);
                return;
            }
        }

        /// <summary>
        /// Removes the selected local property rows in one batch per owner group. Group rows,
        /// inherited rows and rows without an owner group are skipped. Example: P1 and P2 in G1
        /// plus P3 in G2 give two handler calls, G1 [P1, P2] and G2 [P3]. Exceptions propagate to
        /// the menu handler, but the finally block still rebuilds the tab first.
        /// </summary>
        private void DeleteProperties(List<DataGridViewRow> rows)
        {
            if (_paletteConfigHandler == null)
            {
                return;
            }
            try
            {
                // Get the group/property pairs.
                var properties = new Dictionary<string, List<Property>>();
                foreach (var row in rows)
                {
                    var rowInfo = row.Tag as GridRow;
                    if (rowInfo == null ||
                        rowInfo.RowType != RowTypes.Property ||
                        rowInfo.IsInherited ||
                        string.IsNullOrEmpty(rowInfo.OwnerGroupName))
                    {
                        continue;
                    }

                    var prop = rowInfo.Tag as Property;
                    if (prop != null)
                    {
                        // Groups properties by owner name, so each group gets a single
                        // DeleteProperties call with all of its selected properties.
                        if (!properties.ContainsKey(rowInfo.OwnerGroupName))
                        {
                            properties.Add(rowInfo.OwnerGroupName, new List<Property>());
                        }
                        properties[rowInfo.OwnerGroupName].Add(prop);
                    }
                }

                // Process
                if (properties.Count > 0)
                {
                    foreach (var p in properties)
                    {
                        _paletteConfigHandler.DeleteProperties(_category, _classConfig.ClassName, ActiveTabName, p.Key, p.Value);
                    }
                }

                return;
            }
            finally
            {
                UpdateCurrentTab();
            }
        }

        private void DeleteGroups(List<DataGridViewRow> rows)
        {
            if (_paletteConfigHandler == null)
            {
                return;
            }
            try
            {
                // Each group row is deleted by its Name, through a separate handler call per
                // group. Property rows in the list are ignored. An exception stops the remaining
                // deletions, and the finally block still refreshes the grid.
                if (rows != null)
                {
                    foreach (var row in rows)
                    {
                        var gridRowInfo = row.Tag as GridRow;
                        if (gridRowInfo != null && gridRowInfo.RowType == RowTypes.Group)
                        {
                            string groupName = gridRowInfo.Name;
                            _paletteConfigHandler.DeleteGroup(_category, _classConfig.ClassName, ActiveTabName, groupName);
                        }
                    }
                }
                return;
            }
            finally
            {
                UpdateCurrentTab();
            }
        }

        /// <summary>
        /// Cleanup content.
        /// </summary>
        private void Clear()
        {
            // Nulling the handler first makes every editing entry point a no-op until
            // SetClassConfiguration installs a handler again.
            _paletteConfigHandler = null;
            
            for (int i = 0; i < _tabControls.Count; i++)
            {
                // Event handlers are removed before the headers are dropped from the list, so
                // discarded headers can no longer call back into this control.
                UnregisterTabEvents(_tabControls[i]);
            }
            // Also removes _addTabsLabel from the strip. SetClassConfiguration adds it back after
            // the new headers.
            _tabsFlowLayoutPanel.Controls.Clear();
            _tabControls.Clear();

            _activeTab = null;
            // An empty list leaves _rowsCount at zero and the selection reset, so no stale row
            // index stays valid.
            SetRows(new List<GridRow>());
        }

        /// <summary>
        /// Triggered when the user selects a tab
        /// </summary>
        private void SelectTab(VerticalTabHeaderControl tabControl)
        {
            // Every header is deactivated first. A null argument stops here, which leaves the grid
            // and _activeTab as they were.
            foreach (var tc in _tabControls)
            {
                tc.IsActive = false;
            }

            if (tabControl == null)
            {
                return;
            }
            // The timing is logged in the finally block, so the rebuild cost is recorded even when
            // building the rows throws.
            var timer = Stopwatch.StartNew();
            try
            {
                // Find the tab and configure data grid rows.
                var propertyRows = new List<GridRow>();
                var tabDef = _classConfig.FindTabByName(tabControl.TabName);
                if (tabDef != null)
                {
                    if (tabDef.Groups != null)
                    {
                        // Rows are built in display order: each group's header row (only when
                        // ShowGroups is on), followed by its properties. Each property row is
                        // given its group's name, which later lookups read as the owner group.
                        foreach (var groupDef in tabDef.Groups)
                        {
                            if (ShowGroups)
                            {
                                var groupRow = new GridRow(groupDef.Name, groupDef.Name, RowTypes.Group, groupDef.IsCollapsed, groupDef.IsInherited, _classConfig.ClassName, false, null, true)
                                {
                                    Tag = groupDef,
                                };
                                propertyRows.Add(groupRow);
                            }
                            
                            foreach (var propDef in groupDef.Properties)
                            {
                                var propertyRow = new GridRow(propDef.Name, propDef.DisplayName, RowTypes.Property, false, propDef.IsInherited, _classConfig.ClassName, false, groupDef.Name, propDef.Visible)
                                {
                                    Tag = propDef,
                                };
                                propertyRows.Add(propertyRow);
                            }
                        }
                    }

                    // Switch to the tab
                    tabControl.IsActive = true;
                    SetRows(propertyRows);
                    _activeTab = tabControl;
                }
                else
                {
                    SetRows(new List<GridRow>());
                    _activeTab = null;
                }
            }
            finally
            {
                Log.Debug("SelectTab: " + _classConfig.ClassName + " " + tabControl.TabName + " " + timer.ElapsedMilliseconds);
            }
            return;
        }

        private void ShowGroupContextMenu(Point location, int rowClickedIdx)
        {
            // Calculate the selected row state.
            var selectedRows = new List<DataGridViewRow>();
            // Uses the selection that UpdateRowsSelection already updated for this right click.
            // Indices outside the current rows are ignored.
            if (_selectedRowsIdx != null && _selectedRowsIdx.Count > 0)
            {
                foreach (var rowIdx in _selectedRowsIdx)
                {
                    if (rowIdx >= 0 && rowIdx < _rowsCount)
                    {
                        selectedRows.Add(_dataGridView.Rows[rowIdx]);
                    }
                }
            }
            if (selectedRows.Count > 0)
            {
                // Only the type of the first enumerated row is checked, because
                // UpdateRowsSelection keeps groups and properties from being selected together.
                // For example, two local groups selected: Rename is off (it needs exactly one
                // row), Delete Group is on and Remove Property is off.
                var firstRowIsGroup = IsGroupRow(selectedRows[0]);
                var firstRowIsInherited = IsInheritedRow(selectedRows[0]);
                var allRowsHaveSameInherited = true;
                for (int i = 1; i < selectedRows.Count; i++)
                {
                    if (IsInheritedRow(selectedRows[i]) != firstRowIsInherited)
                    {
                        allRowsHaveSameInherited = false;
                        break;
                    }
                }
                // Every editing item needs the selection to be uniformly non-inherited. Add Group
                // is never disabled, since it needs no selection.
                _renameGroupToolStripMenuItem.Enabled = (firstRowIsGroup && allRowsHaveSameInherited && !firstRowIsInherited && selectedRows.Count == 1);
                _deleteGroupToolStripMenuItem.Enabled = (firstRowIsGroup && allRowsHaveSameInherited && !firstRowIsInherited);
                _removePropertyToolStripMenuItem.Enabled = (!firstRowIsGroup && allRowsHaveSameInherited && !firstRowIsInherited);
            }
            else
            {
                _renameGroupToolStripMenuItem.Enabled = false;
                _deleteGroupToolStripMenuItem.Enabled = false;
                _removePropertyToolStripMenuItem.Enabled = false;
            }

            // The click handlers of the menu items read the rows they act on from this Tag.
            _groupContextMenuStrip.Tag = selectedRows;
            _groupContextMenuStrip.Show(_dataGridView, location);
        }

        private void ShowAddTabForm(Point location)
        {
            var form = new AddTabForm(_paletteConfigHandler, _category, _classConfig.ClassName);
            // Centers the form on the given screen point. For example, a 300x200 form at (500,
            // 400) is placed at (350, 300).
            var locationX = location.X - form.Width / 2;
            var locationY = location.Y - form.Height / 2;
            form.Location = new Point(locationX, locationY);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // A tab is created only when the dialog ends with OK.
                AddNewTab(form.TabName, form.GroupName);
            }
        }

        private void RegisterTabEvents(VerticalTabHeaderControl tabControl)
        {
            if (tabControl == null)
            {
                return;
            }
            // These three header events drive tab disable, selection and deletion. They are
            // removed again in UnregisterTabEvents when the strip is cleared.
            tabControl.CheckClicked += On_tabControl_CheckClicked;
            tabControl.TabClicked += On_tabControl_TabClicked;
            tabControl.CloseClicked += On_tabControl_CloseClicked;
        }

        private void UnregisterTabEvents(VerticalTabHeaderControl tabControl)
        {
            if (tabControl == null)
            {
                return;
            }
            tabControl.CheckClicked -= On_tabControl_CheckClicked;
            tabControl.TabClicked -= On_tabControl_TabClicked;
            tabControl.CloseClicked -= On_tabControl_CloseClicked;
        }

        private void MoveTabsUp()
        {
            var panelHeight = _tabsFlowLayoutPanel.Height;
            // Space for headers is the panel height minus the scroll buttons at its bottom.
            // Example: panel 350 with 40 for the buttons gives 310. A 600-pixel strip can then
            // move up to Y = -290, so a strip at -260 stops at -290 instead of -310.
            var visibleHeight = _tabsPanel.ClientSize.Height - _tabsButtonsTableLayoutPanel.Height;
            var newY = Math.Max(_tabsFlowLayoutPanel.Location.Y - 50, visibleHeight - panelHeight);
            _tabsFlowLayoutPanel.Location = new Point(_tabsFlowLayoutPanel.Location.X, newY);
        }

        private void MoveTabsDown()
        {
            // Moves the strip 50 pixels down, never past its top edge at Y = 0.
            var newY = Math.Min(_tabsFlowLayoutPanel.Location.Y + 50, 0);
            _tabsFlowLayoutPanel.Location = new Point(_tabsFlowLayoutPanel.Location.X, newY);
        }

        private void ResetTabsLocation()
        {
            // The flow panel is not docked, so scrolling is done purely by moving its Location
            // inside _tabsPanel.
            _tabsFlowLayoutPanel.Location = new Point(0, 0);
        }

        private void HandleTabsPanelSizeChanged()
        {
            var panelHeight = _tabsFlowLayoutPanel.Height;
            // Shows the scroll buttons only when the headers do not fit. The available height
            // subtracts the buttons only while they are visible. Example: panel 350, buttons 40,
            // strip 300 fits in 310, so the buttons are hidden. A hidden-button strip of 360
            // exceeds 350, so the buttons are shown.
            var buttonHeight = (_tabsButtonsTableLayoutPanel.Visible ? _tabsButtonsTableLayoutPanel.Height : 0);
            var visibleHeight = _tabsPanel.ClientSize.Height - buttonHeight;
            if (_tabsButtonsTableLayoutPanel.Visible && panelHeight <= visibleHeight)
            {
                _tabsButtonsTableLayoutPanel.Visible = false;
                return;
            }
            if (!_tabsButtonsTableLayoutPanel.Visible && panelHeight > visibleHeight)
            {
                _tabsButtonsTableLayoutPanel.Visible = true;
            }
        }

        private GroupDefinition GetLastGroup()
        {
            // Scans from the bottom for the last group header row. Rows without a GridRow tag are
            // skipped. Returns null when no group rows are shown, for example when ShowGroups is
            // off.
            for (int i = _dataGridView.RowCount - 1; i >= 0; i--)
            {
                var gridRow = _dataGridView.Rows[i].Tag as GridRow;
                if (gridRow != null && (gridRow.RowType == RowTypes.Group))
                {
                    return (gridRow.Tag as GroupDefinition);
                }
            }
            return null;
        }

        private void DetermineGroupAndPropertyUnderCursorForPropertyOperation(out GroupDefinition groupDef, out int propertyIndex)
        {
            // Resolves where dropped or moved properties go. Below all rows means the end of the
            // last group. On a group header means position 0 of that group. On a property row, the
            // target is its group, before or after that property depending on which half of the
            // row the cursor is in.
            groupDef = null;
            propertyIndex = InvalidIdx;
            Point screenPointCursor = Control.MousePosition;
            Point clientPointCursor = _dataGridView.PointToClient(Control.MousePosition);
            // A hit test outside any row returns -1.
            int rowIdx = _dataGridView.HitTest(clientPointCursor.X, clientPointCursor.Y).RowIndex;
            if (rowIdx < 0)
            {
                groupDef = GetLastGroup();
                propertyIndex = InvalidIdx;     // Dropped at the bottom
                return;
            }

            if (rowIdx >= 0 && rowIdx < _dataGridView.Rows.Count)
            {
                var gridRow = _dataGridView.Rows[rowIdx].Tag as GridRow;
                if (gridRow != null)
                {
                    if (gridRow.RowType == RowTypes.Group)
                    {
                        // Above a group, it will enter at top of group inside this group.
                        groupDef = gridRow.Tag as GroupDefinition;
                        // Dropping on a header inserts at the top of that group, ahead of its
                        // existing properties.
                        propertyIndex = 0;
                        return;
                    }
                    else if (gridRow.RowType == RowTypes.Property)
                    {
                        // Above a property so inside the group and super close to the bottom of the property.
                        var propPosition = 0;
                        if (rowIdx > 0)
                        {
                            // Walks upward, counting rows until it reaches the owning group
                            // header, which gives the property's position inside its group.
                            // Example: group G at row 5 with P0, P1, P2 in rows 6 to 8. For the
                            // cursor on row 7, one row is counted, so propertyIndex is 1. A
                            // property in row 0 has no header above it and leaves groupDef null.
                            for (int i = rowIdx - 1; i >= 0; i--)
                            {
                                var gr = _dataGridView.Rows[i].Tag as GridRow;
                                if (gr != null && (gr.RowType == RowTypes.Group))
                                {
                                    groupDef = (GroupDefinition)gr.Tag;
                                    propertyIndex = propPosition;

                                    var cellRectangle = _dataGridView.GetRowDisplayRectangle(rowIdx, false);
                                    var cellScreenLocation = _dataGridView.PointToScreen(cellRectangle.Location);
                                    // In the upper half of the row, the insert goes before the
                                    // hovered property. The lower half moves the insert after it,
                                    // in the branch below.
                                    if (screenPointCursor.Y <= (cellScreenLocation.Y + (cellRectangle.Height / 2)))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // Continuing the example, the lower half of P1 gives index
                                        // 2. The lower half of P2, which is the group's last
                                        // property, gives InvalidIdx, which means append.
                                        if (propertyIndex < (groupDef.Properties.Count - 1))
                                        {
                                            propertyIndex = propertyIndex + 1;
                                            return;
                                        }
                                        else
                                        {
                                            // Last position
                                            propertyIndex = InvalidIdx;
                                            return;
                                        }
                                    }
                                }
                                propPosition++;
                            }
                        }
                    }
                }
            }
        }

        private int ComputeDropIndexForGroupReorder()
        {
            // Gives the group position, among the group rows, for a group reorder. Upper half of a
            // header means that group's position. Lower half means the next position. A property
            // row means the position after its owning group. Example: groups A, B, C. The lower
            // half of B gives 2, and a property of A gives 1.
            int dropIndex = InvalidIdx;
            Point screenPointCursor = Control.MousePosition;
            Point clientPointCursor = _dataGridView.PointToClient(Control.MousePosition);
            int rowIdx = _dataGridView.HitTest(clientPointCursor.X, clientPointCursor.Y).RowIndex;
            if (rowIdx < 0)
            {
                return dropIndex;     // dropIndex will be transmitted as InvalidIdx to the InsertGroup function to drop the group at the end of the set.
            }
            if (rowIdx >= 0 && rowIdx < _dataGridView.Rows.Count)
            {
                var gridRow = _dataGridView.Rows[rowIdx].Tag as GridRow;
                if (gridRow != null)
                {
                    if (gridRow.RowType == RowTypes.Group)
                    {
                        // GetGroupPosition counts only group header rows, so the value is a group
                        // ordinal, not a grid row index.
                        dropIndex = GetGroupPosition(gridRow.Name);

                        var cellRectangle = _dataGridView.GetRowDisplayRectangle(rowIdx, false);
                        var cellScreenLocation = _dataGridView.PointToScreen(cellRectangle.Location);
                        if (screenPointCursor.Y > (cellScreenLocation.Y + (cellRectangle.Height / 2)))
                        {
                            if (dropIndex < GetGroupsCount())
                            {
                                dropIndex = dropIndex + 1;
                            }
                            else
                            {
                                dropIndex = InvalidIdx;    // dropIndex will be transmitted as InvalidIdx to the InsertGroup function to drop the group at the end of the set.
                            }
                        }
                    }
                    else if (gridRow.RowType == RowTypes.Property)
                    {
                        dropIndex = GetGroupPosition(gridRow.OwnerGroupName);
                        dropIndex = dropIndex + 1;
                    }
                }
            }

            return dropIndex;
        }
        
        // Determines the tab drop index when reordering tabs in FlowLayout
        private int? ComputeDropIndexForTabReorder(VerticalTabHeaderControl tabControl, string draggedTabName)
        {
            // Find the dragged tab index
            int draggedIdx = InvalidIdx;
            for (int i = 0; i < _tabControls.Count; i++)
            {
                if (_tabControls[i].TabName == draggedTabName)
                {
                    draggedIdx = i;
                    break;
                }
            }
            if (draggedIdx == InvalidIdx)
            {
                return null;
            }

            // Find the target tab index
            int? targetIdx = null;
            // Example: tabs A, B, C, D. Dragging A onto C gives draggedIdx 0, below 2, so the
            // result is 3. Dragging D onto B gives 1, because a tab dragged from below keeps the
            // target's index.
            for (int i = 0; i < _tabControls.Count; i++)
            {
                if (_tabControls[i] == tabControl)
                {
                    targetIdx = i;

                    if (draggedIdx < i)
                    {
                        // It is dragged from above, it will take place after.
                        targetIdx = targetIdx + 1;
                    }
                    break;
                }
            }

            return targetIdx;
        }

        private int GetGroupPosition(string groupName)
        {
            // Returns the zero-based ordinal of the named group among the group rows. When the
            // name is not found, the result is the last ordinal (count - 1), or InvalidIdx if
            // there are no group rows.
            int position = InvalidIdx;
            for (int i = 0; i < _dataGridView.RowCount; i++)
            {
                var gridRow = _dataGridView.Rows[i].Tag as GridRow;
                if (gridRow != null && (gridRow.RowType == RowTypes.Group))
                {
                    position = position + 1;
                    if (gridRow.Name == groupName)
                    {
                        return position;
                    }
                }
            }
            return position;
        }

        private int GetGroupsCount()
        {
            // Counts group header rows only, so it is zero when ShowGroups is off.
            int count = 0;
            for (int i = 0; i < _dataGridView.RowCount; i++)
            {
                var gridRow = _dataGridView.Rows[i].Tag as GridRow;
                if (gridRow != null && (gridRow.RowType == RowTypes.Group))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Add rows to the grid.
        /// </summary>
        private void SetRows(List<GridRow> propertyRows)
        {
            // Clear and reset information
            _dataGridView.Rows.Clear();
            // Old selection indices would point at unrelated rows once the grid is rebuilt, so the
            // selection is reset together with the rows.
            ResetRowsSelection();

            // Add rows
            _rowsCount = propertyRows.Count;
            // _rowsCount is set before the rows are added, and from then on it bounds every index
            // check that uses it.
            for (int i = 0; i < _rowsCount; i++)
            {
                AddDataGridViewRow(propertyRows[i], true);
            }

            // Applies the selection colors and hides the properties of collapsed groups, which
            // adding rows does not do.
            ShowRows();
        }

        private bool IsGroupRow(DataGridViewRow row)
        {
            if (row == null)
            {
                return false;
            }
            var rowInfo = row.Tag as GridRow;
            return (rowInfo != null && rowInfo.RowType == RowTypes.Group);
        }

        private bool IsGroupRow(int rowIdx)
        {
            // Indices outside the current rows count as non-group, which keeps selection range
            // loops and pivot checks in bounds.
            if (rowIdx < 0 || rowIdx >= _rowsCount)
            {
                return false;
            }
            return IsGroupRow(_dataGridView.Rows[rowIdx]);
        }

        private bool IsInheritedRow(DataGridViewRow row)
        {
            if (row == null)
            {
                return false;
            }
            var rowInfo = row.Tag as GridRow;
            // A row without a GridRow tag counts as not inherited.
            return (rowInfo != null && rowInfo.IsInherited);
        }

        private void RenameGroup(DataGridViewRow groupRow, Point groupFormLocation)
        {
            // Cannot rename inherited / property rows.
            if (groupRow == null || !IsGroupRow(groupRow) || IsInheritedRow(groupRow))
            {
                return;
            }
            var groupRowInfo = groupRow.Tag as GridRow;
            if (groupRowInfo == null)
            {
                return;
            }

            var addGroupForm = new AddGroupForm(_category, _classConfig.ClassName, ActiveTabName, _paletteConfigHandler)
            {
                OldGroupName = groupRowInfo.DisplayName,
            };
            addGroupForm.Location = groupFormLocation;
            var form = addGroupForm;
            // Errors from the handler are reported here, so the menu handler's catch only sees
            // failures that happen before the dialog returns.
            if (form.ShowDialog() == DialogResult.OK)
            {
                var oldGroupName = groupRowInfo.Name;
                var newGroupName = form.NewGroupName;
                try
                {
                    _paletteConfigHandler.RenameGroup(_category, _classConfig.ClassName, ActiveTabName, oldGroupName, newGroupName);
                    UpdateCurrentTab();
                }
                catch (PTException excep)
                {
                    PlantToolsCommon.GenericDialog.ShowError(325, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                    Log.Error(excep.Message, excep);
                    return;
                }
                catch (Exception excep)
                {
                    PlantToolsCommon.GenericDialog.ShowError(326, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                    Log.Error(excep.Message, excep);
                    return;
                }
            }
        }

        private void AddGroup(Point groupFormLocation)
        {
            var addGroupForm = new AddGroupForm(_category, _classConfig.ClassName, ActiveTabName, _paletteConfigHandler);
            addGroupForm.Location = groupFormLocation;
            var form = addGroupForm;
            if (form.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    var newGroupName = form.NewGroupName;
                    if (!string.IsNullOrWhiteSpace(newGroupName))
                    {
                        // A blank name from the dialog is ignored. After the grid is rebuilt, the
                        // new group's header row is made the current cell so the user can see
                        // where it went.
                        _paletteConfigHandler.AddNewGroup(_category, _classConfig.ClassName, ActiveTabName, newGroupName);
                        UpdateCurrentTab();

                        var dgRow = FindGroupRow(newGroupName);
                        if (dgRow != null)
                        {
                            _dataGridView.CurrentCell = dgRow.Cells[0];
                        }
                    }
                }
                catch (PTException excep)
                {
                    PlantToolsCommon.GenericDialog.ShowError(327, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                    Log.Error(excep.Message, excep);
                    return;
                }
                catch (Exception excep)
                {
                    PlantToolsCommon.GenericDialog.ShowError(328, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                    Log.Error(excep.Message, excep);
                    return;
                }
            }
        }

        private DataGridViewRow FindGroupRow(string groupName)
        {
            // Returns the first group row whose Name matches, or null.
            foreach (DataGridViewRow row in _dataGridView.Rows)
            {
                var gridRow = row.Tag as GridRow;
                if (gridRow != null && (gridRow.RowType == RowTypes.Group) && gridRow.Name == groupName)
                {
                    return row;
                }
            }
            return null;
        }

        private DataGridViewRow FindPropertyRow(string groupName, Property property)
        {
            // Searches only property rows owned by the given group. Rows whose tag does not hold a
            // Property are skipped.
            foreach (DataGridViewRow row in _dataGridView.Rows)
            {
                var gridRow = row.Tag as GridRow;
                if (gridRow != null && (gridRow.RowType == RowTypes.Property) && gridRow.OwnerGroupName == groupName)
                {
                    var prop = gridRow.Tag as Property;
                    if (prop != null && prop == property)
                    {
                        return row;
                    }
                }
            }
            return null;
        }

        // Get the rows that belong to a group
        private List<int> GetRowsInGroup(int groupRowIdx, bool includeCurrent)
        {
            // Returns a list with only groupRowIdx when includeCurrent is true, and an empty list
            // otherwise. Every caller passes true, so selection changes add or remove exactly the
            // clicked row.
            if (!includeCurrent)
            {
                return new List<int>();
            }
            return new List<int>() { groupRowIdx };
        }

        // Expand or collapse the group
        private void ToggleExpandCollapseGroup(int rowClickedIdx)
        {
            // Only a group header inside the current rows can be toggled. Other rows and
            // out-of-range indices are ignored.
            if (rowClickedIdx < 0 || rowClickedIdx >= _rowsCount)
            {
                return;
            }
            var rowClicked = _dataGridView.Rows[rowClickedIdx];
            var rowInfo = rowClicked.Tag as GridRow;
            if (rowInfo == null || rowInfo.RowType != RowTypes.Group)
            {
                return;
            }

            // Toggle group
            rowInfo.IsCollapsed = !rowInfo.IsCollapsed;
            // The collapsed state is stored through the handler only in edit mode. In read-only
            // mode the toggle lives only on the row's GridRow and disappears at the next tab
            // rebuild.
            if (_paletteConfigHandler != null && !IsReadOnly)
            {
                _paletteConfigHandler.SetGroupCollapsedStatus(_category, _classConfig.ClassName, ActiveTabName, rowInfo.Name, rowInfo.IsCollapsed);
            }
            // ConfigureRow swaps the expand/collapse image, and ShowRows then hides or shows the
            // following property rows.
            ConfigureRow(rowClicked, rowInfo, true);
            ShowRows();
        }

        // Copies of the dragged rows
        private List<GridRow> GetDraggedRows()
        {
            // Sorted so the receiving control gets the rows in grid order, whatever order the
            // selection set produced them in.
            _draggedRowsIdx.Sort();     // Sort the dragged idx to maintain the same order of the properties.
            var draggedRows = new List<GridRow>();

            foreach (var idx in _draggedRowsIdx)
            {
                if (idx >= 0 && idx < _rowsCount)
                {
                    var gridRowInfo = _dataGridView.Rows[idx].Tag as GridRow;
                    if (gridRowInfo != null)
                    {
                        // Each copy is marked non-inherited, and group rows are copied as well.
                        // DropRows later adds only the copies whose tag is a Property.
                        var newGridRowInfo = new GridRow(gridRowInfo)
                        {
                            IsInherited = false
                        };

                        draggedRows.Add(newGridRowInfo);
                    }
                }
            }

            return draggedRows;
        }

        // Determine how to reorder rows and update the model accordingly - rows are a mix of groups and properties.
        private void ReorderRows(List<int> draggedRowIndexes)
        {
            // Skip if empty
            if (draggedRowIndexes == null || draggedRowIndexes.Count == 0)
            {
                return;
            }
            if (_paletteConfigHandler == null)
            {
                return;
            }

            // Sort the rows, the first one is taken to evaluate the drop location.
            draggedRowIndexes.Sort();
            // The lowest dragged index decides the mode. A group row reorders groups, and anything
            // else moves properties. Selection rules keep the two kinds apart, so the first row
            // stands for the whole drag.
            var dragginGroup = IsGroupRow(draggedRowIndexes[0]);
            // Grid rows are not rebuilt until the finally block, so the indices captured at drag
            // start address the same rows for the whole loop.
            try
            {
                // Is it properties
                if (!dragginGroup)
                {
                    // Determine insert position
                    DetermineGroupAndPropertyUnderCursorForPropertyOperation(out GroupDefinition groupDef, out int propertyIndex);
                    if (groupDef == null)
                    {
                        return;
                    }
                    // Advances after each placed property, so several dragged properties land one
                    // after another in their sorted order.
                    var insertPosition = propertyIndex;

                    // Process the list of properties, if the same group, reorder, otherwise move them.
                    foreach (var dgvIdx in draggedRowIndexes)
                    {
                        // Group rows mixed into a property drag are skipped by the RowType check
                        // below.
                        var gridRow = _dataGridView.Rows[dgvIdx].Tag as GridRow;
                        if (gridRow != null && gridRow.RowType == RowTypes.Property)
                        {
                            var prop = gridRow.Tag as Property;
                            if (prop != null)
                            {
                                // Same groups, reorder
                                if (gridRow.OwnerGroupName == groupDef.Name)
                                {
                                    // A property moved inside its own group is removed from the
                                    // group's list and reinserted. Example: [a, b, c, d], dragging
                                    // a to position 3 (upper half of d): removal gives [b, c, d],
                                    // and 3 > 0 so it is inserted at 2, giving [b, c, a, d].
                                    var oldPropertyIndex = groupDef.Properties.FindPropertyIndex(prop);
                                    if (oldPropertyIndex != InvalidIdx && oldPropertyIndex != insertPosition)
                                    {
                                        // Remove existing
                                        groupDef.Properties.RemoveAt(oldPropertyIndex);

                                        // Adjust idx if necessary
                                        if (insertPosition >= 0 && insertPosition <= groupDef.Properties.Count)
                                        {
                                            // Moving up keeps the index. Moving down subtracts
                                            // one, because the removal shifted the later items up
                                            // by one place.
                                            if (insertPosition < oldPropertyIndex)       // The new position is up
                                            {
                                                groupDef.Properties.Insert(insertPosition, prop.Clone(false));
                                            }
                                            else if (insertPosition > oldPropertyIndex) // The new position is down,
                                            {
                                                groupDef.Properties.Insert(insertPosition - 1, prop.Clone(false));
                                            }
                                        }
                                        else
                                        {
                                            // InvalidIdx, or a position beyond the shortened list,
                                            // appends the property at the end of the group.
                                            groupDef.Properties.Add(prop.Clone(false));
                                        }

                                        // An end position stays InvalidIdx, so each further
                                        // property is appended as well.
                                        if (insertPosition >= 0)
                                        {
                                            insertPosition = insertPosition + 1;
                                        }
                                    }
                                    // The whole reordered list is sent each time, even when a
                                    // property was already in place and nothing moved.
                                    _paletteConfigHandler.SetGroupPropertiesOrder(_category, _classConfig.ClassName, ActiveTabName, groupDef.Name, groupDef.Properties);
                                }
                                else
                                {
                                    // Different group

                                    // Add new properties.

                                    // Only manual properties can be moved.
                                    // Inherited properties are preserved in their owner groups.
                                    if (prop.IsInherited)
                                    {
                                        // Inherited properties stay in their owner group. Only
                                        // local properties move across groups.
                                        continue;
                                    }
                                    try
                                    {
                                        var newProp = prop.Clone(false);
                                        newProp.IsInherited = false;
                                        // The property is added to the target group before it is
                                        // deleted from its source. A failure in the add skips the
                                        // delete, so the property is not lost.
                                        _paletteConfigHandler.AddNewProperty(_category, _classConfig.ClassName, ActiveTabName, groupDef.Name, newProp, insertPosition);
                                        if (insertPosition >= 0)
                                        {
                                            insertPosition = insertPosition + 1;
                                        }

                                        // Delete current ones.
                                        _paletteConfigHandler.DeleteProperty(_category, _classConfig.ClassName, ActiveTabName, gridRow.OwnerGroupName, prop);
                                    }
                                    catch (PTException excep)
                                    {
                                        PlantToolsCommon.GenericDialog.ShowError(329, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                                        Log.Error(excep.Message, excep);
                                        continue;
                                    }
                                    catch (Exception excep)
                                    {
                                        PlantToolsCommon.GenericDialog.ShowError(330, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                                        Log.Error(excep.Message, excep);
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Set the new group position
                    var groupPosition = ComputeDropIndexForGroupReorder();
                    // Dragged groups get consecutive positions starting at the drop index.
                    // Example: drop index 1 with groups X and Y dragged gives X at 1 and Y at 2.
                    var nextGroupPosition = groupPosition;
                    foreach (var dgvIdx in draggedRowIndexes)
                    {
                        var gridRow = _dataGridView.Rows[dgvIdx].Tag as GridRow;
                        if (gridRow != null && (gridRow.RowType == RowTypes.Group))
                        {
                            var groupDef = gridRow.Tag as GroupDefinition;
                            if (groupDef != null)
                            {
                                if (groupPosition == InvalidIdx)
                                {
                                    // An end-of-list drop sends InvalidIdx for every group, so
                                    // each one is moved to the end in sorted order.
                                    _paletteConfigHandler.SetGroupOrder(_category, _classConfig.ClassName, ActiveTabName, groupDef.Name, groupPosition);
                                }
                                else
                                {
                                    _paletteConfigHandler.SetGroupOrder(_category, _classConfig.ClassName, ActiveTabName, groupDef.Name, nextGroupPosition);
                                    nextGroupPosition = nextGroupPosition + 1;
                                }
                            }
                        }
                    }
                }

                return;
            }
            catch (PTException excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(331, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                Log.Error(excep.Message, excep);
                return;
            }
            catch (Exception excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(332, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                Log.Error(excep.Message, excep);
                return;
            }
            finally
            {
                // Runs on success, on early return and after an error dialog, so the grid always
                // shows the handler's current state.
                UpdateCurrentTab();
            }
        }

        // Update the current tab after editing properties and groups.
        private void UpdateCurrentTab()
        {
            // Backup information before rebuilding current tab.
            var firstDisplayRowIdx = _dataGridView.FirstDisplayedScrollingRowIndex;
            // Scroll position and current row are saved as indices, not row identities. After rows
            // are removed or inserted, the same index may point to a different row.
            var currentIdx = InvalidIdx;
            if (_dataGridView.CurrentCell != null)
            {
                currentIdx = _dataGridView.CurrentCell.RowIndex;
            }

            // Update the model and the pane

            // Update class configuration
            if (_paletteConfigHandler != null)
            {
                // Without a handler, the existing _classConfig is reused, so the rebuild only
                // redraws what is already loaded.
                _classConfig = _paletteConfigHandler.GetResolvedClassConfiguration(_category, _classConfig.ClassName);
            }

            // Refresh current tab
            SelectTab(_activeTab);

            // Restore information in the data grid view and set as active cell.
            if (firstDisplayRowIdx >= 0 && firstDisplayRowIdx < _dataGridView.RowCount)
            {
                // Restored only when still in range, because the rebuilt tab may have fewer rows
                // than before.
                _dataGridView.FirstDisplayedScrollingRowIndex = firstDisplayRowIdx;
            }
            if (currentIdx >= 0 && currentIdx < _dataGridView.Rows.Count)
            {
                _dataGridView.CurrentCell = _dataGridView.Rows[currentIdx].Cells[0];
            }
        }

        // Sets the row content: expand/collapse image and bold style for groups, name, visibility and row information.
        private void ConfigureRow(DataGridViewRow row, GridRow gridRow, bool isVisible)
        {
            // Expand or Collapse Button state
            Bitmap expandCollapseImage = null;
            // Used when a single existing row changes, such as a group toggle. It applies the same
            // image, style, name prefix and tag rules as AddDataGridViewRow.
            if (gridRow.RowType == RowTypes.Group)
            {
                expandCollapseImage = (gridRow.IsCollapsed ? PlantToolResources.Resources.PlantToolsResources.ExpandGroup : PlantToolResources.Resources.PlantToolsResources.CollapseGroup);
                row.DefaultCellStyle = _groupCellStyle;
            }

            string name = gridRow.DisplayName;
            if (gridRow.IsInherited)
            {
                // Inherited rows are marked with a leading asterisk. For example, an inherited
                // Diameter shows as *Diameter.
                name = "*" + name;
            }

            row.Cells[0].Value = name;
            row.Cells[2].Value = expandCollapseImage;
            row.ReadOnly = true;
            row.Visible = isVisible;
            // The row's Tag is replaced with a new GridRow built from gridRow, not the caller's
            // instance.
            row.Tag = new GridRow(gridRow);
        }

        private void AddDataGridViewRow(GridRow gridRow, bool isVisible)
        {
            // Expand or Collapse Button state
            Bitmap expandCollapseImage = null;
            if (gridRow.RowType == RowTypes.Group)
            {
                expandCollapseImage = (gridRow.IsCollapsed ? PlantToolResources.Resources.PlantToolsResources.ExpandGroup : PlantToolResources.Resources.PlantToolsResources.CollapseGroup);
            }

            var name = gridRow.DisplayName;
            if (gridRow.IsInherited)
            {
                name = "*" + name;
            }

            // The three values fill the name column, an empty middle column and the image column.
            // Property rows pass a null image, which shows blank because of the NullValue set in
            // the constructor.
            var rowIdx = _dataGridView.Rows.Add(name, null, expandCollapseImage);
            var row = _dataGridView.Rows[rowIdx];
            row.ReadOnly = true;
            row.Visible = isVisible;

            if (gridRow.RowType == RowTypes.Group)
            {
                row.DefaultCellStyle = _groupCellStyle;
            }
            // The Tag gets a new GridRow built from the argument, so the caller's list is not the
            // object the grid later changes.
            row.Tag = new GridRow(gridRow);
        }


        // Sets the colors of each row based on the current selection.
        private void ShowRows()
        {
            _dataGridView.SuspendLayout();

            Color defaultBackColor = default, inheritedBackColor = default, inheritHeaderBackColor = default;
            // Falls back to white, light gray and black when no skin colors are available. Any
            // single color the skin leaves empty gets the same fallback.
            if (!SkinColorHelper.TryGetSkinColors(ref defaultBackColor, ref inheritedBackColor, ref inheritHeaderBackColor))
            {
                defaultBackColor = Color.White;
                inheritHeaderBackColor = Color.LightGray;
                inheritedBackColor = Color.Black;
            }
            else
            {
                if (defaultBackColor.IsEmpty)
                {
                    defaultBackColor = Color.White;
                }
                if (inheritHeaderBackColor.IsEmpty)
                {
                    inheritHeaderBackColor = Color.LightGray;
                }
                if (inheritedBackColor.IsEmpty)
                {
                    inheritedBackColor = Color.Black;
                }
            }

            // Set at each group header and read by the property rows that follow. Properties after
            // a collapsed header stay hidden until the next header.
            bool hideNextRows = false;
            for (int rowIdx = 0; rowIdx < _rowsCount; rowIdx++)
            {
                var row = _dataGridView.Rows[rowIdx];
                var rowInfo = row.Tag as GridRow;
                var isGroupRow = (rowInfo != null && rowInfo.RowType == RowTypes.Group);
                var isCollapsedGroup = (isGroupRow && rowInfo.IsCollapsed);

                Color backColor;
                Color foreColor;
                // Selected rows use the system highlight colors, which replace both the skin
                // colors and the gray used for hidden properties.
                if (_selectedRowsIdx.Contains(rowIdx))
                {
                    // Selected
                    backColor = SystemColors.Highlight;
                    foreColor = SystemColors.HighlightText;
                }
                else
                {
                    // Group rows use the third skin color as background. Unselected text uses
                    // inheritedBackColor as its foreground color.
                    backColor = (isGroupRow ? inheritHeaderBackColor : defaultBackColor);

                    if (isGroupRow)
                    {
                        foreColor = inheritedBackColor;
                    }
                    else if (rowInfo != null && !rowInfo.VisibleProperty)
                    {
                        // Properties whose VisibleProperty is false are grayed, but still listed.
                        foreColor = Color.Gray;
                    }
                    else
                    {
                        foreColor = inheritedBackColor;
                    }
                }

                // Set colors
                foreach (DataGridViewCell cellToChange in _dataGridView.Rows[rowIdx].Cells)
                {
                    cellToChange.Style.BackColor = backColor;
                    cellToChange.Style.ForeColor = foreColor;
                }

                // Hide row if necessary
                if (isGroupRow)
                {
                    // Group headers are never hidden here. Only the property rows below a
                    // collapsed header are hidden.
                    hideNextRows = isCollapsedGroup;
                }
                else
                {
                    row.Visible = !hideNextRows;
                }
            }

            // Hide remaining rows.
            for (int rowIdx = _rowsCount; rowIdx < _dataGridView.Rows.Count; rowIdx++)
            {
                // Rows past _rowsCount are hidden and lose their Tag, so searches that scan every
                // grid row skip them.
                _dataGridView.Rows[rowIdx].Visible = false;
                _dataGridView.Rows[rowIdx].Tag = null;
            }

            _dataGridView.ResumeLayout();
        }

        //  Find data grid view hit
        private int GetIndexOfRowUnderCursor()
        {
            var clientPointCursor = _dataGridView.PointToClient(Control.MousePosition);
            // The hit test returns -1 when the cursor is not over a row, for example below the
            // last row.
            return _dataGridView.HitTest(clientPointCursor.X, clientPointCursor.Y).RowIndex;
        }

        //  Find data grid view hit
        private int GetIndexOfColumnUnderCursor()
        {
            Point clientPointCursor = _dataGridView.PointToClient(Control.MousePosition);
            // Column 2 is the expand/collapse image column, which the mouse handlers check for.
            return _dataGridView.HitTest(clientPointCursor.X, clientPointCursor.Y).ColumnIndex;
        }

        private void ResetRowsSelection()
        {
            // Only the index set and pivot are reset. The colors change at the next ShowRows.
            _selectedRowsIdx.Clear();
            _selectionPivotRowIdx = InvalidIdx;
        }

        // Handles new selection using modifier keys. Avoid group and property selected at the same time.
        // Properties are selected within the group headers
        private void UpdateRowsSelection(int rowClickedIdx, bool isMouseUp)
        {
            // Called on mouse down (isMouseUp false) and on mouse up. A click outside the rows
            // clears the whole selection.
            if (rowClickedIdx < 0 || rowClickedIdx >= _rowsCount)
            {
                ResetRowsSelection();
                return;
            }

            if ((ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                if (!isMouseUp)
                {
                    // Shift click: select from the last selected group.
                    _selectedRowsIdx.Clear();
                    // Selects the range between pivot and clicked row, keeping only rows of the
                    // same kind as its lower end. The pivot does not change. Example: pivot 2 (a
                    // property), click 7, group header at 4: the selection becomes {2, 3, 5, 6,
                    // 7}.
                    if (_selectionPivotRowIdx >= 0 && _selectionPivotRowIdx < _rowsCount)
                    {
                        var idxMin = Math.Min(rowClickedIdx, _selectionPivotRowIdx);
                        var idxMax = Math.Max(rowClickedIdx, _selectionPivotRowIdx);
                        var groupSelected = IsGroupRow(idxMin);
                        for (int i = idxMin; i <= idxMax; i++)
                        {
                            // Skip group if whatever group is selected, skip properties if whatever property is selected.
                            if (groupSelected && !IsGroupRow(i))
                            {
                                continue;
                            }
                            if (!groupSelected && IsGroupRow(i))
                            {
                                continue;
                            }
                            _selectedRowsIdx.Add(i);
                        }
                    }
                    else
                    {
                        // Without a valid pivot, Shift+click selects only the clicked row.
                        _selectedRowsIdx.Add(rowClickedIdx);
                    }
                }
            }
            else if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                // Ctrl acts on mouse down only. It toggles the clicked row, and in both branches
                // the pivot ends up as the clicked row.
                if (!isMouseUp)
                {
                    // Ctrl click: Add or remove rows
                    if (_selectedRowsIdx.Contains(rowClickedIdx))
                    {
                        // Remove row (useful if the rows to add are not in list)
                        _selectedRowsIdx.ExceptWith(GetRowsInGroup(rowClickedIdx, true));
                        _selectionPivotRowIdx = InvalidIdx;
                    }
                    else
                    {
                        // Adding a row of the other kind (a group to properties, or a property to
                        // groups) replaces the selection instead of mixing kinds.
                        var groupSelected = IsGroupRow(rowClickedIdx);
                        var otherVarietyWasPreviouslySelected = false;
                        if (groupSelected)
                        {
                            foreach (var rowIdx in _selectedRowsIdx)
                            {
                                if (!IsGroupRow(rowIdx))
                                {
                                    otherVarietyWasPreviouslySelected = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            foreach (var rowIdx in _selectedRowsIdx)
                            {
                                if (IsGroupRow(rowIdx))
                                {
                                    otherVarietyWasPreviouslySelected = true;
                                    break;
                                }
                            }
                        }

                        // Avoid grouping and properties selected at the same time.
                        if (otherVarietyWasPreviouslySelected)     // Replace previous selection.
                        {
                            _selectedRowsIdx.Clear();
                            _selectedRowsIdx.Add(rowClickedIdx);
                        }
                        else
                        {
                            _selectedRowsIdx.UnionWith(GetRowsInGroup(rowClickedIdx, true));
                        }
                    }
                    _selectionPivotRowIdx = rowClickedIdx;
                }
            }
            else
            {
                // A plain click narrows the selection to the clicked row on mouse up. On mouse
                // down, an already selected row keeps the whole selection, so a multi-row drag can
                // start.
                if (isMouseUp)
                {
                    // Click: Select selected row.
                    _selectedRowsIdx.Clear();
                    _selectedRowsIdx.UnionWith(GetRowsInGroup(rowClickedIdx, true));
                    _selectionPivotRowIdx = rowClickedIdx;
                }
                else
                {
                    // Click: Select selected row if it was not in the previous selection.
                    if (!_selectedRowsIdx.Contains(rowClickedIdx))
                    {
                        _selectedRowsIdx.Clear();
                        _selectedRowsIdx.UnionWith(GetRowsInGroup(rowClickedIdx, true));
                        _selectionPivotRowIdx = rowClickedIdx;
                    }
                }
            }
            ShowRows();
        }

        /// <summary>
        /// Euclidean distance truncated to an int. For example, (0,0) and (5,5) give 7.07, which
        /// becomes 7 and is not above the drop threshold of 7.
        /// </summary>
        private static int DistanceBetweenPoints(Point p1, Point p2)
        {
            return (int)Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));
        }

        #endregion Private Methods

        #region Events

        private void On_tabsFlowLayoutPanel_SizeChanged(object sender, EventArgs e)
        {
            // The strip's size changes whenever headers are added or removed, which decides
            // whether the scroll buttons are needed.
            HandleTabsPanelSizeChanged();
        }

        private void On_tabsLabel_MouseEnter(object sender, EventArgs e)
        {
            var lb = sender as Label;
            Color defaultBackColor = default, inheritedBackColor = default, inheritColor = default;
            if (lb != null)
            {
                // Hover highlight for the strip's labels: the third skin color when available,
                // otherwise the system gradient caption color.
                lb.BackColor = SkinColorHelper.TryGetSkinColors(ref defaultBackColor, ref inheritedBackColor, ref inheritColor) && !inheritColor.IsEmpty ? inheritColor : SystemColors.GradientActiveCaption;
            }
        }

        private void On_tabsLabel_MouseLeave(object sender, EventArgs e)
        {
            var lb = sender as Label;
            Color defaultBackColor = default, inheritedBackColor = default, inheritColor = default;
            if (lb != null)
            {
                // Restores the skin's default background, or the system control color when there
                // is no skin color.
                lb.BackColor = SkinColorHelper.TryGetSkinColors(ref defaultBackColor, ref inheritedBackColor, ref inheritColor) && !defaultBackColor.IsEmpty ? defaultBackColor : SystemColors.Control;
            }
        }

        private void On_addTabsLabel_Click(object sender, EventArgs e)
        {
            // Centers the add-tab dialog on the label's top-left corner in screen coordinates.
            ShowAddTabForm(_addTabsLabel.PointToScreen(new Point(0, 0)));
        }

        private void On_tabsDownLabel_Click(object sender, EventArgs e)
        {
            // Shifts the strip 50 pixels up, showing headers further down, within the limit
            // computed by MoveTabsUp.
            MoveTabsUp();
        }

        private void On_tabsDownLabel_DoubleClick(object sender, EventArgs e)
        {
            // A double click scrolls two steps, 100 pixels, in the same direction.
            MoveTabsUp();
            MoveTabsUp();
        }

        private void On_tabsUpLabel_Click(object sender, EventArgs e)
        {
            // Shifts the strip 50 pixels down, toward the first headers, stopping at the top.
            MoveTabsDown();
        }

        private void On_tabsUpLabel_DoubleClick(object sender, EventArgs e)
        {
            // A double click scrolls two steps, 100 pixels, toward the top.
            MoveTabsDown();
            MoveTabsDown();
        }

        private void On_tabControl_CheckClicked(object sender, EventArgs e)
        {
            var tabControl = sender as VerticalTabHeaderControl;
            if (tabControl == null)
            {
                return;
            }

            // DisableTab shows and logs its own errors. Anything else that escapes is dropped
            // without a dialog.
            try
            {
                DisableTab(tabControl);
            }
            catch (Exception)
            {
            }
        }

        private void On_tabControl_CloseClicked(object sender, EventArgs e)
        {
            var tabControl = sender as VerticalTabHeaderControl;
            if (tabControl == null)
            {
                return;
            }
            try
            {
                // DeleteTab reports handler errors itself. These catches cover exceptions raised
                // outside its own try block.
                DeleteTab(tabControl);
                return;
            }
            catch (PTException excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(333, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                Log.Error(excep.Message, excep);
                return;
            }
            catch (Exception excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(334, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                Log.Error(excep.Message, excep);
                return;
            }
        }

        private void On_tabControl_TabClicked(object sender, EventArgs e)
        {
            var tabControl = sender as VerticalTabHeaderControl;
            if (tabControl == null)
            {
                return;
            }
            try
            {
                // Rebuilds the grid rows for the clicked tab. A failure shows an error dialog
                // instead of leaving the event unhandled.
                SelectTab(tabControl);
                return;
            }
            catch (PTException excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(335, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                Log.Error(excep.Message, excep);
                return;
            }
            catch (Exception excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(336, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                Log.Error(excep.Message, excep);
                return;
            }
        }

        private void On_renameGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The rows come from the Tag set when the menu opened. Rename is only enabled for
                // a single row, so at most one dialog opens. It is placed at the menu's top-left
                // screen corner.
                var selectedRows = _groupContextMenuStrip.Tag as List<DataGridViewRow>;
                if (selectedRows != null)
                {
                    foreach (var row in selectedRows)
                    {
                        RenameGroup(row, _groupContextMenuStrip.PointToScreen(new Point(0, 0)));
                    }
                }
            }
            catch (PTException excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(337, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                Log.Error(excep.Message, excep);
                return;
            }
            catch (Exception excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(338, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                Log.Error(excep.Message, excep);
                return;
            }
        }

        private void On_deleteGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // DeleteGroups refreshes the grid even when it throws, before the error reaches
                // these catches.
                var selectedRows = _groupContextMenuStrip.Tag as List<DataGridViewRow>;
                if (selectedRows != null)
                {
                    DeleteGroups(selectedRows);
                }
            }
            catch (PTException excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(339, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                return;
            }
            catch (Exception excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(340, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                Log.Error(excep.Message, excep);
                return;
            }
        }

        private void On_addGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var tsmi = sender as ToolStripMenuItem;
            if (tsmi == null)
            {
                return;
            }
            try
            {
                // The new group's dialog is placed at the context menu's top-left corner in screen
                // coordinates.
                AddGroup(_groupContextMenuStrip.PointToScreen(new Point(0, 0)));
            }
            catch (PTException excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(341, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                Log.Error(excep.Message, excep);
                return;
            }
            catch (Exception excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(342, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                Log.Error(excep.Message, excep);
                return;
            }
        }

        private void On_dataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            // Info to handle selection and dragging and dropping operations
            _mouseDownRowIdx = GetIndexOfRowUnderCursor();
            // Saved for drag detection. MouseMove checks the pressed row, and the drop distance
            // check uses the point, in grid client coordinates.
            _mouseDownPoint = e.Location;

            // Check the housekeeping expand button was clicked
            var mouseDownRowIdx = GetIndexOfRowUnderCursor();
            var mouseDownColumnIdx = GetIndexOfColumnUnderCursor();
            // A left click on a group's image column toggles collapse and returns without changing
            // the selection.
            if (e.Button == MouseButtons.Left)
            {
                // Check if the expand/collapse button was clicked.
                if (IsGroupRow(mouseDownRowIdx) && mouseDownColumnIdx == 2)
                {
                    ToggleExpandCollapseGroup(mouseDownRowIdx);
                    return;
                }

                // Update selection
                UpdateRowsSelection(mouseDownRowIdx, false);
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right click first updates the selection so the menu acts on the row under the
                // cursor. The menu opens at e.Location, which is in grid client coordinates as
                // Show(control, point) expects.
                UpdateRowsSelection(mouseDownRowIdx, false);
                if (IsGridActive)
                {
                    ShowGroupContextMenu(e.Location, mouseDownRowIdx);
                }
            }

            return;
        }

        private void On_dataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            // Update selection
            _mouseDownRowIdx = GetIndexOfRowUnderCursor();
            _mouseDownPoint = e.Location;

            var mouseDownRowIdx = GetIndexOfRowUnderCursor();
            var mouseDownColumnIdx = GetIndexOfColumnUnderCursor();
            if (e.Button == MouseButtons.Left)
            {
                // Mouse up narrows the selection to the clicked row, except on a group's toggle
                // image, which the mouse down already handled.
                if (!IsGroupRow(mouseDownRowIdx) || mouseDownColumnIdx != 2)
                {
                    UpdateRowsSelection(mouseDownRowIdx, true);
                }
            }
        }

        // Starts dragging the selected rows.
        private void On_dataGridView_MouseMove(object sender, MouseEventArgs e)
        {
            // Any movement with the left button down on a selected row starts the drag at once,
            // without a distance threshold. The 7-pixel check at drop time tells a click from a
            // move.
            if (((e.Button & MouseButtons.Left) == MouseButtons.Left) &&
                (_selectedRowsIdx.Contains(_mouseDownRowIdx)) &&
                !_dragDropStarted)
            {
                _dragDropStarted = true;
                // The selection is copied, so later selection changes do not affect the rows being
                // dragged.
                _draggedRowsIdx = new List<int>(_selectedRowsIdx);
                var propertyDragInfo = new PropertyDragInfo();
                // DoDragDrop blocks until the drag ends. The PropertyDragInfo object only marks
                // the data type; the dragged rows are read from _draggedRowsIdx when the drop is
                // resolved.
                _ = _dataGridView.DoDragDrop(propertyDragInfo, DragDropEffects.Move);
            }
            return;
        }

        private void On_dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Clear rows selection provided by the GridView. Selection is handled by marking colors.
            _dataGridView.ClearSelection();
        }

        // Change the cursor while dragging over.
        private void On_dataGridView_DragOver(object sender, DragEventArgs e)
        {
            // Only row drags are accepted over the grid, so tab drags show no drop here.
            if (e.Data.GetDataPresent(typeof(PropertyDragInfo)))
            {
                e.Effect = DragDropEffects.Move;
                return;
            }
            else
            {
                e.Effect = DragDropEffects.None;
                return;
            }
        }

        // Handles dragging between data grids
        private void On_dataGridView_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Still dragging.
            if (e.Action == DragAction.Continue)
            {
                // Raised repeatedly on the drag source. While the drag continues there is nothing
                // to decide.
                return;
            }

            // Reset for both cancel and drop, so the next mouse move can start a new drag.
            _dragDropStarted = false;

            if (e.Action == DragAction.Cancel)
            {
                // A cancelled drag, for example with Escape, discards the snapshot and changes
                // nothing.
                _draggedRowsIdx.Clear();
                return;
            }

            // The drop is resolved here on the source side. The target is found by asking each
            // peer whether the cursor is over its grid.
            IPropertiesControl droppedToControl = null;

            // Get currently hovered over control
            if (PropertyControls != null)
            {
                foreach (var propertyControl in PropertyControls)
                {
                    if (propertyControl.IsCursorOverDataGrid)
                    {
                        droppedToControl = propertyControl;
                        break;
                    }
                }
            }

            // Handle the drop depending on where it was dropped.
            if (droppedToControl != null)
            {
                // When this grid is under the cursor, the rows are reordered here. Otherwise
                // copies go to the other control's DropRows.
                if (IsCursorOverDataGrid)
                {
                    // This datagrid got the drop; skip if it was just a click.
                    if (IsGridActive)
                    {
                        // Ignore it if the cursor did not really move from the mouse down position.
                        var clientPointCursor = _dataGridView.PointToClient(Control.MousePosition);
                        // Example: pressed at (10, 10) and released at (14, 15). The distance is
                        // 6.4, truncated to 6, so the gesture counts as a click and nothing is
                        // reordered.
                        var dis = DistanceBetweenPoints(_mouseDownPoint, clientPointCursor);
                        if (dis > 7)
                        {
                            ReorderRows(_draggedRowsIdx);
                        }
                    }
                }
                else
                {
                    // Create a copy of the dragged rows data for the new control.
                    var draggedRows = GetDraggedRows();
                    // Copies are passed so the receiving control never changes this grid's rows.
                    droppedToControl.DropRows(draggedRows);
                }
            }

            // Cleared after every finished drop, whether or not a target accepted it.
            _draggedRowsIdx.Clear();
        }

        private void On_removePropertyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var selectedRows = _groupContextMenuStrip.Tag as List<DataGridViewRow>;
                if (selectedRows != null)
                {
                    // DeleteProperties rebuilds the tab even when it throws, before the error
                    // reaches these catches.
                    DeleteProperties(selectedRows);
                }
            }
            catch (PTException excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(343, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                Log.Error(excep.Message, excep);
                return;
            }
            catch (Exception excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(344, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                Log.Error(excep.Message, excep);
                return;
            }
        }

        private void On_dataGridView_DragEnter(object sender, DragEventArgs e)
        {
            // Sets the initial effect for row drags entering the grid. DragOver keeps it updated
            // while the cursor moves.
            e.Effect = (e.Data.GetDataPresent(typeof(PropertyDragInfo)) ? DragDropEffects.Move : DragDropEffects.None);
        }

        private void On_tabsPanel_DragEnter(object sender, DragEventArgs e)
        {
            // Only tab drags are accepted on the tab panel.
            e.Effect = (e.Data.GetDataPresent(typeof(TabDragInfo)) ? DragDropEffects.Move : DragDropEffects.None);
        }

        // A drop on the panel below the tabs moves the tab to the end.
        private void On_tabsPanel_DragDrop(object sender, DragEventArgs e)
        {
            // Only recognize data dropped from a tab header in this pane
            try
            {
                // A tab dropped on the empty area below the headers is moved to the end of the tab
                // order. The strip is then rebuilt with that tab active.
                var droppedInfo = e.Data.GetData(typeof(TabDragInfo)) as TabDragInfo;
                if (droppedInfo != null && _paletteConfigHandler != null)
                {
                    _paletteConfigHandler.SetTabOrder(_category, _classConfig.ClassName, droppedInfo.TabName, InvalidIdx);
                    var location = _tabsFlowLayoutPanel.Location;
                    SetClassConfiguration(_paletteConfigHandler, _category, _paletteConfigHandler.GetResolvedClassConfiguration(_category, _classConfig.ClassName), droppedInfo.TabName);
                    // SetClassConfiguration scrolls the strip back to the top. Restoring the saved
                    // location keeps the user's scroll position.
                    _tabsFlowLayoutPanel.Location = location;
                }
                return;
            }
            catch (PTException excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(345, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                Log.Error(excep.Message, excep);
                return;
            }
            catch (Exception excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(346, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                Log.Error(excep.Message, excep);
                return;
            }
        }

        // The tab drop is handled below.
        private void On_tabsFlowLayoutPanel_DragEnter(object sender, DragEventArgs e)
        {
            // Only tab drags are accepted on the headers area.
            e.Effect = (e.Data.GetDataPresent(typeof(TabDragInfo)) ? DragDropEffects.Move : DragDropEffects.None);
        }

        // The drop target is determined from the absolute mouse location.
        private void On_tabsFlowLayoutPanel_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The drop target is the child control under the cursor. The add label means the
                // end of the list, a header gives an index from ComputeDropIndexForTabReorder, and
                // anything else leaves the order unchanged.
                var droppedInfo = e.Data.GetData(typeof(TabDragInfo)) as TabDragInfo;
                if (droppedInfo != null && _paletteConfigHandler != null)
                {
                    // Check where it was dropped
                    var currentLocation = _tabsFlowLayoutPanel.PointToClient(Control.MousePosition);
                    var hittedControl = _tabsFlowLayoutPanel.GetChildAtPoint(currentLocation);
                    if (hittedControl != null)
                    {
                        int? targetIdx = null;
                        if (hittedControl == _addTabsLabel)
                        {
                            targetIdx = InvalidIdx;
                        }
                        else if (hittedControl.GetType() == typeof(VerticalTabHeaderControl))
                        {
                            // The check uses the exact type, so only VerticalTabHeaderControl
                            // instances, not derived types, count as drop targets.
                            targetIdx = ComputeDropIndexForTabReorder((VerticalTabHeaderControl)hittedControl, droppedInfo.TabName);
                        }

                        if (targetIdx != null)
                        {
                            // The dropped tab is made active after the rebuild, and the strip's
                            // scroll position is restored below.
                            _paletteConfigHandler.SetTabOrder(_category, _classConfig.ClassName, droppedInfo.TabName, targetIdx.Value);
                            var location = _tabsFlowLayoutPanel.Location;
                            SetClassConfiguration(_paletteConfigHandler, _category, _paletteConfigHandler.GetResolvedClassConfiguration(_category, _classConfig.ClassName), droppedInfo.TabName);
                            _tabsFlowLayoutPanel.Location = location;
                        }
                    }
                }

                return;
            }
            catch (PTException excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(347, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message);
                Log.Error(excep.Message, excep);
                return;
            }
            catch (Exception excep)
            {
                PlantToolsCommon.GenericDialog.ShowError(348, this, PlantToolResources.Resources.PlantToolsResources.PropertiesPalette, excep.Message, excep);
                Log.Error(excep.Message, excep);
                return;
            }
        }
        #endregion Events

        /// <summary>
        /// Disable grid control
        /// </summary>
        public void EnableLockedMode()
        {
            // Disables the grid and the whole tab panel, which blocks every mouse-driven edit.
            // Nothing in this class enables them again.
            _dataGridView.ReadOnly = true;
            _dataGridView.AllowUserToAddRows = false;
            _dataGridView.AllowUserToDeleteRows = false;
            _dataGridView.Enabled = false;
            _tabsPanel.Enabled = false;
        }

        #region Designer

        /// <summary>
        /// Container for components that Dispose releases. The context menu is created in it.
        /// </summary>
        private IContainer components;
        private ContextMenuStrip _groupContextMenuStrip;
        private ToolStripMenuItem _renameGroupToolStripMenuItem;
        private ToolStripMenuItem _deleteGroupToolStripMenuItem;
        private ToolStripMenuItem _addGroupToolStripMenuItem;
        private Panel _tabsPanel;
        private Label _addTabsLabel;
        private DataGridView _dataGridView;
        private TableLayoutPanel _mainTableLayoutPanel;
        private Label _tabsUpLabel;
        private Label _tabsDownLabel;
        private DataGridViewTextBoxColumn _dataGridViewColumn1;
        private DataGridViewTextBoxColumn _dataGridViewColumn2;
        private DataGridViewImageColumn _dataGridViewColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewImageColumn dataGridViewImageColumn1;
        private ToolStripMenuItem _removePropertyToolStripMenuItem;
        private ToolStripSeparator _toolStripSeparator;
        private DBufferedFlowLayoutPanel _tabsFlowLayoutPanel;
        private DBufferedTableLayoutPanel _tabsButtonsTableLayoutPanel;

        /// <summary>
        /// Releases the components container, which holds the context menu, before the base class
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a two-column table where the grid fills the first column and the tab
        /// panel takes a fixed 20 pixels. The tab panel holds the auto-sized, top-down header strip
        /// and the scroll buttons docked at its bottom. Because the strip is not docked, it can be
        /// moved for scrolling. The context menu holds rename, delete and add group, a separator,
        /// then remove property.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _groupContextMenuStrip = new ContextMenuStrip(components);
            _renameGroupToolStripMenuItem = new ToolStripMenuItem();
            _deleteGroupToolStripMenuItem = new ToolStripMenuItem();
            _addGroupToolStripMenuItem = new ToolStripMenuItem();
            _toolStripSeparator = new ToolStripSeparator();
            _removePropertyToolStripMenuItem = new ToolStripMenuItem();
            _tabsPanel = new Panel();
            _tabsButtonsTableLayoutPanel = new DBufferedTableLayoutPanel();
            _tabsUpLabel = new Label();
            _tabsDownLabel = new Label();
            _tabsFlowLayoutPanel = new DBufferedFlowLayoutPanel();
            _addTabsLabel = new Label();
            _dataGridView = new DataGridView();
            _dataGridViewColumn1 = new DataGridViewTextBoxColumn();
            _dataGridViewColumn2 = new DataGridViewTextBoxColumn();
            _dataGridViewColumn3 = new DataGridViewImageColumn();
            _mainTableLayoutPanel = new TableLayoutPanel();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewImageColumn1 = new DataGridViewImageColumn();
            _groupContextMenuStrip.SuspendLayout();
            _tabsPanel.SuspendLayout();
            _tabsButtonsTableLayoutPanel.SuspendLayout();
            _tabsFlowLayoutPanel.SuspendLayout();
            ((ISupportInitialize)_dataGridView).BeginInit();
            _mainTableLayoutPanel.SuspendLayout();
            SuspendLayout();

            // _groupContextMenuStrip
            _groupContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                _renameGroupToolStripMenuItem,
                _deleteGroupToolStripMenuItem,
                _addGroupToolStripMenuItem,
                _toolStripSeparator,
                _removePropertyToolStripMenuItem });
            _groupContextMenuStrip.Name = "_groupContextMenuStrip";
            _groupContextMenuStrip.ShowImageMargin = false;
            _groupContextMenuStrip.Size = new Size(141, 98);

            // _renameGroupToolStripMenuItem
            _renameGroupToolStripMenuItem.Name = "_renameGroupToolStripMenuItem";
            _renameGroupToolStripMenuItem.Size = new Size(140, 22);
            _renameGroupToolStripMenuItem.Text = "ResXX:Rename Group";
            _renameGroupToolStripMenuItem.Click += On_renameGroupToolStripMenuItem_Click;

            // _deleteGroupToolStripMenuItem
            _deleteGroupToolStripMenuItem.Name = "_deleteGroupToolStripMenuItem";
            _deleteGroupToolStripMenuItem.Size = new Size(140, 22);
            _deleteGroupToolStripMenuItem.Text = "ResXX:Delete Group";
            _deleteGroupToolStripMenuItem.Click += On_deleteGroupToolStripMenuItem_Click;

            // _addGroupToolStripMenuItem
            _addGroupToolStripMenuItem.Name = "_addGroupToolStripMenuItem";
            _addGroupToolStripMenuItem.Size = new Size(140, 22);
            _addGroupToolStripMenuItem.Text = "ResXX:Add Group";
            _addGroupToolStripMenuItem.Click += On_addGroupToolStripMenuItem_Click;

            // _toolStripSeparator
            _toolStripSeparator.Name = "_toolStripSeparator";
            _toolStripSeparator.Size = new Size(137, 6);

            // _removePropertyToolStripMenuItem
            _removePropertyToolStripMenuItem.Name = "_removePropertyToolStripMenuItem";
            _removePropertyToolStripMenuItem.Size = new Size(140, 22);
            _removePropertyToolStripMenuItem.Text = "ResXX:Remove property";
            _removePropertyToolStripMenuItem.Click += On_removePropertyToolStripMenuItem_Click;

            // _tabsPanel
            _tabsPanel.AllowDrop = true;
            _tabsPanel.Controls.Add(_tabsButtonsTableLayoutPanel);
            _tabsPanel.Controls.Add(_tabsFlowLayoutPanel);
            _tabsPanel.Dock = DockStyle.Fill;
            _tabsPanel.Location = new Point(230, 0);
            _tabsPanel.Margin = new Padding(0);
            _tabsPanel.Name = "_tabsPanel";
            _tabsPanel.Size = new Size(20, 350);
            _tabsPanel.TabIndex = 2;
            _tabsPanel.DragDrop += On_tabsPanel_DragDrop;
            _tabsPanel.DragEnter += On_tabsPanel_DragEnter;

            // _tabsButtonsTableLayoutPanel
            _tabsButtonsTableLayoutPanel.AutoSize = true;
            _tabsButtonsTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tabsButtonsTableLayoutPanel.ColumnCount = 1;
            _tabsButtonsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tabsButtonsTableLayoutPanel.Controls.Add(_tabsUpLabel, 0, 0);
            _tabsButtonsTableLayoutPanel.Controls.Add(_tabsDownLabel, 0, 1);
            _tabsButtonsTableLayoutPanel.Dock = DockStyle.Bottom;
            _tabsButtonsTableLayoutPanel.Location = new Point(0, 310);
            _tabsButtonsTableLayoutPanel.Margin = new Padding(0);
            _tabsButtonsTableLayoutPanel.Name = "_tabsButtonsTableLayoutPanel";
            _tabsButtonsTableLayoutPanel.RowCount = 2;
            _tabsButtonsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _tabsButtonsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _tabsButtonsTableLayoutPanel.Size = new Size(20, 40);
            _tabsButtonsTableLayoutPanel.TabIndex = 3;

            // _tabsUpLabel
            _tabsUpLabel.BorderStyle = BorderStyle.FixedSingle;
            _tabsUpLabel.Location = new Point(0, 0);
            _tabsUpLabel.Margin = new Padding(0);
            _tabsUpLabel.Name = "_tabsUpLabel";
            _tabsUpLabel.Size = new Size(20, 20);
            _tabsUpLabel.TabIndex = 4;
            _tabsUpLabel.Click += On_tabsUpLabel_Click;
            _tabsUpLabel.DoubleClick += On_tabsUpLabel_DoubleClick;
            _tabsUpLabel.MouseEnter += On_tabsLabel_MouseEnter;
            _tabsUpLabel.MouseLeave += On_tabsLabel_MouseLeave;

            // _tabsDownLabel
            _tabsDownLabel.BorderStyle = BorderStyle.FixedSingle;
            _tabsDownLabel.Location = new Point(0, 20);
            _tabsDownLabel.Margin = new Padding(0);
            _tabsDownLabel.Name = "_tabsDownLabel";
            _tabsDownLabel.Size = new Size(20, 20);
            _tabsDownLabel.TabIndex = 3;
            _tabsDownLabel.Click += On_tabsDownLabel_Click;
            _tabsDownLabel.DoubleClick += On_tabsDownLabel_DoubleClick;
            _tabsDownLabel.MouseEnter += On_tabsLabel_MouseEnter;
            _tabsDownLabel.MouseLeave += On_tabsLabel_MouseLeave;

            // _tabsFlowLayoutPanel
            _tabsFlowLayoutPanel.AllowDrop = true;
            _tabsFlowLayoutPanel.AutoSize = true;
            _tabsFlowLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tabsFlowLayoutPanel.Controls.Add(_addTabsLabel);
            _tabsFlowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            _tabsFlowLayoutPanel.Location = new Point(0, 0);
            _tabsFlowLayoutPanel.Margin = new Padding(0);
            _tabsFlowLayoutPanel.Name = "_tabsFlowLayoutPanel";
            _tabsFlowLayoutPanel.Size = new Size(20, 20);
            _tabsFlowLayoutPanel.TabIndex = 2;
            _tabsFlowLayoutPanel.SizeChanged += On_tabsFlowLayoutPanel_SizeChanged;
            _tabsFlowLayoutPanel.DragDrop += On_tabsFlowLayoutPanel_DragDrop;
            _tabsFlowLayoutPanel.DragEnter += On_tabsFlowLayoutPanel_DragEnter;

            // _addTabsLabel
            _addTabsLabel.BorderStyle = BorderStyle.FixedSingle;
            _addTabsLabel.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _addTabsLabel.Location = new Point(0, 0);
            _addTabsLabel.Margin = new Padding(0);
            _addTabsLabel.Name = "_addTabsLabel";
            _addTabsLabel.Size = new Size(20, 20);
            _addTabsLabel.TabIndex = 2;
            _addTabsLabel.TextAlign = ContentAlignment.MiddleCenter;
            _addTabsLabel.Click += On_addTabsLabel_Click;
            _addTabsLabel.MouseEnter += On_tabsLabel_MouseEnter;
            _addTabsLabel.MouseLeave += On_tabsLabel_MouseLeave;

            // _dataGridView
            _dataGridView.AllowDrop = true;
            _dataGridView.AllowUserToAddRows = false;
            _dataGridView.AllowUserToDeleteRows = false;
            _dataGridView.AllowUserToResizeColumns = false;
            _dataGridView.AllowUserToResizeRows = false;
            _dataGridView.BorderStyle = BorderStyle.None;
            _dataGridView.CellBorderStyle = DataGridViewCellBorderStyle.None;
            _dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            _dataGridView.ColumnHeadersVisible = false;
            _dataGridView.Columns.AddRange(new DataGridViewColumn[] {
                _dataGridViewColumn1,
                _dataGridViewColumn2,
                _dataGridViewColumn3 });
            _dataGridView.Dock = DockStyle.Fill;
            _dataGridView.Location = new Point(0, 0);
            _dataGridView.Margin = new Padding(0);
            _dataGridView.Name = "_dataGridView";
            _dataGridView.RowHeadersVisible = false;
            _dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            _dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _dataGridView.Size = new Size(230, 350);
            _dataGridView.TabIndex = 1;
            _dataGridView.DragEnter += On_dataGridView_DragEnter;
            _dataGridView.MouseUp += On_dataGridView_MouseUp;

            // _dataGridViewColumn1
            _dataGridViewColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            _dataGridViewColumn1.HeaderText = "ResXX:Column1";
            _dataGridViewColumn1.Name = "_dataGridViewColumn1";
            _dataGridViewColumn1.Width = 5;

            // _dataGridViewColumn2
            _dataGridViewColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _dataGridViewColumn2.HeaderText = "ResXX:Column2";
            _dataGridViewColumn2.MinimumWidth = 2;
            _dataGridViewColumn2.Name = "_dataGridViewColumn2";

            // _dataGridViewColumn3
            _dataGridViewColumn3.HeaderText = "ResXX:Column3";
            _dataGridViewColumn3.Name = "_dataGridViewColumn3";
            _dataGridViewColumn3.Resizable = DataGridViewTriState.True;
            _dataGridViewColumn3.SortMode = DataGridViewColumnSortMode.Automatic;
            _dataGridViewColumn3.Width = 20;

            // _mainTableLayoutPanel
            _mainTableLayoutPanel.ColumnCount = 2;
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            _mainTableLayoutPanel.Controls.Add(_dataGridView, 0, 0);
            _mainTableLayoutPanel.Controls.Add(_tabsPanel, 1, 0);
            _mainTableLayoutPanel.Dock = DockStyle.Fill;
            _mainTableLayoutPanel.Location = new Point(0, 0);
            _mainTableLayoutPanel.Margin = new Padding(0);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 1;
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 350F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 350F));
            _mainTableLayoutPanel.Size = new Size(250, 350);
            _mainTableLayoutPanel.TabIndex = 3;

            // dataGridViewTextBoxColumn1
            dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            dataGridViewTextBoxColumn1.HeaderText = "ResXX:Column1";
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";

            // dataGridViewTextBoxColumn2
            dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewTextBoxColumn2.HeaderText = "ResXX:Column2";
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";

            // dataGridViewImageColumn1
            dataGridViewImageColumn1.HeaderText = "ResXX:Column3";
            dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            dataGridViewImageColumn1.Resizable = DataGridViewTriState.True;
            dataGridViewImageColumn1.SortMode = DataGridViewColumnSortMode.Automatic;
            dataGridViewImageColumn1.Width = 20;

            // PropertiesUserControl
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Controls.Add(_mainTableLayoutPanel);
            DoubleBuffered = true;
            Margin = new Padding(0);
            Name = "PropertiesUserControl";
            Size = new Size(250, 350);
            _groupContextMenuStrip.ResumeLayout(false);
            _tabsPanel.ResumeLayout(false);
            _tabsPanel.PerformLayout();
            _tabsButtonsTableLayoutPanel.ResumeLayout(false);
            _tabsFlowLayoutPanel.ResumeLayout(false);
            ((ISupportInitialize)_dataGridView).EndInit();
            _mainTableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion Designer
    }
}
