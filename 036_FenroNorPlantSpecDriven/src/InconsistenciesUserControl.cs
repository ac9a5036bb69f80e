/*
 * Lists mismatches between P&ID objects and their Plant 3D counterparts in a read-only grid and
 * lets the user resolve them from a right-click menu. A public Show call clears the previous
 * state, sets the mode and the object lists, and calls UpdateGrid. UpdateGrid runs the check,
 * either across the whole project through PsdInconsistencyService or per object through the active
 * class links. It then turns each InconsistencyData into rows and binds them to the grid. The
 * popup enables actions from the hidden object and update-type columns of the selected rows; the
 * copy, remove and delete actions open and lock the drawings they touch, mark them changed and
 * rebuild the grid. Column sort and filter settings are kept in static fields across rebuilds and
 * are reset when the current project changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using log4net;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Acad = FenroNor.AcPlant;
using Exception = System.Exception;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Per-instance state is the mode, the object lists and the last results. The sort and filter
    /// memory is static, so every instance of this control reads and writes the same saved
    /// settings.
    /// </summary>
    internal class InconsistenciesUserControl : XtraUserControlWithHelp
    {
        #region Fields

        /// <summary>
        /// Resolved through LogHelper on every access rather than cached in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// These names are used three ways: as DataTable column names, as keys for grid column
        /// lookups in UpdateGrid, and as indexers when menu handlers read values back from a
        /// DataRow. Renaming one must keep all three uses in step.
        /// </summary>
        private const string LineTagColumn = "LineTag";
        private const string PidTagColumn = "PidTag";
        private const string P3dTagColumn = "P3dTag";
        private const string PidClassColumn = "PidClass";
        private const string P3dClassColumn = "P3dClass";
        private const string PidPropertyColumn = "PidProperty";
        private const string P3dPropertyColumn = "P3dProperty";
        private const string PidValueColumn = "PidValue";
        private const string P3dValueColumn = "P3dValue";
        private const string InconsistencyReasonColumn = "InconsistencyReason";
        /// <summary>
        /// The two object columns and the update-type column are hidden in the grid. They are
        /// carried in each row only so the menu handlers can recover both objects and the allowed
        /// action for a selected row.
        /// </summary>
        private const string PidObjectColumn = "PidObject";
        private const string P3dObjectColumn = "P3dObject";
        private const string UpdateTypeColumn = "UpdateType";

        /// <summary>
        /// None means there is nothing to check, so CheckInconsistencies leaves the result list
        /// empty. Refresh promotes None to All.
        /// </summary>
        private enum Mode
        {
            None,
            All,
            SelectedObjects
        }

        /// <summary>
        /// Starts as None, so the grid stays empty until a Show method or Refresh sets a real mode.
        /// </summary>
        private Mode _mode = Mode.None;
        /// <summary>
        /// Used only in SelectedObjects mode. Clear empties both lists before each Show call, so
        /// selections never accumulate across calls.
        /// </summary>
        private readonly List<PlantObjectId> _pidObjects = new List<PlantObjectId>();
        private readonly List<PlantObjectId> _p3dObjects = new List<PlantObjectId>();
        /// <summary>
        /// Results of the most recent check. CheckInconsistencies clears and refills this list on
        /// every UpdateGrid, and the grid table is built from it.
        /// </summary>
        private readonly List<InconsistencyData> _inconsistencies = new List<InconsistencyData>();

        /// <summary>
        /// A null dictionary means no saved state. In that case RestoreSortingAndFilter only clears
        /// sorting and leaves the column filters as they are.
        /// </summary>
        private static Dictionary<string, ColumnSortOrder> _previousColumnSortDefinitins = null;
        private static Dictionary<string, string> _previousColumnFilterDefinitions = null;
        private static bool _previousColumnFiltersEnabled = false;
        /// <summary>
        /// While true, StoreSortingAndFilter saves nothing, so the first grid built after startup
        /// or after a project change is not given settings from an earlier grid. It only becomes
        /// false once RestoreSortingAndFilter runs, which requires a non-empty result.
        /// </summary>
        private static bool _firstShowInProject = true;

        /// <summary>
        /// Created lazily by Localize and attached to the Refresh button as its SuperTip.
        /// </summary>
        private SuperToolTip _sttRefresh = null;
        private ToolTipItem _ttiRefresh = null;

        private IContainer components;
        private TableLayoutPanel _tableLayoutPanel;
        private GridControl _dgcInconsistencies;
        private GridView _dgvInconsistencies;
        private PopupMenu _ppmInconsistencies;
        private BarButtonItem _bbiZoomPID;
        private BarButtonItem _bbiZoomP3D;
        private BarButtonItem _bbiCopyPIDTo3D;
        private BarButtonItem _bbiCopyP3DToPID;
        private BarButtonItem _bbiRemovePnPID;
        private BarButtonItem _bbiDelete3DObject;
        private BarManager _bmnInconsistencies;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private Bar _xbbInconsistencies;
        private BarButtonItem _bbiRefresh;

        #endregion

        #region Constructors

        public InconsistenciesUserControl()
        {
            // Removing the handler before adding it keeps this instance subscribed at most once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Must run before Localize, because Localize writes captions and tooltips onto the bar
            // items created here.
            InitializeComponent();
            Localize();

            this._bbiRefresh.Glyph = PlantToolResources.Resources.PlantToolsResources.RefreshGreen16x16;
            // With no caption, the button shows only its glyph; the localized text appears only in
            // the tooltip set by Localize.
            this._bbiRefresh.Caption = null;
            // Clearing this field makes the next Localize call build a new tooltip pair and assign
            // it to the Refresh button again.
            this._sttRefresh = null;

            // This subscription is removed in Dispose, so the control handles project changes
            // until it is disposed.
            Manager.Instance.CurrentProjectChanged += OnInstance_CurrentProjectChanged;
        }

        #endregion

        #region Public

        /// <summary>
        /// Either list may be null and is then skipped. Duplicates are not removed, so an object
        /// passed twice is checked twice and its rows can appear twice.
        /// </summary>
        public void ShowInconsistenciesForObjects(List<PlantObjectId> pidObjects, List<PlantObjectId> p3dObjects)
        {
            // Clearing first stops objects from a previous selection from being checked again
            // together with the new ones.
            Clear();

            _mode = Mode.SelectedObjects;

            if (pidObjects != null)
                _pidObjects.AddRange(pidObjects);

            if (p3dObjects != null)
                _p3dObjects.AddRange(p3dObjects);

            // The check runs synchronously inside UpdateGrid with a progress meter, so this call
            // returns only after the grid has been rebuilt.
            UpdateGrid();
        }

        //---------------------------------------------------------------

        public void ShowInconsistenciesForObjects(PlantObjectId pidObject, PlantObjectId p3dObject)
        {
            // Single-pair form. An invalid id, such as PlantObjectId.Null, on either side is
            // skipped, so one valid id checks just that side. With both ids invalid, the mode is
            // SelectedObjects with empty lists, the meter runs with a limit of 0 and the grid
            // stays empty.
            Clear();

            _mode = Mode.SelectedObjects;

            if (pidObject.IsValid)
                _pidObjects.Add(pidObject);

            if (p3dObject.IsValid)
                _p3dObjects.Add(p3dObject);

            UpdateGrid();
        }

        //---------------------------------------------------------------

        public void ShowAllInconsistencies()
        {
            // No object lists are needed here, because the whole-project check collects its own
            // objects through PsdInconsistencyService.
            Clear();

            _mode = Mode.All;

            UpdateGrid();
        }

        #endregion

        #region Private

        private void CheckAllInconsistencies()
        {
            // Any exception from the service is caught here, logged and shown. The result list
            // then stays empty, so UpdateGrid shows an empty grid instead of failing.
            try
            {
                _inconsistencies.Clear();

                using (var meter = new ProgressMeter())
                {
                    // The meter is started inside the callback because the total is only known
                    // once the service reports it. The flag makes sure Stop runs only after Start
                    // has run, so a check that never calls back never shows a meter.
                    bool started = false;
                    try
                    {
                        // проводим проверку всех объектов 
                        var inconsistencies = PsdInconsistencyService.CheckWholeProject((done, total) =>
                        {
                            if (!started)
                            {
                                // For example, a first callback with total 250 sets the limit to
                                // 250. This call and every later one then advance the meter by one
                                // step.
                                meter.SetLimit(total);
                                meter.Start(PlantToolResources.Resources.PlantToolsResources.InconsistencyCheckProgressText);
                                started = true;
                            }
                            
                            meter.MeterProgress();
                        });

                        // Results are added only after the service returns. A failure part way
                        // through therefore leaves the list empty rather than partly filled.
                        _inconsistencies.AddRange(inconsistencies);
                    }
                    finally
                    {
                        if (started)
                            meter.Stop();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[CheckAllInconsisitencies] - ex", ex);
                GenericDialog.ShowError(882, PlantToolResources.Resources.PlantToolsResources.ErrorText, ExceptionHelper.GetExceptionMessage(ex));
            }
        }

        //---------------------------------------------------------------

        private void CheckInconsistenciesForSelectedObjects()
        {
            // Checks each listed object against up to three class links: spec-driven, equipment
            // and nozzle. The method returns without results when there is no project or no active
            // spec handler, so active equipment and nozzle handlers alone never start a check
            // here.
            var projectManager = Manager.Instance.CurrentProjectManager;

            if (projectManager == null)
                return;

            if (projectManager.ConfigsMng == null || projectManager.ConfigsMng.ActiveSpecConfigHandler == null)
                return;

            // The meter advances once per object, not once per link. For example, 3 PID objects
            // and 2 3D objects give a limit of 5.
            int total = 0;

            if (this._pidObjects != null)
                total += this._pidObjects.Count;

            if (this._p3dObjects != null)
                total += this._p3dObjects.Count;

            NonSpecDrivenClassLink nsdEquipmentLink = null;
            NonSpecDrivenClassLink nsdNozzleLink = null;
            // Each as-cast yields null when the BaseLink is not of the expected class, and a null
            // link is simply not consulted in the loops below.
            SpecDrivenClassLink sdLink = null;

            if (projectManager.ConfigsMng.ActiveSpecConfigHandler != null)
                sdLink = projectManager.ConfigsMng.ActiveSpecConfigHandler.BaseLink as SpecDrivenClassLink;

            if (projectManager.ConfigsMng.ActiveEquipmentConfigHandler != null)
                nsdEquipmentLink = projectManager.ConfigsMng.ActiveEquipmentConfigHandler.BaseLink as NonSpecDrivenClassLink;

            if (projectManager.ConfigsMng.ActiveNozzleConfigHandler != null)
                nsdNozzleLink = projectManager.ConfigsMng.ActiveNozzleConfigHandler.BaseLink as NonSpecDrivenClassLink;

            using (var meter = new ProgressMeter())
            {
                try
                {
                    meter.SetLimit(total);
                    meter.Start(PlantToolResources.Resources.PlantToolsResources.InconsistencyCheckProgressText);

                    if (this._pidObjects != null)
                    {
                        // One PID object is passed to every available link. Each link that reports
                        // Inconsistent adds its own list, so a single object can contribute rows
                        // from more than one link.
                        foreach (var pidObject in this._pidObjects)
                        {
                            // The first out value of GetPIDObjectLocation is discarded. Only the
                            // returned location and the list of inconsistencies are used here.
                            if (sdLink != null)
                            {
                                // проверяем только объекты, у которых локация отмечена как "другое" 
                                if (sdLink.GetPIDObjectLocation(pidObject, out _, out List<InconsistencyData> inconsistencies) == ObjectLocation.Inconsistent 
                                    && inconsistencies != null)
                                {
                                    _inconsistencies.AddRange(inconsistencies);
                                }
                            }

                            if (nsdEquipmentLink != null)
                            {
                                // проверяем только объекты, у которых локация отмечена как "другое" 
                                if (nsdEquipmentLink.GetPIDObjectLocation(pidObject, out _, out List<InconsistencyData> inconsistencies) == ObjectLocation.Inconsistent 
                                    && inconsistencies != null)
                                {
                                    _inconsistencies.AddRange(inconsistencies);
                                }
                            }

                            if (nsdNozzleLink != null)
                            {
                                // проверяем только объекты, у которых локация отмечена как "другое" 
                                if (nsdNozzleLink.GetPIDObjectLocation(pidObject, out _, out List<InconsistencyData> inconsistencies) == ObjectLocation.Inconsistent
                                    && inconsistencies != null)
                                {
                                    _inconsistencies.AddRange(inconsistencies);
                                }
                            }

                            meter.MeterProgress();
                        }
                    }

                    if (this._p3dObjects != null)
                    {
                        foreach (var p3dObject in this._p3dObjects)
                        {
                            PlantObjectId pidObject;

                            // On the 3D side, each link returns at most one InconsistencyData per
                            // object, not a list as on the PID side.
                            if (sdLink != null)
                            {
                                // проверяем только объекты, у которых локация отмечена как "другое" 
                                if (sdLink.GetP3DObjectLocation(p3dObject, out pidObject, out InconsistencyData inconsistency) == ObjectLocation.Inconsistent
                                    && inconsistency != null)
                                {
                                    _inconsistencies.Add(inconsistency);
                                }
                            }

                            if (nsdEquipmentLink != null)
                            {
                                // проверяем только объекты, у которых локация отмечена как "другое" 
                                if (nsdEquipmentLink.GetP3DObjectLocation(p3dObject, out pidObject, out InconsistencyData inconsistency) == ObjectLocation.Inconsistent
                                    && inconsistency != null)
                                {
                                    _inconsistencies.Add(inconsistency);
                                }
                            }

                            if (nsdNozzleLink != null)
                            {
                                // проверяем только объекты, у которых локация отмечена как "другое" 
                                if (nsdNozzleLink.GetP3DObjectLocation(p3dObject, out pidObject, out InconsistencyData inconsistency) == ObjectLocation.Inconsistent
                                    && inconsistency != null)
                                {
                                    _inconsistencies.Add(inconsistency);
                                }
                            }

                            meter.MeterProgress();
                        }
                    }
                }
                finally
                {
                    // The meter is stopped in finally so it closes even if a link throws. The
                    // exception is not caught in this method and passes up through UpdateGrid to
                    // whoever triggered the rebuild.
                    meter.Stop();
                }
            }
        }

        //---------------------------------------------------------------

        private void CheckInconsistencies()
        {
            // Clearing happens before the dispatch. In None mode neither branch runs, so the grid
            // ends up empty.
            _inconsistencies.Clear();

            if (_mode == Mode.SelectedObjects)
            {
                // проверяем несоответствия для выбранных объектов
                CheckInconsistenciesForSelectedObjects();
            }
            else if (_mode == Mode.All)
            {
                // проверяем несоответствия для все объектов 
                CheckAllInconsistencies();
            }
        }

        //---------------------------------------------------------------

        private void Localize()
        {
            // Called from the constructor, on language change, on every grid rebuild and before
            // every popup. It rereads the resource strings each time, so the texts follow the
            // current language.
            if (this._sttRefresh == null || this._ttiRefresh == null)
            {
                this._sttRefresh = new SuperToolTip();
                this._ttiRefresh = new ToolTipItem();
                this._sttRefresh.Items.Add(this._ttiRefresh);
                this._bbiRefresh.SuperTip = this._sttRefresh;
            }

            this._ttiRefresh.Text = PlantToolResources.Resources.PlantToolsResources.RefreshToolTip;

            // Only the menu captions and the Refresh tooltip are updated here. Grid column
            // captions are set in UpdateGrid, so after a language change they update at the next
            // rebuild.
            _bbiZoomPID.Caption = PlantToolResources.Resources.PlantToolsResources.ZoomPID;
            _bbiZoomP3D.Caption = PlantToolResources.Resources.PlantToolsResources.ZoomP3D;
            _bbiCopyPIDTo3D.Caption = PlantToolResources.Resources.PlantToolsResources.CopyPIDToP3D;
            _bbiCopyP3DToPID.Caption = PlantToolResources.Resources.PlantToolsResources.CopyP3DToPID;
            _bbiRemovePnPID.Caption = PlantToolResources.Resources.PlantToolsResources.RemovePnPID;
            _bbiDelete3DObject.Caption = PlantToolResources.Resources.PlantToolsResources.Delete3DObject;
        }

        #endregion

        #region Events

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Raised by the static PlantToolsLanguageChanged event, which Dispose unsubscribes
            // from.
            Localize();
        }

        //---------------------------------------------------------------

        private void OnInstance_CurrentProjectChanged(object sender, EventArgs e)
        {
            // Resets the control for the new project. Clearing the saved settings before
            // UpdateGrid also sets the first-show flag, so the old project's grid layout is not
            // stored. With the mode set to None, UpdateGrid then leaves the grid unbound and
            // empty.
            this._mode = Mode.None;
            Clear();
            ClearSortingAndFilterStorage();
            UpdateGrid();
        }

        #endregion

        #region Grid

        private void UpdateGrid()
        {
            // Editing buttons on the navigator are hidden on every rebuild, matching the read-only
            // table.
            ActivateEmbeddedNavigator(true);
            Localize();
            // Must run before the columns are cleared below, because it reads sort order and
            // filters from the current grid columns.
            StoreSortingAndFilter();

            // Unbinding and dropping the old columns lets the new DataTable produce a fresh set of
            // columns when it is bound.
            _dgcInconsistencies.DataSource = null;
            _dgvInconsistencies.Columns.Clear();
            CheckInconsistencies();
            // An empty result leaves the grid unbound and without columns. RestoreSortingAndFilter
            // is then skipped, so the first-show flag and any saved settings remain for the next
            // non-empty build.
            if (_inconsistencies == null || _inconsistencies.Count == 0)
                return;

            // создаем таблицу

            var dataTable = new DataTable();

            dataTable.Columns.Add(LineTagColumn, typeof(string)).Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_LineTag;
            dataTable.Columns.Add(PidTagColumn, typeof(string)).Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_PidTag;
            dataTable.Columns.Add(P3dTagColumn, typeof(string)).Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_P3dTag;
            dataTable.Columns.Add(PidClassColumn, typeof(string)).Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_PidClass;
            dataTable.Columns.Add(P3dClassColumn, typeof(string)).Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_P3dClass;
            dataTable.Columns.Add(PidPropertyColumn, typeof(string)).Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_PidProperty;
            dataTable.Columns.Add(P3dPropertyColumn, typeof(string)).Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_P3dProperty;
            dataTable.Columns.Add(PidValueColumn, typeof(string)).Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_PidValue;
            dataTable.Columns.Add(P3dValueColumn, typeof(string)).Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_P3dValue;
            dataTable.Columns.Add(InconsistencyReasonColumn, typeof(string)).Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_InconsistencyReason;
            // These columns are typed, so GetPidObject, GetP3dObject and GetUpdateType can cast
            // the stored values straight back.
            dataTable.Columns.Add(PidObjectColumn, typeof(PlantObjectId));
            dataTable.Columns.Add(P3dObjectColumn, typeof(PlantObjectId));
            dataTable.Columns.Add(UpdateTypeColumn, typeof(InconsistencyUpdateType));
            

            // Example: an inconsistency with a Reason and two properties yields three rows. One is
            // a general row with empty property and value cells, and two are per-property rows.
            // With a null Reason only the property rows appear; with a null Reason and no
            // properties the inconsistency adds no row.
            foreach (var inconsistempency in _inconsistencies)
            {
                // добавляем запись об общем несоответствии
                if (inconsistempency.Reason != null)
                {
                    // The general row carries the inconsistency-level UpdateType. Its
                    // property-name cells are empty, so the copy handlers skip it even when its
                    // update type allows copying.
                    dataTable.Rows.Add(
                        inconsistempency.LineTag,
                        inconsistempency.PidTag,
                        inconsistempency.P3dTag,
                        inconsistempency.PidObjClass,
                        inconsistempency.P3dObjClass,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        inconsistempency.Reason.Value.Description(),
                        inconsistempency.PidObj,
                        inconsistempency.P3dObj,
                        inconsistempency.UpdateType);
                }

                // добавляем записи о свойствах с несоответствиями
                foreach (var prtopertiesData in inconsistempency.PropertiesList)
                {
                    // A property without a reason still gets a row, with an empty reason cell.
                    string reason = string.Empty;
                    if (prtopertiesData.InconsistencyReason != null)
                        reason = prtopertiesData.InconsistencyReason.Value.Description();

                    // The row takes the property's own UpdateType, so different property rows of
                    // the same object can offer different menu actions.
                    dataTable.Rows.Add(
                        inconsistempency.LineTag,
                        inconsistempency.PidTag,
                        inconsistempency.P3dTag,
                        inconsistempency.PidObjClass,
                        inconsistempency.P3dObjClass,
                        prtopertiesData.PidProperty,
                        prtopertiesData.P3dProperty,
                        prtopertiesData.PidPropertyValue,
                        prtopertiesData.P3dPropertyValue,
                        reason,
                        inconsistempency.PidObj,
                        inconsistempency.P3dObj,
                        prtopertiesData.UpdateType);
                }
            }

            // сделаем все колонки только для чтения
            foreach (var col in dataTable.Columns)
            {
                ((DataColumn)col).ReadOnly = true;
            }

            // The caption and visibility lookups below use these column names and rely on the
            // binding having created matching grid columns.
            _dgcInconsistencies.DataSource = dataTable;
            _dgvInconsistencies.Columns[LineTagColumn].Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_LineTag;
            _dgvInconsistencies.Columns[PidTagColumn].Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_PidTag;
            _dgvInconsistencies.Columns[P3dTagColumn].Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_P3dTag;
            _dgvInconsistencies.Columns[PidClassColumn].Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_PidClass;
            _dgvInconsistencies.Columns[P3dClassColumn].Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_P3dClass;
            _dgvInconsistencies.Columns[PidPropertyColumn].Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_PidProperty;
            _dgvInconsistencies.Columns[P3dPropertyColumn].Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_P3dProperty;
            _dgvInconsistencies.Columns[PidValueColumn].Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_PidValue;
            _dgvInconsistencies.Columns[P3dValueColumn].Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_P3dValue;
            _dgvInconsistencies.Columns[InconsistencyReasonColumn].Caption = PlantToolResources.Resources.PlantToolsResources.InconsistenciesForm_InconsistencyReason;
            // Hidden but still present in every DataRow, where the menu handlers read them.
            _dgvInconsistencies.Columns[PidObjectColumn].Visible = false;
            _dgvInconsistencies.Columns[P3dObjectColumn].Visible = false;
            _dgvInconsistencies.Columns[UpdateTypeColumn].Visible = false;

            // Must follow the binding, since it looks up the newly created columns by name.
            RestoreSortingAndFilter();

            // сделаем все колонки растянуты по ширине
            _dgvInconsistencies.BestFitColumns();
        }

        //---------------------------------------------------------------

        private void Clear()
        {
            // Resets only the lists. The mode and the grid are left alone, and callers set the
            // mode and call UpdateGrid afterwards.
            _p3dObjects.Clear();
            _pidObjects.Clear();
            _inconsistencies.Clear();
        }

        //---------------------------------------------------------------

        private void ClearSortingAndFilterStorage()
        {
            // These fields are static, so this reset affects every instance of the control, not
            // just this one.
            _previousColumnSortDefinitins = null;
            _previousColumnFilterDefinitions = null;
            _previousColumnFiltersEnabled = false;
            _firstShowInProject = true;
        }

        //---------------------------------------------------------------

        public void StoreSortingAndFilter()
        {
            // Saves the sort order and filter string of every current column, keyed by column
            // Name, plus whether the active filter is on. Nothing is saved until a grid has been
            // restored once in this project; until then the previously stored values (null after a
            // reset) stay in place.
            if (!_firstShowInProject)
            {
                // сюда попадаем не первый раз
                _previousColumnSortDefinitins = new Dictionary<string, ColumnSortOrder>();
                _previousColumnFilterDefinitions = new Dictionary<string, string>();

                if (this._dgvInconsistencies.Columns != null)
                {
                    foreach (GridColumn col in this._dgvInconsistencies.Columns)
                    {
                        // The key is the column Name, which RestoreSortingAndFilter looks up with
                        // ColumnByName, so names must stay stable between rebuilds.
                        _previousColumnSortDefinitins[col.Name] = col.SortOrder;
                        // An empty filter string is saved as well. On restore it clears that
                        // column's filter instead of leaving an old one active.
                        _previousColumnFilterDefinitions[col.Name] = col.FilterInfo.FilterString;
                    }
                }

                // проверяется, включены ли фильтровки по колонкам
                _previousColumnFiltersEnabled = this._dgvInconsistencies.ActiveFilterEnabled;
            }
        }

        //---------------------------------------------------------------

        private void RestoreSortingAndFilter()
        {
            // Wrapping the changes in BeginDataUpdate and EndDataUpdate in try/finally applies
            // them in one pass and always unlocks the view.
            this._dgvInconsistencies.BeginDataUpdate();

            try
            {
                // Clearing first means only the saved orders apply; columns missing from the saved
                // map end up unsorted.
                this._dgvInconsistencies.ClearSorting();

                if (_previousColumnSortDefinitins != null)
                {
                    foreach (var sortDef in _previousColumnSortDefinitins)
                    {
                        var col = this._dgvInconsistencies.Columns.ColumnByName(sortDef.Key);
                        // A saved name with no matching column in the new grid is ignored.
                        if (col != null)
                        {
                            col.SortOrder = sortDef.Value;
                        }
                    }
                }

                if (_previousColumnFilterDefinitions != null)
                {
                    foreach (var filterDef in _previousColumnFilterDefinitions)
                    {
                        var col = this._dgvInconsistencies.Columns.ColumnByName(filterDef.Key);
                        if (col != null)
                        {
                            // A non-empty saved string becomes a new column filter; an empty one
                            // clears the column's filter.
                            if (!string.IsNullOrEmpty(filterDef.Value))
                            {
                               col.FilterInfo =  new ColumnFilterInfo(filterDef.Value);
                            }
                            else
                            {
                                col.ClearFilter();
                            }
                        }
                    }
                }

                // After a reset the saved flag is false, so the first restore in a project turns
                // the active filter off.
                this._dgvInconsistencies.ActiveFilterEnabled = _previousColumnFiltersEnabled;
            }
            finally
            {
                this._dgvInconsistencies.EndDataUpdate();
                // Set in finally so the flag flips even if restoring fails. From the next rebuild
                // on, StoreSortingAndFilter captures the grid state.
                _firstShowInProject = false;
            }
        }
#endregion

        //---------------------------------------------------------------

        private void ActivateEmbeddedNavigator(bool enable)
        {
            // The navigator stays usable for moving between records, while its add, remove and
            // edit buttons are hidden because the table is read-only.
            this._dgcInconsistencies.UseEmbeddedNavigator = enable;

            if (enable)
            {
                var navigator = this._dgcInconsistencies.EmbeddedNavigator;
                if (navigator != null)
                {
                    // BeginUpdate and EndUpdate batch the five visibility changes into one
                    // repaint, and finally ensures the batch is always closed.
                    navigator.Buttons.BeginUpdate();
                    try
                    {
                        navigator.Buttons.Append.Visible = false;
                        navigator.Buttons.Remove.Visible = false;
                        navigator.Buttons.CancelEdit.Visible = false;
                        navigator.Buttons.Edit.Visible = false;
                        navigator.Buttons.EndEdit.Visible = false;

                    }
                    finally
                    {
                        navigator.Buttons.EndUpdate();
                    }
                }
            }
        }

        //---------------------------------------------------------------
        public List<DataRow> SelectedDataRows
        {
            get
            {
                // The property returns null, not an empty list, when no data row is selected, so
                // callers must check for null.
                List<DataRow> res = null;
                var selectedRowHandles = this._dgvInconsistencies.GetSelectedRows();
                foreach (int rowHandle in selectedRowHandles)
                {
                    // Negative handles belong to group rows, which have no DataRow, so they are
                    // skipped.
                    if (rowHandle >= 0)
                    {
                        if (res == null)
                            res = new List<DataRow>();
                        res.Add(this._dgvInconsistencies.GetDataRow(rowHandle));
                    }

                }
                return res;
            }
        }

        //---------------------------------------------------------------
        private static PlantObjectId GetPidObject(DataRow row)
        {
            try
            {
                // Any failure of the lookup or the cast, such as a DBNull cell, yields
                // PlantObjectId.Null. Callers treat that as an invalid id through IsValid.
                return (PlantObjectId)row[PidObjectColumn];
            }
            catch (Exception)
            {
                return PlantObjectId.Null;
            }
        }

        //---------------------------------------------------------------

        private static PlantObjectId GetP3dObject(DataRow row)
        {
            try
            {
                return (PlantObjectId)row[P3dObjectColumn];
            }
            catch (Exception)
            {
                return PlantObjectId.Null;
            }
        }

        //---------------------------------------------------------------
        private static InconsistencyUpdateType GetUpdateType(DataRow row)
        {
            // There is no fallback here. A bad value throws, and the exception ends up in the
            // calling handler's catch block.
            return (InconsistencyUpdateType)row[UpdateTypeColumn];
        }

        //---------------------------------------------------------------
        #region Обработка нажатия правой кнопки мыши над гридом
        private void OnInconsistencies_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // The menu opens only over a data row, at the current mouse position; right-clicks
            // elsewhere show nothing.
            if (e.HitInfo.InDataRow)
                _ppmInconsistencies.ShowPopup(Control.MousePosition);
        }

        private void OnInconsistencies_PopupMenu_BeforePopup(object sender, CancelEventArgs e)
        {
            try
            {
                // локализуем контекстное меню
                Localize();

                // The four sync flags start true and are ANDed with each row's allowance, so an
                // action stays enabled only if every selected row permits it.
                bool enableZoomPID = true;
                bool enableZoomP3D = true;
                bool enableCopyPIDTo3D = true;
                bool enableCopyP3DToPID = true;
                bool enableRemovePnPID = true;
                bool enableDelete3DObject = true;

                var rows = this.SelectedDataRows;

                // With no selected data rows, the popup is cancelled instead of showing a menu
                // with nothing to act on.
                if (rows == null || rows.Count == 0)
                {
                    e.Cancel = true;
                    return;
                }

                // The zoom actions need exactly one selected row.
                bool enableMenuItems = rows.Count == 1;

                foreach (var row in rows)
                {
                    PlantObjectId pidObject = GetPidObject(row);
                    PlantObjectId p3dObject = GetP3dObject(row);
                    // Line rows are recognised by class name. Since && binds tighter than ||, a
                    // row is a line when its 3D class is P3dLineGroup, or when its PID class is
                    // PipeLineGroup or SignalLineGroup. This only disables zooming; the copy
                    // actions still handle line groups.
                    InconsistencyUpdateType updateType = GetUpdateType(row);

                    // для линиии работать через эти кнопасты нельзя!!!!!
                    var isLine = (!String.IsNullOrWhiteSpace(p3dObject.ClassName) && p3dObject.ClassName.Equals("P3dLineGroup") 
                            || (!String.IsNullOrWhiteSpace(pidObject.ClassName) 
                                && (pidObject.ClassName.Equals("PipeLineGroup") || pidObject.ClassName.Equals("SignalLineGroup"))));

                    // меню "Zoom PID" будет активировано только если выбранный объект валиден);
                    enableZoomPID = !isLine && enableMenuItems && pidObject.IsValid && pidObject.IsPlaced;

                    // меню "Zoom 3D" будет активировано только если выбранный объект валиден);
                    enableZoomP3D = !isLine && enableMenuItems && p3dObject.IsValid && p3dObject.IsPlaced;

                    // синхронизировать. В зависимости от типа несоответствия активируем нужные для выбранной ситуации кнопки
                    switch (updateType)
                    {
                        // Example: one BiDirectionalCopy row plus one PIDToP3DCopy row leaves Copy
                        // PID to 3D enabled and Copy 3D to PID disabled. A NoUpdate row anywhere
                        // in the selection disables all four. An update type not listed leaves the
                        // flags unchanged.
                        case InconsistencyUpdateType.NoUpdate:
                            enableCopyPIDTo3D = enableCopyPIDTo3D && false;
                            enableCopyP3DToPID = enableCopyP3DToPID && false;
                            enableRemovePnPID = enableRemovePnPID && false;
                            enableDelete3DObject = enableDelete3DObject && false;
                            break;
                        case InconsistencyUpdateType.BiDirectionalCopy:
                            enableCopyPIDTo3D = enableCopyPIDTo3D && true;
                            enableCopyP3DToPID = enableCopyP3DToPID && true;
                            enableRemovePnPID = enableRemovePnPID && false;
                            enableDelete3DObject = enableDelete3DObject && false;
                            break;
                        case InconsistencyUpdateType.P3DToPIDCopy:
                            enableCopyPIDTo3D = enableCopyPIDTo3D && false;
                            enableCopyP3DToPID = enableCopyP3DToPID && true;
                            enableRemovePnPID = enableRemovePnPID && false;
                            enableDelete3DObject = enableDelete3DObject && false;
                            break;
                        case InconsistencyUpdateType.PIDToP3DCopy:
                            enableCopyPIDTo3D = enableCopyPIDTo3D && true;
                            enableCopyP3DToPID = enableCopyP3DToPID && false;
                            enableRemovePnPID = enableRemovePnPID && false;
                            enableDelete3DObject = enableDelete3DObject && false;
                            break;
                        case InconsistencyUpdateType.RemovePnPIDFromP3DObject:
                            enableCopyPIDTo3D = enableCopyPIDTo3D && false;
                            enableCopyP3DToPID = enableCopyP3DToPID && false;
                            enableRemovePnPID = enableRemovePnPID && true;
                            enableDelete3DObject = enableDelete3DObject && false;
                            break;
                        case InconsistencyUpdateType.Delete3DObject:
                            enableCopyPIDTo3D = enableCopyPIDTo3D && false;
                            enableCopyP3DToPID = enableCopyP3DToPID && false;
                            enableRemovePnPID = enableRemovePnPID && false;
                            enableDelete3DObject = enableDelete3DObject && true;
                            break;
                    }
                }

                _bbiZoomPID.Enabled = enableZoomPID;
                _bbiZoomP3D.Enabled = enableZoomP3D;
                _bbiCopyPIDTo3D.Enabled = enableCopyPIDTo3D;
                _bbiCopyP3DToPID.Enabled = enableCopyP3DToPID;
                _bbiRemovePnPID.Enabled = enableRemovePnPID;
                _bbiDelete3DObject.Enabled = enableDelete3DObject;
            }
            catch (Exception ex)
            {
                // Errors are only logged. The menu still opens with whatever Enabled states were
                // set before the failure.
                Log.Error(ex.Message, ex);
            }
        }

        //---------------------------------------------------------------
        private void OnZoomPID_BarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                var projectManager = Manager.Instance.CurrentProjectManager;
                if (projectManager == null)
                    return;

                var rows = this.SelectedDataRows;
                bool enableMenuItems = rows.Count == 1;

                // Acts only on a single selected row, matching the rule the popup used to enable
                // this item.
                if (rows == null || rows.Count == 0 || !enableMenuItems)
                    return;

                PlantObjectId pidObject = GetPidObject(rows[0]);
                // The first flag passed to ZoomObject is false here and true in the 3D zoom
                // handler.
                if (pidObject.IsValid)
                    projectManager.ZoomObject(pidObject, false, true);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(883, this, PlantToolResources.Resources.PlantToolsResources.ErrorText, ex.Message);
                Log.Error(ex.Message, ex);
            }
                
        }

        //---------------------------------------------------------------
        private void OnZoomP3D_BarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                var projectManager = Manager.Instance.CurrentProjectManager;
                if (projectManager == null)
                    return;

                var rows = this.SelectedDataRows;
                bool enableMenuItems = rows.Count == 1;

                if (rows == null || rows.Count == 0 || !enableMenuItems)
                    return;

                PlantObjectId p3dObject = GetP3dObject(rows[0]);
                // An invalid 3D id is ignored silently, with no message.
                if (p3dObject.IsValid)
                    projectManager.ZoomObject(p3dObject, true, true);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(884, this, PlantToolResources.Resources.PlantToolsResources.ErrorText, ex.Message);
                Log.Error(ex.Message, ex);
            }
        }

        //---------------------------------------------------------------
        private void OnCopyPIDTo3D_BarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Set after each completed copy, so the grid is rebuilt only when at least one
                // copy ran.
                bool somethingChanged = false;
                var projectManager = Manager.Instance.CurrentProjectManager;
                if (projectManager == null)
                    return;

                var rows = this.SelectedDataRows;
                if (rows == null || rows.Count == 0)
                    return;

                // Shared across all rows of this click. AddTouchedDrawingsForChanged reports a
                // document as newly added only the first time it appears, and that flag is passed
                // on to ForceTouchedDrawingChanged.
                List<Document> touchedDocuments = null;
                foreach (DataRow row in rows)
                {
                    InconsistencyUpdateType updateType = GetUpdateType(row);
                    // Only rows whose update type allows copying in this direction are processed,
                    // and the rest of the selection is skipped.
                    if (updateType != InconsistencyUpdateType.BiDirectionalCopy && updateType != InconsistencyUpdateType.PIDToP3DCopy)
                        continue;

                    var pidObject = GetPidObject(row);
                    var p3dObject = GetP3dObject(row);

                    if (!pidObject.IsValid || !p3dObject.IsValid)
                        continue;

                    string pidProp = row[PidPropertyColumn] as string;
                    string p3dProp = row[P3dPropertyColumn] as string;

                    // General rows have empty property cells and are skipped here; only
                    // per-property rows are copied.
                    if (string.IsNullOrEmpty(pidProp) || string.IsNullOrEmpty(p3dProp))
                        continue;

                    // нужно открыть базу, в которой находится 3d объект
                    List<Database> p3dDatabases = null;

                    if (!String.IsNullOrWhiteSpace(p3dObject.ClassName) && p3dObject.ClassName.Equals("P3dLineGroup"))
                    {
                        // A 3D line group can span several drawings. The copy below is repeated
                        // once per returned drawing, each under that drawing's document lock; for
                        // example, a group in 3 drawings gives 3 calls.
                        p3dDatabases = projectManager.OpenDrawingsForLineGroupId(p3dObject, true, true);
                    }
                    else
                    {
                        var p3dDb = projectManager.OpenDrawingForObjectId(p3dObject, true, true);
                        // If the drawing cannot be opened, this row is skipped and the remaining
                        // rows are still processed.
                        if (p3dDb == null)
                            continue;

                        p3dDatabases = new List<Database>() { p3dDb };
                    }

                    // если получилось открыть базу со скопированными свойствами - сохраним ее, чтобы было видно "грязную" базу
                    if (p3dDatabases != null)
                    {
                        foreach (var db in p3dDatabases)
                        {
                            var doc = AddTouchedDrawingsForChanged(db, ref touchedDocuments, out bool isDocAdded);

                            // The document is locked because it is modified from a UI event rather
                            // than a command. The lock is released when the using block ends.
                            using (doc.LockDocument())
                            {
                                // скопируем свойства из PID в 3D
                                projectManager.CopyPidToP3d(pidObject, p3dObject, pidProp, p3dProp);

                                // форсируем изменения в документе
                                Acad.Database.DatabaseUtils.ForceTouchedDrawingChanged(doc, isDocAdded);
                            }

                            somethingChanged = true;
                        }
                    }
                }

                // The rebuild reruns the check in the current mode, so mismatches that have been
                // resolved drop out of the grid.
                if (somethingChanged)
                    UpdateGrid();
            }
            catch (Exception ex)
            {
                // An exception stops the loop. Changes already made to earlier rows stay in place,
                // and the grid is not rebuilt.
                GenericDialog.ShowError(885, this, PlantToolResources.Resources.PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        //---------------------------------------------------------------
        private void OnCopyP3DToPID_BarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bool somethingChanged = false;
                var projectManager = Manager.Instance.CurrentProjectManager;
                if (projectManager == null)
                    return;

                var rows = this.SelectedDataRows;
                if (rows == null || rows.Count == 0)
                    return;

                List<Document> touchedDocuments = null;
                foreach (DataRow row in rows)
                {
                    InconsistencyUpdateType updateType = GetUpdateType(row);
                    // The mirror of the PID-to-3D handler: rows must allow copying from 3D to PID
                    // and have both objects valid and both property names set.
                    if (updateType != InconsistencyUpdateType.BiDirectionalCopy && updateType != InconsistencyUpdateType.P3DToPIDCopy)
                        continue;

                    var pidObject = GetPidObject(row);
                    var p3dObject = GetP3dObject(row);

                    if (!pidObject.IsValid || !p3dObject.IsValid)
                        continue;

                    string pidProp = row[PidPropertyColumn] as string;
                    string p3dProp = row[P3dPropertyColumn] as string;

                    if (string.IsNullOrEmpty(pidProp) || string.IsNullOrEmpty(p3dProp))
                        continue;

                    List<Database> pidDatabases = null;

                    if (!string.IsNullOrWhiteSpace(pidObject.ClassName)
                        && (pidObject.ClassName.Equals("PipeLineGroup") || pidObject.ClassName.Equals("SignalLineGroup")))
                    {
                        // PID pipe and signal line groups can span several drawings, and the copy
                        // runs once per opened drawing.
                        pidDatabases = projectManager.OpenDrawingsForLineGroupId(pidObject, false, true);
                    }
                    else
                    {
                        var pidDatabase = projectManager.OpenDrawingForObjectId(pidObject, false);
                        if (pidDatabase == null)
                            continue;

                        pidDatabases = new List<Database>() { pidDatabase };
                    }
                    

                    if (pidDatabases != null)
                    {
                        foreach (var db in pidDatabases)
                        {
                            var doc = AddTouchedDrawingsForChanged(db, ref touchedDocuments, out bool isDocAdded);

                            // копируем свойства из 3d в PID
                            using (doc.LockDocument())
                            {
                                projectManager.CopyP3dToPid(pidObject, p3dObject, pidProp, p3dProp);

                                // форсируем изменения в документе
                                Acad.Database.DatabaseUtils.ForceTouchedDrawingChanged(doc, isDocAdded);
                            }

                            // The grid is rebuilt after the loop only if at least one copy ran.
                            somethingChanged = true;
                        }
                    }
                }

                if (somethingChanged)
                    UpdateGrid();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(886, this, PlantToolResources.Resources.PlantToolsResources.ErrorText, ex.Message);
                Log.Error(ex.Message, ex);
            }
        }

        //---------------------------------------------------------------
        private void OnRemovePnPID_BarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bool somethingChanged = false;
                var projectManager = Manager.Instance.CurrentProjectManager;
                if (projectManager == null)
                    return;

                var rows = this.SelectedDataRows;
                if (rows == null || rows.Count == 0)
                    return;

                List<Document> touchedDocuments = null;
                foreach (DataRow row in rows)
                {
                    InconsistencyUpdateType updateType = GetUpdateType(row);
                    // Only RemovePnPIDFromP3DObject rows are handled, and only the 3D object is
                    // needed for them.
                    if (updateType != InconsistencyUpdateType.RemovePnPIDFromP3DObject)
                        continue;

                    // объект P3D у которого надо удалить свойство с номером линии
                    var p3dObject = GetP3dObject(row);

                    if (!p3dObject.IsValid)
                        continue;

                    // нужно открыть базу, в которой находится 3d объект
                    var p3dDatabase = projectManager.OpenDrawingForObjectId(p3dObject, false, false, true);
                    if (p3dDatabase == null)
                        continue;

                    var doc = AddTouchedDrawingsForChanged(p3dDatabase, ref touchedDocuments, out bool isDocAdded);

                    using (doc.LockDocument())
                    {
                        bool docChanged = false;

                        // This outer check gates all three removals. Without an active spec link
                        // nothing runs, docChanged stays false and the document is not marked
                        // changed.
                        if (projectManager.ConfigsMng.ActiveSpecConfigHandler?.BaseLink != null)
                        {
                            if (projectManager.ConfigsMng.ActiveSpecConfigHandler.BaseLink != null)
                            {
                                projectManager.ConfigsMng.ActiveSpecConfigHandler.BaseLink.RemoveDeletedPnPIDFrom3DObject(p3dObject);
                                somethingChanged = docChanged = true;
                            }

                            // Equipment and nozzle links are called only when their handlers
                            // exist, after the spec link, under the same document lock.
                            if (projectManager.ConfigsMng.ActiveEquipmentConfigHandler != null)
                            {
                                projectManager.ConfigsMng.ActiveEquipmentConfigHandler.BaseLink.RemoveDeletedPnPIDFrom3DObject(p3dObject);
                                somethingChanged = docChanged = true;
                            }

                            if (projectManager.ConfigsMng.ActiveNozzleConfigHandler != null)
                            {
                                projectManager.ConfigsMng.ActiveNozzleConfigHandler.BaseLink.RemoveDeletedPnPIDFrom3DObject(p3dObject);
                                somethingChanged = docChanged = true;
                            }
                        }

                        // The document is marked changed only if at least one removal ran.
                        if (docChanged)
                        {
                            // форсируем изменения в документе
                            Acad.Database.DatabaseUtils.ForceTouchedDrawingChanged(doc, isDocAdded);
                        }
                    }
                }

                if (somethingChanged)
                    UpdateGrid();

            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(887, this, PlantToolResources.Resources.PlantToolsResources.ErrorText, ex.Message);
                Log.Error(ex.Message, ex);
            }
        }

        //---------------------------------------------------------------
        private void OnDelete3DObject_BarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bool somethingChanged = false;
                var projectManager = Manager.Instance.CurrentProjectManager;
                if (projectManager == null)
                    return;

                var rows = this.SelectedDataRows;
                if (rows == null || rows.Count == 0)
                    return;

                List<Document> touchedDocuments = null;
                foreach (DataRow row in rows)
                {
                    InconsistencyUpdateType updateType = GetUpdateType(row);
                    // Only Delete3DObject rows are handled; they need both the PID and the 3D
                    // object to be valid, plus a spec-driven link.
                    if (updateType != InconsistencyUpdateType.Delete3DObject)
                        continue;

                    // объект PID у которого нужно удалить свойство Pid Object Guid
                    var pidObject = GetPidObject(row);

                    // объект 3D, который надо удалить
                    var p3dObject = GetP3dObject(row);

                    // Both ids are needed because DeleteP3DObject receives the PID object as well
                    // as the 3D object to delete.
                    if (!pidObject.IsValid || !p3dObject.IsValid)
                        continue;

                    var sdLink = projectManager.ConfigsMng.ActiveSpecConfigHandler?.BaseLink as SpecDrivenClassLink;
                    if (sdLink == null)
                        continue;

                    // нужно открыть базу, в которой находится PID объект
                    var pidDatabase = projectManager.OpenDrawingForObjectId(pidObject, false, false, true);
                    if (pidDatabase == null)
                        continue;

                    var pidDoc = AddTouchedDrawingsForChanged(pidDatabase, ref touchedDocuments, out bool isPidDocAdded);

                    // форсируем изменения в документе, в котором находится PID объект (чтобы если что, было видно "грязный" DWG)
                    using (pidDoc.LockDocument())
                    {
                        // Marking happens before the 3D drawing is opened. The PID document is
                        // therefore marked changed even when the 3D drawing then fails to open and
                        // the row is skipped.
                        Acad.Database.DatabaseUtils.ForceTouchedDrawingChanged(pidDoc, isPidDocAdded);

                        // открываем базу, в которой находится 3D объект
                        var p3dDatabase = projectManager.OpenDrawingForObjectId(p3dObject, true, true);
                        // This continue leaves the using block, so the PID document lock is still
                        // released.
                        if (p3dDatabase == null)
                            continue;

                        var p3dDoc = AddTouchedDrawingsForChanged(p3dDatabase, ref touchedDocuments, out bool isP3dDocAdded);

                        // физически удаляем 3D объект и отвязываем это 3D-объект от PID в сложных объектах
                        using (p3dDoc.LockDocument())
                        {
                            // форсируем изменения в документе, в котором находится 3D объект (чтобы если что, было видно "грязный" DWG)
                            Acad.Database.DatabaseUtils.ForceTouchedDrawingChanged(p3dDoc, isP3dDocAdded);

                            // удаляем p3d-объект
                            sdLink.DeleteP3DObject(pidObject, p3dObject);

                            // The grid is rebuilt after the loop once at least one deletion has
                            // run.
                            somethingChanged = true;
                        }
                    }
                }

                if (somethingChanged)
                    UpdateGrid();
            }
            catch (Exception ex)
            {
                // Errors are shown and logged; rows processed before the failure stay changed, and
                // the grid is not rebuilt.
                GenericDialog.ShowError(888, -1, this, PlantToolResources.Resources.PlantToolsResources.ApplicationPSD_Name, ex.Message, PlantToolResources.Resources.PlantToolsResources.ErrorText, null, GenericDialogIcons.Error, false, SkipReminderFlagDefinition.SkipReminderFlag.None, false, null, true);
                Log.Error(ex.Message, ex);
            }
        }

        //---------------------------------------------------------------
        private Document AddTouchedDrawingsForChanged(Database database, ref List<Document> touchedDocuments, out bool isAdded)
        {
            // Maps a database to its open Document and records the document in the shared list,
            // creating the list on first use. isAdded is true only the first time a document is
            // seen during one click. For example, two rows in the same drawing give true and then
            // false. A null database returns null with isAdded false and the list untouched.
            Document touchedDoc = null;
            isAdded = false;

            if (database != null)
            {

                // GetDocument can yield null when no open document matches; that case is not added
                // to the list.
                touchedDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.GetDocument(database);
                if (touchedDocuments == null)
                    touchedDocuments = new List<Document>();

                if (touchedDoc != null && !touchedDocuments.Contains(touchedDoc))
                {
                    touchedDocuments.Add(touchedDoc);
                    isAdded = true;
                }
            }

            return touchedDoc;
        }
        #endregion

        private void OnRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Refresh on a control that has never been shown anything, or that was reset by a
            // project change, checks the whole project. Otherwise it reruns the current mode with
            // the same object lists.
            if (this._mode == Mode.None)
                this._mode = Mode.All;

            UpdateGrid();
        }

        #region Designer

        protected override void Dispose(bool disposing)
        {
            // Both handlers are removed here. Otherwise the static language event and the project
            // manager's event would keep this control reachable and keep calling into it after
            // disposal.
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                Manager.Instance.CurrentProjectChanged -= OnInstance_CurrentProjectChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a top bar holding only Refresh, and a grid that fills the rest. The
        /// grid is read-only, allows multi-row selection (which the copy, remove and delete
        /// handlers loop over) and keeps the find panel visible. The popup's items are grouped with
        /// separators before the copy and the remove entries, and its BeforePopup handler sets
        /// which items are enabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._dgcInconsistencies = new DevExpress.XtraGrid.GridControl();
            this._dgvInconsistencies = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._ppmInconsistencies = new DevExpress.XtraBars.PopupMenu(this.components);
            this._bbiZoomPID = new DevExpress.XtraBars.BarButtonItem();
            this._bbiZoomP3D = new DevExpress.XtraBars.BarButtonItem();
            this._bbiCopyPIDTo3D = new DevExpress.XtraBars.BarButtonItem();
            this._bbiCopyP3DToPID = new DevExpress.XtraBars.BarButtonItem();
            this._bbiRemovePnPID = new DevExpress.XtraBars.BarButtonItem();
            this._bbiDelete3DObject = new DevExpress.XtraBars.BarButtonItem();
            this._bmnInconsistencies = new DevExpress.XtraBars.BarManager(this.components);
            this._xbbInconsistencies = new DevExpress.XtraBars.Bar();
            this._bbiRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this._tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dgcInconsistencies)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dgvInconsistencies)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ppmInconsistencies)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bmnInconsistencies)).BeginInit();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 1;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._dgcInconsistencies, 0, 1);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 20);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(572, 399);
            this._tableLayoutPanel.TabIndex = 1;
            // 
            // _dgcInconsistencies
            // 
            this._dgcInconsistencies.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dgcInconsistencies.Location = new System.Drawing.Point(3, 37);
            this._dgcInconsistencies.MainView = this._dgvInconsistencies;
            this._dgcInconsistencies.Name = "_dgcInconsistencies";
            this._dgcInconsistencies.Size = new System.Drawing.Size(566, 393);
            this._dgcInconsistencies.TabIndex = 2;
            this._dgcInconsistencies.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._dgvInconsistencies});
            // 
            // _dgvInconsistencies
            // 
            this._dgvInconsistencies.GridControl = this._dgcInconsistencies;
            this._dgvInconsistencies.Name = "_dgvInconsistencies";
            this._dgvInconsistencies.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this._dgvInconsistencies.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this._dgvInconsistencies.OptionsBehavior.Editable = false;
            this._dgvInconsistencies.OptionsFind.AlwaysVisible = true;
            this._dgvInconsistencies.OptionsSelection.MultiSelect = true;
            this._dgvInconsistencies.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.OnInconsistencies_PopupMenuShowing);
            // 
            // _ppmInconsistencies
            // 
            this._ppmInconsistencies.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiZoomPID),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiZoomP3D),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiCopyPIDTo3D, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiCopyP3DToPID),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiRemovePnPID, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiDelete3DObject)});
            this._ppmInconsistencies.Manager = this._bmnInconsistencies;
            this._ppmInconsistencies.Name = "_ppmInconsistencies";
            this._ppmInconsistencies.BeforePopup += new System.ComponentModel.CancelEventHandler(this.OnInconsistencies_PopupMenu_BeforePopup);
            // 
            // _bbiZoomPID
            // 
            this._bbiZoomPID.Caption = "ResXX:Zoom PID";
            this._bbiZoomPID.Id = 0;
            this._bbiZoomPID.Name = "_bbiZoomPID";
            this._bbiZoomPID.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnZoomPID_BarButtonItem_ItemClick);
            // 
            // _bbiZoomP3D
            // 
            this._bbiZoomP3D.Caption = "ResXX:Zoom 3D";
            this._bbiZoomP3D.Id = 1;
            this._bbiZoomP3D.Name = "_bbiZoomP3D";
            this._bbiZoomP3D.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnZoomP3D_BarButtonItem_ItemClick);
            // 
            // _bbiCopyPIDTo3D
            // 
            this._bbiCopyPIDTo3D.Caption = "ResXX:Copy PID to 3D";
            this._bbiCopyPIDTo3D.Id = 2;
            this._bbiCopyPIDTo3D.Name = "_bbiCopyPIDTo3D";
            this._bbiCopyPIDTo3D.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnCopyPIDTo3D_BarButtonItem_ItemClick);
            // 
            // _bbiCopyP3DToPID
            // 
            this._bbiCopyP3DToPID.Caption = "ResXX:Copy 3D to PID";
            this._bbiCopyP3DToPID.Id = 3;
            this._bbiCopyP3DToPID.Name = "_bbiCopyP3DToPID";
            this._bbiCopyP3DToPID.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnCopyP3DToPID_BarButtonItem_ItemClick);
            // 
            // _bbiRemovePnPID
            // 
            this._bbiRemovePnPID.Caption = "ResXX:Remove PnpID";
            this._bbiRemovePnPID.Id = 4;
            this._bbiRemovePnPID.Name = "_bbiRemovePnPID";
            this._bbiRemovePnPID.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRemovePnPID_BarButtonItem_ItemClick);
            // 
            // _bbiDelete3DObject
            // 
            this._bbiDelete3DObject.Caption = "ResXX:Delete 3D Object";
            this._bbiDelete3DObject.Id = 5;
            this._bbiDelete3DObject.Name = "_bbiDelete3DObject";
            this._bbiDelete3DObject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnDelete3DObject_BarButtonItem_ItemClick);
            // 
            // _bmnInconsistencies
            // 
            this._bmnInconsistencies.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this._xbbInconsistencies});
            this._bmnInconsistencies.DockControls.Add(this.barDockControlTop);
            this._bmnInconsistencies.DockControls.Add(this.barDockControlBottom);
            this._bmnInconsistencies.DockControls.Add(this.barDockControlLeft);
            this._bmnInconsistencies.DockControls.Add(this.barDockControlRight);
            this._bmnInconsistencies.Form = this;
            this._bmnInconsistencies.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._bbiZoomPID,
            this._bbiZoomP3D,
            this._bbiCopyPIDTo3D,
            this._bbiCopyP3DToPID,
            this._bbiRemovePnPID,
            this._bbiDelete3DObject,
            this._bbiRefresh});
            this._bmnInconsistencies.MaxItemId = 8;
            // 
            // _xbbInconsistencies
            // 
            this._xbbInconsistencies.BarItemHorzIndent = 3;
            this._xbbInconsistencies.BarItemVertIndent = 3;
            this._xbbInconsistencies.BarName = "ResXX:Inconsistencies";
            this._xbbInconsistencies.DockCol = 0;
            this._xbbInconsistencies.DockRow = 0;
            this._xbbInconsistencies.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this._xbbInconsistencies.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiRefresh)});
            this._xbbInconsistencies.OptionsBar.AllowQuickCustomization = false;
            this._xbbInconsistencies.OptionsBar.DrawDragBorder = false;
            this._xbbInconsistencies.OptionsBar.UseWholeRow = true;
            this._xbbInconsistencies.Text = "ResXX:Inconsistencies";
            // 
            // _bbiRefresh
            // 
            this._bbiRefresh.Caption = "ResXX:Refresh";
            this._bbiRefresh.Id = 6;
            this._bbiRefresh.Name = "_bbiRefresh";
            this._bbiRefresh.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this._bbiRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRefresh_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this._bmnInconsistencies;
            this.barDockControlTop.Size = new System.Drawing.Size(572, 20);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 419);
            this.barDockControlBottom.Manager = this._bmnInconsistencies;
            this.barDockControlBottom.Size = new System.Drawing.Size(572, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 20);
            this.barDockControlLeft.Manager = this._bmnInconsistencies;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 399);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(572, 20);
            this.barDockControlRight.Manager = this._bmnInconsistencies;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 399);
            // 
            // InconsistenciesUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "InconsistenciesUserControl";
            this.Size = new System.Drawing.Size(572, 419);
            this._tableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._dgcInconsistencies)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dgvInconsistencies)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ppmInconsistencies)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bmnInconsistencies)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
