/*
 * Shows a class's palette configuration as a vertical strip of tab headers beside a grid of group
 * and property rows, and edits that configuration through a PaletteConfigurationBaseHandler.
 * SetClassConfiguration builds the headers, SelectTab turns the chosen tab's groups and properties
 * into GridRow objects, and SetRows with ShowRows renders them, applying colors, collapse state
 * and the control's own selection. Selection is tracked in _selectedRowsIdx rather than by the
 * grid, whose built-in selection is cleared on every change. Each edit calls the handler and then
 * UpdateCurrentTab, which re-resolves the configuration and rebuilds the rows. For drag and drop,
 * the source control's QueryContinueDrag finds the target among PropertyControls and either
 * reorders its own rows or calls DropRows on the target.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    internal class PropertiesUserControl : DevExpress.XtraEditors.XtraUserControl, IPropertiesControl
    {
        /// <summary>
        /// Width handed to every VerticalTabHeaderControl; it matches the 20-pixel tabs column that
        /// InitializeComponent gives the main table layout.
        /// </summary>
        private const int TabWidth = 20;
        /// <summary>
        /// Tab headers in the same order as _classConfig.Tabs, so each header's Index equals its
        /// position here; DetermineDropIndexForTabReorder relies on this order to compute new tab
        /// positions.
        /// </summary>
        private readonly List<VerticalTabHeaderControl> _tabControls = new List<VerticalTabHeaderControl>();
        /// <summary>
        /// Header whose rows are currently in the grid; null when no tab is selected, which makes
        /// IsGridActive false and so blocks the context menu and in-grid reordering.
        /// </summary>
        private VerticalTabHeaderControl _activeTab;
        /// <summary>
        /// Resolved configuration being shown; after each edit it is replaced by
        /// GetResolvedClassConfiguration so SelectTab reads the stored result rather than the local
        /// objects.
        /// </summary>
        private ClassConfiguration _classConfig;
        /// <summary>
        /// Set by SetClassConfiguration and reset to null by Clear; every editing method returns
        /// early while it is null, so a control with no configuration ignores edits.
        /// </summary>
        private PaletteConfigurationBaseHandler _paletteConfigHandler;
        private PaletteConfigurationCategory _category;
        private bool _isReadOnly;
        /// <summary>
        /// Number of grid rows that carry data; index checks use this instead of Rows.Count because
        /// the grid can hold extra blank rows, such as the 50 added in the constructor.
        /// </summary>
        private int _rowsCount;

        /// <summary>
        /// Indices of the rows this control treats as selected; ShowRows paints them with highlight
        /// colors, and SetRows empties the set because rebuilt rows make old indices meaningless.
        /// </summary>
        private HashSet<int> _selectedRowsIdx;
        /// <summary>
        /// Anchor row for Shift range selection, or InvalidIdx when there is none or the anchor was
        /// deselected.
        /// </summary>
        private int _selectionPivotRowIdx;
        /// <summary>
        /// Row under the cursor at the last mouse press; MouseMove starts a drag only when this row
        /// is in the selection.
        /// </summary>
        private int _mouseDownRowIdx;
        /// <summary>
        /// Press point in grid client coordinates; at drop time it is compared with the release
        /// point to tell a click from an in-place reorder.
        /// </summary>
        private Point _mouseDownPoint;
        /// <summary>
        /// Prevents MouseMove from starting a second DoDragDrop while one is running;
        /// QueryContinueDrag clears it when the drag drops or is cancelled.
        /// </summary>
        private bool _dragDropStarted;
        /// <summary>
        /// Snapshot of the selection taken when a drag starts; consumed by ReorderRows or
        /// GetDraggedRows and emptied when the drag ends.
        /// </summary>
        private List<int> _draggedRowsIdx;
        /// <summary>
        /// Bold copy of the grid's default cell style, shared by every group row.
        /// </summary>
        private readonly DataGridViewCellStyle _groupCellStyle;
        /// <summary>
        /// Marks "no row/no tab" in index fields, and is passed to the handler as a position where
        /// the code's own comments treat it as appending to the end.
        /// </summary>
        private const int InvalidIdx = -1;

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

        // ReSharper disable once InconsistentNaming
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Wires the language event, builds the designer controls, then sets up selection and drag
        /// state and grid handlers; InitializeComponent must run first because Localize,
        /// SetVisualStyle and the group style all touch designer-created controls.
        /// </summary>
        public PropertiesUserControl()
        {
            // Removing before adding keeps a single subscription of this instance on the static
            // event; Dispose removes it again so the static event stops referencing the control.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();
            SetVisualStyle();

            ShowGroups = true;
            _rowsCount = 0;
            _selectedRowsIdx = new HashSet<int>();
            _selectionPivotRowIdx = InvalidIdx;
            _mouseDownRowIdx = InvalidIdx;
            _mouseDownPoint = new Point();
            _dragDropStarted = false;
            _draggedRowsIdx = new List<int>();

            // Copied from the grid's default style so group rows keep the same colors and padding
            // and differ only by the bold font set next.
            _groupCellStyle = new DataGridViewCellStyle(_dataGridView.DefaultCellStyle);
            _groupCellStyle.Font = new Font(_groupCellStyle.Font, FontStyle.Bold);

            // The remaining grid handlers, DragEnter and MouseUp, are attached in
            // InitializeComponent.
            _dataGridView.MouseDown += On_dataGridView_MouseDown;
            _dataGridView.MouseMove += On_dataGridView_MouseMove;
            _dataGridView.SelectionChanged += On_dataGridView_SelectionChanged;
            _dataGridView.DragOver += On_dataGridView_DragOver;
            _dataGridView.QueryContinueDrag += On_dataGridView_QueryContinueDrag;

            // Workaround: Set the style of the ImageColumn image cells to null so that they would display unselected.
            _dataGridView.Columns[2].DefaultCellStyle.NullValue = null;

            // Pre-fills 50 blank rows while _rowsCount stays 0; ShowRows hides such rows and the
            // first SetRows clears them.
            _dataGridView.Rows.Add(50);
        }

        #region "IPropertiesControl interface"

        /// <summary>
        /// Backed by the visibility of the add-tab label, which SetClassConfiguration always places
        /// after the last tab header.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UserCanAddTabs
        {
            get => _addTabsLabel.Visible;
            set => _addTabsLabel.Visible = value;
        }

        /// <summary>
        /// When false, SelectTab emits only property rows; with no group rows, GetLastGroup and the
        /// upward search for a group both find nothing, so drops and property reorders do nothing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowGroups { get; set; }

        /// <summary>
        /// Besides the flag, toggles AllowDrop on the grid and both tab panels; headers receive the
        /// value when created, and IsGridActive turns false while it is set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                _isReadOnly = value;
                _dataGridView.AllowDrop = !_isReadOnly;
                _tabsFlowLayoutPanel.AllowDrop = !_isReadOnly;
                _tabsPanel.AllowDrop = !_isReadOnly;
            }
        }

        /// <summary>
        /// Controls searched in QueryContinueDrag to find the one whose grid is under the cursor at
        /// drop time; the list may include this instance.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IPropertiesControl> PropertyControls { get; set; }

        /// <summary>
        /// Rebuilds the whole control for a new configuration, keeping the current tab if a tab of
        /// that name still exists, else selecting the first tab. For example, with tab B active and
        /// a new configuration holding tabs A and C, no name matches and A is selected. A null
        /// configuration leaves the control empty with no handler, so all edits are ignored.
        /// </summary>
        public void SetClassConfiguration(PaletteConfigurationBaseHandler configHandler,
                                          PaletteConfigurationCategory category,
                                          ClassConfiguration clsConfig,
                                          string preferredActiveTab = null)
        {
            // Read before Clear, which sets _activeTab to null and would lose the name.
            string activeTabName = ActiveTabName;
            if (!string.IsNullOrEmpty(preferredActiveTab))
            {
                activeTabName = preferredActiveTab;
            }

            // Clean up controls
            Clear();

            // Clear has already nulled the handler and removed all headers and rows, so returning
            // here leaves an empty, non-editable control.
            if (clsConfig == null)
            {
                return;
            }

            _classConfig = clsConfig;
            _paletteConfigHandler = configHandler;
            _category = category;

            int newActiveTabIdx = InvalidIdx;
            // Each header's Index is its position in Tabs, matching its position in _tabControls.
            for (int tabIdx = 0; tabIdx < _classConfig.Tabs.Count; tabIdx++)
            {
                TabDefinition tabDef = _classConfig.Tabs[tabIdx];
                var tabControl = new VerticalTabHeaderControl(tabDef.Name, TabWidth, IsReadOnly, tabDef.IsInherited)
                {
                    IsDisabled = tabDef.IsDisabled,
                    Index = tabIdx,
                };

                RegisterTabEvents(tabControl);

                _tabControls.Add(tabControl);

                if (activeTabName == tabDef.Name)
                {
                    newActiveTabIdx = tabIdx;
                }
            }

            // One extra slot so the add-tab label is placed after all headers in the top-down
            // flow.
            var controls = new Control[_tabControls.Count + 1];
            for (int i = 0; i < _tabControls.Count; i++)
            {
                controls[i] = _tabControls[i];
            }

            controls[_tabControls.Count] = _addTabsLabel;

            // re-assign order of tabs
            _tabsFlowLayoutPanel.SuspendLayout();
            // Clear also removed the add-tab label, which is why it is part of the array re-added
            // here; suspending layout avoids a relayout per added control.
            _tabsFlowLayoutPanel.Controls.Clear();
            _tabsFlowLayoutPanel.Controls.AddRange(controls);
            _tabsFlowLayoutPanel.ResumeLayout();

            // as we use flow layout panel, this call will refresh order of tabs in UI.

            ResetTabsLocation();
            // ResetTabsLocation scrolls the tab strip back to the top; the tab drag-drop handlers
            // save and restore the strip location around this method to keep their scroll
            // position.
            _tabsPanel.PerformLayout();

            // Falls back to the first tab when the previous or preferred tab name is not in the
            // new configuration.
            if (newActiveTabIdx < 0 && _tabControls.Count > 0)
            {
                newActiveTabIdx = 0;
            }

            VerticalTabHeaderControl selectedTab = newActiveTabIdx >= 0 ? _tabControls[newActiveTabIdx] : null;

            // With no tabs this passes null, which only deactivates headers and leaves the rows
            // already cleared by Clear.
            SelectTab(selectedTab);
        }

        /// <summary>
        /// Converts the screen cursor position to grid client coordinates; the drag source asks
        /// every control in PropertyControls for this to find the drop target.
        /// </summary>
        public bool IsCursorOverDataGrid => _dataGridView.ClientRectangle.Contains(_dataGridView.PointToClient(Cursor.Position));

        /// <summary>
        /// Called on the target control by the drag source to add another control's properties at
        /// the cursor position. Each Property tag is cloned with IsInherited cleared and inserted
        /// into the group found under the cursor. With a valid index the clones go to consecutive
        /// positions, so dropping three properties at index 2 uses 2, 3 and 4 and keeps drag order;
        /// with InvalidIdx each is appended in turn. Finally the tab is reloaded and the last added
        /// property is made current.
        /// </summary>
        public void DropRows(List<GridRow> propertyRows)
        {
            // A read-only target or one with no configuration ignores the drop.
            if (_paletteConfigHandler == null || IsReadOnly)
            {
                return;
            }

            GroupDefinition groupDef;
            int propertyIndex;
            // Gives the group and in-group index under the cursor, or InvalidIdx meaning append;
            // see that method for how the half of the row under the cursor matters.
            DetermineGroupAndPropertyUnderCursorForPropertyOperation(out groupDef, out propertyIndex);
            if (groupDef == null)
            {
                // No group to add to
                return;
            }

            int count = 0;
            Property lastClonedProperty = null;
            foreach (var gridRow in propertyRows)
            {
                if (gridRow.Tag == null)
                {
                    continue;
                }

                Property clonedProp = null;
                // Only rows tagged with a Property are copied; group rows dragged from another
                // control carry a GroupDefinition tag and are skipped.
                if (gridRow.Tag is Property prop)
                {
                    clonedProp = prop.Clone();
                    clonedProp.IsInherited = false;
                }

                if (clonedProp != null)
                {
                    try
                    {
                        // InvalidIdx must not be offset by count, otherwise the second property
                        // would be sent as position 0 instead of appended.
                        if (propertyIndex < 0)
                        {
                            _paletteConfigHandler.AddNewProperty(_category, _classConfig.ClassName, ActiveTabName, groupDef.Name, clonedProp, propertyIndex);
                        }
                        else
                        {
                            _paletteConfigHandler.AddNewProperty(_category, _classConfig.ClassName, ActiveTabName, groupDef.Name, clonedProp, propertyIndex + count);
                        }

                        lastClonedProperty = clonedProp;

                        // Counts only successful adds, so after a failed property the next one
                        // takes the slot it would have used.
                        count++;
                    }
                    catch (PTException ex)
                    {
                        GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                        Log.Error(ex.Message, ex);
                    }
                    catch (Exception ex)
                    {
                        GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                        Log.Error(ex.Message, ex);
                    }
                }
            }

            // Reload is needed so the grid shows the added properties from the re-resolved
            // configuration.
            UpdateCurrentTab();

            if (lastClonedProperty != null)
            {
                // Moves the current cell to the last added property when FindPropertyRow locates
                // it; otherwise the current cell stays where UpdateCurrentTab restored it.
                var newRow = FindPropertyRow(groupDef.Name, lastClonedProperty);
                if (newRow != null)
                {
                    _dataGridView.CurrentCell = newRow.Cells[(int)GridColumns.PropertyName];
                }
            }
        }
       
        #endregion

        #region "Private properties"

        private bool IsTabActive => _activeTab != null;

        /// <summary>
        /// Editing from the grid, by context menu or in-place reorder, needs a writable control
        /// with an active tab.
        /// </summary>
        private bool IsGridActive => !IsReadOnly && IsTabActive;

        private string ActiveTabName => _activeTab?.TabName;

        #endregion

        #region "Private methods"

        /// <summary>
        /// Menu texts come from resources and are refreshed on every language change; the column
        /// header texts are fixed because the grid hides its column headers.
        /// </summary>
        private void Localize()
        {
            _renameGroupToolStripMenuItem.Text = PlantToolsResources.RenameGroup;
            _deleteGroupToolStripMenuItem.Text = PlantToolsResources.DeleteGroup;
            _addGroupToolStripMenuItem.Text = PlantToolsResources.AddGroup;
            _removePropertyToolStripMenuItem.Text = PlantToolsResources.RemoveProperty;
            _dataGridViewColumn1.HeaderText = "Column1";
            _dataGridViewColumn2.HeaderText = "Column2";
            _dataGridViewColumn3.HeaderText = "Column3";
            dataGridViewTextBoxColumn1.HeaderText = @"Column1";
            dataGridViewTextBoxColumn2.HeaderText = @"Column2";
            dataGridViewImageColumn1.HeaderText = @"Column3";
        }

        /// <summary>
        /// Handler for the static language event; it is removed in Dispose.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void SetVisualStyle()
        {
            _addTabsLabel.Image = PlantToolsResources.AddTabs;
            _tabsUpLabel.Image = PlantToolsResources.MoveTabsUp;
            _tabsDownLabel.Image = PlantToolsResources.MoveTabsDown;
        }

        /// <summary>
        /// Creates a tab through the handler, with groupName as its group, and appends its header
        /// without rebuilding the other headers. Blank names or a missing handler make it a no-op,
        /// and a null result from the handler changes nothing.
        /// </summary>
        private void AddNewTab(string tabName, string groupName)
        {
            if (string.IsNullOrWhiteSpace(tabName) || string.IsNullOrWhiteSpace(groupName))
            {
                return;
            }

            if (_paletteConfigHandler == null)
            {
                return;
            }

            try
            {
                // The returned definition supplies the name and flags of the new header.
                TabDefinition newTab = _paletteConfigHandler.AddNewClassTab(_category, _classConfig.ClassName, tabName, groupName);
                if (newTab != null)
                {
                    // Resolve config
                    _classConfig = _paletteConfigHandler.GetResolvedClassConfiguration(_category, _classConfig.ClassName);

                    // Index continues the numbering of existing headers, so the new header's Index
                    // equals its position in _tabControls.
                    var tabControl = new VerticalTabHeaderControl(newTab.Name, TabWidth, IsReadOnly, newTab.IsInherited)
                    {
                        IsDisabled = newTab.IsDisabled,
                        Index = _tabControls.Count,
                    };

                    RegisterTabEvents(tabControl);

                    _tabControls.Add(tabControl);

                    _tabsFlowLayoutPanel.Controls.Add(tabControl);

                    // Controls.Add placed the new header after the add-tab label; moving the label
                    // to the last child index keeps it below all tabs.
                    _tabsFlowLayoutPanel.Controls.SetChildIndex(_addTabsLabel,
                                                                _tabsFlowLayoutPanel.Controls.Count - 1);
                    // SelectTab looks the tab up in the just-resolved configuration; without that
                    // reload it would not find the tab and would clear the rows.
                    SelectTab(tabControl);
                }
            }
            catch (PTException ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Deletes the tab through the handler and rebuilds the whole control from the resolved
        /// configuration. If the deleted tab was active its name is no longer found, so the first
        /// tab becomes active; the tab strip also scrolls back to the top.
        /// </summary>
        private void DeleteTab(VerticalTabHeaderControl tab)
        {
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
                // The resolved configuration is read before SetClassConfiguration runs its Clear,
                // while _classConfig still holds the class name.
                SetClassConfiguration(_paletteConfigHandler, _category, _paletteConfigHandler.GetResolvedClassConfiguration(_category, _classConfig.ClassName));
            }
            catch (PTException ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Sends the header's current IsDisabled value to the handler after its check is clicked;
        /// unlike the other tab edits, no reload or redraw follows.
        /// </summary>
        private void DisableTab(VerticalTabHeaderControl tab)
        {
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
            }
            catch (PTException ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Removes the chosen property rows, grouped by owning group so the handler gets one
        /// DeleteProperties call per group. Group rows, inherited properties and rows with no owner
        /// group are skipped. For rows P1 and P2 in G1 and P3 in G2, the calls are G1 with [P1, P2]
        /// and G2 with [P3]. The reload runs in finally so the grid matches the store even if a
        /// call throws; the exception itself goes to the menu click handler.
        /// </summary>
        private void DeleteProperties(List<DataGridViewRow> rows)
        {
            if (_paletteConfigHandler == null)
            {
                return;
            }

            try
            {
                var groupToNonInheritedProperties = new Dictionary<string, List<Property>>();
                foreach (var row in rows)
                {
                    // The rows were captured when the context menu opened, and their tags are the
                    // GridRow copies made when the rows were built.
                    if (row.Tag is GridRow gridRow &&
                        gridRow.RowType == RowTypes.Property &&
                        !gridRow.IsInherited &&
                        !string.IsNullOrEmpty(gridRow.OwnerGroupName))
                    {
                        // Process only non-inherited properties.
                        if (gridRow.Tag is Property prop)
                        {
                            // Builds each group's list on first use so every group gets exactly
                            // one handler call.
                            if (!groupToNonInheritedProperties.ContainsKey(gridRow.OwnerGroupName))
                            {
                                groupToNonInheritedProperties.Add(gridRow.OwnerGroupName, new List<Property>());
                            }
                            groupToNonInheritedProperties[gridRow.OwnerGroupName].Add(prop);
                        }
                    }
                }

                if (groupToNonInheritedProperties.Count > 0)
                {
                    // Dealing with class level only.
                    foreach (var pair in groupToNonInheritedProperties)
                    {
                        _paletteConfigHandler.DeleteProperties(_category, _classConfig.ClassName, ActiveTabName, pair.Key, pair.Value);
                    }
                }
            }
            finally
            {
                UpdateCurrentTab();
            }
        }

        /// <summary>
        /// Deletes each selected group row by name through the handler, then reloads in finally.
        /// Inherited groups are not filtered here; the context menu enables Delete Group only when
        /// no selected row is inherited.
        /// </summary>
        private void DeleteGroups(List<DataGridViewRow> rows)
        {
            if (_paletteConfigHandler == null)
            {
                return;
            }

            try
            {
                if (rows != null)
                {
                    foreach (var row in rows)
                    {
                        if (row.Tag is GridRow gridRow && gridRow.RowType == RowTypes.Group)
                        {
                            // Dealing with class level only.
                            string groupName = gridRow.Name;
                            _paletteConfigHandler.DeleteGroup(_category, _classConfig.ClassName, ActiveTabName, groupName);
                        }
                    }
                }
            }
            finally
            {
                UpdateCurrentTab();
            }
        }

        /// <summary>
        /// Drops the handler, detaches and discards all tab headers, and empties the grid and
        /// selection. _classConfig is kept, and the add-tab label is removed with the other flow
        /// panel children, so SetClassConfiguration must put it back.
        /// </summary>
        private void Clear()
        {
            _paletteConfigHandler = null;

            // Clean up the previous tab
            for (int i = 0; i < _tabControls.Count; i++)
            {
                // Detaching first keeps discarded headers from calling back into this control.
                UnregisterTabEvents(_tabControls[i]);
            }

            _tabsFlowLayoutPanel.Controls.Clear();
            _tabControls.Clear(); // clear tab controls
            _activeTab = null;

            // Clean up rows
            SetRows(new List<GridRow>());
        }

        /// <summary>
        /// Deactivates every header, then builds the rows of the given tab and makes it active.
        /// Each group contributes a group row tagged with its GroupDefinition, when ShowGroups is
        /// on, followed by one row per property tagged with the Property and naming its owner
        /// group. ShowRows and the drop-position searches depend on this order of a group row
        /// directly followed by its properties. A null tab only deactivates headers; a name missing
        /// from the configuration clears the rows and leaves no active tab.
        /// </summary>
        private void SelectTab(VerticalTabHeaderControl tabControl)
        {
            foreach (var tc in _tabControls)
            {
                tc.IsActive = false;
            }

            if (tabControl == null)
            {
                return;
            }

            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                List<GridRow> rows = new List<GridRow>();
                // Headers are matched to tab definitions by name, so a header whose name is not in
                // the configuration shows no rows.
                TabDefinition tabDefinition = _classConfig.FindTabByName(tabControl.TabName);
                if (tabDefinition != null)
                {
                    // Add Group
                    if (tabDefinition.Groups != null)
                    {
                        foreach (GroupDefinition groupDef in tabDefinition.Groups)
                        {
                            // Add group row
                            if (ShowGroups)
                            {
                                // For group rows the group name is passed as both the first and
                                // second argument, so a group row's Name and DisplayName are
                                // equal; RenameGroup relies on this.
                                var groupRow = new GridRow(groupDef.Name,
                                                           groupDef.Name,
                                                           RowTypes.Group,
                                                           groupDef.IsCollapsed,
                                                           groupDef.IsInherited,
                                                           _classConfig.ClassName,
                                                           false,
                                                           null,
                                                           true)
                                {
                                    Tag = groupDef
                                };

                                rows.Add(groupRow);
                            }

                            // Add properties
                            foreach (Property prop in groupDef.Properties)
                            {
                                var propRow = new GridRow(prop.Name,
                                                          prop.DisplayName,
                                                          RowTypes.Property,
                                                          false,
                                                          prop.IsInherited,
                                                          _classConfig.ClassName,
                                                          false,
                                                          groupDef.Name,
                                                          prop.Visible)
                                {
                                    Tag = prop
                                };

                                rows.Add(propRow);
                            }
                        }
                    }

                    tabControl.IsActive = true;
                    SetRows(rows);

                    _activeTab = tabControl;
                }
                else
                {
                    // Clean up rows
                    SetRows(new List<GridRow>());
                    _activeTab = null;
                }
            }
            finally
            {
                // Logs the class, tab and elapsed milliseconds of the rebuild, also when building
                // the rows throws.
                Log.Debug($"SelectTab: {_classConfig.ClassName} {tabControl.TabName} {sw.ElapsedMilliseconds}");
            }
        }

        /// <summary>
        /// Sets up and opens the row context menu for the rows already in _selectedRowsIdx, which
        /// the right-click has just updated, not for the clicked row alone. Rename needs exactly
        /// one non-inherited group row, Delete Group one or more, and Remove Property non-inherited
        /// property rows; a mix of inherited and non-inherited rows disables all three.
        /// UpdateRowsSelection keeps the selection to one row type, so the first row's type stands
        /// for all. Add Group is never disabled here.
        /// </summary>
        private void ShowGroupContextMenu(Point location, int rowClickedIdx)
        {
            if ((rowClickedIdx >= 0) && (rowClickedIdx < _rowsCount))
            {
                var clickedRow = _dataGridView.Rows[rowClickedIdx];
            }

            // Use previously selected rows.
            var selectedRows = new List<DataGridViewRow>();
            if (_selectedRowsIdx != null && _selectedRowsIdx.Count > 0)
            {
                foreach (int row in _selectedRowsIdx)
                {
                    // Skips indices beyond the current row count.
                    if (row >= 0 && row < _rowsCount)
                    {
                        selectedRows.Add(_dataGridView.Rows[row]);
                    }
                }
            }

            if (selectedRows.Count > 0)
            {
                bool isGroupRow = IsGroupRow(selectedRows[0]);
                bool isInheritedRow = IsInheritedRow(selectedRows[0]);
                
                // Example: two group rows where only one is inherited gives false here, so rename
                // and delete stay disabled.
                bool allRowsHaveSameInheritance = true;
                for (int i = 1; i < selectedRows.Count; ++i)
                {
                    if (IsInheritedRow(selectedRows[i]) != isInheritedRow)
                    {
                        allRowsHaveSameInheritance = false;
                        break;
                    }
                }
                
                _renameGroupToolStripMenuItem.Enabled = isGroupRow && allRowsHaveSameInheritance && !isInheritedRow && selectedRows.Count == 1;
                _deleteGroupToolStripMenuItem.Enabled = isGroupRow && allRowsHaveSameInheritance && !isInheritedRow;
                _removePropertyToolStripMenuItem.Enabled = !isGroupRow && allRowsHaveSameInheritance && !isInheritedRow;
            }
            else
            {
                _renameGroupToolStripMenuItem.Enabled = false;
                _deleteGroupToolStripMenuItem.Enabled = false;
                _removePropertyToolStripMenuItem.Enabled = false;
            }

            // The click handlers read the target rows from the menu's Tag; their order follows the
            // set's enumeration, not the grid order.
            _groupContextMenuStrip.Tag = selectedRows;
            _groupContextMenuStrip.Show(_dataGridView, location);
        }

        /// <summary>
        /// Centers the add-tab form on the given screen point and adds the tab only when the form
        /// returns OK.
        /// </summary>
        private void ShowAddTabForm(Point location)
        {
            var form = new AddTabForm(_paletteConfigHandler, _category, _classConfig.ClassName);
            int x = location.X - form.Width / 2;
            int y = location.Y - form.Height / 2;
            form.Location = new Point(x, y);

            var result = form.ShowDialog();
            if (result == DialogResult.OK)
            {
                AddNewTab(form.TabName, form.GroupName);
            }
        }

        /// <summary>
        /// The same three handlers are removed by UnregisterTabEvents, which Clear calls before
        /// headers are discarded.
        /// </summary>
        private void RegisterTabEvents(VerticalTabHeaderControl tabControl)
        {
            if (tabControl == null)
            {
                return;
            }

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

        /// <summary>
        /// Scrolls the tab strip up by 50 pixels by moving the flow panel, stopping when its bottom
        /// reaches the top of the button strip. Example: client height 350 and buttons 40 leave
        /// 310; a strip 500 high has a lower bound of 310 - 500 = -190, so a move from -150 to -200
        /// is clamped to -190.
        /// </summary>
        private void MoveTabsUp()
        {
            int tabsPanelHeight = _tabsFlowLayoutPanel.Height;
            int tabsPanelButtonsHeight = _tabsPanel.ClientSize.Height - _tabsButtonsTableLayoutPanel.Height;

            int newYTabsPanel = Math.Max(_tabsFlowLayoutPanel.Location.Y - 50, tabsPanelButtonsHeight - tabsPanelHeight);
            _tabsFlowLayoutPanel.Location = new Point(_tabsFlowLayoutPanel.Location.X, newYTabsPanel);
        }

        /// <summary>
        /// Scrolls the tab strip down by 50 pixels, never past Y = 0 where its first tab is at the
        /// top.
        /// </summary>
        private void MoveTabsDown()
        {
            int newYTabsPanel = Math.Min(_tabsFlowLayoutPanel.Location.Y + 50, 0);
            _tabsFlowLayoutPanel.Location = new Point(_tabsFlowLayoutPanel.Location.X, newYTabsPanel);
        }

        /// <summary>
        /// Puts the first tab back at the top; SetClassConfiguration calls this after rebuilding
        /// the headers.
        /// </summary>
        private void ResetTabsLocation()
        {
            _tabsFlowLayoutPanel.Location = new Point(0, 0);
        }

        /// <summary>
        /// Shows the scroll buttons only when the tabs do not fit. While the buttons are visible
        /// the room excludes their height, and while hidden it is the full client height. Example:
        /// client height 350 and buttons 40: visible buttons are hidden once the tabs are 310 or
        /// less, and hidden buttons appear only when the tabs exceed 350. It runs from the flow
        /// panel's SizeChanged event.
        /// </summary>
        private void HandleTabsPanelSizeChanged()
        {
            var tabsPanelHeight = _tabsFlowLayoutPanel.Height;
            var tabsPanelButtonsHeight = _tabsButtonsTableLayoutPanel.Visible ? _tabsButtonsTableLayoutPanel.Height : 0;
            var maxTabsAvailableHeight = _tabsPanel.ClientSize.Height - tabsPanelButtonsHeight;

            if (_tabsButtonsTableLayoutPanel.Visible && tabsPanelHeight <= maxTabsAvailableHeight)
            {
                _tabsButtonsTableLayoutPanel.Visible = false;
            }
            else if (!_tabsButtonsTableLayoutPanel.Visible && tabsPanelHeight > maxTabsAvailableHeight)
            {
                _tabsButtonsTableLayoutPanel.Visible = true;
            }
        }

        /// <summary>
        /// Scans the grid upward and returns the bottom-most group, or null when there are no group
        /// rows; a drop on empty grid space goes to this group.
        /// </summary>
        private GroupDefinition GetLastGroup()
        {
            for (int i = _dataGridView.RowCount - 1; i >= 0; i--)
            {
                DataGridViewRow row = _dataGridView.Rows[i];
                if (row.Tag is GridRow gridRow && gridRow.RowType == RowTypes.Group)
                {
                    return gridRow.Tag as GroupDefinition;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds where a property dropped at the cursor should go. Empty space gives the last group
        /// and InvalidIdx (append); a group row gives that group at index 0. For a property row,
        /// the code walks up counting property rows until it meets a group, which gives the
        /// property's index within the group, then adds one when the cursor is in the row's lower
        /// half. Example: group G at row 3 with properties at rows 4 to 6; the lower half of row 5
        /// gives 1 + 1 = 2, and the lower half of row 6 gives InvalidIdx because it is the last
        /// property. A property at row 0 has no group above it, so groupDef stays null.
        /// </summary>
        private void DetermineGroupAndPropertyUnderCursorForPropertyOperation(out GroupDefinition groupDef, out int propertyIndex)
        {
            groupDef = null;
            propertyIndex = InvalidIdx;

            // Screen coordinates.
            Point cursorLocation = Cursor.Position;
            
            // DataGrid coordinates.
            Point cursorLocationDataGrid = _dataGridView.PointToClient(Cursor.Position);

            // HitTest gives -1 when the point is not over a row.
            int minIdx = _dataGridView.HitTest(cursorLocationDataGrid.X, cursorLocationDataGrid.Y).RowIndex;
            if (minIdx < 0)
            {
                // No row under the cursor, so get last group
                groupDef = GetLastGroup();
                propertyIndex = InvalidIdx;
                return;
            }

            if (minIdx >= 0 && minIdx < _dataGridView.Rows.Count)
            {
                DataGridViewRow row = _dataGridView.Rows[minIdx];
                if (row.Tag is GridRow gridRow)
                {
                    if (gridRow.RowType == RowTypes.Group)
                    {
                        groupDef = gridRow.Tag as GroupDefinition;
                        propertyIndex = 0;
                    }
                    else if (gridRow.RowType == RowTypes.Property)
                    {
                        int propIdx = 0;
                        if (minIdx > 0)
                        {
                            // Iterate rows backward to get the preceding group
                            for (int i = minIdx - 1; i >= 0; i--)
                            {
                                DataGridViewRow r = _dataGridView.Rows[i];

                                if (r.Tag is GridRow gRow)
                                {
                                    if (gRow.RowType == RowTypes.Group)
                                    {
                                        // Found a group as the closest row above this property. 
                                        groupDef = (GroupDefinition)gRow.Tag;
                                        propertyIndex = propIdx;

                                        // Check if the cursor is within the bounds of the property row. If it is on the top half,
                                        // use the property, if it is on the bottom half, we use subsequent index in the group.
                                        Rectangle rowRectangle = _dataGridView.GetRowDisplayRectangle(minIdx, false);
                                        // The row rectangle is in grid client coordinates, so its
                                        // corner is converted to screen coordinates to compare
                                        // with the screen cursor position.
                                        var screenRowRect = _dataGridView.PointToScreen(rowRectangle.Location);

                                        if (cursorLocation.Y > screenRowRect.Y + (rowRectangle.Height / 2))
                                        {
                                            // Past the last property there is no next index, so
                                            // the drop becomes an append instead of an
                                            // out-of-range position.
                                            if (propertyIndex < groupDef.Properties.Count - 1)
                                            {
                                                propertyIndex++;
                                            }
                                            else
                                            {
                                                // Property at index is the last in the group, add to the end
                                                propertyIndex = InvalidIdx;
                                            }
                                        }

                                        break;
                                    }
                                }

                                propIdx++;
                            }
                        }
                    }
                }
            }
        }

        // Determine the index of the group where the dragged row has to be dropped.
        private int DetermineDropIndexForGroupReorder()
        {
            // InvalidIdx is returned for empty grid space and means the dragged groups are
            // appended at the end.
            int newIndex = InvalidIdx;

            // Screen coordinates.
            Point cursorLocation = Cursor.Position;

            // DataGrid coordinates.
            Point cursorLocationDataGrid = _dataGridView.PointToClient(Cursor.Position);

            int rowIdx = _dataGridView.HitTest(cursorLocationDataGrid.X, cursorLocationDataGrid.Y).RowIndex;
            if (rowIdx < 0)
            {
                return newIndex;
            }

            if (rowIdx >= 0 && rowIdx < _dataGridView.Rows.Count)
            {
                DataGridViewRow row = _dataGridView.Rows[rowIdx];
                if (row.Tag is GridRow gridRow)
                {
                    if (gridRow.RowType == RowTypes.Group)
                    {
                        // A group row maps to its position among group rows; the lower half of the
                        // row moves the target just past it. Example: groups G0, G1, G2 and the
                        // cursor on G1's lower half gives 2.
                        newIndex = GetGroupPosition(gridRow.Name);
                        
                        // Check if the cursor is within the bounds of the group row. If it is on the top half,
                        // use the group index, if it is on the bottom half, we use subsequent index in the groups container.
                        Rectangle rowRectangle = _dataGridView.GetRowDisplayRectangle(rowIdx, false);
                        var screenRowRect = _dataGridView.PointToScreen(rowRectangle.Location);

                        if (cursorLocation.Y > screenRowRect.Y + (rowRectangle.Height / 2))
                        {
                            if (newIndex < GetGroupsCount())
                            {
                                newIndex++;
                            }
                            else
                            {
                                // Group at index is the last in the Tab, add to the end
                                newIndex = InvalidIdx;
                            }
                        }
                    }
                    else if (gridRow.RowType == RowTypes.Property)
                    {
                        // Add index after the group the property belongs to.
                        newIndex = GetGroupPosition(gridRow.OwnerGroupName);
                        newIndex++;
                    }
                }
            }

            return newIndex;
        }

        // Determine the index of the tab where the dragged tab has to be dropped. Returns null if the dragged tab is not found.
        private int? DetermineDropIndexForTabReorder(VerticalTabHeaderControl tabControl, string draggedTabName)
        {
            // Finds the dragged tab by name and the target by reference; moving down inserts after
            // the target and moving up or in place inserts at the target. Example: tabs A, B, C,
            // D; dropping A on C gives 3, and dropping D on B gives 1.
            int draggedTabIdx = InvalidIdx;
            int? newIndex = null;

            for (int i = 0; i < _tabControls.Count; i++)
            {
                if (_tabControls[i].TabName == draggedTabName)
                {
                    draggedTabIdx = i;
                    break;
                }
            }

            if (draggedTabIdx == InvalidIdx)
            {
                return null;
            }

            // Stays null when the target header is not in _tabControls, and the caller then leaves
            // the order unchanged.
            for (int i = 0; i < _tabControls.Count; i++)
            {
                if (_tabControls[i] == tabControl)
                {
                    newIndex = i;

                    // When moving a tab downwards, insert it after the target tab.
                    if (draggedTabIdx < i)
                    {
                        newIndex = i + 1;
                    }

                    break;
                }
            }

            return newIndex;
        }

        // Returns the position of the group within the list of Tabs. Returns 'InvalidIdx' if not found.
        private int GetGroupPosition(string groupName)
        {
            // Counts group rows up to and including the first one with the given name. Example:
            // groups X, Y, Z and name Y gives 1. With no match the loop runs to the end, so the
            // result is the last group's position, or InvalidIdx only when there are no group
            // rows.
            int groupPos = InvalidIdx;
            for (int i = 0; i < _dataGridView.RowCount; ++i)
            {
                DataGridViewRow row = _dataGridView.Rows[i];
                if (row.Tag is GridRow gridRow && gridRow.RowType == RowTypes.Group)
                {
                    groupPos++;
                    if (gridRow.Name == groupName)
                    {
                        break;
                    }
                }
            }
            return groupPos;
        }

        // Returns total number of existing groups.
        private int GetGroupsCount()
        {
            // Counts group rows in the grid, so it is 0 when ShowGroups is off.
            int groupCount = 0;
            for (int i = 0; i < _dataGridView.RowCount; ++i)
            {
                DataGridViewRow row = _dataGridView.Rows[i];
                if (row.Tag is GridRow gridRow && gridRow.RowType == RowTypes.Group)
                {
                    groupCount++;
                }
            }
            return groupCount;
        }

        /// <summary>
        /// Replaces all grid rows with the given list; the selection is reset because its indices
        /// refer to the old rows. Rows are added visible, and ShowRows then applies colors and
        /// hides properties of collapsed groups.
        /// </summary>
        private void SetRows(List<GridRow> propertyRows)
        {
            _dataGridView.Rows.Clear();
            ResetRowsSelection();

            // Set before adding so ShowRows and the index checks cover exactly the new rows.
            _rowsCount = propertyRows.Count;
            for (int i = 0; i < _rowsCount; i++)
            {
                AddDataGridViewRow(propertyRows[i], true);
            }

            ShowRows();
        }

        /// <summary>
        /// Out-of-range indices, including InvalidIdx, count as not a group.
        /// </summary>
        private bool IsGroupRow(int rowIdx) => IsGroupRow(rowIdx >= 0 && rowIdx < _rowsCount ? _dataGridView.Rows[rowIdx] : null);

        private bool IsGroupRow(DataGridViewRow row)
        {
            if (row == null)
            {
                return false;
            }

            GridRow gridRow = row.Tag as GridRow;
            return gridRow != null && gridRow.RowType == RowTypes.Group;
        }

        /// <summary>
        /// A row without a GridRow tag counts as not inherited.
        /// </summary>
        private bool IsInheritedRow(DataGridViewRow row)
        {
            if (row == null)
            {
                return false;
            }

            GridRow gridRow = row.Tag as GridRow;
            return gridRow != null && gridRow.IsInherited;
        }

        // Renames the group via form.
        private void RenameGroup(DataGridViewRow groupRow, Point groupFormLocation)
        {
            // The context menu already limits rename to one non-inherited group row; this repeats
            // the check for any other caller.
            if (groupRow == null || !IsGroupRow(groupRow) || IsInheritedRow(groupRow))
            {
                // Sanity check.
                return;
            }

            GridRow gridRow = groupRow.Tag as GridRow;
            if (gridRow == null)
            {
                return;
            }

            // The form starts with the shown name, while the handler is given the row's Name;
            // SelectTab makes both equal for group rows.
            var groupForm = new AddGroupForm(_category, _classConfig.ClassName, ActiveTabName, _paletteConfigHandler)
            {
                OldGroupName = gridRow.DisplayName,
            };
            groupForm.Location = groupFormLocation;
            if (groupForm.ShowDialog() == DialogResult.OK)
            {
                string oldGroupName = gridRow.Name;
                string newGroupName = groupForm.NewGroupName;
                
                try
                {
                    _paletteConfigHandler.RenameGroup(_category, _classConfig.ClassName, ActiveTabName, oldGroupName, newGroupName);
                    // Reload shows the renamed group; failures are shown and logged and the grid
                    // is left as it was.
                    UpdateCurrentTab();
                }
                catch (PTException ex)
                {
                    GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                    Log.Error(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                    Log.Error(ex.Message, ex);
                }
            }
        }
        
        // Adds new group via the form.
        private void AddGroup(Point groupFormLocation)
        {
            // Creates a group in the active tab from the name entered in the form; a blank name
            // adds nothing.
            var groupForm = new AddGroupForm(_category, _classConfig.ClassName, ActiveTabName, _paletteConfigHandler);
            groupForm.Location = groupFormLocation;
            if (groupForm.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string newGroupName = groupForm.NewGroupName;
                    if (!string.IsNullOrWhiteSpace(newGroupName))
                    {
                        _paletteConfigHandler.AddNewGroup(_category, _classConfig.ClassName, ActiveTabName, newGroupName);
                        // After the reload the grid rows are new, so the new group is found again
                        // by name before it is made current.
                        UpdateCurrentTab();

                        // Select the newly created group.
                        DataGridViewRow newRow = FindGroupRow(newGroupName);
                        if (newRow != null)
                        {
                            _dataGridView.CurrentCell = newRow.Cells[(int)GridColumns.PropertyName];
                        }
                    }
                }
                catch (PTException ex)
                {
                    GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                    Log.Error(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                    Log.Error(ex.Message, ex);
                }
            }
        }

        // Returns the grid row for the given group name. 
        private DataGridViewRow FindGroupRow(string groupName)
        {
            // Returns the first group row with this name, or null.
            foreach (DataGridViewRow row in _dataGridView.Rows)
            {
                if (row.Tag is GridRow gridRow && gridRow.RowType == RowTypes.Group && gridRow.Name == groupName)
                {
                    return row;
                }
            }

            return null;
        }

        // Returns the grid row for the given group and property.
        private DataGridViewRow FindPropertyRow(string groupName, Property property)
        {
            // Only property rows owned by the named group are compared, so a property with the
            // same object in another group is not returned.
            foreach (DataGridViewRow row in _dataGridView.Rows)
            {
                if (row.Tag is GridRow gridRow && gridRow.RowType == RowTypes.Property && gridRow.OwnerGroupName == groupName)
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
        
        // Returns the list of rows tied to the group at the index. The indexes of rows are returned, not the row objects themselves.
        private List<int> GetRowsInGroup(int groupRowIdx, bool includeCurrent)
        {
            if (!includeCurrent)
            {
                return new List<int>();
            }
            
            return new List<int>{groupRowIdx};
        }

        /// <summary>
        /// Flips a group row between collapsed and expanded, stores the new state when the control
        /// is writable and configured, and redraws. In read-only mode the change lives only in the
        /// row's GridRow copy, so the next rebuild from the configuration brings back the stored
        /// state.
        /// </summary>
        private void ToggleExpandCollapseGroup(int rowClickedIdx)
        {
            if (rowClickedIdx < 0 || rowClickedIdx >= _rowsCount)
            {
                // Sanity check.
                return;
            }

            DataGridViewRow row = _dataGridView.Rows[rowClickedIdx];
            if (!(row.Tag is GridRow gridRow) || (gridRow.RowType != RowTypes.Group))
            {
                return;
            }
            
            gridRow.IsCollapsed = !gridRow.IsCollapsed;
            if (_paletteConfigHandler != null && !IsReadOnly)
            {
                _paletteConfigHandler.SetGroupCollapsedStatus(_category, _classConfig.ClassName, ActiveTabName, gridRow.Name, gridRow.IsCollapsed);
            }

            // Updates the arrow image and tag of this row only; ShowRows then hides or shows the
            // property rows beneath it.
            ConfigureRow(row, gridRow, true);
            ShowRows();
        }

        /// <summary>
        /// Builds copies of the dragged rows, with IsInherited cleared, for DropRows on another
        /// control. Indices are sorted first so rows arrive in grid order rather than the set's
        /// order; indices beyond the current rows are skipped.
        /// </summary>
        private List<GridRow> GetDraggedRows()
        {
            _draggedRowsIdx.Sort();
            var draggedRows = new List<GridRow>();

            foreach (int rowIdx in _draggedRowsIdx)
            {
                if (rowIdx >= 0 && rowIdx < _rowsCount)
                {
                    if (_dataGridView.Rows[rowIdx].Tag is GridRow gridRow)
                    {
                        var clonedRow = new GridRow(gridRow)
                        {
                            IsInherited = false,
                        };

                        draggedRows.Add(clonedRow);
                    }
                }
            }

            return draggedRows;
        }

        // Processes reordering rows - move groups and/or properties within the tab.
        private void ReorderRows(List<int> draggedRowIndexes)
        {
            if (draggedRowIndexes == null || draggedRowIndexes.Count == 0)
            {
                return;
            }

            if (_paletteConfigHandler == null)
            {
                return;
            }

            // Sorting puts the lowest index first, which both fixes the processing order and
            // decides whether this is a group or a property move.
            draggedRowIndexes.Sort();

            // Only the first row's type is checked; each branch then ignores rows of the other
            // type.
            bool isGroupRow = IsGroupRow(draggedRowIndexes[0]);

            // Update data store (and reload tab)
            try
            {
                if (!isGroupRow)
                {
                    // Manipulating properties

                    GroupDefinition groupDef;
                    int propertyIndex;
                    // Same target search as DropRows; an early return still reaches the reload in
                    // finally.
                    DetermineGroupAndPropertyUnderCursorForPropertyOperation(out groupDef, out propertyIndex);
                    if (groupDef == null)
                    {
                        return;
                    }

                    // Advances after each moved property so the next one goes right after it and
                    // the drag order is kept.
                    var propIdx = propertyIndex;

                    foreach(int rowIdx in draggedRowIndexes)
                    {
                        var gridRow = _dataGridView.Rows[rowIdx].Tag as GridRow;
                        if (gridRow != null && gridRow.RowType == RowTypes.Property)
                        {
                            var prop = gridRow.Tag as Property;
                            if (prop == null)
                            {
                                continue;
                            }
                            
                            // Moving properties inside the same Group - REORDER.
                            if (gridRow.OwnerGroupName == groupDef.Name)
                            {
                                int sourcePropIdx = groupDef.Properties.FindPropertyIndex(prop);
                                // When the property already sits at the target nothing moves, but
                                // the order is still written back below.
                                if ((sourcePropIdx != -1) && (sourcePropIdx != propIdx))
                                {
                                    groupDef.Properties.RemoveAt(sourcePropIdx);
                                    if (propIdx >= 0 && propIdx <= groupDef.Properties.Count)
                                    {
                                        // Removing the source shifts later items down by one, so a
                                        // target below the source is inserted one position
                                        // earlier.
                                        if (propIdx < sourcePropIdx)
                                        {
                                            groupDef.Properties.Insert(propIdx, prop.Clone());
                                        }
                                        else if (propIdx > sourcePropIdx)
                                        {                                     
                                            groupDef.Properties.Insert(propIdx - 1, prop.Clone());
                                        }    
                                    }
                                    else
                                    {
                                        // To the end.
                                        groupDef.Properties.Add(prop.Clone());
                                    }

                                    if (propIdx >= 0)
                                    {
                                        // Can accumulate only if the index is not -1,
                                        // otherwise we're adding to the end, which is what we want.
                                        propIdx++;
                                    }
                                }

                                // The full order of the group is sent after each moved property.
                                _paletteConfigHandler.SetGroupPropertiesOrder(_category,
                                                                              _classConfig.ClassName,
                                                                              ActiveTabName,
                                                                              groupDef.Name,
                                                                              groupDef.Properties);
                            }
                            // Drag from one group and drop onto another group.
                            else if (!prop.IsInherited)
                            {
                                // Only non-inherited properties are moved between groups.
                                try
                                {
                                    var clonedProp = prop.Clone();
                                    clonedProp.IsInherited = false;

                                    _paletteConfigHandler.AddNewProperty(_category,
                                                                         _classConfig.ClassName,
                                                                         ActiveTabName,
                                                                         groupDef.Name,
                                                                         clonedProp,
                                                                         propIdx);
                                    if (propIdx >= 0)
                                    {
                                        propIdx++;
                                    }

                                    // Remove the property from the source group.
                                    _paletteConfigHandler.DeleteProperty(_category,
                                                                         _classConfig.ClassName,
                                                                         ActiveTabName,
                                                                         gridRow.OwnerGroupName,
                                                                         prop);
                                }
                                catch (PTException ex)
                                {
                                    GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                                    Log.Error(ex.Message, ex);
                                }
                                catch (Exception ex)
                                {
                                    GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                                    Log.Error(ex.Message, ex);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Manipulating groups

                    // Drag and drop intraTab level - REORDER.
                    // Moving group(s) to a different place within the Tab.
                    // We're dealing here with class level drag and drop.
                    int dropIndex = DetermineDropIndexForGroupReorder();

                    int groupInsertionIdx = dropIndex;
                    foreach (int rowIdx in draggedRowIndexes)
                    {
                        var gridRow = _dataGridView.Rows[rowIdx].Tag as GridRow;
                        if (gridRow != null && gridRow.RowType == RowTypes.Group)
                        {
                            var groupDef = gridRow.Tag as GroupDefinition;
                            if (groupDef == null)
                            {
                                continue;
                            }
                            
                            if (dropIndex == InvalidIdx)
                            {
                                // Simplest case - just add to the end.
                                _paletteConfigHandler.SetGroupOrder(_category, _classConfig.ClassName, ActiveTabName, groupDef.Name, dropIndex);
                            }
                            else
                            {
                                // Groups go to consecutive positions from the drop index; dropping
                                // X and Y at 1 sends X to 1 and Y to 2.
                                _paletteConfigHandler.SetGroupOrder(_category, _classConfig.ClassName, ActiveTabName, groupDef.Name, groupInsertionIdx);
                                groupInsertionIdx++;
                            }
                        }
                    }
                }
            }
            catch (PTException ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                // Reloads the tab whether the move succeeded, failed or returned early, so the
                // grid always matches the store.
                UpdateCurrentTab();
            }
        }

        /// <summary>
        /// Rebuilds the active tab from the re-resolved configuration while keeping the scroll
        /// position and current row. Both are restored by index, not by row, so after rows are
        /// removed or inserted above them they can land on a different row. An index is restored
        /// only if it still exists and is visible, for example not a property under a group that is
        /// now collapsed.
        /// </summary>
        private void UpdateCurrentTab()
        {
            int firstVisibleRowIndex = _dataGridView.FirstDisplayedScrollingRowIndex;
            int oldCurrentRowIndex = InvalidIdx;
            if (_dataGridView.CurrentCell != null)
            {
                oldCurrentRowIndex = _dataGridView.CurrentCell.RowIndex;
            }

            if (_paletteConfigHandler != null)
            {
                _classConfig = _paletteConfigHandler.GetResolvedClassConfiguration(_category, _classConfig.ClassName);
            }

            // With no active tab this only deactivates the headers and leaves the rows unchanged.
            SelectTab(_activeTab);

            // restore before state
            if (firstVisibleRowIndex >= 0 && firstVisibleRowIndex < _dataGridView.RowCount && _dataGridView.Rows[firstVisibleRowIndex].Visible)
            {
                _dataGridView.FirstDisplayedScrollingRowIndex = firstVisibleRowIndex;
            }

            if (oldCurrentRowIndex >= 0 && oldCurrentRowIndex < _dataGridView.Rows.Count && _dataGridView.Rows[oldCurrentRowIndex].Visible)
            {
                _dataGridView.CurrentCell = _dataGridView.Rows[oldCurrentRowIndex].Cells[(int)GridColumns.PropertyName];
            }
        }

        /// <summary>
        /// Updates an existing row in place with the same presentation rules as AddDataGridViewRow:
        /// a bold style and expand or collapse arrow for groups, and a leading "*" on inherited
        /// names. The tag is replaced by a fresh GridRow copy, so the collapse flag set by the
        /// caller is kept in the row.
        /// </summary>
        private void ConfigureRow(DataGridViewRow row, GridRow gridRow, bool isVisible)
        {
            Bitmap groupImage = null;
            if (gridRow.RowType == RowTypes.Group)
            {
                // A collapsed group shows the expand image and an expanded one the collapse image,
                // so the arrow shows what a click will do.
                groupImage = gridRow.IsCollapsed
                    ? PlantToolsResources.ExpandGroup
                    : PlantToolsResources.CollapseGroup;

                row.DefaultCellStyle = _groupCellStyle;
            }

            string nameDisplay = gridRow.DisplayName;
            if (gridRow.IsInherited)
            {
                nameDisplay = "*" + nameDisplay;
            }
            
            row.Cells[(int)GridColumns.PropertyName].Value = nameDisplay;
            row.Cells[(int)GridColumns.GroupImage].Value = groupImage;
            row.ReadOnly = true;
            row.Visible = isVisible;

            row.Tag = new GridRow(gridRow);
        }

        /// <summary>
        /// Appends one row holding the name, an empty middle cell and the group image, and tags it
        /// with a copy of the GridRow. Rows are read-only because all edits go through menus and
        /// drag and drop.
        /// </summary>
        private void AddDataGridViewRow(GridRow gridRow, bool isVisible)
        {
            Bitmap groupImage = null;
            if (gridRow.RowType == RowTypes.Group)
            {
                groupImage = gridRow.IsCollapsed
                    ? PlantToolsResources.ExpandGroup
                    : PlantToolsResources.CollapseGroup;
            }

            string nameDisplay = gridRow.DisplayName;
            if (gridRow.IsInherited)
            {
                nameDisplay = "*" + nameDisplay;
            }

            var index = _dataGridView.Rows.Add(nameDisplay, null, groupImage);
            DataGridViewRow row = _dataGridView.Rows[index];
            row.ReadOnly = true;
            row.Visible = isVisible;

            if (gridRow.RowType == RowTypes.Group)
            {
                row.DefaultCellStyle = _groupCellStyle;
            }

            // Must clone again since the instance may get changed upstream after this process, resulting in arbitrary errors.
            row.Tag = new GridRow(gridRow);
        }

        /// <summary>
        /// Repaints every data row and sets which rows are visible. Colors come from the skin,
        /// falling back to white background, light gray group rows and black text; selected rows
        /// use the system highlight colors and hidden properties get gray text. Visibility follows
        /// the nearest group above: rows G1 (collapsed), P1, P2, G2 (expanded), P3 leave P1 and P2
        /// hidden and P3 shown, and properties above any group stay visible.
        /// </summary>
        private void ShowRows()
        {
            _dataGridView.SuspendLayout();

            Color bgColor = Color.Empty, fgColor = Color.Empty, propGroupBgColor = Color.Empty;
            // Skin colors are looked up once per repaint instead of once per row.
            bool hasSkinColors = SkinColorHelper.TryGetSkinColors(out bgColor, out fgColor, out propGroupBgColor);
            var plainConfigColor = hasSkinColors && !bgColor.IsEmpty ? bgColor : Color.White;
            var propGroupConfigColor = hasSkinColors && !propGroupBgColor.IsEmpty ? propGroupBgColor : Color.LightGray;
            var plainConfigFontColor = hasSkinColors && !fgColor.IsEmpty ? fgColor : Color.Black;

            bool allRowsAreCollapsed = false;

            // Assign background color to each cell per row
            for (int i = 0; i < _rowsCount; i++)
            {
                DataGridViewRow row = _dataGridView.Rows[i];

                GridRow gridRow = row.Tag as GridRow;
                bool isGroup = gridRow != null && gridRow.RowType == RowTypes.Group;
                bool isGroupCollapsed = gridRow != null && gridRow.RowType == RowTypes.Group && gridRow.IsCollapsed;

                Color backgroundColor;
                Color foreColor;

                // For the selected rows, leave default coloring. Otherwise use configured colors.
                if (_selectedRowsIdx.Contains(i))
                {
                    backgroundColor = SystemColors.Highlight;
                    foreColor = SystemColors.HighlightText;
                }
                else
                {
                    backgroundColor = isGroup ? propGroupConfigColor : plainConfigColor;

                    if (isGroup)
                    {
                        foreColor = plainConfigFontColor;
                    }
                    else
                    {
                        if (gridRow != null && !gridRow.VisibleProperty)
                        {
                            foreColor = Color.Gray;
                        }
                        else
                        {
                            foreColor = plainConfigFontColor;
                        }
                    }
                }

                // The cell style's colors take precedence over the row's default style, so group
                // rows keep their bold font while getting these colors.
                foreach (DataGridViewCell cell in _dataGridView.Rows[i].Cells)
                {
                    cell.Style.BackColor = backgroundColor;
                    cell.Style.ForeColor = foreColor;
                }

                // Remembers the state of the latest group, which applies to every following
                // property row until the next group row.
                if (isGroup)
                {
                    allRowsAreCollapsed = isGroupCollapsed;
                }
                else
                {
                    row.Visible = !allRowsAreCollapsed;
                }
            }

            // Clean DataGridView rows exceeding total rows count
            for (int row = _rowsCount; row < _dataGridView.Rows.Count; row++)
            {
                _dataGridView.Rows[row].Visible = false;
                _dataGridView.Rows[row].Tag = null;
            }

            _dataGridView.ResumeLayout();
        }

        // Returns DataGridView row index under cursor or 'InvalidIdx' if over empty area.
        private int GetIndexOfRowUnderCursor()
        {
            // DataGrid coordinates.
            Point cursorLocationDataGrid = _dataGridView.PointToClient(Cursor.Position);
            // HitTest returns -1 when the cursor is not over a row.
            return _dataGridView.HitTest(cursorLocationDataGrid.X, cursorLocationDataGrid.Y).RowIndex;
        }

        // Returns DataGridView column index under cursor or 'InvalidIdx'.
        private int GetIndexOfColumnUnderCursor()
        {
            // DataGrid coordinates.
            Point cursorLocationDataGrid = _dataGridView.PointToClient(Cursor.Position);
            return _dataGridView.HitTest(cursorLocationDataGrid.X, cursorLocationDataGrid.Y).ColumnIndex;
        }

        // Resets DataGridView rows selection and the pivot.
        private void ResetRowsSelection()
        {
            // Called on every SetRows, so a rebuilt grid starts with nothing selected and no Shift
            // anchor.
            _selectedRowsIdx.Clear();
            _selectionPivotRowIdx = InvalidIdx;
        }

        // The reason for processing on both mouse button down and up is to enable selecting more than one group simultaneously.
        private void UpdateRowsSelection(int rowClickedIdx, bool isMouseUp)
        {
            // Invalid index - clicked in empty space in the table, reset selection.
            if (rowClickedIdx < 0 || rowClickedIdx >= _rowsCount)
            {
                ResetRowsSelection();
            }
            else if (((Control.ModifierKeys & Keys.Shift) == Keys.Shift))
            {
                // Shift down
                if (!isMouseUp)
                {
                    _selectedRowsIdx.Clear();
                    // A valid anchor gives a range between the anchor and the clicked row,
                    // filtered to the type of the upper end of the range, which may be the anchor
                    // rather than the clicked row. Example: anchor 5 on a property and a click on
                    // group row 1 select only the group rows in 1..5.
                    if (_selectionPivotRowIdx >= 0 && _selectionPivotRowIdx < _rowsCount)
                    {

                        int startIdx = Math.Min(rowClickedIdx, _selectionPivotRowIdx);
                        int endIdx = Math.Max(rowClickedIdx, _selectionPivotRowIdx);
                        bool isGroupRow = IsGroupRow(startIdx);
                        
                        for (int i = startIdx; i <= endIdx; ++i)
                        {
                            if (isGroupRow && !IsGroupRow(i))
                            {
                                // If user clicks on a group row, then add only group rows to selection.
                                continue;
                            }

                            if (!isGroupRow && IsGroupRow(i))
                            {
                                // If user clicks on a property row, then add only property rows to selection.
                                continue;
                            }

                            _selectedRowsIdx.Add(i);
                        }
                    }
                    else
                    {
                        // _selectionPivotRowIdx can be set to no longer valid, so just select the current row.
                        _selectedRowsIdx.Add(rowClickedIdx);
                    }

                    // Do not update the pivot.
                }
            }
            else if (((Control.ModifierKeys & Keys.Control) == Keys.Control))
            {
                // Ctrl down
                if (!isMouseUp)
                {
                    // Update the pivot row selection.
                    if (_selectedRowsIdx.Contains(rowClickedIdx))
                    {
                        // Ctrl on a selected row deselects it; the anchor cleared here is then set
                        // to the clicked row after the branch.
                        _selectedRowsIdx.ExceptWith(GetRowsInGroup(rowClickedIdx, true));
                        _selectionPivotRowIdx = InvalidIdx;
                    }
                    else
                    {
                        // Special case: if a mix of groups and properties are selected and the current row is of a different type
                        // than previously selected, then deselect all previously selected rows, and select from the current row. 
                        bool isGroupRow = IsGroupRow(rowClickedIdx);
                        bool isPartiallySelectedGroup = false;
                        
                        if (isGroupRow)
                        {
                            foreach (var row in _selectedRowsIdx)
                            {
                                if (!IsGroupRow(row))
                                {
                                    isPartiallySelectedGroup = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            foreach (var row in _selectedRowsIdx)
                            {
                                if (IsGroupRow(row))
                                {
                                    isPartiallySelectedGroup = true;
                                    break;
                                }
                            }
                        }

                        // Adding a row of the other type discards the earlier selection, so the
                        // selection stays all groups or all properties, which ShowGroupContextMenu
                        // relies on.
                        if (isPartiallySelectedGroup)
                        {
                            _selectedRowsIdx.Clear();
                            _selectedRowsIdx.Add(rowClickedIdx);
                        }
                        else
                        {
                            _selectedRowsIdx.UnionWith(GetRowsInGroup(rowClickedIdx, true));
                        }
                    }

                    // After either Ctrl branch the clicked row becomes the Shift anchor.
                    _selectionPivotRowIdx = rowClickedIdx;
                }
            }
            else
            {
                // No buttons down
                if (isMouseUp)
                {
                    _selectedRowsIdx.Clear();
                    _selectedRowsIdx.UnionWith(GetRowsInGroup(rowClickedIdx, true));
                    _selectionPivotRowIdx = rowClickedIdx;
                }
                else
                {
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
        /// Euclidean distance truncated to an integer; (0,0) to (3,4) gives 5.
        /// </summary>
        private static int DistanceBetweenPoints(Point p1, Point p2)
        {
            return (int)Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));
        }
        #endregion

        #region "Event handlers"

        /// <summary>
        /// Rechecks whether the scroll buttons are needed whenever the tab strip's size changes,
        /// for example after tabs are added or removed.
        /// </summary>
        private void On_tabsFlowLayoutPanel_SizeChanged(object sender, EventArgs e)
        {
            HandleTabsPanelSizeChanged();
        }

        /// <summary>
        /// Hover color for the add and scroll labels: the skin's third color when set, otherwise
        /// GradientActiveCaption.
        /// </summary>
        private void On_tabsLabel_MouseEnter(object sender, EventArgs e)
        {
            if (sender is Label label)
            {
                Color bgColor = Color.Empty, fgColor = Color.Empty, btnColor = Color.Empty;
                label.BackColor = SkinColorHelper.TryGetSkinColors(out bgColor, out fgColor, out btnColor) && !btnColor.IsEmpty
                    ? btnColor
                    : SystemColors.GradientActiveCaption;
            }
        }

        /// <summary>
        /// Returns the label to the skin background, or SystemColors.Control when no skin color is
        /// set.
        /// </summary>
        private void On_tabsLabel_MouseLeave(object sender, EventArgs e)
        {
            if (sender is Label label)
            {
                Color defaultColor = Color.Empty, fgColor = Color.Empty, btnColor = Color.Empty;
                label.BackColor = SkinColorHelper.TryGetSkinColors(out defaultColor, out fgColor, out btnColor) && !defaultColor.IsEmpty
                    ? defaultColor
                    : SystemColors.Control;
            }
        }

        /// <summary>
        /// Opens the add-tab form centered on the add label's top-left corner in screen
        /// coordinates.
        /// </summary>
        private void On_addTabsLabel_Click(object sender, EventArgs e)
        {
            ShowAddTabForm(_addTabsLabel.PointToScreen(new Point(0, 0)));
        }

        /// <summary>
        /// The down label calls MoveTabsUp, which moves the strip upward and brings lower tabs into
        /// view.
        /// </summary>
        private void On_tabsDownLabel_Click(object sender, EventArgs e)
        {
            MoveTabsUp();
        }

        /// <summary>
        /// Each DoubleClick moves the strip two steps of 50 pixels.
        /// </summary>
        private void On_tabsDownLabel_DoubleClick(object sender, EventArgs e)
        {
            MoveTabsUp();
            MoveTabsUp();
        }

        /// <summary>
        /// The up label calls MoveTabsDown, which brings upper tabs back into view.
        /// </summary>
        private void On_tabsUpLabel_Click(object sender, EventArgs e)
        {
            MoveTabsDown();
        }

        private void On_tabsUpLabel_DoubleClick(object sender, EventArgs e)
        {
            MoveTabsDown();
            MoveTabsDown();
        }

        /// <summary>
        /// DisableTab already shows and logs handler errors; anything else thrown is ignored here.
        /// </summary>
        private void On_tabControl_CheckClicked(object sender, EventArgs e)
        {
            if (!(sender is VerticalTabHeaderControl tabControl))
            {
                return;
            }

            try
            {
                DisableTab(tabControl);
            }
            catch (Exception)
            {
                // Suppress exception because this control is not enabled
            }
        }

        /// <summary>
        /// Deleting a tab rebuilds the control from the resolved configuration.
        /// </summary>
        private void On_tabControl_CloseClicked(object sender, EventArgs e)
        {
            if (!(sender is VerticalTabHeaderControl tabControl))
            {
                return;
            }

            try
            {
                DeleteTab(tabControl);
            }
            catch (PTException ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Switching tabs only rebuilds the rows; the tab strip's scroll position is kept.
        /// </summary>
        private void On_tabControl_TabClicked(object sender, EventArgs e)
        {
            if (!(sender is VerticalTabHeaderControl tabControl))
            {
                return;
            }

            try
            {
                SelectTab(tabControl);
            }
            catch (PTException ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Renames each row stored in the menu's Tag, with the form at the menu's top-left on
        /// screen; the menu enables this only for a single group row.
        /// </summary>
        private void On_renameGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var groupRows = _groupContextMenuStrip.Tag as List<DataGridViewRow>;
                if (groupRows != null)
                {
                    foreach (var row in groupRows)
                    {
                        RenameGroup(row, _groupContextMenuStrip.PointToScreen(new Point(0, 0)));
                    }
                }
            }
            catch (PTException ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Deletes all group rows captured when the menu opened.
        /// </summary>
        private void On_deleteGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var groupRows = _groupContextMenuStrip.Tag as List<DataGridViewRow>;
                if (groupRows != null)
                {
                    DeleteGroups(groupRows);
                }
            }
            catch (PTException ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Adds a group to the active tab, with the form at the menu's top-left corner on screen.
        /// </summary>
        private void On_addGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem))
            {
                return;
            }
            try
            {
                AddGroup(_groupContextMenuStrip.PointToScreen(new Point(0, 0)));
            }
            catch (PTException ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Records the pressed row and point for a possible drag, then either toggles a group or
        /// updates the selection. A left click on a group's image column toggles collapse and does
        /// not change the selection. A right click first updates the selection, so a right click on
        /// an unselected row selects it, and opens the menu at the click point only when the grid
        /// is active.
        /// </summary>
        private void On_dataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseDownRowIdx = GetIndexOfRowUnderCursor();
            _mouseDownPoint = e.Location;

            int rowClickedIdx = GetIndexOfRowUnderCursor();
            int columnClickedIdx = GetIndexOfColumnUnderCursor();

            if (e.Button == MouseButtons.Left)
            {
                if (IsGroupRow(rowClickedIdx) && columnClickedIdx == (int)GridColumns.GroupImage)
                {
                    ToggleExpandCollapseGroup(rowClickedIdx);
                }
                else
                {
                    UpdateRowsSelection(rowClickedIdx, false);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                UpdateRowsSelection(rowClickedIdx, false);
                if (IsGridActive)
                {
                    ShowGroupContextMenu(e.Location, rowClickedIdx);
                }
            }
        }

        /// <summary>
        /// Also overwrites the stored row and point, then finishes a left-click selection; a
        /// release on a group's toggle image is ignored because the press already toggled it.
        /// </summary>
        private void On_dataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseDownRowIdx = GetIndexOfRowUnderCursor();
            _mouseDownPoint = e.Location;

            int rowClickedIdx = GetIndexOfRowUnderCursor();
            int columnClickedIdx = GetIndexOfColumnUnderCursor();

            if (e.Button == MouseButtons.Left)
            {
                if (!(IsGroupRow(rowClickedIdx) && columnClickedIdx == (int)GridColumns.GroupImage))
                {
                    UpdateRowsSelection(rowClickedIdx, true);
                }
            }
        }

        /// <summary>
        /// Starts a drag on the first move with the left button down over a selected row, with no
        /// distance threshold here; the 7-pixel check at drop time separates clicks from reorders.
        /// The payload is an empty PropertyDragInfo marker, and the rows travel via _draggedRowsIdx
        /// and GetDraggedRows on this source control.
        /// </summary>
        private void On_dataGridView_MouseMove(object sender, MouseEventArgs e)
        {
            // Start dragging if the activity area was clicked.
            if (((e.Button & MouseButtons.Left) == MouseButtons.Left) &&
                _selectedRowsIdx.Contains(_mouseDownRowIdx) && !_dragDropStarted)
            {
                _dragDropStarted = true;

                _draggedRowsIdx = new List<int>(_selectedRowsIdx);

                PropertyDragInfo dataObject = new PropertyDragInfo();
                _dataGridView.DoDragDrop(dataObject, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Clears the grid's own selection so only the colors set by ShowRows mark selected rows.
        /// </summary>
        private void On_dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Cleans out the default selection.
            _dataGridView.ClearSelection();
        }

        /// <summary>
        /// Only property drags are accepted over the grid, so tab drags carrying TabDragInfo show
        /// no drop effect here.
        /// </summary>
        private void On_dataGridView_DragOver(object sender, DragEventArgs e)
        {
            // Set the drop effect to the same effect as the source.
            if (e.Data.GetDataPresent(typeof(PropertyDragInfo)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        // By the event time, the other instance's mouse up already happened.
        private void On_dataGridView_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Runs on the drag source and acts only when the drag ends, by drop or by cancel.
            if (e.Action == DragAction.Continue)
            {
                return;
            }

            _dragDropStarted = false;

            if (e.Action == DragAction.Cancel)
            {
                _draggedRowsIdx.Clear();
                return;
            }

            // Detect if current control is in target (i.e. drop occurred on this instance).
            IPropertiesControl targetControl = null;
            // The first control whose grid is under the cursor is the target; a drop anywhere else
            // changes nothing.
            if (PropertyControls != null)
            {
                foreach (var control in PropertyControls)
                {
                    if (control.IsCursorOverDataGrid)
                    {
                        // Target control found.
                        targetControl = control;
                        break;
                    }
                }
            }

            if (targetControl != null)
            {
                // If drop occurred over DataGrid, then reorder depending on the drop location. 
                if (IsCursorOverDataGrid)
                {
                    if (IsGridActive)
                    {
                        var cursorLocationDataGrid = _dataGridView.PointToClient(Cursor.Position);
                        // Example: pressing at (10,10) and releasing at (13,14) is a distance of
                        // 5, treated as a click, so nothing is reordered.
                        if (DistanceBetweenPoints(_mouseDownPoint, cursorLocationDataGrid) > 7)
                        {
                            ReorderRows(_draggedRowsIdx);
                        }
                    }
                }
                else
                {
                    // Inter-control drag and drop.
                    var draggedRows = GetDraggedRows();
                    targetControl.DropRows(draggedRows);
                }
            }

            // Cleared on every finished drop so the next drag starts from a fresh snapshot.
            _draggedRowsIdx.Clear();
        }

        /// <summary>
        /// Removes the property rows captured when the menu opened; DeleteProperties skips
        /// inherited and group rows.
        /// </summary>
        private void On_removePropertyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_groupContextMenuStrip.Tag is List<DataGridViewRow> propertyRows)
                {
                    DeleteProperties(propertyRows);
                }
            }
            catch (PTException ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }
        
        /// <summary>
        /// Same rule as DragOver, applied when the drag first enters the grid.
        /// </summary>
        private void On_dataGridView_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(typeof(PropertyDragInfo)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        private void On_tabsPanel_DragEnter(object sender, DragEventArgs e)
        {
            // Tab panels accept only tab drags, which carry TabDragInfo.
            e.Effect = e.Data.GetDataPresent(typeof(TabDragInfo)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        // Occurs when the tab is dropped on the tabs panel outside of the tabs.
        // The tab is moved to the end.
        private void On_tabsPanel_DragDrop(object sender, DragEventArgs e)
        {
            // Moves the dropped tab to the end, rebuilds with that tab active, then restores the
            // strip position that the rebuild resets to the top.
            try
            {
                TabDragInfo clonedTab = e.Data.GetData(typeof(TabDragInfo)) as TabDragInfo;
                if (clonedTab != null && _paletteConfigHandler != null)
                {
                    _paletteConfigHandler.SetTabOrder(_category, _classConfig.ClassName, clonedTab.TabName, -1);

                    var storedLocaction = _tabsFlowLayoutPanel.Location;
                    SetClassConfiguration(_paletteConfigHandler, _category, _paletteConfigHandler.GetResolvedClassConfiguration(_category, _classConfig.ClassName), clonedTab.TabName);
                    _tabsFlowLayoutPanel.Location = storedLocaction;
                }
            }
            catch (PTException ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        private void On_tabsFlowLayoutPanel_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(typeof(TabDragInfo)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        private void On_tabsFlowLayoutPanel_DragDrop(object sender, DragEventArgs e)
        {
            // Reorders tabs according to the child under the cursor: the add label means the end,
            // a tab header uses DetermineDropIndexForTabReorder, and any other point leaves the
            // order unchanged. The dropped tab becomes active after the rebuild.
            try
            {
                TabDragInfo clonedTab = e.Data.GetData(typeof(TabDragInfo)) as TabDragInfo;
                if (clonedTab != null && _paletteConfigHandler != null)
                {
                    var cursorLocationTabsPanel = _tabsFlowLayoutPanel.PointToClient(Cursor.Position);
                    var child = _tabsFlowLayoutPanel.GetChildAtPoint(cursorLocationTabsPanel);

                    if (child != null)
                    {
                        int? newIndex = null;
                        
                        // Must be dropped on the tab.
                        if (child == _addTabsLabel)
                        {
                            newIndex = InvalidIdx;
                        }
                        else if (child.GetType() == typeof(VerticalTabHeaderControl))
                        {
                            newIndex = DetermineDropIndexForTabReorder((VerticalTabHeaderControl)child, clonedTab.TabName);
                        }

                        if (newIndex != null)
                        {
                            _paletteConfigHandler.SetTabOrder(_category, _classConfig.ClassName, clonedTab.TabName, newIndex.Value);

                            var storedLocaction = _tabsFlowLayoutPanel.Location;
                            SetClassConfiguration(_paletteConfigHandler, _category, _paletteConfigHandler.GetResolvedClassConfiguration(_category, _classConfig.ClassName), clonedTab.TabName);

                            // The following lines are important -
                            // otherwise when we dragging and reordering tabs, they are not shifted to the right
                            // but rather appear from the top as single column.
                            _tabsFlowLayoutPanel.Location = storedLocaction;
                        }
                    }
                }
            }
            catch (PTException ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(this, PlantToolsResources.PropertiesPalette, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }
        #endregion

        /// <summary>
        /// Disables the grid and the tab panel outright, unlike IsReadOnly, which only blocks
        /// editing; IsReadOnly itself is not changed.
        /// </summary>
        public void EnableLockedMode()
        {
            _dataGridView.ReadOnly = true;
            _dataGridView.AllowUserToAddRows = false;
            _dataGridView.AllowUserToDeleteRows = false;
            _dataGridView.Enabled = false;
            _tabsPanel.Enabled = false;
        }

        /// <summary>
        /// Detaches from the static language event so it no longer holds this control, then
        /// disposes the designer container, which owns the context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region "Component Designer generated code"

        /// <summary>
        /// Builds the layout: a two-column table with the grid filling the left side and a 20-pixel
        /// tabs column on the right. The tabs panel holds an auto-sized top-down flow panel, which
        /// is scrolled by changing its Location, and a button strip docked at the bottom. The
        /// "ResXX:" texts are replaced by Localize at run time, and the grid's third column is the
        /// image column the constructor sets up.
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
            // 
            // _groupContextMenuStrip
            // 
            _groupContextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                _renameGroupToolStripMenuItem,
                _deleteGroupToolStripMenuItem,
                _addGroupToolStripMenuItem,
                _toolStripSeparator,
                _removePropertyToolStripMenuItem
            });
            _groupContextMenuStrip.Name = "_groupContextMenuStrip";
            _groupContextMenuStrip.ShowImageMargin = false;
            _groupContextMenuStrip.Size = new Size(141, 98);
            // 
            // _renameGroupToolStripMenuItem
            // 
            _renameGroupToolStripMenuItem.Name = "_renameGroupToolStripMenuItem";
            _renameGroupToolStripMenuItem.Size = new Size(140, 22);
            _renameGroupToolStripMenuItem.Text = "ResXX:Rename Group";
            _renameGroupToolStripMenuItem.Click += On_renameGroupToolStripMenuItem_Click;
            // 
            // _deleteGroupToolStripMenuItem
            // 
            _deleteGroupToolStripMenuItem.Name = "_deleteGroupToolStripMenuItem";
            _deleteGroupToolStripMenuItem.Size = new Size(140, 22);
            _deleteGroupToolStripMenuItem.Text = "ResXX:Delete Group";
            _deleteGroupToolStripMenuItem.Click += On_deleteGroupToolStripMenuItem_Click;
            // 
            // _addGroupToolStripMenuItem
            // 
            _addGroupToolStripMenuItem.Name = "_addGroupToolStripMenuItem";
            _addGroupToolStripMenuItem.Size = new Size(140, 22);
            _addGroupToolStripMenuItem.Text = "ResXX:Add Group";
            _addGroupToolStripMenuItem.Click += On_addGroupToolStripMenuItem_Click;
            // 
            // _toolStripSeparator
            // 
            _toolStripSeparator.Name = "_toolStripSeparator";
            _toolStripSeparator.Size = new Size(137, 6);
            // 
            // _removePropertyToolStripMenuItem
            // 
            _removePropertyToolStripMenuItem.Name = "_removePropertyToolStripMenuItem";
            _removePropertyToolStripMenuItem.Size = new Size(140, 22);
            _removePropertyToolStripMenuItem.Text = "ResXX:Remove property";
            _removePropertyToolStripMenuItem.Click += On_removePropertyToolStripMenuItem_Click;
            // 
            // _tabsPanel
            // 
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
            // 
            // _tabsButtonsTableLayoutPanel
            // 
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
            // 
            // _tabsUpLabel
            // 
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
            // 
            // _tabsDownLabel
            // 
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
            // 
            // _tabsFlowLayoutPanel
            // 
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
            // 
            // _addTabsLabel
            // 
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
            // 
            // _dataGridView
            // 
            _dataGridView.AllowDrop = true;
            _dataGridView.AllowUserToAddRows = false;
            _dataGridView.AllowUserToDeleteRows = false;
            _dataGridView.AllowUserToResizeColumns = false;
            _dataGridView.AllowUserToResizeRows = false;
            _dataGridView.BorderStyle = BorderStyle.None;
            _dataGridView.CellBorderStyle = DataGridViewCellBorderStyle.None;
            _dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            _dataGridView.ColumnHeadersVisible = false;
            _dataGridView.Columns.AddRange(new DataGridViewColumn[]
            {
                _dataGridViewColumn1,
                _dataGridViewColumn2,
                _dataGridViewColumn3
            });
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
            // 
            // _dataGridViewColumn1
            // 
            _dataGridViewColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            _dataGridViewColumn1.HeaderText = "ResXX:Column1";
            _dataGridViewColumn1.Name = "_dataGridViewColumn1";
            _dataGridViewColumn1.Width = 5;
            // 
            // _dataGridViewColumn2
            // 
            _dataGridViewColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _dataGridViewColumn2.HeaderText = "ResXX:Column2";
            _dataGridViewColumn2.MinimumWidth = 2;
            _dataGridViewColumn2.Name = "_dataGridViewColumn2";
            // 
            // _dataGridViewColumn3
            // 
            _dataGridViewColumn3.HeaderText = "ResXX:Column3";
            _dataGridViewColumn3.Name = "_dataGridViewColumn3";
            _dataGridViewColumn3.Resizable = DataGridViewTriState.True;
            _dataGridViewColumn3.SortMode = DataGridViewColumnSortMode.Automatic;
            _dataGridViewColumn3.Width = 20;
            // 
            // _mainTableLayoutPanel
            // 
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
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            dataGridViewTextBoxColumn1.HeaderText = "ResXX:Column1";
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewTextBoxColumn2.HeaderText = "ResXX:Column2";
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewImageColumn1
            // 
            dataGridViewImageColumn1.HeaderText = "ResXX:Column3";
            dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            dataGridViewImageColumn1.Resizable = DataGridViewTriState.True;
            dataGridViewImageColumn1.SortMode = DataGridViewColumnSortMode.Automatic;
            dataGridViewImageColumn1.Width = 20;
            // 
            // PropertiesUserControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BorderStyle = BorderStyle.FixedSingle;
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

        #endregion
    }
}
