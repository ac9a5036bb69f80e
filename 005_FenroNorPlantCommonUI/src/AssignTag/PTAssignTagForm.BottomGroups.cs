using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantCommonUI.AssignTag
{
    /// <summary>
    /// The layout members the other pieces call: the two-row container of the Annotation and
    /// Additional Properties groups under the tag group, the group visibility options,
    /// the automatic form height, the existing-tags row buttons and the uniqueness warmup.
    /// </summary>
    public partial class PTAssignTagForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Moves the Annotation and Additional Properties groups from their places beside each other
        /// into <see cref="_bottomGroupsLayout"/>, one above the other, below the tag group.
        /// </summary>
        private void BuildBottomGroupsLayout()
        {
            _mainTableLayout.SuspendLayout();
            _mainTableLayout.Controls.Remove(_grpAnnotation);
            _mainTableLayout.Controls.Remove(_grpAdditionalProperties);
            _mainTableLayout.SetColumnSpan(_grpTagProperties, 1);
            // One content column; the existing-tags toggle adds its own column later.
            _mainTableLayout.ColumnCount = 1;
            _mainTableLayout.ColumnStyles.Clear();
            _mainTableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));

            _bottomGroupsLayout = new TableLayoutPanel
            {
                Name = "_bottomGroupsLayout",
                Dock = DockStyle.Fill,
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                ColumnCount = 1,
                RowCount = 2
            };
            _bottomGroupsLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _bottomGroupsLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            _bottomGroupsLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            _bottomGroupsLayout.Controls.Add(_grpAnnotation, 0, 0);
            _bottomGroupsLayout.Controls.Add(_grpAdditionalProperties, 0, 1);

            _mainTableLayout.RowStyles.Clear();
            _mainTableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            _mainTableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            _mainTableLayout.Controls.Add(_bottomGroupsLayout, 0, 1);

            ApplyBottomGroupMargins(false, false);
            UpdateBottomRowHeights();
            _mainTableLayout.ResumeLayout(false);
        }

        /// <summary>
        /// Applies the host's visibility options to the Annotation and Additional Properties groups:
        /// Visible shows the group, Collapsed keeps only its caption, greyed and disabled, Hidden
        /// removes it, and HiddenIfEmpty removes it when it offers nothing (the Additional
        /// Properties group offers its picker while Edit mode is on). The form height follows.
        /// </summary>
        private void ApplyGroupVisibilityOptions()
        {
            _annotationState = GetEffectiveGroupState(_dialogOptions.AnnotationVisibility, _hasAnnotationStyles);
            _additionalState = GetEffectiveGroupState(_dialogOptions.AdditionalPropertiesVisibility,
                _hasAdditionalPropertyRows || _editModeActive);

            // A group without annotation styles stays disabled even when shown (BuildGroup4_Annotation).
            ApplyGroupState(_grpAnnotation, _annotationState, _hasAnnotationStyles);
            ApplyGroupState(_grpAdditionalProperties, _additionalState, true);

            RefreshAutoHeight();
        }

        private static EffectiveGroupState GetEffectiveGroupState(AssignTagGroupVisibility visibility, bool hasContent)
        {
            switch (visibility)
            {
                case AssignTagGroupVisibility.Collapsed:
                    return EffectiveGroupState.Collapsed;
                case AssignTagGroupVisibility.Hidden:
                    return EffectiveGroupState.Gone;
                case AssignTagGroupVisibility.HiddenIfEmpty:
                    return hasContent ? EffectiveGroupState.Shown : EffectiveGroupState.Gone;
                default:
                    return EffectiveGroupState.Shown;
            }
        }

        private static void ApplyGroupState(GroupControl group, EffectiveGroupState state, bool enabledWhenShown)
        {
            group.Visible = state != EffectiveGroupState.Gone;
            group.Enabled = state == EffectiveGroupState.Shown && enabledWhenShown;
            // A collapsed group shows its caption only.
            foreach (Control child in group.Controls)
            {
                child.Visible = state == EffectiveGroupState.Shown;
            }
        }

        /// <summary>
        /// Keeps a gap of <see cref="VerticalGroupGap"/> between the groups that remain, and none
        /// below the last one.
        /// </summary>
        private void ApplyBottomGroupMargins(bool annotationGone, bool additionalGone)
        {
            _grpTagProperties.Margin = new Padding(0, 0, 0, annotationGone && additionalGone ? 0 : VerticalGroupGap);
            _grpAnnotation.Margin = new Padding(0, 0, 0, !annotationGone && !additionalGone ? VerticalGroupGap : 0);
            _grpAdditionalProperties.Margin = Padding.Empty;
        }

        /// <summary>
        /// Sizes the two bottom rows from the group states and sets <see cref="_bottomRowHeight"/>.
        /// </summary>
        private void UpdateBottomRowHeights()
        {
            if (_bottomGroupsLayout == null)
            {
                return;
            }

            ApplyBottomGroupMargins(_annotationState == EffectiveGroupState.Gone, _additionalState == EffectiveGroupState.Gone);
            int annotationRow = GroupRowHeight(_grpAnnotation, _annotationState);
            int additionalRow = GroupRowHeight(_grpAdditionalProperties, _additionalState);
            _bottomGroupsLayout.RowStyles[0] = new RowStyle(SizeType.Absolute, annotationRow);
            _bottomGroupsLayout.RowStyles[1] = new RowStyle(SizeType.Absolute, additionalRow);
            _bottomRowHeight = annotationRow + additionalRow;
            _bottomGroupsLayout.Visible = _bottomRowHeight > 0;
            _mainTableLayout.RowStyles[1] = new RowStyle(SizeType.Absolute, _bottomRowHeight);
        }

        private int GroupRowHeight(GroupControl group, EffectiveGroupState state)
        {
            switch (state)
            {
                case EffectiveGroupState.Gone:
                    return 0;
                case EffectiveGroupState.Collapsed:
                    return CollapsedGroupFallbackHeight + group.Margin.Vertical;
                default:
                    return GroupChromeHeight() + AnnotationContentHeight + group.Margin.Vertical;
            }
        }

        /// <summary>
        /// Fits the form height to the tag group's content and the bottom rows. When that is taller
        /// than the screen's working area, the tag row is capped (it scrolls), but it keeps at least
        /// <see cref="MinTagRowHeightWhenCapped"/>.
        /// </summary>
        private void RefreshAutoHeight()
        {
            UpdateBottomRowHeights();

            int tagRow = CalculateTagRowHeight();
            int nonClient = Height - ClientSize.Height;
            int toolbar = _topToolbar?.Height ?? 0;
            int panelPadding = _formSplitContainer != null
                ? _formSplitContainer.Panel1.Padding.Vertical
                : _bottomPanel.Height;
            int fixedPart = nonClient + toolbar + panelPadding + _bottomRowHeight;

            int maxHeight = Screen.FromControl(this).WorkingArea.Height;
            int height = fixedPart + tagRow;
            if (height > maxHeight)
            {
                height = Math.Max(maxHeight, fixedPart + MinTagRowHeightWhenCapped);
            }
            Height = Math.Max(MinimumSize.Height, height);
        }

        /// <summary>
        /// Height the tag group needs for its content: one format's rows, or the format groups of
        /// the multi-format container side by side (vertical tabs) or stacked (horizontal tabs).
        /// </summary>
        private int CalculateTagRowHeight()
        {
            int chrome = GroupChromeHeight();
            int content = 0;
            if (_tagFormatGroups.Count <= 1)
            {
                content = MeasuredContentHeight(_tagPropertiesLayout, _tagPropertiesLayout.RowCount);
            }
            else
            {
                foreach (Control child in _grpTagProperties.Controls)
                {
                    if (!(child is TableLayoutPanel wrap) || ReferenceEquals(wrap, _tagPropertiesLayout))
                    {
                        continue;
                    }
                    foreach (Control container in wrap.Controls)
                    {
                        int height = chrome + container.Margin.Vertical;
                        foreach (Control inner in container.Controls)
                        {
                            if (inner is TableLayoutPanel innerLayout)
                            {
                                height += MeasuredContentHeight(innerLayout, innerLayout.RowCount);
                            }
                        }
                        content = _tagFormatHorizontal ? content + height : Math.Max(content, height);
                    }
                }
            }
            return chrome + content + _grpTagProperties.Margin.Vertical;
        }

        /// <summary>
        /// Caption, border and padding of a group control, measured once on the tag group.
        /// </summary>
        private int GroupChromeHeight()
        {
            if (_groupChromeCache > 0)
            {
                return _groupChromeCache;
            }
            int chrome = _grpTagProperties.Height - _grpTagProperties.DisplayRectangle.Height;
            if (chrome <= 0)
            {
                // Not measurable yet: a caption row plus the padding.
                return CollapsedGroupFallbackHeight + _grpTagProperties.Padding.Vertical;
            }
            _groupChromeCache = chrome;
            return chrome;
        }

        /// <summary>
        /// Natural height of the first <paramref name="rowCount"/> rows of a layout: per row the
        /// tallest control with its margins, plus the layout's padding.
        /// </summary>
        private static int MeasuredContentHeight(TableLayoutPanel layout, int rowCount)
        {
            if (layout == null)
            {
                return 0;
            }
            Dictionary<int, int> rowHeights = new Dictionary<int, int>();
            foreach (Control control in layout.Controls)
            {
                int row = layout.GetPositionFromControl(control).Row;
                if (row < 0 || row >= rowCount)
                {
                    continue;
                }
                int height = control.Height + control.Margin.Vertical;
                if (!rowHeights.TryGetValue(row, out int current) || height > current)
                {
                    rowHeights[row] = height;
                }
            }
            int total = layout.Padding.Vertical;
            foreach (int height in rowHeights.Values)
            {
                total += height;
            }
            return total;
        }

        /// <summary>
        /// Rebuilds the Additional Properties rows after the picker changed which properties are
        /// shown, or Edit mode was switched.
        /// </summary>
        private void RebuildAdditionalPropertiesAfterPickerEdit()
        {
            DisableOverlayScrolling();
            _additionalPropertiesLayout.SuspendLayout();
            List<Control> old = new List<Control>();
            foreach (Control control in _additionalPropertiesLayout.Controls)
            {
                old.Add(control);
            }
            _additionalPropertiesLayout.Controls.Clear();
            _additionalPropertyEditors.Clear();
            _additionalPropertiesLayout.RowStyles.Clear();
            _additionalPropertiesLayout.RowCount = 1;
            _additionalPropertiesLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            _additionalPropertiesLayout.ResumeLayout(false);

            BuildGroup3_AdditionalProperties();
            _additionalPropertiesLayout.PerformLayout();

            // The picker that asked for the rebuild may sit in one of the old rows, so the old
            // controls are disposed once its event has returned.
            if (IsHandleCreated)
            {
                BeginInvoke(new Action(() => old.ForEach(c => c.Dispose())));
            }
            else
            {
                old.ForEach(c => c.Dispose());
            }
        }

        /// <summary>
        /// Places the refresh button at the right end of the mode row of the existing-tags group,
        /// and the cancel button left of it.
        /// </summary>
        private void RepositionTagRowButtons(GroupControl group)
        {
            if (_existingTagsRefreshBtn == null || _existingTagsCancelBtn == null)
            {
                return;
            }
            // Same row as the mode switches.
            const int top = 24;
            _existingTagsRefreshBtn.Location = new Point(
                Math.Max(0, group.ClientSize.Width - _existingTagsRefreshBtn.Width - 5), top);
            _existingTagsCancelBtn.Location = new Point(
                Math.Max(0, _existingTagsRefreshBtn.Left - _existingTagsCancelBtn.Width - 3), top);
        }

        /// <summary>Reloads the existing tags from the provider, past the cache.</summary>
        private void OnExistingTagsRefreshButtonClick(object sender, EventArgs e)
        {
            UpdateExistingTagsGrid(forceReload: true);
        }

        /// <summary>
        /// Cancels the running existing-tags load; the load then hides its progress bar and cancel
        /// button and leaves the grid as it was.
        /// </summary>
        private void CancelExistingTagsRefresh()
        {
            _existingTagsCts?.Cancel();
        }

        /// <summary>
        /// Prepares the provider's uniqueness data in the background once the form is shown,
        /// with the progress bar under the tag groups; then the tag previews are checked for
        /// uniqueness. Closing the form cancels the warmup.
        /// </summary>
        private async void OnShown_StartUniquenessWarmup(object sender, EventArgs e)
        {
            Shown -= OnShown_StartUniquenessWarmup;
            CancellationTokenSource cts = new CancellationTokenSource();
            _uniquenessWarmupCts = cts;
            CancellationToken ct = cts.Token;

            if (_uniquenessProgressBar != null)
            {
                _uniquenessProgressBar.Position = 0;
                _uniquenessProgressBar.Visible = true;
                _uniquenessProgressBar.BringToFront();
            }
            IProgress<int> percent = new Progress<int>(p =>
            {
                if (_uniquenessProgressBar != null && !_uniquenessProgressBar.IsDisposed)
                {
                    _uniquenessProgressBar.Position = p;
                }
            });

            try
            {
                await Task.Run(() => _dataProvider.EnsureUniquenessReady(
                        (current, total) =>
                        {
                            if (total > 0)
                            {
                                percent.Report((int)Math.Min(100L, current * 100L / total));
                            }
                        },
                        ct), ct)
                    .ConfigureAwait(true);

                if (IsDisposed || ct.IsCancellationRequested)
                {
                    return;
                }
                _uniquenessReady = true;
                UpdateAllTagPreviews();
            }
            catch (OperationCanceledException)
            {
                // The form closed during the warmup.
            }
            catch (Exception ex)
            {
                Log.Error("[Warmup] " + ex.Message, ex);
            }
            finally
            {
                if (_uniquenessProgressBar != null && !_uniquenessProgressBar.IsDisposed)
                {
                    _uniquenessProgressBar.Visible = false;
                }
            }
        }
    }
}
