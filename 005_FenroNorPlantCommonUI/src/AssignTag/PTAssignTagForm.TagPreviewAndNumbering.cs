using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantCommonUI.AssignTag;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantCommonUI.AssignTag
{
    /// <summary>
    /// Modal dialog to assign a tag number to the current selection.
    /// </summary>
    public partial class PTAssignTagForm : PlantToolsCommon.XtraFormWithHelpButton
    {
        #region Tag value formatting helpers

        /// <summary>
        /// Returns a display string for a tag-part value, accounting for its formatting type.
        /// For <see cref="TagPartFormattingType.NumericOnly"/> this delegates to
        /// <see cref="TagPartFormatting.ApplyValueFormatting"/>.
        /// For <see cref="TagPartFormattingType.TextOnly"/> the value is returned as is when it
        /// has at least as many characters as the format has letter positions (A, a);
        /// a shorter value gets a '?' appended as a visual placeholder.
        /// </summary>
        private static string FormatValueForTagPreview(string value, TagPartFormatting formatting)
        {
            if (formatting == null || string.IsNullOrEmpty(value))
            {
                return value;
            }

            if (formatting.FormattingType == TagPartFormattingType.NumericOnly)
            {
                return formatting.ApplyValueFormatting(value);
            }

            if (formatting.FormattingType == TagPartFormattingType.TextOnly)
            {
                var fmt = formatting.FormatString ?? string.Empty;
                // When a variable-length wildcard segment (*) is present the format is fully satisfied
                // by any number of characters; no '?' padding should occur.
                if (fmt.Contains('*'))
                {
                    return value;
                }

                // Count the letter positions (A, a) in the format string
                int digitCount = 0;
                foreach (var fc in fmt)
                {
                    if (fc == 'A' || fc == 'a') digitCount++;
                }

                if (value.Length >= digitCount)
                {
                    return value;
                }

                // Value is shorter than the format: append ? to indicate incomplete
                return value + "?";
            }

            return value;
        }

        /// <summary>
        /// Returns true if every character of <paramref name="value"/> is consistent with
        /// the format symbol at the same position:
        ///   A  — letters must be uppercase
        ///   a  — letters must be lowercase
        ///   N  — decimal digit (0-9)
        ///   other symbols are not checked.
        /// A '*' repeats the preceding symbol for the rest of the value.
        /// No formatting, an empty value or an empty format string always match.
        /// A value longer than the format (without '*') does not match; a value shorter
        /// than the format matches only when nothing but '*' remains in the format.
        /// </summary>
        private static bool IsValueMatchingFormat(string value, TagPartFormatting formatting)
        {
            if (formatting == null)
            {
                // No formatting defined at all — everything matches
                return true;
            }

            // Empty (or null) values are never flagged as non-matching.
            if (string.IsNullOrEmpty(value))
                return true;

            var fmt = formatting.FormatString ?? string.Empty;

            // If the format string is still empty, everything matches
            if (string.IsNullOrEmpty(fmt))
            {
                return true;
            }

            char currentStarChar = '\0'; // non-null while a * segment is active
            bool inStar = false;

            for (int i = 0; i < value.Length; i++)
            {
                char m;
                if (inStar)
                {
                    m = currentStarChar;
                }
                else if (i < fmt.Length)
                {
                    char fc = fmt[i];
                    if (fc == '*')
                    {
                        inStar = true;
                        // set currentStarChar and validate against the PRECEDING required char (not the star itself)
                        currentStarChar = i > 0 ? fmt[i - 1] : '\0';
                        m = currentStarChar;
                    }
                    else
                    {
                        m = fc;
                    }
                }
                else
                {
                    // Value is longer than mask — the user typed past the boundary
                    return false;
                }

                char c = value[i];

                switch (m)
                {
                    case 'A': // letters must be uppercase
                        if (char.IsLetter(c) && !char.IsUpper(c)) return false;
                        break;
                    case 'a': // letters must be lowercase
                        if (char.IsLetter(c) && !char.IsLower(c)) return false;
                        break;
                    case 'N': // decimal digit required
                        if (!char.IsDigit(c)) return false;
                        break;
                }
            }

            // A shortfall is non-matching unless only '*' remains in the format.
            if (value.Length < fmt.Length)
            {
                for (int i = value.Length; i < fmt.Length; i++)
                {
                    if (fmt[i] != '*') { return false; }
                }
            }

            return true;
        }

        private static bool IsNumericTagPart(TagPart part)
        {
            return part?.Formatting != null && part.Formatting.FormattingType == TagPartFormattingType.NumericOnly;
        }

        #endregion

        #region Acquisition helpers

        private DevExpress.XtraEditors.Controls.EditorButton AttachAcquisitionButton(ButtonEdit editor, string propertyName, PlantToolsCommon.AcquisitionMode initialMode, bool isReadOnly)
        {
            return AttachAcquisitionButton(editor, propertyName, string.Empty, initialMode, isReadOnly);
        }

        /// <summary>
        /// Attaches the acquisition glyph button to an editor. When isReadOnly is true the button
        /// is disabled and its click handler returns at once, so the mode can never be switched
        /// from this editor.
        /// </summary>
        private DevExpress.XtraEditors.Controls.EditorButton AttachAcquisitionButton(ButtonEdit editor, string propertyName, string classOrCategory, PlantToolsCommon.AcquisitionMode initialMode, bool isReadOnly)
        {
            var acquireImg = PlantToolResources.Resources.PlantToolsResources.AcquiringMode_Icon_16x16;
            var overrideImg = PlantToolResources.Resources.PlantToolsResources.OverrideMode_Icon_16x16;

            var acqButton = new DevExpress.XtraEditors.Controls.EditorButton(ButtonPredefines.Glyph)
            {
                Image = initialMode == AcquisitionMode.Acquire ? acquireImg : overrideImg,
                ToolTip = initialMode == AcquisitionMode.Acquire
                    ? PlantToolResources.Resources.PlantToolsResources.PropertiesPalette_Acquisition
                    : PlantToolResources.Resources.PlantToolsResources.PropertiesPalette_Override,
                Enabled = !isReadOnly
            };
            editor.Properties.Buttons.Add(acqButton);

            // Capture class (empty string for non-inherited properties such as TagName)
            string clsCapture = classOrCategory ?? string.Empty;

            // The handler closes over editor, acqButton and propertyName, so every editor keeps
            // its own button and menu. The handler ignores clicks on any other button of the same
            // editor.
            editor.ButtonClick += (s, e) =>
            {
                if (e.Button != acqButton || isReadOnly) return;

                var contextMenu = new ContextMenuStrip();
                var mnuAcquire = new System.Windows.Forms.ToolStripMenuItem(PlantToolResources.Resources.PlantToolsResources.AcquireMode)
                {
                    Image = acquireImg
                };
                var mnuOverride = new System.Windows.Forms.ToolStripMenuItem(PlantToolResources.Resources.PlantToolsResources.OverrideMode)
                {
                    Image = overrideImg
                };

                // The checked state comes from the provider on every open, not from the button
                // image, so the menu reflects the mode the provider holds even if the image is
                // stale.
                var currentMode = _dataProvider.GetAcquisitionMode(propertyName, clsCapture);
                mnuAcquire.Checked = currentMode == AcquisitionMode.Acquire;
                mnuOverride.Checked = currentMode == AcquisitionMode.Override;

                // Both menu items pass the same editor and button into ApplyAcquisitionMode, so a
                // choice always acts on the editor whose glyph was clicked.
                mnuAcquire.Click += (s2, e2) => ApplyAcquisitionMode(editor, acqButton, propertyName, AcquisitionMode.Acquire, acquireImg, overrideImg);
                mnuOverride.Click += (s2, e2) => ApplyAcquisitionMode(editor, acqButton, propertyName, AcquisitionMode.Override, acquireImg, overrideImg);

                contextMenu.Items.Add(mnuAcquire);
                contextMenu.Items.Add(mnuOverride);
                // A new ContextMenuStrip is built on every click and shown at the cursor position.
                contextMenu.Show(System.Windows.Forms.Cursor.Position);
            };

            return acqButton;
        }

        /// <summary>
        /// Applies the selected acquisition mode to the given editor: updates the button image
        /// and tooltip, sets read-only state, records the mode in the matching TagPropertyEditor,
        /// and propagates the mode to every other group that holds the same property.
        /// Also refreshes every tag preview, because the mode drives value computation.
        /// </summary>
        private void ApplyAcquisitionMode(
            ButtonEdit editor,
            DevExpress.XtraEditors.Controls.EditorButton acqButton,
            string propertyName,
            PlantToolsCommon.AcquisitionMode mode,
            Image acquireImg,
            Image overrideImg)
        {
            TagFormatGroup sourceGroup = null;
            TagPropertyEditor sourceTpe = null;

            // Finds the TagPropertyEditor that owns this editor. The outer loop stops on the first
            // match, so if the same editor appeared in two groups only the first would count as
            // the source.
            foreach (var fg in _tagFormatGroups)
            {
                foreach (var tpe in fg.PropertyEditors)
                {
                    if (tpe.Editor == editor)
                    {
                        sourceTpe = tpe;
                        sourceGroup = fg;
                        break;
                    }
                }
                if (sourceTpe != null) break;
            }

            // The editor may belong only to the additional property editors, which leaves
            // sourceTpe null. Then the class falls back to an empty string and nothing is
            // propagated to other groups.
            if (sourceTpe != null) sourceTpe.CurrentAcquisitionMode = mode;

            foreach (var apEditor in _additionalPropertyEditors)
            {
                if (apEditor.Editor == editor)
                {
                    apEditor.CurrentAcquisitionMode = mode;
                    break;
                }
            }

            // The class must be resolved before the value lookup, because the same property name
            // can exist on several classes with different values.
            string sourceClsCapture = sourceTpe?.ClassOrCategory ?? string.Empty;

            if (mode == PlantToolsCommon.AcquisitionMode.Acquire)
            {
                acqButton.Image = acquireImg;
                acqButton.ToolTip = PlantToolResources.Resources.PlantToolsResources.PropertiesPalette_Acquisition;
                // In Acquire mode the editor shows the acquired value and is always read-only. A
                // null value from the provider becomes an empty string.
                SetEditorValue(editor, _dataProvider.GetPropertyValue(propertyName, sourceClsCapture) ?? string.Empty);
                editor.Properties.ReadOnly = true;
            }
            else
            {
                acqButton.Image = overrideImg;
                acqButton.ToolTip = PlantToolResources.Resources.PlantToolsResources.PropertiesPalette_Override;
                // In Override mode editing is allowed unless the provider marks the property
                // read-only, so switching to Override never unlocks a read-only property.
                editor.Properties.ReadOnly = _dataProvider.IsPropertyReadOnly(propertyName, sourceClsCapture);
            }

            if (sourceGroup != null)
            {
                PropagateAcquisitionModeToOtherGroups(sourceGroup, propertyName, sourceTpe?.ClassOrCategory ?? string.Empty, mode);
            }

            // The tag previews depend on the editor values just changed, so they are refreshed
            // last, after the source group and the propagated groups are updated.
            UpdateAllTagPreviews();
        }

        /// <summary>
        /// Propagates an acquisition mode change for <paramref name="propertyName"/> (when that property is
        /// declared on <paramref name="classOrCategory"/>) to every TagPropertyEditor in every OTHER group
        /// that links to the SAME property AND the SAME class. The same property inherited from a property class
        /// appears in multiple groups that must all be updated when the mode changes.
        /// </summary>
        private void PropagateAcquisitionModeToOtherGroups(
            TagFormatGroup sourceGroup,
            string propertyName,
            string classOrCategory,
            PlantToolsCommon.AcquisitionMode newMode)
        {
            string clsCapture = classOrCategory ?? string.Empty;
            // Acquire always makes the other editors read-only. Override leaves them editable only
            // when the provider allows it, which matches the source editor.
            bool readOnly = _dataProvider.IsPropertyReadOnly(propertyName, clsCapture) || newMode == PlantToolsCommon.AcquisitionMode.Acquire;
            var acquireImg = PlantToolResources.Resources.PlantToolsResources.AcquiringMode_Icon_16x16;
            var overrideImg = PlantToolResources.Resources.PlantToolsResources.OverrideMode_Icon_16x16;

            foreach (var otherGroup in _tagFormatGroups)
            {
                if (otherGroup == sourceGroup)
                    continue;

                foreach (var otherTpe in otherGroup.PropertyEditors)
                {
                    // Ordinal comparison: property and class names must match exactly, including
                    // case.
                    if (!string.Equals(otherTpe.PropertyName, propertyName, StringComparison.Ordinal))
                        continue;
                    // Class MUST match: propagate only within the same class/category.
                    if (!string.Equals(otherTpe.ClassOrCategory ?? string.Empty, clsCapture, StringComparison.Ordinal))
                        continue;

                    // Non-grid mode.
                    otherTpe.CurrentAcquisitionMode = newMode;
                    // An editor can be both a standalone BaseEdit and a grid column, so both
                    // branches may run for the same TagPropertyEditor.
                    if (otherTpe.Editor is DevExpress.XtraEditors.BaseEdit beOtherEnv)
                    {
                        if (otherTpe.AcqButton != null)
                        {
                            otherTpe.AcqButton.Image = newMode == PlantToolsCommon.AcquisitionMode.Acquire ? acquireImg : overrideImg;
                            otherTpe.AcqButton.ToolTip = newMode == PlantToolsCommon.AcquisitionMode.Acquire
                                ? PlantToolResources.Resources.PlantToolsResources.PropertiesPalette_Acquisition
                                : PlantToolResources.Resources.PlantToolsResources.PropertiesPalette_Override;
                        }
                        beOtherEnv.Properties.ReadOnly = readOnly;
                    }

                    // Grid mode.
                    if (otherTpe.GridView != null && !string.IsNullOrEmpty(otherTpe.GridColumnFieldName))
                    {
                        // Update shared AcqCells cell info dictionary.
                        if (otherGroup.AcqCells != null &&
                            otherGroup.AcqCells.TryGetValue(otherTpe.GridColumnFieldName, out AcquisitionCellInfo cellInfo))
                        {
                            // AcqCells is shared per group keyed by grid field name. Updating it
                            // keeps the glyph drawn in the grid cells in step with the new mode.
                            cellInfo.CurrentMode = newMode;
                            if (cellInfo.AcqButton != null)
                            {
                                cellInfo.AcqButton.Image = newMode == PlantToolsCommon.AcquisitionMode.Acquire ? acquireImg : overrideImg;
                                cellInfo.AcqButton.ToolTip = newMode == PlantToolsCommon.AcquisitionMode.Acquire
                                    ? PlantToolResources.Resources.PlantToolsResources.PropertiesPalette_Acquisition
                                    : PlantToolResources.Resources.PlantToolsResources.PropertiesPalette_Override;
                            }
                        }

                        // Update the RepositoryItem to disable/enable text entry.
                        if (otherTpe.GridView.Columns[otherTpe.GridColumnFieldName]?.ColumnEdit is RepositoryItemButtonEdit idx)
                            idx.ReadOnly = readOnly;

                        // RefreshData makes the grid repaint cells whose read-only state and glyph
                        // changed.
                        otherTpe.GridView.RefreshData();
                    }

                    // Populate value when switching to Acquire.
                    if (newMode == PlantToolsCommon.AcquisitionMode.Acquire)
                    {
                        // Only Acquire overwrites the values of other groups. Switching to
                        // Override keeps whatever the editors already hold.
                        string acqVal = _dataProvider.GetPropertyValue(propertyName, clsCapture) ?? string.Empty;
                        SetTPEValue(otherTpe, acqVal);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Recomputes every tag preview and its uniqueness highlight, then refreshes the 3D conflict warning.
        /// </summary>
        private void UpdateAllTagPreviews()
        {
            foreach (TagFormatGroup group in _tagFormatGroups)
            {
                UpdateTagPreview(group);
            }
            UpdateP3DConflictLabel();
        }

        /// <summary>
        /// Shows or hides the 3D conflict warning.
        /// The warning is shown only when a provider implementing <see cref="IP3DTagConflictAware"/>
        /// reports that the currently computed TagValue of the primary tag format is already taken by a 3D object;
        /// the label text is refreshed with the conflicting tag on every call.
        /// </summary>
        private void UpdateP3DConflictLabel()
        {
            if (_p3dConflictLabel == null) return;

            bool conflict = false;
            string conflictingTag = null;

            // No warning is shown before uniqueness checks are ready or when the provider cannot
            // detect 3D conflicts.
            if (_uniquenessReady && _dataProvider is IP3DTagConflictAware p3dProvider)
            {
                string primaryFormat = _dataProvider.PrimaryTagFormatName ?? string.Empty;
                foreach (TagFormatGroup group in _tagFormatGroups)
                {
                    if (group?.TagFormat == null) continue;
                    string groupFormatName = group.TagFormat.Name ?? string.Empty;
                    // With no primary format name set, the first group that has a tag format is
                    // checked. Otherwise only the group whose format name matches, ignoring case,
                    // is checked.
                    if (!string.IsNullOrEmpty(primaryFormat) &&
                        !string.Equals(groupFormatName, primaryFormat, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    conflictingTag = ComputeTagValue(group);
                    // An empty tag is never reported as a conflict.
                    conflict = !string.IsNullOrEmpty(conflictingTag) &&
                               p3dProvider.WouldPrimaryTagConflictInP3D(conflictingTag);
                    // Only one group is ever checked, even when several groups share the primary
                    // format name.
                    break;
                }
            }

            if (conflict)
            {
                _p3dConflictLabel.Text = string.Format(
                    PlantToolResources.Resources.PlantToolsResources.AssignTag_P3DConflictWarning,
                    conflictingTag);
                // BringToFront runs only when the label turns visible, so repeated refreshes do
                // not reorder controls again.
                if (!_p3dConflictLabel.Visible)
                {
                    _p3dConflictLabel.Visible = true;
                    _p3dConflictLabel.BringToFront();
                }
            }
            else
            {
                if (_p3dConflictLabel.Visible)
                    _p3dConflictLabel.Visible = false;
            }
        }

        /// <summary>
        /// Recomputes the TagValue of <paramref name="group"/>, decides whether it is unique and updates
        /// either the tag preview with its warning button or the minimum width of the grid's Tag column.
        /// A value equal to the TagValue of another group is never unique.
        /// </summary>
        private void UpdateTagPreview(TagFormatGroup group)
        {
            if (group.TagFormat == null) return;
            if (group.TagPreview == null && group.HorizontalGridView == null)
            {
                return;
            }

            string tagValue = ComputeTagValue(group);

            // Uniqueness is not checked until _uniquenessReady is set. Until then no group is flagged.
            bool unique = !_uniquenessReady || _dataProvider.IsTagUnique(group.TagFormat?.Name, tagValue);

            // No group can be unique when another group with a tag format has the same TagValue.
            if (unique && !string.IsNullOrEmpty(tagValue))
            {
                foreach (var other in _tagFormatGroups)
                {
                    if (other == group) continue;
                    if (other.TagFormat == null) continue;
                    // This recomputes the other groups' values on every call, so a full refresh
                    // costs work that grows with the square of the group count.
                    if (string.Equals(ComputeTagValue(other), tagValue, StringComparison.Ordinal))
                    {
                        unique = false;
                        break;
                    }
                }
            }

            group.IsTagUnique = unique;

            // Update the Tag TextBox preview (single-row dialog path)
            if (group.TagPreview != null)
            {
                group.TagPreview.Text = tagValue;

                if (group.TagWarningButton != null)
                {
                    group.TagWarningButton.Visible = !group.IsTagUnique;
                }
            }
            else if (group.HorizontalGridView != default && group.HorizontalGridView != null)
            {
                // The minimum column width is computed from the measured text + the icon area,
                // so the marker follows the text.
                var tagColumn = group.HorizontalGridView.Columns["Tag"];
                if (tagColumn != null)
                {
                    var font = group.HorizontalGridView.Appearance.Row.GetFont() ?? Control.DefaultFont;
                    int textWidth = System.Windows.Forms.TextRenderer.MeasureText(tagValue ?? string.Empty, font).Width;
                    // 22 pixels are reserved for the warning marker only when the tag is not
                    // unique. Example: text 80 + icon 22 + 6 + 6 gives a width of 114.
                    int iconWidth = group.IsTagUnique ? 0 : 22;
                    int leftPadding = 6;
                    int rightPadding = 6;
                    int desiredWidth = leftPadding + textWidth + iconWidth + rightPadding;
                    // Minimum width keeps the cell visible even when the text is empty.
                    tagColumn.MinWidth = Math.Max(60, desiredWidth);
                }
                group.HorizontalGridView.RefreshData();
            }
        }

        /// <summary>
        /// Builds the TagValue from the parts in order: each property value (formatted), then its
        /// separator. A part with no property contributes only its separator. A property with no
        /// matching editor gives an empty value.
        /// </summary>
        private static string ComputeTagValue(TagFormatGroup group)
        {
            var sb = new StringBuilder();
            foreach (var part in group.TagFormat.Parts)
            {
                if (!string.IsNullOrEmpty(part.Property))
                {
                    var partValue = string.Empty;
                    bool isUnresolved = false;
                    var partClassOrCategory = part.ClassOrCategory ?? string.Empty;
                    foreach (var tpe in group.PropertyEditors)
                    {
                        // The editor must match both the property and its class, because the same
                        // property name may appear under several classes in one format.
                        if (tpe.PropertyName == part.Property && string.Equals(tpe.ClassOrCategory ?? string.Empty, partClassOrCategory, StringComparison.Ordinal))
                        {
                            isUnresolved = tpe.IsUnresolvedRelatedClass;
                            partValue = GetEditorStorageValue(tpe);
                            break;
                        }
                    }

                    if (isUnresolved)
                    {
                        // Render "?" — do NOT include the raw value.
                        partValue = "?";
                    }
                    else if (part.Formatting != null && !string.IsNullOrEmpty(partValue))
                    {
                        partValue = FormatValueForTagPreview(partValue, part.Formatting);
                    }

                    sb.Append(partValue);
                }

                sb.Append(part.Separator ?? string.Empty);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Counts 'N' positions only. This is the zero-padding width for generated numbers, unlike
        /// the 'A'/'a' count used in preview padding.
        /// </summary>
        private static int CountFormatDigits(string formatString)
        {
            if (string.IsNullOrEmpty(formatString)) return 0;
            int count = 0;
            foreach (var fc in formatString)
            {
                if (fc == 'N') count++;
            }
            return count;
        }

        private static string FormatNumber(int number, int minDigits)
        {
            // Example: number 7 with minDigits 3 gives "007". A number longer than minDigits is
            // never truncated, so 1234 with 3 stays "1234".
            if (minDigits <= 0) return number.ToString();
            return number.ToString().PadLeft(minDigits, '0');
        }

        /// <summary>
        /// Numbers already used by other tags for the part at <paramref name="partIndex"/>, filtered by
        /// the values of the group's other parts. The provider's global lookup is used first; when it
        /// returns nothing, the lookup falls back to the scope of the tag format's anchor class.
        /// </summary>
        private HashSet<int> GetUsedNumbersForPart(TagFormatGroup group, int partIndex)
        {
            if (group?.PropertyEditors == null || partIndex < 0 || partIndex >= group.PropertyEditors.Count)
            {
                return new HashSet<int>();
            }

            var tagFormatName = group.TagFormat?.Name;
            var otherPartFilters = CollectOtherPartFilters(group, partIndex);

            HashSet<int> fromScope = _dataProvider.GetUsedPartNumbersGlobal(tagFormatName, partIndex, otherPartFilters);
            // A non-null global result is used even when it is empty; only null triggers the scope
            // fallback.
            if (fromScope != null)
            {
                return fromScope;
            }

            // No global result: look up the numbers within the anchor class scope of the tag format.
            var propertyName = group.PropertyEditors[partIndex].PropertyName;
            // The fallback keys on the property of the editor at partIndex. That assumes the
            // editor index lines up with the tag part index.
            var tagFormatClass = _dataProvider.GetTagFormatAnchorClass(_dataProvider.ClassName, tagFormatName);
            return _dataProvider.GetUsedPartNumbersInScope(propertyName, tagFormatClass, otherPartFilters)
                   ?? new HashSet<int>();
        }

        /// <summary>
        /// The edited Tag Part's currently committed number, or 0 when nothing is
        /// committed yet (no known property, empty value or non-numeric value).
        /// </summary>
        private int GetSelfCommittedPartNumber(TagFormatGroup group, int partIndex)
        {
            if (group?.PropertyEditors == null || partIndex < 0 || partIndex >= group.PropertyEditors.Count)
            {
                return 0;
            }

            var tpe = group.PropertyEditors[partIndex];
            // The committed value comes from the provider, not from the editor, so unsaved edits
            // do not count.
            return int.TryParse(
                _dataProvider.GetPropertyValue(tpe.PropertyName, tpe.ClassOrCategory ?? string.Empty),
                out int committed)
                ? committed
                : 0;
        }

        /// <summary>
        /// Shared glyph for the numbering buttons (bitmap with the white background made
        /// transparent); null (no glyph drawn) when the resource is unavailable.
        /// </summary>
        private static Image AutogenGlyph
        {
            get
            {
                // The bitmap is built once and cached in a static field. Failure is not cached, so
                // a missing resource is looked up again on every access.
                if (_autogenGlyph == null)
                {
                    var bmp = PlantToolResources.Resources.PlantToolsResources.AutogenerateValueBmp;
                    if (bmp != null)
                    {
                        var glyph = new Bitmap(bmp);
                        // MakeTransparent works on the copy, so the shared resource bitmap itself
                        // is left unchanged.
                        glyph.MakeTransparent(Color.White);
                        _autogenGlyph = glyph;
                    }
                }
                return _autogenGlyph;
            }
        }

        /// <summary>
        /// True when the Tag Part is a text part that carries an autogenerate property reference
        /// (<see cref="TagPart.AutoGenPropertyType"/> set plus the target property name).
        /// </summary>
        private static bool IsAutogenBound(TagPart part)
        {
            // All four conditions are needed. A counter bound to a non-text part, or with no
            // target property, never counts as autogenerate-bound.
            return part != null
                && part.AutoGenPropertyType != AutoGenPropertyType.None
                && !string.IsNullOrEmpty(part.AutoGenProperty)
                && part.TagPartType == TagPartType.TargetObject;
        }

        /// <summary>
        /// True when the Tag Part is autogenerate-bound and the provider can resolve its counter
        /// (drawing-scoped or project-wide).
        /// </summary>
        private bool CanUseAutogenCounter(TagPart part)
        {
            int prefix, step;
            // The out values are discarded; only whether the counter resolves matters.
            return IsAutogenBound(part)
                   && _dataProvider.TryGetAutogenCounter(part.AutoGenProperty, part.AutoGenPropertyType == AutoGenPropertyType.Drawing, out prefix, out step);
        }

        /// <summary>
        /// Computes a number for part <paramref name="partIndex"/> of <paramref name="group"/>,
        /// padded to the part's count of 'N' format characters:
        /// <see cref="NumberPickMode.AutogenCounter"/> — the counter's prefix plus its step, continuing
        /// from the value already issued for this part while the editor still shows it;
        /// <see cref="NumberPickMode.LowestFree"/> — the lowest unused number, starting at 1;
        /// any other mode — one above the largest used number, or the part's own committed number
        /// when that is higher.
        /// Returns false when the part is not autogenerate-bound or its counter is not available.
        /// </summary>
        private bool TryPickNumberForPart(TagFormatGroup group, int partIndex, NumberPickMode mode, out string formattedValue)
        {
            formattedValue = null;
            if (group?.PropertyEditors == null || partIndex < 0 || partIndex >= group.PropertyEditors.Count)
            {
                return false;
            }

            var tpe = group.PropertyEditors[partIndex];
            var part = tpe.TagPart;
            // A part without formatting gives zero digits, so the number is not padded.
            int digits = CountFormatDigits(part?.Formatting?.FormatString);
            int number;

            if (mode == NumberPickMode.AutogenCounter)
            {
                if (!IsAutogenBound(part))
                {
                    return false;
                }
                bool drawingScoped = part.AutoGenPropertyType == AutoGenPropertyType.Drawing;

                int prefix, step;
                if (!_dataProvider.TryGetAutogenCounter(
                        part.AutoGenProperty,
                        drawingScoped,
                        out prefix,
                        out step))
                {
                    Log.Info($"autogen counter <{part.AutoGenProperty}> not available (drawingScoped={drawingScoped}).");
                    return false;
                }

                // A zero or negative step is forced to 1, so the proposal always moves forward.
                if (step <= 0)
                {
                    step = 1;
                }

                int proposed = prefix;
                // The issued value counts only while the editor still shows it unchanged. Example:
                // prefix 10, issued "12" still shown, step 1 gives 13; once the user edits the
                // value, 11 is proposed.
                if (!string.IsNullOrEmpty(tpe.AutogenIssuedValue)
                    && string.Equals(GetTPEValue(tpe), tpe.AutogenIssuedValue, StringComparison.Ordinal)
                    && int.TryParse(tpe.AutogenIssuedValue, out int issued)
                    && issued > proposed)
                {
                    proposed = issued;
                }
                number = proposed + step;
            }
            else
            {
                var used = GetUsedNumbersForPart(group, partIndex);
                if (mode == NumberPickMode.LowestFree)
                {
                    // Lowest number not used yet, starting at 1.
                    number = 1;
                    // The search stops at 100000, so when every number below that is used, 100000
                    // is returned even if it is taken.
                    while (number < 100000 && used.Contains(number))
                    {
                        number++;
                    }
                }
                else
                {
                    // One above the largest used number, unless the part's own committed number is higher.
                    int maxUsed = 0;
                    foreach (int usedNumber in used)
                    {
                        if (usedNumber > maxUsed)
                        {
                            maxUsed = usedNumber;
                        }
                    }
                    // An empty used set gives 1. Example: used {3, 8}, committed 5 gives 9;
                    // committed 12 gives 12.
                    number = maxUsed + 1;
                    int committed = GetSelfCommittedPartNumber(group, partIndex);
                    if (committed > number)
                    {
                        number = committed;
                    }
                }
            }

            // Padding follows the 'N' count. Example: 9 with format "NNN" gives "009".
            formattedValue = FormatNumber(number, digits);
            return true;
        }

        /// <summary>
        /// Fills every still-empty, editable, autogenerate-bound part with the next counter value and
        /// remembers the issued value. Acquired parts, unresolved related-class parts and read-only
        /// properties are skipped; existing values are never overwritten.
        /// </summary>
        private void PrefillAutogenParts()
        {
            foreach (var group in _tagFormatGroups)
            {
                if (group?.PropertyEditors == null) continue;
                for (int partIndex = 0; partIndex < group.PropertyEditors.Count; partIndex++)
                {
                    var tpe = group.PropertyEditors[partIndex];
                    if (tpe == null) continue;
                    if (!IsAutogenBound(tpe.TagPart) || tpe.IsUnresolvedRelatedClass) continue;
                    // Acquired values belong to the provider, so they are never prefilled.
                    if (tpe.CurrentAcquisitionMode == PlantToolsCommon.AcquisitionMode.Acquire) continue;

                    if (_dataProvider.IsPropertyReadOnly(tpe.PropertyName, tpe.ClassOrCategory ?? string.Empty))
                    {
                        continue;
                    }
                    // An existing value is never replaced, so reopening the dialog keeps what is
                    // already there.
                    if (!string.IsNullOrEmpty(GetTPEValue(tpe)))
                    {
                        continue;
                    }
                    if (TryPickNumberForPart(group, partIndex, NumberPickMode.AutogenCounter, out string proposed))
                    {
                        SetTPEValue(tpe, proposed);
                        // Recording the issued value lets AdvanceAutogenCounters later tell an
                        // untouched prefill from a user edit.
                        tpe.AutogenIssuedValue = proposed;
                    }
                }
            }
        }

        /// <summary>
        /// Advances the autogenerate counter for every autogenerate-bound part whose editor still
        /// holds the numeric value issued by <see cref="PrefillAutogenParts"/>. Errors are logged.
        /// </summary>
        private void AdvanceAutogenCounters()
        {
            foreach (var group in _tagFormatGroups)
            {
                if (group?.PropertyEditors == null) continue;

                foreach (var tpe in group.PropertyEditors)
                {
                    if (tpe == null) continue;
                    if (!IsAutogenBound(tpe.TagPart)) continue;

                    string currentValue = GetTPEValue(tpe);
                    // The counter advances only when the user kept the prefilled value exactly. An
                    // edited or cleared value, or a non-numeric one, leaves the counter alone.
                    if (!string.IsNullOrEmpty(tpe.AutogenIssuedValue)
                        && string.Equals(currentValue, tpe.AutogenIssuedValue, StringComparison.Ordinal)
                        && int.TryParse(currentValue, out int issued))
                    {
                        try
                        {
                            // One failing counter is logged and the loop goes on, so other
                            // counters still advance.
                            _dataProvider.AdvanceAutogenCounter(tpe.TagPart.AutoGenProperty, tpe.TagPart.AutoGenPropertyType == AutoGenPropertyType.Drawing, issued);
                        }
                        catch (Exception ex)
                        {
                            Log.Error($"advancing counter <{tpe.TagPart.AutoGenProperty}>: {ex.Message}", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Values of all OTHER parts of <paramref name="group"/> (except <paramref name="currentPartIndex"/>),
        /// keyed by property name. Related-class parts and empty values are left out.
        /// </summary>
        private IReadOnlyDictionary<string, string> CollectOtherPartFilters(TagFormatGroup group, int currentPartIndex)
        {
            var filters = new Dictionary<string, string>();
            if (group?.PropertyEditors == null)
            {
                return filters;
            }

            for (int i = 0; i < group.PropertyEditors.Count; i++)
            {
                if (i == currentPartIndex) continue;
                var other = group.PropertyEditors[i];
                if (other == null) continue;

                // Related-class parts are not used as filters.
                if (other.IsRelatedClassProperty)
                {
                    continue;
                }

                string value = GetEditorStorageValue(other);
                if (string.IsNullOrEmpty(value)) continue;

                // Keyed by property name only: two parts with the same property but different
                // classes overwrite each other, and the later one wins.
                filters[other.PropertyName] = value;
            }

            return filters;
        }

        /// <summary>
        /// Creates a property value editor: a combo box when the property has a pick list,
        /// otherwise a plain text box.
        /// </summary>
        private System.Windows.Forms.Control CreatePropertyValueEditor(string propertyName, string currentValue, bool readOnly)
        {
            return CreatePropertyValueEditor(propertyName, currentValue, readOnly, null);
        }

        /// <summary>
        /// Same as <see cref="CreatePropertyValueEditor(string,string,bool)"/>, but resolves the
        /// pick list within the explicitly given class.
        /// </summary>
        private System.Windows.Forms.Control CreatePropertyValueEditor(string propertyName, string currentValue, bool readOnly, string relatedClassName)
        {
            // A null class becomes an empty string, which is the same lookup the three-argument
            // overload makes.
            string cls = relatedClassName ?? string.Empty;
            string pickList = _dataProvider.GetPropertyPickListName(propertyName, cls);
            if (!string.IsNullOrEmpty(pickList))
            {
                // Pick-list combo: the items are the keys; the rows are kept for key/synonym resolution.
                var items = new List<PickListRow>();
                var pickItems = _dataProvider.GetPickListItems(pickList, cls);
                if (pickItems != null)
                {
                    foreach (var kv in pickItems)
                    {
                        items.Add(new PickListRow { Key = kv.Key ?? string.Empty, Description = kv.Value ?? string.Empty });
                    }
                }

                var combo = new DevExpress.XtraEditors.ComboBoxEdit();
                // The rows sit in Properties.Tag, so handlers that receive only the repository
                // item can still map display text back to keys.
                combo.Properties.Tag = items; // keep the matching table for key/synonym resolution
                foreach (var row in items)
                {
                    combo.Properties.Items.Add(row.Key);
                }
                combo.Properties.CustomItemDisplayText += OnPickListComboBox_CustomItemDisplayText;
                // Restrict input to the pick list.
                WirePickListRestrictionPolicy(combo.Properties);
                // The value is set after the restriction policy is wired, so it passes through the
                // restricted editor. A value missing from the list can still show as EditValue.
                combo.EditValue = currentValue ?? string.Empty;
                combo.Properties.ReadOnly = readOnly;
                return combo;
            }

            var te = new DevExpress.XtraEditors.ButtonEdit();
            // The button list is cleared so that the ButtonEdit looks like a text box until an
            // acquisition button is added.
            te.Properties.Buttons.Clear();
            te.Text = currentValue ?? string.Empty;
            te.Properties.ReadOnly = readOnly;
            return te;
        }

        // ------------------------------------------------------------------
        // Editor value helpers (ComboBox picklist vs. plain text entry)
        // ------------------------------------------------------------------
        private static void SetEditorValue(System.Windows.Forms.Control editor, string value)
        {
            if (editor is DevExpress.XtraEditors.ComboBoxEdit combo)
            {
                // Combos are set through EditValue so that the pick-list key is stored rather than
                // the display text.
                combo.EditValue = value;
            }
            else if (editor is DevExpress.XtraEditors.BaseEdit baseEdit)
            {
                baseEdit.Text = value;
            }
            else
            {
                editor.Text = value;
            }
        }

        private static string GetEditorValue(System.Windows.Forms.Control editor)
        {
            if (editor is DevExpress.XtraEditors.ComboBoxEdit combo)
            {
                var ev = combo.EditValue == null ? null : combo.EditValue.ToString();
                // EditValue wins over the display text, so a combo whose display text is a
                // description still returns its key.
                return ev ?? combo.Text ?? string.Empty;
            }
            if (editor is DevExpress.XtraEditors.BaseEdit baseEdit)
            {
                return baseEdit.Text ?? string.Empty;
            }
            return editor?.Text ?? string.Empty;
        }

        private static string GetEditorStorageValue(TagPropertyEditor tpe)
        {
            return GetTPEValue(tpe);
        }
    }
}
