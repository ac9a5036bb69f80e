/*
 * Shows the tag conflicts found during a save in a two-level read-only view. The constructor
 * builds the layout, localizes it, and binds two BindingLists to the grids. It then wires the
 * focus and row-style handlers and fills the upper list from the supplied conflicts. Each focus
 * change in the upper grid clears and refills the lower list with the focused conflict's objects.
 * The lower grid colours each object row through the theme, based on the object's placement and
 * xml-cache flags. The language-change subscription made here is removed again in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantCommonUI.AssignTag;

/// <summary>
/// Colours used to render conflicting rows.
/// </summary>
public interface ITagConflictsTheme
{
    /// <summary>
    /// Color for non-graphical not placed object rows.
    /// </summary>
    Color NgnpoColor { get; }

    /// <summary>
    /// Color for graphical not placed object rows.
    /// </summary>
    Color GnpoColor { get; }

    /// <summary>
    /// Color for non-graphical not placed object rows found in the xml data cache.
    /// </summary>
    Color NgnpoInXmlCacheColor { get; }

    /// <summary>
    /// Color for graphical not placed object rows found in the xml data cache.
    /// </summary>
    Color GnpoInXmlCacheColor { get; }
}

/// <summary>
/// Dialog listing the <see cref="TagConflictInfo"/> set detected during a tag save.
/// </summary>
/// <remarks>
/// Layout: upper grid lists one row per conflict (Property + Conflicting value + object count);
/// lower grid lists the focused conflict's objects (PnPID + Property + Conflicting value +
/// Resolved value).
/// </remarks>
public class TagConflictsForm : XtraFormWithHelpButton
{
    /// <summary>
    /// Kept as given. PopulateConflicts reads it only once, from the constructor, so items added to
    /// the list later are not shown.
    /// </summary>
    private readonly IList<TagConflictInfo> _conflicts;
    private readonly ITagConflictsTheme _theme;

    private static ILog Log => LogHelper.Log();

    public TagConflictsForm(IList<TagConflictInfo> conflicts, ITagConflictsTheme theme)
    {
        // Both arguments are required. ConflictRow reads each conflict's Objects, and ResolveColor
        // reads the theme for every coloured row.
        _conflicts = conflicts ?? throw new ArgumentNullException(nameof(conflicts));
        _theme = theme ?? throw new ArgumentNullException(nameof(theme));

        InitializeComponent();
        Localize();

        // Removing the handler before adding it keeps at most one subscription of this form's
        // handler, so Localize runs once per language change.
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnLanguageChanged;
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnLanguageChanged;

        // Binding happens before PopulateConflicts so the grids receive the rows as they are
        // added. BindingList raises list-change notifications that the grids follow.
        _conflictsGrid.DataSource = _conflictRows;
        _objectsGrid.DataSource = _objectRows;

        // These handlers are attached before the first population.
        // RebuildObjectsForFocusedConflict clears the object list before filling it, so running it
        // from both the focus event and PopulateConflicts does not duplicate rows.
        _conflictsView.FocusedRowChanged += OnConflictsView_FocusedRowChanged;
        _objectsView.RowStyle += OnObjectsView_RowStyle;

        PopulateConflicts();
    }

    private void Localize()
    {
        // A failure here is logged and does not stop construction. The designer captions set in
        // InitializeComponent then stay on screen.
        try
        {
            Text = PlantToolsResources.TagConflictsForm_Title;
            _lblHeader.Text = PlantToolsResources.TagConflictsForm_HeaderHint;

            _colConflictProperty.Caption = PlantToolsResources.TagConflictsForm_PropertyColumn;
            _colConflictValue.Caption = PlantToolsResources.TagConflictsForm_ConflictingValueColumn;
            _colConflictObjectCount.Caption = PlantToolsResources.TagConflictsForm_ObjectCountColumn;

            _colObjectProperty.Caption = PlantToolsResources.TagConflictsForm_PropertyColumn;
            _colObjectCurrentTag.Caption = PlantToolsResources.TagConflictsForm_ConflictingValueColumn;
            _colObjectResolvedTag.Caption = PlantToolsResources.TagConflictsForm_ResolvedValueColumn;

            _btnOk.Text = PlantToolsResources.OK;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    private void OnLanguageChanged(object sender, EventArgs e)
    {
        try
        {
            Localize();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    // ───────── Rows ─────────

    private sealed class ConflictRow
    {
        public ConflictRow(TagConflictInfo info)
        {
            Info = info;

            // Property and value are taken from the first object of the conflict.
            string firstProp = null;
            string firstDisplay = null;
            string firstCurrentValue = null;
            // The loop reads only the first object and then breaks. If Objects is empty, all three
            // values stay null, PropertyDisplay becomes "Tag" and ConflictingValue is null.
            foreach (var obj in info.Objects)
            {
                firstProp = info.GetObjectPropertyName(obj);
                firstDisplay = info.GetObjectPropertyDisplayName(obj);
                firstCurrentValue = info.GetCurrentTagValue(obj);
                break;
            }

            // The display name is used first, then the raw property name, then "Tag". For example,
            // display "" with property "ItemTag" gives "ItemTag".
            PropertyDisplay = !string.IsNullOrEmpty(firstDisplay) ? firstDisplay :
                              !string.IsNullOrEmpty(firstProp) ? firstProp : "Tag";
            ConflictingValue = firstCurrentValue;
            // Counts every object of the conflict, even though the property and value come from
            // the first object only.
            ObjectCount = info.Objects.Count;
        }

        public TagConflictInfo Info { get; }
        public string PropertyDisplay { get; }
        public string ConflictingValue { get; }
        public int ObjectCount { get; }
    }

    private sealed class ObjectRow
    {
        public ObjectRow(TagConflictInfo info, PlantObjectId id)
        {
            PlantObject = id;
            // Copied into its own property because the PnPID column binds by the field name
            // "RowId".
            RowId = id.RowId;

            var prop = info.GetObjectPropertyName(id);
            var display = info.GetObjectPropertyDisplayName(id);

            PropertyDisplay = !string.IsNullOrEmpty(display) ? display :
                              !string.IsNullOrEmpty(prop) ? prop : "Tag";
            CurrentTag = info.GetCurrentTagValue(id);
            ResolvedTag = info.GetNewTagValue(id);
        }

        public PlantObjectId PlantObject { get; }
        public long RowId { get; }
        public string PropertyDisplay { get; }
        public string CurrentTag { get; }
        public string ResolvedTag { get; }
    }

    private readonly BindingList<ConflictRow> _conflictRows = new BindingList<ConflictRow>();
    private readonly BindingList<ObjectRow> _objectRows = new BindingList<ObjectRow>();

    // ───────── Population + view-side wiring ─────────

    private void PopulateConflicts()
    {
        _conflictRows.Clear();
        foreach (var info in _conflicts)
            _conflictRows.Add(new ConflictRow(info));

        // With no conflicts the lower grid stays empty. Otherwise the first row is focused and its
        // objects are loaded explicitly.
        if (_conflictRows.Count > 0)
        {
            _conflictsView.FocusedRowHandle = 0;
            RebuildObjectsForFocusedConflict();
        }
    }

    private void OnConflictsView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
    {
        RebuildObjectsForFocusedConflict();
    }

    private void RebuildObjectsForFocusedConflict()
    {
        _objectRows.Clear();

        // Negative handles, such as no focus or the auto-filter row shown in this view, are not
        // data rows, so the lower grid is left empty.
        var focused = _conflictsView.FocusedRowHandle;
        if (focused < 0)
            return;

        // The as-cast gives null for anything that is not a ConflictRow, and the method then
        // returns with the lower grid cleared.
        var conflictRow = _conflictsView.GetRow(focused) as ConflictRow;
        if (conflictRow == null)
            return;

        var info = conflictRow.Info;
        foreach (var obj in info.Objects)
            _objectRows.Add(new ObjectRow(info, obj));
    }

    /// <summary>
    /// Per-row coloring on the objects grid. Non-graphical not placed rows use the NGNPO
    /// colours, graphical not placed rows the GNPO colours; other rows keep the default colour.
    /// </summary>
    private void OnObjectsView_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
    {
        // Negative handles are not data rows, so they keep the default appearance.
        if (e.RowHandle < 0) return;

        var row = _objectsView.GetRow(e.RowHandle) as ObjectRow;
        if (row == null) return;

        var color = ResolveColor(row.PlantObject);
        if (color.HasValue)
            e.Appearance.ForeColor = color.Value;
    }

    /// <summary>
    /// The non-graphical flag is checked first, so an object flagged as both gets an NGNPO colour.
    /// Null means the row keeps the grid's default fore colour.
    /// </summary>
    private Color? ResolveColor(PlantObjectId id)
    {
        if (id.IsNonGraphicalNotPlaced)
            return id.IsInXmlDataCache ? _theme.NgnpoInXmlCacheColor : _theme.NgnpoColor;

        if (id.IsGraphicalNotPlaced)
            return id.IsInXmlDataCache ? _theme.GnpoInXmlCacheColor : _theme.GnpoColor;

        return null;
    }

    // ───────── OK + lifecycle ─────────

    private void OnBtnOk_Click(object sender, EventArgs e)
    {
        // The button also carries DialogResult.OK and is both AcceptButton and CancelButton, so
        // Enter and Esc close the form with OK as well.
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Removes the handler added in the constructor so language changes no longer call
            // Localize on this form.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnLanguageChanged;
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    // ───────── Designer-equivalent layout ─────────

    private System.ComponentModel.IContainer components = null;

    private LabelControl _lblHeader;
    private DevExpress.XtraEditors.SplitContainerControl _splitContainer;
    private DevExpress.XtraGrid.GridControl _conflictsGrid;
    private DevExpress.XtraGrid.Views.Grid.GridView _conflictsView;
    private GridColumn _colConflictProperty;
    private GridColumn _colConflictValue;
    private GridColumn _colConflictObjectCount;
    private DevExpress.XtraGrid.GridControl _objectsGrid;
    private DevExpress.XtraGrid.Views.Grid.GridView _objectsView;
    private GridColumn _colObjectId;
    private GridColumn _colObjectProperty;
    private GridColumn _colObjectCurrentTag;
    private GridColumn _colObjectResolvedTag;
    private PanelControl _bottomPanel;
    private SimpleButton _btnOk;

    /// <summary>
    /// Captions and header text set here are defaults that Localize replaces right after. Each
    /// column's FieldName must match a property name of ConflictRow or ObjectRow, or that column
    /// shows no data.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        _lblHeader = new LabelControl();
        _splitContainer = new DevExpress.XtraEditors.SplitContainerControl();
        _conflictsGrid = new DevExpress.XtraGrid.GridControl();
        _conflictsView = new DevExpress.XtraGrid.Views.Grid.GridView();
        _colConflictProperty = new GridColumn();
        _colConflictValue = new GridColumn();
        _colConflictObjectCount = new GridColumn();
        _objectsGrid = new DevExpress.XtraGrid.GridControl();
        _objectsView = new DevExpress.XtraGrid.Views.Grid.GridView();
        _colObjectId = new GridColumn();
        _colObjectProperty = new GridColumn();
        _colObjectCurrentTag = new GridColumn();
        _colObjectResolvedTag = new GridColumn();
        _bottomPanel = new PanelControl();
        _btnOk = new SimpleButton();

        ((System.ComponentModel.ISupportInitialize)_splitContainer).BeginInit();
        _splitContainer.Panel1.SuspendLayout();
        _splitContainer.Panel2.SuspendLayout();
        _splitContainer.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_conflictsGrid)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_conflictsView)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_objectsGrid)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_objectsView)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(_bottomPanel)).BeginInit();
        _bottomPanel.SuspendLayout();
        SuspendLayout();

        // _lblHeader
        _lblHeader.Dock = DockStyle.Top;
        _lblHeader.Location = new Point(0, 0);
        _lblHeader.Name = "_lblHeader";
        _lblHeader.Padding = new Padding(8, 8, 8, 8);
        _lblHeader.Size = new Size(720, 30);
        _lblHeader.TabIndex = 0;
        _lblHeader.Text = "The following tag conflicts were found in the project:";

        // _splitContainer
        _splitContainer.Dock = DockStyle.Fill;
        _splitContainer.Horizontal = false;
        _splitContainer.Location = new Point(0, 30);
        _splitContainer.Name = "_splitContainer";
        _splitContainer.Panel1.Controls.Add(_conflictsGrid);
        _splitContainer.Panel1.Text = "Panel1";
        _splitContainer.Panel2.Controls.Add(_objectsGrid);
        _splitContainer.Panel2.Text = "Panel2";
        _splitContainer.Size = new Size(720, 430);
        _splitContainer.SplitterPosition = 200;
        _splitContainer.TabIndex = 1;

        // _conflictsGrid
        _conflictsGrid.Dock = DockStyle.Fill;
        _conflictsGrid.Location = new Point(0, 0);
        _conflictsGrid.MainView = _conflictsView;
        _conflictsGrid.Name = "_conflictsGrid";
        _conflictsGrid.Size = new Size(720, 230);
        _conflictsGrid.TabIndex = 0;
        _conflictsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { _conflictsView });

        // _conflictsView
        _conflictsView.Columns.AddRange(new GridColumn[] { _colConflictProperty, _colConflictValue, _colConflictObjectCount });
        _conflictsView.GridControl = _conflictsGrid;
        _conflictsView.Name = "_conflictsView";
        _conflictsView.OptionsBehavior.Editable = false;
        _conflictsView.OptionsBehavior.ReadOnly = true;
        _conflictsView.OptionsSelection.MultiSelect = false;
        _conflictsView.OptionsView.ShowAutoFilterRow = true;
        _conflictsView.OptionsView.ShowGroupPanel = false;

        // _colConflictProperty
        _colConflictProperty.Caption = "Property";
        _colConflictProperty.FieldName = "PropertyDisplay";
        _colConflictProperty.Name = "_colConflictProperty";
        _colConflictProperty.OptionsColumn.AllowEdit = false;
        _colConflictProperty.Visible = true;
        _colConflictProperty.VisibleIndex = 0;
        _colConflictProperty.Width = 180;

        // _colConflictValue
        _colConflictValue.Caption = "Conflicting Tag value";
        _colConflictValue.FieldName = "ConflictingValue";
        _colConflictValue.Name = "_colConflictValue";
        _colConflictValue.OptionsColumn.AllowEdit = false;
        _colConflictValue.Visible = true;
        _colConflictValue.VisibleIndex = 1;
        _colConflictValue.Width = 360;

        // _colConflictObjectCount
        _colConflictObjectCount.Caption = "Affected objects";
        _colConflictObjectCount.FieldName = "ObjectCount";
        _colConflictObjectCount.Name = "_colConflictObjectCount";
        _colConflictObjectCount.OptionsColumn.AllowEdit = false;
        _colConflictObjectCount.Visible = true;
        _colConflictObjectCount.VisibleIndex = 2;
        _colConflictObjectCount.Width = 120;

        // _objectsGrid
        _objectsGrid.Dock = DockStyle.Fill;
        _objectsGrid.Location = new Point(0, 0);
        _objectsGrid.MainView = _objectsView;
        _objectsGrid.Name = "_objectsGrid";
        _objectsGrid.Size = new Size(720, 195);
        _objectsGrid.TabIndex = 0;
        _objectsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { _objectsView });

        // _objectsView
        _objectsView.Columns.AddRange(new GridColumn[] { _colObjectId, _colObjectProperty, _colObjectCurrentTag, _colObjectResolvedTag });
        _objectsView.GridControl = _objectsGrid;
        _objectsView.Name = "_objectsView";
        _objectsView.OptionsBehavior.Editable = false;
        _objectsView.OptionsBehavior.ReadOnly = true;
        _objectsView.OptionsSelection.MultiSelect = false;
        _objectsView.OptionsView.ShowGroupPanel = false;

        // _colObjectId
        _colObjectId.Caption = "PnPID";
        _colObjectId.FieldName = "RowId";
        _colObjectId.Name = "_colObjectId";
        _colObjectId.OptionsColumn.AllowEdit = false;
        _colObjectId.Visible = true;
        _colObjectId.VisibleIndex = 0;
        _colObjectId.Width = 80;

        // _colObjectProperty
        _colObjectProperty.Caption = "Property";
        _colObjectProperty.FieldName = "PropertyDisplay";
        _colObjectProperty.Name = "_colObjectProperty";
        _colObjectProperty.OptionsColumn.AllowEdit = false;
        _colObjectProperty.Visible = true;
        _colObjectProperty.VisibleIndex = 1;
        _colObjectProperty.Width = 160;

        // _colObjectCurrentTag
        _colObjectCurrentTag.Caption = "Conflicting Tag value";
        _colObjectCurrentTag.FieldName = "CurrentTag";
        _colObjectCurrentTag.Name = "_colObjectCurrentTag";
        _colObjectCurrentTag.OptionsColumn.AllowEdit = false;
        _colObjectCurrentTag.Visible = true;
        _colObjectCurrentTag.VisibleIndex = 2;
        _colObjectCurrentTag.Width = 220;

        // _colObjectResolvedTag
        _colObjectResolvedTag.Caption = "Resolved Tag value";
        _colObjectResolvedTag.FieldName = "ResolvedTag";
        _colObjectResolvedTag.Name = "_colObjectResolvedTag";
        _colObjectResolvedTag.OptionsColumn.AllowEdit = false;
        _colObjectResolvedTag.Visible = true;
        _colObjectResolvedTag.VisibleIndex = 3;
        _colObjectResolvedTag.Width = 220;

        // _bottomPanel
        _bottomPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        _bottomPanel.Controls.Add(_btnOk);
        _bottomPanel.Dock = DockStyle.Bottom;
        _bottomPanel.Location = new Point(0, 460);
        _bottomPanel.Name = "_bottomPanel";
        _bottomPanel.Size = new Size(720, 40);
        _bottomPanel.TabIndex = 2;

        // _btnOk
        _btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        _btnOk.DialogResult = DialogResult.OK;
        _btnOk.Location = new Point(630, 8);
        _btnOk.Name = "_btnOk";
        _btnOk.Size = new Size(80, 23);
        _btnOk.TabIndex = 0;
        _btnOk.Text = "OK";
        _btnOk.Click += OnBtnOk_Click;
        AcceptButton = _btnOk;
        CancelButton = _btnOk;

        // TagConflictsForm
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(720, 500);
        Controls.Add(_splitContainer);
        Controls.Add(_lblHeader);
        Controls.Add(_bottomPanel);
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new Size(560, 360);
        HelpButton = true;
        Name = "TagConflictsForm";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Tag conflicts";

        _splitContainer.Panel1.ResumeLayout(false);
        _splitContainer.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_splitContainer).EndInit();
        _splitContainer.ResumeLayout(false);

        ((System.ComponentModel.ISupportInitialize)(_conflictsGrid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_conflictsView)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_objectsGrid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_objectsView)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_bottomPanel)).EndInit();
        _bottomPanel.ResumeLayout(false);
        ResumeLayout(false);
    }
}
