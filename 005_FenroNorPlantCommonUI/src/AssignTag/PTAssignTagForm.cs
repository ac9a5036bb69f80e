/*
 * Collects tag property values for one object class by building one editor group per tag format:
 * the primary format first, then any additional formats the data provider returns. The constructor
 * reads picklist settings and dialog options from the provider once, builds every section of the
 * form in a fixed order, and restores toolbar orientation and split-panel state from the saved
 * workspace. Closing the form cancels background queries and warmup, patches or invalidates the
 * shared existing-tags cache after an OK result, rolls back an open picker session, and writes the
 * layout back to the workspace. RebuildTagFormatGroups rebuilds the editors on orientation changes
 * and carries each value and acquisition mode across by property name and class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using log4net;

namespace FenroNor.PlantCommonUI.AssignTag
{
    public partial class PTAssignTagForm : XtraFormWithHelpButton
    {
        // Centralized PlantTool logger accessor.
        private static ILog Log =>
            FenroNor.PlantToolLogger.LogHelper.Log();


        /// <summary>
        /// Set once in the constructor, which throws on null. It supplies class names, tag formats,
        /// read-only checks, picklist policy and the project key used by the existing-tags cache.
        /// </summary>
        private readonly IAssignTagDataProvider _dataProvider;
        /// <summary>
        /// Keys the workspace load and save under "AssignTagForm", and chooses the form icon in
        /// Localize.
        /// </summary>
        private readonly string _registryPrefix;

        // Picklist behavior (snapshotted once at construct time).
        private readonly bool _restrictToPickList;
        /// <summary>
        /// Read by WirePickListRestrictionPolicy together with the two neighbouring flags, so every
        /// combo editor built later follows the same policy.
        /// </summary>
        private readonly bool _autocompletePickList;
        /// <summary>
        /// A value of zero or less leaves each combo box's own DropDownRows untouched.
        /// </summary>
        private readonly int _dropDownRows;

        // Guard for the bidirectional explicit-value propagation.
        private bool _isPropagatingTagPropertyValue;

        // Pooled overlay scrollbar bookkeeping.
        private DevExpress.XtraEditors.VScrollBar _overlayScrollBar;
        private System.Drawing.Rectangle _overlayContentArea;

        private static Image _autogenGlyph;

        // Re-entrancy guard for OnAnnotationStyleSelectionChanged.
        private bool _suppressAnnotationEvents;

        // Viewer-mode toggle state, persisted through LoadFormWorkspace/SaveFormWorkspace.
        private AnnotationStylePreviewBase _stylePreview;
        /// <summary>
        /// Restored from the "ViewerEnabled" workspace extra and saved back when the form closes.
        /// </summary>
        private bool _viewerEnabled;

        private DevExpress.XtraEditors.SimpleButton _btnToggleViewer;
        private DevExpress.XtraEditors.SimpleButton _btnToggleExistingTags;
        private SplitContainerControl _formSplitContainer;
        private GridControl _existingTagsGrid;
        private GridView _existingTagsGridView;
        private CheckEdit _radioExClassTags;
        private CheckEdit _radioExAllTags;
        private CheckEdit _radioExAllTagsAndProps;
        private ProgressBarControl _existingTagsProgressBar;
        private SimpleButton _existingTagsCancelBtn;
        private SimpleButton _existingTagsRefreshBtn;
        private PanelControl _existingTagsLoadingPanel; // provides real background behind the ring
        private DevExpress.XtraEditors.LabelControl _existingTagsLoadingLabel;
        /// <summary>
        /// Cancelled in the FormClosing handler so a running existing-tags query stops when the
        /// dialog goes away.
        /// </summary>
        private CancellationTokenSource _existingTagsCts;
        /// <summary>
        /// Seeded from the provider after the UI is built; when false, the constructor hooks
        /// OnShown_StartUniquenessWarmup to Shown.
        /// </summary>
        private bool _uniquenessReady;
        private ProgressBarControl _uniquenessProgressBar;
        // Inline red P3D-conflict notice.
        private LabelControl _p3dConflictLabel;
        // Cancelable background warmup that populates ExistingTagsCache.
        private CancellationTokenSource _uniquenessWarmupCts;

        /// <summary>
        /// Width subtracted when converting a saved panel-1 width into a splitter position: a 1000
        /// px container with a 300 px panel gives 1000 - 5 - 300 = 695.
        /// </summary>
        private const int _splitterGlyph = 5;
        private const int _minUsefulPanel2Width = 40;
        /// <summary>
        /// Set around the programmatic PanelVisibility and SplitterPosition changes in
        /// RestoreExistingTagsPanelState and cleared in a finally block, so an exception cannot
        /// leave layout handlers muted.
        /// </summary>
        private bool _suppressLayoutEvents;   // suppress layout change handlers during programmatic changes
        private const int _panel1ConfiguredMinSize = 250;

        private PanelControl _topToolbar;
        private SimpleButton _btnOrientationToggle;
        /// <summary>
        /// Chooses between side-by-side columns (false) and stacked rows (true) in
        /// BuildTagFormatGroups. It is persisted as "OrientationHorizontal".
        /// </summary>
        private bool _tagFormatHorizontal;
        private SimpleButton _btnEditModeToggle;
        /// <summary>
        /// When still true at close, the FormClosing handler rolls back the provider's picker
        /// session before saving the workspace.
        /// </summary>
        private bool _editModeActive;

        // Read-only flags + window configuration handed to us by the host.
        private readonly AssignTagDialogOptions _dialogOptions;

        // Cached CUI-row presence checks.
        private bool _hasAdditionalPropertyRows;
        private bool _hasAnnotationStyles;

        // Two-row container hosting _grpAnnotation + _grpAdditionalProperties.
        private TableLayoutPanel _bottomGroupsLayout;
        private int _bottomRowHeight;
        private const int VerticalGroupGap = 3;
        private const int AnnotationContentHeight = 124;
        private const int HorizontalGridContentHeight = 68;
        private const int MinTagRowHeightWhenCapped = 120;
        private const int CollapsedGroupFallbackHeight = 24;
        private const int ExpandedOverlayMinHeight = 120;

        private System.Windows.Forms.Timer _collapseTimer;

        // Single hover flag covers both states.
        private DevExpress.XtraEditors.GroupControl _hoveredGroup;

        // Currently expanded bottom-row GroupControl (null = collapsed).
        private DevExpress.XtraEditors.GroupControl _expandedGroup;

        private PTAssignTagForm.EffectiveGroupState _annotationState;
        private PTAssignTagForm.EffectiveGroupState _additionalState;

        private System.ComponentModel.IContainer components;

        private TableLayoutPanel _mainTableLayout;
        private GroupControl _grpTagProperties;
        private TableLayoutPanel _tagPropertiesLayout;
        private GroupControl _grpAnnotation;
        private TableLayoutPanel _annotationLayout;
        private CheckEdit _chkInsertAnnotation;
        private ListBoxControl _lstAnnotationStyles;
        private GroupControl _grpAdditionalProperties;
        private TableLayoutPanel _additionalPropertiesLayout;
        private PanelControl _bottomPanel;
        private SimpleButton _btnAssign;
        private SimpleButton _btnCancel;

        /// <summary>
        /// Snapshot of the property-name → editor-value pairs from the primary
        /// (first) TagFormatGroup, excluding related-class properties.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GetPrimaryTagComponentValues()
        {
            // Case-insensitive keys mean two editors whose names differ only in case share one
            // entry, and the later editor's value wins.
            Dictionary<string, string> snapshot =
                new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
            // With no tag formats there are no groups, so callers get an empty dictionary rather
            // than an exception.
            if (_tagFormatGroups.Count == 0)
            {
                return snapshot;
            }

            // Index 0 is the primary format whenever PrimaryTagFormat is non-null, because
            // BuildTagFormatGroups adds it before the additional formats. Otherwise this is the
            // first additional format.
            foreach (TagPropertyEditor tag in _tagFormatGroups[0].PropertyEditors)
            {
                if (tag == null || string.IsNullOrEmpty(tag.PropertyName) || tag.IsRelatedClassProperty)
                {
                    continue;
                }
                // A null editor value is stored as an empty string, so consumers never see null
                // values in the snapshot.
                snapshot[tag.PropertyName] = GetTPEValue(tag) ?? string.Empty;
            }
            return snapshot;
        }

        /// <summary>
        /// Set to <c>true</c> when the user clicked <c>Reuse Tag</c> rather
        /// than <c>Assign</c>.
        /// </summary>
        public bool ReuseTagRequested { get; private set; }

        // Tag-format groups hold all tag property editors.
        private readonly System.Collections.Generic.List<TagFormatGroup> _tagFormatGroups
            = new System.Collections.Generic.List<TagFormatGroup>();
        private readonly System.Collections.Generic.List<AdditionalPropertyEditor> _additionalPropertyEditors
            = new System.Collections.Generic.List<AdditionalPropertyEditor>();

        // Class names for which TryResolveRelatedInstance returned false.
        // Populated in BuildTagFormatGroups.
        private readonly HashSet<string> _unresolvedRelatedClasses
            = new HashSet<string>(StringComparer.Ordinal);

        /// <summary>
        /// Default used until a positive "FormDelta" is read from the workspace; the current value
        /// is written back on close.
        /// </summary>
        private int _formDelta = 350;

        // Most recent panel-1 width persisted to the workspace. -1 means
        // "compute from content" (first open without history).
        private int _panel1Width = -1;

        private readonly System.Collections.Generic.List<EditModeRow> _editModeRows
            = new System.Collections.Generic.List<EditModeRow>();

        // Cached group chrome thickness.
        private int _groupChromeCache = -1;

        /// <summary>
        /// The registry prefix defaults to "PET". Any value other than exactly "PDM" gets the PET
        /// icon in Localize.
        /// </summary>
        public PTAssignTagForm(
            IAssignTagDataProvider dataProvider,
            string registryPrefix = "PET")
        {
            this._dataProvider = dataProvider ?? throw new ArgumentNullException(nameof(dataProvider));
            this._registryPrefix = registryPrefix;
            // The picklist settings are copied here, so later changes on the provider do not reach
            // combos built by this form.
            this._restrictToPickList = _dataProvider.RestrictValuesToPickList;
            this._autocompletePickList = _dataProvider.AutocompletePickList;
            this._dropDownRows = _dataProvider.DropDownRows;
            // Falls back to a default options object, so _dialogOptions is never null in the rest
            // of the form.
            _dialogOptions = _dataProvider.DialogOptions ?? new AssignTagDialogOptions();
            Log.Info($"[PICKLIST] settings: Restrict={_restrictToPickList} " +
                     $"Autocomplete={_autocompletePickList} DropDownRows={_dropDownRows}");

            // Align the existing-tags cache with the host project BEFORE any row
            // is materialized.
            ExistingTagsCache.EnsureProject(_dataProvider.ProjectKey);

            System.Diagnostics.Stopwatch swOpen = System.Diagnostics.Stopwatch.StartNew();
            // Each trace logs the total time since the stopwatch started, not the duration of a
            // single step, so a step's cost is the difference between two consecutive lines.
            void TraceStartupStep(string marker)
            {
                Log.Debug($"[AssignTag-Startup] {marker}: {swOpen.Elapsed.TotalMilliseconds:0.0} ms");
            }

            // Localize writes into controls created by InitializeComponent, so the order of these
            // two calls matters.
            InitializeComponent();
            Localize();
            BuildBottomGroupsLayout();
            TraceStartupStep("InitializeComponent+Localize");

            // Process-wide message filter to intercept mouse-wheel
            // anywhere over this form; removed again when the form closes.
            OverlayWheelFilter wheelFilter = new OverlayWheelFilter(this);
            // Application keeps a registered filter until it is removed. The FormClosed handler
            // removes it so it stops seeing messages once the form has closed.
            Application.AddMessageFilter(wheelFilter);
            this.FormClosed += (s, ev) =>
            {
                Application.RemoveMessageFilter(wheelFilter);
                wheelFilter = null;
            };
            // Tag-format groups are built first. The preview update, colour refresh and workspace
            // restore below all walk _tagFormatGroups.
            BuildTagFormatGroups();
            TraceStartupStep("BuildTagFormatGroups");
            BuildGroup3_AdditionalProperties();
            TraceStartupStep("BuildGroup3_AdditionalProperties");
            BuildGroup4_Annotation();
            TraceStartupStep("BuildGroup4_Annotation");
            BuildEditModeToggle();
            BuildGroup5_ExistingTagsPanel();
            TraceStartupStep("BuildEditModeToggle+BuildGroup5");
            BuildToolbar();
            TraceStartupStep("BuildToolbar");
            BuildUniquenessProgressBar();
            // Read after every group exists. Whether to start the warmup is decided from this
            // value a few lines below.
            _uniquenessReady = _dataProvider.IsUniquenessReady;
            UpdateAllTagPreviews();
            TraceStartupStep("UpdateAllTagPreviews");

            // Kick off cancelable background warmup once the form is
            // shown, unless the caller already seeded the uniqueness cache.
            if (!_uniquenessReady)
            {
                // The warmup is attached to Shown rather than started here, so it begins only once
                // the form is on screen.
                Shown += OnShown_StartUniquenessWarmup;
            }

            RefreshAllFormatColors();
            TraceStartupStep("RefreshAllFormatColors");
            // Applied now and again on Shown (next line), because the minimum panel size depends
            // on sizes that only settle after the form is displayed.
            ApplyGroupVisibilityOptions();

            Shown += (s, ev) => { UpdatePanel1MinSize(); ApplyGroupVisibilityOptions(); };

            // Load workspace to restore toolbar toggle state
            var workspaceExtras = new System.Collections.Generic.Dictionary<string, string>();
            // Fills workspaceExtras with the string values saved by the FormClosing handler.
            // Missing keys simply leave the defaults in place.
            FormWorkspaceHelper.LoadFormWorkspace(
                this,
                _registryPrefix,
                "AssignTagForm",
                workspaceExtras,
                false);
            // Toolbar state is restored first because a saved horizontal orientation rebuilds all
            // tag-format groups before the panel state is applied.
            RestoreToolbarToggleState(workspaceExtras);
            RestoreExistingTagsPanelState(workspaceExtras);
            TraceStartupStep("LoadWorkspace+RestoreState");

            // Unified close handler: cancellation + workspace save.
            FormClosing += (s, ev) =>
            {
                // Cancel any in-flight existing-tags query / refresh.
                try { _existingTagsCts?.Cancel(); }
                catch (Exception ex) { Log.Warn("[ExTags] close cancel: " + ex.Message); }

                // Cancel any in-flight warmup so the background scan stops.
                try { _uniquenessWarmupCts?.Cancel(); }
                catch (Exception ex) { Log.Warn("[Warmup] close cancel: " + ex.Message); }

                // A tag was assigned this session, so patch or invalidate
                // the shared existing-tags cache.
                if (DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // After a successful assign, a provider that can patch a single row updates
                    // only that row in the shared cache; any other provider causes the whole cache
                    // to be invalidated.
                    if (_dataProvider is IExistingTagsRowPatcher patcher)
                    {
                        PatchExistingTagsCacheRow(patcher);
                    }
                    else
                    {
                        ExistingTagsCache.Invalidate();
                    }
                }

                // If Edit mode is still active when the form closes,
                // roll back the picker session and leave edit mode.
                if (_editModeActive)
                {
                    // A failed rollback is logged and does not stop the form from closing. The
                    // edit flag is cleared either way.
                    try
                    {
                        _dataProvider.RollbackPickerSession();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.Message, ex);
                    }
                    _editModeActive = false;
                }

                // "Expanded" means both split panels are visible. This is the flag
                // RestoreExistingTagsPanelState checks to reopen the panel.
                bool panelExpanded = _formSplitContainer.PanelVisibility == SplitPanelVisibility.Both;
                // The width may still be -1 when no width was ever recorded; the restore path
                // ignores non-positive values and keeps computing from content.
                int panel1Width = _panel1Width;

                // Numbers are written with the invariant culture to match the invariant-culture
                // int.TryParse in RestoreExistingTagsPanelState.
                var extras = new System.Collections.Generic.Dictionary<string, string>
                {
                    ["PanelExpanded"] = panelExpanded ? "true" : "false",
                    ["Panel1Width"] = panel1Width.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    ["FormDelta"] = _formDelta.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    ["OrientationHorizontal"] = _tagFormatHorizontal ? "true" : "false",
                    ["ViewerEnabled"] = _viewerEnabled ? "true" : "false"
                };

                FormWorkspaceHelper.SaveFormWorkspace(this, _registryPrefix, "AssignTagForm", extras);
            };
        }

        /// <summary>
        /// Applies the saved existing-tags panel state: FormDelta, panel-1 width and whether the
        /// panel was open. Reopening the panel also schedules a one-time grid load on Shown.
        /// </summary>
        private void RestoreExistingTagsPanelState(System.Collections.Generic.IDictionary<string, string> workspaceExtras)
        {
            // A null dictionary leaves every default in place, including the panel's designer-time
            // visibility.
            if (workspaceExtras == null)
            {
                return;
            }

            // When the host explicitly hides the panel, skip the
            // entire restore path.
            if (_dialogOptions.HideExistingTagsButton)
            {
                // A host that hides the existing-tags button forces the panel closed. Saved widths
                // are then ignored and _formDelta keeps its default of 350.
                CollapseExistingTagsPanel();
                return;
            }

            // A missing or unparsable value leaves 0, which the positive checks below treat as
            // "not saved".
            int savedPanel1Width = 0;
            if (workspaceExtras.TryGetValue("Panel1Width", out string panel1Str))
            {
                int.TryParse(panel1Str, System.Globalization.NumberStyles.Integer,
                    System.Globalization.CultureInfo.InvariantCulture, out savedPanel1Width);
            }
            int savedFormDelta = 0;
            if (workspaceExtras.TryGetValue("FormDelta", out string formDeltaStr))
            {
                int.TryParse(formDeltaStr, System.Globalization.NumberStyles.Integer,
                    System.Globalization.CultureInfo.InvariantCulture, out savedFormDelta);
            }

            // Only a case-insensitive "true" reopens the panel; a missing key or any other text
            // keeps it closed.
            bool savedPanelExpanded = workspaceExtras.TryGetValue("PanelExpanded", out string expandedStr)
                && string.Equals(expandedStr, "true", System.StringComparison.OrdinalIgnoreCase);

            if (savedFormDelta > 0) _formDelta = savedFormDelta;
            if (savedPanel1Width > 0) _panel1Width = savedPanel1Width;

            // Auto-open the panel only when the workspace flag says it was open
            // when the form last closed.
            if (savedPanelExpanded)
            {
                _suppressLayoutEvents = true;
                try
                {
                    _formSplitContainer.PanelVisibility = SplitPanelVisibility.Both;
                    // Without a saved width, the panel's current width is used. For example, a
                    // 1200 px container with a saved width of 400 gives 1200 - 5 - 400 = 795.
                    int panel1W = savedPanel1Width > 0
                        ? savedPanel1Width
                        : _formSplitContainer.Panel1.Width;
                    int newSplitterPos = _formSplitContainer.Width - _splitterGlyph - panel1W;
                    // The position is clamped at zero when the container is narrower than the
                    // saved panel plus the splitter glyph.
                    if (newSplitterPos < 0) newSplitterPos = 0;
                    _formSplitContainer.SplitterPosition = newSplitterPos;
                }
                finally
                {
                    _suppressLayoutEvents = false;
                }

                // A self-removing handler, so the minimum size is re-pinned only on the first
                // Shown, after real sizes exist.
                System.EventHandler repin = null;
                repin = (sender, ev) =>
                {
                    Shown -= repin;
                    UpdatePanel1MinSize();
                };
                Shown += repin;

                // Trigger the initial grid load once the form is shown.
                EventHandler initialLoad = null;
                // Also fires once, so the existing-tags grid is queried only after the form is
                // visible and not on later Shown events.
                initialLoad = (sender, ev) =>
                {
                    Shown -= initialLoad;
                    UpdateExistingTagsGrid();
                };
                Shown += initialLoad;
            }
        }

        /// <summary>
        /// Restores the horizontal orientation and the annotation style viewer from the saved
        /// workspace extras.
        /// </summary>
        private void RestoreToolbarToggleState(System.Collections.Generic.IDictionary<string, string> workspaceExtras)
        {
            if (workspaceExtras == null)
            {
                return;
            }

            bool orientationHorizontal = workspaceExtras.TryGetValue("OrientationHorizontal", out string orientationStr)
                && string.Equals(orientationStr, "true", System.StringComparison.OrdinalIgnoreCase);

            // Only a switch to horizontal needs work: the groups were just built in the current
            // orientation, so a saved vertical state needs no rebuild.
            if (orientationHorizontal && !_tagFormatHorizontal)
            {
                _tagFormatHorizontal = true;
                if (_btnOrientationToggle != null)
                {
                    // Once horizontal, the button's tooltip offers the flip back to vertical.
                    _btnOrientationToggle.ToolTip = PlantToolsResources.PropertiesPalette_FlipToVerticalTabs;
                }
                RebuildTagFormatGroups();
            }

            bool vwr = workspaceExtras.TryGetValue("ViewerEnabled", out string vwrStr)
                && string.Equals(vwrStr, "true", System.StringComparison.OrdinalIgnoreCase);
            // The viewer is enabled only when a style preview control exists. Without one, the
            // saved flag is ignored and false is written back on close.
            if (vwr && !_viewerEnabled && _stylePreview != null)
            {
                _viewerEnabled = true;
                ApplyViewerVisibility();
                // Shows the currently selected annotation style at once, so the restored viewer is
                // not empty.
                var currentSelection = _lstAnnotationStyles?.SelectedItem;
                if (currentSelection != null)
                {
                    _stylePreview.ShowStyle(currentSelection.ToString());
                }
            }
        }

        private void Localize()
        {
            string classDisplayName = _dataProvider?.ClassDisplayName;
            // An empty or null class display name gives the bare title; otherwise the name is
            // appended after " - ".
            this.Text = string.IsNullOrEmpty(classDisplayName)
                ? PlantToolsResources.AssignTag_FormTitle
                : PlantToolsResources.AssignTag_FormTitle + " - " + classDisplayName;
            _grpAnnotation.Text = PlantToolsResources.AssignTag_Annotation;
            _grpAdditionalProperties.Text = PlantToolsResources.AssignTag_AdditionalProperties;
            _chkInsertAnnotation.Text = PlantToolsResources.AssignTag_Insert;
            _btnAssign.Text = PlantToolsResources.AssignTag_Assign;
            _btnCancel.Text = PlantToolsResources.Cancel;

            // Form icon depends on the hosting tool.
            try
            {
                // The comparison is exact and ordinal, so only "PDM" selects the PDM icon. The
                // catch leaves the default icon if the assignment fails.
                this.IconOptions.Icon = string.Equals(_registryPrefix, "PDM", StringComparison.Ordinal)
                    ? PlantToolsResources.ApplicationIconPDM
                    : PlantToolsResources.ApplicationIconPET;
            }
            catch { }
        }

        /// <summary>
        /// Captures the current values across every tag-format group, rebuilds
        /// the tag-format groups, and re-applies the captured values and
        /// acquisition modes onto the new editors.
        /// </summary>
        private void RebuildTagFormatGroups()
        {
            // Capture every editor's value + per-cell acquisition mode before
            // the layouts are torn down (keyed by PropertyName + ClassOrCategory).
            System.Collections.Generic.Dictionary<System.ValueTuple<string, string>, string> prevValues =
                new System.Collections.Generic.Dictionary<System.ValueTuple<string, string>, string>();
            // Keys pair PropertyName with ClassOrCategory (null becomes empty), so the same
            // property on different related classes stays separate. If several groups share a key,
            // the last group's value wins.
            System.Collections.Generic.Dictionary<System.ValueTuple<string, string>, FenroNor.PlantToolsCommon.AcquisitionMode> prevModes =
                new System.Collections.Generic.Dictionary<System.ValueTuple<string, string>,
                    FenroNor.PlantToolsCommon.AcquisitionMode>();
            foreach (TagFormatGroup group in _tagFormatGroups)
            {
                foreach (TagPropertyEditor p in group.PropertyEditors)
                {
                    System.ValueTuple<string, string> key = (p.PropertyName, p.ClassOrCategory ?? string.Empty);
                    prevValues[key] = GetTPEValue(p);
                    prevModes[key]  = p.CurrentAcquisitionMode;
                }
            }

            // Clear and rebuild
            _tagPropertiesLayout.Controls.Clear();

            // Walks backwards because RemoveAt shifts later indices. This removes and disposes the
            // multi-format wrapper panel while keeping _tagPropertiesLayout.
            for (int i = _grpTagProperties.Controls.Count - 1; i >= 0; i--)
            {
                Control ctrl = _grpTagProperties.Controls[i];
                if (!ReferenceEquals(ctrl, _tagPropertiesLayout))
                {
                    _grpTagProperties.Controls.RemoveAt(i);
                    ctrl.Dispose();
                }
            }
            // The multi-format path hides this layout. It is made visible again so a single-format
            // rebuild renders into it.
            _tagPropertiesLayout.Visible = true;

            // BuildTagFormatGroups appends to the list, so clearing first stops old groups from
            // surviving next to the new ones.
            _tagFormatGroups.Clear();
            BuildTagFormatGroups();

            // Re-apply previous values. The mode icons are resolved once before
            // the loop so every editor reuses the same instances.
            Image portraitBtnImg = PlantToolsResources.AcquiringMode_Icon_16x16;
            Image overrideBtnImg = PlantToolsResources.OverrideMode_Icon_16x16;

            foreach (TagFormatGroup group in _tagFormatGroups)
            {
                foreach (TagPropertyEditor p in group.PropertyEditors)
                {
                    System.ValueTuple<string, string> key = (p.PropertyName, p.ClassOrCategory ?? string.Empty);
                    // Only editors whose key existed before get their old value back. New keys
                    // keep whatever the fresh build and PrefillAutogenParts put there.
                    if (prevValues.TryGetValue(key, out string prev))
                    {
                        SetTPEValue(p, prev);
                    }

                    // Restore the per-cell acquisition mode onto the
                    // freshly-built editor.
                    if (prevModes.TryGetValue(key, out AcquisitionMode prevMode))
                    {
                        p.CurrentAcquisitionMode = prevMode;
                        if (p.AcqButton != null)
                        {
                            p.AcqButton.Image = (prevMode == AcquisitionMode.Acquire) ? portraitBtnImg : overrideBtnImg;
                            p.AcqButton.ToolTip = (prevMode == AcquisitionMode.Acquire)
                                ? PlantToolsResources.PropertiesPalette_Acquisition
                                : PlantToolsResources.PropertiesPalette_Override;
                            // The editor is read-only when the property is read-only
                            // or the cell is in Acquire mode.
                            if (p.Editor is DevExpress.XtraEditors.BaseEdit be)
                            {
                                // The editor is read-only if the provider marks the property
                                // read-only or the restored mode is Acquire. A writable property
                                // in Acquire mode is therefore still locked.
                                bool ro = _dataProvider.IsPropertyReadOnly(
                                    p.PropertyName, p.ClassOrCategory ?? string.Empty);
                                be.Properties.ReadOnly = ro || prevMode == AcquisitionMode.Acquire;
                            }
                        }

                        // Restore the grid cell's mode + button image, keyed by
                        // GridColumnFieldName, and the column editor's lock.
                        if (group.AcqCells != null
                            && p.GridColumnFieldName != null
                            && group.AcqCells.TryGetValue(
                                p.GridColumnFieldName, out AcquisitionCellInfo info))
                        {
                            // Grid cells are looked up by GridColumnFieldName and kept in step
                            // with the per-editor mode above, so both views show the same mode.
                            info.CurrentMode = prevMode;
                            if (info.AcqButton != null)
                            {
                                info.AcqButton.Image = (prevMode == AcquisitionMode.Acquire)
                                    ? portraitBtnImg : overrideBtnImg;
                                info.AcqButton.ToolTip = (prevMode == AcquisitionMode.Acquire)
                                    ? PlantToolsResources.PropertiesPalette_Acquisition
                                    : PlantToolsResources.PropertiesPalette_Override;
                            }
                            if (p.GridView?.Columns[p.GridColumnFieldName]?.ColumnEdit
                                is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ribe)
                            {
                                // The same rule as for the editor, using the cell's own IsReadOnly
                                // instead of a provider call.
                                ribe.ReadOnly = info.IsReadOnly || prevMode == AcquisitionMode.Acquire;
                            }
                        }
                    }
                }

                // Repaint the horizontal-view header + values row.
                group.HorizontalGridView?.RefreshData();
            }

            // Previews are rebuilt from the restored values, then heights are recomputed for the
            // new layout.
            UpdateAllTagPreviews();

            RefreshAutoHeight();
        }

        // Wire a combo-box repository item to honor the host's
        // picklist policy. Sets DropDownRows when supplied; enables PopupSizeable;
        // opts in/out of AutoComplete; and disables the text editor when values
        // are restricted to the pick list.
        private void WirePickListRestrictionPolicy(DevExpress.XtraEditors.Repository.RepositoryItemComboBox ri)
        {
            // A null repository item is ignored, so callers can pass a cast result without
            // checking it.
            if (ri == null) return;

            // Zero, the value taken when the provider gives no row count, keeps the control's
            // default number of rows.
            if (_dropDownRows > 0) ri.DropDownRows = _dropDownRows;
            ri.PopupSizeable = true;
            ri.AutoComplete = _autocompletePickList;
            // When values are restricted, typing is disabled so only pick-list entries can be
            // chosen; otherwise free text is allowed.
            ri.TextEditStyle = _restrictToPickList ? TextEditStyles.DisableTextEditor
                                                    : TextEditStyles.Standard;
        }

        /// <summary>
        /// Shows "{Key} - {Description}" for a pick-list row that
        /// has a description, otherwise just "{Key}". Values without a matching
        /// row keep their default display text.
        /// </summary>
        private void OnPickListComboBox_CustomItemDisplayText(object sender, CustomItemDisplayTextEventArgs e)
        {
            // Works only when the repository item's Tag holds the pick-list rows; any other sender
            // or Tag keeps the default text.
            if (!(sender is DevExpress.XtraEditors.ComboBoxEdit c)) return;
            if (!(((DevExpress.XtraEditors.Repository.RepositoryItem)c.Properties).Tag is System.Collections.Generic.List<PickListRow> rows)) return;

            string raw = e.Value?.ToString() ?? string.Empty;
            foreach (PickListRow row in rows)
            {
                // String equality here is ordinal and case-sensitive. The first matching row
                // decides the text: Key "A1" with Description "Alpha" shows "A1 - Alpha", and an
                // empty description shows "A1".
                if (row.Key == raw)
                {
                    string label = !string.IsNullOrEmpty(row.Description)
                        ? row.Key + " - " + row.Description
                        : row.Key;
                    e.DisplayText = label;
                    return;
                }
            }
        }

        /// <summary>
        /// Builds every TagFormatGroup from the primary tag format and the
        /// host's additional tag formats. A single format renders into the
        /// Tag-Properties layout; several formats are rendered side by side
        /// (or stacked in horizontal orientation) in their own group controls.
        /// </summary>
        private void BuildTagFormatGroups()
        {
            System.Collections.Generic.List<AdditionalTagFormatInfo> entries =
                new System.Collections.Generic.List<AdditionalTagFormatInfo>();
            // The primary format goes in first, which is why group 0 is treated as primary
            // elsewhere. Its null TargetPropertyName marks it as the primary entry.
            if (_dataProvider.PrimaryTagFormat != null)
            {
                entries.Add(new AdditionalTagFormatInfo
                {
                    DisplayName = _dataProvider.PrimaryTagFormatName ?? string.Empty,
                    TargetPropertyName = null,            // primary, full multi-mode
                    TagFormat = _dataProvider.PrimaryTagFormat
                });
            }
            System.Collections.Generic.List<AdditionalTagFormatInfo> addl =
                _dataProvider.GetAdditionalTagFormats();
            // A null list of additional formats is allowed and adds nothing.
            if (addl != null) entries.AddRange(addl);

            // Without formats, no groups are built and the autogen prefill and margin steps below
            // are skipped.
            if (entries.Count == 0)
            {
                return;
            }

            // Collect the related classes whose instance cannot be
            // resolved for cross-class tag parts.
            _unresolvedRelatedClasses.Clear();
            foreach (AdditionalTagFormatInfo info in entries)
            {
                // Only OtherObject parts with a class name are checked. A class already marked
                // unresolved is skipped, while a class that resolves is asked again for each later
                // part.
                if (info?.TagFormat?.Parts == null) continue;
                foreach (TagPart p in info.TagFormat.Parts)
                {
                    string cls = p?.ClassOrCategory;
                    if (string.IsNullOrEmpty(cls) ||
                        p.TagPartType != TagPartType.OtherObject ||
                        _unresolvedRelatedClasses.Contains(cls)) continue;
                    // One-time trace per unresolvable cross-class part.
                    if (!_dataProvider.TryResolveRelatedInstance(cls))
                    {
                        _unresolvedRelatedClasses.Add(cls);
                        Log.Info($"no {cls} resolvable for {_dataProvider.ClassName} — its tag parts render as \"?\".");
                    }
                }
            }

            // With one format, the editors go straight into the designer's _tagPropertiesLayout
            // under the format's display name.
            if (entries.Count == 1)
            {
                // Single-format path.
                _grpTagProperties.Text = string.Format(
                    PlantToolsResources.AssignTag_TagPropertiesGroup, entries[0].DisplayName);
                _tagPropertiesLayout.AutoScroll = true;  // Taller single-class envelopes need a scrollbar.
                TagFormatGroup primaryGroup = BuildOneTagFormatGroup(entries[0].TagFormat, _tagPropertiesLayout);
                primaryGroup.TargetPropertyName = entries[0].TargetPropertyName;
                _tagFormatGroups.Add(primaryGroup);
            }
            else
            {
                // Multi-format container.
                _grpTagProperties.Text = "Tags";
                // With several formats, the shared layout is hidden and a new wrapper is added to
                // the group. RebuildTagFormatGroups removes that wrapper later.
                _tagPropertiesLayout.Visible = false;

                // Container is a TableLayout of GroupControls.
                System.Windows.Forms.TableLayoutPanel wrap = new System.Windows.Forms.TableLayoutPanel
                {
                    Dock = System.Windows.Forms.DockStyle.Fill,
                    AutoScroll = true,
                };

                if (_tagFormatHorizontal)
                {
                    // Horizontal: a single column with one AutoSize row per format, plus a final
                    // 100 % row that takes the leftover height so the format rows stay packed at
                    // the top.
                    wrap.ColumnCount = 1;
                    wrap.RowCount = entries.Count + 1;
                    wrap.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
                    for (int i = 0; i < entries.Count; i++)
                    {
                        wrap.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
                    }
                    wrap.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
                }
                else
                {
                    // Vertical: one column per format with equal percentages; three formats give
                    // 33.33 % each.
                    wrap.ColumnCount = entries.Count;
                    wrap.RowCount = 1;
                    for (int i = 0; i < entries.Count; i++)
                    {
                        wrap.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                            System.Windows.Forms.SizeType.Percent, 100f / entries.Count));
                    }
                    wrap.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
                }
                _grpTagProperties.Controls.Add(wrap);

                for (int i = 0; i < entries.Count; i++)
                {
                    DevExpress.XtraEditors.GroupControl container = new DevExpress.XtraEditors.GroupControl
                    {
                        Text = string.Format(
                            PlantToolsResources.AssignTag_TagPropertiesGroup,
                            entries[i].DisplayName),
                        Dock = System.Windows.Forms.DockStyle.Fill,
                        Padding = new System.Windows.Forms.Padding(5),
                    };

                    System.Windows.Forms.TableLayoutPanel inner = new System.Windows.Forms.TableLayoutPanel
                    {
                        AutoScroll = true,
                        ColumnCount = _tagFormatHorizontal ? 0 : 2,
                        Dock = System.Windows.Forms.DockStyle.Fill,
                    };
                    if (!_tagFormatHorizontal)
                    {
                        // In vertical mode each inner panel has a fixed 100 px label column and a
                        // percentage column that fills the rest. In horizontal mode the column
                        // count is left at 0.
                        inner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100f));
                        inner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
                        inner.RowCount = 1;
                        inner.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
                    }
                    container.Controls.Add(inner);

                    if (_tagFormatHorizontal)
                    {
                        wrap.Controls.Add(container, 0, i);
                    }
                    else
                    {
                        wrap.Controls.Add(container, i, 0);
                    }

                    // Each group builds into its own inner panel, and groups are added in entry
                    // order, so list indices match the entries.
                    TagFormatGroup g = BuildOneTagFormatGroup(entries[i].TagFormat, inner);
                    g.TargetPropertyName = entries[i].TargetPropertyName;
                    _tagFormatGroups.Add(g);
                }
            }

            // Prime autogen defaults into the per-cell editors before
            // the initial preview is built.
            PrefillAutogenParts();

            ApplyBottomGroupMargins(false, false);
        }

        // Per-part label derived from TagPart metadata. Related-class
        // parts are shown as "ClassName.PropertyName"; a format string, when
        // present, is appended in parentheses.
        private string BuildPartLabel(FenroNor.ElriTor.Tag.TagPart part)
        {
            // Builds the display label for one tag part, for example related class "Pump",
            // property "Tag" and format "000" give "Pump.Tag (000)".
            string propertyDisplayName;
            if (part.TagPartType == TagPartType.OtherObject &&
                !string.IsNullOrEmpty(part.ClassOrCategory))
            {
                string rcDisp = _dataProvider.GetRelatedClassDisplayName(part.ClassOrCategory);
                // Only a null display name falls back to the raw class name; an empty string is
                // kept.
                if (rcDisp == null) rcDisp = part.ClassOrCategory;
                string innerLabel = _dataProvider.GetPropertyDisplayName(part.Property, part.ClassOrCategory) ?? part.Property;
                propertyDisplayName = $"{rcDisp}.{innerLabel}";
            }
            else
            {
                // Parts of the form's own class use the single-argument lookup and fall back to
                // the raw property name.
                propertyDisplayName = _dataProvider.GetPropertyDisplayName(part.Property) ?? part.Property;
            }

            // The format string is appended only when formatting exists and its format string is
            // non-empty.
            if (part.Formatting != null && !string.IsNullOrEmpty(part.Formatting.FormatString))
            {
                propertyDisplayName = propertyDisplayName + $" ({part.Formatting.FormatString})";
            }

            return propertyDisplayName;
        }
    }
}
