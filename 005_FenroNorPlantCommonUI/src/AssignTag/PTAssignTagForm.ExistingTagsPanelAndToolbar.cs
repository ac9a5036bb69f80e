using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace FenroNor.PlantCommonUI.AssignTag
{
public partial class PTAssignTagForm : XtraFormWithHelpButton
{
/// <summary>
/// Creates the uniqueness-warmup <see cref="ProgressBarControl"/> and the P3D conflict label
/// inside the left form panel. The bar sits on top of Panel1 and stays hidden until the
/// warmup reports progress.
/// </summary>
private void BuildUniquenessProgressBar()
{
	// Without the split container there is no Panel1 to host the bar, so both fields stay null.
	if (_formSplitContainer == null)
	{
		return;
	}

	// The bar is a status indicator only, so it is kept out of the tab order.
	_uniquenessProgressBar = new ProgressBarControl { Visible = false, TabStop = false };
	_uniquenessProgressBar.Name = "_uniquenessProgressBar";
	_uniquenessProgressBar.Properties.Minimum = 0;
	_uniquenessProgressBar.Properties.Maximum = 100;
	_uniquenessProgressBar.Properties.ShowTitle = true;
	// The default look and feel is switched off so the custom StartColor/EndColor are the ones
	// drawn.
	_uniquenessProgressBar.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
	_uniquenessProgressBar.Properties.LookAndFeel.UseWindowsXPTheme = false;
	Color _estBarBlue = Color.FromArgb(255, 0, 120, 215);
	_uniquenessProgressBar.Properties.StartColor = _estBarBlue;
	_uniquenessProgressBar.Properties.EndColor = _estBarBlue;
	// Custom display text uses the live Position at the time the CustomDisplayText
	// event fires, so the title always reflects the latest progress callback.
	_uniquenessProgressBar.Properties.CustomDisplayText += (s, e) =>
	{
		ProgressBarControl bar = _uniquenessProgressBar;
		// Position fills the format's placeholder, and a missing bar shows 0.
		e.DisplayText = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.AssignTag_BuildingTagList, bar?.Position ?? 0);
	};

	_formSplitContainer.Panel1.Controls.Add(_uniquenessProgressBar);
	// The bar is brought to the front so it draws over the other Panel1 controls while visible.
	_uniquenessProgressBar.BringToFront();

	// Companion red-text label for the P3D conflict diagnostic. Hidden by default.
	_p3dConflictLabel = new LabelControl
	{
		Visible = false,
		TabStop = false,
		AllowHtmlString = true,
		AutoSizeMode = LabelAutoSizeMode.Horizontal
	};
	_p3dConflictLabel.Name = "_p3dConflictLabel";
	_p3dConflictLabel.Appearance.ForeColor = Color.FromArgb(0xC0, 0x00, 0x00);
	_p3dConflictLabel.Appearance.TextOptions.VAlignment = VertAlignment.Center;
	_p3dConflictLabel.Appearance.Options.UseForeColor = true;
	_p3dConflictLabel.Appearance.Options.UseTextOptions = true;

	_formSplitContainer.Panel1.Controls.Add(_p3dConflictLabel);

	// Layout runs again now that Panel1 holds the new controls.
	RepositionBottomButtons();
}

/// <summary>
/// Toggle button click: collapses the existing-tags panel when both panels are shown,
/// otherwise expands it again.
/// </summary>
private void OnBtnToggleExistingTags_Click(object sender, System.EventArgs e)
{
	if (_formSplitContainer.PanelVisibility == DevExpress.XtraEditors.SplitPanelVisibility.Both)
	{
		CollapseExistingTagsPanel();
	}
	else
	{
		ExpandExistingTagsPanel();
	}
}

/// <summary>
/// Refreshes the left panel's MinSize from the form's current chrome adjustment. The form's
/// non-client area (title-bar, borders) is stable during the dialog's lifetime, so
/// <c>Width - ClientSize.Width</c> gives the chrome width.
/// </summary>
private void UpdatePanel1MinSize()
{
	if (_formSplitContainer == null)
	{
		return;
	}
	// For example, Width 616 and ClientSize.Width 600 give 16 px of chrome. A MinimumSize.Width of
	// 600 then gives 584, and the larger of that and the configured minimum wins.
	int chromeWidth = Width - ClientSize.Width;
	if (chromeWidth < 0)
	{
		chromeWidth = 0;
	}
	int desiredMin = this.MinimumSize.Width - chromeWidth;
	int desiredPanel1Min = System.Math.Max(_panel1ConfiguredMinSize, desiredMin);
	if (desiredPanel1Min < 0)
	{
		desiredPanel1Min = 0;
	}
	// The write is skipped when the value is unchanged, so repeated calls leave the container
	// untouched.
	if (_formSplitContainer.Panel1.MinSize != desiredPanel1Min)
	{
		_formSplitContainer.Panel1.MinSize = desiredPanel1Min;
	}
}

/// <summary>
/// Collapses the existing-tags panel and shrinks the form by the width the panel used to occupy.
/// Stashes <c>_panel1Width</c> and recomputes <c>_formDelta</c> while both panels are still visible
/// so a subsequent Expand can restore both values.
/// </summary>
private void CollapseExistingTagsPanel()
{
	if (_formSplitContainer.PanelVisibility != DevExpress.XtraEditors.SplitPanelVisibility.Both)
	{
		return;
	}

	// While the flag is set, OnSplitterPositionChanged and OnFormSizeChanged return early. They
	// therefore cannot overwrite _panel1Width or _formDelta halfway through the change. The
	// finally block clears the flag even if a step throws.
	_suppressLayoutEvents = true;
	try
	{
		// Refresh tracking while both panels are still visible so Expand restores to the
		// current width.
		_panel1Width = _formSplitContainer.Panel1.Width;
		int leftover = _formSplitContainer.Width - _panel1Width;
		// Below this floor the leftover width is not a usable measurement.
		if (leftover - 5 >= _minUsefulPanel2Width)
		{
			_formDelta = leftover;
		}

		_formSplitContainer.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel1;
		// The form shrinks by the tracked delta but never below MinimumSize.Width. For example,
		// 1000 - 400 = 600 unless the minimum is larger. As a result, Expand may grow the form
		// wider than it was before the collapse.
		Width = System.Math.Max(this.MinimumSize.Width, Width - _formDelta);
	}
	finally
	{
		_suppressLayoutEvents = false;
	}
}

/// <summary>
/// Expands the existing-tags panel and grows the form by the tracked width delta, so the
/// left panel keeps its pre-Collapse size while the existing-tags panel becomes visible.
/// </summary>
private void ExpandExistingTagsPanel()
{
	if (_formSplitContainer.PanelVisibility == DevExpress.XtraEditors.SplitPanelVisibility.Both)
	{
		return;
	}

	_suppressLayoutEvents = true;
	try
	{
		// Capture the Panel1 width before any resize work runs; fall back to the value
		// stashed at Collapse-time.
		int panel1Width = _formSplitContainer.Panel1.Width;
		// A zero or negative width means Panel1 has not been laid out, so the width stashed at
		// collapse time is used.
		if (panel1Width <= 0)
		{
			panel1Width = _panel1Width;
		}

		// The form is widened before Panel2 becomes visible, so the extra width goes to Panel2
		// rather than being taken from Panel1.
		Width += _formDelta;

		_formSplitContainer.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Both;
		// The splitter position is the width left after Panel1 and the 5 px splitter. For example,
		// a 1000 px container with a 500 px Panel1 gives 495, and a negative result is floored at
		// 0.
		int expandedSplitterPosition = _formSplitContainer.Width - 5 - panel1Width;
		if (expandedSplitterPosition < 0)
		{
			expandedSplitterPosition = 0;
		}
		_formSplitContainer.SplitterPosition = expandedSplitterPosition;
	}
	finally
	{
		_suppressLayoutEvents = false;
	}

	// The grid is refreshed each time the panel is shown; the load is fire-and-forget and
	// the cancel button + progress UI take over from there.
	UpdateExistingTagsGrid();
}

/// <summary>
/// Verbose dump of the form and SplitContainer layout state. Reads only - changes no form state.
/// Filter on <c>[DUMP ...]</c> in the log file.
/// </summary>
private void DumpExistingTagsLayoutState(string label)
{
	try
	{
		DevExpress.XtraEditors.SplitContainerControl sc = _formSplitContainer;
		if (sc == null)
		{
			Log.Info($"[DUMP {label}] _formSplitContainer is null");
			return;
		}

		int formWidth = Width;
		int formClientWidth = ClientSize.Width;
		int scWidth = sc.Width;
		var scPanelVisibility = sc.PanelVisibility;
		var scFixedPanel = sc.FixedPanel;
		int scSplitterPosition = sc.SplitterPosition;
		int panel1Width = sc.Panel1.Width;
		int panel1MinSize = sc.Panel1.MinSize;
		int panel2Width = sc.Panel2.Width;
		int panel2MinSize = sc.Panel2.MinSize;
		int formDelta = _formDelta;
		int tracked_panel1Width = _panel1Width;

		int formMinWidth = MinimumSize.Width;

		int formHeight = Height;
		int formMinHeight = MinimumSize.Height;
		int formMaxHeight = MaximumSize.Height;

		int bottomRowHeight = _bottomRowHeight;
		int tagRowCalc = CalculateTagRowHeight();
		int groupChrome = GroupChromeHeight();

		string m = $"[DUMP {label}]" +
			$" Form.Width={formWidth} Form.ClientSize.W={formClientWidth} SC.Width={scWidth}" +
			$" SC.PanelVisibility={scPanelVisibility} SC.FixedPanel={scFixedPanel} SC.SplitterPosition={scSplitterPosition}" +
			$" Panel1.Width={panel1Width} Panel1.MinSize={panel1MinSize}" +
			$" Panel2.Width={panel2Width} Panel2.MinSize={panel2MinSize}" +
			$" tracked._panel1Width={tracked_panel1Width} tracked._formDelta={formDelta}" +
			$" MinimumSize.W={formMinWidth}" +
			$" Form.Height={formHeight} Min/Max.H={formMinHeight}/{formMaxHeight}" +
			$" bottomRow={bottomRowHeight} tagRowCalc={tagRowCalc} groupChrome={groupChrome}";
		Log.Info(m);
	}
	catch (System.Exception ex)
	{
		Log.Error("DumpExistingTagsLayoutState: " + ex.Message, ex);
	}
}

private void OnBtnToggleExistingTags_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
{
	if (sender is not DevExpress.XtraEditors.SimpleButton button)
	{
		return;
	}

	// The caption is drawn vertically below, so the button's own text stays empty.
	button.Text = string.Empty;

	string label = FenroNor.PlantToolResources.Resources.PlantToolsResources.ExistingTags;
	SizeF textSize = e.Graphics.MeasureString(label, button.Font);

	float centerX = button.Width / 2f;
	float centerY = button.Height / 2f;
	Color brush = SystemColors.ControlText;
	// The skin's text colour is used when it has one; otherwise the text falls back to the system
	// control-text colour.
	Skin skin = CommonSkins.GetSkin(UserLookAndFeel.Default);
	if (skin != null)
	{
		Color color = skin.Colors[CommonColors.ControlText];
		if (!color.IsEmpty)
		{
			brush = color;
		}
	}
	// The graphics state is saved so the translate and rotate never leak into later painting of
	// the button.
	System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
	try
	{
		e.Graphics.TranslateTransform(centerX, centerY);
		// After translating to the centre, a 270° turn makes the caption read bottom-to-top. The
		// text is drawn offset by half its size, so it stays centred.
		e.Graphics.RotateTransform(270f);
		using SolidBrush br = new SolidBrush(brush);
		e.Graphics.DrawString(label, button.Font, br, -textSize.Width / 2f, -textSize.Height / 2f);
	}
	finally
	{
		e.Graphics.Restore(state);
	}
}

/// <summary>
/// Re-applies the current tracked Panel1 width to <c>_formSplitContainer.SplitterPosition</c>.
/// No-op when the existing-tags panel is hidden or no width has been tracked yet.
/// </summary>
private void PinSplitterToTrackedWidth()
{
	if (_formSplitContainer == null)
	{
		return;
	}
	if (_formSplitContainer.PanelVisibility != SplitPanelVisibility.Both)
	{
		return;
	}
	if (_panel1Width <= 0)
	{
		return;
	}

	_suppressLayoutEvents = true;
	try
	{
		// Clamp the tracked width between Panel1's MinSize and the container width,
		// then keep the 5 px gap to the splitter.
		int containerWidth = _formSplitContainer.Width;
		int panelWidth = _panel1Width;
		int clampMin = _formSplitContainer.Panel1.MinSize;
		if (panelWidth < clampMin) panelWidth = clampMin;
		// The tracked width is clamped to [MinSize, container - 5]. For example, with an 800 px
		// container, MinSize 300 and a tracked 900, the panel gets 795 and the position becomes 0.
		// With a tracked 500, the position becomes 295.
		int maxPanelWidth = containerWidth - 5;
		if (maxPanelWidth < 0) maxPanelWidth = 0;
		if (panelWidth > maxPanelWidth) panelWidth = maxPanelWidth;
		int desired = containerWidth - 5 - panelWidth;
		if (desired < 0) desired = 0;
		_formSplitContainer.SplitterPosition = desired;
	}
	finally
	{
		_suppressLayoutEvents = false;
	}
}

/// <summary>
/// User-drag path keeps <c>_formDelta</c> and <c>_panel1Width</c> in sync with the splitter
/// so a subsequent Collapse uses the layout the user chose.
/// </summary>
private void OnSplitterPositionChanged(object sender, System.EventArgs e)
{
	// Splitter moves made under the suppression flag are programmatic and must not overwrite the
	// tracking values.
	if (_suppressLayoutEvents)
	{
		return;
	}
	if (_formSplitContainer.PanelVisibility != SplitPanelVisibility.Both)
	{
		return;
	}
	_panel1Width = _formSplitContainer.Panel1.Width;
	// For example, a 900 px container with a 500 px Panel1 tracks a delta of 400.
	_formDelta = _formSplitContainer.Width - _panel1Width;
}

/// <summary>
/// Recomputes <c>SplitterPosition</c> on every form resize while the existing-tags panel is
/// open, clamping the tracked Panel1 width between its MinSize and the container width.
/// While the panel is collapsed, only <c>_panel1Width</c> is refreshed.
/// </summary>
private void OnFormSizeChanged(object sender, System.EventArgs e)
{
	if (_suppressLayoutEvents)
	{
		return;
	}

	if (_formSplitContainer.PanelVisibility == DevExpress.XtraEditors.SplitPanelVisibility.Both)
	{
		// This clamps the same way as PinSplitterToTrackedWidth. _panel1Width is only read here,
		// so the tracked width survives a shrink-and-grow resize.
		int containerWidth = _formSplitContainer.Width;
		int panelWidth = _panel1Width;
		int clampMin = _formSplitContainer.Panel1.MinSize;
		if (panelWidth < clampMin) panelWidth = clampMin;
		int maxPanelWidth = containerWidth - 5;
		if (maxPanelWidth < 0) maxPanelWidth = 0;
		if (panelWidth > maxPanelWidth) panelWidth = maxPanelWidth;
		int desired = containerWidth - 5 - panelWidth;
		if (desired < 0) desired = 0;

		_formSplitContainer.SplitterPosition = desired;
	}
	else
	{
		// While collapsed, Panel1 fills the container, so its width after the resize becomes the
		// width Expand restores.
		_panel1Width = _formSplitContainer.Panel1.Width;
	}
}

/// <summary>
/// Reloads the existing-tags grid when one of the result-set mode switches becomes checked.
/// </summary>
private void OnExistingTagsRadioChanged(object sender, System.EventArgs e)
{
	if (sender is DevExpress.XtraEditors.CheckEdit cb && cb.Checked)
	{
		UpdateExistingTagsGrid();
	}
}

/// <summary>
/// Lets <paramref name="patcher"/> update the cached existing-tags tables for all three
/// result-set modes. When a cached table cannot be patched, or patching fails, the whole
/// cache is invalidated so the next load reads fresh rows.
/// </summary>
private void PatchExistingTagsCacheRow(IExistingTagsRowPatcher patcher)
{
	try
	{
		// These keys must match the ones UpdateExistingTagsGrid builds: mode 0 is scoped to the
		// class key, and modes 1 and 2 use a null scope. Any other key shape leaves an entry
		// unpatched.
		var keys = new[]
		{
			ExistingTagsCache.MakeKey(0, _dataProvider.ExistingTagsClassScopeKey),
			ExistingTagsCache.MakeKey(1, null),
			ExistingTagsCache.MakeKey(2, null)
		};
		foreach (string key in keys)
		{
			// Modes with no cached table have nothing to patch and are skipped.
			if (!ExistingTagsCache.TryGet(key, out DataTable cachedTable) || cachedTable == null)
			{
				continue;
			}
			// One failed patch invalidates every mode's entry and stops. Tables already patched in
			// this loop are discarded as well, so the cache never mixes patched and unpatched
			// tables.
			if (!patcher.TryPatchExistingTagsRow(cachedTable))
			{
				ExistingTagsCache.Invalidate();
				return;
			}
		}
	}
	catch (Exception ex)
	{
		Log.Warn("[ExTags] cache row patch failed; invalidating: " + ex.Message);
		ExistingTagsCache.Invalidate();
	}
}

/// <summary>
/// Populates the existing-tags grid with rows from
/// <see cref="IAssignTagDataProvider.GetExistingTagsTable"/>. Results are served from
/// <c>ExistingTagsCache</c> when allowed; otherwise the table is loaded on a background task
/// while a progress bar, a cancel button and a loading overlay are shown.
/// </summary>
private async void UpdateExistingTagsGrid(bool forceReload = false)
{
	Log.Debug($"[ExTags] UpdateExistingTagsGrid ENTRY: gridNull={_existingTagsGrid == null} panelVisibility={_formSplitContainer?.PanelVisibility} forceReload={forceReload}");

	if (_existingTagsGrid == null)
	{
		return;
	}
	if (_formSplitContainer.PanelVisibility != SplitPanelVisibility.Both)
	{
		return;
	}

	// Result-set modes:
	//   0 = "Current Tags" - current class only.
	//   1 = "All Database Tags".
	//   2 = "All Database Tags and Specified Property Values".
	int mode = 0;
	if (_radioExAllTags != null && _radioExAllTags.Checked)
	{
		mode = 1;
	}
	if (_radioExAllTagsAndProps != null && _radioExAllTagsAndProps.Checked)
	{
		mode = 2;
	}
	Log.Debug($"[ExTags] UpdateExistingTagsGrid mode={mode}");

	bool cacheable = (mode == 0 ||
					  mode == 1 ||
					  mode == 2);
	// Only the current-class mode is scoped to the selected class.
	string classScope = mode == 0
		? _dataProvider.ExistingTagsClassScopeKey
		: null;
	string cacheKey = ExistingTagsCache.MakeKey(mode, classScope);

	// Cancel any in-flight load from a prior event (radio toggle, class combo change).
	_existingTagsCts?.Cancel();

	// Cache HIT: only when reuse is enabled, the grid isn't being explicitly refreshed,
	// and the (class, mode) tuple has a populated entry.
	if (!forceReload && cacheable && _dataProvider.ReuseExistingTagsCache && ExistingTagsCache.TryGet(cacheKey, out DataTable cachedTable))
	{
		Log.Debug($"[ExTags] cache HIT key={cacheKey} rows={cachedTable.Rows.Count}");

		// Tear down any "loading" chrome (in case another path left it visible).
		_existingTagsCts = new CancellationTokenSource();
		if (_existingTagsProgressBar != null)
		{
			_existingTagsProgressBar.Visible = false;
			_existingTagsProgressBar.Position = 0;
		}
		if (_existingTagsCancelBtn != null)
		{
			_existingTagsCancelBtn.Visible = false;
		}
		SetExistingTagsLoading(false);
		// Best fit runs only for the current-class mode, matching the fresh-load path.
		BindExistingTagsTable(cachedTable, bestFit: mode == 0);
		return;
	}

	CancellationTokenSource ourCts = new CancellationTokenSource();
	// The token source is published before the first await. A call arriving during the await can
	// then cancel this load and be recognised as its successor.
	_existingTagsCts = ourCts;
	var ct = ourCts.Token;

	if (_existingTagsProgressBar != null)
	{
		_existingTagsProgressBar.Properties.Maximum = 100;
		_existingTagsProgressBar.Position = 0;
		_existingTagsProgressBar.Visible = true;
	}
	if (_existingTagsCancelBtn != null)
	{
		_existingTagsCancelBtn.Visible = true;
	}
	// Show the "Loading existing tags…" overlay on top of the panel, so the user can never
	// mistake the prior result set for the current one.
	SetExistingTagsLoading(true);
	LogBarVisible("after-set");

	bool firstReport = true;
	try
	{
		// Route the per-row progress reports through IProgress<T> so the provider can report
		// from a background thread while the bar is updated on the UI thread.
		var progress = new System.Progress<(int Current, int Total)>(p =>
		{
			// Only the first report is logged. Progress<T> raises the callback on the UI thread
			// here, so this flag is never touched concurrently.
			if (firstReport)
			{
				firstReport = false;
				LogBarVisible("first-report");
			}
			if (_existingTagsProgressBar == null)
			{
				return;
			}
			// Skip reports without a known total.
			if (p.Total <= 0)
			{
				return;
			}
			if (!_existingTagsProgressBar.Visible)
			{
				_existingTagsProgressBar.Visible = true;
			}
			// Re-set Maximum on every report so a change in Total is reflected.
			_existingTagsProgressBar.Properties.Maximum = p.Total;
			// Position is clamped to Total. For example, Current 120 with Total 100 shows 100, and
			// Current 40 with Total 100 shows 40.
			_existingTagsProgressBar.Position = System.Math.Min(p.Current, p.Total);
		});

		LogBarVisible("before-await");

		// Run the provider work on the thread pool so the UI thread stays responsive.
		DataTable result = await System.Threading.Tasks.Task.Run(
				() => _dataProvider.GetExistingTagsTable(mode, progress, ct),
				ct)
			.ConfigureAwait(true);

		// Skip the bind if the dialog closed during the await or a later call has
		// superseded this one.
		if (IsDisposed || Disposing)
		{
			return;
		}
		// The cache-hit path and every newer load install their own token source, so a reference
		// mismatch here means this result is stale. Returning skips both the bind and the cache
		// store, and the finally block then leaves the progress chrome to the newer call.
		if (!ReferenceEquals(_existingTagsCts, ourCts))
		{
			return;
		}

		// The bind happens before the cache store, so a table that fails to bind throws into the
		// catch and is never cached.
		BindExistingTagsTable(result, mode == 0);

		// Store the loaded table so later calls hit the cache. Skipped if the token has
		// fired (the result could be partial).
		if (result != null && cacheable && !ct.IsCancellationRequested)
		{
			ExistingTagsCache.Store(cacheKey, result);
			Log.Debug($"[ExTags] cache STORE key={cacheKey} rows={result.Rows.Count}");
		}
	}
	catch (OperationCanceledException)
	{
		// User clicked Cancel or a newer load superseded ours. Leave the grid contents untouched.
		return;
	}
	catch (System.Exception ex)
	{
		Log.Error("UpdateExistingTagsGrid: " + ex.Message, ex);
	}
	finally
	{
		// Only hide progress chrome if we're still the active load. A superseding call
		// will have set its own _existingTagsCts and toggled the bar back on already.
		if (ReferenceEquals(_existingTagsCts, ourCts))
		{
			if (_existingTagsProgressBar != null)
			{
				_existingTagsProgressBar.Visible = false;
				_existingTagsProgressBar.Position = 0;
			}
			if (_existingTagsCancelBtn != null)
			{
				_existingTagsCancelBtn.Visible = false;
			}
			SetExistingTagsLoading(false);
		}
	}
}

/// <summary>
/// Toggles the full-panel "Loading existing tags…" overlay. The label is updated with the
/// title + hint blocks every time we show so translations stay current without needing to
/// rebuild the panel.
/// </summary>
private void SetExistingTagsLoading(bool loading)
{
	if (_existingTagsLoadingPanel == null)
	{
		return;
	}
	// A show request with no label falls through to the else branch and hides the overlay.
	if (loading && _existingTagsLoadingLabel != null)
	{
		_existingTagsLoadingLabel.Text =
			FenroNor.PlantToolResources.Resources.PlantToolsResources.ExistingTags_LoadingTitle
			+ System.Environment.NewLine
			+ System.Environment.NewLine
			+ FenroNor.PlantToolResources.Resources.PlantToolsResources.ExistingTags_LoadingHint;
		_existingTagsLoadingPanel.Visible = true;
		// The overlay is brought to the front so it covers the grid and the previous result set.
		_existingTagsLoadingPanel.BringToFront();
	}
	else
	{
		_existingTagsLoadingPanel.Visible = false;
	}
}

/// <summary>
/// Binds <paramref name="table"/> to the existing-tags grid and re-applies the column shape
/// every bind: columns are cleared and repopulated, captions copied from the table, the Tag
/// column placed first and sorted ascending, and widths optionally best-fitted.
/// </summary>
private void BindExistingTagsTable(DataTable table, bool bestFit)
{
	var sw = System.Diagnostics.Stopwatch.StartNew();

	// Columns are cleared before rebinding, so columns from the previous mode's table never
	// linger. A null table leaves the grid with no columns at all.
	_existingTagsGridView.Columns.Clear();
	_existingTagsGrid.DataSource = table;
	if (table == null)
	{
		sw.Stop();
		return;
	}

	// Columns are rebuilt from the new table's schema, which differs between modes.
	_existingTagsGridView.PopulateColumns();

	// Use the table's column captions as grid column captions.
	foreach (DevExpress.XtraGrid.Columns.GridColumn column in _existingTagsGridView.Columns)
	{
		if (table.Columns.Contains(column.FieldName))
		{
			column.Caption = table.Columns[column.FieldName].Caption;
		}
	}

	// Tag is always the leftmost column so it reads as the row identifier.
	GridColumn tagColumn = _existingTagsGridView.Columns["Tag"];
	if (tagColumn != null)
	{
		tagColumn.VisibleIndex = 0;
	}

	// Rebuild sorting from scratch.
	_existingTagsGridView.BeginSort();
	_existingTagsGridView.ClearSorting();
	if (tagColumn != null)
	{
		tagColumn.SortOrder = ColumnSortOrder.Ascending;
	}
	_existingTagsGridView.EndSort();

	// With auto width off, columns keep their own widths instead of being squeezed into the view.
	_existingTagsGridView.OptionsView.ColumnAutoWidth = false;
	var afterColSetup = sw.ElapsedMilliseconds;
	if (bestFit)
	{
		_existingTagsGridView.BestFitColumns();
	}
	sw.Stop();
	// This holds the elapsed time measured before BestFitColumns ran.
	var beforeBestFit = afterColSetup;
	Log.Info(
		$"[ExTags] bind {table.Rows.Count} rows × {_existingTagsGridView.Columns.Count} cols in {sw.ElapsedMilliseconds} ms (pre-bestfit {beforeBestFit} ms, bestFit={bestFit})");
}

/// <summary>
/// Snapshot of the existing-tags progress bar and cancel button visibility state at
/// callsite <paramref name="at"/>.
/// </summary>
private void LogBarVisible(string at)
{
	var bar = _existingTagsProgressBar;
	var btn = _existingTagsCancelBtn;
	Log.Debug($"[BarVisible] {at} BAR: visible={bar?.Visible} size={bar?.Size} loc={bar?.Location} bounds={bar?.Bounds} parentVisible={bar?.Parent?.Visible} isHandleCreated={bar?.IsHandleCreated} parent={bar?.Parent?.Name}");
	Log.Debug($"[BarVisible] {at} BTN: visible={btn?.Visible} size={btn?.Size} loc={btn?.Location} bounds={btn?.Bounds} parentVisible={btn?.Parent?.Visible} isHandleCreated={btn?.IsHandleCreated} parent={btn?.Parent?.Name}");
}

/// <summary>
/// Builds the unlabeled edit-mode toggle button at runtime, wires its Click handler and
/// places it on <see cref="_bottomPanel"/>.
/// </summary>
private void BuildEditModeToggle()
{
	_btnEditModeToggle = new SimpleButton
	{
		Width = 23,
		Height = 23
	};
	_btnEditModeToggle.ImageOptions.Image = FenroNor.PlantToolResources.Resources.PlantToolsResources.EditMode_Off;
	_btnEditModeToggle.ImageOptions.Location = ImageLocation.MiddleCenter;
	_btnEditModeToggle.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
	_btnEditModeToggle.TabIndex = 20;
	_btnEditModeToggle.Name = "_btnEditModeToggle";
	_btnEditModeToggle.Click += OnBtnEditModeToggle_Click;
	_bottomPanel.Controls.Add(_btnEditModeToggle);
}

/// <summary>
/// Builds the top toolbar holding the edit-mode toggle, the tag-format orientation toggle
/// and, when a style preview is hosted, the preview-visibility toggle.
/// </summary>
private void BuildToolbar()
{
	_topToolbar = new PanelControl
	{
		Dock = System.Windows.Forms.DockStyle.Top,
		Height = 29,
		BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder,
		Padding = new System.Windows.Forms.Padding(3)
	};
	_topToolbar.Name = "_topToolbar";
	if (_btnEditModeToggle != null)
	{
		// Move the edit-mode button from its previous parent onto the toolbar.
		_btnEditModeToggle.Parent?.Controls.Remove(_btnEditModeToggle);
		_btnEditModeToggle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
		// Buttons are 23 px wide with a 3 px gap, which gives left edges at 3, 29 and 55.
		_btnEditModeToggle.Location = new System.Drawing.Point(3, 3);
		_topToolbar.Controls.Add(_btnEditModeToggle);
	}

	// Orientation toggle flips the tag-format groups between vertical and horizontal tabs.
	_btnOrientationToggle = new SimpleButton
	{
		Width = 23,
		Height = 23,
		Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left,
		Location = new System.Drawing.Point(29, 3)
	};
	_btnOrientationToggle.ImageOptions.Image = FenroNor.PlantToolResources.Resources.PlantToolsResources.PropertiesPalette_FlipTabsImage;
	_btnOrientationToggle.ImageOptions.Location = ImageLocation.MiddleCenter;
	_btnOrientationToggle.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
	_btnOrientationToggle.ToolTip = FenroNor.PlantToolResources.Resources.PlantToolsResources.PropertiesPalette_FlipToHorizontalTabs;
	_btnOrientationToggle.TabIndex = 21;
	_btnOrientationToggle.Name = "_btnOrientationToggle";
	_btnOrientationToggle.Click += (s, e) =>
	{
		_tagFormatHorizontal = !_tagFormatHorizontal;
		_btnOrientationToggle.ToolTip = _tagFormatHorizontal
			? FenroNor.PlantToolResources.Resources.PlantToolsResources.PropertiesPalette_FlipToVerticalTabs
			: FenroNor.PlantToolResources.Resources.PlantToolsResources.PropertiesPalette_FlipToHorizontalTabs;
		RebuildTagFormatGroups();
	};
	_topToolbar.Controls.Add(_btnOrientationToggle);
	if (_stylePreview != null)
	{
		// Only add the preview-visibility toggle when a preview is hosted; without the
		// preview the toggle has nothing to toggle.
		_btnToggleViewer = new SimpleButton
		{
			Width = 23,
			Height = 23,
			Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left,
			Location = new System.Drawing.Point(55, 3),
			ImageOptions = { Location = ImageLocation.MiddleCenter }
		};
		_btnToggleViewer.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
		_btnToggleViewer.TabIndex = 22;
		_btnToggleViewer.Name = "_btnToggleViewer";
		_btnToggleViewer.Click += OnBtnToggleViewer_Click;
		_topToolbar.Controls.Add(_btnToggleViewer);
		ApplyViewerVisibility();
	}
	Controls.Add(_topToolbar);
	// Sending the toolbar to the back makes WinForms dock it first, so it stays topmost above the
	// other docked controls.
	_topToolbar.SendToBack();
}

/// <summary>
/// Click handler for <see cref="_btnEditModeToggle"/>. Enters and exits the rich-property editing mode on the additional-properties pickers.
/// </summary>
private void OnBtnEditModeToggle_Click(object sender, EventArgs e)
{
	if (_editModeActive)
	{
		ExitEditMode();
	}
	else
	{
		EnterEditMode();
	}
}

/// <summary>
/// Switches the additional-properties panel into edit mode: updates the toggle glyph, begins a
/// picker session on the provider and rebuilds the additional-properties panel.
/// </summary>
private void EnterEditMode()
{
	_editModeActive = true;
	_btnEditModeToggle.ImageOptions.Image = FenroNor.PlantToolResources.Resources.PlantToolsResources.EditMode_On;
	try
	{
		// A provider failure is only logged. Edit mode still switches on and the panel is still
		// rebuilt.
		_dataProvider.BeginPickerSession();
	}
	catch (Exception ex)
	{
		Log.Error(ex.Message, ex);
	}
	RebuildAdditionalPropertiesAfterPickerEdit();
	ApplyGroupVisibilityOptions();
}

/// <summary>
/// Tears down edit mode: commits the picker session, removes any dynamically-created
/// PopupContainerEdits from <see cref="_additionalPropertiesLayout"/>, then rebuilds via
/// <see cref="RebuildAdditionalPropertiesAfterPickerEdit"/>.
/// </summary>
private void ExitEditMode()
{
	_editModeActive = false;
	_btnEditModeToggle.ImageOptions.Image = FenroNor.PlantToolResources.Resources.PlantToolsResources.EditMode_Off;
	try
	{
		_dataProvider.CommitPickerSession();
	}
	catch (Exception ex)
	{
		Log.Error(ex.Message, ex);
	}
	// The popups are removed from the layout before the list is cleared, because afterwards
	// nothing references them for removal.
	foreach (EditModeRow row in _editModeRows)
	{
		if (row.PopupEdit != null)
		{
			_additionalPropertiesLayout.Controls.Remove(row.PopupEdit);
		}
	}
	_editModeRows.Clear();
	RebuildAdditionalPropertiesAfterPickerEdit();
	ApplyGroupVisibilityOptions();
}

/// <summary>
/// Factory for the runtime PopupContainerEdit shown in edit mode. The popup's QueryPopUp event
/// re-initializes the embedded picker from the provider, and the picker's Confirm event closes
/// the popup and rebuilds the additional-properties panel.
/// </summary>
private PopupContainerEdit CreatePropertyPickerPopupEdit(string focusPropertyName, string relatedClassName)
{
	// popup width to show all property options
	AssignTagPropertiesPicker picker = new AssignTagPropertiesPicker
	{
		Dock = System.Windows.Forms.DockStyle.Fill,
		Size = new Size(640, 440),
		MinimumSize = new Size(640, 440)
	};

	PopupContainerControl popup = new PopupContainerControl
	{
		Size = new Size(640, 440),
		MinimumSize = new Size(640, 440)
	};
	popup.Controls.Add(picker);

	PopupContainerEdit popupEdit = new PopupContainerEdit();
	popupEdit.Properties.PopupControl = popup;
	popupEdit.Properties.PopupSizeable = true;
	popupEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
	popupEdit.Dock = System.Windows.Forms.DockStyle.Fill;

	// The picker is re-initialised on every open, so it shows the provider's current state rather
	// than the state at creation.
	popupEdit.QueryPopUp += (s, ev) =>
	{
		try
		{
			picker.Initialize(_dataProvider,
				_dataProvider.ClassName,
				_dataProvider.ProjectType,
				focusPropertyName,
				string.IsNullOrEmpty(relatedClassName) ? null : relatedClassName);
		}
		catch (Exception stx)
		{
			Log.Error(stx.Message, stx);
		}
	};

	picker.ConfirmClicked += (s, ev) =>
	{
		try
		{
			// The popup closes before the rebuild, because the rebuild may replace the panel that
			// hosts this editor.
			popupEdit.ClosePopup();
			RebuildAdditionalPropertiesAfterPickerEdit();
		}
		catch (Exception ex)
		{
			Log.Error(ex.Message, ex);
		}
	};

	return popupEdit;
}
}
}
