/*
 * Builds three parts of the assign-tag dialog and places the Assign and Cancel buttons. The
 * additional-properties rows come from `_dataProvider` and go into `_additionalPropertiesLayout`;
 * outside edit mode each row is also recorded in `_additionalPropertyEditors`. The annotation
 * group fills the style list and sets the insert checkbox from `AnnotationStyleSession`, which is
 * keyed by class name, and later choices are written back there. `_suppressAnnotationEvents`
 * covers that setup, and the handlers are attached only once the initial state is set. The
 * existing-tags step moves `_mainTableLayout` and the Assign and Cancel buttons into a new split
 * container, puts the tag grid in its second panel and starts the form collapsed.
 * `RepositionBottomButtons` then keeps the buttons in the bottom-right corner of the left panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantCommonUI;
using FenroNor.PlantCommonUI.AssignTag;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;

using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using log4net;
using Size = System.Drawing.Size;

namespace FenroNor.PlantCommonUI.AssignTag
{
    /// <summary>
    /// Smart Assign Tag dialog for inserting plant tag metadata into a drawing (.dwg).
    /// </summary>
    public partial class PTAssignTagForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Group 3 — Additional Properties: dynamic key/value rows.
        /// </summary>
        private void BuildGroup3_AdditionalProperties()
        {
            // Row order is the order of this list: instance properties first, then each related
            // class's properties. Category is null for instance properties and holds the related
            // class name for related-class properties.
            var propertyNames = new List<(string Name, string Category)>();

            // Instance properties (Category = null)
            List<string> instanceProps = _dataProvider.GetAdditionalPropertyNames();
            // A null list from the provider is treated as having no instance properties.
            if (instanceProps != null)
            {
                foreach (string name in instanceProps)
                {
                    propertyNames.Add((name, null));
                }
            }

            // Related class properties (Category = related class name as resolved instance name)
            IReadOnlyList<string> relatedClassNames = _dataProvider.GetRelatedClassNames(_dataProvider.ClassName, _dataProvider.ProjectType);
            // A null result is treated as an empty list. A related class adds rows only when its
            // instance can be resolved.
            foreach (string relatedName in (relatedClassNames ?? new List<string>()))
            {
                // Unresolved related classes are skipped entirely, so none of their properties get
                // a row.
                if (!_dataProvider.TryResolveRelatedInstance(relatedName))
                {
                    continue;
                }

                // Each property is added with the related class name as its category, which
                // becomes `currentRelatedClass` in the loop below.
                List<string> relatedProps = _dataProvider.GetRelatedClassAdditionalPropertyNames(relatedName);
                if (relatedProps != null)
                {
                    foreach (string relatedProp in relatedProps)
                    {
                        propertyNames.Add((relatedProp, relatedName));
                    }
                }
            }

            // Track whether any property rows exist
            _hasAdditionalPropertyRows = propertyNames.Count > 0;

            // Returning here happens before `SuspendLayout`, so the layout is left untouched and
            // no `ResumeLayout` is needed.
            if (propertyNames.Count == 0)
            {
                return;
            }

            var formatReferencedProps = new HashSet<(string PropName, string Category)>();
            foreach (TagFormatGroup groupSnapshot in _tagFormatGroups)
            {
                foreach (TagPropertyEditor tagEditor in groupSnapshot.PropertyEditors)
                {
                    formatReferencedProps.Add((tagEditor.PropertyName, tagEditor.ClassOrCategory ?? string.Empty));
                }

                // The resolved target property receives the assembled tag string,
                // so it is also treated as read-only.
                if (!string.IsNullOrEmpty(groupSnapshot.TargetPropertyName))
                {
                    // The target is added with an empty category, so only an instance property of
                    // that name is marked read-only. A related-class property with the same name
                    // is not matched.
                    formatReferencedProps.Add((groupSnapshot.TargetPropertyName, string.Empty));
                }
            }

            // Counts the rows placed so far. Every property gets a row in both modes, so it
            // matches the property's position in `propertyNames`.
            int actualRowIndex = 0;

            // Suspend layout — defer all layout operations until after rows are populated.
            // The matching ResumeLayout is called at the end of BuildGroup3_AdditionalProperties().
            _additionalPropertiesLayout.SuspendLayout();

            // One row per property plus one trailing filler row, which gets a 100% style after the
            // loop. For example, 3 properties give a `RowCount` of 4.
            _additionalPropertiesLayout.RowCount = propertyNames.Count + 1;
            // Styles are rebuilt from scratch: one AutoSize style per property inside the loop,
            // then the filler style at the end.
            _additionalPropertiesLayout.RowStyles.Clear();

            foreach ((string propName, string relatedClass) in propertyNames)
            {
                // Null becomes empty so provider calls and set lookups all use the same category
                // form.
                string currentRelatedClass = relatedClass ?? string.Empty;
                _additionalPropertiesLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));

                // Falls back to the raw property name when the provider has no display name.
                string displayName = _dataProvider.GetPropertyDisplayName(propName, currentRelatedClass) ?? propName;

                // Tooltip contains the full unabbreviated label (e.g. "EMB_M_6.ItemNumber")
                string labelText = string.IsNullOrEmpty(relatedClass) ? displayName
                    : (_dataProvider.GetRelatedClassDisplayName(relatedClass) ?? relatedClass) + "." + displayName;
                // True when the property feeds a tag format or is a format's target property. It
                // is matched on both name and category.
                bool isReadOnly = formatReferencedProps.Contains((propName, currentRelatedClass));

                // `AutoSizeMode.None` together with Fill lets the label shrink to its cell instead
                // of widening the column.
                var label = new LabelControl
                {
                    Text = labelText + ":",
                    AutoSizeMode = LabelAutoSizeMode.None,
                    Dock = System.Windows.Forms.DockStyle.Fill  // Fill cell so trimming has room to act
                };
                label.Appearance.TextOptions.VAlignment = VertAlignment.Center;
                // Long labels end in an ellipsis when the label column is narrow; the tooltip
                // still shows the full text.
                label.Appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;
                label.ToolTip = labelText;

                // In edit mode only a picker is created. Read-only rules, acquisition buttons and
                // value editors are all bypassed for these rows.
                if (_editModeActive)
                {
                    // Edit mode: always show true dropdown so user can select the updated value.
                    PopupContainerEdit dropdownEditor = CreatePropertyPickerPopupEdit(propName, currentRelatedClass);

                    // Edit-mode rows are not added to `_additionalPropertyEditors`, so code that
                    // walks that list does not see them.
                    _additionalPropertiesLayout.Controls.Add(label, 0, actualRowIndex);
                    _additionalPropertiesLayout.Controls.Add(dropdownEditor, 1, actualRowIndex);

                    // Not tracked in _additionalPropertyEditors
                    actualRowIndex++;

                    continue;
                }

                bool isRelatedClassProperty = !string.IsNullOrEmpty(relatedClass);

                // Normal mode: read-only if format-referenced, instance read-only, or list acquisition
                bool isInstanceReadOnly = _dataProvider.IsPropertyReadOnly(propName, currentRelatedClass);

                // A related-class property that is not already read-only becomes read-only when
                // the related class's tag format uses it.
                if (!isInstanceReadOnly && isRelatedClassProperty)
                {
                    IReadOnlyCollection<string> relatedClassFormatProps = _dataProvider.GetTagFormatRelatedPropertyNames(relatedClass, _dataProvider.ProjectType);
                    if (relatedClassFormatProps != null && relatedClassFormatProps.Contains(propName))
                    {
                        isInstanceReadOnly = true;
                    }
                }

                // Normal mode: editable acquisition property → use true dropdown (click anywhere)
                bool isAcquisitionReadOnly = _dataProvider.IsAcquisitionProperty(propName, currentRelatedClass);
                // Properties that are not acquisition properties get AcquisitionMode.None,
                // which keeps isAcquisitionEditable false and is stored as both the original and
                // current mode of the row.
                AcquisitionMode mode = isAcquisitionReadOnly
                    ? _dataProvider.GetAcquisitionMode(propName, currentRelatedClass)
                    : AcquisitionMode.None;
                // Only `Select` mode makes the value editor read-only; the value is then set
                // through the acquisition button instead of by typing.
                bool isAcquisitionEditable = mode == AcquisitionMode.Select;

                // The editor is read-only if any of three sources says so: the instance rule,
                // `Select` acquisition, or tag-format use.
                bool editorReadOnly = isInstanceReadOnly || isAcquisitionEditable || isReadOnly;

                Control editor = CreatePropertyValueEditor(
                    propName,
                    _dataProvider.GetPropertyValue(propName, currentRelatedClass),
                    editorReadOnly,
                    currentRelatedClass);

                editor.Dock = System.Windows.Forms.DockStyle.Fill;  // Fill cell so editor stretches with form

                // Format-referenced properties stay enabled but read-only, with gray styling and
                // an explanatory tooltip. Instance-read-only editors are disabled instead, in the
                // branch below. Both branches apply only to `BaseEdit` editors.
                if (isReadOnly && editor is BaseEdit baseEditor)
                {
                    // Properties used in the tag format are shown as informational only
                    baseEditor.Properties.ReadOnly = true;
                    baseEditor.Properties.Appearance.BackColor = GetReadOnlyBackColor();
                    baseEditor.Properties.Appearance.ForeColor = SystemColors.GrayText;
                    baseEditor.Properties.Appearance.Options.UseBackColor = true;
                    baseEditor.Properties.Appearance.Options.UseForeColor = true;
                    baseEditor.ToolTip = PlantToolsResources.AssignTag_AdditionalProperty_UsedInTagFormat;
                    label.ToolTip = PlantToolsResources.AssignTag_AdditionalProperty_UsedInTagFormat;
                }
                else if (isInstanceReadOnly)
                {
                    if (editor is BaseEdit baseEditorDis)
                    {
                        baseEditorDis.Enabled = false;
                    }
                }

                if (!isReadOnly)
                {
                    // An acquisition button is attached only to properties that are not
                    // format-referenced and whose editor is a `ButtonEdit`. The instance read-only
                    // flag is passed along so the button can respect it.
                    if (isAcquisitionReadOnly)
                    {
                        if (editor is ButtonEdit textureEdit)
                        {
                            AttachAcquisitionButton(textureEdit, propName, currentRelatedClass, mode, isInstanceReadOnly);
                        }
                    }
                }

                _additionalPropertiesLayout.Controls.Add(label, 0, actualRowIndex);
                _additionalPropertiesLayout.Controls.Add(editor, 1, actualRowIndex);

                // The original and current acquisition modes start out equal, so a later change
                // shows up as a difference between the two.
                _additionalPropertyEditors.Add(new AdditionalPropertyEditor
                {
                    PropertyName = propName,
                    RelatedClassName = currentRelatedClass,
                    Editor = editor,
                    OriginalAcquisitionMode = mode,
                    CurrentAcquisitionMode = mode
                });

                actualRowIndex++;
            }

            // The final 100% row takes the leftover height, keeping the AutoSize rows stacked at
            // the top.
            _additionalPropertiesLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100));

            AdjustLabelColumnWidth(_additionalPropertiesLayout);
            SetVerticalOnlyScrolling(_additionalPropertiesLayout);

            // Reconfigure layout when the panel resizes (handles dynamic width changes)
            _additionalPropertiesLayout.ClientSizeChanged -= OnScrollableLayout_ClientSizeChanged;
            _additionalPropertiesLayout.ClientSizeChanged += OnScrollableLayout_ClientSizeChanged;

            // Passing true makes the layout that was put off since `SuspendLayout` run once now.
            _additionalPropertiesLayout.ResumeLayout(true);
        }

        // ── Group 4 — Annotation ─────────────────────────────────────────────────

        /// <summary>
        /// Group 4 — Snap Annotation Style + Activate Insert List.
        /// </summary>
        private void BuildGroup4_Annotation()
        {
            // A null or empty list disables the whole group and returns before any handlers are
            // wired, so they never fire.
            List<string> styleNames = _dataProvider.GetAnnotationStyleNames();
            _hasAnnotationStyles = styleNames != null && styleNames.Count > 0;

            if (!_hasAnnotationStyles)
            {
                _grpAnnotation.Enabled = false;
                return;
            }

            // The flag is cleared in `finally`, so an exception during setup does not leave the
            // handlers muted.
            _suppressAnnotationEvents = true;
            try
            {
                foreach (string name in styleNames)
                {
                    _lstAnnotationStyles.Items.Add(name);
                }

                // The provider may return no preview control. When it exists, it sits in column 1,
                // row 1 of the annotation layout.
                _stylePreview = _dataProvider.CreateAnnotationStylePreview();
                if (_stylePreview != null)
                {
                    _stylePreview.Dock = System.Windows.Forms.DockStyle.Fill;
                    _stylePreview.Margin = new Padding(3, 0, 0, 0);
                    _annotationLayout.Controls.Add(_stylePreview, 1, 1);
                }

                // Runs after the preview is created, because visibility and the list's column span
                // depend on whether a preview exists.
                ApplyViewerVisibility();

                // Called before this project's session values are read for the class.
                AnnotationStyleSession.EnsureProject(_dataProvider.ProjectKey);

                string classDefaultStyle = _dataProvider.GetClassDefaultAnnotationStyleName();
                string lastUsedStyle = AnnotationStyleSession.GetLastUsed(_dataProvider.ClassName);
                // The last-used style for the class wins over the class default. For example, last
                // used "A" and default "B" gives "A"; with no last-used value it gives "B".
                string initialStyle = !string.IsNullOrEmpty(lastUsedStyle) ? lastUsedStyle : classDefaultStyle;

                if (!string.IsNullOrEmpty(initialStyle))
                {
                    // If the style is not in the list, the selection is left unchanged, but the
                    // preview still shows that style while the viewer is enabled.
                    int idx = _lstAnnotationStyles.Items.IndexOf(initialStyle);
                    if (idx >= 0)
                    {
                        _lstAnnotationStyles.SelectedIndex = idx;
                    }

                    if (_viewerEnabled)
                    {
                        _stylePreview?.ShowStyle(initialStyle);
                    }
                }

                // A stored session value wins. Otherwise the box starts checked, unless the class
                // default style's mode is `AutoInsert` or `AutoInsertWithPrompt`, in which case it
                // starts unchecked.
                bool? sessionInsert = AnnotationStyleSession.GetInsertChecked(_dataProvider.ClassName);
                if (sessionInsert.HasValue)
                {
                    _chkInsertAnnotation.Checked = sessionInsert.Value;
                }
                else
                {
                    _chkInsertAnnotation.Checked = true;
                    if (!string.IsNullOrEmpty(classDefaultStyle))
                    {
                        AnnotationAutoInsertMode defaultMode = _dataProvider.GetAnnotationAutoInsertMode(classDefaultStyle);
                        if (defaultMode == AnnotationAutoInsertMode.AutoInsert ||
                            defaultMode == AnnotationAutoInsertMode.AutoInsertWithPrompt)
                        {
                            _chkInsertAnnotation.Checked = false;
                        }
                    }
                }

                // This dialog option overrides both the session value and the computed default.
                if (_dialogOptions.AlwaysDeactivateInsert)
                {
                    _chkInsertAnnotation.Checked = false;
                }

                // The handlers are attached only after the initial selection and check state are
                // set, so those initial assignments are not written back into the session.
                _lstAnnotationStyles.SelectedIndexChanged += OnAnnotationStyleSelected;
                _chkInsertAnnotation.CheckedChanged += OnAnnotationInsertChanged;
            }
            finally
            {
                _suppressAnnotationEvents = false;
            }
        }

        /// <summary>
        /// Handled when the annotation style selection changes.
        /// </summary>
        private void OnAnnotationStyleSelected(object sender, EventArgs e)
        {
            // Ignores changes made while the group is being initialised.
            if (_suppressAnnotationEvents)
            {
                return;
            }

            // A change that leaves nothing selected is ignored.
            object selected = _lstAnnotationStyles.SelectedItem;
            if (selected == null)
            {
                return;
            }

            string styleName = selected.ToString();

            // Stored per class name; the next build for the same class preselects this style.
            AnnotationStyleSession.SetLastUsed(_dataProvider.ClassName, styleName);

            // While the viewer is off, the preview is not updated. Turning it back on refreshes
            // the preview from the current selection.
            if (_viewerEnabled)
            {
                _stylePreview?.ShowStyle(styleName);
            }
        }

        /// <summary>
        /// Handles the annotation insert checkbox state change.
        /// </summary>
        private void OnAnnotationInsertChanged(object sender, EventArgs e)
        {
            if (_suppressAnnotationEvents)
            {
                return;
            }

            // Stored per class name and read back when the group is next built for that class.
            AnnotationStyleSession.SetInsertChecked(_dataProvider.ClassName, _chkInsertAnnotation.Checked);
        }

        /// <summary>
        /// Shows or hides the annotation style viewer based on the current toggle state.
        /// </summary>
        private void ApplyViewerVisibility()
        {
            // The viewer shows only when it is enabled and a preview control exists. Otherwise the
            // list spans both columns and takes the preview's space.
            bool showViewer = _viewerEnabled && _stylePreview != null;

            if (_stylePreview != null)
            {
                _stylePreview.Visible = showViewer;
            }

            _annotationLayout.SetColumnSpan(
                _lstAnnotationStyles,
                showViewer ? 1 : 2);

            // The toggle button may be absent. When present, its image and tooltip reflect the
            // resulting state.
            if (_btnToggleViewer != null)
            {
                _btnToggleViewer.ImageOptions.Image = showViewer
                    ? PlantToolsResources.PreviewDrawingEnabled
                    : PlantToolsResources.PreviewDrawingDisabled;

                _btnToggleViewer.ToolTip = showViewer
                    ? PlantToolsResources.OPCManager_DisablePreview
                    : PlantToolsResources.OPCManager_EnablePreview;
            }
        }

        /// <summary>
        /// Handler for the viewer toggle button.
        /// </summary>
        private void OnBtnToggleViewer_Click(object sender, EventArgs e)
        {
            // Flips the state, then reapplies visibility, image and tooltip.
            _viewerEnabled = !_viewerEnabled;
            ApplyViewerVisibility();

            // Selection changes made while the viewer was off did not reach the preview, so it is
            // refreshed from the current selection on re-enable.
            if (_viewerEnabled)
            {
                object selected = _lstAnnotationStyles.SelectedItem;
                if (selected != null)
                {
                    _stylePreview?.ShowStyle(selected.ToString());
                }
            }
        }

        // ── Group 5 — Existing Tags Panel ────────────────────────────────────────────

        /// <summary>
        /// Creates the existing tags panel and restructures the layout to enclose it.
        /// </summary>
        private void BuildGroup5_ExistingTagsPanel()
        {
            // `Panel2` is fixed, so when the form is resized `Panel2` keeps its size and `Panel1`
            // grows or shrinks.
            _formSplitContainer = new SplitContainerControl
            {
                Dock = System.Windows.Forms.DockStyle.Fill,
                Horizontal = true,
                FixedPanel = SplitFixedPanel.Panel2
            };

            _formSplitContainer.Name = "_formSplitContainer";

            // Both are detached from the form so they can be re-parented. `_mainTableLayout` moves
            // into `Panel1`, and the bottom panel itself is not added back.
            Controls.Remove(_mainTableLayout);
            Controls.Remove(_bottomPanel);

            // The button is docked to fill its cell, so its real width comes from the table column
            // added below.
            _btnToggleExistingTags = new SimpleButton
            {
                Width = CollapsedGroupFallbackHeight,
                Margin = new Padding(5, 0, 0, 0)
            };

            _btnToggleExistingTags.Name = "_btnToggleExistingTags";
            _btnToggleExistingTags.Paint += OnBtnToggleExistingTags_Paint;
            _btnToggleExistingTags.Click += OnBtnToggleExistingTags_Click;
            _btnToggleExistingTags.Dock = System.Windows.Forms.DockStyle.Fill;
            bool hideExistingTagsButton = _dialogOptions.HideExistingTagsButton;
            // When the option hides the button, its column is also given zero width so no empty
            // strip remains; otherwise the column is 28 px.
            _btnToggleExistingTags.Visible = !hideExistingTagsButton;

            _mainTableLayout.ColumnCount = 2;
            _mainTableLayout.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, hideExistingTagsButton ? 0 : 28));

            // The toggle sits in the new second column and spans the first two rows.
            _mainTableLayout.Controls.Add(_btnToggleExistingTags, 1, 0);
            _mainTableLayout.SetRowSpan(_btnToggleExistingTags, 2);

            _formSplitContainer.Panel1.Controls.Add(_mainTableLayout);
            _mainTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;

            // With the buttons taken out of the bottom panel, nothing lays them out automatically,
            // so `RepositionBottomButtons` sets their positions by hand.
            _bottomPanel.Controls.Remove(_btnAssign);
            _bottomPanel.Controls.Remove(_btnCancel);

            _btnAssign.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
            _btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;

            _formSplitContainer.Panel1.Controls.Add(_btnAssign);
            _formSplitContainer.Panel1.Controls.Add(_btnCancel);

            // Buttons are repositioned on every `Panel1` resize and once now for the initial size.
            _formSplitContainer.Panel1.Resize += (s, ev) => RepositionBottomButtons();
            RepositionBottomButtons();

            // Leaves 50 px of space below the existing-tags group.
            _formSplitContainer.Panel2.Padding = new Padding(0, 5, 5, 50);

            // The 30 px top padding keeps the docked grid below the row of option buttons and
            // progress controls at y = 25.
            var grpExistingTags = new GroupControl
            {
                Text = PlantToolsResources.ExistingTags,
                Dock = System.Windows.Forms.DockStyle.Fill,
                Padding = new Padding(0, 30, 0, 0)
            };

            grpExistingTags.Name = "grpExistingTags";

            // The three check edits share the same `RadioGroupIndex`, so checking one unchecks the
            // others. All three are handled by `OnExistingTagsRadioChanged`.
            _radioExClassTags = new CheckEdit
            {
                Text = PlantToolsResources.AssignTag_ClassTags,
                Location = new System.Drawing.Point(10, 25),
                Size = new Size(90, 19),
                TabStop = false
            };
            _radioExClassTags.Name = "_radioExClassTags";
            _radioExClassTags.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgCheckBox1;
            _radioExClassTags.Properties.RadioGroupIndex = 17001;
            // Class tags is the option checked when the panel is first built.
            _radioExClassTags.EditValue = true; // default checked
            _radioExClassTags.CheckedChanged += OnExistingTagsRadioChanged;

            _radioExAllTags = new CheckEdit
            {
                Text = PlantToolsResources.AssignTag_AllTags,
                Location = new System.Drawing.Point(105, 25),
                Size = new Size(75, 19),
                TabStop = false
            };
            _radioExAllTags.Name = "_radioExAllTags";
            _radioExAllTags.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgCheckBox1;
            _radioExAllTags.Properties.RadioGroupIndex = 17001;
            _radioExAllTags.CheckedChanged += OnExistingTagsRadioChanged;

            _radioExAllTagsAndProps = new CheckEdit
            {
                Text = PlantToolsResources.AssignTag_AllTagsAndProperties,
                Location = new System.Drawing.Point(185, 25),
                Size = new Size(140, 19),
                TabStop = false
            };
            _radioExAllTagsAndProps.Name = "_radioExAllTagsAndProps";
            _radioExAllTagsAndProps.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgCheckBox1;
            _radioExAllTagsAndProps.Properties.RadioGroupIndex = 17001;
            _radioExAllTagsAndProps.CheckedChanged += OnExistingTagsRadioChanged;

            grpExistingTags.Controls.Add(_radioExClassTags);
            grpExistingTags.Controls.Add(_radioExAllTags);
            grpExistingTags.Controls.Add(_radioExAllTagsAndProps);

            // The range 0–100 treats values as percentages. The bar starts hidden.
            _existingTagsProgressBar = new ProgressBarControl
            {
                Location = new System.Drawing.Point(335, 25),
                Size = new Size(100, 19),
                Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left,
                Visible = false,
                TabStop = false
            };

            _existingTagsProgressBar.Name = "_existingTagsProgressBar";
            _existingTagsProgressBar.Properties.Minimum = 0;
            _existingTagsProgressBar.Properties.Maximum = 100;
            _existingTagsProgressBar.Properties.ShowTitle = true;
            // The default look and feel is turned off so the start and end colours below are used.
            _existingTagsProgressBar.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            _existingTagsProgressBar.Properties.LookAndFeel.UseWindowsXPTheme = false;

            // Equal start and end colours draw the bar in one solid colour.
            Color progressColor = Color.FromArgb(255, 0, 120, 215);
            _existingTagsProgressBar.Properties.StartColor = progressColor;
            _existingTagsProgressBar.Properties.EndColor = progressColor;

            grpExistingTags.Controls.Add(_existingTagsProgressBar);

            // Cancel starts hidden while Refresh starts visible. Both are anchored top-right, and
            // `RepositionTagRowButtons` places them on each group resize and layout.
            _existingTagsCancelBtn = new SimpleButton
            {
                Text = string.Empty,
                Size = new Size(CollapsedGroupFallbackHeight, 21),
                Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right,
                Visible = false,
                TabStop = false,
                ToolTip = PlantToolsResources.Cancel,
                PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Default
            };

            _existingTagsCancelBtn.Name = "_existingTagsCancelBtn";

            _existingTagsCancelBtn.ImageOptions.Image = PlantToolsResources.CancelImage16x16;
            _existingTagsCancelBtn.Click += (s, ev) => CancelExistingTagsRefresh();

            grpExistingTags.Controls.Add(_existingTagsCancelBtn);

            _existingTagsRefreshBtn = new SimpleButton
            {
                Text = string.Empty,
                Size = new Size(CollapsedGroupFallbackHeight, 21),
                Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right,
                Visible = true,
                TabStop = false,
                ToolTip = PlantToolsResources.Refresh,
                PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Default
            };

            _existingTagsRefreshBtn.Name = "_existingTagsRefreshBtn";
            _existingTagsRefreshBtn.ImageOptions.Image = PlantToolsResources.RefreshGreen16x16;
            _existingTagsRefreshBtn.Click += OnExistingTagsRefreshButtonClick;
            grpExistingTags.Controls.Add(_existingTagsRefreshBtn);

            grpExistingTags.Resize += (s, ev) => RepositionTagRowButtons(grpExistingTags);
            grpExistingTags.Layout += (s, ev) => RepositionTagRowButtons(grpExistingTags);

            // The grid is view-only, with an always-visible find panel and an auto-filter row but
            // no group panel.
            _existingTagsGrid = new GridControl
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            _existingTagsGrid.Name = "_existingTagsGrid";
            _existingTagsGridView = new GridView(_existingTagsGrid);
            _existingTagsGrid.MainView = _existingTagsGridView;
            _existingTagsGridView.OptionsBehavior.Editable = false;
            _existingTagsGridView.OptionsBehavior.ReadOnly = true;
            _existingTagsGridView.OptionsFind.AlwaysVisible = true;
            _existingTagsGridView.OptionsView.ShowAutoFilterRow = true;
            _existingTagsGridView.OptionsView.ShowGroupPanel = false;
            _existingTagsGrid.UseEmbeddedNavigator = true;
            grpExistingTags.Controls.Add(_existingTagsGrid);

            // Starts hidden. It fills the group and holds a centred, word-wrapped label.
            _existingTagsLoadingPanel = new PanelControl
            {
                Dock = System.Windows.Forms.DockStyle.Fill,
                Visible = false
            };

            _existingTagsLoadingPanel.Name = "_existingTagsLoadingPanel";
            _existingTagsLoadingPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;

            _existingTagsLoadingLabel = new LabelControl
            {
                Dock = System.Windows.Forms.DockStyle.Fill,
                AutoSizeMode = LabelAutoSizeMode.None
            };

            _existingTagsLoadingLabel.Name = "_existingTagsLoadingLabel";
            _existingTagsLoadingLabel.Appearance.Options.UseTextOptions = true;
            _existingTagsLoadingLabel.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            _existingTagsLoadingLabel.Appearance.TextOptions.VAlignment = VertAlignment.Center;
            _existingTagsLoadingLabel.Appearance.TextOptions.WordWrap = WordWrap.Wrap;

            _existingTagsLoadingPanel.Controls.Add(_existingTagsLoadingLabel);
            grpExistingTags.Controls.Add(_existingTagsLoadingPanel);

            _formSplitContainer.Panel2.Controls.Add(grpExistingTags);
            Controls.Add(_formSplitContainer);

            // The form starts collapsed: only `Panel1` is shown, and the width shrinks by
            // `_formDelta` but not below `MinimumSize.Width`. For example, a width of 1000 becomes
            // 650, or 700 if the minimum width is 700.
            _formDelta = 350;
            UpdatePanel1MinSize();
            _formSplitContainer.PanelVisibility = SplitPanelVisibility.Panel1;
            _formSplitContainer.Panel1.Padding = _paddingPanel1;

            int expandedWidth = Width - _formDelta;
            Width = Math.Max(MinimumSize.Width, expandedWidth);

            // Subscribed after the initial width change, so that change does not reach
            // `OnFormSizeChanged`.
            SizeChanged += OnFormSizeChanged;
            _formSplitContainer.SplitterPositionChanged += OnSplitterPositionChanged;

            // F1 opens the dialog's help page; the key press is then marked handled so it is not
            // processed further.
            KeyDown += (s, ev) =>
            {
                if (ev.KeyCode == Keys.F1)
                {
                    ShowHelp();

                    ev.Handled = true;
                    ev.SuppressKeyPress = true;
                }
            };
        }

        /// <summary>
        /// Repositions Assign and Cancel buttons at the bottom of Panel1 when the splitter moves,
        /// keeping them anchored to the right edge of the left panel.
        /// </summary>
        private void RepositionBottomButtons()
        {
            // Positions come from `Panel1`'s size: the buttons are 37 px above the bottom, Cancel
            // is 10 px from the right edge, and Assign is 6 px left of Cancel. For example, a
            // 600×500 panel with 75 px buttons puts Cancel at (515, 463) and Assign at (434, 463).
            SplitGroupPanel panel1 = _formSplitContainer.Panel1;
            const int bottomPadding = 37;
            int buttonTop = panel1.Height - bottomPadding;
            _btnCancel.Location = new System.Drawing.Point(panel1.Width - _btnCancel.Width - 10, buttonTop);
            _btnAssign.Location = new System.Drawing.Point(_btnCancel.Left - _btnAssign.Width - 6, buttonTop);

            // Mirror the layout onto the uniqueness progress bar (left side, same height / top)
            if (_uniquenessProgressBar != null)
            {
                // The bar spans from x = 5 to 5 px left of Assign, with width clamped at zero on
                // narrow panels. With Assign at x = 434, that gives a width of 424.
                const int uniquenessLeft = 5;
                int uniquenessRight = System.Math.Max(0, _btnAssign.Left - 5);
                int uniquenessWidth = System.Math.Max(0, uniquenessRight - uniquenessLeft);
                _uniquenessProgressBar.Location = new System.Drawing.Point(uniquenessLeft, buttonTop);
                _uniquenessProgressBar.Size = new System.Drawing.Size(uniquenessWidth,
                    _btnAssign.Height);
            }

            // Mirror onto the Part-3D conflict label (left side, same height / top)
            if (_p3dConflictLabel != null)
            {
                // Uses the same rectangle as the uniqueness progress bar: left of the buttons,
                // level with their top and as tall as Assign.
                const int p3dLeft = 5;
                int p3dRight = System.Math.Max(0, _btnAssign.Left - 5);
                int p3dWidth = System.Math.Max(0, p3dRight - p3dLeft);
                _p3dConflictLabel.Location = new System.Drawing.Point(p3dLeft, buttonTop);
                _p3dConflictLabel.Size = new System.Drawing.Size(p3dWidth, _btnAssign.Height);
            }
        }
    }
}
