/*
 * Shows tag conflicts as a master/detail pair of grids. SetConflicts fills the upper list with one
 * row per conflict and focuses the first row. Each change of focus then rebuilds the lower list
 * with one row per affected object. Both grids are bound once to BindingLists that are only
 * cleared and refilled, never replaced, so the grids follow their contents. Buttons and
 * double-clicks only raise events for the host, which drives the progress bar, theme and refresh
 * state through the internal methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantCommonUI.AssignTag;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpAuthoring;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using log4net;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Content of the Tag Conflicts palette tab. The upper grid lists one row per conflict.
    /// The lower grid lists the plant objects that carry the focused conflict, shown with
    /// their class name.
    /// </summary>
    internal class TagConflictsPaletteControl : XtraUserControlWithHelp
    {
        /// <summary>
        /// Supplies the row colors for the objects grid; while it is null, RowStyle and
        /// ResolveColor leave every row at its default color.
        /// </summary>
        private ITagConflictsTheme _theme;

        /// <summary>
        /// Asks LogHelper for the logger each time the property is read; nothing is cached here.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Snapshot of one conflict, computed once in the constructor; its property names must
        /// match the FieldName strings in InitializeComponent, because the grid binds columns by
        /// name.
        /// </summary>
        private sealed class ConflictRow
        {
            public ConflictRow(TagConflictInfo info)
            {
                Info = info;

                string property = null;
                string propertyDisplay = null;
                string current = null;
                int objectCount;

                // Entries take precedence: the first entry supplies the property and value shown
                // for the whole conflict, and ObjectCount is the number of entries, so three
                // entries give a count of 3 even if Objects holds a different number.
                if (info.Entries != null && info.Entries.Count > 0)
                {
                    TagConflictInfo.TagConflictEntry first = info.Entries[0];
                    property = first.PropertyName;
                    propertyDisplay = first.PropertyDisplayName;
                    current = first.CurrentTagValue;

                    objectCount = info.Entries.Count;
                }
                else
                {
                    // Without entries, only the first object the set yields is read before the
                    // break; an empty set leaves all three values null and the count 0.
                    foreach (PlantObjectId id in info.Objects)
                    {
                        property = info.GetObjectPropertyName(id);
                        propertyDisplay = info.GetObjectPropertyDisplayName(id);
                        current = info.GetCurrentTagValue(id);
                        break;
                    }

                    objectCount = info.Objects.Count;
                }

                // Falls back from display name to raw name to the literal "Tag"; for example, a
                // display name of "" and a name of "TAG_NO" show "TAG_NO".
                PropertyDisplay = !string.IsNullOrEmpty(propertyDisplay)
                    ? propertyDisplay
                    : !string.IsNullOrEmpty(property) ? property : "Tag";
                ConflictingValue = current;
                ObjectCount = objectCount;
                // Class names always come from Objects, even when the other columns come from
                // Entries.
                ClassNamesDisplay = AggregateClassNames(info);
            }

            private static string AggregateClassNames(TagConflictInfo info)
            {
                // Case-insensitive sorted set, so "Pump" and "pump" collapse to one line and the
                // lines come out in alphabetical order.
                var distinct = new SortedSet<string>(StringComparer.CurrentCultureIgnoreCase);
                foreach (PlantObjectId id in info.Objects)
                {
                    string cn = info.GetObjectClassDisplayName(id);
                    if (!string.IsNullOrEmpty(cn))
                        distinct.Add(cn);
                }

                // The multi-line memo editor shows each distinct class name on its own line.
                return string.Join(Environment.NewLine, distinct);
            }

            /// <summary>
            /// Kept so that RebuildObjectsForFocusedConflict can build the detail rows from the
            /// focused conflict.
            /// </summary>
            public TagConflictInfo Info { get; }

            public string PropertyDisplay { get; }

            public string ClassNamesDisplay { get; }

            public string ConflictingValue { get; }

            public int ObjectCount { get; }
        }

        /// <summary>
        /// One row of the objects grid; as with ConflictRow, its property names are the FieldName
        /// strings of the lower grid's columns.
        /// </summary>
        private sealed class ObjectRow
        {
            /// <summary>
            /// Every value is looked up on the conflict by object id, and the property name uses
            /// the same fallback chain as ConflictRow.
            /// </summary>
            public ObjectRow(TagConflictInfo info, PlantObjectId id)
            {
                PlantObject = id;
                // Shown in the PnPID column.
                RowId = id.RowId;

                string property = info.GetObjectPropertyName(id);
                string propertyDisplay = info.GetObjectPropertyDisplayName(id);
                PropertyDisplay = !string.IsNullOrEmpty(propertyDisplay)
                    ? propertyDisplay
                    : !string.IsNullOrEmpty(property) ? property : "Tag";

                ClassName = info.GetObjectClassDisplayName(id);
                CurrentTag = info.GetCurrentTagValue(id);
                ResolvedTag = info.GetNewTagValue(id);
                DrawingNumber = info.GetObjectDrawingNumber(id);
            }

            // Populated from a per-object entry rather than the conflict's representative
            // property.
            public ObjectRow(TagConflictInfo info, TagConflictInfo.TagConflictEntry entry)
            {
                // Entry values win where they are present; the remaining values still come from
                // lookups on the conflict.
                PlantObject = entry.Id;
                RowId = entry.Id.RowId;

                PropertyDisplay = !string.IsNullOrEmpty(entry.PropertyDisplayName)
                    ? entry.PropertyDisplayName
                    : !string.IsNullOrEmpty(entry.PropertyName) ? entry.PropertyName : "Tag";

                ClassName = info.GetObjectClassDisplayName(entry.Id);
                // The ?? only falls back on null, so an empty string from the entry is shown as it
                // is.
                CurrentTag = entry.CurrentTagValue ?? info.GetCurrentTagValue(entry.Id);
                ResolvedTag = info.GetNewTagValue(entry.Id);
                DrawingNumber = entry.DrawingNumber ?? info.GetObjectDrawingNumber(entry.Id);
            }

            public PlantObjectId PlantObject { get; }

            public long RowId { get; }

            public string PropertyDisplay { get; }

            public string ClassName { get; }

            public string CurrentTag { get; }

            public string ResolvedTag { get; }

            public string DrawingNumber { get; }
        }

        /// <summary>
        /// The grids are bound to these two lists in the constructor; every refresh mutates them in
        /// place so that binding stays intact.
        /// </summary>
        private readonly BindingList<ConflictRow> _conflictRows = new BindingList<ConflictRow>();
        private readonly BindingList<ObjectRow> _objectRows = new BindingList<ObjectRow>();

        public TagConflictsPaletteControl()
        {
            // The subscription is removed again in Dispose.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Must run before Localize and before the bindings below, because they use controls
            // that InitializeComponent creates.
            InitializeComponent();

            Localize();

            _conflictsGrid.DataSource = _conflictRows;
            _objectsGrid.DataSource = _objectRows;

            // Hides the editing buttons of the navigator and leaves only navigation, matching the
            // read-only view.
            ControlNavigator nav = _conflictsGrid.EmbeddedNavigator;
            nav.Buttons.Append.Visible = false;
            nav.Buttons.Remove.Visible = false;
            nav.Buttons.Edit.Visible = false;
            nav.Buttons.EndEdit.Visible = false;
            nav.Buttons.CancelEdit.Visible = false;

            // Focus changes in the upper grid drive the contents of the lower grid.
            _conflictsView.FocusedRowChanged += OnConflictsView_FocusedRowChanged;
            _objectsView.RowStyle += OnObjectsView_RowStyle;
            _objectsView.DoubleClick += OnObjectsView_DoubleClick;

            HelpRequested += OnHelpRequested;

            HelpToolTips.Apply(this);
        }

        private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking the request handled stops it from being passed on to parent controls.
            hlpevent.Handled = true;
            ShowHelp();
        }

        public void ShowHelp()
        {
            TagConflictsPaletteManager.OpenHelpUrl();
        }

        public event EventHandler RefreshRequested;

        public event EventHandler CancelRequested;

        public event EventHandler<PlantObjectSelectionEventArgs> SelectObjectEvent;

        /// <summary>
        /// The buttons are icon-only: their text is blanked and the localized string goes into the
        /// tooltip. If an exception occurs partway through, the remaining captions keep their
        /// previous text.
        /// </summary>
        internal void Localize()
        {
            try
            {
                Text = PlantToolsResources.TagConflictsForm_Title;

                _refreshBtn.Text = string.Empty;
                _refreshBtn.ToolTip = PlantToolsResources.Refresh;
                _refreshBtn.ImageOptions.Image = PlantToolsResources.RefreshGreen16x16;

                _cancelBtn.Text = string.Empty;
                _cancelBtn.ToolTip = PlantToolsResources.Cancel;
                _cancelBtn.ImageOptions.Image = PlantToolsResources.CancelImage16x16;

                _colConflictProperty.Caption = PlantToolsResources.TagConflictsForm_PropertyColumn;
                _colConflictClassNames.Caption = PlantToolsResources.ClassName;
                _colConflictValue.Caption = PlantToolsResources.TagConflictsForm_ConflictingValueColumn;
                _colConflictObjectCount.Caption = PlantToolsResources.TagConflictsForm_ObjectCountColumn;

                _colObjectProperty.Caption = PlantToolsResources.TagConflictsForm_PropertyColumn;
                _colObjectClassName.Caption = PlantToolsResources.ClassName;
                _colObjectCurrentTag.Caption = PlantToolsResources.TagConflictsForm_ConflictingValueColumn;
                _colObjectResolvedTag.Caption = PlantToolsResources.TagConflictsForm_ResolvedValueColumn;
                _colObjectDrawing.Caption = PlantToolsResources.DWGNumber;
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
            }
        }

        /// <summary>
        /// Reapplies every caption when the tool language changes.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            try
            {
                Localize();
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
            }
        }

        /// <summary>
        /// Sets the theme used to color the rows of the objects grid.
        /// </summary>
        internal void SetTheme(ITagConflictsTheme theme)
        {
            // Only stores the theme and does not repaint; rows pick up the new colors the next
            // time they are styled.
            _theme = theme;
        }

        /// <summary>
        /// Both lists are cleared first, so a null or empty list leaves both grids empty.
        /// </summary>
        internal void SetConflicts(IList<TagConflictInfo> conflicts)
        {
            _conflictRows.Clear();
            _objectRows.Clear();

            if (conflicts != null)
            {
                foreach (TagConflictInfo info in conflicts)
                    _conflictRows.Add(new ConflictRow(info));
            }

            // Sizes the columns to the freshly added rows.
            _conflictsView.BestFitColumns();

            if (_conflictRows.Count > 0)
            {
                // The explicit rebuild covers the case where the focused handle is already 0,
                // because then no focus-change event fires. When the event does fire, the detail
                // list is just rebuilt twice, which is harmless since the rebuild clears first.
                _conflictsView.FocusedRowHandle = 0;
                RebuildObjectsForFocusedConflict();
            }
        }

        /// <summary>
        /// The host decides what a refresh or a cancel means; with no subscriber, the click does
        /// nothing.
        /// </summary>
        private void OnRefreshBtn_Click(object sender, EventArgs e)
        {
            RefreshRequested?.Invoke(this, EventArgs.Empty);
        }

        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            CancelRequested?.Invoke(this, EventArgs.Empty);
        }

        internal void SetRefreshEnabled(bool enabled)
        {
            _refreshBtn.Enabled = enabled;
        }

        /// <summary>
        /// A total of 0 or less hides the bar and the cancel button. Otherwise the position is
        /// capped at the total: current 150 and total 100 show 100. The cancel button is visible
        /// only while progress is shown.
        /// </summary>
        internal void ShowProgress(int current, int total)
        {
            if (total <= 0)
            {
                _progressBar.Visible = false;
                _progressBar.Position = 0;
                _cancelBtn.Visible = false;
                return;
            }

            _progressBar.Properties.Maximum = total;
            _progressBar.Position = Math.Min(current, total);
            _progressBar.Visible = true;
            _cancelBtn.Visible = true;
        }

        /// <summary>
        /// Same effect as ShowProgress with a total of 0 or less.
        /// </summary>
        internal void HideProgress()
        {
            _progressBar.Visible = false;
            _progressBar.Position = 0;
            _cancelBtn.Visible = false;
        }

        private void OnConflictsView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            RebuildObjectsForFocusedConflict();
        }

        /// <summary>
        /// Clears first, so when no conflict row is focused (an empty or fully filtered grid), the
        /// objects grid stays empty.
        /// </summary>
        private void RebuildObjectsForFocusedConflict()
        {
            _objectRows.Clear();

            var conflictRow = _conflictsView.GetRow(_conflictsView.FocusedRowHandle) as ConflictRow;
            if (conflictRow == null)
                return;

            TagConflictInfo info = conflictRow.Info;

            // Prefers the per-object entries over the conflict's representative property.
            if (info.Entries != null && info.Entries.Count > 0)
            {
                foreach (TagConflictInfo.TagConflictEntry entry in info.Entries)
                    _objectRows.Add(new ObjectRow(info, entry));
            }
            else
            {
                foreach (PlantObjectId id in info.Objects)
                    _objectRows.Add(new ObjectRow(info, id));
            }

            // Refits the columns to the new detail rows.
            _objectsView.BestFitColumns();
        }

        private void OnObjectsView_RowStyle(object sender, RowStyleEventArgs e)
        {
            // Negative handles are not data rows, and there is nothing to color without a theme.
            if (e.RowHandle < 0 || _theme == null)
                return;

            var row = _objectsView.GetRow(e.RowHandle) as ObjectRow;
            if (row == null)
                return;

            // Only the text color changes; when no color resolves, the row keeps the grid's
            // default appearance.
            Color? color = ResolveColor(row.PlantObject);
            if (color.HasValue)
                e.Appearance.ForeColor = color.Value;
        }

        /// <summary>
        /// The non-graphical check comes first, so an id with both not-placed flags gets the Ngnpo
        /// colors. The XML-cache flag picks the cache variant, and any other object gets null.
        /// </summary>
        private Color? ResolveColor(PlantObjectId id)
        {
            if (_theme == null)
                return null;

            if (id.IsNonGraphicalNotPlaced)
                return id.IsInXmlDataCache ? _theme.NgnpoInXmlCacheColor : _theme.NgnpoColor;

            if (id.IsGraphicalNotPlaced)
                return id.IsInXmlDataCache ? _theme.GnpoInXmlCacheColor : _theme.GnpoColor;

            return null;
        }

        private void OnObjectsView_DoubleClick(object sender, EventArgs e)
        {
            // Uses the focused row, so a double-click that lands on no data row finds null and
            // raises nothing; invalid ids are skipped as well.
            var row = _objectsView.GetRow(_objectsView.FocusedRowHandle) as ObjectRow;
            if (row == null || !row.PlantObject.IsValid)
                return;

            SelectObjectEvent?.Invoke(this, new PlantObjectSelectionEventArgs(row.PlantObject));
        }

        /// <summary>
        /// Unsubscribing from the language event keeps it from calling Localize on a disposed
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The split container has Horizontal set to false, which stacks the conflicts grid above
        /// the objects grid. The toolbar is added to Controls after the Fill-docked split
        /// container, so it is docked first at the top and the split container fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._toolbarPanel = new DevExpress.XtraEditors.PanelControl();
            this._refreshBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this._progressBar = new DevExpress.XtraEditors.ProgressBarControl();
            this._splitContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this._conflictsGrid = new DevExpress.XtraGrid.GridControl();
            this._conflictsView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._memoEditClassNames = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this._colConflictProperty = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colConflictClassNames = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colConflictValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colConflictObjectCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this._objectsGrid = new DevExpress.XtraGrid.GridControl();
            this._objectsView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._colObjectId = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colObjectProperty = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colObjectClassName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colObjectCurrentTag = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colObjectResolvedTag = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colObjectDrawing = new DevExpress.XtraGrid.Columns.GridColumn();

            ((System.ComponentModel.ISupportInitialize)(this._toolbarPanel)).BeginInit();
            this._toolbarPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._progressBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer.Panel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer.Panel2)).BeginInit();
            this._splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._conflictsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._conflictsView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._objectsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._objectsView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._memoEditClassNames)).BeginInit();
            this.SuspendLayout();

            // _toolbarPanel
            this._toolbarPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this._toolbarPanel.Controls.Add(this._progressBar);
            this._toolbarPanel.Controls.Add(this._refreshBtn);
            this._toolbarPanel.Controls.Add(this._cancelBtn);
            this._toolbarPanel.Dock = DockStyle.Top;
            this._toolbarPanel.Location = new Point(0, 0);
            this._toolbarPanel.Name = "_toolbarPanel";
            this._toolbarPanel.Size = new Size(420, 28);
            this._toolbarPanel.TabIndex = 0;

            // _refreshBtn
            this._refreshBtn.Location = new Point(4, 3);
            this._refreshBtn.Name = "_refreshBtn";
            this._refreshBtn.Size = new Size(22, 22);
            this._refreshBtn.TabIndex = 0;
            this._refreshBtn.Text = "";
            this._refreshBtn.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Default;
            this._refreshBtn.Click += new EventHandler(OnRefreshBtn_Click);

            // _cancelBtn
            this._cancelBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._cancelBtn.Location = new Point(394, 3);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new Size(22, 22);
            this._cancelBtn.TabIndex = 2;
            this._cancelBtn.Text = "";
            this._cancelBtn.Visible = false;
            this._cancelBtn.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Default;
            this._cancelBtn.Click += new EventHandler(OnCancelBtn_Click);

            // _progressBar
            this._progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._progressBar.Location = new Point(32, 5);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new Size(357, 18);
            this._progressBar.TabIndex = 1;
            this._progressBar.TabStop = false;
            this._progressBar.Visible = false;
            this._progressBar.Properties.Minimum = 0;
            this._progressBar.Properties.Maximum = 100;
            this._progressBar.Properties.ShowTitle = true;
            this._progressBar.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this._progressBar.Properties.LookAndFeel.UseWindowsXPTheme = false;
            this._progressBar.Properties.StartColor = Color.FromArgb(0, 120, 215);
            this._progressBar.Properties.EndColor = Color.FromArgb(0, 120, 215);

            // _splitContainer
            this._splitContainer.Dock = DockStyle.Fill;
            this._splitContainer.Horizontal = false;
            this._splitContainer.Location = new Point(0, 28);
            this._splitContainer.Name = "_splitContainer";
            this._splitContainer.Panel1.Controls.Add(this._conflictsGrid);
            this._splitContainer.Panel1.Text = "Panel1";
            this._splitContainer.Panel2.Controls.Add(this._objectsGrid);
            this._splitContainer.Panel2.Text = "Panel2";
            this._splitContainer.Size = new Size(420, 512);
            this._splitContainer.SplitterPosition = 230;
            this._splitContainer.TabIndex = 1;

            // _conflictsGrid
            this._conflictsGrid.Dock = DockStyle.Fill;
            this._conflictsGrid.Location = new Point(0, 0);
            this._conflictsGrid.MainView = this._conflictsView;
            this._conflictsGrid.Name = "_conflictsGrid";
            this._conflictsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                this._memoEditClassNames});
            this._conflictsGrid.Size = new Size(420, 230);
            this._conflictsGrid.TabIndex = 0;
            this._conflictsGrid.UseEmbeddedNavigator = true;
            this._conflictsGrid.ViewCollection.AddRange(new BaseView[] { this._conflictsView });

            this._conflictsView.Columns.AddRange(new GridColumn[] {
                this._colConflictProperty,
                this._colConflictClassNames,
                this._colConflictValue,
                this._colConflictObjectCount});
            this._conflictsView.GridControl = this._conflictsGrid;
            this._conflictsView.Name = "_conflictsView";
            this._conflictsView.OptionsBehavior.Editable = false;
            this._conflictsView.OptionsBehavior.ReadOnly = true;
            this._conflictsView.OptionsSelection.MultiSelect = false;
            this._conflictsView.OptionsView.ColumnAutoWidth = true;
            this._conflictsView.OptionsView.ShowAutoFilterRow = true;
            this._conflictsView.OptionsView.ShowGroupPanel = false;
            this._conflictsView.OptionsView.RowAutoHeight = true;

            // _colConflictProperty
            this._colConflictProperty.Caption = "Property";
            this._colConflictProperty.FieldName = "PropertyDisplay";
            this._colConflictProperty.Name = "_colConflictProperty";
            this._colConflictProperty.OptionsColumn.AllowEdit = false;
            this._colConflictProperty.Visible = true;
            this._colConflictProperty.VisibleIndex = 0;
            this._colConflictProperty.Width = 130;

            // _colConflictClassNames
            this._colConflictClassNames.Caption = "Class Name";
            this._colConflictClassNames.FieldName = "ClassNamesDisplay";
            this._colConflictClassNames.Name = "_colConflictClassNames";
            this._colConflictClassNames.OptionsColumn.AllowEdit = false;
            this._colConflictClassNames.Visible = true;
            this._colConflictClassNames.VisibleIndex = 1;
            this._colConflictClassNames.Width = 130;
            this._colConflictClassNames.ColumnEdit = this._memoEditClassNames;

            // _memoEditClassNames
            this._memoEditClassNames.Name = "_memoEditClassNames";
            this._memoEditClassNames.WordWrap = true;
            this._memoEditClassNames.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this._memoEditClassNames.ReadOnly = true;

            // _colConflictValue
            this._colConflictValue.Caption = "Conflicting Tag value";
            this._colConflictValue.FieldName = "ConflictingValue";
            this._colConflictValue.Name = "_colConflictValue";
            this._colConflictValue.OptionsColumn.AllowEdit = false;
            this._colConflictValue.Visible = true;
            this._colConflictValue.VisibleIndex = 2;
            this._colConflictValue.Width = 200;

            // _colConflictObjectCount
            this._colConflictObjectCount.Caption = "Affected objects";
            this._colConflictObjectCount.FieldName = "ObjectCount";
            this._colConflictObjectCount.Name = "_colConflictObjectCount";
            this._colConflictObjectCount.OptionsColumn.AllowEdit = false;
            this._colConflictObjectCount.Visible = true;
            this._colConflictObjectCount.VisibleIndex = 3;
            this._colConflictObjectCount.Width = 90;

            // _objectsGrid
            this._objectsGrid.Dock = DockStyle.Fill;
            this._objectsGrid.Location = new Point(0, 0);
            this._objectsGrid.MainView = this._objectsView;
            this._objectsGrid.Name = "_objectsGrid";
            this._objectsGrid.Size = new Size(420, 277);
            this._objectsGrid.TabIndex = 0;
            this._objectsGrid.ViewCollection.AddRange(new BaseView[] { this._objectsView });

            this._objectsView.Columns.AddRange(new GridColumn[] {
                this._colObjectId,
                this._colObjectProperty,
                this._colObjectClassName,
                this._colObjectCurrentTag,
                this._colObjectResolvedTag,
                this._colObjectDrawing});
            this._objectsView.GridControl = this._objectsGrid;
            this._objectsView.Name = "_objectsView";
            this._objectsView.OptionsBehavior.Editable = false;
            this._objectsView.OptionsBehavior.ReadOnly = true;
            this._objectsView.OptionsSelection.MultiSelect = false;
            this._objectsView.OptionsView.ColumnAutoWidth = true;
            this._objectsView.OptionsView.ShowGroupPanel = false;

            // _colObjectId
            this._colObjectId.Caption = "PnPID";
            this._colObjectId.FieldName = "RowId";
            this._colObjectId.Name = "_colObjectId";
            this._colObjectId.OptionsColumn.AllowEdit = false;
            this._colObjectId.Visible = true;
            this._colObjectId.VisibleIndex = 0;
            this._colObjectId.Width = 70;

            // _colObjectProperty
            this._colObjectProperty.Caption = "Property";
            this._colObjectProperty.FieldName = "PropertyDisplay";
            this._colObjectProperty.Name = "_colObjectProperty";
            this._colObjectProperty.OptionsColumn.AllowEdit = false;
            this._colObjectProperty.Visible = true;
            this._colObjectProperty.VisibleIndex = 1;
            this._colObjectProperty.Width = 110;

            // _colObjectClassName
            this._colObjectClassName.Caption = "Class Name";
            this._colObjectClassName.FieldName = "ClassName";
            this._colObjectClassName.Name = "_colObjectClassName";
            this._colObjectClassName.OptionsColumn.AllowEdit = false;
            this._colObjectClassName.Visible = true;
            this._colObjectClassName.VisibleIndex = 2;
            this._colObjectClassName.Width = 110;

            // _colObjectCurrentTag
            this._colObjectCurrentTag.Caption = "Conflicting Tag value";
            this._colObjectCurrentTag.FieldName = "CurrentTag";
            this._colObjectCurrentTag.Name = "_colObjectCurrentTag";
            this._colObjectCurrentTag.OptionsColumn.AllowEdit = false;
            this._colObjectCurrentTag.Visible = true;
            this._colObjectCurrentTag.VisibleIndex = 3;
            this._colObjectCurrentTag.Width = 130;

            // _colObjectResolvedTag
            this._colObjectResolvedTag.Caption = "Resolved Tag value";
            this._colObjectResolvedTag.FieldName = "ResolvedTag";
            this._colObjectResolvedTag.Name = "_colObjectResolvedTag";
            this._colObjectResolvedTag.OptionsColumn.AllowEdit = false;
            this._colObjectResolvedTag.Visible = true;
            this._colObjectResolvedTag.VisibleIndex = 4;
            this._colObjectResolvedTag.Width = 130;

            // _colObjectDrawing
            this._colObjectDrawing.Caption = "Drawing";
            this._colObjectDrawing.FieldName = "DrawingNumber";
            this._colObjectDrawing.Name = "_colObjectDrawing";
            this._colObjectDrawing.OptionsColumn.AllowEdit = false;
            this._colObjectDrawing.Visible = true;
            this._colObjectDrawing.VisibleIndex = 5;
            this._colObjectDrawing.Width = 110;

            // TagConflictsPaletteControl
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._splitContainer);
            this.Controls.Add(this._toolbarPanel);
            this.Name = "TagConflictsPaletteControl";
            this.Size = new Size(420, 540);

            ((System.ComponentModel.ISupportInitialize)(this._splitContainer.Panel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer.Panel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).EndInit();
            this._splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._conflictsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._conflictsView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._objectsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._objectsView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._memoEditClassNames)).EndInit();
            this._toolbarPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._progressBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._toolbarPanel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private PanelControl _toolbarPanel;
        private SimpleButton _refreshBtn;
        private SimpleButton _cancelBtn;
        private ProgressBarControl _progressBar;
        private SplitContainerControl _splitContainer;
        private GridControl _conflictsGrid;
        private GridView _conflictsView;
        private GridColumn _colConflictProperty;
        private GridColumn _colConflictClassNames;
        private GridColumn _colConflictValue;
        private GridColumn _colConflictObjectCount;
        private GridControl _objectsGrid;
        private GridView _objectsView;
        private GridColumn _colObjectId;
        private GridColumn _colObjectProperty;
        private GridColumn _colObjectClassName;
        private GridColumn _colObjectCurrentTag;
        private GridColumn _colObjectResolvedTag;
        private GridColumn _colObjectDrawing;
        /// <summary>
        /// Lets the class-names cell show its newline-joined list on several lines, together with
        /// RowAutoHeight on the conflicts view.
        /// </summary>
        private RepositoryItemMemoEdit _memoEditClassNames;
        /// <summary>
        /// Disposed in Dispose together with the control.
        /// </summary>
        private IContainer components;

        #endregion
    }
}
