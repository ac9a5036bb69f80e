/*
 * Lets the user choose, for each plant class, which properties take part in Assign Tag, in what
 * order, and with which additional tag format. A caller must first call Initialize with an
 * IAssignTagDataProvider. That call builds the class tree on the left under one of three pruning
 * rules (whole hierarchy, root-to-leaf chain, or branches leading to related classes) and fills
 * the right-hand grid for the focused node. Each edit (a tri-state click, a format choice, a move
 * up or down) is written straight to the provider under keys chosen by the current mode, after
 * which the grid is brought in line and PropertiesChanged is raised. The tree and grid rebuild
 * methods share the _populating flag, so focus and cell events raised during a rebuild neither
 * write back nor reload the grid. The mode button toggles between object and related views and
 * remembers the last class focused in each.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon.ClassImages;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace FenroNor.PlantCommonUI.AssignTag
{
    /// <summary>
    /// Picker control for the Assign Tag settings. Shows a tree of Plant classes (SplitContainer left) and
    /// an editable grid of properties for the focused class (right). Selection state is stored through
    /// <see cref="IAssignTagDataProvider"/>.
    ///
    /// States of the "Use in Assign Tag" column:
    /// - <see cref="PickerPropertyState.Selected"/>: the property is selected here and used in Assign Tag.
    /// - <see cref="PickerPropertyState.Inherited"/>: the property is not selected here; Assign Tag uses the
    ///   parent class's configuration.
    /// - <see cref="PickerPropertyState.NotSelected"/>: the property is not selected for this class.
    /// </summary>
    public class AssignTagPropertiesPicker : XtraUserControl
    {
        #region Fields

        /// <summary>
        /// Field names of the DataTable built in ShowClassProperties. The grid columns bind to them
        /// by FieldName and the handlers read rows through them, so both sides must stay in step.
        /// Name holds the property key sent to the provider; DisplayName is only shown.
        /// </summary>
        const string ColDisplayName = "DisplayName";
        const string ColUseInAssignTag = "UseInAssignTag";
        const string ColAdditionalTagFormat = "AdditionalTagFormat";
        const string ColName = "Name";
        const string ColIsInherited = "IsInherited";
        const string ColOrderIndex = "OrderIndex";

        /// <summary>
        /// Sort-key base used for any property the persisted order does not place. Ordered properties
        /// get their position in the order list (0, 1, 2, ...), unordered ones 1,000,000 + row index so
        /// they trail in their original provider order.
        /// </summary>
        const int NotOrderedBaseOffset = 1000000;

        /// <summary>
        /// Selects both the tree-pruning rule and the storage keys. ObjectClasses writes under the
        /// focused class itself; RelatedClasses writes under the scope leaf, with the focused
        /// related class as the second key.
        /// </summary>
        private enum PickerMode { ObjectClasses, RelatedClasses }

        /// <summary>
        /// Integer encoding of PickerPropertyState kept in the UseInAssignTag column. StateToInt,
        /// IntToState, the cell drawing and the click cycle all rely on these three values, and any
        /// other number is treated as NotSelected.
        /// </summary>
        const int PsNotSelected = 0;
        const int PsSelected = 1;
        const int PsInherited = 2;

        /// <summary>
        /// Set by Initialize, which throws when it is null; the grid and tree handlers call it
        /// without further setup.
        /// </summary>
        IAssignTagDataProvider _provider;
        /// <summary>
        /// Passed unchanged to every provider call, and compared with P3d for the class image
        /// lookup.
        /// </summary>
        PickerProjectType _projectType;
        /// <summary>
        /// True while the tree or grid is being rebuilt. The click, check-state, cell-value and
        /// tree-focus handlers consult it, so events raised by the rebuild itself neither write to
        /// the provider nor reload the grid halfway through.
        /// </summary>
        bool _populating;

        // Leaf class of the selected object. In ObjectClasses mode only the branches leading to this
        // class are shown. Null/empty in global/settings mode, which shows the whole hierarchy.
        string _leafClassName;

        /// <summary>
        /// Leaf class whose settings the picker is currently editing. In ObjectClasses mode it follows
        /// the focused tree node; in RelatedClasses mode it is the leaf that owns the scope being edited.
        /// </summary>
        string _currentLeafScopeClass;

        /// <summary>
        /// True when <see cref="_currentLeafScopeClass"/> has at least one related class. Cached so the
        /// mode button can render its enabled state without provider queries on every update.
        /// </summary>
        bool _currentScopeHasRelated;

        /// <summary>
        /// Remembered tree-node classes so the mode button can return the picker to where the user
        /// was in each mode.
        /// </summary>
        PickerMode _pickerMode = PickerMode.ObjectClasses;
        /// <summary>
        /// Last class focused in each view, restored by OnBtnMode_Click on the next switch.
        /// _lastFocusedRelatedClass is also seeded from Initialize's focusRelatedClass, and it is
        /// cleared when that class is not found in the rebuilt tree.
        /// </summary>
        string _lastFocusedObjectClass;
        string _lastFocusedRelatedClass;

        /// <summary>
        /// Row handle that FocusPropertyRow still needs scrolled into view on the next grid Paint;
        /// -1 means nothing is pending.
        /// </summary>
        int _pendingMakeVisibleRowHandle = -1;

        /// <summary>
        /// Control fields created in InitializeComponent; components is disposed in Dispose.
        /// </summary>
        IContainer components;
        SplitContainer _split;
        TreeList _tree;
        TreeListColumn _treeColClass;
        GridControl _grid;
        GridView _gridView;
        GridColumn _colDisplayName;
        GridColumn _colUseInAssignTag;
        GridColumn _colAdditionalTagFormat;
        GridColumn _colName;
        GridColumn _colIsInherited;
        GridColumn _colOrderIndex;
        RepositoryItemCheckEdit _useInAssignTagRepo;
        RepositoryItemComboBox _formatComboRepo;
        Panel _footerPanel;
        SimpleButton _btnOk;
        Panel _rightToolbar;
        Panel _gridHost;
        SimpleButton _btnMoveUp;
        SimpleButton _btnMoveDown;
        SimpleButton _btnMode;
        LabelControl _lblScope;

        #endregion

        #region Construction

        /// <summary>
        /// Resolved on each access rather than held in a static field.
        /// </summary>
        static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// InitializeComponent must run first, because everything in the try block touches the
        /// controls it creates.
        /// </summary>
        public AssignTagPropertiesPicker()
        {
            InitializeComponent();

            try
            {
                Localize();

                // Removing before adding keeps a single subscription to the static language event.
                // Dispose removes it again, so the static event stops referencing this control.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnLanguageChanged;
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnLanguageChanged;

                // CustomDrawCell and RowCellClick together turn the Use in Assign Tag column into
                // a click-to-cycle tri-state cell. That column is configured with AllowEdit and
                // AllowFocus off, so it opens no editor.
                _gridView.CustomDrawCell += OnGridView_CustomDrawCell;
                _gridView.RowCellClick += OnGridView_RowCellClick;
                _gridView.ShowingEditor += OnGridView_ShowingEditor;

                // A dedicated controller, so that GetActiveObjectInfo can supply a tooltip for the
                // Tag row's format cell alone.
                var controller = new ToolTipController();
                _grid.ToolTipController = controller;
                controller.GetActiveObjectInfo += OnGridToolTip_GetActiveObjectInfo;

                // Enable/disable the row Up/Down buttons whenever the grid focus moves between rows.
                _gridView.FocusedRowChanged += (s, ev) => UpdateMoveButtonState();

                // Use the active skin's Highlight color for the focused tree row.
                Color highlight = CommonSkins.GetSkin(UserLookAndFeel.Default).Colors.GetColor("Highlight");

                _tree.Appearance.FocusedRow.BackColor = highlight;
                _tree.Appearance.FocusedRow.Options.UseBackColor = true;

                // HideSelectionRow keeps the same highlight while the tree has lost focus, for
                // example while the user works in the grid.
                _tree.Appearance.HideSelectionRow.BackColor = highlight;
                _tree.Appearance.HideSelectionRow.Options.UseBackColor = true;

                // Keep the cell highlight aligned with the row highlight.
                _tree.Appearance.FocusedCell.BackColor = highlight;
                _tree.Appearance.FocusedCell.Options.UseBackColor = true;
            }
            catch (Exception ex)
            {
                // Setup failures are logged and swallowed so the control still constructs; any
                // handler or color not yet applied is then simply absent.
                Log.Error(ex.Message, ex);
            }
        }

        #endregion

        #region Row drawing

        /// <summary>
        /// Paints the tri-state value of the Use in Assign Tag column as a native check-box glyph:
        /// checked for Selected, mixed for Inherited, unchecked for anything else. All other
        /// columns keep their default drawing.
        /// </summary>
        private void OnGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (!ReferenceEquals(e.Column, _colUseInAssignTag))
                return;

            // The background must be filled here, because setting e.Handled below suppresses the
            // grid's own painting of this cell, including the raw integer text.
            e.Appearance.FillRectangle(e.Cache, e.Bounds);

            // ValueToInt maps DBNull and unexpected types to NotSelected, so such cells draw
            // unchecked.
            int value = ValueToInt(_gridView.GetRowCellValue(e.RowHandle, e.Column));

            CheckBoxState state;

            switch (value)
            {
                case PsSelected:
                    state = CheckBoxState.CheckedNormal;
                    break;
                case PsInherited:
                    state = CheckBoxState.MixedNormal;
                    break;
                default:
                    state = CheckBoxState.UncheckedNormal;
                    break;
            }

            // Draw a single check-box glyph centered in the cell.
            var glyphSize = CheckBoxRenderer.GetGlyphSize(e.Graphics, state);

            var cellBounds = e.Bounds;

            // Centering uses integer division. A 100 by 20 cell with a 13 by 13 glyph gives x = X
            // + 43 and y = Y + 3.
            int x = cellBounds.X + (cellBounds.Width - glyphSize.Width) / 2;
            int y = cellBounds.Y + (cellBounds.Height - glyphSize.Height) / 2;

            CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(x, y), state);

            // Marks the cell as drawn so the grid does not paint over the glyph with the stored
            // number.
            e.Handled = true;
        }

        /// <summary>
        /// Handles left clicks on the Use in Assign Tag cell by advancing its state one step and
        /// persisting it. Because that column opens no editor, clicks are handled here directly.
        /// </summary>
        private void OnGridView_RowCellClick(object sender, DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs e)
        {
            // Ignore clicks that arrive while rows are being rebuilt.
            if (_populating)
                return;

            if (!ReferenceEquals(e.Column, _colUseInAssignTag))
                return;

            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return;

            if (_tree.FocusedNode == null)
                return;

            PickerClassNode nodeData = _tree.FocusedNode.Tag as PickerClassNode;

            if (nodeData == null)
                return;

            DataRow row = _gridView.GetDataRow(e.RowHandle);

            if (row == null)
                return;

            string propertyName = row[ColName] as string;

            if (string.IsNullOrEmpty(propertyName))
                return;

            int currentValue = ValueToInt(row[ColUseInAssignTag]);
            // Cycle NotSelected (0) → Selected (1) → Inherited (2) → NotSelected (0). Any
            // unexpected stored value, such as 5, also lands on NotSelected.
            int newValue = currentValue == PsNotSelected ? PsSelected : currentValue == PsSelected ? PsInherited : PsNotSelected;
            var newState = IntToState(newValue);
            // Passed to the provider as false only for Inherited, and as true for Selected and
            // NotSelected.
            bool ownedStateStorage = newState != PickerPropertyState.Inherited;

            try
            {
                (string logicalClass, string relatedClass) = ResolveStorageKeys(nodeData);
                // The provider is written before the DataRow. If it throws, the row keeps its old
                // value and no PropertiesChanged is raised.
                _provider.SetPickerPropertyState(logicalClass, propertyName, newState, _projectType, ownedStateStorage, relatedClass);
                row[ColUseInAssignTag] = newValue;
                _gridView.RefreshRow(e.RowHandle);
                PropertiesChanged?.Invoke(this, EventArgs.Empty);
                // Re-stamp the rows' OrderIndex from the persisted property order, since the state
                // change may have changed it.
                RefreshOrderIndex(nodeData.Name);
                // The property may have entered or left the persisted order, and that decides
                // whether Up and Down are enabled.
                UpdateMoveButtonState();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Pick the (LogicalClass, RelatedClass) pair to write the picker state under for the
        /// focused node. Object view writes keys under the focused class with an empty RelatedClass.
        /// Related classes view writes keys under the scope leaf with RelatedClass set to the
        /// focused related class.
        /// </summary>
        (string LogicalClass, string RelatedClass) ResolveStorageKeys(PickerClassNode pcn)
        {
            // A null node yields two empty strings.
            if (pcn == null) return (string.Empty, string.Empty);

            if (_pickerMode == PickerMode.RelatedClasses)
            {
                string scopeLeaf = string.IsNullOrEmpty(_currentLeafScopeClass)
                    ? _leafClassName
                    : _currentLeafScopeClass;
                // When neither the scope leaf nor the initial leaf is set, related mode falls
                // through to the object-mode keys.
                if (!string.IsNullOrEmpty(scopeLeaf))
                    return (scopeLeaf, pcn.Name);
            }
            return (pcn.Name, string.Empty);
        }

        /// <summary>
        /// Accepts boxed int or short cell values. Anything else, including null and DBNull, counts
        /// as NotSelected.
        /// </summary>
        static int ValueToInt(object value)
        {
            if (value is int i) return i;
            if (value is short s) return s;
            return PsNotSelected;
        }

        /// <summary>
        /// Inverse of StateToInt; unknown integers map to NotSelected.
        /// </summary>
        static PickerPropertyState IntToState(int value)
        {
            switch (value)
            {
                case PsSelected:
                    return PickerPropertyState.Selected;
                case PsInherited:
                    return PickerPropertyState.Inherited;
                default:
                    return PickerPropertyState.NotSelected;
            }
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Convenience overloads. Each forwards with the missing focus arguments set to null,
        /// ending in the five-argument Initialize.
        /// </summary>
        public void Initialize(IAssignTagDataProvider provider, string currentLeafClassName, PickerProjectType projectType)
        {
            Initialize(provider, currentLeafClassName, projectType, focusPropertyName: null);
        }

        public void Initialize(IAssignTagDataProvider provider, string currentLeafClassName, PickerProjectType projectType, string focusPropertyName)
        {
            Initialize(provider, currentLeafClassName, projectType, focusPropertyName, focusRelatedClass: null);
        }

        public void Initialize(IAssignTagDataProvider provider, string currentLeafClassName, PickerProjectType projectType,
                               string focusPropertyName, string focusRelatedClass)
        {
            // Only the provider is validated, and that failure is thrown to the caller; everything
            // after this point logs and swallows exceptions.
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));

            _provider = provider;
            _projectType = projectType;
            // A null or empty leaf name makes object mode show the whole hierarchy (settings
            // tree).
            _leafClassName = currentLeafClassName;
            // Both modes start with the leaf as the editing scope.
            _currentLeafScopeClass = currentLeafClassName;

            // Non-empty focusRelatedClass opens the picker in related-class mode.
            _pickerMode = string.IsNullOrEmpty(focusRelatedClass) ? PickerMode.ObjectClasses : PickerMode.RelatedClasses;
            // Reset so that a repeated Initialize does not restore an object class remembered from
            // an earlier call.
            _lastFocusedObjectClass = null;
            _lastFocusedRelatedClass = focusRelatedClass;

            try
            {
                string focusClass;

                // Non-empty focusRelatedClass only happens on entry to related-class mode, so
                // it overrides the object-mode focus lookup.
                if (_pickerMode == PickerMode.RelatedClasses)
                {
                    focusClass = focusRelatedClass;
                }
                else
                {
                    focusClass = currentLeafClassName;

                    if (!string.IsNullOrEmpty(focusPropertyName) && !string.IsNullOrEmpty(currentLeafClassName))
                    {
                        // In object mode with a property to focus, the picker opens on the class
                        // the provider reports for that property, which may be an ancestor of the
                        // leaf. A null answer keeps the leaf.
                        focusClass = provider.FindPickerPropertySelectedClass(currentLeafClassName, focusPropertyName, projectType) ?? currentLeafClassName;
                    }
                }

                // The tree must exist before FocusClass can find the node.
                PopulateTreeForCurrentMode();
                FocusClass(focusClass);

                // With no requested class and nothing focused, the first root is focused so the
                // grid has something to show.
                if (string.IsNullOrEmpty(focusClass) && _tree.FocusedNode == null && _tree.Nodes.Count > 0)
                    _tree.FocusedNode = _tree.Nodes[0];

                // Capture the seed scope + last-focused object class so the mode button has a scope
                // to work with.
                if (_pickerMode == PickerMode.ObjectClasses
                    && string.IsNullOrEmpty(_currentLeafScopeClass)
                    && _tree.FocusedNode != null)
                {
                    // The scope starts empty only in settings mode (no leaf). The focused node
                    // then becomes the scope, so the mode button has a class to query.
                    PickerClassNode seedNode = _tree.FocusedNode.Tag as PickerClassNode;
                    if (seedNode != null)
                    {
                        _currentLeafScopeClass = seedNode.Name;
                        _lastFocusedObjectClass = seedNode.Name;
                    }
                }

                // Order matters: the scope must be final before RecomputeScopeRelated caches its
                // related flag, and UpdateModeButton reads that cache.
                RecomputeScopeRelated();
                // Called explicitly so the grid is filled even when focusing the node raised no
                // focus-change event.
                ShowClassProperties(_tree.FocusedNode);

                // Must follow ShowClassProperties, because it searches the grid rows just built.
                if (!string.IsNullOrEmpty(focusPropertyName))
                    FocusPropertyRow(focusPropertyName);

                UpdateScopeLabel();
                UpdateModeButton();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Scans row handles 0 to DataRowCount-1, which follow the OrderIndex sort, and focuses the
        /// first row whose Name matches ordinally. A name not in the grid, for example one hidden
        /// as a tag-format property, leaves focus unchanged.
        /// </summary>
        void FocusPropertyRow(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
                return;

            for (int i = 0; i < _gridView.DataRowCount; i++)
            {
                string name = _gridView.GetRowCellValue(i, _colName) as string;

                if (string.Equals(name, propertyName, StringComparison.Ordinal))
                {
                    _gridView.FocusedRowHandle = i;

                    // Stash the target row and retry the scroll on the next Paint of the grid.
                    _pendingMakeVisibleRowHandle = i;

                    // An immediate scroll may have no effect before the grid has laid out, so
                    // errors are ignored and the Paint handler retries.
                    try { _gridView.MakeRowVisible(i, true); } catch { }

                    // Remove-then-add keeps exactly one Paint subscription when this runs
                    // repeatedly.
                    _grid.Paint -= OnGrid_Paint_ScrollToPending;
                    _grid.Paint += OnGrid_Paint_ScrollToPending;

                    return;
                }
            }
        }

        /// <summary>
        /// One-shot retry of the scroll on the first Paint after FocusPropertyRow. The finally
        /// block clears the pending handle and unsubscribes whether or not the scroll succeeds, so
        /// it never runs twice for one request.
        /// </summary>
        private void OnGrid_Paint_ScrollToPending(object sender, PaintEventArgs e)
        {
            int handle = _pendingMakeVisibleRowHandle;

            // Nothing pending; just detach.
            if (handle < 0)
            {
                _grid.Paint -= OnGrid_Paint_ScrollToPending;
                return;
            }

            try
            {
                _gridView.MakeRowVisible(handle, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            finally
            {
                _pendingMakeVisibleRowHandle = -1;
                _grid.Paint -= OnGrid_Paint_ScrollToPending;
            }
        }

        /// <summary>
        /// Sets the translatable captions from the resource strings. Runs at construction and again
        /// on every language change.
        /// </summary>
        void Localize()
        {
            _colDisplayName.Caption = PlantToolResources.Resources.PlantToolsResources.Name;
            _colUseInAssignTag.Caption = PlantToolResources.Resources.PlantToolsResources.UseInAssignTag;
            _colAdditionalTagFormat.Caption = PlantToolResources.Resources.PlantToolsResources.AdditionalTagFormats;
            _btnOk.Text = PlantToolResources.Resources.PlantToolsResources.OK;
        }

        /// <summary>
        /// Raises ConfirmClicked only; closing the picker or applying changes is left to the
        /// subscriber.
        /// </summary>
        private void OnBtnOk_Click(object sender, EventArgs e)
        {
            ConfirmClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The Up and Down buttons pass -1 and +1 to MoveFocusedProperty.
        /// </summary>
        private void OnBtnMoveUp_Click(object sender, EventArgs e)
        {
            MoveFocusedProperty(-1);
        }

        private void OnBtnMoveDown_Click(object sender, EventArgs e)
        {
            MoveFocusedProperty(+1);
        }

        /// <summary>
        /// Re-query the provider for the persisted property order of <paramref name="className"/> and stamp
        /// each loaded DataRow's OrderIndex to its position in that order list (or, for any property the
        /// order does not place, to a value after the ordered range). The grid sorts by OrderIndex
        /// ascending, so the row position follows the Assign Tag property order.
        /// </summary>
        void RefreshOrderIndex(string className)
        {
            if (_provider == null)
                return;

            // Nothing can be stamped until ShowClassProperties has bound a DataTable, which is why
            // it calls this method only after setting DataSource.
            DataTable table = _grid.DataSource as DataTable;

            if (table == null)
                return;

            (string logicalClass, string relatedClass) = SplitContainerAndRelated(className);

            // Keys come from SplitContainerAndRelated, so in related mode the order belongs to the
            // scope leaf plus this related class.
            IReadOnlyList<string> order = _provider.GetPickerClassPropertyOrder(logicalClass, _projectType, relatedClass);

            // Build a name→index lookup; missing names get NotOrderedBaseOffset + row index below.
            var lookup = new Dictionary<string, int>(StringComparer.Ordinal);

            if (order != null)
            {
                for (int i = 0; i < order.Count; i++)
                {
                    // Duplicate names keep their first position.
                    if (!lookup.ContainsKey(order[i]))
                        lookup.Add(order[i], i);
                }
            }

            int notOrderedCounter = 0;

            // Example: order [B, A] with table rows A, B, C gives A = 1, B = 0, C = 1,000,002. The
            // counter advances on every row, so an unordered row gets the offset plus its table
            // position, not its rank among unordered rows.
            foreach (DataRow row in table.Rows)
            {
                string name = row[ColName] as string ?? string.Empty;
                int oi;

                if (lookup.TryGetValue(name, out int ordered))
                {
                    oi = ordered;
                }
                else
                {
                    oi = NotOrderedBaseOffset + notOrderedCounter;
                }

                notOrderedCounter++;

                // Assigning only on change avoids needless row notifications. Any changed value
                // re-sorts the grid, because OrderIndex is its ascending sort column.
                if (!object.Equals(row[ColOrderIndex], oi))
                    row[ColOrderIndex] = oi;
            }
        }

        /// <summary>
        /// Move the focused property up (-1) or down (+1) within the picker's persisted ordering.
        /// Writes back via <see cref="IAssignTagDataProvider.MovePickerProperty"/> and then calls
        /// <see cref="RefreshOrderIndex"/> so the grid rows and OrderIndex stamps stay aligned.
        /// </summary>
        void MoveFocusedProperty(int direction)
        {
            if (_provider == null)
                return;

            if (_tree.FocusedNode == null)
                return;

            PickerClassNode nodeData = _tree.FocusedNode.Tag as PickerClassNode;

            if (nodeData == null)
                return;

            DataRow row = _gridView.GetFocusedDataRow();

            if (row == null)
                return;

            string propertyName = row[ColName] as string;

            if (string.IsNullOrEmpty(propertyName))
                return;

            try
            {
                (string logicalClass, string relatedClass) = SplitContainerAndRelated(nodeData.Name);
                // The provider performs the move within its stored order, and the local rows are
                // re-stamped only afterward. A failed move leaves the grid untouched.
                _provider.MovePickerProperty(logicalClass, propertyName, direction, _projectType, relatedClass);
                RefreshOrderIndex(nodeData.Name);

                PropertiesChanged?.Invoke(this, EventArgs.Empty);
                // Refreshed because the property may now be first or last.
                UpdateMoveButtonState();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Enable the row Up button when the focused property is not the first in the persisted order,
        /// Down when it is not the last. Disabled when nothing is focused or the property is unordered.
        /// </summary>
        void UpdateMoveButtonState()
        {
            // Both buttons start disabled. Any early exit or exception leaves them disabled,
            // because the assignment happens after the try.
            bool canUp = false;
            bool canDown = false;

            try
            {
                if (_provider != null && _tree.FocusedNode != null)
                {
                    PickerClassNode nodeData = _tree.FocusedNode.Tag as PickerClassNode;

                    if (nodeData != null)
                    {
                        DataRow row = _gridView.GetFocusedDataRow();

                        if (row != null)
                        {
                            string propertyName = row[ColName] as string;

                            if (!string.IsNullOrEmpty(propertyName))
                            {
                                (string logicalClass, string relatedClass) = SplitContainerAndRelated(nodeData.Name);

                                // Queries the provider on every focused-row change rather than
                                // reading the grid's OrderIndex.
                                IReadOnlyList<string> order = _provider.GetPickerClassPropertyOrder(logicalClass, _projectType, relatedClass);

                                if (order != null)
                                {
                                    int index = -1;

                                    for (int i = 0; i < order.Count; i++)
                                    {
                                        if (string.Equals(order[i], propertyName, StringComparison.Ordinal))
                                        {
                                            index = i;
                                            break;
                                        }
                                    }

                                    // Example with order [A, B, C]: A enables only Down, B enables
                                    // both, and C enables only Up. A property absent from the
                                    // order (index -1) enables neither.
                                    if (index >= 0)
                                    {
                                        canUp = index > 0;
                                        canDown = index < order.Count - 1;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }

            _btnMoveUp.Enabled = canUp;
            _btnMoveDown.Enabled = canDown;
        }

        /// <summary>
        /// Handler of the static event; exceptions are logged so a failing caption lookup does not
        /// propagate to the event source.
        /// </summary>
        void OnLanguageChanged(object sender, EventArgs e)
        {
            try { Localize(); }
            catch (Exception ex) { Log.Error(ex.Message, ex); }
        }

        /// <summary>
        /// Dispatches on mode and leaf. Related mode always uses PopulateTreeRelated; object mode
        /// shows the full hierarchy when there is no leaf, and otherwise the root-to-leaf chain.
        /// </summary>
        void PopulateTreeForCurrentMode()
        {
            if (_pickerMode == PickerMode.RelatedClasses)
            {
                PopulateTreeRelated();
                return;
            }

            if (string.IsNullOrEmpty(_leafClassName))
                PopulateTreeSettings();
            else
                PopulateTreeObject();
        }

        void PopulateTreeSettings()
        {
            // Suppresses grid reloads from focus changes while nodes are cleared and re-added. The
            // finally block resets the flag even if the provider throws.
            _populating = true;
            try
            {
                _tree.Nodes.Clear();

                // Nodes are added as returned, without pruning or copying.
                foreach (PickerClassNode root in _provider.GetPickerClassTree(_projectType))
                    AddTreeNode(null, root);
            }
            finally
            {
                _populating = false;
            }
        }

        /// <summary>
        /// Object-class scope: reveal every class on the root→leaf chain so the user can navigate
        /// the full inheritance lineage of the selected object. Hide unrelated branches and any
        /// root subtrees that don't lead to the leaf.
        /// </summary>
        void PopulateTreeObject()
        {
            _populating = true;
            try
            {
                _tree.Nodes.Clear();

                IReadOnlyList<PickerClassNode> roots = _provider.GetPickerClassTree(_projectType);
                // An empty related set means no node is ever treated as a related root. Pruning
                // then keeps only the leaf chain and the leaf's own subtree, all with
                // RelatedClassRoot null.
                var emptyRelated = new HashSet<string>(StringComparer.Ordinal);
                // Required by BuildPrunedTree's signature; its contents are not read afterward.
                var discardPlacedRelated = new HashSet<string>(StringComparer.Ordinal);

                foreach (PickerClassNode root in roots)
                {
                    // Roots that do not contain the leaf come back null and are skipped. Example:
                    // root R1 containing the leaf and root R2 without it yield a tree holding R1
                    // only.
                    PickerClassNode pruned = BuildPrunedTree(root, _leafClassName, emptyRelated, null, discardPlacedRelated);

                    if (pruned != null)
                        AddTreeNode(null, pruned);
                }
            }
            finally
            {
                _populating = false;
            }
        }

        /// <summary>
        /// Related-classes scope for <see cref="_currentLeafScopeClass"/>. The tree shows the branches
        /// of the class hierarchy that lead to the related classes of the scope leaf. Nodes carry
        /// <see cref="PickerClassNode.RelatedClassRoot"/> so the right pane knows which related class
        /// a clicked node belongs to. Any related class no hierarchy branch placed is appended at the
        /// end as a standalone subtree.
        /// </summary>
        void PopulateTreeRelated()
        {
            _populating = true;
            try
            {
                _tree.Nodes.Clear();

                // Falls back to the initial leaf when no scope has been captured.
                string leafClass = string.IsNullOrEmpty(_currentLeafScopeClass)
                    ? _leafClassName
                    : _currentLeafScopeClass;

                // With no scope or no related classes the tree stays empty, and the callers then
                // leave the grid without data.
                if (string.IsNullOrEmpty(leafClass))
                    return;

                IReadOnlyList<string> relatedNames = _provider.GetRelatedClassNames(leafClass, _projectType) ?? new List<string>();

                if (relatedNames.Count == 0)
                    return;

                // Ordinal set used both to detect related roots while pruning and to drive the
                // fallback pass.
                var relatedSet = new HashSet<string>(relatedNames, StringComparer.Ordinal);
                IReadOnlyList<PickerClassNode> roots = _provider.GetPickerClassTree(_projectType);
                var placed = new HashSet<string>(StringComparer.Ordinal);

                foreach (PickerClassNode root in roots)
                {
                    // Passing a null leaf turns off the leaf-chain rule, so only ancestors of
                    // related classes and the related subtrees survive. Ancestors keep
                    // RelatedClassRoot null, which makes ShowClassProperties clear the grid when
                    // they are focused.
                    PickerClassNode pruned = BuildPrunedTree(root, null, relatedSet, null, placed);

                    if (pruned != null)
                    {
                        // Also marks related classes nested below another related root, so they do
                        // not get a second, standalone subtree.
                        RecordRelatedPlacements(pruned, relatedSet, placed);
                        AddTreeNode(null, pruned);
                    }
                }

                // Any related class not placed through the hierarchy is added as its own subtree.
                // Tag every node in it with the related root so the right pane writes under the
                // related class.
                foreach (string name in relatedSet)
                {
                    if (placed.Contains(name))
                        continue;

                    // Fallback for related classes missing from the hierarchy returned by
                    // GetPickerClassTree. A null subtree is skipped, and that class is then not
                    // shown.
                    PickerClassNode subtree = _provider.GetPickerClassSubtree(name, _projectType);

                    if (subtree != null)
                    {
                        // Stamping mutates the node objects returned by the provider in place.
                        StampRelatedClassRoot(subtree, name);
                        RecordRelatedPlacements(subtree, relatedSet, placed);
                        AddTreeNode(null, subtree);
                    }
                }
            }
            finally
            {
                _populating = false;
            }
        }

        /// <summary>
        /// Recursive tree pruning. Returns a copy of <paramref name="source"/> with the branches that
        /// lead to the leaf or to a related class, or null when the node has nothing to contribute.
        ///
        /// activeRelatedRoot tracks which related class the descent is currently working under
        /// (null in object view or outside a related class subtree).
        /// </summary>
        PickerClassNode BuildPrunedTree(PickerClassNode source, string leafClassName,
                                               HashSet<string> relatedSet, string activeRelatedRoot,
                                               HashSet<string> placedRelated)
        {
            if (source == null)
                return null;

            // Example in object view, with hierarchy A→B→C and leaf C. A and B are on the chain
            // and are recursed. C is the leaf, so its whole subtree is cloned. A sibling D of B
            // returns null: it is off the chain, not related, and has no surviving children.
            bool onLeafChain = IsLeafOrAncestor(source, leafClassName);

            // A related class counts as a root only when no related root is active above it.
            // Nested related classes are cloned under the outer one and carry its name.
            bool isRelatedRoot = activeRelatedRoot == null && relatedSet.Contains(source.Name);

            bool hasActiveParent = activeRelatedRoot != null;

            bool isLeaf = string.Equals(source.Name, leafClassName, StringComparison.Ordinal);

            // Stamp inherited from above; replaced by this node's own name when it starts a
            // related subtree.
            string scopeRelatedRoot = activeRelatedRoot;

            if (isRelatedRoot)
            {
                scopeRelatedRoot = source.Name;
                placedRelated.Add(source.Name);
            }

            // Below a related root, an active related parent or the leaf itself, descendants are
            // copied verbatim with the resolved RelatedClassRoot.
            bool isScopePath = isRelatedRoot || hasActiveParent || isLeaf;

            var children = new List<PickerClassNode>();

            if (source.Children != null)
            {
                foreach (PickerClassNode child in source.Children)
                {
                    // Scope paths clone whole subtrees without further pruning; other nodes
                    // recurse so that pruning continues below them.
                    PickerClassNode stampedChild = isScopePath
                        ? CloneSubtreeStamping(child, scopeRelatedRoot)
                        : BuildPrunedTree(child, leafClassName, relatedSet, scopeRelatedRoot, placedRelated);

                    if (stampedChild != null)
                        children.Add(stampedChild);
                }
            }

            // A node is dropped only when it is not on the leaf chain, not a related root, not
            // under an active related root, and has no kept child.
            if (!onLeafChain && !isRelatedRoot && !hasActiveParent && children.Count == 0)
                return null;

            // Always a fresh node, so the provider's tree objects are not modified here.
            return new PickerClassNode
            {
                Name = source.Name,
                DisplayName = source.DisplayName,
                Children = children,
                RelatedClassRoot = scopeRelatedRoot
            };
        }

        /// <summary>
        /// Deep-copy a subtree from the underlying class tree, stamping every node with
        /// <paramref name="relatedRoot"/>.
        /// </summary>
        static PickerClassNode CloneSubtreeStamping(PickerClassNode source, string relatedRoot)
        {
            if (source == null) return null;

            var children = new List<PickerClassNode>();
            // A null Children list in the source becomes an empty list in the copy.
            if (source.Children != null)
            {
                foreach (PickerClassNode child in source.Children)
                    children.Add(CloneSubtreeStamping(child, relatedRoot));
            }

            return new PickerClassNode
            {
                Name = source.Name,
                DisplayName = source.DisplayName,
                Children = children,
                RelatedClassRoot = relatedRoot
            };
        }

        /// <summary>
        /// After a subtree is placed in the related tree, record which related classes found a
        /// home in this branch so the fallback pass at the end only emits subtrees that nothing
        /// else covered.
        /// </summary>
        static void RecordRelatedPlacements(PickerClassNode node, HashSet<string> relatedSet, HashSet<string> placedRelated)
        {
            // Walks the whole subtree, so a related class at any depth counts as placed.
            if (node == null || relatedSet == null || placedRelated == null)
                return;

            if (relatedSet.Contains(node.Name))
                placedRelated.Add(node.Name);

            if (node.Children == null)
                return;

            foreach (PickerClassNode child in node.Children)
                RecordRelatedPlacements(child, relatedSet, placedRelated);
        }

        /// <summary>
        /// Stamp every node under <paramref name="node"/> with <paramref name="relatedRoot"/>;
        /// used for related subtrees that the hierarchy did not place.
        /// </summary>
        static void StampRelatedClassRoot(PickerClassNode node, string relatedRoot)
        {
            if (node == null)
                return;

            node.RelatedClassRoot = relatedRoot;

            if (node.Children == null)
                return;

            foreach (PickerClassNode child in node.Children)
                StampRelatedClassRoot(child, relatedRoot);
        }

        /// <summary>
        /// True when the node is the leaf or one of its ancestors — i.e. the chain the user cares
        /// about. A null leaf never matches.
        /// </summary>
        static bool IsLeafOrAncestor(PickerClassNode node, string leafClassName)
        {
            if (node == null || string.IsNullOrEmpty(leafClassName))
                return false;

            if (string.Equals(node.Name, leafClassName, StringComparison.Ordinal))
                return true;

            // ContainsDescendant searches the full subtree on each call, so pruning a deep
            // hierarchy repeats these walks for every node on the way down.
            return ContainsDescendant(node, leafClassName);
        }

        /// <summary>
        /// Depth-first search by ordinal name; a node with null Children ends that branch.
        /// </summary>
        static bool ContainsDescendant(PickerClassNode node, string targetName)
        {
            if (node?.Children == null)
                return false;

            foreach (PickerClassNode child in node.Children)
            {
                if (string.Equals(child.Name, targetName, StringComparison.Ordinal))
                    return true;

                if (ContainsDescendant(child, targetName))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Builds TreeList nodes depth-first from the PickerClassNode tree. The single column shows
        /// DisplayName, and the Tag keeps the node, so later lookups (focus, storage keys, icons,
        /// labels) read Name and RelatedClassRoot from it.
        /// </summary>
        void AddTreeNode(TreeListNode parent, PickerClassNode data)
        {
            TreeListNode node = _tree.AppendNode(new object[] { data.DisplayName }, parent);
            node.Tag = data;

            if (data.Children != null)
            {
                foreach (PickerClassNode child in data.Children)
                    AddTreeNode(node, child);
            }
        }

        /// <summary>
        /// Expanding every ancestor first keeps the focused node from sitting inside a collapsed
        /// branch. An unknown or empty name leaves focus as it was.
        /// </summary>
        void FocusClass(string className)
        {
            if (string.IsNullOrEmpty(className))
                return;

            TreeListNode match = FindNodeByClassName(_tree.Nodes, className);

            if (match != null)
            {
                for (TreeListNode p = match.ParentNode; p != null; p = p.ParentNode)
                    p.Expanded = true;

                _tree.FocusedNode = match;
            }
        }

        /// <summary>
        /// Pre-order depth-first search returning the first node whose Tag has the given Name. If a
        /// class appears more than once in the tree, the one met first wins.
        /// </summary>
        TreeListNode FindNodeByClassName(TreeListNodes nodes, string className)
        {
            foreach (TreeListNode n in nodes)
            {
                PickerClassNode data = n.Tag as PickerClassNode;

                if (data != null && string.Equals(data.Name, className, StringComparison.Ordinal))
                    return n;

                TreeListNode found = FindNodeByClassName(n.Nodes, className);

                if (found != null)
                    return found;
            }

            return null;
        }

        #endregion

        #region Events

        /// <summary>
        /// PropertiesChanged follows each successful provider write; ConfirmClicked follows the OK
        /// button.
        /// </summary>
        public event EventHandler PropertiesChanged;
        public event EventHandler ConfirmClicked;

        /// <summary>
        /// Show or hide the footer OK button. Set to false when the parent owns the confirm action.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowConfirmButton
        {
            get => _footerPanel.Visible;
            set => _footerPanel.Visible = value;
        }

        #endregion

        #region Events (tree)

        /// <summary>
        /// Updates the scope bookkeeping even during rebuilds, but reloads the grid only outside
        /// them. The two try blocks keep a failure in the first step from blocking the grid
        /// refresh.
        /// </summary>
        private void OnTreeFocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            try
            {
                PickerClassNode nd = e.Node == null ? null : e.Node.Tag as PickerClassNode;

                if (nd != null)
                {
                    // Only object view moves the scope. In related view the scope leaf stays fixed
                    // while the user browses its related classes.
                    if (_pickerMode == PickerMode.ObjectClasses)
                    {
                        // Object view: the focused class becomes the scope leaf used by the mode button.
                        _currentLeafScopeClass = nd.Name;
                        _lastFocusedObjectClass = nd.Name;
                        // Cache first, then redraw the button from that cache.
                        RecomputeScopeRelated();
                        UpdateModeButton();
                    }
                    else if (!string.IsNullOrEmpty(nd.RelatedClassRoot))
                    {
                        // Related view: remember the focused related class so the mode button can
                        // return to it.
                        _lastFocusedRelatedClass = nd.Name;
                    }
                }

                UpdateScopeLabel();
            }
            catch (Exception ex) { Log.Error(ex.Message, ex); }

            // During a rebuild, the caller fills the grid itself once the tree is complete.
            if (_populating)
                return;

            try { ShowClassProperties(e.Node); }
            catch (Exception ex) { Log.Error(ex.Message, ex); }
        }
        #endregion

        #region Mode button + scope label + icon/display lookups

        /// <summary>
        /// Toggles between the two views for the current scope leaf: rebuilds the tree, restores
        /// the class last focused in the target view, and reloads the grid.
        /// </summary>
        private void OnBtnMode_Click(object sender, EventArgs e)
        {
            string scopeLeaf = string.IsNullOrEmpty(_currentLeafScopeClass) ? _leafClassName : _currentLeafScopeClass;

            // Settings mode with no captured scope has nothing to switch to.
            if (string.IsNullOrEmpty(scopeLeaf))
                return;

            try
            {
                // Flip mode: object → related, related → object. The scope leaf stays the same;
                // only the tree pruning rule changes.
                _pickerMode = _pickerMode == PickerMode.ObjectClasses
                    ? PickerMode.RelatedClasses
                    : PickerMode.ObjectClasses;

                PopulateTreeForCurrentMode();

                // Object view tries the last focused object class, then the scope, then the
                // initial leaf. Related view uses only the remembered related class.
                string focusClass = _pickerMode == PickerMode.ObjectClasses
                    ? _lastFocusedObjectClass ?? _currentLeafScopeClass ?? _leafClassName
                    : _lastFocusedRelatedClass;

                TreeListNode node = string.IsNullOrEmpty(focusClass) ? null : FindNodeByClassName(_tree.Nodes, focusClass);

                if (node == null && _tree.Nodes.Count > 0)
                {
                    node = _tree.Nodes[0];

                    // Forget a related class that is not in the rebuilt tree, so it is not retried
                    // next time.
                    if (_pickerMode == PickerMode.RelatedClasses)
                        _lastFocusedRelatedClass = null;
                }

                if (node != null)
                {
                    // Goes through FocusClass rather than a direct assignment, so ancestors are
                    // expanded.
                    FocusClass((node.Tag as PickerClassNode)?.Name);
                    // Refresh the right pane even when the focused class hasn't changed, since the
                    // mode change alters the property set.
                    ShowClassProperties(_tree.FocusedNode);
                }
                else
                {
                    // Empty tree, for example related view for a scope that has no related
                    // classes.
                    _grid.DataSource = null;
                }

                UpdateModeButton();
                UpdateScopeLabel();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Cache whether the scope leaf has any related classes so the mode button can be updated
        /// without querying the provider each time.
        /// </summary>
        void RecomputeScopeRelated()
        {
            // Reset first, so a failed or skipped query leaves the mode button disabled in object
            // view.
            _currentScopeHasRelated = false;

            try
            {
                string scopeLeaf = string.IsNullOrEmpty(_currentLeafScopeClass) ? _leafClassName : _currentLeafScopeClass;

                if (string.IsNullOrEmpty(scopeLeaf) || _provider == null)
                    return;

                var related = _provider.GetRelatedClassNames(scopeLeaf, _projectType);

                _currentScopeHasRelated = related != null && related.Count > 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Hidden when there is no scope leaf. Otherwise enabled when the scope has related
        /// classes, and always enabled in related view so the user can switch back.
        /// </summary>
        void UpdateModeButton()
        {
            try
            {
                string scopeLeaf = string.IsNullOrEmpty(_currentLeafScopeClass) ? _leafClassName : _currentLeafScopeClass;

                if (string.IsNullOrEmpty(scopeLeaf))
                {
                    _btnMode.Visible = false;
                    return;
                }

                _btnMode.Visible = true;

                bool hasRelated = _currentScopeHasRelated || _pickerMode == PickerMode.RelatedClasses;
                _btnMode.Enabled = hasRelated;

                // Object mode shows the scope leaf's class image; related mode shows a link glyph.
                // When no related classes exist the object-mode button is disabled, which the
                // tooltip explains.
                if (_pickerMode == PickerMode.ObjectClasses)
                {
                    // Object view shows the scope class's icon; ResolveClassIconWithFallback
                    // searches up the tree for one.
                    _btnMode.ImageOptions.Image = ResolveClassIconWithFallback(scopeLeaf);
                    _btnMode.ToolTip = _currentScopeHasRelated
                        ? "Switch to related classes"
                        : "No related classes for this object";
                }
                else
                {
                    // The link icon variant is chosen to contrast with the skin's Window color.
                    Image link = IsCurrentSkinDark()
                        ? PlantToolResources.Resources.PlantToolsResources.HyperLink_Dark
                        : PlantToolResources.Resources.PlantToolsResources.HyperLink_Light;
                    // Scaled to 16×16 for the 24-pixel button; a new bitmap is created on every
                    // update.
                    _btnMode.ImageOptions.Image = new Bitmap(link, new Size(16, 16));
                    _btnMode.ToolTip = "Switch to object classes";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Builds "Scope: X", or "Scope: X, Related: Y" in related view when a related node is
        /// focused, using display names from the current tree. Example: scope S shown as "S" with
        /// focused related class R shown as "R" gives "Scope: S, Related: R". A class absent from
        /// the current tree appears under its raw name.
        /// </summary>
        void UpdateScopeLabel()
        {
            try
            {
                string scopeLeaf = string.IsNullOrEmpty(_currentLeafScopeClass) ? _leafClassName : _currentLeafScopeClass;

                if (string.IsNullOrEmpty(scopeLeaf))
                {
                    _lblScope.Visible = false;
                    return;
                }

                string scopeDisplay = ResolveClassDisplay(scopeLeaf);

                string focusedHighlight = null;

                if (_pickerMode == PickerMode.RelatedClasses && _tree.FocusedNode != null)
                {
                    PickerClassNode nd = _tree.FocusedNode.Tag as PickerClassNode;

                    // Ancestor nodes without a related root add no Related part.
                    if (nd != null && !string.IsNullOrEmpty(nd.RelatedClassRoot))
                        focusedHighlight = ResolveClassDisplay(nd.Name);
                }

                _lblScope.Text = string.IsNullOrEmpty(focusedHighlight)
                    ? "Scope: " + scopeDisplay
                    : "Scope: " + scopeDisplay + ", Related: " + focusedHighlight;
                _lblScope.Visible = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Resolve the (logicalClass, relatedClass) pair used for the property-order calls. In related
        /// mode this is the scope leaf plus the focused related class; in object mode it returns the
        /// focused class unchanged with relatedClass null.
        /// </summary>
        (string LogicalClass, string RelatedClass) SplitContainerAndRelated(string focusedClassName)
        {
            // Like ResolveStorageKeys, it falls back to the initial leaf, and to object-style keys
            // when no leaf is known.
            if (_pickerMode == PickerMode.RelatedClasses)
            {
                string scopeLeaf = string.IsNullOrEmpty(_currentLeafScopeClass)
                    ? _leafClassName
                    : _currentLeafScopeClass;
                if (!string.IsNullOrEmpty(scopeLeaf))
                    return (scopeLeaf, focusedClassName);
            }
            return (focusedClassName, null);
        }

        /// <summary>
        /// Walk up the tree path of <paramref name="className"/> looking for the first class that has
        /// an image in <see cref="ClassImagesProvider"/>; return it. When none is found fall back to
        /// the "not available" placeholder.
        /// </summary>
        Image ResolveClassIconWithFallback(string className)
        {
            // Whether the project type is P3d is passed to the image lookup.
            bool useP3d = _projectType == PickerProjectType.P3d;

            try
            {
                // Only classes present in the current tree can be found; an absent class goes
                // straight to the placeholder.
                TreeListNode node = FindNodeByClassName(_tree.Nodes, className);

                while (node != null)
                {
                    PickerClassNode pcn = node.Tag as PickerClassNode;
                    if (pcn != null && !string.IsNullOrEmpty(pcn.Name))
                    {
                        Image image = null;
                        // A failing lookup for one class is ignored, and the search continues with
                        // its parent.
                        try { image = ClassImagesProvider.GetClassImage(pcn.Name, useP3d); }
                        catch { }
                        if (image != null)
                            return image;
                    }
                    node = node.ParentNode;
                }
            }
            catch { }

            return PlantToolResources.Resources.PlantToolsResources.ClassImage_NotAvailable;
        }

        /// <summary>
        /// Dark means the skin's Window color has HSL brightness below 0.5. Any skin lookup failure
        /// counts as light.
        /// </summary>
        static bool IsCurrentSkinDark()
        {
            try
            {
                Color window = CommonSkins.GetSkin(UserLookAndFeel.Default).Colors.GetColor("Window");
                return window.GetBrightness() < 0.5f;
            }
            catch { return false; }
        }

        /// <summary>
        /// Maps a class name to the DisplayName of its node in the current tree. Empty input, an
        /// absent node or an empty DisplayName returns the name unchanged.
        /// </summary>
        string ResolveClassDisplay(string className)
        {
            if (string.IsNullOrEmpty(className))
                return className;

            try
            {
                TreeListNode match = FindNodeByClassName(_tree.Nodes, className);

                if (match != null)
                {
                    PickerClassNode pcn = match.Tag as PickerClassNode;
                    if (pcn != null && !string.IsNullOrEmpty(pcn.DisplayName))
                        return pcn.DisplayName;
                }
            }
            catch { }

            return className;
        }

        #endregion

        #region Events (properties grid)

        /// <summary>
        /// Rebuilds the grid for one tree node. Lists the properties of the node's class, reads
        /// each one's state and additional format under the keys from ResolveStorageKeys, binds a
        /// fresh DataTable, then applies the persisted order and display-only format values.
        /// _populating is held throughout, so writes into rows do not reach the provider.
        /// </summary>
        void ShowClassProperties(TreeListNode node)
        {
            PickerClassNode nodeData = node == null ? null : node.Tag as PickerClassNode;

            if (nodeData == null)
            {
                _grid.DataSource = null;
                return;
            }

            // Related view: the right pane is editable only when the focused tree node is a
            // Related Class. Any other node clears the grid.
            if (_pickerMode == PickerMode.RelatedClasses
                && !string.IsNullOrEmpty(string.IsNullOrEmpty(_currentLeafScopeClass) ? _leafClassName : _currentLeafScopeClass)
                && string.IsNullOrEmpty(nodeData.RelatedClassRoot))
            {
                _grid.DataSource = null;
                return;
            }

            _populating = true;
            try
            {
                DataTable table = new DataTable();
                table.Columns.Add(ColDisplayName, typeof(string));
                table.Columns.Add(ColUseInAssignTag, typeof(int));
                table.Columns.Add(ColAdditionalTagFormat, typeof(string));
                table.Columns.Add(ColName, typeof(string));
                table.Columns.Add(ColIsInherited, typeof(bool));
                table.Columns.Add(ColOrderIndex, typeof(int));

                // Properties come from the node's own class, while the state and format keys may
                // belong to the scope leaf in related view.
                IReadOnlyList<PickerPropertyDescriptor> properties = _provider.GetPickerPropertiesForClass(nodeData.Name, _projectType);
                (string logicalClass, string relatedClassForState) = ResolveStorageKeys(nodeData);

                // In object mode, hide the properties that back the class's tag-format entries.
                HashSet<string> hidden = null;
                // Only in object view with a leaf; settings mode and related view list every
                // property.
                if (_pickerMode == PickerMode.ObjectClasses && !string.IsNullOrEmpty(_leafClassName))
                {
                    var hiddenSource = _provider.GetTagFormatRelatedPropertyNames(nodeData.Name, _projectType);
                    if (hiddenSource != null && hiddenSource.Count > 0)
                    {
                        hidden = new HashSet<string>(hiddenSource, StringComparer.Ordinal);
                    }
                }

                int sortOrderCounter = 0;

                foreach (PickerPropertyDescriptor prop in properties)
                {
                    // Hidden rows are left out entirely, so they cannot be focused, ordered or
                    // toggled here.
                    if (hidden != null && hidden.Contains(prop.Name))
                        continue;

                    PickerPropertyState state = _provider.GetPickerPropertyState(logicalClass, prop.Name, _projectType, relatedClassForState);
                    string fmt = _provider.GetPickerPropertyAdditionalTagFormat(logicalClass, prop.Name, _projectType, relatedClassForState);

                    DataRow dataRow = table.NewRow();
                    dataRow[ColDisplayName] = prop.DisplayName;
                    dataRow[ColUseInAssignTag] = StateToInt(state);
                    dataRow[ColAdditionalTagFormat] = fmt ?? string.Empty;
                    dataRow[ColName] = prop.Name;
                    dataRow[ColIsInherited] = prop.IsInherited;
                    // Provisional sort key, overwritten by RefreshOrderIndex once the table is
                    // bound.
                    dataRow[ColOrderIndex] = NotOrderedBaseOffset + sortOrderCounter;
                    table.Rows.Add(dataRow);

                    sortOrderCounter++;
                }

                // The combo list is rebuilt for each class before binding, so the editor offers
                // that class's format names.
                PopulateTagFormatCombo(nodeData.Name);
                _grid.DataSource = table;

                // Stamp OrderIndex from the persisted property-order list.
                RefreshOrderIndex(nodeData.Name);

                // Show the class's primary tag format name on the "Tag" row.
                string primaryFormatName = _provider.GetPickerClassPrimaryTagFormatName(nodeData.Name, _projectType);
                // Display only: this method never writes the value to the provider, and
                // ShowingEditor keeps the cell from being edited.
                if (!string.IsNullOrEmpty(primaryFormatName))
                {
                    foreach (DataRow dr in table.Rows)
                    {
                        if (string.Equals(dr[ColName] as string, "Tag", StringComparison.Ordinal))
                        {
                            dr[ColAdditionalTagFormat] = primaryFormatName;
                            break;
                        }
                    }
                }

                // Related view: fill empty additional-format cells with the format configured for
                // the class itself (without a related-class key).
                if (_pickerMode == PickerMode.RelatedClasses)
                {
                    foreach (DataRow dr in table.Rows)
                    {
                        string name = dr[ColName] as string;
                        if (string.IsNullOrEmpty(name)) continue;
                        if (string.Equals(name, "Tag", StringComparison.Ordinal)) continue;

                        string existing = dr[ColAdditionalTagFormat] as string;
                        if (!string.IsNullOrEmpty(existing)) continue;

                        // Shown only; nothing is stored under the related key unless the user
                        // later edits the cell.
                        string typed = _provider.GetPickerPropertyAdditionalTagFormat(nodeData.Name, name, _projectType, null);
                        if (!string.IsNullOrEmpty(typed))
                        {
                            dr[ColAdditionalTagFormat] = typed;
                        }
                    }
                }
            }
            finally
            {
                _populating = false;
            }
        }

        void PopulateTagFormatCombo(string className)
        {
            // The leading empty item lets the user clear a format; choosing it writes an empty
            // string through Grid_CellValueChanged.
            _formatComboRepo.Items.Clear();
            _formatComboRepo.Items.Add(string.Empty);

            foreach (string name in _provider.GetPickerTagFormatNamesForClass(className, _projectType))
                _formatComboRepo.Items.Add(name);
        }

        #endregion

        #region Events (repository)

        /// <summary>
        /// Maps the stored integer to a check state for the check-box repository item: 1 is
        /// checked, 2 indeterminate, and anything else, including a non-int value, unchecked.
        /// Handled tells the editor to use this mapping.
        /// </summary>
        void UseInAssignTag_QueryCheckStateByValue(object sender, QueryCheckStateByValueEventArgs e)
        {
            int value = e.Value is int i ? i : PsNotSelected;

            switch (value)
            {
                case PsSelected:
                    e.CheckState = System.Windows.Forms.CheckState.Checked;
                    break;
                case PsInherited:
                    e.CheckState = System.Windows.Forms.CheckState.Indeterminate;
                    break;
                default:
                    e.CheckState = System.Windows.Forms.CheckState.Unchecked;
                    break;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Reverse mapping from the check state back to the stored integer.
        /// </summary>
        void UseInAssignTag_QueryValueByCheckState(object sender, QueryValueByCheckStateEventArgs e)
        {
            switch (e.CheckState)
            {
                case System.Windows.Forms.CheckState.Checked:
                    e.Value = PsSelected;
                    break;
                case System.Windows.Forms.CheckState.Indeterminate:
                    e.Value = PsInherited;
                    break;
                default:
                    e.Value = PsNotSelected;
                    break;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Persists a state chosen through the check-box editor, with the same storage keys and
        /// ownership rule as RowCellClick but without the order refresh.
        /// </summary>
        void UseInAssignTag_CheckStateChanged(object sender, EventArgs e)
        {
            if (_populating)
                return;

            CheckEdit ce = sender as CheckEdit;

            if (ce == null)
                return;

            if (_tree.FocusedNode == null)
                return;

            PickerClassNode nodeData = _tree.FocusedNode.Tag as PickerClassNode;

            if (nodeData == null)
                return;

            DataRow row = _gridView.GetFocusedDataRow();

            if (row == null)
                return;

            string propertyName = row[ColName] as string;

            if (string.IsNullOrEmpty(propertyName))
                return;

            PickerPropertyState newState;

            switch (ce.CheckState)
            {
                case System.Windows.Forms.CheckState.Checked:
                    newState = PickerPropertyState.Selected;
                    break;
                case System.Windows.Forms.CheckState.Indeterminate:
                    newState = PickerPropertyState.Inherited;
                    break;
                default:
                    newState = PickerPropertyState.NotSelected;
                    break;
            }

            bool ownedStateStorage = newState != PickerPropertyState.Inherited;

            try
            {
                (string logicalClass, string relatedClass) = ResolveStorageKeys(nodeData);
                _provider.SetPickerPropertyState(logicalClass, propertyName, newState, _projectType, ownedStateStorage, relatedClass);
                // The row is updated only after the provider has accepted the change.
                row[ColUseInAssignTag] = StateToInt(newState);
                PropertiesChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Skip opening the combo editor for the reserved "Tag" row — its additional format is the
        /// class's primary tag format and cannot be changed here.
        /// </summary>
        void OnGridView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (!ReferenceEquals(_gridView.FocusedColumn, _colAdditionalTagFormat))
                    return;

                DataRow row = _gridView.GetFocusedDataRow();
                if (row == null)
                    return;

                if (string.Equals(row[ColName] as string, "Tag", StringComparison.Ordinal))
                    e.Cancel = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        #endregion

        #region Events (tooltips)

        // Tooltip shown on the additional-format cell of the "Tag" row.
        void OnGridToolTip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Resolves the cell under the mouse through CalcHitInfo and leaves e.Info unset for
            // every other cell, so no tooltip appears there.
            try
            {
                if (!ReferenceEquals(e.SelectedControl, _grid))
                    return;

                GridHitInfo hit = _gridView.CalcHitInfo(e.ControlMousePosition);

                if (!hit.InRowCell)
                    return;

                if (!ReferenceEquals(hit.Column, _colAdditionalTagFormat))
                    return;

                DataRow row = _gridView.GetDataRow(hit.RowHandle);

                if (row == null)
                    return;

                if (!string.Equals(row[ColName] as string, "Tag", StringComparison.Ordinal))
                    return;

                // Include the row handle in the object id so each row gets its own tooltip.
                string cellId = "PrimaryTagFormat-" + hit.RowHandle;
                e.Info = new ToolTipControlInfo(
                    cellId,
                    PlantToolResources.Resources.PlantToolsResources.AssignTag_PrimaryTagFormatTooltip);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Persists an additional-format change from the combo editor; other columns and changes
        /// made during a rebuild are ignored.
        /// </summary>
        private void Grid_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            if (_populating)
                return;

            if (!ReferenceEquals(e.Column, _colAdditionalTagFormat))
                return;

            if (_tree.FocusedNode == null)
                return;

            PickerClassNode nodeData = _tree.FocusedNode.Tag as PickerClassNode;

            if (nodeData == null)
                return;

            DataRow row = _gridView.GetDataRow(e.RowHandle);

            if (row == null)
                return;

            string propertyName = row[ColName] as string;

            if (string.IsNullOrEmpty(propertyName))
                return;

            // A null value is passed on as null; the combo's empty item arrives as an empty
            // string.
            string value = e.Value == null ? null : e.Value.ToString();

            try
            {
                (string logicalClass, string relatedClass) = ResolveStorageKeys(nodeData);
                _provider.SetPickerPropertyAdditionalTagFormat(logicalClass, propertyName, value, _projectType, relatedClass);
                PropertiesChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Inverse of IntToState; any state other than Selected or Inherited is stored as 0.
        /// </summary>
        static int StateToInt(PickerPropertyState s)
        {
            switch (s)
            {
                case PickerPropertyState.Selected:
                    return PsSelected;
                case PickerPropertyState.Inherited:
                    return PsInherited;
                default:
                    return PsNotSelected;
            }
        }

        /// <summary>
        /// Detaching from the static language event means the event no longer references this
        /// control after disposal. Errors during removal are ignored.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try { PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnLanguageChanged; }
                catch { }

                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Designer

        /// <summary>
        /// Builds the layout. The split container holds the tree on the left; on the right, a
        /// 28-pixel top toolbar (mode, up, down, scope label) sits above a host panel whose
        /// 28-pixel top padding keeps the grid below it. The OK footer docks at the bottom. Also
        /// hides the Name, IsInherited and OrderIndex columns, sorts the grid by OrderIndex and the
        /// tree by its class column, and wires the designer-level events.
        /// </summary>
        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _split = new SplitContainer();
            _tree = new TreeList();
            _treeColClass = new TreeListColumn();
            _grid = new GridControl();
            _gridView = new GridView();
            _colDisplayName = new GridColumn();
            _colUseInAssignTag = new GridColumn();
            _colAdditionalTagFormat = new GridColumn();
            _colName = new GridColumn();
            _colIsInherited = new GridColumn();
            _colOrderIndex = new GridColumn();
            _useInAssignTagRepo = new RepositoryItemCheckEdit();
            _formatComboRepo = new RepositoryItemComboBox();
            _footerPanel = new Panel();
            _btnOk = new SimpleButton();
            _rightToolbar = new Panel();
            _gridHost = new Panel();
            _btnMoveUp = new SimpleButton();
            _btnMoveDown = new SimpleButton();
            _btnMode = new SimpleButton();
            _lblScope = new LabelControl();
            ((ISupportInitialize)_split).BeginInit();
            _split.Panel1.SuspendLayout();
            _split.Panel2.SuspendLayout();
            _split.SuspendLayout();
            ((ISupportInitialize)_tree).BeginInit();
            ((ISupportInitialize)_grid).BeginInit();
            ((ISupportInitialize)_gridView).BeginInit();
            ((ISupportInitialize)_useInAssignTagRepo).BeginInit();
            ((ISupportInitialize)_formatComboRepo).BeginInit();
            SuspendLayout();
            //
            // _split
            //
            _split.Dock = DockStyle.Fill;
            _split.Location = new Point(0, 0);
            _split.Name = "_split";
            _split.Orientation = System.Windows.Forms.Orientation.Vertical;
            _split.Panel1.Controls.Add(_tree);
            _split.Panel2.Controls.Add(_rightToolbar);
            _split.Panel2.Controls.Add(_gridHost);
            _gridHost.Controls.Add(_grid);
            _split.Size = new Size(640, 400);
            _split.SplitterDistance = 260;
            _split.TabIndex = 0;
            //
            // _tree
            //
            _tree.Columns.AddRange(new TreeListColumn[] { _treeColClass });
            _tree.Dock = DockStyle.Fill;
            _tree.Location = new Point(0, 0);
            _tree.Name = "_tree";
            _tree.OptionsBehavior.Editable = false;
            _tree.OptionsSelection.SelectNodesOnRightClick = true;
            _tree.OptionsView.ShowColumns = false;
            _tree.OptionsView.ShowHorzLines = false;
            _tree.OptionsView.ShowIndicator = false;
            _tree.OptionsView.ShowTreeLines = DefaultBoolean.True;
            _tree.OptionsView.ShowVertLines = false;
            _tree.Size = new Size(260, 400);
            _tree.TabIndex = 0;
            _tree.FocusedNodeChanged += OnTreeFocusedNodeChanged;
            //
            // _treeColClass
            //
            _treeColClass.Caption = "Class";
            _treeColClass.FieldName = "BaseColumn";
            _treeColClass.Name = "_treeColClass";
            _treeColClass.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            _treeColClass.Visible = true;
            _treeColClass.VisibleIndex = 0;
            //
            // _gridHost
            //
            _gridHost.Dock = DockStyle.Fill;
            _gridHost.Padding = new Padding(0, 28, 0, 0);
            _gridHost.Name = "_gridHost";
            //
            // _grid
            //
            _grid.Dock = DockStyle.Fill;
            _grid.Location = new Point(0, 0);
            _grid.MainView = _gridView;
            _grid.Name = "_grid";
            _grid.RepositoryItems.AddRange(new RepositoryItem[] { _useInAssignTagRepo, _formatComboRepo });
            _grid.Size = new Size(376, 400);
            _grid.TabIndex = 0;
            _grid.ViewCollection.AddRange(new BaseView[] { _gridView });
            //
            // _gridView
            //
            _gridView.Columns.AddRange(new GridColumn[] { _colDisplayName, _colUseInAssignTag, _colAdditionalTagFormat, _colName, _colIsInherited, _colOrderIndex });
            _gridView.GridControl = _grid;
            _gridView.Name = "_gridView";
            _gridView.OptionsBehavior.AllowAddRows = DefaultBoolean.False;
            _gridView.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
            _gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            _gridView.OptionsView.ShowColumnHeaders = true;
            _gridView.OptionsView.ShowGroupPanel = false;
            _gridView.OptionsView.ShowIndicator = false;
            _gridView.CellValueChanged += Grid_CellValueChanged;
            //
            // _colDisplayName
            //
            _colDisplayName.Caption = "Name";
            _colDisplayName.FieldName = ColDisplayName;
            _colDisplayName.Name = "_colDisplayName";
            _colDisplayName.OptionsColumn.ReadOnly = true;
            _colDisplayName.Visible = true;
            _colDisplayName.VisibleIndex = 0;
            _colDisplayName.Width = 140;
            //
            // _colUseInAssignTag
            //
            _colUseInAssignTag.Caption = "Use in Assign Tag";
            _colUseInAssignTag.FieldName = ColUseInAssignTag;
            _colUseInAssignTag.Name = "_colUseInAssignTag";
            _colUseInAssignTag.OptionsColumn.AllowEdit = false;
            _colUseInAssignTag.OptionsColumn.AllowFocus = false;
            _colUseInAssignTag.Visible = true;
            _colUseInAssignTag.VisibleIndex = 1;
            _colUseInAssignTag.Width = 100;
            //
            // _colAdditionalTagFormat
            //
            _colAdditionalTagFormat.Caption = "Additional Tag Formats";
            _colAdditionalTagFormat.ColumnEdit = _formatComboRepo;
            _colAdditionalTagFormat.FieldName = ColAdditionalTagFormat;
            _colAdditionalTagFormat.Name = "_colAdditionalTagFormat";
            _colAdditionalTagFormat.Visible = true;
            _colAdditionalTagFormat.VisibleIndex = 2;
            _colAdditionalTagFormat.Width = 130;
            //
            // _colName
            //
            _colName.Caption = ColName;
            _colName.FieldName = ColName;
            _colName.Name = "_colName";
            _colName.OptionsColumn.ReadOnly = true;
            _colName.Visible = false;
            //
            // _colIsInherited
            //
            _colIsInherited.Caption = ColIsInherited;
            _colIsInherited.FieldName = ColIsInherited;
            _colIsInherited.Name = "_colIsInherited";
            _colIsInherited.OptionsColumn.ReadOnly = true;
            _colIsInherited.Visible = false;
            //
            // _colOrderIndex
            //
            _colOrderIndex.Caption = ColOrderIndex;
            _colOrderIndex.FieldName = ColOrderIndex;
            _colOrderIndex.Name = "_colOrderIndex";
            _colOrderIndex.OptionsColumn.ReadOnly = true;
            _colOrderIndex.SortOrder = ColumnSortOrder.Ascending;
            _colOrderIndex.Visible = false;
            //
            // _useInAssignTagRepo
            //
            _useInAssignTagRepo.AllowGrayed = true;
            _useInAssignTagRepo.Appearance.Options.UseTextOptions = true;
            _useInAssignTagRepo.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            _useInAssignTagRepo.Caption = "";
            _useInAssignTagRepo.ContentAlignment = HorzAlignment.Center;
            _useInAssignTagRepo.Name = "_useInAssignTagRepo";
            _useInAssignTagRepo.QueryCheckStateByValue += UseInAssignTag_QueryCheckStateByValue;
            _useInAssignTagRepo.QueryValueByCheckState += UseInAssignTag_QueryValueByCheckState;
            _useInAssignTagRepo.CheckStateChanged += UseInAssignTag_CheckStateChanged;
            //
            // _formatComboRepo
            //
            _formatComboRepo.Name = "_formatComboRepo";
            _formatComboRepo.TextEditStyle = TextEditStyles.DisableTextEditor;
            //
            // _rightToolbar
            //
            _rightToolbar.Controls.Add(_lblScope);
            _rightToolbar.Controls.Add(_btnMoveDown);
            _rightToolbar.Controls.Add(_btnMoveUp);
            _rightToolbar.Controls.Add(_btnMode);
            _rightToolbar.Dock = DockStyle.Top;
            _rightToolbar.Height = 28;
            _rightToolbar.Name = "_rightToolbar";
            _rightToolbar.Padding = new Padding(2);
            //
            // _btnMoveUp
            //
            _btnMoveUp.Dock = DockStyle.Left;
            _btnMoveUp.Enabled = false;
            _btnMoveUp.Name = "_btnMoveUp";
            _btnMoveUp.Size = new Size(24, 24);
            _btnMoveUp.Text = "▲";
            _btnMoveUp.Click += OnBtnMoveUp_Click;
            //
            // _btnMoveDown
            //
            _btnMoveDown.Dock = DockStyle.Left;
            _btnMoveDown.Enabled = false;
            _btnMoveDown.Name = "_btnMoveDown";
            _btnMoveDown.Size = new Size(24, 24);
            _btnMoveDown.Text = "▼";
            _btnMoveDown.Click += OnBtnMoveDown_Click;
            //
            // _btnMode
            //
            _btnMode.Dock = DockStyle.Left;
            _btnMode.Name = "_btnMode";
            _btnMode.Size = new Size(24, 24);
            _btnMode.Click += OnBtnMode_Click;
            //
            // _lblScope
            //
            _lblScope.Dock = DockStyle.Fill;
            _lblScope.Name = "_lblScope";
            _lblScope.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            _lblScope.Padding = new Padding(6, 0, 0, 0);
            _lblScope.Appearance.TextOptions.VAlignment = VertAlignment.Center;
            _lblScope.Appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;
            _lblScope.Visible = false;
            //
            // _footerPanel
            //
            _footerPanel.Controls.Add(_btnOk);
            _footerPanel.Dock = DockStyle.Bottom;
            _footerPanel.Height = 32;
            _footerPanel.Name = "_footerPanel";
            _footerPanel.Padding = new Padding(0, 4, 4, 4);
            //
            // _btnOk
            //
            _btnOk.Dock = DockStyle.Right;
            _btnOk.Name = "_btnOk";
            _btnOk.Size = new Size(75, 23);
            _btnOk.TabIndex = 0;
            _btnOk.Text = "OK";
            _btnOk.Click += OnBtnOk_Click;
            //
            // AssignTagPropertiesPicker
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_footerPanel);
            Controls.Add(_split);
            Name = "AssignTagPropertiesPicker";
            Size = new Size(640, 400);
            ((ISupportInitialize)_formatComboRepo).EndInit();
            ((ISupportInitialize)_useInAssignTagRepo).EndInit();
            ((ISupportInitialize)_gridView).EndInit();
            ((ISupportInitialize)_grid).EndInit();
            ((ISupportInitialize)_tree).EndInit();
            _split.Panel1.ResumeLayout(false);
            _split.Panel2.ResumeLayout(false);
            ((ISupportInitialize)_split).EndInit();
            _split.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
