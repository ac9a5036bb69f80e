using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using log4net;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantToolResources.Resources;
using DevExpress.Utils;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace FenroNor.PlantCommonUI.AssignTag
{
    /// <summary>
    /// Assign Tag UI that generates tag values and edits editable tag value components:
    /// Used by tag assigning and tag editing tools.
    /// </summary>
    public partial class PTAssignTagForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Create an editor (combo-box if picklist else plain text box) for a TagPart, register it
        /// with the group and return the edit control.
        /// </summary>
        private System.Windows.Forms.Control CreateTagPartEditor(TagPart part, TagFormatGroup group)
        {
            // Only object property parts carry a class (a related class for parts of another
            // object). Every other part type uses an empty string.
            string classOrCategory = IsObjectPropertyPart(part) ? (part.ClassOrCategory ?? string.Empty) : string.Empty;
            string pickListName = _dataProvider.GetPropertyPickListName(part.Property, classOrCategory);
            string value = _dataProvider.GetPropertyValue(part.Property, classOrCategory) ?? string.Empty;
            bool readOnly = _dataProvider.IsPropertyReadOnly(part.Property, classOrCategory);

            // Properties that the class or category lists as tag targets are locked even when the
            // provider reports them as writable.
            if (!readOnly && IsObjectPropertyPart(part) && !string.IsNullOrEmpty(part.ClassOrCategory))
            {
                var targetProps = _dataProvider.GetTagTargetPropertyNames(part.ClassOrCategory, _dataProvider.ProjectType);
                if (targetProps != null && targetProps.Contains(part.Property))
                    readOnly = true;
            }

            bool isUnresolvedClass = !string.IsNullOrEmpty(classOrCategory) && _unresolvedRelatedClasses.Contains(classOrCategory);
            bool isAcqProp = !isUnresolvedClass && _dataProvider.IsAcquisitionProperty(part.Property, classOrCategory);
            AcquisitionMode acqMode = isAcqProp ? _dataProvider.GetAcquisitionMode(part.Property, classOrCategory) : default(AcquisitionMode);
            bool acqSelectModeRequiresReadOnly = acqMode == AcquisitionMode.Select;
            // Select-mode acquisition and unresolved related classes only block editing. Disabling
            // the control through readOnly below also greys it out.
            bool forceReadOnly = readOnly || acqSelectModeRequiresReadOnly || isUnresolvedClass;

            System.Windows.Forms.Control ctrl;

            if (!string.IsNullOrEmpty(pickListName))
            {
                var comboRows = new List<PickListRow>();
                var picklistItems = _dataProvider.GetPickListItems(pickListName, classOrCategory);
                if (picklistItems != null)
                {
                    foreach (var pair in picklistItems)
                    {
                        string key = pair.Key ?? string.Empty;
                        string desc = pair.Value ?? string.Empty;
                        comboRows.Add(new PickListRow { Key = key, Description = desc });
                    }
                }

                var combo = new ComboBoxEdit();
                // The rows are kept on the repository item so the custom display-text handler can
                // find each key's description. The items themselves hold only the keys.
                combo.Properties.Tag = comboRows;
                foreach (var row in comboRows)
                {
                    combo.Properties.Items.Add(row.Key);
                }
                combo.Properties.CustomItemDisplayText += OnPickListComboBox_CustomItemDisplayText;
                WirePickListRestrictionPolicy(combo.Properties);
                // EditValue is set before the change handlers are attached, so the initial value
                // raises no change events.
                combo.EditValue = value;
                combo.Properties.ReadOnly = forceReadOnly;
                combo.EditValueChanged += OnTagPropertyValueChanged;
                combo.TextChanged += OnTagPropertyTextChanged;
                ctrl = combo;
            }
            else
            {
                var txt = new ButtonEdit();
                txt.Properties.Buttons.Clear();
                txt.Text = value;
                txt.Properties.ReadOnly = forceReadOnly;
                txt.EditValueChanged += OnTagPropertyValueChanged;
                txt.TextChanged += OnTagPropertyTextChanged;
                ctrl = txt;
            }

            // Unresolved related class: locked grey look plus an instructive tooltip.
            if (isUnresolvedClass && ctrl is BaseEdit unresolvedEdit)
            {
                unresolvedEdit.Properties.ReadOnly = true;
                unresolvedEdit.Properties.Appearance.BackColor = GetReadOnlyBackColor();
                unresolvedEdit.Properties.Appearance.Options.UseBackColor = true;
                unresolvedEdit.ToolTip = BuildUnresolvedRelatedClassTooltip(classOrCategory);
            }
            else if (readOnly && ctrl is BaseEdit baseEdit)
            {
                baseEdit.Enabled = false;
            }

            EditorButton acqButton = null;
            // The acquisition button is attached only to text editors; pick-list combos never get
            // one.
            if (isAcqProp && ctrl is ButtonEdit acqEdit)
                acqButton = AttachAcquisitionButton(acqEdit, part.Property, classOrCategory, acqMode, readOnly);

            bool numericFormatting = part.Formatting != null && part.Formatting.FormattingType == TagPartFormattingType.NumericOnly;
            bool autogenCounter = CanUseAutogenCounter(part);
            // Number-pick buttons are added only to editable text editors. A pick-list part with
            // numeric formatting gets none.
            if ((numericFormatting || autogenCounter) && !forceReadOnly && ctrl is ButtonEdit btnEditNumeric)
            {
                // The new editor's index is its position in group.PropertyEditors, taken before it
                // is added at the end of this method. The click handler relies on the list order
                // staying unchanged.
                int partIndex = group.PropertyEditors.Count;
                EditorButton btnSmallN = null;
                EditorButton btnLargeN = null;
                EditorButton btnAutogen = null;

                if (numericFormatting)
                {
                    btnSmallN = new EditorButton(ButtonPredefines.Glyph)
                    {
                        Image = PlantToolsResources.TagNumericLowestAvailable,
                        ToolTip = "Next available number"
                    };
                    btnLargeN = new EditorButton(ButtonPredefines.Glyph)
                    {
                        Image = PlantToolsResources.TagNumericMaxPlus1,
                        ToolTip = "Highest used number + 1"
                    };
                    btnEditNumeric.Properties.Buttons.Insert(0, btnSmallN);
                    btnEditNumeric.Properties.Buttons.Insert(1, btnLargeN);
                }

                if (autogenCounter)
                {
                    string genNameType = part.AutoGenPropertyType == AutoGenPropertyType.Drawing ? "drawing" : "project";
                    btnAutogen = new EditorButton(ButtonPredefines.Glyph)
                    {
                        Image = AutogenGlyph,
                        ToolTip = $"Next number from the {genNameType} auto generation property \"{part.AutoGenProperty}\""
                    };
                    // The autogen button goes after the two numeric buttons when they exist, and
                    // first otherwise.
                    btnEditNumeric.Properties.Buttons.Insert(numericFormatting ? 2 : 0, btnAutogen);
                }

                btnEditNumeric.ButtonClick += (s, e) =>
                {
                    if (e.Button == null)
                        return;

                    NumberPickMode mode;
                    if (e.Button == btnSmallN)
                        mode = NumberPickMode.LowestFree;
                    else if (e.Button == btnLargeN)
                        mode = NumberPickMode.MaxPlusOne;
                    else if (e.Button == btnAutogen)
                        mode = NumberPickMode.AutogenCounter;
                    else
                        return;

                    if (!TryPickNumberForPart(group, partIndex, mode, out string picked))
                        return;

                    SetEditorValue(btnEditNumeric, picked);
                    // The autogen value is remembered only when it came from the counter. Picking
                    // a number any other way clears it.
                    group.PropertyEditors[partIndex].AutogenIssuedValue = mode == NumberPickMode.AutogenCounter ? picked : null;
                    UpdateAllTagPreviews();
                };
            }

            var pe = new TagPropertyEditor
            {
                PropertyName = part.Property,
                ClassOrCategory = IsObjectPropertyPart(part) ? (part.ClassOrCategory ?? string.Empty) : string.Empty,
                TagPart = part,
                Editor = ctrl,
                AcqButton = acqButton,
                IsUnresolvedRelatedClass = isUnresolvedClass,
                OriginalAcquisitionMode = acqMode,
                CurrentAcquisitionMode = acqMode,
            };
            group.PropertyEditors.Add(pe);

            return ctrl;
        }

        /// <summary>
        /// Background colour for a read-only (Select / unresolved) editor, taken from the active skin
        /// when available, otherwise the stock control colour.
        /// </summary>
        /// <summary>
        /// A part read from a property of an object: the tagged object, or an object of a related
        /// class (the "Property" parts).
        /// </summary>
        private static bool IsObjectPropertyPart(TagPart part)
        {
            return part.TagPartType == TagPartType.TargetObject || part.TagPartType == TagPartType.OtherObject;
        }

        private static Color GetReadOnlyBackColor()
        {
            if (SkinColorHelper.TryGetSkinColors(out _, out Color skinControlBackColor, out _)
                && !skinControlBackColor.IsEmpty)
            {
                return skinControlBackColor;
            }

            return SystemColors.Control;
        }

        /// <summary>
        /// Background colour for an editable property editor, taken from the active skin when
        /// available, otherwise the stock editor colour.
        /// </summary>
        private static Color GetEditableBackColor()
        {
            if (SkinColorHelper.TryGetSkinColors(out Color skinBackColor, out _, out _)
                && !skinBackColor.IsEmpty)
            {
                return skinBackColor;
            }

            return SystemColors.Window;
        }

        /// <summary>
        /// Tooltip for an unresolved related-class editor: explains that the value can only be
        /// entered when an instance of the related class exists.
        /// </summary>
        private string BuildUnresolvedRelatedClassTooltip(string relatedClassName)
        {
            string relatedDisplayName = _dataProvider.GetRelatedClassDisplayName(relatedClassName) ?? relatedClassName;
            string typeDisplayName = _dataProvider.ClassDisplayName ?? _dataProvider.ClassName ?? string.Empty;
            return string.Format(PlantToolsResources.AssignTag_NoRelatedInstance, relatedDisplayName, typeDisplayName);
        }

        /// <summary>
        /// Builds one tag_format group control in the given TableLayoutPanel and returns the group
        /// </summary>
        private TagFormatGroup BuildOneTagFormatGroup(TagFormat tagFormat, TableLayoutPanel layout)
        {
            return _tagFormatHorizontal
                ? BuildOneTagFormatGroupHorizontal(tagFormat, layout)
                : BuildOneTagFormatGroupVertical(tagFormat, layout);
        }

        /// <summary>
        /// Builds one tag_format group control in the given TableLayoutPanel and returns the group
        /// </summary>
        private TagFormatGroup BuildOneTagFormatGroupVertical(TagFormat tagFormat, TableLayoutPanel layout)
        {
            var group = new TagFormatGroup { TagFormat = tagFormat };

            if (tagFormat == null)
            {
                return group;
            }

            var labelTag = new LabelControl { Text = "Tag:" };
            var editTag = new ButtonEdit { Properties = { ReadOnly = true } };
            editTag.Properties.Buttons.Clear();
            editTag.Properties.AutoHeight = false;
            // AutoHeight is off so the fixed height holds and matches the part editors below.
            editTag.Height = CollapsedGroupFallbackHeight;
            group.TagPreview = editTag;
            var warningBtn = new EditorButton(ButtonPredefines.Glyph)
            {
                Image = PlantToolsResources.SysIcon_Warning_16x16,
                IsLeft = false,
                Visible = false,
                ToolTip = PlantToolsResources.AssignTag_TagNotUnique,
            };
            editTag.Properties.Buttons.Add(warningBtn);
            group.TagWarningButton = warningBtn;
            
            int row = 0;
            layout.SuspendLayout();
            layout.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;
            layout.Dock = DockStyle.Fill;
            layout.AutoScroll = true;
            // The row count is an upper bound. Parts without a property are skipped and add no row
            // style.
            layout.RowCount = tagFormat.Parts.Count + 2;
            layout.RowStyles.Clear();
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            layout.Controls.Add(labelTag, 0, row);
            layout.Controls.Add(editTag, 1, row);
            editTag.Dock = DockStyle.Fill;

            row++;
            foreach (var part in tagFormat.Parts)
            {
                if (string.IsNullOrEmpty(part.Property))
                {
                    continue;
                }

                layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                string labelStr = BuildPartLabel(part);
                var lbl = new LabelControl { Text = labelStr + ":", AutoSizeMode = LabelAutoSizeMode.None, Dock = DockStyle.Fill };
                lbl.Appearance.TextOptions.VAlignment = VertAlignment.Center;
                lbl.Appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;
                lbl.ToolTip = labelStr;

                var ctrl = CreateTagPartEditor(part, group);
                ctrl.Dock = DockStyle.Fill;

                if (ctrl is BaseEdit be)
                {
                    be.Properties.AutoHeight = false;
                    be.Height = CollapsedGroupFallbackHeight;
                }

                layout.Controls.Add(lbl, 0, row);
                layout.Controls.Add(ctrl, 1, row);
                row++;
            }

            AdjustLabelColumnWidth(layout);
            SetVerticalOnlyScrolling(layout);
            // The handler is removed before it is added, so rebuilding the same layout never
            // subscribes it twice.
            layout.ClientSizeChanged -= OnScrollableLayout_ClientSizeChanged;
            layout.ClientSizeChanged += OnScrollableLayout_ClientSizeChanged;
            layout.ResumeLayout(true);

            return group;
        }

        /// <summary>
        /// Shrinks the label column (column 0) of a two-column tag-part layout to fit the widest
        /// label (plus padding), capped at 60 % of the layout's client width so the editors stay
        /// usable on very narrow panels.
        /// </summary>
        private static void AdjustLabelColumnWidth(TableLayoutPanel layout)
        {
            if (layout == null || layout.ColumnStyles.Count < 2)
                return;

            int maxLabelW = 0;
            // Only label controls in column 0 are measured – the parts editors sit in column 1.
            foreach (Control ctrl in layout.Controls)
            {
                if (ctrl is LabelControl lbl && layout.GetColumn(ctrl) == 0)
                {
                    Size size = lbl.CalcBestSize();

                    if (size.Width > maxLabelW)
                        maxLabelW = size.Width;
                }
            }

            // With no measurable labels the existing column style stays as it is.
            if (maxLabelW <= 0)
                return;

            // 8 pixels of padding are added. Example: a 100 px widest label on a 150 px-wide
            // client is capped to 90 px (60 %).
            int labelColW = maxLabelW + 8; // column padding

            int clientW = layout.ClientSize.Width;
            if (clientW > 0)
            {
                // The cap applies only once the layout has a positive width. Before that, the
                // label width is used uncapped.
                int maxLabelColW = (int)(clientW * 0.6f);

                if (maxLabelColW > 0 && labelColW > maxLabelColW)
                    labelColW = maxLabelColW;
            }

            layout.ColumnStyles[0] = new ColumnStyle(SizeType.Absolute, labelColW);
        }

        private void OnScrollableLayout_ClientSizeChanged(object sender, EventArgs e)
        {
            if (!(sender is TableLayoutPanel layout))
                return;

            AdjustLabelColumnWidth(layout);
            SetVerticalOnlyScrolling(layout);
        }

        /// <summary>
        /// Disable horizontal scrolling on the layout while keeping vertical AutoScroll: AutoScroll
        /// is switched off, the horizontal scroll settings are cleared, then AutoScroll is re-enabled.
        /// </summary>
        private void SetVerticalOnlyScrolling(TableLayoutPanel layout)
        {
            if (layout == null)
                return;

            /*While Additional Properties is expanded, its layout is scrolled
             by the overlay scrollbar and is left untouched here.*/
            if (layout == _additionalPropertiesLayout
                && _expandedGroup != null
                && ReferenceEquals(_expandedGroup, _grpAdditionalProperties))
            {
                return;
            }

            try
            {
                // The horizontal scrollbar settings are changed only while AutoScroll is off.
                // Turning AutoScroll back on afterwards keeps vertical scrolling but leaves
                // horizontal scrolling disabled.
                layout.AutoScroll = false;
                layout.HorizontalScroll.Enabled = false;
                layout.HorizontalScroll.Visible = false;
                layout.HorizontalScroll.Maximum = 0;
                layout.AutoScroll = true;
            }
            catch (Exception ex) { Log.Warn("SetVerticalOnlyScrolling: " + ex.Message); }
        }

        /// <summary>
        /// Enable a real, overlaid vertical scrollbar on the Additional Properties
        /// panel: resize the inner layout to its natural size, disable its native
        /// AutoScroll, and show a <see cref="DevExpress.XtraEditors.VScrollBar"/> anchored over the panel.
        /// Safe to call repeatedly – only adds/updates what is needed.
        /// </summary>
        private void EnableOverlayScrolling()
        {
            TableLayoutPanel layout = _additionalPropertiesLayout;
            GroupControl group = _grpAdditionalProperties;
            if (layout == null || group == null)
                return;

            try
            {
                // The content area is only captured while the layout is still docked. Once it has
                // been undocked and moved by scrolling, its Bounds no longer describe the visible
                // area, so the last captured rectangle is reused.
                if (layout.Dock == DockStyle.Fill)
                    _overlayContentArea = layout.Bounds;

                Rectangle content = _overlayContentArea;
                if (content.Width <= 0 || content.Height <= 0)
                    return; // skip until the control has been positioned

                // In edit mode one extra row is counted on top of the additional property editors.
                int naturalH = MeasuredContentHeight(layout, _additionalPropertyEditors.Count + (_editModeActive ? 1 : 0));

                bool needsScroll = naturalH > content.Height;

                // Native AutoScroll and docking are switched off before the bounds are set by
                // hand. Otherwise the layout would be resized back to the panel, or show a second
                // scrollbar.
                layout.AutoScroll = false;
                layout.AutoScrollMinSize = Size.Empty;
                layout.Dock = DockStyle.None;

                if (!needsScroll)
                {
                    RemoveOverlayScrollBar();
                    layout.Bounds = content;
                    return;
                }

                int scrollbarW = SystemInformation.VerticalScrollBarWidth;
                // The layout gets its full natural height, and its width is narrowed by the
                // scrollbar width so the overlay bar does not cover the editors. The width never
                // drops below 50 px.
                layout.SetBounds(content.X, content.Y,
                    Math.Max(50, content.Width - scrollbarW), naturalH);

                if (_overlayScrollBar == null)
                {
                    _overlayScrollBar = new DevExpress.XtraEditors.VScrollBar { TabStop = false };
                    _overlayScrollBar.Scroll += (s, e) => ScrollOverlayTo(e.NewValue);
                }

                _overlayScrollBar.Minimum = 0;
                _overlayScrollBar.Maximum = naturalH;
                _overlayScrollBar.SmallChange = 30;
                _overlayScrollBar.LargeChange = Math.Max(1, content.Height);
                // The scroll position resets to the top on every call, and layout.Bounds above
                // already puts the content at offset 0, so the two stay in step.
                _overlayScrollBar.Value = 0;
                _overlayScrollBar.Bounds = new Rectangle(
                    content.Right - scrollbarW, content.Y, scrollbarW, content.Height);

                // The scrollbar is created once and reused. It is moved to the group only when it
                // is not already there, so repeated calls do not add it twice.
                if (!ReferenceEquals(_overlayScrollBar.Parent, group))
                {
                    _overlayScrollBar.Parent?.Controls.Remove(_overlayScrollBar);
                    group.Controls.Add(_overlayScrollBar);
                }

                // The bar is brought to the front so it stays above the layout it overlaps.
                _overlayScrollBar.BringToFront();
            }
            catch (Exception ex)
            {
                Log.Warn("EnableOverlayScrolling: " + ex.Message);
            }
        }

        /// <summary>
        /// Restore the normal single-scrollbar behaviour: remove the overlay scrollbar, stretch
        /// the inner layout back to the full Additional Properties content area and let its native AutoScroll pick up the excess later if needed.
        /// </summary>
        private void DisableOverlayScrolling()
        {
            TableLayoutPanel layout = _additionalPropertiesLayout;
            if (layout == null)
                return;

            try
            {
                RemoveOverlayScrollBar();
                layout.Dock = DockStyle.Fill;
                SetVerticalOnlyScrolling(layout);
            }
            catch (Exception ex)
            {
                Log.Warn("DisableOverlayScrolling: " + ex.Message);
            }
        }

        private void RemoveOverlayScrollBar()
        {
            _overlayScrollBar?.Parent?.Controls.Remove(_overlayScrollBar);
        }

        /// <summary>
        /// Map an overlay scrollbar value (0..Max-LargeChange+1) to the inner layout's vertical position.
        /// </summary>
        private void ScrollOverlayTo(int value)
        {
            if (_overlayScrollBar == null || _additionalPropertiesLayout == null)
                return;

            // The highest reachable value is Maximum - LargeChange + 1, so the last visible page
            // ends exactly at the content's bottom. Example: naturalH 600 and a 200 px viewport
            // give a range of 0..401.
            int max = Math.Max(_overlayScrollBar.Minimum, _overlayScrollBar.Maximum - _overlayScrollBar.LargeChange + 1);

            if (value < _overlayScrollBar.Minimum) value = _overlayScrollBar.Minimum;
            if (value > max) value = max;
            if (_overlayScrollBar.Value != value)
                _overlayScrollBar.Value = value;

            // The layout is moved up by the scroll offset relative to the fixed content area, not
            // scrolled natively, because its own AutoScroll is off while the overlay is active.
            _additionalPropertiesLayout.Top = _overlayContentArea.Y - value;
        }

        /// <summary>
        /// Mouse-wheel interception – forward only while the <see cref="_grpAdditionalProperties"/>
        /// is the expanded group.
        /// </summary>
        private bool HandleOverlayWheel(ref System.Windows.Forms.Message m)
        {
            if (!ReferenceEquals(_expandedGroup, _grpAdditionalProperties))
                return false;

            if (_overlayScrollBar == null || _overlayScrollBar.Parent == null)
                return false;

            if (_grpAdditionalProperties == null || _grpAdditionalProperties.IsDisposed)
                return false;

            // Only respond if the wheel is targeted at this form.
            Control target = Control.FromChildHandle(m.HWnd);
            // A null target (a handle that is not a managed control) is still allowed through.
            // Only wheels aimed at a control of another top-level window are refused.
            if (target != null && !ReferenceEquals(target.TopLevelControl, this))
                return false;

            Rectangle screenRect = _grpAdditionalProperties.RectangleToScreen(_grpAdditionalProperties.ClientRectangle);

            // The cursor position, not the focus, decides whether the wheel scrolls the overlay.
            if (!screenRect.Contains(Cursor.Position))
                return false;

            // The wheel delta is the signed high word of WParam: the cast to short keeps its sign,
            // so a notch away from the user gives +120 and one toward the user gives -120.
            int delta = unchecked((short)((long)m.WParam >> 16));
            if (delta == 0)
                return false;

            int lines = Math.Max(1, SystemInformation.MouseWheelScrollLines);
            int step = _overlayScrollBar.SmallChange * lines;
            // A positive delta (wheel away from the user) lowers the value, so the content moves
            // up. Example: SmallChange 30 and 3 wheel lines give a step of 90 pixels per notch.
            ScrollOverlayTo(_overlayScrollBar.Value - Math.Sign(delta) * step);

            return true;
        }
    }
}
