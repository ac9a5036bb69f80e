/*
 * Edits how the shown Pid class of a project query links to a P3d class: which P3d class it links
 * to, whether the link uses simple or complex conditions, and the conditions themselves. ShowClass
 * loads the query's entry for the class, and RebindConditionEditors fills the lookup tables, the
 * conditions grid and the filter editor from that entry's link. Each user edit goes through
 * SetLinkedClass, SaveConditionsFromGrid or SaveComplexCondition, writes into _entry.Link and
 * raises ModelChanged. The _updating flag is set while the code itself changes editors, so the
 * handlers fired by those changes do not write back. Initialize must supply the context before the
 * class tree, class lookups or display names can work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraFilterEditor;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// Stacks a class picker and a pair of mode radios above a panel that holds the conditions grid
    /// and the filter editor; only one of these two editors is visible at a time.
    /// </summary>
    internal sealed class QueriesLinkArea : XtraUserControl
    {
        /// <summary>
        /// These names are shared by the conditions DataTable columns, the grid columns' FieldName
        /// and the row reads in SaveConditionsFromGrid, so the three must match.
        /// </summary>
        private const string P3dPropertyField = "P3dProperty";
        private const string ConditionField = "Condition";
        private const string PidPropertyField = "PidProperty";

        private readonly PopupContainerEdit _pceP3dClass;
        private readonly PopupContainerControl _popupControl;
        private readonly TreeList _p3dTree;
        private readonly CheckEdit _chkSimple;
        private readonly CheckEdit _chkComplex;
        private readonly LabelControl _lblConditions;
        private readonly PanelControl _pnlConditions;
        private readonly GridControl _gridControl;
        private readonly GridView _gridView;
        private readonly RepositoryItemLookUpEdit _riPidProperty;
        private readonly RepositoryItemLookUpEdit _riOperator;
        private readonly RepositoryItemLookUpEdit _riP3dProperty;
        private readonly FilterEditorControl _filterEditor;

        /// <summary>
        /// Rebuilt on every rebind and bound to the grid; SaveConditionsFromGrid turns its rows
        /// back into link conditions.
        /// </summary>
        private DataTable _conditionsTable;
        private QueriesProjectContext _context;
        private ProjectQuery _query;
        private IClassDefinition _classDefinition;
        /// <summary>
        /// The query's entry for the shown class; null whenever the panel is disabled, and every
        /// edit handler returns early while it is null.
        /// </summary>
        private ProjectQueryClass _entry;
        /// <summary>
        /// True while the code itself sets editor values, so CheckedChanged, CellValueChanged,
        /// RowDeleted and filter events do not write back into the model or raise ModelChanged.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// The P3d class tree is filled once, on the first popup that has a context.
        /// </summary>
        private bool _p3dTreePopulated;

        private static log4net.ILog Log => LogHelper.Log();

        public event EventHandler ModelChanged;

        public QueriesLinkArea()
        {
            // The tree is read-only with one headerless column; double-clicking a node whose Tag
            // holds a class definition picks that class.
            _p3dTree = new TreeList {   Dock = DockStyle.Fill   };
            _p3dTree.OptionsBehavior.Editable = false;
            _p3dTree.OptionsView.ShowColumns = false;
            _p3dTree.OptionsView.ShowIndicator = false;
            _p3dTree.OptionsView.ShowHorzLines = false;
            _p3dTree.OptionsView.ShowVertLines = false;
            _p3dTree.Columns.Add(new TreeListColumn   {   Caption = "Class", VisibleIndex = 0    });

            _popupControl = new PopupContainerControl   {   Size = new System.Drawing.Size(360, 320) };
            _popupControl.Controls.Add(_p3dTree);

            // The text box is hidden, so a class cannot be typed; the shown text comes from
            // QueryDisplayText and the Delete button clears the link.
            _pceP3dClass = new PopupContainerEdit();
            _pceP3dClass.Properties.PopupControl = _popupControl;
            _pceP3dClass.Properties.PopupSizeable = true;
            _pceP3dClass.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            _pceP3dClass.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Delete));

            LabelControl lblP3dClass = new LabelControl
            {
                Text = PlantToolsResources.Queries_Setup_Link_P3dClass,
                AutoSizeMode = LabelAutoSizeMode.Horizontal,
                Dock = DockStyle.Fill,
                Padding = new Padding(3, 3, 3, 0)
            };

            _chkSimple = CreateModeRadio(PlantToolsResources.LinkedFieldsPage_SimpleConditions);
            _chkComplex = CreateModeRadio(PlantToolsResources.LinkedFieldsPage_ComplexConditions);

            // Row 0 holds the label and the picker spanning two columns; row 1 holds the two
            // radios, and the third column takes the remaining width.
            TableLayoutPanel tlp = new TableLayoutPanel
            {
                Dock = DockStyle.Top,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                ColumnCount = 3,
                RowCount = 2
            };
            tlp.ColumnStyles.Add(new ColumnStyle());
            tlp.ColumnStyles.Add(new ColumnStyle());
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            tlp.Controls.Add(lblP3dClass, 0, 0);
            tlp.Controls.Add(_pceP3dClass, 1, 0);
            tlp.SetColumnSpan(_pceP3dClass, 2);
            tlp.Controls.Add(_chkSimple, 0, 1);
            tlp.Controls.Add(_chkComplex, 1, 1);

            _pceP3dClass.Dock = DockStyle.Fill;
            _pceP3dClass.MinimumSize = new System.Drawing.Size(180, 0);

            _riP3dProperty = CreateLookUpEditor("Name", "DisplayName");
            _riOperator = CreateLookUpEditor("Value", "DisplayName");
            _riPidProperty = CreateLookUpEditor("Name", "DisplayName");

            _lblConditions = new LabelControl
            {
                Text = PlantToolsResources.LinkedFieldsPage_LinkedFields,
                AutoSizeMode = LabelAutoSizeMode.Horizontal,
                Dock = DockStyle.Top,
                Padding = new Padding(3, 3, 3, 3)
            };

            _gridControl = new GridControl { Dock = DockStyle.Fill };
            _gridView = new GridView(_gridControl);
            _gridControl.MainView = _gridView;
            _gridControl.RepositoryItems.AddRange(new RepositoryItem[] { _riP3dProperty, _riOperator, _riPidProperty });
            _gridView.OptionsView.ShowGroupPanel = false;
            // A new-item row at the bottom lets the user add conditions; InitNewRow presets its
            // operator.
            _gridView.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            _gridView.OptionsBehavior.AllowAddRows = DefaultBoolean.True;
            _gridView.OptionsBehavior.AllowDeleteRows = DefaultBoolean.True;
            _gridView.OptionsCustomization.AllowSort = false;
            _gridView.OptionsCustomization.AllowGroup = false;
            _gridView.OptionsCustomization.AllowColumnMoving = false;
            _gridView.Columns.AddRange(new GridColumn[]
            {
                new GridColumn {
                    Caption = PlantToolsResources.Queries_Setup_Link_P3dProperty,
                    FieldName = P3dPropertyField,
                    Visible = true,
                    ColumnEdit = _riP3dProperty },
                new GridColumn {
                    Caption = PlantToolsResources.Queries_Setup_Link_Operator,
                    FieldName = ConditionField,
                    Visible = true,
                    ColumnEdit = _riOperator },
                new GridColumn {
                    Caption = PlantToolsResources.Queries_Setup_Link_PidProperty,
                    FieldName = PidPropertyField,
                    Visible = true,
                    ColumnEdit = _riPidProperty }
            });

            // Hidden at first; UpdateConditionVisibility switches between it and the grid.
            _filterEditor = new FilterEditorControl {   Dock = DockStyle.Fill,  Visible = false    };

            // WinForms docks controls from the last added to the first, so adding the Top-docked
            // label last keeps it above the fill controls; the same order keeps tlp above the
            // panel below.
            _pnlConditions = new PanelControl { Dock = DockStyle.Fill, BorderStyle = BorderStyles.NoBorder };
            _pnlConditions.Controls.Add(_gridControl);
            _pnlConditions.Controls.Add(_filterEditor);
            _pnlConditions.Controls.Add(_lblConditions);

            Controls.Add(_pnlConditions);
            Controls.Add(tlp);

            _pceP3dClass.QueryPopUp += OnP3dClassEdit_QueryPopUp;
            _pceP3dClass.QueryDisplayText += OnP3dClassEdit_QueryDisplayText;
            _pceP3dClass.ButtonClick += OnP3dClassEdit_ButtonClick;
            _p3dTree.DoubleClick += OnP3dTree_DoubleClick;
            _chkSimple.CheckedChanged += OnLinkModeRadio_CheckedChanged;
            _chkComplex.CheckedChanged += OnLinkModeRadio_CheckedChanged;
            _gridView.InitNewRow += OnGridView_InitNewRow;
            _gridView.CellValueChanged += OnGridView_CellValueChanged;
            _gridView.RowDeleted += OnGridView_RowDeleted;
            _gridView.KeyDown += OnGridView_KeyDown;
            _filterEditor.FilterChanged += OnFilterEditor_FilterChanged;
            _filterEditor.FilterTextChanged += OnFilterEditor_FilterTextChanged;
        }

        /// <summary>
        /// Both check edits get radio style and the same RadioGroupIndex, which makes them
        /// exclusive. The ampersand is doubled so it shows literally instead of marking a mnemonic
        /// key, and the width is fixed to the best size of the text.
        /// </summary>
        private static CheckEdit CreateModeRadio(string text)
        {
            CheckEdit result = new CheckEdit
            {
                Text = text.Replace("&", "&&"),
                AutoSize = true,
                Margin = new Padding(3),
                Properties = { CheckBoxOptions = { Style = CheckBoxStyle.Radio }, RadioGroupIndex = 2 }
            };
            result.Width = result.CalcBestSize().Width;
            return result;
        }

        /// <summary>
        /// Cells store the valueMember column while the single list column and the cell show
        /// displayMember; an empty cell shows no text.
        /// </summary>
        private static RepositoryItemLookUpEdit CreateLookUpEditor(string valueMember, string displayMember)
        {
            var result = new RepositoryItemLookUpEdit();
            result.ValueMember = valueMember;
            result.DisplayMember = displayMember;
            result.ShowHeader = false;
            result.ShowFooter = false;
            result.AutoHeight = true;
            result.NullText = string.Empty;
            result.TextEditStyle = TextEditStyles.HideTextEditor;
            result.Columns.Add(new LookUpColumnInfo(displayMember));
            return result;
        }

        /// <summary>
        /// The context serves class lookups by mode and name and the project used to fill the P3d
        /// tree; before this call the popup stays empty and names show unlocalized.
        /// </summary>
        public void Initialize(QueriesProjectContext context)
        {
            _context = context;
        }

        /// <summary>Shows the link editor of the given class; the panel is disabled
        /// if there is no query, no class or the query is not in P&amp;ID class mode.</summary>
        public void ShowClass(ProjectQuery query, IClassDefinition classDefinition)
        {
            try
            {
                // Setting the radios, the picker value and the grid below fires their events; the
                // flag keeps those handlers from saving back into the entry.
                _updating = true;
                _query = query;
                _classDefinition = classDefinition;

                // A link is only edited for queries in Pid mode that have a class selected;
                // otherwise the entry stays null and the whole control is disabled.
                _entry = query != null && query.Mode == ProjectQueryClassMode.Pid && classDefinition != null
                    ? query.GetClass(classDefinition.Name)
                    : null;

                Enabled = _entry != null;

                ProjectQueryLink link = _entry?.Link;
                bool hasLinkedClass = !string.IsNullOrEmpty(link?.P3dClassName);

                // With no link, Simple is shown as the default; both radios are set explicitly so
                // a previous class' state does not carry over.
                _chkSimple.Checked = link == null || link.Mode == ProjectQueryLinkMode.Simple;
                _chkComplex.Checked = link != null && link.Mode == ProjectQueryLinkMode.Complex;

                _pceP3dClass.EditValue = link?.P3dClassName;

                RebindConditionEditors(link, hasLinkedClass);
                UpdateConditionVisibility();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
            finally
            {
                // Reset even when loading fails, so later user edits are not ignored.
                _updating = false;
            }
        }

        /// <summary>
        /// The tree is filled lazily on first popup. A failure is logged but not rethrown, so the
        /// popup still opens, and the flag stays false so the next popup tries again.
        /// </summary>
        private void OnP3dClassEdit_QueryPopUp(object sender, CancelEventArgs e)
        {
            try
            {
                if (!_p3dTreePopulated && _context != null)
                {
                    ClassTreeHandler.PopulateTreeWithP3dClasses(_p3dTree, _context.Project);
                    _p3dTreePopulated = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// The text is taken from the entry's link rather than the edit value. A class the context
        /// can resolve shows its localized name; otherwise the raw name is shown, and an empty or
        /// missing link shows nothing.
        /// </summary>
        private void OnP3dClassEdit_QueryDisplayText(object sender, QueryDisplayTextEventArgs e)
        {
            string className = _entry?.Link?.P3dClassName;
            if (string.IsNullOrEmpty(className))
            {
                e.DisplayText = string.Empty;
                return;
            }

            IClassDefinition classDef = _context?.GetClassDefinition(
                ProjectQueryClassMode.P3d, className);
            e.DisplayText = classDef?.LocalizedDisplayName ?? className;
        }

        private void OnP3dClassEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                SetLinkedClass(null);
            }
        }

        /// <summary>
        /// The node under the mouse is found by hit test; a double-click on empty space or a node
        /// without a class definition in its Tag does nothing.
        /// </summary>
        private void OnP3dTree_DoubleClick(object sender, EventArgs e)
        {
            TreeListNode node = _p3dTree.CalcHitInfo(_p3dTree.PointToClient(Control.MousePosition)).Node;
            if (node?.Tag is IClassDefinition classDef)
            {
                _pceP3dClass.ClosePopup();
                SetLinkedClass(classDef.Name);
            }
        }

        /// <summary>Sets (or clears) the Plant 3D class linked by the editor, propagates the change
        /// to the model and rebinds the conditions editor onto the new class' properties.</summary>
        private void SetLinkedClass(string p3dClassName)
        {
            // Ignored while the code itself sets the picker, and when no entry is shown.
            if (_updating || _entry == null)
            {
                return;
            }

            try
            {
                // Null and empty count as equal, so picking the class already linked, or clearing
                // a link that is already empty, keeps the existing conditions and raises no event.
                if (string.Equals(_entry.Link?.P3dClassName ?? string.Empty,
                    p3dClassName ?? string.Empty, StringComparison.Ordinal))
                {
                    return;
                }

                if (string.IsNullOrEmpty(p3dClassName))
                {
                    // Clearing the class drops the whole link, conditions and mode included.
                    _entry.Link = null;
                }
                else
                {
                    if (_entry.Link == null)
                    {
                        // A new link takes its mode from the radio currently checked.
                        _entry.Link = new ProjectQueryLink
                        {
                            Mode = _chkComplex.Checked
                                ? ProjectQueryLinkMode.Complex
                                : ProjectQueryLinkMode.Simple
                        };
                    }

                    // Conditions, the complex expression and both property lists name properties
                    // of the previous class, so they are all emptied when the class changes.
                    _entry.Link.P3dClassName = p3dClassName;
                    _entry.Link.Conditions?.Clear();
                    _entry.Link.ComplexCondition = string.Empty;
                    _entry.Link.PidProperties?.Clear();
                    _entry.Link.P3dProperties?.Clear();
                }

                // The picker and editors are set under the flag so events raised while rebinding
                // do not save the half-built state.
                _updating = true;
                _pceP3dClass.EditValue = p3dClassName;
                RebindConditionEditors(_entry.Link, !string.IsNullOrEmpty(p3dClassName));
                _updating = false;

                ModelChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Rebuilds every editor data source from the given link: Pid property lookup from the
        /// shown class, P3d property lookup from the linked class, the conditions table and the
        /// filter editor's columns and parameters.
        /// </summary>
        private void RebindConditionEditors(ProjectQueryLink link, bool hasLinkedClass)
        {
            IClassDefinition p3dClass = hasLinkedClass
                ? _context?.GetClassDefinition(ProjectQueryClassMode.P3d, link.P3dClassName)
                : null;

            _riPidProperty.DataSource = CreatePropertyTable(_classDefinition);
            _riOperator.DataSource = CreateOperatorTable();
            _riP3dProperty.DataSource = CreatePropertyTable(p3dClass);

            _conditionsTable = CreateConditionsTable();
            // Conditions are loaded only when both classes resolve; a condition naming a property
            // missing from either class is logged and left out of the grid. For example, a
            // condition on a Pid property removed from the class is dropped here.
            if (link?.Conditions != null && p3dClass != null && _classDefinition != null)
            {
                foreach (ProjectQueryLinkCondition condition in link.Conditions)
                {
                    if (condition == null)
                    {
                        continue;
                    }

                    if (!_classDefinition.HasProperty(condition.PidProperty, false) ||
                        !p3dClass.HasProperty(condition.P3dProperty, false))
                    {
                        Log.Warn(string.Format("Dropping stale link condition <{0}> of" +
                            " class <{1}>", condition, _classDefinition.Name));
                        continue;
                    }

                    _conditionsTable.Rows.Add(condition.P3dProperty, condition.Condition,
                        condition.PidProperty);
                }
            }
            // Marks the loaded rows as unchanged, so removing one later leaves it in Rows with
            // Deleted state, which SaveConditionsFromGrid skips.
            _conditionsTable.AcceptChanges();

            _gridControl.DataSource = _conditionsTable;
            _gridControl.Enabled = hasLinkedClass;

            // The old source and expression are cleared first so an expression from the previous
            // class is not shown against new columns.
            _filterEditor.SourceControl = null;
            _filterEditor.FilterString = string.Empty;
            // P3d properties become the filter columns and Pid properties become parameters, named
            // by ToParameterDisplayName; the stored expression is converted to those display names
            // before it is shown.
            if (p3dClass != null && _classDefinition != null)
            {
                QueriesFilterSource filterSource = new QueriesFilterSource();
                foreach (IClassPropertyDefinition p3dProperty in p3dClass.AllProperties)
                {
                    if (p3dProperty != null)
                    {
                        filterSource.AddColumn(p3dProperty.Name, p3dProperty.LocalizedDisplayName,
                            p3dProperty.DataType);
                    }
                }

                foreach (IClassPropertyDefinition pidProperty in _classDefinition.AllProperties)
                {
                    if (pidProperty != null)
                    {
                        filterSource.AddParameter(ToParameterDisplayName(pidProperty),
                            pidProperty.DataType);
                    }
                }

                _filterEditor.SourceControl = filterSource;
                _filterEditor.FilterString = ReplaceParameterNames(link?.ComplexCondition, true);
            }
            // With no linked class both editors stay disabled, even though they remain visible per
            // the mode.
            _filterEditor.Enabled = hasLinkedClass;
        }

        /// <summary>Display name used for pid properties inside the filter editor: the localized
        /// display name (or the name) with spaces removed.</summary>
        private static string ToParameterDisplayName(IClassPropertyDefinition property)
        {
            // Falls back to the name when there is no localized name; for example a display name
            // "Nominal Size" gives "NominalSize".
            return (property.LocalizedDisplayName ?? property.Name).Replace(" ", string.Empty);
        }

        /// <summary>Replaces pid parameter property names with their display names (and
        /// back), so the filter editor shows the real names.</summary>
        private string ReplaceParameterNames(string filterCriteria, bool toDisplayName)
        {
            // Null becomes an empty string; without a shown class the text is returned unchanged.
            if (string.IsNullOrEmpty(filterCriteria) || _classDefinition == null)
            {
                return filterCriteria ?? string.Empty;
            }

            // Names are replaced longest first, ordered by the side being searched for, so a short
            // name never matches the start of a longer one. With Pid names "Size" and "SizeUnit",
            // "?SizeUnit" is handled before "?Size"; the other order would turn "?SizeUnit" into
            // the display name of Size followed by "Unit".
            foreach (IClassPropertyDefinition pidProperty in _classDefinition.AllProperties
                .Where(o => o != null)
                .OrderByDescending(o => (toDisplayName ? o.Name : ToParameterDisplayName(o)).Length))
            {
                string fromValue = "?" + pidProperty.Name;
                string toValue = "?" + ToParameterDisplayName(pidProperty);
                filterCriteria = toDisplayName
                    ? filterCriteria.Replace(fromValue, toValue)
                    : filterCriteria.Replace(toValue, fromValue);
            }

            return filterCriteria;
        }

        /// <summary>
        /// A null class yields an empty table that still has both columns, so the lookup binds and
        /// simply offers no items.
        /// </summary>
        private static DataTable CreatePropertyTable(IClassDefinition classDefinition)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("DisplayName", typeof(string));
            if (classDefinition != null)
            {
                foreach (IClassPropertyDefinition property in classDefinition.AllProperties)
                {
                    if (property != null)
                    {
                        table.Rows.Add(property.Name, property.LocalizedDisplayName);
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// The condition column is typed Operator so its values match the Value column of the
        /// operator lookup and show their display text.
        /// </summary>
        private static DataTable CreateConditionsTable()
        {
            return new DataTable
            {
                Columns =
                {
                    { P3dPropertyField, typeof(string) },
                    { ConditionField, typeof(Operator) },
                    { PidPropertyField, typeof(string) }
                }
            };
        }

        /// <summary>
        /// Lists the six operators offered in the grid's operator column, each with its localized
        /// text.
        /// </summary>
        private static DataTable CreateOperatorTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Value", typeof(Operator));
            table.Columns.Add("DisplayName", typeof(string));
            table.Rows.Add(Operator.Equal, PlantToolsResources.Operator_Equal);
            table.Rows.Add(Operator.NotEqual, PlantToolsResources.Operator_NotEqual);
            table.Rows.Add(Operator.Greater, PlantToolsResources.Operator_Greater);
            table.Rows.Add(Operator.GreaterOrEqual, PlantToolsResources.Operator_GreaterOrEqual);
            table.Rows.Add(Operator.Less, PlantToolsResources.Operator_Less);
            table.Rows.Add(Operator.LessOrEqual, PlantToolsResources.Operator_LessOrEqual);
            return table;
        }

        /// <summary>
        /// Simple mode shows the grid, complex mode shows the filter editor, and the label above
        /// follows the mode.
        /// </summary>
        private void UpdateConditionVisibility()
        {
            bool simple = _chkSimple.Checked;
            _gridControl.Visible = simple;
            _filterEditor.Visible = !simple;
            _lblConditions.Text = simple
                ? PlantToolsResources.LinkedFieldsPage_LinkedFields
                : PlantToolsResources.LinkedFieldsPage_LinkExpression;
        }

        private void OnLinkModeRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Switching fires CheckedChanged on both radios; only the one becoming checked is
            // handled, so the work runs once per switch.
            if (_updating || !((CheckEdit)sender).Checked)
            {
                return;
            }

            try
            {
                UpdateConditionVisibility();

                // Only the mode is changed; the conditions and the complex expression are both
                // kept. Without a link only the visible editor changes, and SetLinkedClass applies
                // the mode when it creates the link.
                ProjectQueryLink link = _entry?.Link;
                if (link != null)
                {
                    ProjectQueryLinkMode newMode = _chkSimple.Checked
                        ? ProjectQueryLinkMode.Simple
                        : ProjectQueryLinkMode.Complex;
                    if (link.Mode != newMode)
                    {
                        link.Mode = newMode;
                        ModelChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnGridView_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            // New condition rows start with Equal, matching the default SaveConditionsFromGrid
            // uses for an empty operator.
            _gridView.SetRowCellValue(e.RowHandle, ConditionField, Operator.Equal);
        }

        private void OnGridView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            if (_updating)
            {
                return;
            }

            try
            {
                // Pushes the edited value into the bound DataTable before the table is read back.
                _gridView.UpdateCurrentRow();
                SaveConditionsFromGrid();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnGridView_RowDeleted(object sender, DevExpress.Data.RowDeletedEventArgs e)
        {
            if (!_updating)
            {
                SaveConditionsFromGrid();
            }
        }

        /// <summary>
        /// Delete removes the selected rows only while no cell editor is open, so the key still
        /// edits text inside an editor; marking it handled stops further processing.
        /// </summary>
        private void OnGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && !_gridView.IsEditing)
            {
                _gridView.DeleteSelectedRows();
                e.Handled = true;
            }
        }

        /// <summary>Rebuilds the link conditions of the linked class from the grid rows.</summary>
        private void SaveConditionsFromGrid()
        {
            // Replaces the whole condition list from the table each time, so row order in the grid
            // becomes the order of the saved conditions.
            ProjectQueryLink link = _entry?.Link;
            if (link == null || _conditionsTable == null)
            {
                return;
            }

            try
            {
                List<ProjectQueryLinkCondition> conditions = new List<ProjectQueryLinkCondition>();
                foreach (DataRow row in _conditionsTable.Rows)
                {
                    // Removed rows loaded before AcceptChanges stay in Rows with Deleted state,
                    // and reading their values would throw.
                    if (row.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    string pidProperty = row[PidPropertyField] as string;
                    string p3dProperty = row[P3dPropertyField] as string;
                    // A row missing either property is kept in the grid but not saved, so
                    // half-filled rows never reach the model.
                    if (string.IsNullOrEmpty(pidProperty) || string.IsNullOrEmpty(p3dProperty))
                    {
                        continue;
                    }

                    conditions.Add(new ProjectQueryLinkCondition
                    {
                        PidProperty = pidProperty,
                        Condition = row[ConditionField] is Operator op ? op : Operator.Equal,
                        P3dProperty = p3dProperty
                    });
                }

                link.Conditions = conditions;
                ModelChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Applies text the user is still editing in the filter editor, which fires its change
        /// events and saves the expression. It runs only when a link exists and the complex editor
        /// is shown and enabled; errors are logged as warnings and not rethrown.
        /// </summary>
        public void CommitPendingEdits()
        {
            if (_entry?.Link == null || !_filterEditor.Visible || !_filterEditor.Enabled)
            {
                return;
            }

            try
            {
                _filterEditor.ApplyFilter();
            }
            catch (Exception ex)
            {
                Log.Warn(ex.Message, ex);
            }
        }

        /// <summary>
        /// Both filter events route to the same save; the equality check there turns repeated calls
        /// into no-ops.
        /// </summary>
        private void OnFilterEditor_FilterChanged(object sender, FilterChangedEventArgs e)
        {
            SaveComplexCondition();
        }

        private void OnFilterEditor_FilterTextChanged(object sender, FilterTextChangedEventArgs e)
        {
            SaveComplexCondition();
        }

        /// <summary>
        /// Stores the expression with Pid parameters converted back from display names to property
        /// names, then derives from it the referenced Pid parameters and P3d columns.
        /// </summary>
        private void SaveComplexCondition()
        {
            ProjectQueryLink link = _entry?.Link;
            if (_updating || link == null)
            {
                return;
            }

            try
            {
                string filterCriteria = ReplaceParameterNames(_filterEditor.FilterString, false);
                // An unchanged expression returns before the property lists are rebuilt or
                // ModelChanged is raised.
                if (string.Equals(link.ComplexCondition ?? string.Empty, filterCriteria,
                    StringComparison.Ordinal))
                {
                    return;
                }

                link.ComplexCondition = filterCriteria;
                link.PidProperties = new List<string>();
                link.P3dProperties = new List<string>();

                // Both lists hold distinct names in first-seen order. For example "[Size] >
                // ?NominalDiameter" gives PidProperties ["NominalDiameter"] and P3dProperties
                // ["Size"]; an empty expression leaves both lists empty.
                if (!string.IsNullOrEmpty(filterCriteria))
                {
                    DevExpress.Data.Filtering.CriteriaOperator criteria =
                        DevExpress.Data.Filtering.CriteriaOperator.Parse(filterCriteria,
                        out DevExpress.Data.Filtering.OperandValue[] parameters);
                    foreach (DevExpress.Data.Filtering.OperandValue parameter in parameters)
                    {
                        if (parameter is DevExpress.Data.Filtering.OperandParameter operand &&
                            !link.PidProperties.Contains(operand.ParameterName))
                        {
                            link.PidProperties.Add(operand.ParameterName);
                        }
                    }

                    ICollection columns = DevExpress.XtraEditors.Filtering.ColumnsContainedCollector
                        .CollectColumns(criteria);
                    if (columns != null)
                    {
                        foreach (object column in columns)
                        {
                            if (column is DevExpress.Data.Filtering.OperandProperty operand &&
                                !link.P3dProperties.Contains(operand.PropertyName))
                            {
                                link.P3dProperties.Add(operand.PropertyName);
                            }
                        }
                    }
                }

                ModelChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the editor stays usable.
                Log.Error(ex.Message, ex);
            }
        }
    }
}
