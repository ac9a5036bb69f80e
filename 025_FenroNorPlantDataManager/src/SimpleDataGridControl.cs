/*
 * A DevExpress grid control that shows one PelberaDataView for the tree node chosen in a
 * ViewHandler. Every user edit (typing, popup editors, the Delete key, cut, paste and value
 * resets) goes to the active project part's ChangesManager rather than into the rows directly.
 * Initialize binds the view through the CurrentDataSource setter, tags each grid column with its
 * PelberaDataColumn, and then applies default widths and sorting, the saved layout and column
 * visibility. Cell styles, row indicators and tooltips ask the ChangesManager for change status.
 * When change history is enabled, per-object change rows are cached as rows are generated and
 * turned into history buttons on cell editors. Layout events set a dirty flag that
 * SaveDataGridViewColumnsSettings consumes.
 */
using AssignTagPropertiesConfig = FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DevExpress.Data;
using DevExpress.Export;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using FenroNor.PlantDataManager.PropertiesPalette;
using FenroNor.AcPlant.ChangeLog;
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PluginUtils;
using FenroNor.PluginUtils.PlantLink;
using FenroNor.PluginUtils.PropertiesPalette;
using FenroNor.PluginUtils.PropertiesPalette.Editors;
using FenroNor.PluginUtils.Properties;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.ChangeLoggingConfig;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Class: PlantDataManager_NetCore.SimpleDataGridControl
    /// </summary>
    internal class SimpleDataGridControl : XtraUserControl
    {
        #region Private Fields

        /// <summary>
        /// Editor cache for OnGridView_CustomRowCellEdit. Keys are built there from the row handle,
        /// a dash and the property name, for example "12-Tag", so each row and property pair reuses
        /// one repository item across repaints. Initialize swaps in a fresh dictionary, which drops
        /// the editors built for the previously loaded node.
        /// </summary>
        private Dictionary<string, RepositoryItem> _riCache = new Dictionary<string, RepositoryItem>(); // cache RepositoryItem by Column name

        /// <summary>
        /// This field and the three below hold status colors for not-placed objects, read from the
        /// color settings on first use. Color.Empty marks "not loaded yet".
        /// OnSettings_HighlightColorChanged resets all four to Color.Empty, so the next paint
        /// reloads them.
        /// </summary>
        private Color _ngnpoColor;

        private Color _gnpoColor;

        private Color _ngnpoNiColor;

        private Color _gnpoNiColor;

        /// <summary>
        /// Set while the CurrentDataSource setter rebinds the grid. OnGridView_CellValueChanged and
        /// OnGridView_SelectionChanged return early while it is true, so rebinding neither writes
        /// values to the ChangesManager nor triggers a reload.
        /// </summary>
        private bool _updatingDataGrid;

        /// <summary>
        /// View handler, tree node and main form from the last Initialize call.
        /// OnGridView_SelectionChanged passes them back to Initialize to reload the node, and the
        /// column-settings methods use the view and node to locate the stored layouts.
        /// </summary>
        private ViewHandler _view;

        private TreeListNode _selectedNode;

        private MainForm _mainForm;

        /// <summary>
        /// Snapshot taken by GridConfig.Save at the end of a successful
        /// SaveDataGridViewColumnsSettings. LoadDataGridViewColumnsSettings hands it to
        /// GridConfig.Restore and it stays null until the first save.
        /// </summary>
        private GridConfig _gridConfig;

        /// <summary>
        /// Dirty flag set by the column move, width, filter, grouping and sorting handlers.
        /// SaveDataGridViewColumnsSettings writes nothing unless it is true, and loading, resetting
        /// and saving clear it.
        /// </summary>
        private bool _currentNodeViewSettingsChanged;

        /// <summary>
        /// Popup that lists a property's change history; it is created once in the constructor and
        /// reused for every history button click.
        /// </summary>
        private readonly DataGridChangeHistoryPopup _historyPopup;

        /// <summary>
        /// Null when history icons are switched off or the revisions table cannot be read. Every
        /// change-history step in this class checks it first and stops when it is null.
        /// </summary>
        private IPropertyChangeInfoCreator _propertyChangeInfoCreator;

        /// <summary>
        /// GUIDs of objects that have change history, rebuilt on each row generation of the data
        /// view. It is only assigned while _propertyChangeInfoCreator is non-null.
        /// </summary>
        private HashSet<string> _objectsWithChangeHistory;

        /// <summary>
        /// Change rows per object GUID for the rows kept in the last row generation.
        /// OnGridView_CustomRowCellEdit reads it to decide whether a cell gets a history button.
        /// </summary>
        private Dictionary<string, List<PropertyChangeRow>> _objectsChangesCache;

        /// <summary>
        /// Designer container that owns the context menu strip; it is disposed in Dispose.
        /// </summary>
        private IContainer components;

        private GridControl _gridControl;

        private GridView _gridView;

        private ContextMenuStrip _gridViewContextMenuStrip;

        private ToolStripMenuItem _cutMenuItem;

        private ToolStripMenuItem _copyMenuItem;

        private ToolStripMenuItem _pasteMenuItem;

        private ToolStripSeparator _gridViewContextMenuSeparator2;

        private ToolStripMenuItem _deleteNPOToolStripMenuItem;

        private ToolStripSeparator _gridViewContextMenuSeparator3;

        private ToolStripMenuItem _propertiesToolStripMenuItem;

        private ToolStripMenuItem _relationshipsToolStripMenuItem;

        private ToolStripMenuItem _tagConflictsToolStripMenuItem;

        private ToolStripSeparator _gridViewContextMenuSeparator4;

        private ToolStripMenuItem _filterBySelectionToolStripMenuItem;

        private ToolStripMenuItem _filterExcludingSelectionToolStripMenuItem;

        private ToolStripMenuItem _removeToolStripMenuItem;

        private ToolStripSeparator _gridViewContextMenuSeparator6;

        private ToolStripMenuItem _assignTagToolStripMenuItem;

        private ToolStripSeparator _gridViewContextMenuSeparator7;

        private ToolStripMenuItem _addOwnedNGNPOToolStripMenuItem;

        private ToolStripMenuItem _addOwnedGNPOToolStripMenuItem;

        private ToolStripSeparator _gridViewContextMenuSeparator8;

        private ToolStripMenuItem _setAsOwnerToolStripMenuItem;

        private ToolStripMenuItem _setAsOwnedToolStripMenuItem;

        private ToolStripSeparator _gridViewContextMenuSeparator9;

        private ToolStripMenuItem _linkConfigExtDataToolStripMenuItem;

        private ToolStripMenuItem _convertToNonGraphicalNPOToolStripMenuItem;

        private ToolStripMenuItem _convertToGraphicalNPOToolStripMenuItem;

        private ToolStripSeparator _gridViewContextMenuSeparator5;

        private ToolStripMenuItem _changeToDbValueToolStripMenuItem;

        private ToolStripMenuItem _changeToOldValueToolStripMenuItem;

        /// <summary>
        /// Resolved through LogHelper.Log on every access rather than being stored in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        #endregion

        #region Constructor

        public SimpleDataGridControl()
        {
            // Removing the handler before adding it keeps this instance from being subscribed
            // twice to the static language event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // InitializeComponent creates the grid, the view and every menu item, so each line
            // below that touches them must stay after this call.
            InitializeComponent();
            // The tag conflicts item gets its click handler here; InitializeComponent wires the
            // other items but not this one.
            _tagConflictsToolStripMenuItem.Click += OnTagConflictsToolStripMenuItem_Click;
            
            // Replaces the designer's fixed English menu texts with the current language
            // resources.
            Localize();

            // The accessor lets the history popup read and write whichever cell has focus at the
            // time of each call.
            IDataGridCellAccessor cellAccessor = new SimpleDataGridCellAccessor(this);

            // change history popup
            _historyPopup = new DataGridChangeHistoryPopup(cellAccessor);
            Controls.Add(_historyPopup);

            // add shortcut keys
            _cutMenuItem.ShortcutKeyDisplayString = "Ctrl+X";
            // Only the displayed hint is set. ShortcutKeys is not assigned, so the menu items
            // themselves do not respond to these key combinations.
            _copyMenuItem.ShortcutKeyDisplayString = "Ctrl+C";
            _pasteMenuItem.ShortcutKeyDisplayString = "Ctrl+V";

            // The reset-value entries start hidden. The menu's Opening handler shows them only
            // when IsResetValueAllowed passes for the focused cell.
            _gridViewContextMenuSeparator5.Visible = false;
            _changeToDbValueToolStripMenuItem.Visible = false;
            _changeToOldValueToolStripMenuItem.Visible = false;

            // With auto width off, widths from saved settings or column defaults are kept as
            // given, and the grid scrolls horizontally instead of squeezing columns.
            _gridView.OptionsView.ColumnAutoWidth = false;
            // Selected rows keep the focused-row look even while the grid does not have input
            // focus.
            _gridView.Appearance.HideSelectionRow.Assign(_gridView.Appearance.FocusedRow);
            // CustomRowCellEdit is not attached here. Initialize attaches it in its finally block
            // after the columns have been tagged, and its handler returns early for untagged
            // columns.
            _gridView.RowCellStyle += OnGridView_RowCellStyle;
            _gridView.CustomColumnDisplayText += OnGridViews_CustomColumnDisplayText;
            _gridView.KeyDown += OnGridView_KeyDown;
            _gridView.CustomDrawRowIndicator += OnGridView_CustomDrawRowIndicator;
            _gridView.CellValueChanged += OnGridView_CellValueChanged;
            _gridView.ShownEditor += OnGridView_ShownEditor;
            _gridView.ShowingEditor += OnGridView_ShowingEditor;
            _gridView.ColumnPositionChanged += OnGridView_ColumnPositionChanged;
            _gridView.EndGrouping += OnGridView_EndGrouping;
            _gridView.ColumnFilterChanged += OnGridView_ColumnFilterChanged;
            _gridView.ColumnWidthChanged += OnGridView_ColumnWidthChanged;
            _gridView.SelectionChanged += OnGridView_SelectionChanged;
            _gridView.EndSorting += OnGridView_EndSorting;
            _gridView.SubstituteFilter += OnGridView_SubstituteFilter;

            // Closes an open editor whenever the wheel scrolls the grid; the handler explains why.
            _gridControl.MouseWheel += OnGridControl_MouseWheel;
            _gridControl.ContextMenuStrip = _gridViewContextMenuStrip;

            // The default tooltip controller is shared by all controls, so the handler checks that
            // the hovered control is this grid before it builds a tooltip.
            ToolTipController.DefaultController.GetActiveObjectInfo += OnDefController_GetActiveObjectInfo;
            // A change of highlight colors clears the four cached not-placed colors.
            Manager.Instance.Settings.HighlightColorChanged += OnSettings_HighlightColorChanged;
        }
 
        #endregion

        #region Public Events

        /// <summary>
        /// Raised from OnGridView_SelectionChanged only after the selected row was checked against
        /// the database and no reload was needed.
        /// </summary>
        public event EventHandler<EventArgs> CurrentSelectionChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Hidden from designer serialization, so the designer never writes a value that would
        /// override the runtime setting.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Editable
        {
            // Reads and writes the view's editable option directly. DisableEditing sets the same
            // option, and the Delete key handler acts only while it is true.
            get { return _gridView.OptionsBehavior.Editable; }

            set { _gridView.OptionsBehavior.Editable = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Assigns every context menu text and tooltip from the localized resource strings. It runs
        /// in the constructor and again each time the tool language changes.
        /// </summary>
        internal void Localize()
        {
            _cutMenuItem.Text = PlantToolsResources.CutText;
            _copyMenuItem.Text = PlantToolsResources.CopyText;
            _pasteMenuItem.Text = PlantToolsResources.PasteText;
            _propertiesToolStripMenuItem.Text = PlantToolsResources.PropertiesContextMenuItem;
            _propertiesToolStripMenuItem.ToolTipText = PlantToolsResources.ContextMenu_OpenPropertiesPalette;
            _filterBySelectionToolStripMenuItem.Text = PlantToolsResources.FilterBySelection;
            _filterExcludingSelectionToolStripMenuItem.Text = PlantToolsResources.FilterExcludingSelection;
            _removeToolStripMenuItem.Text = PlantToolsResources.RemoveFilter;
            _assignTagToolStripMenuItem.Text = PlantToolsResources.AssignTagContextMenu;
            _deleteNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_DeleteNPO;
            _relationshipsToolStripMenuItem.Text = PlantToolsResources.Relationships;
            _relationshipsToolStripMenuItem.ToolTipText = PlantToolsResources.ContextMenu_OpenRelationshipPanel;
            _tagConflictsToolStripMenuItem.Text = PlantToolsResources.TagConflictsForm_Title;
            _tagConflictsToolStripMenuItem.ToolTipText = PlantToolsResources.ContextMenu_OpenTagConflictsPanel;

            _addOwnedNGNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_AddOwnedNGNPO;
            _addOwnedGNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_AddOwnedGNPO;
            _setAsOwnerToolStripMenuItem.Text = PlantToolsResources.SetAsOwner;
            _setAsOwnedToolStripMenuItem.Text = PlantToolsResources.SetAsOwned;

            _linkConfigExtDataToolStripMenuItem.Text = PlantToolsResources.LinkConfigExternalData;

            _convertToGraphicalNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_ConvertToGraphical;
            _convertToNonGraphicalNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_ConvertToNonGraphical;
        }

        void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }
        
        /// <summary>
        /// Unbinds the grid through the CurrentDataSource setter, which also removes every column
        /// and clears the filter. The history caches and the stored view, node and form references
        /// are left as they are.
        /// </summary>
        public void ClearData()
        {
            CurrentDataSource = null;
        }

        /// <summary>
        /// Binds the grid to the data of selectedNode and rebuilds column tags, captions, widths,
        /// header images, default sorting, saved layout and visibility. The order matters: the
        /// history creator must exist before the data view refreshes, and columns must be tagged
        /// before settings and visibility are applied. The cell editor handler is re-attached only
        /// in the finally block.
        /// </summary>
        public void Initialize(ViewHandler view, TreeListNode selectedNode, MainForm mainForm)
        {
            try
            {
                // A fresh editor cache, so no repository item from the previous node is reused.
                _riCache = new Dictionary<string, RepositoryItem>();            
                // The handler is detached while columns are rebuilt. The finally block re-attaches
                // it, so after every call, including the early return, it is attached once.
                _gridView.CustomRowCellEdit -= OnGridView_CustomRowCellEdit;
                // Layout and view updates are suspended until the finally block, so the many
                // column changes below cause only one repaint.
                _gridControl.SuspendLayout();
                _gridView.BeginUpdate();
                _view = view;
                _selectedNode = selectedNode;
                _mainForm = mainForm;

                PelberaDataView dataView = view.GetData(selectedNode);

                PelberaDataTable dt = dataView.Table;

                // Without a table nothing is rebound. The finally block still ends the update, and
                // the grid keeps its previous data source.
                if (dt == null)
                {
                    return;
                }

                // Created before binding, so OnDataSource_RowsGenerated, triggered by the Refresh
                // below, already sees it and can fill the history caches.
                _propertyChangeInfoCreator = GetPropertyChangeInfoCreator();

                // Assigning the data source clears the old columns and lets the grid create new
                // ones from the data view. It also best-fits them and switches string columns to
                // custom sorting.
                CurrentDataSource = dataView;

                // Subscribed before Refresh, so the row generation caused by that Refresh fills
                // the history caches and, when configured, drops rows without history.
                dataView.RowsGenerated += OnDataSource_RowsGenerated;

                dataView.Refresh();

                // Grid columns and table columns are matched by position here: the i-th grid
                // column gets the caption of the i-th table column. This relies on the grid having
                // created its columns in table order.
                for (int i = 0; i < _gridView.Columns.Count; i++)
                {
                    _gridView.Columns[i].Caption = dt.Columns[i].Caption;
                }

                List<GridColumn> sortedColumns = new List<GridColumn>();

                // set tag to grid columns
                foreach (DataColumn col in dt.Columns)
                {
                    // Only PelberaDataColumns carry the metadata used below. Other table columns,
                    // and those without a matching grid column, are left untouched.
                    PelberaDataColumn aqaCol = col as PelberaDataColumn;
                    if (aqaCol == null)
                    {
                        continue;
                    }

                    GridColumn gridCol = _gridView.Columns.ColumnByFieldName(aqaCol.ColumnName);
                    if (gridCol == null)
                    {
                        continue;
                    }

                    // The tag is how every other method finds the column metadata, for example for
                    // read-only rules, editor choice and property names.
                    gridCol.Tag = aqaCol;

                    // assign default width
                    if (aqaCol.DefaultWidth > 0)
                    {
                        // A DefaultWidth of zero or less keeps the best-fit width set when the
                        // data source was assigned.
                        gridCol.Width = aqaCol.DefaultWidth;
                    }

                    // A negative DefaultSortIndex means the column is not part of the default
                    // sort.
                    if (aqaCol.DefaultSortIndex >= 0)
                    {
                        sortedColumns.Add(gridCol);
                    }

                    // The link type picks the header image: linked, mapped and extension
                    // properties each get their own image. The acquisition image is used only when
                    // the column has no link type at all.
                    LinkTypeColumn lp = view.GetColumnLinkType(aqaCol);

                    if (lp != LinkTypeColumn.None)
                    {
                        Image image = null;

                        if (lp == LinkTypeColumn.Linked)
                        {
                            image = PlantToolsResources.LinkedPropertyImage;
                        }
                        else if (lp == LinkTypeColumn.Mapped)
                        {
                            image = PlantToolsResources.MappedPropertyImage;
                        }
                        else if (lp == LinkTypeColumn.Extension)
                        {
                            image = PlantToolsResources.ExtensionPropertyImage;
                        }
                        gridCol.ImageOptions.Image = image;
                    }
                    else if (aqaCol.IsAcquisitionColumn)
                    {
                        gridCol.ImageOptions.Image = PlantToolsResources.AcquisitionPropertyImage;
                    }

                    // The PnID column shows hypertext labels built with the drawing number
                    // delimiter.
                    if (gridCol.FieldName.Equals("PnID"))
                    {
                        var gu = new GridViewUtils(FenroNor.AcPlant.DataViews.DataView.DrawingNumberDelimiter);
                        gu.SetRepositoryItemHypertextLabel(gridCol, _gridControl);
                    }


                }

                // sort columns
                sortedColumns.Sort((GridColumn a, GridColumn b) => ((PelberaDataColumn)a.Tag).DefaultSortIndex.CompareTo(((PelberaDataColumn)b.Tag).DefaultSortIndex));
                // Sort orders are assigned in ascending DefaultSortIndex. For example, columns
                // with indices 2, 0 and 1 are processed as 0, 1, 2, each ascending unless
                // DefaultSortDescending is set.
                foreach (GridColumn col in sortedColumns)
                {
                    col.SortOrder = ((PelberaDataColumn)col.Tag).DefaultSortDescending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
                }

                // restore datagridview settings
                LoadDataGridViewColumnsSettings(false);

                // update columns visibility
                UpdateColumnsVisibility();
            }
            finally
            {
                // Runs also after the early return for a missing table, so the grid does not stay
                // in update mode.
                _gridView.EndUpdate();
                _gridControl.ResumeLayout();
                _gridView.CustomRowCellEdit += OnGridView_CustomRowCellEdit;
            }
        }

        /// <summary>
        /// Builds the change-history provider. It returns null when history icons are switched off
        /// in the change logging settings or the revisions table cannot be read. A ChangeLogOrder
        /// of 0 sorts history newest first.
        /// </summary>
        private static PropertyChangeInfoCreator GetPropertyChangeInfoCreator()
        {
            if (!SimpleDataGridControl.ChangeLoggingSettings.IsHistoryIconInDataGridVisible)
            {
                return null;
            }

            var revisionDataTable = GetRevisionsTable(Manager.Instance.CurrentProject);

            if (revisionDataTable == null)
            {
                return null;
            }

            // The change log database processor and the active project part go to the provider
            // together with the revisions table read above.
            var dbProcessor = GetChangeLogDbProcessor(Manager.Instance.CurrentProject);
            var iProjectPart = Manager.Instance.CurrentProject.ActivePart.ProjectPart;

            return new PropertyChangeInfoCreator(new ObjectChangeInfoProvider(dbProcessor, iProjectPart, revisionDataTable)
            {
                SortHistoryNewToOld = SimpleDataGridControl.ChangeLoggingSettings.ChangeLogOrder == 0
            });
        }

        /// <summary>
        /// Read from the global settings manager on every access, so a changed setting is picked up
        /// by the next Initialize.
        /// </summary>
        public static ChangeLoggingSettings ChangeLoggingSettings
        {
            get
            {
                return FenroNor.PlantProjectConfig.SettingsManager.Instance.ChangeLoggingSettings;
            }
        }

        /// <summary>
        /// Opens the project's change log with the project folder and credentials, and returns only
        /// its database processor.
        /// </summary>
        private static IADBProcessor GetChangeLogDbProcessor(ProjectManager project)
        {
            var changeLog = new ChangeLog(
                project.ProjectFolder,
                project.User,
                project.Password); return changeLog.DbProcessor;
        }

        /// <summary>
        /// Reads the revisions table and disposes the handler in the finally block; the returned
        /// DataTable is used after the handler is gone. Null means there is no revisions database,
        /// which the caller treats as "no history".
        /// </summary>
        private static DataTable GetRevisionsTable(ProjectManager project)
        {
            RevisionsHandler revisionsHandler = GetRevisionsHandler(project);
            if (revisionsHandler == null)
            {
                return null; // revision database not available
            }

            try
            {
                DataTable dt = revisionsHandler.GetRevisionsTable();

                return dt;
            }
            finally
            {
                revisionsHandler.Dispose();
            }
        }

        /// <summary>
        /// Opens the revisions database in the "ACPlantTools" subfolder of the project folder and
        /// registers it with the manager. Any exception is logged and turned into null, so the grid
        /// works without change history instead of failing to load.
        /// </summary>
        private static RevisionsHandler GetRevisionsHandler(ProjectManager project)
        {     
            string revisionsDatabaseFolder = Path.Combine(project.ProjectFolder, "ACPlantTools");

            try
            {
                RevisionsHandler revisionsHandler = new RevisionsHandler(
                                revisionsDatabaseFolder,
                                null,
                                project.ProjectFolder,
                                project.User,
                                project.Password);
                Manager.RegisterRevisionDatabase(project, true);

                return revisionsHandler;
            }
            catch (Exception e)
            {
                Log.Error("Revisions database unavailable, continuing without change history: " + e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// Shows or hides columns. A saved layout column order, when the view has one, decides on
        /// its own: a column is visible exactly when its field name is in that list. Without one,
        /// columns with no non-empty value are hidden when HideEmptyColumns is set, and all other
        /// columns are shown.
        /// </summary>
        public void UpdateColumnsVisibility()
        {
            // With no rows the method returns before touching any column, so columns keep their
            // current visibility; IsColumnEmpty would otherwise report every column as empty.
            if (_gridView.RowCount == 0)
            {
                return; // nothing to do
            }

            //If the current view has a saved layout, we use that to evaluate which columns need to be visible
            StringCollection colsOrder = _view?.GetLayoutColumnOrder(_selectedNode);

            foreach (GridColumn col in _gridView.Columns)
            {
                if (colsOrder != null)
                {
                    // Example: a layout list of "Tag" and "Size" shows those two columns and hides
                    // every other column, whatever the empty-column option says.
                    col.Visible = colsOrder.Contains(col.FieldName);
                    continue;
                }

                if (Manager.Instance.Settings.ViewOptions.HideEmptyColumns && IsColumnEmpty(col.FieldName))
                {
                    col.Visible = false;
                    continue;                    
                }
                
                col.Visible = true;
            }
        }

        /// <summary>
        /// Applies the stored column layout of the current node. Saved per-node settings win;
        /// otherwise the configured layout column order is used; otherwise columns are reset to
        /// defaults, but only when resetIfNeeded is true. GridConfig.Restore runs in each of these
        /// cases, and the dirty flag is cleared so loading does not count as a user change.
        /// </summary>
        public void LoadDataGridViewColumnsSettings(bool resetIfNeeded)
        {
            // Without data or a node there is nothing to apply, but the dirty flag is still
            // cleared.
            if (CurrentDataSource == null || _selectedNode == null)
            {
                _currentNodeViewSettingsChanged = false;

                return;
            }

            ViewNodeSettings viewSettings = _view.GetViewNodeColumnsSettings(_selectedNode, true);
            if (viewSettings != null)
            {
                // displayIndex advances only for entries that match a grid column, so no gaps
                // appear. For example, stored entries A, null, X (no longer a column) and B give A
                // index 0 and B index 1.
                int displayIndex = 0;
                foreach (ColumnSettings colSettings in viewSettings.ColumnsSettings)
                {
                    if (colSettings == null)
                    {
                        // this should never happen when we restore from serialized data 
                        continue;
                    }

                    GridColumn gridCol = _gridView.Columns.ColumnByFieldName(colSettings.Name);
                    if (gridCol != null)
                    {
                        gridCol.VisibleIndex = displayIndex;
                        gridCol.Width = colSettings.Width;
                        ++displayIndex;
                    }
                }

                if (viewSettings.DataSettings != null)
                {
                    OptionsLayoutGrid settings = CreateSettingsStorageOptions();
                    // Restores the full grid layout from the stored stream, both column layout and
                    // data settings. It runs after the order and widths above, so it can override
                    // them.
                    _gridView.RestoreLayoutFromStream(viewSettings.DataSettings, settings);

                    // The stream is rewound so the same settings object can be restored again on a
                    // later load.
                    viewSettings.DataSettings.Seek(0, SeekOrigin.Begin);
                }
            }
            else
            {
                StringCollection colsOrder = _view?.GetLayoutColumnOrder(_selectedNode);
                // Only field names found in the grid get an index; unknown names are skipped
                // without leaving a gap.
                if (colsOrder != null && colsOrder.Count > 0)
                {
                    int displayIndex = 0;
                    foreach (string s in colsOrder)
                    {
                        GridColumn col = _gridView.Columns.ColumnByFieldName(s);
                        if (col != null)
                        {
                            col.VisibleIndex = displayIndex;
                            displayIndex++;
                        }
                    }
                }
                else if (resetIfNeeded)
                {
                    ResetColumnSettingsToDefault();
                }
            }

            // Also runs with a null snapshot when nothing has been saved yet; how that is handled
            // is up to GridConfig.
            GridConfig.Restore(_gridConfig, _gridView);
            _currentNodeViewSettingsChanged = false;
        }

        /// <summary>
        /// Stores column order, widths and the grid layout of the current node in the project user
        /// settings. It only does so when a layout event set the dirty flag and a data source and
        /// node exist. Errors are logged and swallowed; the flag then stays set, so a later call
        /// tries again.
        /// </summary>
        public void SaveDataGridViewColumnsSettings()
        {
            if (_view == null)
            {
                return;
            }

            try
            {
                if (!_currentNodeViewSettingsChanged || CurrentDataSource == null || _selectedNode == null)
                {
                    _currentNodeViewSettingsChanged = false;
                    return;
                }

                var viewSettings = new ViewNodeSettings(ViewHandler.GetNodeName(_selectedNode), ViewHandler.GetNodePath(_selectedNode, "\\"));

                // The array has one slot per column and is filled by visible index, so hidden
                // columns (VisibleIndex -1) are left out and trailing slots stay null. Example:
                // five columns with three visible give c0, c1, c2, null, null; the loader skips
                // the null entries.
                var colsSettings = new ColumnSettings[_gridView.Columns.Count];

                foreach (GridColumn col in _gridView.Columns)
                {
                    var colSettings = new ColumnSettings(col.FieldName, col.Width);
                    if (col.VisibleIndex >= 0 && col.VisibleIndex < colsSettings.Length)
                    {
                        // store col. settings in correct order (visible index)
                        colsSettings[col.VisibleIndex] = colSettings;
                    }
                }

                viewSettings.ColumnsSettings = new List<ColumnSettings>(colsSettings);

                // The full layout is written to a memory stream, which is rewound so the next
                // reader starts at the beginning.
                viewSettings.DataSettings = new MemoryStream();
                var settings = CreateSettingsStorageOptions();
                _gridView.SaveLayoutToStream(viewSettings.DataSettings, settings);
                viewSettings.DataSettings.Seek(0, SeekOrigin.Begin);

                string partType = CurrentProjectPart.PartTypeName;
                // Stored under the active part's type name and the view name, so different part
                // types keep separate layouts for views with the same name.
                Manager.Instance.CurrentProject.ProjectUserSettings.SetViewSettings(partType, _view.Name, viewSettings);

                // Refreshes the snapshot that LoadDataGridViewColumnsSettings restores.
                _gridConfig = GridConfig.Save(_gridView);
                _currentNodeViewSettingsChanged = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Puts visible columns back into their natural order and gives each one either its
        /// configured default width or 100 pixels. For views with a configured column layout it
        /// also clears sorting and reapplies each column's default sort. Exceptions are swallowed,
        /// and the dirty flag is cleared only on success.
        /// </summary>
        public void ResetColumnSettingsToDefault()
        {
            try
            {
                bool usesConfiguredLayout = _view?.UsesConfiguredColumnLayout == true;

                foreach (GridColumn col in _gridView.Columns)
                {
                    if (col.Visible)
                    {
                        // Hidden columns are not touched, so they stay hidden.
                        col.VisibleIndex = col.AbsoluteIndex; // the column display index is the same as the absolute index
                        // Example: with a configured layout, a column whose DefaultWidth is 180
                        // gets 180 and one whose DefaultWidth is 0 gets 100. Without a configured
                        // layout every visible column gets 100.
                        col.Width = usesConfiguredLayout && col.Tag is PelberaDataColumn { DefaultWidth: > 0 } configuredColumn
                            ? configuredColumn.DefaultWidth
                            : 100;
                    }
                }

                if (usesConfiguredLayout)
                {
                    // Sorting is cleared before defaults are reapplied, so user sorts on other
                    // columns do not remain.
                    _gridView.ClearSorting();

                    List<GridColumn> sortedColumns = new List<GridColumn>();
                    foreach (GridColumn col in _gridView.Columns)
                    {
                        if (col.Tag is PelberaDataColumn { DefaultSortIndex: >= 0 })
                        {
                            sortedColumns.Add(col);
                        }
                    }

                    sortedColumns.Sort((GridColumn a, GridColumn b) =>
                    {
                        var aqaColumnA = (PelberaDataColumn)a.Tag;
                        var aqaColumnB = (PelberaDataColumn)b.Tag;
                        return aqaColumnA.DefaultSortIndex.CompareTo(aqaColumnB.DefaultSortIndex);
                    });

                    foreach (GridColumn col in sortedColumns)
                    {
                        PelberaDataColumn aqaColumn = (PelberaDataColumn)col.Tag;
                        col.SortOrder = aqaColumn.DefaultSortDescending
                            ? ColumnSortOrder.Descending
                            : ColumnSortOrder.Ascending;
                    }
                }

                _currentNodeViewSettingsChanged = false;
            }
            catch (Exception)
            {
            }
        }

        public bool IsEditing()
        {
            return _gridView.IsEditing;
        }

        /// <summary>
        /// returns true if the find panel control is the active control
        /// </summary>
        public bool IsFindControlActive()
        {
            return ActiveControl is FindControl;
        }

        /// <summary>
        /// Copies the selection to the clipboard, then empties each editable selected cell by
        /// writing DBNull through the ChangesManager, one SetNewData call per cell. Cells are
        /// collected first and written afterwards. Read-only columns and cells rejected by
        /// IsCellReadOnly are skipped, but they are still on the clipboard.
        /// </summary>
        public void HandleCut()
        {
            try
            {
                _gridView.CopyToClipboard();
                var valuesToDelete = new List<Tuple<PelberaDataRow, PelberaDataColumn>>();
                GridCell[] selectedCells = _gridView.GetSelectedCells();
                if (selectedCells.Length > 0)
                {
                    PelberaDataView dataView = CurrentDataSource;
                    for (int i = 0; i < selectedCells.Length; i++)
                    {
                        if (selectedCells[i].Column.ReadOnly)
                        {
                            continue;
                        }

                        GridCell cell = selectedCells[i];
                        var row = _gridView.GetAqaDataRow(cell.RowHandle);
                        // The table column is looked up by the grid column's field name; a column
                        // that is not a PelberaDataColumn gives null and the cell is skipped.
                        var column = dataView.Table.Columns[cell.Column.FieldName] as PelberaDataColumn;
                        if (row != null && column != null && !IsCellReadOnly(row, column))
                        {
                            valuesToDelete.Add(new Tuple<PelberaDataRow, PelberaDataColumn>(row, column));
                        }
                    }
                }

                foreach (var item in valuesToDelete)
                {
                    // The write targets the column name; the grid shows the new value once the
                    // ChangesManager has updated the data.
                    CurrentProject.ActivePart.ChangesManager.SetNewData(item.Item1.PlantObjectId, item.Item2.ColumnName, DBNull.Value, ChangeSource.User);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one partway through the writes, shows error dialog 118
                // and is logged. Writes done before the failure are not rolled back here.
                GenericDialog.ShowError(118, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        public void HandleCopy()
        {
            try
            {
                // Copies the selected cells without column headers, as configured in
                // InitializeComponent.
                _gridView.CopyToClipboard();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(119, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Pastes clipboard text into the selection through one batched PasteValues call. Text with
        /// a line break or a tab is treated as a block of rows and columns, laid out from each
        /// starting cell. Any other text is written unchanged into each editable selected cell.
        /// Clipboard access errors (ExternalException) are ignored; other errors show dialog 120.
        /// </summary>
        public void HandlePaste()
        {
            try
            {
                // IsPasteAllowed needs at least one editable selected cell whose type accepts the
                // clipboard text; otherwise nothing is pasted.
                if (!IsPasteAllowed())
                {
                    return;
                }

                var cells = _gridView.GetSelectedCells();
                if (cells.Length == 0)
                {
                    return;
                }

                try
                {
                    if (!Clipboard.ContainsText())
                    {
                        return;
                    }
                    var dataView = CurrentDataSource;

                    var valuesToEdit = new List<Tuple<PelberaDataRow, PelberaDataColumn, string>>();

                    string clipboardText = Clipboard.GetText();

                    // Example: "a\tb\r\nc" parses into the rows [a, b] and [c]. rowVals becomes 2,
                    // the widest row, and a 2 by 2 block is used to find the starting cells.
                    if (clipboardText.Contains("\r\n") || clipboardText.Contains("\t"))
                    {
                        var cellValues = _gridView.ClipboardTextToCellValues(clipboardText);
                        if (cellValues != null)
                        {
                            int rowVals = 0;
                            foreach (var list in cellValues)
                            {
                                if (rowVals < list.Count)
                                {
                                    rowVals = list.Count;
                                }
                            }

                            var startingCells = _gridView.GetStartingCellsForPaste(cellValues.Count, rowVals);
                            if (startingCells != null)
                            {
                                foreach (var cell in startingCells)
                                {
                                    for (int rowOffset = 0; rowOffset < cellValues.Count; rowOffset++)
                                    {
                                        // Row handles are offset from the starting row handle, so
                                        // the block follows the grid's current row order.
                                        int rowHandle = cell.Item1 + rowOffset;

                                        for (int columnOffset = 0; columnOffset < cellValues[rowOffset].Count; columnOffset++)
                                        {
                                            // Columns are offset by display position, so hidden
                                            // columns are skipped and the paste follows the
                                            // columns as the user sees them.
                                            int displayIndex = cell.Item2.VisibleIndex + columnOffset;

                                            // Cells past the last data row or the last visible
                                            // column are dropped without notice, so a block larger
                                            // than the remaining area is clipped.
                                            if (_gridView.IsValidRowHandle(rowHandle) &&
                                                rowHandle < _gridView.DataRowCount &&
                                                displayIndex < _gridView.VisibleColumns.Count)
                                            {
                                                int dataColumnIndex = _gridView.GetAbsoluteColumnIndexFromDisplayIndex(displayIndex);
                                                if (dataColumnIndex != -1 && !IsCellReadOnly(rowHandle, _gridView.Columns[dataColumnIndex]))
                                                {
                                                    var row = _gridView.GetAqaDataRow(rowHandle);
                                                    var column = dataView.Table.Columns[_gridView.Columns[dataColumnIndex].FieldName] as PelberaDataColumn;
                                                    valuesToEdit.Add(new Tuple<PelberaDataRow, PelberaDataColumn, string>(row, column, cellValues[rowOffset][columnOffset]));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < cells.Length; i++)
                        {
                            if (cells[i].Column.ReadOnly)
                            {
                                continue;
                            }

                            GridCell cell = cells[i];
                            var row = _gridView.GetAqaDataRow(cell.RowHandle);
                            var column = dataView.Table.Columns[cell.Column.FieldName] as PelberaDataColumn;
                            if (row != null && column != null && !IsCellReadOnly(row, column))
                            {
                                // The whole text goes into each selected cell; PasteValues later
                                // drops any cell whose column type does not accept it.
                                valuesToEdit.Add(new Tuple<PelberaDataRow, PelberaDataColumn, string>(row, column, clipboardText));
                            }
                        }
                    }
                    // All gathered cells are written in one batch; cells that PasteValues filters
                    // out are not reported.
                    PasteValues(valuesToEdit);
                }
                catch (ExternalException)
                {
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(120, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Updates the value of the column associated with the corresponding datasource property
        /// </summary>
        /// <param name="objIds"></param>
        public void HandleObjectsDataChanged(List<PlantObjectId> objIds)
        {
            // Pulls the latest values for the given objects into the bound table through the
            // ChangesManager, posts any open editor and refreshes the grid. Nothing happens when
            // no data is bound.
            if (CurrentDataSource != null)
            {
                var aqaTable = CurrentDataSource.Table;

                CurrentProjectPart.ChangesManager.UpdateTableValues(aqaTable, objIds);
                _gridView.PostEditor();
                _gridView.RefreshData();
            }
        }

        /// <summary>
        /// Refreshing the data view regenerates its rows, which applies the "hide records without
        /// change history" option again in OnDataSource_RowsGenerated.
        /// </summary>
        public void HandleRecordsWithoutChangeVisibility()
        {
            CurrentDataSource?.Refresh();
            _gridView.RefreshData();
        }

        /// <summary>
        /// Selects the specified row of the grid, if it exists and sets the focus
        /// </summary>
        public bool SelectRowForObjectId(PlantObjectId objId)
        {
            // Finds the row by RowId, focuses it and selects its first visible cell. Invalid ids,
            // rows that are not found and any exception all return false; true is returned only
            // once the row has been focused.
            bool found = false;

            try
            {
                if (objId.IsValid)
                {
                    int rowHandle = FindRowHandle(objId);
                    if (_gridView.IsValidRowHandle(rowHandle))
                    {
                        _gridView.FocusedRowHandle = rowHandle;
                        if (_gridView.VisibleColumns.Count > 0)
                        {
                            _gridView.SelectCell(rowHandle, _gridView.VisibleColumns[0]);
                        }
                        found = true;
                    }
                }

                return found;
            }
            catch
            {
                return found;
            }
        }

        /// <summary>
        /// Unpins every column by setting Fixed to None, walking the columns from last to first.
        /// </summary>
        public void UnfreezeColumns()
        {
            try
            {
                for (int i = _gridView.Columns.Count - 1; i >= 0; i--) //Make sure we do the loop in reverse order
                {
                    _gridView.Columns[i].Fixed = FixedStyle.None;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Pins to the left each column whose visible index is lower than the focused column's; the
        /// focused column itself stays unpinned. Example: focus at visible index 3 pins the columns
        /// at 0, 1 and 2. Without a focused column, warning 121 is shown.
        /// </summary>
        public void FreezeFocusedColumn()
        {
            if (_gridView.FocusedColumn != null)
            {
                int focusedColIndex = _gridView.FocusedColumn.VisibleIndex;

                foreach (GridColumn col in _gridView.Columns.OrderBy(o => o.VisibleIndex).ToList())
                {
                    if (col.VisibleIndex < focusedColIndex)
                    {
                        col.Fixed = FixedStyle.Left;
                    }
                }
            }
            else
            {
                string mainInstruction = PlantToolsResources.Msg_NoColumnsToFreeze_MainInstruction;
                string content0 = PlantToolsResources.Msg_NoColumnsToFreeze_Conten0;
                string msg = string.Join("|", new List<string> { content0 });
                GenericDialog.ShowWarning(121, mainInstruction, msg);
            }
        }

        /// <summary>
        /// Pins whichever column is displayed first; a lookup result of -1 leaves all columns
        /// unchanged.
        /// </summary>
        public void FreezeFirstColumn()
        {
            int firstColumnIndex = _gridView.GetAbsoluteColumnIndexFromDisplayIndex(0);
            if (firstColumnIndex > -1 && firstColumnIndex < _gridView.Columns.Count)
            {
                _gridView.Columns[firstColumnIndex].Fixed = FixedStyle.Left;
            }
        }

        public void DisableEditing()
        {
            _gridView.OptionsBehavior.Editable = false;
        }

        public void CloseEditor()
        {
            _gridView.CloseEditor();
        }

        /// <summary>
        /// Gets the PlantObjectId corresponding to the active (focused) cell of the grid
        /// </summary>
        /// <returns></returns>
        public PlantObjectId GetCurrentObjectId()
        {
            // int.MinValue is the grid's invalid row handle. In that case, or when the row is not
            // a Pelbera row, PlantObjectId.Null is returned.
            PlantObjectId objId = PlantObjectId.Null;
            if (_gridView.FocusedRowHandle != int.MinValue)
            {
                var aqaRow = _gridView.GetAqaDataRow(_gridView.FocusedRowHandle);
                if (aqaRow != null)
                {
                    objId = aqaRow.PlantObjectId;
                }
            }

            return objId;
        }

        public List<PlantObjectId> GetSelectedObjectIds()
        {
            return _gridView.GetSelectedObjectIds();
        }

        // used to save current cell info when 'Save As' is called
        public void GetCurrentCellInfo(out int rowIndex, out string columnName)
        {
            // -1 and null are the "no focused cell" results, which SetCurrentCellInfo ignores.
            rowIndex = -1;
            columnName = null;
            if (_gridView.IsValidRowHandle(_gridView.FocusedRowHandle) && _gridView.FocusedColumn != null)
            {
                columnName = _gridView.FocusedColumn.FieldName;
                rowIndex = _gridView.FocusedRowHandle;
            }
        }

        // used to restore current cell info when 'Save As' is called
        public void SetCurrentCellInfo(int rowIndex, string columnName)
        {
            // Only row handles from 0 to DataRowCount - 1 are restored. An unknown column name
            // sets FocusedColumn to null.
            if (rowIndex >= 0 && rowIndex < _gridView.DataRowCount)
            {
                _gridView.FocusedRowHandle = rowIndex;
                if (!string.IsNullOrEmpty(columnName))
                {
                    _gridView.FocusedColumn = _gridView.Columns.ColumnByFieldName(columnName);
                }
            }
        }

        /// <summary>
        /// Replaces the focused cell's value with the replacement string only when its current text
        /// matches the find criteria; a failed write shows dialog 122.
        /// </summary>
        public void ReplaceCurrentCellValue(FindReplaceInfo fi)
        {
            if (_gridView.IsValidFocusedCell())
            {
                object value = _gridView.FocusedValue;
                if (value != null && FindUtils.IsMatch(value.ToString(), fi))
                {
                    try
                    {
                        _gridView.SetFocusedValue(fi.ReplaceString);
                    }
                    catch (Exception ex)
                    {
                        GenericDialog.ShowError(122, this, PlantToolsResources.ErrorText, ex.Message, ex);
                        Log.Error(ex.Message, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Captures what is shown: the visible columns in display order and the RowId of each row
        /// in the grid's current order. Rows that are not Pelbera row views are skipped.
        /// </summary>
        public ViewConfiguration GetViewConfiguration()
        {
            List<int> dataRowIds = new List<int>();
            for (int i = 0; i < _gridView.RowCount; i++)
            {
                PelberaDataRow row = (_gridView.GetRow(i) as PelberaRowView)?.Row;
                if (row != null)
                {
                    dataRowIds.Add(row.RowId);
                }
            }

            ViewConfiguration viewConfig = new ViewConfiguration(

                /*columnsConfiguration*/
                _gridView.Columns
                .Where(o => o.Visible && o.VisibleIndex >= 0)
                .OrderBy(o => o.VisibleIndex)
                .Select(o => o.FieldName)
                .ToList(),

                /*dataConfiguration*/
                dataRowIds); 
            
            return viewConfig;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// These four properties resolve through the manager singleton on every access; the
        /// null-conditional chain yields null when there is no project or no active part.
        /// </summary>
        private static ProjectManager CurrentProject => Manager.Instance.CurrentProject;

        private static IDatabase_ CurrentDatabase => CurrentProjectPart?.Database;

        private static IACPDatabase CurrentACPDatabase => CurrentDatabase?.ACPDatabase;

        private static ProjectPartManager CurrentProjectPart => CurrentProject?.ActivePart;

        /// <summary>
        /// The grid's DataSource cast to a Pelbera data view; null when nothing is bound or another
        /// type is bound.
        /// </summary>
        private PelberaDataView CurrentDataSource
        {
            get => _gridControl.DataSource as PelberaDataView;

            // Rebinding clears the column filters, removes every column and clears the filter
            // string before the new view is assigned, so no filter or column from the previous
            // data survives. The sequence runs with _updatingDataGrid set and inside
            // BeginUpdate/EndUpdate, and the finally block resets both.
            set
            {
                try
                {
                    _updatingDataGrid = true;
                    _gridControl.BeginUpdate();
                    _gridView.ClearColumnsFilter();
                    _gridView.Columns.Clear();
                    _gridControl.DataSource = null;
                    _gridView.ActiveFilterString = null;
                    if (value != null)
                    {
                        _gridControl.DataSource = value;
                    }

                    try
                    {
                        // Failures in refreshing, best fit or sort-mode setup are swallowed; the
                        // binding itself stays in place.
                        _gridView.RefreshData();

                        _gridView.BestFitColumns();

                        foreach (GridColumn col in _gridView.Columns)
                        {
                            if (col.ColumnType == typeof(string))
                            {
                                // String columns use custom sorting so OnGridView_CustomColumnSort
                                // can order numeric-looking text by number.
                                col.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                finally
                {
                    _gridControl.EndUpdate();
                    _updatingDataGrid = false;
                }
            }
        }

        /// <summary>
        /// Adding owned objects without graphics needs a PnId part and either the PIDObjects view,
        /// or the DrawingData view with at least one drawing selected.
        /// </summary>
        private bool IsAddingNGNPOEnabled
        {
            get
            {
                return _view != null && CurrentProjectPart.PartType == ProjectPartType.PnId &&
                       (_view.ViewType == DataViewType.PIDObjects
                        || (_view.ViewType == DataViewType.DrawingData && CurrentProjectPart.SelectedDrawings.Count > 0));
            }
        }

        /// <summary>
        /// Same condition as IsAddingNGNPOEnabled.
        /// </summary>
        private bool IsAddingGNPOEnabled
        {
            get
            {
                return _view != null && CurrentProjectPart.PartType == ProjectPartType.PnId &&
                       (_view.ViewType == DataViewType.PIDObjects
                        || (_view.ViewType == DataViewType.DrawingData && CurrentProjectPart.SelectedDrawings.Count > 0));
            }
        }

        /// <summary>
        /// Converts the stored ARGB setting to a Color on first use; see the cached color fields.
        /// </summary>
        private Color NGNPOColor
        {
            get
            {
                if (_ngnpoColor.IsEmpty)
                {
                    _ngnpoColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status006Color);
                }

                return _ngnpoColor;
            }
        }

        private Color GNPOColor
        {
            get
            {
                if (_gnpoColor.IsEmpty)
                {
                    _gnpoColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status005Color);
                }

                return _gnpoColor;
            }
        }

        private Color NGNPONiColor
        {
            get
            {
                if (_ngnpoNiColor.IsEmpty)
                {
                    _ngnpoNiColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status017Color);
                }

                return _ngnpoNiColor;
            }
        }

        private Color GNPONiColor
        {
            get
            {
                if (_gnpoNiColor.IsEmpty)
                {
                    _gnpoNiColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status016Color);
                }

                return _gnpoNiColor;
            }
        }
        
        /// <summary>
        /// Layout options used for both saving and restoring. Column layout and data settings are
        /// both stored, so restoring a stream brings back both.
        /// </summary>
        private static OptionsLayoutGrid CreateSettingsStorageOptions()
        {
            var options = new OptionsLayoutGrid { Columns =
                                                        {
                                                            StoreLayout = true
                                                        },
                                                    StoreDataSettings = true
                                                };
           
            return options;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Find the grid row handle for the given objId, if it exists
        /// </summary>
        private int FindRowHandle(PlantObjectId objId)
        {
            // Linear scan over the data rows that compares RowId only. It returns int.MinValue,
            // the grid's invalid handle, when no row matches.
            int rowHandle = int.MinValue;

            for (int i = 0; i < _gridView.DataRowCount; i++)
            {
                var aqaRow = _gridView.GetAqaDataRow(i);
                if (aqaRow != null && aqaRow.RowId == objId.RowId)
                {
                    rowHandle = i;
                    break;
                }
            }

            return rowHandle;
        }

        /// <summary>
        /// PlantObjectId.Null when the handle does not resolve to a Pelbera row.
        /// </summary>
        private PlantObjectId GetObjectId(int rowHandle)
        {
            var aqaRow = _gridView.GetAqaDataRow(rowHandle);
            if (aqaRow != null)
            {
                return aqaRow.PlantObjectId;
            }
            else
            {
                return PlantObjectId.Null;
            }
        }
        /// <summary>
        /// A column counts as empty when no data row holds a non-null value with non-empty text;
        /// with zero rows it is reported as empty.
        /// </summary>
        private bool IsColumnEmpty(string colName)
        {
            for (int i = 0; i < _gridView.DataRowCount; i++)
            {
                object val = _gridView.GetRowCellValue(i, colName);
                if (val != null && !string.IsNullOrEmpty(val.ToString()))
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsFocusedCellReadOnly()
        {
            return IsCellReadOnly(_gridView.FocusedRowHandle, _gridView.FocusedColumn);
        }

        private bool IsCellReadOnly(GridCell cell)
        {
            return IsCellReadOnly(cell.RowHandle, cell.Column);
        }

        /// <summary>
        /// returns true if the cell given by (rowHandle, gridCol) is read-only
        /// </summary>
        private bool IsCellReadOnly(int rowHandle, GridColumn gridCol)
        {
            // Resolves the handle and column to a Pelbera row and table column, then defers to the
            // data overload. An invalid handle, a null column or a missing row returns false here,
            // whereas the data overload returns true for null inputs.
            if (_gridView.IsValidRowHandle(rowHandle) && gridCol != null)
            {
                var row = _gridView.GetAqaDataRow(rowHandle);
                if (row != null)
                {
                    var column = CurrentDataSource.Table.Columns[gridCol.FieldName] as PelberaDataColumn;
                    return IsCellReadOnly(row, column);
                }
            }

            return false;
        }

        /// <summary>
        /// Editability rules, checked in order: missing row or column, read-only column, related or
        /// tag column, the "To" and "From" columns, a per-row column with no source property for
        /// this row, and a property whose acquisition mode is Acquire. Any one of them makes the
        /// cell read-only.
        /// </summary>
        private bool IsCellReadOnly(PelberaDataRow aqaDataRow, PelberaDataColumn column)
        {
            if (aqaDataRow == null || column == null)
            {
                return true;
            }

            if (column.ReadOnly)
            {
                return true;
            }

            if (column.IsRelatedColumn || column.IsTagColumn || column.ColumnName == "To" || column.ColumnName == "From")
            {
                return true;
            }

            string columnSource = column.ColumnName;
            // For per-row columns, the acquisition check below uses the row's mapped property; a
            // row without a mapping is read-only.
            if (column.HasPerRowSourceProperties && !aqaDataRow.TryGetPerRowSourceProperty(column.ColumnName, out columnSource))
            {
                return true;
            }

            // A property in Acquire mode is treated as read-only, so the grid refuses direct edits
            // to it.
            if (CurrentProjectPart.ChangesManager.GetAcquisitionMode(aqaDataRow.PlantObjectId, columnSource.GetUndecoratedColumnName()) == AcquisitionMode.Acquire)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True as soon as one selected, editable cell has a column type that accepts the whole
        /// clipboard text. It enables the Paste menu item and is the first check in HandlePaste.
        /// </summary>
        private bool IsPasteAllowed()
        {
            if (Clipboard.ContainsText())
            {
                string clipboardText = Clipboard.GetText();
                var cells = _gridView.GetSelectedCells();
                if (cells != null && cells.Length > 0)
                {
                    for (int i = 0; i < cells.Length; i++)
                    {
                        var selectedCell = cells[i];
                        PelberaDataView dataView = CurrentDataSource;
                        var row = _gridView.GetAqaDataRow(selectedCell.RowHandle);
                        if (row != null)
                        {
                            string colName = selectedCell.Column.FieldName;
                            var column = dataView.Table.Columns[colName] as PelberaDataColumn;
                            if (!IsCellReadOnly(row, column))
                            {
                                if (PlantDataManagerCommon.Utils.IsDataTypeMatch(clipboardText, dataView.Table.Columns[colName].DataType))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Allows "change to database value / old value" only for a single selected object. The
        /// focused cell must be valid and editable, the object must be valid and placed, and the
        /// ChangesManager must hold a change record for that property whose value has actually
        /// changed.
        /// </summary>
        private bool IsResetValueAllowed()
        {
            var selectedObjectIds = GetSelectedObjectIds();
            if (selectedObjectIds.Count != 1)
            {
                return false;
            }

            if (_gridView.FocusedColumn == null || !_gridView.IsValidRowHandle(_gridView.FocusedRowHandle))
            {
                return false;
            }

            if (IsFocusedCellReadOnly())
            {
                return false;
            }

            PlantObjectId objId = GetCurrentObjectId();
            if (!objId.IsValid || objId.IsNotPlaced)
            {
                return false;
            }

            string propName = GetPropertyNameForColumn(_gridView.FocusedColumn, _gridView.GetAqaDataRow(_gridView.FocusedRowHandle));
            if (string.IsNullOrEmpty(propName))
            {
                return false;
            }

            var propChange = CurrentProjectPart.ChangesManager.GetPropertyDataChange(objId, propName);
            if (propChange == null)
            {
                return false;
            }

            return propChange.IsValueChanged;
        }

        /// <summary>
        /// Link configurations offered for the focused cell: those with link status Success, whose
        /// class is related to the object's class and which link the column's undecorated property.
        /// The list is empty when there is no focused column, no object, no column tag, a related
        /// column or no links manager.
        /// </summary>
        private List<ILinkConfigurationHandler> GetCurrentCellLinkConfigurations()
        {
            var linkConfigs = new List<ILinkConfigurationHandler>();
            if (_gridView.FocusedColumn == null)
            {
                return linkConfigs;
            }

            PlantObjectId objId = GetCurrentObjectId();
            if (objId.IsNull)
            {
                return linkConfigs;
            }

            PelberaDataColumn col = _gridView.FocusedColumn.Tag as PelberaDataColumn;
            if (col == null)
            {
                return linkConfigs;
            }

            if (col.IsRelatedColumn)
            {
                return linkConfigs; // exclude column
            }

            string colpropName = col.ColumnName.GetUndecoratedColumnName();

            string className = CurrentProjectPart.Database.GetObjectClassName(objId);
            var lcMngr = CurrentProject.LinksManager;
            
            if(lcMngr != null)
            {
                foreach (var lc in lcMngr.LinkConfigurationHandlers)
                {
                    if (lc.LinkStatus.Status == FenroNor.PluginUtils.PlantLink.Status.Success && CurrentProjectPart.Database.AreClassesRelated(lc.ClassName, className) &&
                        lc.IsClassPropertyLinked(colpropName))
                    {
                        linkConfigs.Add(lc);
                    }
                }
            }

            return linkConfigs;
        }

        /// <summary>
        /// Single-cell paste by grid handle; resolves the row and table column and passes them to
        /// the data overload.
        /// </summary>
        private void PasteValue(int rowHandle, GridColumn gridColumn, string text)
        {
            PelberaDataView dataView = CurrentDataSource;
            var row = _gridView.GetAqaDataRow(rowHandle);
            if (row != null && gridColumn != null)
            {
                string colName = gridColumn.FieldName;
                var column = dataView.Table.Columns[colName] as PelberaDataColumn;
                PasteValue(row, column, text);
            }
        }

        /// <summary>
        /// Turns (row, column, text) triples into property changes and sends them to the
        /// ChangesManager in one SetNewDataBatch call. Entries with null parts, read-only cells,
        /// columns missing from the row's table, related columns or text of the wrong type are
        /// dropped. Per-row columns write to the row's mapped property, and an empty result sends
        /// nothing.
        /// </summary>
        public void PasteValues(List<Tuple<PelberaDataRow, PelberaDataColumn, string>> selectedRowsAndColumnsList)
        {
            var dataView = CurrentDataSource;
            var objectPropertyChangeDataList = new List<ObjectPropertyChangeData>();

            foreach ((PelberaDataRow aqaRow, PelberaDataColumn aqaColumn, string pasteText) in selectedRowsAndColumnsList)
            {
                if (aqaRow != null && aqaColumn != null)
                {
                    string colName = aqaColumn.ColumnName;

                    if (IsCellReadOnly(aqaRow, aqaColumn) || !aqaRow.Table.Columns.Contains(colName))
                    {
                        continue;
                    }

                    var column = aqaRow.Table.Columns[colName] as PelberaDataColumn;

                    if (column.IsRelatedColumn || !PlantDataManagerCommon.Utils.IsDataTypeMatch(pasteText, dataView.Table.Columns[colName].DataType))
                    {
                        continue;
                    }

                    string propertyToUpdate = colName;
                    // Example: a per-row column "X" mapped to "Size" on this row writes to "Size".
                    // Rows without a mapping never get here, because IsCellReadOnly above already
                    // dropped them.
                    if (column.HasPerRowSourceProperties && aqaRow.TryGetPerRowSourceProperty(colName, out var underlyingProperty))
                    {
                        propertyToUpdate = underlyingProperty;
                    }

                    // Decorations are stripped, so the ChangesManager receives the plain property
                    // name.
                    string propertyNameToUpdate = propertyToUpdate.GetUndecoratedColumnName();
                    objectPropertyChangeDataList.Add(new ObjectPropertyChangeData(aqaRow.PlantObjectId, propertyNameToUpdate, pasteText, ChangeSource.User));
                }
            }

            if (objectPropertyChangeDataList.Count > 0)
            {
                CurrentProject.ActivePart.ChangesManager.SetNewDataBatch(objectPropertyChangeDataList, PlantObjectId.Null);
            }
        }

        /// <summary>
        /// Writes one text value when the cell is editable and the text matches the column type; a
        /// mismatch is dropped without a message.
        /// </summary>
        private void PasteValue(PelberaDataRow aqaDataRow, PelberaDataColumn column, string text)
        {
            var dataView = CurrentDataSource;

            if (aqaDataRow == null || column == null)
            {
                return;
            }

            string colName = column.ColumnName;

            if (IsCellReadOnly(aqaDataRow, column))
            {
                return;
            }
            if (PlantDataManagerCommon.Utils.IsDataTypeMatch(text, dataView.Table.Columns[colName].DataType))
            {
                CurrentProject.ActivePart.ChangesManager.SetNewData(aqaDataRow.PlantObjectId, colName, text, ChangeSource.User);
            }
        }

        /// <summary>
        /// Writes a stored value back into the focused cell; getValue picks which one, the current
        /// database value or the old data model value, from the property's change record. Nothing
        /// happens when the focused column maps to no property for this row.
        /// </summary>
        private void ResetValue(Func<PropertyDataChange, object> getValue)
        {
            int focusedRowHandle = _gridView.FocusedRowHandle;
            var aqaRow = _gridView.GetAqaDataRow(focusedRowHandle);
            var objId = GetCurrentObjectId();
            var propName = GetPropertyNameForColumn(_gridView.FocusedColumn, aqaRow);
            if (string.IsNullOrEmpty(propName))
            {
                return;
            }

            var propChange = CurrentProjectPart.ChangesManager.GetPropertyDataChange(objId, propName);
            string colName = GetPropertyNameForColumn(_gridView.FocusedColumn);

            CurrentProject.ActivePart.ChangesManager.SetNewData(aqaRow.PlantObjectId, colName, getValue.Invoke(propChange), ChangeSource.User);
        }

        /// <summary>
        /// Adds filter to the active filter through FilterUtils.CombineFilters instead of replacing
        /// it. If the combined filter cannot be applied, the exception is logged and dialog 123 is
        /// shown.
        /// </summary>
        private void ApplyFilter(string filter)
        {
            try
            {
                string currFilter = _gridView.ActiveFilterString;
                
                _gridView.ActiveFilterString = FilterUtils.CombineFilters(currFilter, filter);
            }
            catch (Exception ex)
            {
                Log.Error("[ApplyFilter] - caught exception", ex);
                
                string mainInstruction = PlantToolsResources.Msg_InvalidFilter_MainInstruction;
                string content0 = PlantToolsResources.Msg_InvalidFilter_Content0;
                string msg = string.Join("|", new List<string> { content0 });
                GenericDialog.ShowError(123, mainInstruction, msg, ex);
                Log.Error(msg);
            }
        }

        /// <summary>
        /// When the active part has no ACP database, asks the user whether to create one and, on
        /// Yes, creates it under a wait cursor; a failure shows dialog 125. Callers check
        /// CurrentACPDatabase again afterwards, because the user may decline or creation may fail.
        /// </summary>
        private void CheckCreateACPDatabaseForNPO()
        {
            if (CurrentACPDatabase == null)
            {
                string content0 = CurrentProjectPart.PartType == ProjectPartType.PnId
                                      ? PlantToolsResources.Msg_PID_ACPDatabaseCreation
                                      : PlantToolsResources.Msg_P3D_ACPDatabaseCreation;
                string mainInstruction = PlantToolsResources.Msg_PID_P3D_ACPDatabaseCreation_MainInstruction;
                const int errorCode = 124;
                if (GenericDialog.ShowYNQuestion(errorCode, this, mainInstruction, content0) == DialogResult.Yes)
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        CurrentProjectPart.CreateACPDatabase();
                    }
                    catch (Exception ex)
                    {
                        string msg = CurrentProjectPart.PartType == ProjectPartType.PnId
                                         ? PlantToolsResources.Msg_PID_FailedToCreateACPDatabase
                                         : PlantToolsResources.Msg_P3D_FailedToCreateACPDatabase;
                        const int dialogUniqueErrorCode = 125;
                        GenericDialog.ShowError(dialogUniqueErrorCode, this, PlantToolsResources.ErrorText, msg, ex);
                        Log.Error(ex.Message, ex);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Adds an owned object under the focused object after making sure the ACP database exists.
        /// The collaboration utilities are started for the configured AutoCAD version before the
        /// dialog and closed after it.
        /// </summary>
        private void AddOwnedNPO(bool addGraphicalObject)
        {
            CheckCreateACPDatabaseForNPO();
            if (CurrentACPDatabase == null)
            {
                return;
            }

            PlantObjectId objId = GetCurrentObjectId();
            if (objId.IsNull)
            {
                return;
            }

            var collaborationUtils = PlantProjectConfig.SettingsManager.Instance.CollaborationUtils;

            collaborationUtils.Start(Manager.Instance.Settings.AutoCADVersion);

            NPOUtils.LaunchAddNPODialog(CurrentProjectPart, objId, addGraphicalObject);

            collaborationUtils.Close();
        }

        /// <summary>
        /// Checks whether the specified property is an "Additional Tag" property for the given object.
        /// Additional tag properties should not be editable via the DataManager grid.
        /// </summary>
        private bool IsAdditionalTagColumnForObject(PlantObjectId objId, string propName)
        {
            // The check needs a valid object, a class name and a class definition; a missing piece
            // or any exception gives false, so the cell keeps its normal editor. A Piping part
            // type is passed as the isNgnpo flag.
            if (string.IsNullOrEmpty(propName) || objId.IsNull || !objId.IsValid)
            {
                return false;
            }

            try
            {
                var part = CurrentProjectPart;
                if (part?.Database == null)
                {
                    return false;
                }

                string className = part.Database.GetObjectClassName(objId);
                if (string.IsNullOrEmpty(className))
                {
                    return false;
                }

                var classDef = part.Database.GetClassDefinition(className);
                if (classDef == null)
                {
                    return false;
                }

                bool isNgnpo = part.PartType == ProjectPartType.Piping;
                return AssignTagPropertiesConfig.UsedClasses.IsAdditionalTagProperty(classDef, propName, isNgnpo);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The property behind a column is its SourceObjectProperty when that is set, otherwise the
        /// field name; untagged columns also use the field name.
        /// </summary>
        private string GetPropertyNameForColumn(GridColumn gridColumn)
        {
            if (gridColumn == null)
            {
                return null;
            }

            var aqaCol = gridColumn.Tag as PelberaDataColumn;
            if (aqaCol == null)
            {
                return gridColumn.FieldName;
            }

            return !string.IsNullOrEmpty(aqaCol.SourceObjectProperty) ? aqaCol.SourceObjectProperty : gridColumn.FieldName;
        }

        /// <summary>
        /// Per-row columns resolve through the row, giving the mapped property or null when the row
        /// has none; callers treat null as "no property". Other columns fall back to the
        /// column-level name.
        /// </summary>
        private string GetPropertyNameForColumn(GridColumn gridColumn, PelberaDataRow row)
        {
            if (row != null && gridColumn?.Tag is PelberaDataColumn aqaColumn && aqaColumn.HasPerRowSourceProperties)
            {
                return row.TryGetPerRowSourceProperty(aqaColumn.ColumnName, out string underlyingProperty)
                    ? underlyingProperty
                    : null;
            }

            return GetPropertyNameForColumn(gridColumn);
        }

        #endregion

        #region Private Event Handlers

        /// <summary>
        /// Decorate grid cell column appearance
        /// </summary>
        private void OnGridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Per-cell colors, applied in order so later steps win. First come disabled colors for
            // read-only columns and unmapped per-row cells, then a change-status background with a
            // contrasting text color, then the not-placed text color. Last, selected cells other
            // than the focused one get the selection tint.
            if (e.RowHandle < 0)
            {
                // we are only interested in actual data rows
                return;
            }

            if (CurrentProject?.ActivePart == null)
            {
                return;
            }

            var aqaRow = _gridView.GetRow(e.RowHandle) as PelberaRowView;
            
            var selectedRow = aqaRow?.Row;
            if (selectedRow == null)
            {
                return;
            }

            Color bgColor = Color.Empty;

            // read-only columns: apply style for all cells
            if (e.Column.ReadOnly)
            {
                var skin = CommonSkins.GetSkin(_gridControl.LookAndFeel);
                bgColor = skin.Colors[CommonColors.DisabledControl];
                e.Appearance.ForeColor = skin.Colors[CommonColors.DisabledText];
            }
            else
            {
                if (e.Column.Tag is PelberaDataColumn { HasPerRowSourceProperties: true } dynamicColumn
                    && !selectedRow.TryGetPerRowSourceProperty(dynamicColumn.ColumnName, out _))
                {
                    var skin = CommonSkins.GetSkin(_gridControl.LookAndFeel);
                    bgColor = skin.Colors[CommonColors.DisabledControl];
                    e.Appearance.ForeColor = skin.Colors[CommonColors.DisabledText];
                }
            }

            // Related columns are never colored by change status.
            var aqaColumn = e.Column.Tag as PelberaDataColumn;
            if (aqaColumn == null || !aqaColumn.IsRelatedColumn)
            {
                var propName = GetPropertyNameForColumn(e.Column, selectedRow);

                // A null property name, as for an unmapped per-row cell, counts as no change.
                ChangeStatus status = string.IsNullOrEmpty(propName) ? ChangeStatus.None : CurrentProject.ActivePart.ChangesManager.GetPropChangeStatus(selectedRow.PlantObjectId, propName);

                if (status != ChangeStatus.None)
                {
                    bgColor = Manager.Instance.GetStatusColor(status);
                    e.Appearance.ForeColor = FenroNor.PlantDataManagerCommon.Utils.ContrastColor(bgColor);
                }
            }

            e.Appearance.BackColor = bgColor;

            // Not-placed objects override the text color set above. The "Ni" variants are used
            // when the object is in the XML data cache.
            if (selectedRow.PlantObjectId.IsGraphicalNotPlaced)
            {
                e.Appearance.ForeColor = selectedRow.PlantObjectId.IsInXmlDataCache ? GNPONiColor : GNPOColor;
            }
            else
            {
                if (selectedRow.PlantObjectId.IsNonGraphicalNotPlaced)
                {
                    e.Appearance.ForeColor = selectedRow.PlantObjectId.IsInXmlDataCache ? NGNPONiColor : NGNPOColor;
                }
            }

            // set selection color
            if (_gridView.IsCellSelected(e.RowHandle, e.Column))
            {
                // Selected but unfocused cells get the selection color, blended with any
                // background already set so status colors stay visible; the focused cell keeps its
                // own colors.
                if (_gridView.FocusedRowHandle != e.RowHandle || _gridView.FocusedColumn != e.Column)
                {
                    if (e.Appearance.BackColor.IsEmpty)
                    {
                        e.Appearance.BackColor = ColorUtils.CellSelectionColor;
                    }
                    else
                    {
                        e.Appearance.BackColor = ColorUtils.ComputeSelectionColor(e.Appearance.BackColor, ColorUtils.CellSelectionColor);
                    }
                }
            }
        }

        private void OnGridViews_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
        }

        /// <summary>
        /// Escape is marked as handled and goes no further. Delete, while the grid is editable,
        /// clears each editable selected cell in one batch, writing DBNull to the row's mapped
        /// property.
        /// </summary>
        private void OnGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                return;
            }

            // DEL key: delete the value from selected cell(s)
            if (e.KeyCode == Keys.Delete && Editable)
            {
                GridCell[] selectedCells = _gridView.GetSelectedCells();
                var objectPropertyChangeDataList = new List<ObjectPropertyChangeData>();

                foreach (GridCell selectedCell in selectedCells)
                {
                    if (selectedCell.Column.ReadOnly)
                    {
                        continue;
                    }

                    var gridRow = _gridView.GetAqaDataRow(selectedCell.RowHandle);

                    if (gridRow == null || IsCellReadOnly(selectedCell))
                    {
                        continue;
                    }

                    // Read-only cells are skipped, and per-row columns write to the property the
                    // row maps to.
                    var propertyName = GetPropertyNameForColumn(selectedCell.Column, gridRow);

                    objectPropertyChangeDataList.Add(new ObjectPropertyChangeData(gridRow.PlantObjectId, propertyName, DBNull.Value, ChangeSource.User));
                }

                if (objectPropertyChangeDataList.Count > 0)
                {
                    CurrentProject.ActivePart.ChangesManager.SetNewDataBatch(objectPropertyChangeDataList, PlantObjectId.Null);
                }
            }
        }

        /// <summary>
        /// Colors the row indicator with the highest change status among the row's columns. The
        /// default indicator is painted first, the status color is filled over it, and the
        /// indicator image is drawn again, centered, on top. Rows without a valid object id keep
        /// the default drawing.
        /// </summary>
        private void OnGridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            try
            {
                if (sender is not GridView || !e.Info.IsRowIndicator || !_gridView.IsValidRowHandle(e.RowHandle))
                {
                    return;
                }

                // Get the PlantObjectId
                PlantObjectId objId = GetObjectId(e.RowHandle);
                if (!objId.IsValid)
                {
                    return;
                }

                e.Painter.DrawObject(e.Info);
                e.Handled = true;

                // look for highest priority change status
                ChangeStatus status = ChangeStatus.None;
                ProjectPartChangesManager changesManager = CurrentProject?.ActivePart?.ChangesManager;
                // ChangeStatus values are compared as numbers, so the largest one found wins; a
                // per-column error is logged and counts as None.
                for (int i = 0; i < _gridView.Columns.Count; ++i)
                {
                    var tempChangeStatus = ChangeStatus.None;
                    try
                    {
                        // determine status for column
                        var aqaDataColumn = _gridView.Columns[i].Tag as PelberaDataColumn;
                        if (aqaDataColumn == null || !aqaDataColumn.IsRelatedColumn)
                        {
                            var propName = GetPropertyNameForColumn(_gridView.Columns[i]);

                            if (changesManager != null)
                            {
                                tempChangeStatus = changesManager.GetPropChangeStatus(objId, propName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.Message, ex);
                    }

                    // keep highest priority only
                    if (status < tempChangeStatus )
                    {
                        status = tempChangeStatus;
                    }
                }

                Color c = Color.Empty;
                if (status != ChangeStatus.None)
                {
                    c = Manager.Instance.GetStatusColor(status);
                }

                // With no status the color is Color.Empty, whose alpha is zero, so the fill leaves
                // the default painting visible.
                using (SolidBrush brush = new SolidBrush(c))
                {
                    var rect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);

                    e.Graphics.FillRectangle(brush, rect);
                }

                var size = ImageCollection.GetImageListSize(e.Info.ImageCollection);
                Rectangle bounds = e.Bounds;
                // Centering example: bounds 40 pixels wide and a 16-pixel image give an x offset
                // of (40 - 16) / 2 = 12.
                ImageCollection.DrawImageListImage(e.Cache, e.Info.ImageCollection, e.Info.ImageIndex, new Rectangle(bounds.X + (bounds.Width - size.Width) / 2, bounds.Y + (bounds.Height - size.Height) / 2,
                    size.Width, size.Height));
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Cancels editing for per-row columns when the focused row has no source property for that
        /// column, matching the read-only rule and the disabled colors.
        /// </summary>
        private void OnGridView_ShowingEditor(object sender, CancelEventArgs e)
        {
            // Disable editing of per-row source-synchronized cells that have no source property for the row.
            var focusedColIndex = _gridView.FocusedColumn;
            if (focusedColIndex?.Tag is PelberaDataColumn { HasPerRowSourceProperties: true } dynamicCol)
            {
                var aqaRow = _gridView.GetAqaDataRow(_gridView.FocusedRowHandle);
                if (aqaRow == null || !aqaRow.TryGetPerRowSourceProperty(dynamicCol.ColumnName, out _))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Only popup editors matter. Removing the handler before adding it keeps one subscription
        /// per editor instance, even when the editor is shown repeatedly.
        /// </summary>
        private void OnGridView_ShownEditor(object sender, EventArgs e)
        {
            var popupEditor = _gridView.ActiveEditor as PopupBaseEdit;
            if (popupEditor == null)
            {
                return;
            }

            // subscribe to CloseUp event that gets fired when popup closed OK
            popupEditor.Closed -= OnCellPopupEditor_Closed;
            popupEditor.Closed += OnCellPopupEditor_Closed;
        }

        void OnCellPopupEditor_Closed(object sender, ClosedEventArgs e)
        {
            // When a popup editor is closed by a key press (e.g. Enter), the event
            // CellValueChanged does not get triggered, leaving the actual storage value in the
            // data source not set. To remedy this, we force the value change to be processed.

            if (e.CloseMode != PopupCloseMode.Normal)
            {
                return;
            }

            // Posting is deferred with BeginInvoke so it runs after the popup has finished
            // closing; a failure is only logged.
            BeginInvoke(new MethodInvoker(() => {
                                                    try
                                                    {
                                                        _gridView.PostEditor();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Log.Error("[OnCellPopupEditor_Closed]", ex);
                                                    }
                                                }));
        }

        /// <summary>
        /// Forwards a user edit to the ChangesManager as a user change. It ignores edits made
        /// during rebinding and edits on non-data rows, untagged or related columns, rows no longer
        /// in the database and unmapped per-row cells. If the write fails, the cell is set back to
        /// the value read before the write and an error dialog is shown.
        /// </summary>
        private void OnGridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (_updatingDataGrid) // prevent re-entrancy
            {
                return;
            }

            if ((e.RowHandle < 0) || CurrentProject?.ActivePart == null)
            {
                return; // this may happen when adding a new record
            }

            var aqaColumn = e.Column?.Tag as PelberaDataColumn;
            if (aqaColumn == null || aqaColumn.IsRelatedColumn)
            {
                return;
            }

            var aqaRow = _gridView.GetRow(e.RowHandle) as PelberaRowView;

            var aqaDataRow = aqaRow?.Row;
            if (aqaDataRow == null)
            {
                return;
            }

            // A row missing from the database still counts when it is an object in the XML data
            // cache with a pending add or change task.
            bool rowExists = CurrentProject.ActivePart.Database.RowExists(aqaDataRow.RowId);
            if (!rowExists)
            {
                rowExists = aqaDataRow.PlantObjectId.IsInXmlDataCache && CurrentProject.ActivePart.Database.NPOxUtils.HasAddOrChangeTask(aqaDataRow.PlantObjectId);
            }

            if (!rowExists)
            {
                return; // may have been deleted meanwhile
            }

            string propName = GetPropertyNameForColumn(e.Column, aqaDataRow);
            if (string.IsNullOrEmpty(propName))
            {
                return;
            }

            // Read before writing so the cell can be restored if SetNewData throws.
            object oldValue = CurrentProject.ActivePart.ChangesManager.GetObjectProperty(aqaDataRow.PlantObjectId, propName);

            try
            {
                CurrentProject.ActivePart.ChangesManager.SetNewData(aqaDataRow.PlantObjectId, propName, e.Value, ChangeSource.User);
            }
            catch (Exception ex)
            {
                // revert value
                try
                {
                    aqaDataRow[e.Column.FieldName] = oldValue;
                }
                catch (Exception ex1)
                {
                    Log.Error(ex.Message, ex1);
                }

                Log.Error("[OnDataGridView_CellValueChanged] - exception caught", ex);
                
                // PDMExceptions of the two "value not set / not sent" kinds show dialog 126, other
                // PDMExceptions show 127 and all other exceptions show 128; each is also logged.
                if (ex is PDMException)
                {
                    var pdmEx = (PDMException)ex;
                    if (pdmEx.ErrorType == PDMErrorType.ERR_ERROR_CELL_VALUE_NOT_SET || pdmEx.ErrorType == PDMErrorType.ERR_NOTIFICATION_VALUE_NOT_SENT)
                    {
                        const int dialogUniqueErrorCode = 126;
                        GenericDialog.ShowError(dialogUniqueErrorCode, this, PlantToolsResources.ErrorText, ex.Message, ex);
                        Log.Error(ex.Message, ex);
                    }
                    else
                    {
                        const int dialogUniqueErrorCode = 127;
                        GenericDialog.ShowError(dialogUniqueErrorCode, this, PlantToolsResources.ErrorText, ex.Message, ex);
                        Log.Error(ex.Message, ex);
                    }
                }
                else
                {
                    const int dialogUniqueErrorCode = 128;
                    GenericDialog.ShowError(dialogUniqueErrorCode, this, PlantToolsResources.ErrorText, ex.Message, ex);
                    Log.Error(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Assigns the cell editor for each row cell and adds the change history button
        /// </summary>
        private void OnGridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            // Chooses the editor per cell: tag editors for tag and additional-tag properties,
            // combo boxes for editable picklists, and acquisition editors for acquisition columns.
            // Other columns keep the grid's default editor. It then applies not-placed colors and,
            // when change history applies, adds a history button.
            if (e.Column == null)
            {
                return;
            }

            var aqaColumn = e.Column.Tag as PelberaDataColumn;
            if (aqaColumn == null)
            {
                return;
            }

            // Rows without a valid object keep the default editor and get neither coloring nor a
            // history button.
            PlantObjectId objId = GetPlantObjectId(e.RowHandle);
            if (objId.IsNull || !objId.IsValid)
            {
                return;
            }

            var propName = GetPropertyNameForColumn(e.Column);
            // The key ties the editor to the row handle and column property, so an editor carrying
            // object-specific data is not shared between rows.
            var riKey = $"{e.RowHandle}-{propName}";
            _riCache.TryGetValue(riKey, out var ri);

            // The incoming editor can be shared by all cells of the column, so a not-placed color
            // set for an earlier row is cleared first.
            e.RepositoryItem.Appearance.ForeColor = Color.Empty;

            // First, check if it's a designated tag column
            bool isTagColumn = aqaColumn.IsTagColumn;
            
            // If not, check if it's an additional tag property for this specific object type/engineering state
            if (!isTagColumn)
            {
                isTagColumn = IsAdditionalTagColumnForObject(objId, propName);
            }
            
            if (isTagColumn)
            {
                // A cached tag editor gets a new launcher on every call, so it always opens for
                // the current object and property.
                if (ri is RepositoryItemObjectTagEdit tagEdit)
                {
                    tagEdit.TagEditorLauncher = new ObjectTagEditorLauncher(CurrentProjectPart, objId, propName);
                }
                else
                {
                    ri = new RepositoryItemObjectTagEdit { TagEditorLauncher = new ObjectTagEditorLauncher (CurrentProjectPart, objId, propName) };
                    _riCache[riKey] = ri;
                }

                e.RepositoryItem = ri;
            }
            else
            {
                // Editable picklist columns that are not acquisition columns get a combo box whose
                // first entry is empty, followed by the sorted picklist values. With
                // RestrictToSelectionList, typing is disabled so only listed values can be chosen.
                // The combo is built once per key and then reused.
                if (!aqaColumn.ReadOnly && aqaColumn.IsPicklistColumn && aqaColumn.Picklist != null && !aqaColumn.IsAcquisitionColumn)
                {
                    // picklist cell editor
                    if (ri == null)
                    {
                        ri = new RepositoryItemComboBox { Tag = aqaColumn.Picklist, AutoComplete = Manager.Instance.Settings.SelectionBehaviour.SelectionListAutoComplete };
                        var riCombo = (RepositoryItemComboBox)ri;
                        if (Manager.Instance.Settings.SelectionBehaviour.RestrictToSelectionList)
                        {
                            riCombo.TextEditStyle = TextEditStyles.DisableTextEditor;
                        }
                        riCombo.Items.Add(string.Empty);
                        
                        riCombo.Items.AddRange(aqaColumn.Picklist.GetSortedValues());
                        riCombo.CustomItemDisplayText += OnComboBoxEditor_CustomItemDisplayText;
                        _riCache[riKey] = ri;
                    }

                    e.RepositoryItem = ri;
                }
                else
                {
                    // Acquisition columns get an acquisition list editor when they have a
                    // picklist, otherwise an acquisition editor. In both cases a new
                    // AcquisitionAccessor is set on every call, including for cached editors.
                    if (aqaColumn.IsAcquisitionColumn)
                    {
                        if (aqaColumn.IsPicklistColumn && aqaColumn.Picklist != null)
                        {
                            if (ri == null)
                            {
                                ri = new RepositoryItemAcquisitionListEdit { Tag = aqaColumn.Picklist, AutoComplete = Manager.Instance.Settings.SelectionBehaviour.SelectionListAutoComplete };

                                var riCombo = (RepositoryItemAcquisitionListEdit)ri;
                                if (Manager.Instance.Settings.SelectionBehaviour.RestrictToSelectionList)
                                {
                                    riCombo.TextEditStyle = TextEditStyles.DisableTextEditor;
                                }

                                riCombo.Items.Add(string.Empty);
                                riCombo.Items.AddRange(aqaColumn.Picklist.GetSortedValues());
                                riCombo.CustomItemDisplayText += OnComboBoxEditor_CustomItemDisplayText;
                                riCombo.SetData(new AcquisitionAccessor(CurrentProjectPart, objId, propName));
                                
                                _riCache[riKey] = ri;
                            }
                            else
                            {
                                if (ri is RepositoryItemAcquisitionListEdit riListEdit)
                                {
                                    riListEdit.SetData(new AcquisitionAccessor(CurrentProjectPart, objId, propName));
                                }
                            }
                            e.RepositoryItem = ri;
                        }
                        else
                        {
                            if (ri == null)
                            {   
                                ri = new RepositoryItemAcquisitionEdit();
                                var acqrep = (RepositoryItemAcquisitionEdit)ri;

                                acqrep.SetData(new AcquisitionAccessor(CurrentProjectPart, objId, propName));

                                _riCache[riKey] = ri;
                            }
                            else
                            {
                                if (ri is RepositoryItemAcquisitionEdit acqRep)
                                {
                                    acqRep.SetData(new AcquisitionAccessor(CurrentProjectPart, objId, propName));
                                }
                            }

                            e.RepositoryItem = ri;
                        }
                    }
                }
            }

            // The cell editor gets the same not-placed text color as the cell style.
            if (objId.IsNonGraphicalNotPlaced)
            {
                e.RepositoryItem.Appearance.ForeColor = objId.IsInXmlDataCache ? NGNPONiColor : NGNPOColor;
            }
            else
            {
                if (objId.IsGraphicalNotPlaced)
                {
                    e.RepositoryItem.Appearance.ForeColor = objId.IsInXmlDataCache ? GNPONiColor : GNPOColor;
                }
            }

            // add editor button with history icon
            if (_propertyChangeInfoCreator == null)
            {
                return;
            }

            // A history button also needs the object to appear among the GUIDs with history, to
            // have cached change rows, and to have a "Modified" row.
            var id = new PropertiesPaletteObjectId(objId);
            if (!_objectsWithChangeHistory.Contains(id.Id.RowGuid))
            {
                return;
            }

            if (!_objectsChangesCache.TryGetValue(id.Id.RowGuid, out var pcrows))
            {
                return;
            }

            var objectModified = pcrows.Find(o => o.Status == "Modified");

            if (objectModified == null)
            {
                return;
            }

            // Example: Created at T1, Modified at T5 and a change of this property at T5 make the
            // two timestamps differ, so the last row for this property at or after T5 is used.
            // When Created and Modified share a timestamp, no button is added.
            var objectCreated = pcrows.Find(o => o.Status == "Created");

            // Only when the object was modified after it was created, or has no creation record,
            // is a history button added.
            // The cell's history entry is taken as the last row for this property whose timestamp
            // is at or after that modification.
            if (objectCreated == null || objectModified.TimeStamp != objectCreated.TimeStamp)
            {
                // if the creation timestamp is different from the last modified
                // timestamp, find the first property modification that took place 
                // since the last modification of the entire object

                var firstPropChangeRowAfterModified = pcrows.LastOrDefault(o => o.PropertyName == propName && o.TimeStamp >= objectModified.TimeStamp);

                if (firstPropChangeRowAfterModified == null)
                {
                    return;
                }

                // Green when the cell's current text equals that row's new value, otherwise
                // orange; a cell value that is not a string always gives orange.
                var imgOrange = e.CellValue as string == firstPropChangeRowAfterModified.NewValue ? PlantToolsResources.history_green16x16 : PlantToolsResources.history_orange16x16;

                RepositoryItem ri2 = e.RepositoryItem;

                var ribe = ri2 as RepositoryItemButtonEdit;
                if (ribe != null)
                {
                    // Check if the repository item already has a "show changes history" history button, to avoid adding another one
                    var buttonMissing = ribe.Buttons.All(b => b.ToolTip != PlantToolsResources.PropertiesPalette_ShowChangeHistory);

                    // Buttons are matched by tooltip text, so a cached button editor that already
                    // has a history button does not get a second one.
                    if (buttonMissing)
                    {
                        var button = new EditorButton { Kind = ButtonPredefines.Glyph, Image = imgOrange, ToolTip = PlantToolsResources.PropertiesPalette_ShowChangeHistory };
                        ribe.Buttons.Add(button);

                        // add click event for the last button: custom button 
                        AddClickEventToShowChangesHistoryButton(button, id, propName);
                    }
                }
                else
                {
                    // A plain text editor, or no editor, is replaced by a button editor whose
                    // default button becomes the history button. Editors that are neither button
                    // editors nor text editors get no button.
                    if (ri2 == null || ri2 is RepositoryItemTextEdit)
                    {
                        ribe = new RepositoryItemButtonEdit();
                        var button = ribe.Buttons[0];
                        button.Kind = ButtonPredefines.Glyph;
                        button.Image = imgOrange;
                        button.ToolTip = PlantToolsResources.PropertiesPalette_ShowChangeHistory;

                        AddClickEventToShowChangesHistoryButton(button, id, propName);

                        e.RepositoryItem = ribe;
                    }
                }
            }
        }

        /// <summary>
        /// The handler captures id and propName, so each button shows the history of the cell it
        /// was made for. The history is fetched on each click and shown at the mouse position.
        /// </summary>
        private void AddClickEventToShowChangesHistoryButton(EditorButton editorButton, PropertiesPaletteObjectId id, string propName)
        {
            editorButton.Click += new EventHandler(
                (object o, EventArgs args) =>
            {
                _historyPopup.SetDataSource(_propertyChangeInfoCreator.GetPropertyChangeHistory(id, propName));
                _historyPopup.Show(MousePosition);
            });
        }

        private PlantObjectId GetPlantObjectId(int rowHandle)
        {
            var aqaRow = _gridView.GetAqaDataRow(rowHandle);
            // A default PlantObjectId stands for "no row"; callers check IsNull or IsValid.
            return aqaRow?.PlantObjectId ?? new PlantObjectId();
        }

        private void OnGridControl_MouseWheel(object sender, MouseEventArgs e)
        {
            // close editor when mouse wheel scrolling; this in order to fix an annoying graphical issue in datagrid: when scrolling using mouse wheel, the grid re-arranges the rows and sometimes moves the editor to another cell
            var gridControl = (GridControl)sender;
            var gridView = gridControl.FocusedView;
            gridView.CloseEditor();
        }

        /// <summary>
        /// Each of these layout handlers only marks the node's layout as changed for the next save.
        /// </summary>
        private void OnGridView_ColumnPositionChanged(object sender, EventArgs e)
        {
            _currentNodeViewSettingsChanged = true;
        }

        private void OnGridView_ColumnWidthChanged(object sender, ColumnEventArgs e)
        {
            _currentNodeViewSettingsChanged = true;
        }

        private void OnGridView_ColumnFilterChanged(object sender, EventArgs e)
        {
            _currentNodeViewSettingsChanged = true;
        }

        private void OnGridView_EndGrouping(object sender, EventArgs e)
        {
            _currentNodeViewSettingsChanged = true;
        }

        private void OnGridView_EndSorting(object sender, EventArgs e)
        {
            _currentNodeViewSettingsChanged = true;
        }

        /// <summary>
        /// Checks the selected row against the database before announcing the selection. If the
        /// database id found for the object's GUID differs from the row's RowId, or that row no
        /// longer exists, an optional message is shown when its CanShow allows. The node is then
        /// refreshed and rebuilt through Initialize, and no selection event is raised.
        /// </summary>
        private void OnGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_updatingDataGrid) // prevent re-entrancy
            {
                return;
            }
            
            int rowHandle = e.ControllerRow;

            // A Refresh action carries no specific row, so the focused row is checked instead.
            if (e.Action == CollectionChangeAction.Refresh)
            {
                rowHandle = _gridView.FocusedRowHandle;
            }

            if (rowHandle < 0)
            {
                return;
            }

            if (CurrentProject == null || CurrentProject.ActivePart == null)
            {
                return;
            }

            var aqaRow = _gridView.GetRow(rowHandle) as PelberaRowView;
            

            var selectedRow = aqaRow?.Row;

            if (selectedRow == null)
            {
                return;
            }

            int rowId = selectedRow.RowId;

            long id = CurrentProject.ActivePart.Database.GetObjectId(selectedRow.PlantObjectId.RowGuid);
            // -1 means no id was found for the GUID; in that case the event is raised without
            // further checks.
            if (id != -1)
            {
                if (rowId != id)
                {
                    if (ObjectPnPIDHasChangedMessage.CanShow())
                    {
                        ObjectPnPIDHasChangedMessage.Show();
                    }

                    _view.RefreshNode(_selectedNode, true);

                    Initialize(_view, _selectedNode, _mainForm);

                    return;
                }
                if (!CurrentProject.ActivePart.Database.RowExists((int)id))
                {
                    if (ObjectDoesNotExistAnymoreMessage.CanShow())
                    {
                        ObjectDoesNotExistAnymoreMessage.Show();
                    }

                    _view.RefreshNode(_selectedNode, true);

                    Initialize(_view, _selectedNode, _mainForm);

                    return;
                }
            }

            CurrentSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Normalizes input before it is stored: null becomes DBNull, and an empty string becomes
        /// DBNull in non-text columns while text columns keep "". Values longer than 255 characters
        /// are rejected with a message; for example, 256 characters fail and 255 pass.
        /// </summary>
        private void OnGridView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            if (e.Value == null)
            {
                e.Value = DBNull.Value;
            }
            else
            {
                if (String.IsNullOrEmpty(e.Value.ToString()))
                {
                    if (_gridView.FocusedColumn.ColumnType != typeof(string)) //If it's not a text column the null/empty value shouldn't be validated
                    {
                        e.Value = DBNull.Value;
                    }
                }
            }

            // XML cache limit: size of value is limited to 255 characters
            if (e.Value != null && e.Value.ToString().Length > 255)
            {
                e.Valid = false;
                e.ErrorText = PlantToolsResources.DataValidation_ValueExceedsLimit;
            }
        }

        /// <summary>
        /// Only string columns use custom sorting, set when the data source is bound. When both
        /// values parse as doubles they are compared as numbers, so "9" sorts before "10".
        /// Otherwise, including empty values, the event is left unhandled and the grid uses its
        /// default comparison.
        /// </summary>
        private void OnGridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            try
            {
                if (e.Value1 != null && e.Value2 != null && !string.IsNullOrEmpty($"{e.Value1}") &&
                    !string.IsNullOrEmpty($"{e.Value2}"))
                {
                    if (double.TryParse($"{e.Value1}", out double dVal1) &&
                        double.TryParse($"{e.Value2}", out double dVal2))
                    {
                        e.Result = dVal1.CompareTo(dVal2);
                        e.Handled = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Filter substitution for every column is delegated to the view's
        /// SubstituteNumericAwareFilter helper.
        /// </summary>
        private void OnGridView_SubstituteFilter(object sender, SubstituteFilterEventArgs e)
        {
            _gridView.SubstituteNumericAwareFilter(e);
        }

        /// <summary>
        /// Runs each time the data view generates rows. It records which objects have change
        /// history and loads the change rows of those objects into _objectsChangesCache. When
        /// HideRecordsWithoutChangeHistory is set, it also replaces the generated list's contents
        /// so only rows with history remain.
        /// </summary>
        private void OnDataSource_RowsGenerated(object sender, List<PelberaRowView> e)
        {
            if (_propertyChangeInfoCreator == null)
            {
                return;
            }

            _objectsWithChangeHistory = new HashSet<string>(_propertyChangeInfoCreator.GetRowGuidsWithChangeHistory());

            var rowViews = new List<PelberaRowView>();

            foreach (PelberaRowView rowView in e)
            {
                var aqaRow = rowView?.Row;
                if (aqaRow != null)
                {
                    if (_objectsWithChangeHistory.Contains(aqaRow.PlantObjectId.RowGuid))
                    {
                        rowViews.Add(rowView);
                    }
                }
            }

            var ids = new List<FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.IObjectId>();

            foreach (var r in rowViews)
            {
                var aqaRow2 = r.Row;

                var id = new PropertiesPaletteObjectId(aqaRow2.PlantObjectId);

                ids.Add(id);
            }

            _objectsChangesCache = _propertyChangeInfoCreator.GetPropertyChangeRows(ids.ToArray());

            if (Manager.Instance.Settings.ViewOptions.HideRecordsWithoutChangeHistory)
            {
                // The list passed in is changed in place rather than replaced.
                e.Clear();
                e.AddRange(rowViews);
            }
        }

        /// <summary>
        /// Clearing the cached colors makes the next paint read the new settings.
        /// </summary>
        private void OnSettings_HighlightColorChanged(object sender, EventArgs e)
        {
            _gnpoColor = Color.Empty;
            _ngnpoColor = Color.Empty;
            _gnpoNiColor = Color.Empty;
            _ngnpoNiColor = Color.Empty;
        }        

        /// <summary>
        /// Shows a picklist item's text for a stored value. It expects the editor's Tag to hold the
        /// combo repository item and that item's Tag to hold the picklist, and it keeps the default
        /// text when no item value matches.
        /// </summary>
        private void OnComboBoxEditor_CustomItemDisplayText(object sender, CustomItemDisplayTextEventArgs e)
        {
            var cbox = sender as ComboBoxEdit;
            if (cbox != null)
            {
                var repItem = cbox.Tag as RepositoryItemComboBox;
                if (repItem != null)
                {
                    var collection = repItem.Tag as PicklistItemCollection;
                    if (collection != null)
                    {
                        foreach (PicklistItem it in collection)
                        {
                            if (e.Value != null && it.Value == e.Value.ToString())
                            {
                                e.DisplayText = it.ToString();
                                return;
                            }
                        }
                    }
                }
            }
        }

        #region Context Menu Event Handlers

        // right click context menu event handling

        private void OnGridViewContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Sets each item's state from the current selection every time the menu opens. Without
            // an active part the menu is not shown at all.
            if (CurrentProjectPart == null)
            {
                e.Cancel = true;
                return;
            }

            int selectedCellsCount = _gridView.GetSelectedCells().Length;

            var selectedObjectIds = GetSelectedObjectIds();

            PlantObjectId objId = GetCurrentObjectId();

            bool hasValidSelectedCell = _gridView.FocusedColumn != null && _gridView.IsValidRowHandle(_gridView.FocusedRowHandle);


            bool focusedCellIsReadOnly = IsFocusedCellReadOnly();

            // Copy needs a valid focused cell and a selection; cut additionally needs the focused
            // cell to be editable.
            _copyMenuItem.Enabled = hasValidSelectedCell && selectedCellsCount > 0; // enabled if there are cells selected
            _cutMenuItem.Enabled = hasValidSelectedCell && selectedCellsCount > 0 && !focusedCellIsReadOnly;
            _pasteMenuItem.Enabled = IsPasteAllowed();

            // changes to xxx value (amended value, plant data model value)
            if (IsResetValueAllowed())
            {
                _gridViewContextMenuSeparator5.Visible = true;
                _changeToDbValueToolStripMenuItem.Visible = true;
                _changeToOldValueToolStripMenuItem.Visible = true;

                // The menu texts show the value each reset would write, with "Empty" for null or
                // empty values.
                var propChange = CurrentProjectPart.ChangesManager.GetPropertyDataChange(objId, GetPropertyNameForColumn(_gridView.FocusedColumn));
                string currentDbValue = propChange?.CurrentDbValue?.ToString();
                string plantDataModelValue = propChange?.PDMOldValue?.ToString();

                const string empty = "Empty";
                if (string.IsNullOrEmpty(currentDbValue))
                {
                    currentDbValue = empty;
                }
                if (string.IsNullOrEmpty(plantDataModelValue))
                {
                    plantDataModelValue = empty;
                }
                _changeToDbValueToolStripMenuItem.Text = string.Format(PlantToolsResources.ContextMenu_ChangeToDbValue, currentDbValue);
                _changeToOldValueToolStripMenuItem.Text = string.Format(PlantToolsResources.ContextMenu_ChangeToOldValue, plantDataModelValue);
            }
            else
            {
                _gridViewContextMenuSeparator5.Visible = false;
                _changeToDbValueToolStripMenuItem.Visible = false;
                _changeToOldValueToolStripMenuItem.Visible = false;
            }

            // Delete is enabled as soon as one selected object is a valid not-placed object.
            _deleteNPOToolStripMenuItem.Enabled = false;
            foreach (var objectId in selectedObjectIds)
            {
                if (objectId.IsValid && objectId.IsNotPlaced)
                {
                    _deleteNPOToolStripMenuItem.Enabled = true;
                    break;
                }
            }

            // Converting to graphical also needs the selection to be of a graphical class, while
            // converting to non-graphical only needs one valid graphical not-placed object. Each
            // item is hidden when no object of the matching kind is selected.
            bool isGraphicalClass = CurrentProjectPart.Database.IsGraphicalClass(selectedObjectIds);
            bool hasValidNonGraphicalNpo = selectedObjectIds.Any(o => o.IsValid && o.IsNonGraphicalNotPlaced);

            _convertToGraphicalNPOToolStripMenuItem.Visible = hasValidNonGraphicalNpo;
            _convertToGraphicalNPOToolStripMenuItem.Enabled = hasValidNonGraphicalNpo & isGraphicalClass;

            bool hasValidGraphicalNpo = selectedObjectIds.Any(o => o.IsValid && o.IsGraphicalNotPlaced);

            _convertToNonGraphicalNPOToolStripMenuItem.Visible = hasValidGraphicalNpo;
            _convertToNonGraphicalNPOToolStripMenuItem.Enabled = hasValidGraphicalNpo;

            _propertiesToolStripMenuItem.Enabled = selectedCellsCount > 0;
            _relationshipsToolStripMenuItem.Enabled = selectedCellsCount > 0;
            _filterBySelectionToolStripMenuItem.Enabled = selectedCellsCount > 0;
            _filterExcludingSelectionToolStripMenuItem.Enabled = selectedCellsCount > 0;
            _removeToolStripMenuItem.Enabled = !string.IsNullOrEmpty(_gridView.ActiveFilterString);

            // Assign tag appears only for a single selected cell in a tag column.
            bool assignTagEnabled = selectedCellsCount == 1 && hasValidSelectedCell && _gridView.IsTagColumn(_gridView.FocusedColumn);

            _assignTagToolStripMenuItem.Visible = assignTagEnabled;
            _gridViewContextMenuSeparator6.Visible = assignTagEnabled;

            bool canAddOwned = false;
            
            if (objId.IsValid)
            {
                // Owned objects can only be added under objects of type EngineeringItems,
                // PipeLineGroup or SignalLineGroup, and only with a single selected cell.
                canAddOwned = CurrentProjectPart.IsObjectOfType(objId, "EngineeringItems") || CurrentProjectPart.IsObjectOfType(objId, "PipeLineGroup") || CurrentProjectPart.IsObjectOfType(objId, "SignalLineGroup");
            }

            _addOwnedNGNPOToolStripMenuItem.Enabled = IsAddingNGNPOEnabled && selectedCellsCount == 1 && canAddOwned;
            _addOwnedGNPOToolStripMenuItem.Enabled =  IsAddingGNPOEnabled && selectedCellsCount == 1 && canAddOwned;
            
            // Owner and owned actions need a single-row selection; beyond that, the shared relator
            // decides.
            if (_gridView.IsMultipleRowSelection())
            {
                _setAsOwnerToolStripMenuItem.Enabled = false;
                _setAsOwnedToolStripMenuItem.Enabled = false;
            }
            else
            {
                _setAsOwnerToolStripMenuItem.Enabled = OwnerOwnedRelator.Instance.CanSelectOwner();
                _setAsOwnedToolStripMenuItem.Enabled = OwnerOwnedRelator.Instance.CanRelateOwnerWith(objId);
            }

            // External link data is offered only for a single cell that has at least one matching
            // link configuration.
            if (selectedCellsCount > 1)
            {
                _linkConfigExtDataToolStripMenuItem.Enabled = false;
            }
            else
            {
                _linkConfigExtDataToolStripMenuItem.Enabled = GetCurrentCellLinkConfigurations().Count > 0;   
            }
        }
        
        /// <summary>
        /// Opening disables cut, copy and paste per selection; re-enabling them on close leaves
        /// them enabled between menu openings.
        /// </summary>
        private void OnGridViewContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            _copyMenuItem.Enabled = true;
            _cutMenuItem.Enabled = true;
            _pasteMenuItem.Enabled = true;
        }

        /// <summary>
        /// Calculates column description string.
        /// </summary>
        /// <param name="column">Grid column.</param>
        /// <returns>Column description.</returns>
        private string CalcColumnDescription(GridColumn column)
        {
            // Header tooltip text, taken from the class of the first data row with a valid object.
            // Related or untagged columns, or no active part, return null; errors are logged as
            // warnings and also return null.
            if (column == null || CurrentProjectPart == null) return null;
            var aqaColumn = column.Tag as PelberaDataColumn;
            if (aqaColumn == null || aqaColumn.IsRelatedColumn) return null;          
            var colName = column.FieldName.GetUndecoratedColumnName();

            try
            {
                for(int i=0; i<_gridView.DataRowCount; ++i)
                {
                    var objId = GetObjectId(i);
                    if (objId.IsValid)
                    {
                        var className = CurrentProjectPart.Database.GetObjectClassName(objId);
                        var classDef = CurrentProjectPart.Database.GetClassDefinition(className);
                        return PlantUtils.FindPropertyDescription(classDef, colName);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"SimpleDataGridControl.CalcColumnDescription <{column.FieldName}>: {ex.Message}");
            }
            return null;
        }

        /// <summary>
        /// Builds tooltips for this grid only. Column headers show the property description, and
        /// data cells in non-related columns show the ChangesManager's tooltip text for that object
        /// and column.
        /// </summary>
        private void OnDefController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl == _gridControl)
            {
                var hitInfo = _gridView.CalcHitInfo(e.ControlMousePosition);

                // column header tooltip
                if (hitInfo.HitTest == GridHitTest.Column && hitInfo.Column != null)
                {
                    string caption = CalcColumnDescription(hitInfo.Column);
                    if (!String.IsNullOrWhiteSpace(caption))
                    {
                       e.Info = new ToolTipControlInfo(hitInfo.Column, caption); 
                    }
                }
                // cell tooltip
                else if (hitInfo.InRowCell && hitInfo.Column != null && int.MinValue != hitInfo.RowHandle)
                {
                    var aqaDataColumn = hitInfo.Column.Tag as PelberaDataColumn;
                    if (aqaDataColumn != null && !aqaDataColumn.IsRelatedColumn)
                    {
                        var objId = GetObjectId(hitInfo.RowHandle);
                        if (objId.IsValid)
                        {
                            string propertyNameWithChanges = CurrentProjectPart.ChangesManager.GetTooltipText(objId, hitInfo.Column.FieldName);
                            e.Info = new ToolTipControlInfo(_gridControl, propertyNameWithChanges);
                        }
                    }
                }
            }
        }

        private void OnCutMenuItem_Click(object sender, EventArgs e)
        {
            HandleCut();
        }

        private void OnCopyMenuItem_Click(object sender, EventArgs e)
        {
            HandleCopy();
        }

        private void OnPasteMenuItem_Click(object sender, EventArgs e)
        {
            HandlePaste();
        }

        /// <summary>
        /// Only graphical not-placed objects in the selection are toggled; the rest are ignored.
        /// Nothing happens when the ACP database is missing.
        /// </summary>
        private void OnConvertToNonGraphicalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentACPDatabase == null)
            {
                return; // ACPDatabase is needed; if not found, the AssignTag dialog will be launched
            }

            var ids = GetSelectedObjectIds();
            ids = ids.Where(o => o.IsGraphicalNotPlaced).ToList();

            if (ids.Count > 0)
            {
                CurrentProjectPart.ChangesManager.ToggleNPOGraphicalProperty_Xml(ids);
            }
        }

        /// <summary>
        /// Only non-graphical not-placed objects in the selection are toggled; nothing happens
        /// without an ACP database.
        /// </summary>
        private void OnConvertToGraphicalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentACPDatabase == null)
            {
                return; // ACPDatabase is needed; if not found, the AssignTag dialog will be launched
            }

            var ids = GetSelectedObjectIds();
            ids = ids.Where(o => o.IsNonGraphicalNotPlaced).ToList();

            if (ids.Count > 0)
            {
                CurrentProjectPart.ChangesManager.ToggleNPOGraphicalProperty_Xml(ids);
            }
        }

        /// <summary>
        /// Deletes the selected objects after confirmation. If a valid not-placed object owns other
        /// objects, a Yes/No/Cancel question follows: Yes deletes owned objects too and stops
        /// asking, No moves on to the next object, and Cancel aborts. If every answer is No, owned
        /// objects are not deleted.
        /// </summary>
        private void OnDeleteNPOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentACPDatabase == null)
            {
                return; // ACPDatabase is needed; if not found, deleting NPO will not work
            }

            var ids = GetSelectedObjectIds();
            if (ids.Count > 0)
            {
                string content0;

                if (ids.Count == 1)
                {
                    content0 = PlantToolsResources.Msg_NPO_ObjectDeleteConfirmation;
                }
                else
                {
                    content0 = PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation;
                }

                var mainInstruction = PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation_MainInstruction;
                const int errorCode = 129;
                if (GenericDialog.ShowYNQuestion(errorCode, this, mainInstruction, content0) != DialogResult.Yes)
                {
                    return;
                }

                bool deleteChildren = false;
                foreach (var objectId in ids)
                {
                    if (objectId.IsValid && objectId.IsNotPlaced)
                    {
                        var dependents = CurrentACPDatabase.GetOwnedObjects(objectId, true);
                        if (dependents.Count > 0)
                        {
                            if (ids.Count > 1)
                            {
                                content0 =
                                    PlantToolsResources.Msg_NPO_Object_SubObjectsDeleteConfirmation;
                            }
                            else
                            {
                                content0 =
                                    PlantToolsResources.Msg_NPO_Objects_SubObjectsDeleteConfirmation;
                            }
                            mainInstruction = PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation_MainInstruction;
                            const int dialogUniqueErrorCode = 130;
                            DialogResult res = GenericDialog.ShowYNCQuestion(dialogUniqueErrorCode, this, mainInstruction, content0);
                            if (res == DialogResult.Yes)
                            {
                                deleteChildren = true;
                                break;
                            }

                            if (res == DialogResult.Cancel)
                            {
                                return;
                            }
                        }
                    }
                }

                CurrentProjectPart.ChangesManager.DeleteNPO_Xml(ids, deleteChildren);
            }
        }

        /// <summary>
        /// Opens the properties palette for all selected objects; nothing happens when no row is
        /// focused or nothing is selected.
        /// </summary>
        private void OnPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_gridView.FocusedRowHandle == int.MinValue)
            {
                return;
            }

            var ids = GetSelectedObjectIds();
            if (ids == null || ids.Count == 0)
            {
                return;
            }
            Manager.Instance.PalettesControler.ShowPropertiesPalette(ids);
        }

        /// <summary>
        /// Opens the relationships palette for the selected objects with both boolean options set.
        /// </summary>
        private void OnRelationshipsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var ids = GetSelectedObjectIds();
            Manager.Instance.PalettesControler.ShowRelationshipsPalette(ids, true, true);
        }

        private void OnTagConflictsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Manager.Instance.PalettesControler.ShowTagConflictsPalette(true);
        }

        /// <summary>
        /// Adds a filter that keeps only the selected values; an empty filter string means there is
        /// nothing to add.
        /// </summary>
        private void OnFilterBySelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string filter = _gridView.CreateSelectedObjectsFilter(true);
            if (!string.IsNullOrEmpty(filter))
            {
                ApplyFilter(filter);
            }
        }

        /// <summary>
        /// Adds a filter that excludes the selected values, combined with any filter already
        /// active.
        /// </summary>
        void OnFilterExcludingSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string filter = _gridView.CreateSelectedObjectsFilter(false);
            if (!string.IsNullOrEmpty(filter))
            {
                ApplyFilter(filter);
            }
        }

        /// <summary>
        /// Clears the whole active filter, not only the part added from a selection.
        /// </summary>
        void OnRemoveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _gridView.ActiveFilterString = null;
        }

        /// <summary>
        /// Opens the assign tag dialog for the focused object's "Tag" property; errors show dialog
        /// 131.
        /// </summary>
        private void OnAssignTagToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                PlantObjectId objId = GetCurrentObjectId();
                if (objId.IsValid)
                {
                    ObjectTagEditorLauncher tagEditorLauncher = new ObjectTagEditorLauncher(CurrentProjectPart, objId, "Tag");
                    tagEditorLauncher.OpenAssignTagDialog();
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(131, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        private void OnAddOwnedNGNPOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddOwnedNPO(false);
        }

        private void OnAddOwnedGNPOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddOwnedNPO(true);
        }

        /// <summary>
        /// Stores the focused object as the pending owner in the shared relator; "Set as owned"
        /// later relates another object to it.
        /// </summary>
        void OnSetAsOwnerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OwnerOwnedRelator.Instance.OwnerId = GetCurrentObjectId();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(132, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        void OnSetAsOwnedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OwnerOwnedRelator.Instance.RelateWithOwned(GetCurrentObjectId());
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(133, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Writes the current database value back into the focused cell.
        /// </summary>
        private void OnChangeToDbValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResetValue((o) => { return o.CurrentDbValue; });
        }

        /// <summary>
        /// Writes the old data model value back into the focused cell.
        /// </summary>
        private void OnChangeToOldValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResetValue(o => { return o.PDMOldValue; });
        }

        /// <summary>
        /// Lets the user pick a row of external data and imports it into the focused object.
        /// ClassLink._assignData is true only while the viewer is used and is reset in the finally
        /// block, even after errors.
        /// </summary>
        private void OnLinkConfigExtDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var objId = GetCurrentObjectId();
            if (objId.IsNull)
            {
                return;
            }

            try
            {
                var linkConfigs = GetCurrentCellLinkConfigurations();
                if (linkConfigs.Count > 0)
                {
                    ClassLink._assignData = true;
                    using (var extDataViewer = new ExternalDataViewer(PlantToolsResources.ApplicationPDM_Name, linkConfigs,
                        objId, null, false))
                    {
                        if (extDataViewer.ShowDialog() == DialogResult.OK)
                        {
                            if (extDataViewer.SelectedLinkConfigurationHandler != null &&
                                extDataViewer.SelectedRow != null)
                            {
                                extDataViewer.SelectedLinkConfigurationHandler.ImportValues(objId, extDataViewer.SelectedRow);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(134, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                ClassLink._assignData = false;
            }
        }

        #endregion
       
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container, and with it the context menu, before the base control.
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
        /// Builds the grid, view and context menu. The grid opens editors on mouse down, selects
        /// single cells, copies without headers, pastes in update mode and always shows the find
        /// panel and auto filter row. CustomColumnSort and ValidatingEditor are wired here; the
        /// other handlers are wired in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _gridControl = new GridControl();
            _gridView = new GridView();
            _gridViewContextMenuStrip = new ContextMenuStrip(components);
            _cutMenuItem = new ToolStripMenuItem();
            _copyMenuItem = new ToolStripMenuItem();
            _pasteMenuItem = new ToolStripMenuItem();
            _gridViewContextMenuSeparator2 = new ToolStripSeparator();
            _deleteNPOToolStripMenuItem = new ToolStripMenuItem();
            _convertToGraphicalNPOToolStripMenuItem = new ToolStripMenuItem();
            _convertToNonGraphicalNPOToolStripMenuItem = new ToolStripMenuItem();
            _gridViewContextMenuSeparator3 = new ToolStripSeparator();
            _propertiesToolStripMenuItem = new ToolStripMenuItem();
            _relationshipsToolStripMenuItem = new ToolStripMenuItem();
            _tagConflictsToolStripMenuItem = new ToolStripMenuItem();
            _gridViewContextMenuSeparator4 = new ToolStripSeparator();
            _gridViewContextMenuSeparator5 = new ToolStripSeparator();
            _filterBySelectionToolStripMenuItem = new ToolStripMenuItem();
            _filterExcludingSelectionToolStripMenuItem = new ToolStripMenuItem();
            _removeToolStripMenuItem = new ToolStripMenuItem();
            _gridViewContextMenuSeparator6 = new ToolStripSeparator();
            _assignTagToolStripMenuItem = new ToolStripMenuItem();
            _gridViewContextMenuSeparator7 = new ToolStripSeparator();
            _addOwnedNGNPOToolStripMenuItem = new ToolStripMenuItem();
            _addOwnedGNPOToolStripMenuItem = new ToolStripMenuItem();
            _gridViewContextMenuSeparator8 = new ToolStripSeparator();
            _setAsOwnerToolStripMenuItem = new ToolStripMenuItem();
            _setAsOwnedToolStripMenuItem = new ToolStripMenuItem();
            _gridViewContextMenuSeparator9 = new ToolStripSeparator();
            _linkConfigExtDataToolStripMenuItem = new ToolStripMenuItem();
            _changeToDbValueToolStripMenuItem = new ToolStripMenuItem();
            _changeToOldValueToolStripMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize)_gridControl).BeginInit();
            ((ISupportInitialize)_gridView).BeginInit();
            _gridViewContextMenuStrip.SuspendLayout();
            SuspendLayout();
            // 
            // _gridControl
            // 
            _gridControl.Dock = DockStyle.Fill;
            _gridControl.EmbeddedNavigator.Buttons.Append.Enabled = false;
            _gridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
            _gridControl.EmbeddedNavigator.Buttons.CancelEdit.Enabled = false;
            _gridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
            _gridControl.EmbeddedNavigator.Buttons.Edit.Enabled = false;
            _gridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
            _gridControl.EmbeddedNavigator.Buttons.EndEdit.Enabled = false;
            _gridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            _gridControl.EmbeddedNavigator.Buttons.Remove.Enabled = false;
            _gridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;
            _gridControl.Location = new Point(0, 0);
            _gridControl.MainView = _gridView;
            _gridControl.Name = "_gridControl";
            _gridControl.Size = new Size(797, 422);
            _gridControl.TabIndex = 6;
            _gridControl.UseEmbeddedNavigator = true;
            _gridControl.ViewCollection.AddRange(new BaseView[] { _gridView });
            // 
            // _gridView
            // 
            _gridView.GridControl = _gridControl;
            _gridView.Name = "_gridView";
            _gridView.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDown;
            _gridView.OptionsClipboard.CopyColumnHeaders = DefaultBoolean.False;
            _gridView.OptionsClipboard.PasteMode = PasteMode.Update;
            _gridView.OptionsFilter.DefaultFilterEditorView = FilterEditorViewMode.VisualAndText;
            _gridView.OptionsFind.AlwaysVisible = true;
            _gridView.OptionsSelection.MultiSelect = true;
            _gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
            _gridView.OptionsView.ShowAutoFilterRow = true;
            _gridView.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            _gridView.CustomColumnSort += OnGridView_CustomColumnSort;
            _gridView.ValidatingEditor += OnGridView_ValidatingEditor;
            // 
            // _gridViewContextMenuStrip
            // 
            _gridViewContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                _cutMenuItem,
                _copyMenuItem,
                _pasteMenuItem,
                _gridViewContextMenuSeparator5,
                _changeToDbValueToolStripMenuItem,
                _changeToOldValueToolStripMenuItem,
                _gridViewContextMenuSeparator2,
                _deleteNPOToolStripMenuItem,
                _convertToGraphicalNPOToolStripMenuItem,
                _convertToNonGraphicalNPOToolStripMenuItem,
                _gridViewContextMenuSeparator3,
                _propertiesToolStripMenuItem,
                _relationshipsToolStripMenuItem,
                _tagConflictsToolStripMenuItem,
                _gridViewContextMenuSeparator4,
                _filterBySelectionToolStripMenuItem,
                _filterExcludingSelectionToolStripMenuItem,
                _removeToolStripMenuItem,
                _gridViewContextMenuSeparator6,
                _assignTagToolStripMenuItem,
                _gridViewContextMenuSeparator7,
                _addOwnedNGNPOToolStripMenuItem,
                _addOwnedGNPOToolStripMenuItem,
                _gridViewContextMenuSeparator8,
                _setAsOwnerToolStripMenuItem,
                _setAsOwnedToolStripMenuItem,
                _gridViewContextMenuSeparator9,
                _linkConfigExtDataToolStripMenuItem});
            _gridViewContextMenuStrip.Name = "m_gridViewContextMenuStrip";
            _gridViewContextMenuStrip.RenderMode = ToolStripRenderMode.System;
            _gridViewContextMenuStrip.Size = new Size(259, 442);
            _gridViewContextMenuStrip.Closing += OnGridViewContextMenuStrip_Closing;
            _gridViewContextMenuStrip.Opening += OnGridViewContextMenuStrip_Opening;
            // 
            // _cutMenuItem
            // 
            _cutMenuItem.Name = "_cutMenuItem";
            _cutMenuItem.Size = new Size(258, 22);
            _cutMenuItem.Text = "Cut";
            _cutMenuItem.Click += OnCutMenuItem_Click;
            // 
            // _copyMenuItem
            // 
            _copyMenuItem.Name = "_copyMenuItem";
            _copyMenuItem.Size = new Size(258, 22);
            _copyMenuItem.Text = "Copy";
            _copyMenuItem.Click += OnCopyMenuItem_Click;
            // 
            // _pasteMenuItem
            // 
            _pasteMenuItem.Name = "_pasteMenuItem";
            _pasteMenuItem.Size = new Size(258, 22);
            _pasteMenuItem.Text = "Paste";
            _pasteMenuItem.Click += OnPasteMenuItem_Click;
            // 
            // _gridViewContextMenuSeparator2
            // 
            _gridViewContextMenuSeparator2.Name = "_gridViewContextMenuSeparator2";
            _gridViewContextMenuSeparator2.Size = new Size(255, 6);
            // 
            // _deleteNPOToolStripMenuItem
            // 
            _deleteNPOToolStripMenuItem.Name = "_deleteNPOToolStripMenuItem";
            _deleteNPOToolStripMenuItem.Size = new Size(258, 22);
            _deleteNPOToolStripMenuItem.Text = "Delete not placed object";
            _deleteNPOToolStripMenuItem.Click += OnDeleteNPOToolStripMenuItem_Click;
            // 
            // _convertToGraphicalNPOToolStripMenuItem
            // 
            _convertToGraphicalNPOToolStripMenuItem.Name = "_convertToGraphicalNPOToolStripMenuItem";
            _convertToGraphicalNPOToolStripMenuItem.Size = new Size(258, 22);
            _convertToGraphicalNPOToolStripMenuItem.Text = "Convert to Graphical NPO";
            _convertToGraphicalNPOToolStripMenuItem.Click += OnConvertToGraphicalToolStripMenuItem_Click;
            // 
            // _convertToNonGraphicalNPOToolStripMenuItem
            // 
            _convertToNonGraphicalNPOToolStripMenuItem.Name = "_convertToNonGraphicalNPOToolStripMenuItem";
            _convertToNonGraphicalNPOToolStripMenuItem.Size = new Size(258, 22);
            _convertToNonGraphicalNPOToolStripMenuItem.Text = "Convert to Non-Graphical NPO";
            _convertToNonGraphicalNPOToolStripMenuItem.Click += OnConvertToNonGraphicalToolStripMenuItem_Click;
            // 
            // _gridViewContextMenuSeparator3
            // 
            _gridViewContextMenuSeparator3.Name = "_gridViewContextMenuSeparator3";
            _gridViewContextMenuSeparator3.Size = new Size(255, 6);
            // 
            // _propertiesToolStripMenuItem
            // 
            _propertiesToolStripMenuItem.Image = PlantToolsResources.PDMPropertiesPaletteGreen;
            _propertiesToolStripMenuItem.Name = "_propertiesToolStripMenuItem";
            _propertiesToolStripMenuItem.Size = new Size(258, 22);
            _propertiesToolStripMenuItem.Text = "Properties";
            _propertiesToolStripMenuItem.Click += OnPropertiesToolStripMenuItem_Click;
            // 
            // _relationshipsToolStripMenuItem
            // 
            _relationshipsToolStripMenuItem.Image = PlantToolsResources.RelationshipPanel;
            _relationshipsToolStripMenuItem.Name = "_relationshipsToolStripMenuItem";
            _relationshipsToolStripMenuItem.Size = new Size(258, 22);
            _relationshipsToolStripMenuItem.Text = "Relationships";
            _relationshipsToolStripMenuItem.Click += OnRelationshipsToolStripMenuItem_Click;
            // 
            // _tagConflictsToolStripMenuItem
            // 
            _tagConflictsToolStripMenuItem.Image = PlantToolsResources.TagConflict;
            _tagConflictsToolStripMenuItem.Name = "_tagConflictsToolStripMenuItem";
            _tagConflictsToolStripMenuItem.Size = new Size(258, 22);
            _tagConflictsToolStripMenuItem.Text = "Tag Conflicts";
            // 
            // _gridViewContextMenuSeparator4
            // 
            _gridViewContextMenuSeparator4.Name = "_gridViewContextMenuSeparator4";
            _gridViewContextMenuSeparator4.Size = new Size(255, 6);
            // 
            // _gridViewContextMenuSeparator5
            // 
            _gridViewContextMenuSeparator5.Name = "_gridViewContextMenuSeparator5";
            _gridViewContextMenuSeparator5.Size = new Size(255, 6);
            // 
            // _filterBySelectionToolStripMenuItem
            // 
            _filterBySelectionToolStripMenuItem.Name = "_filterBySelectionToolStripMenuItem";
            _filterBySelectionToolStripMenuItem.Size = new Size(258, 22);
            _filterBySelectionToolStripMenuItem.Text = "Filter by Selection";
            _filterBySelectionToolStripMenuItem.Click += OnFilterBySelectionToolStripMenuItem_Click;
            // 
            // _filterExcludingSelectionToolStripMenuItem
            // 
            _filterExcludingSelectionToolStripMenuItem.Name = "_filterExcludingSelectionToolStripMenuItem";
            _filterExcludingSelectionToolStripMenuItem.Size = new Size(258, 22);
            _filterExcludingSelectionToolStripMenuItem.Text = "Filter Excluding Selection";
            _filterExcludingSelectionToolStripMenuItem.Click += OnFilterExcludingSelectionToolStripMenuItem_Click;
            // 
            // _removeToolStripMenuItem
            // 
            _removeToolStripMenuItem.Name = "_removeToolStripMenuItem";
            _removeToolStripMenuItem.Size = new Size(258, 22);
            _removeToolStripMenuItem.Text = "Remove Filter";
            _removeToolStripMenuItem.Click += OnRemoveToolStripMenuItem_Click;
            // 
            // _gridViewContextMenuSeparator6
            // 
            _gridViewContextMenuSeparator6.Name = "_gridViewContextMenuSeparator6";
            _gridViewContextMenuSeparator6.Size = new Size(255, 6);
            // 
            // _assignTagToolStripMenuItem
            // 
            _assignTagToolStripMenuItem.Name = "_assignTagToolStripMenuItem";
            _assignTagToolStripMenuItem.Size = new Size(258, 22);
            _assignTagToolStripMenuItem.Text = "Assign Tag...";
            _assignTagToolStripMenuItem.Click += OnAssignTagToolStripMenuItem_Click;
            // 
            // _gridViewContextMenuSeparator7
            // 
            _gridViewContextMenuSeparator7.Name = "_gridViewContextMenuSeparator7";
            _gridViewContextMenuSeparator7.Size = new Size(255, 6);
            // 
            // _addOwnedNGNPOToolStripMenuItem
            // 
            _addOwnedNGNPOToolStripMenuItem.Image = PlantToolsResources.AddNGNPOBmp;
            _addOwnedNGNPOToolStripMenuItem.Name = "_addOwnedNGNPOToolStripMenuItem";
            _addOwnedNGNPOToolStripMenuItem.Size = new Size(258, 22);
            _addOwnedNGNPOToolStripMenuItem.Text = "Add owned object without graphic";
            _addOwnedNGNPOToolStripMenuItem.Click += OnAddOwnedNGNPOToolStripMenuItem_Click;
            // 
            // _addOwnedGNPOToolStripMenuItem
            // 
            _addOwnedGNPOToolStripMenuItem.Image = PlantToolsResources.AddGNPOBmp;
            _addOwnedGNPOToolStripMenuItem.Name = "_addOwnedGNPOToolStripMenuItem";
            _addOwnedGNPOToolStripMenuItem.Size = new Size(258, 22);
            _addOwnedGNPOToolStripMenuItem.Text = "Add owned object with graphic";
            _addOwnedGNPOToolStripMenuItem.Click += OnAddOwnedGNPOToolStripMenuItem_Click;
            // 
            // _gridViewContextMenuSeparator8
            // 
            _gridViewContextMenuSeparator8.Name = "_gridViewContextMenuSeparator8";
            _gridViewContextMenuSeparator8.Size = new Size(255, 6);
            // 
            // _setAsOwnerToolStripMenuItem
            // 
            _setAsOwnerToolStripMenuItem.Name = "_setAsOwnerToolStripMenuItem";
            _setAsOwnerToolStripMenuItem.Size = new Size(258, 22);
            _setAsOwnerToolStripMenuItem.Text = "Set as owner";
            _setAsOwnerToolStripMenuItem.Click += OnSetAsOwnerToolStripMenuItem_Click;
            // 
            // _setAsOwnedToolStripMenuItem
            // 
            _setAsOwnedToolStripMenuItem.Name = "_setAsOwnedToolStripMenuItem";
            _setAsOwnedToolStripMenuItem.Size = new Size(258, 22);
            _setAsOwnedToolStripMenuItem.Text = "Set as owned";
            _setAsOwnedToolStripMenuItem.Click += OnSetAsOwnedToolStripMenuItem_Click;
            // 
            // _changeToDbValueToolStripMenuItem
            // 
            _changeToDbValueToolStripMenuItem.Name = "_changeToDbValueToolStripMenuItem";
            _changeToDbValueToolStripMenuItem.Size = new Size(258, 22);
            _changeToDbValueToolStripMenuItem.Text = "Change to database value";
            _changeToDbValueToolStripMenuItem.Click += OnChangeToDbValueToolStripMenuItem_Click;
            // 
            // _changeToOldValueToolStripMenuItem
            // 
            _changeToOldValueToolStripMenuItem.Name = "_changeToOldValueToolStripMenuItem";
            _changeToOldValueToolStripMenuItem.Size = new Size(258, 22);
            _changeToOldValueToolStripMenuItem.Text = "Change to old value";
            _changeToOldValueToolStripMenuItem.Click += OnChangeToOldValueToolStripMenuItem_Click;
            // 
            // _gridViewContextMenuSeparator9
            // 
            _gridViewContextMenuSeparator9.Name = "_gridViewContextMenuSeparator9";
            _gridViewContextMenuSeparator9.Size = new Size(255, 6);
            // 
            // _linkConfigExtDataToolStripMenuItem
            // 
            _linkConfigExtDataToolStripMenuItem.Name = "_linkConfigExtDataToolStripMenuItem";
            _linkConfigExtDataToolStripMenuItem.Size = new Size(258, 22);
            _linkConfigExtDataToolStripMenuItem.Text = "Link configurations external data...";
            _linkConfigExtDataToolStripMenuItem.Click += OnLinkConfigExtDataToolStripMenuItem_Click;
            // 
            // SimpleDataGridControl
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_gridControl);
            Name = "SimpleDataGridControl";
            Size = new Size(797, 422);
            ((ISupportInitialize)_gridControl).EndInit();
            ((ISupportInitialize)_gridView).EndInit();
            _gridViewContextMenuStrip.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Adapter the change history popup uses to reach the grid. Each member reads the focused
        /// row and column at the time of the call, so results follow focus changes.
        /// </summary>
        private sealed class SimpleDataGridCellAccessor : IDataGridCellAccessor
        {
            private readonly SimpleDataGridControl _dataGrid;

            public SimpleDataGridCellAccessor(SimpleDataGridControl dataGrid)
            {
                _dataGrid = dataGrid;
            }

            public AcquisitionMode GetPropertyAcquisitionMode()
            {
                string propName = GetPropertyName();
                PlantObjectId objId = GetPlantObjectId();
                // A new accessor is created for each call, bound to the focused object and
                // property.
                var accessor = new AcquisitionAccessor(CurrentProjectPart, objId, propName);
                return accessor.GetAcquisitionMode();
            }

            public string GetPropertyValue()
            {
                return _dataGrid._gridView.FocusedValue as string;
            }

            public void SetPropertyAcquisitionMode(AcquisitionMode mode)
            {
                string propName = GetPropertyName();
                PlantObjectId objId = GetPlantObjectId();
                var accessor = new AcquisitionAccessor(CurrentProjectPart, objId, propName);
                accessor.SetAcquisitionMode(mode);
                _dataGrid._gridView.CloseEditor();
            }

            public void SetPropertyValue(object value)
            {
                // Writes through the grid view rather than the ChangesManager directly, then
                // closes the editor.
                _dataGrid._gridView.SetRowCellValue(GetFocusedRow(), GetFocusedColumn(), value);
                _dataGrid._gridView.CloseEditor();
            }

            public bool IsPropertyReadOnly()
            {
                // Reports only the grid column's ReadOnly flag.
                return GetFocusedColumn().ReadOnly;
            }

            public bool IsPropertyTag()
            {
                var aqaColumn = GetFocusedColumn().Tag as PelberaDataColumn;
                return aqaColumn != null && aqaColumn.IsTagColumn;
            }

            private string GetPropertyName()
            {
                return _dataGrid.GetPropertyNameForColumn(GetFocusedColumn());
            }

            private PlantObjectId GetPlantObjectId()
            {
                return _dataGrid.GetPlantObjectId(GetFocusedRow());
            }

            private GridColumn GetFocusedColumn()
            {
                return _dataGrid._gridView.FocusedColumn;
            }

            private int GetFocusedRow()
            {
                return _dataGrid._gridView.FocusedRowHandle;
            }
        }

        #endregion
    }
}
