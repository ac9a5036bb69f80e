/*
 * Builds, for one tag format, a single-row editable DevExpress grid whose first column shows the
 * computed tag and whose other columns hold each property part's value and each separator, in
 * format order, and wires the grid's handlers for colouring, the non-unique warning icon, live
 * preview, acquisition-mode switching and number picking. A committed edit in a property cell goes
 * to PropagateValueToOtherGroups, which copies the value into editors of other groups that share
 * the same property name and class. Before it copies, it sets the shared
 * _isPropagatingTagPropertyValue flag, so the change handlers skip propagating again while those
 * writes run. After each committed edit every group's grid is refreshed and the previews are
 * updated; keystroke handlers refresh colours and previews without propagating. Editors created
 * here have a null Editor and are identified by their grid view and column field name, so
 * FindEditor and ApplyFormatMismatchColor act only on editors that do have a Control set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantCommonUI.AssignTag
{
    public partial class PTAssignTagForm : FenroNor.PlantToolsCommon.XtraFormWithHelpButton
    {
        #region Helpers

        /// <summary>
        /// Renders one <paramref name="tagFormat"/> as a single-row DevExpress
        /// <see cref="GridControl"/>: a read-only Tag column showing the
        /// computed tag, followed by one column per property part and per
        /// separator, laid out left-to-right.
        ///
        /// The grid is exposed via the returned <see cref="TagFormatGroup"/>
        /// so the caller can walk its property editors when the tag is applied.
        /// </summary>
        private TagFormatGroup BuildOneTagFormatGroupHorizontal(TagFormat tagFormat, TableLayoutPanel layout)
        {
            // The group is created before the null check, so a caller always gets a group back;
            // for a null format only TagFormat is set and no grid is built.
            TagFormatGroup group = new TagFormatGroup {TagFormat = tagFormat};

            if (tagFormat == null)
            {
                return group;
            }

            // The layout is hidden here and not made visible again in this method; the grid built
            // below is added to the layout's parent when it has one.
            layout.Visible = false;

            // The Tag column holds an empty string; the text users see is computed each time it is
            // drawn, in the CustomColumnDisplayText handler.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Tag", typeof(string));

            // Records every generated column in format order, with its part, so the row fill,
            // column setup and width reset below walk the same sequence. A part with both a
            // property and a separator contributes two entries, the property first.
            List<(string fieldName, bool isProperty, TagPart part)> partFieldMap =
                new List<(string, bool, TagPart)>();
            int partIndex = 0;
            foreach (TagPart part in tagFormat.Parts)
            {
                if (!String.IsNullOrEmpty(part.Property))
                {
                    // partIndex advances only for property parts. A separator's field name takes
                    // the count of fields mapped before it. For parts A with separator "-"
                    // followed by B, the columns are Prop_0_A, Sep_1, Prop_1_B. The index keeps
                    // field names distinct when one property appears twice in a format.
                    string fieldName = $"Prop_{partIndex}_{part.Property}";
                    dataTable.Columns.Add(fieldName, typeof(string));
                    partFieldMap.Add((fieldName, true, part));
                    partIndex++;
                }
                // A separator is checked independently of the property, so a part can yield a
                // separator column alone, a property column alone, or both.
                if (!String.IsNullOrEmpty(part.Separator))
                {
                    string fieldName = $"Sep_{partFieldMap.Count}";
                    dataTable.Columns.Add(fieldName, typeof(string));
                    partFieldMap.Add((fieldName, false, part));
                }
            }

            // The table has exactly one row. The number-pick handler below writes to row index 0
            // on that basis.
            DataRow row = dataTable.NewRow();
            row["Tag"] = string.Empty;
            foreach (var map in partFieldMap)
            {
                if (map.isProperty)
                {
                    // Only OtherObject parts pass their class to the data provider; every other
                    // part type reads the value with an empty class.
                    string propClass = map.part.TagPartType
                                       == TagPartType.OtherObject
                        ? map.part.ClassOrCategory ?? string.Empty
                        : string.Empty;

                    // A null property value is stored as an empty string.
                    row[map.fieldName] =
                        _dataProvider.GetPropertyValue(map.part.Property,
                                                       propClass) ?? string.Empty;
                }
                else
                {
                    row[map.fieldName] = map.part.Separator;
                }
            }
            dataTable.Rows.Add(row);

            // Ordinal dictionary keyed by column field name, filled only for acquisition
            // properties. It is shared with the acquisition button handlers and
            // ApplyAcquisitionModeGridCell, which both receive it.
            Dictionary<string, AcquisitionCellInfo> acqCells =
                new Dictionary<string, AcquisitionCellInfo>(StringComparer.Ordinal);

            GridControl grid = new GridControl { Dock = DockStyle.Fill };
            GridView view = new GridView(grid);
            grid.MainView = view;

            view.OptionsView.ShowGroupPanel = false;
            view.OptionsView.ShowIndicator  = false;
            view.OptionsView.ShowAutoFilterRow = false;
            view.OptionsView.ShowColumnHeaders = true;
            // Buttons are always drawn, so the acquisition and number-pick buttons can be seen and
            // clicked without first opening the cell editor.
            view.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
            view.OptionsView.ColumnAutoWidth = true;

            view.OptionsBehavior.Editable = true;
            view.OptionsBehavior.ReadOnly = false;
            // The cell editor opens on mouse down, so a single click is enough to start typing.
            view.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDown;

            view.Appearance.Row.BackColor = GetEditableBackColor();
            view.Appearance.Row.Options.UseBackColor = true;

            view.OptionsCustomization.AllowFilter  = false;
            view.OptionsCustomization.AllowSort    = false;
            view.OptionsCustomization.AllowColumnMoving = false;
            view.OptionsCustomization.AllowQuickHideColumns = false;
            view.OptionsFilter.AllowFilterEditor = false;
            view.OptionsFilter.AllowColumnMRUFilterList = false;
            view.OptionsMenu.EnableColumnMenu = false;

            // Compact row height so the preview row stays a single short
            // strip and editors are roughly the height of a plain text box.
            view.RowHeight = CollapsedGroupFallbackHeight;

            // PopulateColumns creates one grid column per DataTable column, so the later lookups
            // by the field names built above find their columns.
            grid.ForceInitialize();
            grid.DataSource = dataTable;
            view.PopulateColumns();


            // The Tag column gets a read-only repository editor as well as a read-only column
            // option, so the computed text cannot be typed over.
            GridColumn tagCol = view.Columns["Tag"];
            if (tagCol != null)
            {
                tagCol.Caption = "Tag";
                tagCol.OptionsColumn.ReadOnly = true;
                tagCol.VisibleIndex = 0;
                RepositoryItemTextEdit tagItem = new RepositoryItemTextEdit
                {
                    ReadOnly = true
                };
                grid.RepositoryItems.Add(tagItem);
                tagCol.ColumnEdit = tagItem;
            }

            // These are stored on the group before any handler is attached, because the handlers
            // read them back from the captured group.
            group.HorizontalGridView = view;
            group.HorizontalDataTable = dataTable;
            group.AcqCells = acqCells;

            TagFormatGroup groupCapture = group;

            // The underlying Tag cell stays empty; each time it is painted, its text is recomputed
            // from the whole group by ComputeTagValue, so it follows edits in any column.
            view.CustomColumnDisplayText += (s, e) =>
            {
                if (e.Column != null && e.Column.FieldName == "Tag")
                {
                    e.DisplayText = ComputeTagValue(groupCapture);
                }
            };

            // Capture the group so the handlers below resolve the property
            // editors of this grid.
            TagFormatGroup groupCaptureForChange = group;

            // Handles committed values in property columns only; Tag and separator columns are
            // read-only. The source editor is found by a linear search on field name. Propagation
            // is skipped while the flag is set, but the refresh below still runs in that case.
            view.CellValueChanged += (s, e) =>
            {
                if (e.Column == null || !e.Column.FieldName.StartsWith("Prop_"))
                {
                    return;
                }

                if (!_isPropagatingTagPropertyValue)
                {
                    TagPropertyEditor sourceEditor = null;
                    foreach (TagPropertyEditor ed in groupCaptureForChange.PropertyEditors)
                    {
                        if (ed.GridColumnFieldName == e.Column.FieldName)
                        {
                            sourceEditor = ed;
                            break;
                        }
                    }
                    if (sourceEditor != null)
                    {
                        PropagateValueToOtherGroups(sourceEditor);
                    }
                }

                // Every group's grid is refreshed, not just this one, because propagation may have
                // written into other groups' tables and their Tag text is recomputed on redraw.
                foreach (TagFormatGroup tfg in _tagFormatGroups)
                {
                    tfg.HorizontalGridView?.RefreshData();
                }
                UpdateAllTagPreviews();
            };

            // Paint read-only and separator cells with the read-only back
            // colour; editable property cells use the editable back colour.
            Color clEditable = GetEditableBackColor();
            Color clReadOnly = GetReadOnlyBackColor();
            // Runs on each paint of each cell. The appearance is decided per call, so changes to
            // an editor's acquisition mode or value show on the next repaint without rebuilding
            // columns.
            view.RowCellStyle += (s, e) =>
            {
                if (e.Column == null)
                {
                    return;
                }
                if (e.Column.FieldName == "Tag" || e.Column.FieldName.StartsWith("Sep_"))
                {
                    e.Appearance.BackColor = clReadOnly;
                    return;
                }
                if (!e.Column.FieldName.StartsWith("Prop_"))
                {
                    return;
                }

                // Properties that are read-only in the schema, whose related class
                // failed to resolve, or whose acquisition mode is "Acquire" render
                // with the read-only background.
                TagPropertyEditor tpe = null;
                foreach (TagPropertyEditor ed in groupCaptureForChange.PropertyEditors)
                {
                    if (ed.GridColumnFieldName == e.Column.FieldName)
                    {
                        tpe = ed;
                        break;
                    }
                }
                if (tpe == null)
                {
                    return;
                }
                // The mode is read from the editor's CurrentAcquisitionMode at paint time, not
                // from the mode captured when the column was built. A property that is not
                // read-only but is in Acquire mode therefore still paints with the read-only
                // colour.
                bool isReadOnly =
                    tpe.IsUnresolvedRelatedClass
                    || _dataProvider.IsPropertyReadOnly(tpe.PropertyName,
                                                        tpe.ClassOrCategory ?? string.Empty);
                bool isAcquireMode =
                    tpe.CurrentAcquisitionMode == AcquisitionMode.Acquire;
                e.Appearance.BackColor =
                    isReadOnly || isAcquireMode ? clReadOnly : clEditable;

                // This gives grid cells the red text for format mismatches that
                // ApplyFormatMismatchColor gives to stand-alone editors, which it skips when
                // Editor is null.
                if (!IsValueMatchingFormat(GetTPEValue(tpe), tpe.TagPart?.Formatting))
                {
                    e.Appearance.ForeColor = Color.Red;
                }
            };

            // The warning image is fetched once per grid and reused on every paint.
            Image warnImg = PlantToolsResources.SysIcon_Warning_16x16;

            // For a unique tag the grid draws the cell normally and the stored icon bounds are
            // cleared, so the tooltip handler finds nothing to hover. Otherwise the default
            // content is drawn first and Handled is set so the grid does not repaint over the
            // icon.
            view.CustomDrawCell += (s, e) =>
            {
                if (e.Column == null || e.Column.FieldName != "Tag")
                {
                    return;
                }
                if (groupCapture.IsTagUnique)
                {
                    groupCapture.TagWarningIconBounds = Rectangle.Empty;
                    return;
                }

                e.DefaultDraw();
                e.Handled = true;

                // Draw warning icon at the right side of the cell, inset slightly
                // from the edge so it is not clipped by the column border.
                if (warnImg == null)
                {
                    return;
                }
                // Example: a cell with Right 200, Top 10 and Height 24, and a 16x16 icon, gives
                // iconX = 200 - 16 - 3 = 181 and iconY = 10 + (24 - 16) / 2 = 14.
                int iconW = warnImg.Width;
                int iconH = warnImg.Height;
                int iconX = e.Bounds.Right - iconW - 3;
                int iconY = e.Bounds.Top + (e.Bounds.Height - iconH) / 2;
                e.Graphics.DrawImage(warnImg, iconX, iconY, iconW, iconH);

                // Store bounds in grid coordinate space so the tooltip handler
                // below can compare against ControlMousePosition.
                groupCapture.TagWarningIconBounds = new Rectangle(iconX, iconY, iconW, iconH);
            };

            // Tooltip shown when hovering over the warning icon painted above.
            DevExpress.Utils.ToolTipController warnTooltipCtrl =
                new DevExpress.Utils.ToolTipController();
            grid.ToolTipController = warnTooltipCtrl;
            // A tooltip is supplied only when all of these hold: the event comes from this grid,
            // the tag is not unique, icon bounds were recorded, and the mouse is inside them. In
            // every other case e.Info is left unset.
            warnTooltipCtrl.GetActiveObjectInfo +=
                (s, e) =>
                {
                    if (e.SelectedControl != grid)
                    {
                        return;
                    }
                    if (groupCapture.IsTagUnique)
                    {
                        return;
                    }
                    Rectangle iconRect = groupCapture.TagWarningIconBounds;
                    if (iconRect.IsEmpty)
                    {
                        return;
                    }
                    // Both the icon rect and ControlMousePosition are in the
                    // same coordinate space, so a bounds check is accurate.
                    if (!iconRect.Contains(e.ControlMousePosition))
                    {
                        return;
                    }

                    // The first argument is the object key the controller uses to tell this
                    // tooltip target apart; the text comes from resources.
                    DevExpress.Utils.ToolTipControlInfo info =
                        new DevExpress.Utils.ToolTipControlInfo(
                            "TagWarningIcon",
                            PlantToolsResources.AssignTag_TagNotUnique);
                    e.Info = info;
                };

            // Live refresh of colours and previews while typing in a cell editor.
            EventHandler liveRefresh = (s2, e2) =>
            {
                // Writes made by propagation do not trigger another live refresh.
                if (_isPropagatingTagPropertyValue)
                {
                    return;
                }
                // PostEditor pushes the editor's uncommitted text into the data row, so the colour
                // and preview refreshes that follow read what is being typed.
                view.PostEditor();
                RefreshAllFormatColors();
                UpdateAllTagPreviews();
            };

            // The grid's ActiveEditor is the control that raises TextChanged while typing.
            // Removing the handler before adding it keeps it from being attached twice when the
            // same editor instance is shown again.
            view.ShownEditor += (s, e) =>
            {
                BaseEdit activeEditor = view.ActiveEditor;
                if (activeEditor != null)
                {
                    activeEditor.TextChanged -= liveRefresh;
                    activeEditor.TextChanged += liveRefresh;
                }
            };

            if (layout.Parent != null)
            {
                layout.Parent.Controls.Add(grid);
            }
            else
            {
                layout.Controls.Add(grid);
            }

            // A second lookup of the Tag column gives its cells the read-only back colour through
            // column appearance, in addition to the RowCellStyle handler.
            GridColumn tagColAppearance = view.Columns["Tag"];
            if (tagColAppearance != null)
            {
                tagColAppearance.Caption = "Tag";
                tagColAppearance.AppearanceCell.BackColor = GetReadOnlyBackColor();
                tagColAppearance.AppearanceCell.Options.UseBackColor = true;
            }

            // Starts at 1 because the Tag column holds index 0, so every other column follows
            // partFieldMap order.
            int visibleIndex = 1;
            foreach (var map in partFieldMap)
            {
                GridColumn col = view.Columns[map.fieldName];
                if (col == null)
                {
                    continue;
                }
                col.VisibleIndex = visibleIndex++;

                // Separator columns are fixed at 22 pixels, centred, read-only and not editable,
                // each with its own read-only text editor.
                if (!map.isProperty)
                {
                    col.Caption = string.Empty;
                    col.Width = 22;
                    col.MinWidth = 22;
                    col.MaxWidth = 22;
                    col.OptionsColumn.ReadOnly = true;
                    col.OptionsColumn.AllowEdit = false;
                    col.OptionsColumn.FixedWidth = true;
                    col.OptionsColumn.AllowSize = false;
                    col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
                    col.AppearanceCell.BackColor = GetReadOnlyBackColor();
                    col.AppearanceCell.Options.UseBackColor = true;
                    RepositoryItemTextEdit sepItem = new RepositoryItemTextEdit
                    {
                        ReadOnly = true
                    };
                    grid.RepositoryItems.Add(sepItem);
                    col.ColumnEdit = sepItem;
                    continue;
                }

                string propName = map.part.Property;
                string propClass = map.part.ClassOrCategory ?? string.Empty;
                col.Caption = BuildPartLabel(map.part);

                // A part counts as unresolved only when it is OtherObject, has a non-empty class,
                // and that class is in _unresolvedRelatedClasses.
                bool isUnresolved =
                    map.part.TagPartType == TagPartType.OtherObject
                    && !string.IsNullOrEmpty(propClass)
                    && _unresolvedRelatedClasses.Contains(propClass);
                // An unresolved part is always read-only and never treated as an acquisition
                // property. isLocked makes the editor read-only for schema read-only and Acquire
                // mode alike. Example: a writable property in Acquire mode is locked, but its
                // acquisition button stays enabled so it can be switched back to Override.
                bool isReadOnly = _dataProvider.IsPropertyReadOnly(propName, propClass) || isUnresolved;
                bool isAcquisition = !isUnresolved && _dataProvider.IsAcquisitionProperty(propName, propClass);
                AcquisitionMode mode = isAcquisition
                    ? _dataProvider.GetAcquisitionMode(propName, propClass)
                    : AcquisitionMode.None;
                bool isAcquireMode = mode == AcquisitionMode.Acquire;
                bool isLocked = isReadOnly || isAcquireMode;

                RepositoryItemButtonEdit editItem;
                // A non-empty pick-list name selects the pick-list editor. Its Items hold only the
                // keys, so the cell stores a key, while the key and description rows go into Tag
                // for the display-text handler. A null item list leaves the list empty.
                string pickListName = _dataProvider.GetPropertyPickListName(propName, propClass);
                if (!string.IsNullOrEmpty(pickListName))
                {
                    RepositoryItemPTPickListEdit pickItem = new RepositoryItemPTPickListEdit();
                    List<PickListRow> pickRows = new List<PickListRow>();
                    List<KeyValuePair<string, string>> pickItems =
                        _dataProvider.GetPickListItems(pickListName, propClass);
                    if (pickItems != null)
                    {
                        foreach (KeyValuePair<string, string> pickEntry in pickItems)
                        {
                            pickRows.Add(new PickListRow
                            {
                                Key = pickEntry.Key ?? string.Empty,
                                Description = pickEntry.Value ?? string.Empty
                            });
                        }
                    }
                    pickItem.Tag = pickRows;
                    foreach (PickListRow pickRow in pickRows)
                    {
                        pickItem.Items.Add(pickRow.Key);
                    }
                    pickItem.CustomItemDisplayText += OnPickListComboBox_CustomItemDisplayText;
                    WirePickListRestrictionPolicy(pickItem);
                    editItem = pickItem;
                }
                else
                {
                    // The default button of a new button edit is removed, so only the buttons
                    // added below appear.
                    editItem = new RepositoryItemButtonEdit();
                    editItem.Buttons.Clear();
                }
                editItem.ReadOnly = isLocked;
                grid.RepositoryItems.Add(editItem);
                col.ColumnEdit = editItem;

                // The acquisition button is tagged "acquisitionMode" so both ButtonClick handlers
                // on this editor can tell it apart from the number-pick buttons.
                if (isAcquisition)
                {
                    Image acquireImgCell = PlantToolsResources.AcquiringMode_Icon_16x16;
                    Image overrideImgCell = PlantToolsResources.OverrideMode_Icon_16x16;
                    EditorButton acqButton = new EditorButton(ButtonPredefines.Glyph)
                    {
                        Image = isAcquireMode ? acquireImgCell : overrideImgCell,
                        ToolTip = isAcquireMode
                            ? PlantToolsResources.PropertiesPalette_Acquisition
                            : PlantToolsResources.PropertiesPalette_Override,
                        Enabled = !isReadOnly,
                        Tag = "acquisitionMode"
                    };
                    editItem.Buttons.Add(acqButton);
                    // The entry holds the current mode and the button, and acqCells is passed to
                    // ApplyAcquisitionModeGridCell when a mode is chosen from the menu.
                    acqCells[map.fieldName] = new AcquisitionCellInfo
                    {
                        PropertyName = propName,
                        CurrentMode = mode,
                        IsReadOnly = isReadOnly,
                        AcqButton = acqButton
                    };

                    string propNameCapture = propName;
                    string fieldNameCapture = map.fieldName;
                    string propClassCapture = propClass;
                    // Captured locals pin this column's property, class and field name for the
                    // handler; isReadOnly is also captured, so a read-only column ignores clicks
                    // even though its button is disabled.
                    editItem.ButtonClick += (s, e) =>
                    {
                        if (isReadOnly)
                        {
                            return;
                        }
                        string buttonTag = e.Button?.Tag as string;
                        if (buttonTag == null || buttonTag != "acquisitionMode")
                        {
                            return;
                        }

                        // A new context menu is built on every click and shown at the cursor. The
                        // checked item reflects the mode stored in acqCells, falling back to the
                        // data provider when the field has no entry.
                        ContextMenuStrip menu = new ContextMenuStrip();
                        ToolStripMenuItem acquireItem =
                            new ToolStripMenuItem(PlantToolsResources.AcquireMode) { Image = acquireImgCell };
                        ToolStripMenuItem overrideItem =
                            new ToolStripMenuItem(PlantToolsResources.OverrideMode) { Image = overrideImgCell };

                        AcquisitionMode currentMode =
                            acqCells.TryGetValue(fieldNameCapture, out AcquisitionCellInfo cellInfo)
                                ? cellInfo.CurrentMode
                                : _dataProvider.GetAcquisitionMode(propNameCapture, propClassCapture);
                        acquireItem.Checked = currentMode == AcquisitionMode.Acquire;
                        overrideItem.Checked = currentMode == AcquisitionMode.Override;

                        acquireItem.Click += (s2, e2) =>
                            ApplyAcquisitionModeGridCell(view, acqCells, fieldNameCapture, AcquisitionMode.Acquire);
                        overrideItem.Click += (s2, e2) =>
                            ApplyAcquisitionModeGridCell(view, acqCells, fieldNameCapture, AcquisitionMode.Override);

                        menu.Items.Add(acquireItem);
                        menu.Items.Add(overrideItem);
                        menu.Show(Cursor.Position);
                    };
                }

                // Number buttons are added only when the column is not locked, so an Acquire-mode
                // or read-only property never shows them.
                bool isNumericFormat = map.part.Formatting != null
                    && map.part.Formatting.FormattingType == TagPartFormattingType.NumericOnly;
                bool canAutogen = CanUseAutogenCounter(map.part);
                if ((isNumericFormat || canAutogen) && !isLocked)
                {
                    string fnCapture = map.fieldName;
                    if (isNumericFormat)
                    {
                        EditorButton lowestButton = new EditorButton(ButtonPredefines.Glyph)
                        {
                            Image = PlantToolsResources.TagNumericLowestAvailable,
                            ToolTip = "Next available number",
                            Tag = "lowestFreeNumber"
                        };
                        EditorButton maxButton = new EditorButton(ButtonPredefines.Glyph)
                        {
                            Image = PlantToolsResources.TagNumericMaxPlus1,
                            ToolTip = "Highest used number + 1",
                            Tag = "maxNumberPlusOne"
                        };
                        // The number buttons are inserted ahead of any acquisition button that was
                        // already added. Example: a numeric part with autogen and acquisition
                        // shows lowest-free, max+1, autogen, then acquisition; a non-numeric
                        // autogen part puts autogen at index 0.
                        editItem.Buttons.Insert(0, lowestButton);
                        editItem.Buttons.Insert(1, maxButton);
                    }
                    if (canAutogen)
                    {
                        string scope = map.part.AutoGenPropertyType == AutoGenPropertyType.Drawing
                            ? "drawing"
                            : "project";
                        EditorButton autogenButton = new EditorButton(ButtonPredefines.Glyph)
                        {
                            Image = AutogenGlyph,
                            ToolTip = $"Next number from the {scope} auto generation property \"{map.part.AutoGenProperty}\"",
                            Tag = "autogenCounter"
                        };
                        editItem.Buttons.Insert(isNumericFormat ? 2 : 0, autogenButton);
                    }

                    // A second ButtonClick handler on the same editor. It returns for any tag it
                    // does not know, including "acquisitionMode", which the handler above deals
                    // with.
                    editItem.ButtonClick += (s, e) =>
                    {
                        string buttonTag = e.Button?.Tag as string;
                        NumberPickMode pickMode;
                        if (buttonTag == "lowestFreeNumber")
                        {
                            pickMode = NumberPickMode.LowestFree;
                        }
                        else if (buttonTag == "maxNumberPlusOne")
                        {
                            pickMode = NumberPickMode.MaxPlusOne;
                        }
                        else if (buttonTag == "autogenCounter")
                        {
                            pickMode = NumberPickMode.AutogenCounter;
                        }
                        else
                        {
                            return;
                        }

                        // The editor is looked up by field name at click time; it is added to
                        // PropertyEditors at the end of this loop iteration, so it exists by the
                        // time a user can click.
                        int editorIndex = group.PropertyEditors.FindIndex(t => t.GridColumnFieldName == fnCapture);
                        if (editorIndex < 0)
                        {
                            return;
                        }
                        // A picked value is written to the only row. AutogenIssuedValue keeps the
                        // value only when it came from the autogen counter and is cleared for the
                        // other two modes.
                        if (TryPickNumberForPart(group, editorIndex, pickMode, out string picked))
                        {
                            view.SetRowCellValue(0, fnCapture, picked);
                            group.PropertyEditors[editorIndex].AutogenIssuedValue =
                                pickMode == NumberPickMode.AutogenCounter ? picked : null;
                            UpdateAllTagPreviews();
                        }
                    };
                }

                // Read-only columns also get the read-only back colour through column appearance,
                // on top of the repository editor's ReadOnly flag.
                if (isReadOnly)
                {
                    col.OptionsColumn.ReadOnly = true;
                    col.AppearanceCell.BackColor = GetReadOnlyBackColor();
                    col.AppearanceCell.Options.UseBackColor = true;
                }
                // Unresolved columns cannot open an editor at all, and the header tooltip explains
                // which related class failed to resolve.
                if (isUnresolved)
                {
                    col.OptionsColumn.AllowEdit = false;
                    col.ToolTip = BuildUnresolvedRelatedClassTooltip(propClass);
                }

                // The editor's class is empty unless the part is OtherObject, matching the class
                // used when the cell value was read. PropagateValueToOtherGroups matches editors
                // on this class and the property name.
                string editorClass = map.part.TagPartType == TagPartType.OtherObject
                    ? map.part.ClassOrCategory ?? string.Empty
                    : string.Empty;

                // Editor is null for grid-based editors; GridView and GridColumnFieldName identify
                // the cell instead. The original and current acquisition modes start equal.
                group.PropertyEditors.Add(new TagPropertyEditor
                {
                    PropertyName = propName,
                    ClassOrCategory = editorClass,
                    TagPart = map.part,
                    Editor = null,
                    GridView = view,
                    GridColumnFieldName = map.fieldName,
                    IsUnresolvedRelatedClass = isUnresolved,
                    OriginalAcquisitionMode = mode,
                    CurrentAcquisitionMode = mode
                });
            }

            // BestFitColumns sizes columns to their content, and the loop then sets separator
            // columns back to 22 pixels.
            view.BestFitColumns();
            foreach (var map in partFieldMap)
            {
                if (map.isProperty)
                {
                    continue;
                }
                GridColumn sepCol = view.Columns[map.fieldName];
                if (sepCol != null)
                {
                    sepCol.Width = 22;
                }
            }

            // The grid area outside the single row uses the read-only back colour.
            view.Appearance.Empty.BackColor = GetReadOnlyBackColor();
            view.Appearance.Empty.Options.UseBackColor = true;

            return group;
        }

        #endregion

        #region Tag property editor value-changed / text-changed handlers

        /// <summary>
        /// Fires when any tag-property editor's value commits (edit accepted,
        /// drop-down selection, Enter, or focus leaving).  Syncs the changed
        /// value to any other group that shares the same property + class,
        /// refreshes all red/black format-match colours, and updates all
        /// read-only previews.
        /// </summary>
        private void OnTagPropertyValueChanged(object sender, EventArgs e)
        {
            // While PropagateValueToOtherGroups is writing to other editors, their value changes
            // are not treated as new source edits; the flag stays set for the whole propagation.
            if (_isPropagatingTagPropertyValue)
            {
                return;
            }

            // FindEditor matches only editors whose Editor is the sending control; grid-cell
            // editors have a null Editor and are handled by the grid's CellValueChanged handler
            // instead.
            TagPropertyEditor source = FindEditor(sender as Control);
            if (source != null)
            {
                PropagateValueToOtherGroups(source);
            }

            RefreshAllFormatColors();
            UpdateAllTagPreviews();
        }

        /// <summary>
        /// Fires on every keystroke in a tag-property editor.  Refreshes
        /// format-match colours and read-only previews without doing any
        /// propagation (propagation requires a committed value, handled by
        /// <see cref="OnTagPropertyValueChanged"/>).
        /// </summary>
        private void OnTagPropertyTextChanged(object sender, EventArgs e)
        {
            // Skipped during propagation for the same reason as the committed-value handler; no
            // propagation happens here.
            if (_isPropagatingTagPropertyValue)
            {
                return;
            }
            RefreshAllFormatColors();
            UpdateAllTagPreviews();
        }

        /// <summary>
        /// Finds the <see cref="TagPropertyEditor"/> whose <see cref="TagPropertyEditor.Editor"/>
        /// matches <paramref name="editor"/> across all groups.
        /// </summary>
        private TagPropertyEditor FindEditor(Control editor)
        {
            // A null control returns null. Otherwise the first editor found by reference equality
            // across all groups is returned, or null when none matches.
            if (editor == null)
            {
                return null;
            }
            foreach (TagFormatGroup grp in _tagFormatGroups)
            {
                foreach (TagPropertyEditor tpe in grp.PropertyEditors)
                {
                    if (ReferenceEquals(tpe.Editor, editor))
                    {
                        return tpe;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Cross-group value propagation

        /// <summary>
        /// Pushes <paramref name="source"/>'s current value to every other
        /// <see cref="TagPropertyEditor"/> that shares the same property name
        /// and related-item class.  Numeric values are reformatted to the
        /// digit width of the target part.  Guards against infinite recursion
        /// with <see cref="_isPropagatingTagPropertyValue"/>.
        /// </summary>
        private void PropagateValueToOtherGroups(TagPropertyEditor source)
        {
            // A null value is treated as empty. The integer parse uses the invariant culture and
            // the Integer style, so "007" parses as 7 and a leading sign is accepted, while "12a"
            // fails and is copied as text.
            string value     = GetTPEValue(source) ?? string.Empty;
            bool   isNumeric = int.TryParse(value,
                               System.Globalization.NumberStyles.Integer,
                               System.Globalization.CultureInfo.InvariantCulture,
                               out int parsedValue);

            // The flag is reset in finally, so an exception thrown while writing to another editor
            // does not leave propagation permanently blocked.
            _isPropagatingTagPropertyValue = true;
            try
            {
                string sourceClass = source.ClassOrCategory ?? string.Empty;

                foreach (TagFormatGroup grp in _tagFormatGroups)
                {
                    foreach (TagPropertyEditor other in grp.PropertyEditors)
                    {
                        // A target must be a different editor with the same property name and the
                        // same class under ordinal comparison, with a null class counted as empty.
                        if (ReferenceEquals(other, source))
                        {
                            continue;
                        }
                        if (!string.Equals(other.PropertyName, source.PropertyName,
                                           StringComparison.Ordinal))
                        {
                            continue;
                        }
                        if (!string.Equals(other.ClassOrCategory ?? string.Empty,
                                           sourceClass, StringComparison.Ordinal))
                        {
                            continue;
                        }
                        string toWrite;
                        // The number is reformatted only when the source value parses and the
                        // target part is numeric. The width comes from counting digits in the
                        // target part's own format string, so one number can appear at different
                        // widths in different formats.
                        if (isNumeric && IsNumericTagPart(other.TagPart))
                        {
                            int    width  = CountFormatDigits(other.TagPart?.Formatting?.FormatString);
                            toWrite       = FormatNumber(parsedValue, width);
                        }
                        else
                        {
                            toWrite = value;
                        }

                        // A target is written only when its value differs, so editors already
                        // holding the value are not touched.
                        if (!string.Equals(GetTPEValue(other), toWrite, StringComparison.Ordinal))
                        {
                            SetTPEValue(other, toWrite);
                        }
                    }
                }
            }
            finally
            {
                _isPropagatingTagPropertyValue = false;
            }
        }

        /// <summary>
        /// Applies or removes red foreground on every tag-property editor
        /// based on whether its current value matches the part's format string.
        /// Called from both the committed-value and live-text handlers.
        /// </summary>
        private void RefreshAllFormatColors()
        {
            // Walks every editor of every group, since propagation or a single edit can change
            // values in any group.
            foreach (TagFormatGroup grp in _tagFormatGroups)
            {
                foreach (TagPropertyEditor tpe in grp.PropertyEditors)
                {
                    ApplyFormatMismatchColor(tpe);
                }
            }
        }

        /// <summary>
        /// Sets the editor foreground to red when the current text does not
        /// satisfy the tag-part format rules; restores the inherited theme
        /// colour when it does.
        /// </summary>
        private static void ApplyFormatMismatchColor(TagPropertyEditor tpe)
        {
            // Editors without a BaseEdit control, including grid-based ones whose Editor is null,
            // are skipped here; their red text is applied in the grid's RowCellStyle handler.
            BaseEdit edit = tpe.Editor as BaseEdit;
            if (edit == null)
            {
                return;
            }
            bool valid = IsValueMatchingFormat(GetTPEValue(tpe), tpe.TagPart?.Formatting);
            // Color.Empty clears the override, so a valid value goes back to the editor's
            // inherited colour instead of being forced to black.
            edit.Properties.Appearance.ForeColor =
                valid ? Color.Empty : Color.Red;
        }

        #endregion
    }
}
