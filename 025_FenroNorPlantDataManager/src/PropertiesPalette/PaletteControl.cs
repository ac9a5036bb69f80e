/*
 * Shows one property tab as a two-column grid of names and values, under a tool bar whose buttons
 * and selection box are exposed for the owner to wire up. RefreshData refills the grid from the
 * tab's rows and shows for each the value that all objects in IdList share. Each row keeps its
 * CommonPropertyRow in Tag, which the edit and double-click handlers read back. A finished edit
 * goes to every object through one SetProperty call, and a double click on the Tag row of a single
 * object opens the assign-tag dialog and then reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.ChangeLoggingConfig;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PluginUtils.PropertiesPalette;

namespace FenroNor.PlantDataManager.PropertiesPalette
{
    /// <summary>
    /// One tab of the properties palette: a tool bar (selection, refresh, show all, history,
    /// settings) over a grid of the tab's properties and their values for the objects of
    /// <see cref="IdList"/>. A value that differs between the objects shows empty; an edited value
    /// is written to all of them through the property accessor.
    /// </summary>
    internal class PaletteControl : XtraUserControl
    {
        private readonly CommonPropertyTab _tab;
        private readonly IObjectPropertyAccessor _propertyAccessor;
        private readonly IOpenTag _openTag;
        private readonly DataGridView _grid = new DataGridView();
        private readonly ToolTip _toolTip = new ToolTip();
        /// <summary>
        /// True while RefreshData fills the grid, so loaded cells are not taken as user edits.
        /// </summary>
        private bool _loading;

        public event EventHandler HeaderWidthChanged;

        public PaletteControl(CommonPropertyTab tab, IObjectPropertyInfoCreator objectPropertyInfoCreator,
            IPropertyChangeInfoCreator propertyChangeInfoCreator, IObjectPropertyAccessor propertyAccessor,
            PropertyTabsGenerator propertyTabsGenerator, IOpenTag openTag, IRelatedObjectsAccessor relatedObjectsAccessor,
            bool restrictValuesToPickList, bool autocompletePickList, bool showHistoryIcon,
            ChangeLoggingSettings changeLoggingSettings, ColorScheme colorScheme, bool showAllProperties)
        {
            _tab = tab;
            _propertyAccessor = propertyAccessor;
            _openTag = openTag;
            ShowHistoryIcon = showHistoryIcon;
            ShowAllProperties = showAllProperties;

            var toolBar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 28, WrapContents = false };
            SelectionComboBox = new ComboBoxEdit { Width = 120 };
            RefreshButton = new SimpleButton { Width = 26, Text = "R" };
            ShowAllButton = new SimpleButton { Width = 26, Text = "A" };
            HistoryButton = new SimpleButton { Width = 26, Text = "H" };
            SettingsButton = new SimpleButton { Width = 26 };
            toolBar.Controls.AddRange(new Control[] { SelectionComboBox, RefreshButton, ShowAllButton, HistoryButton, SettingsButton });

            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.RowHeadersVisible = false;
            _grid.Columns.Add("Property", "Property");
            _grid.Columns.Add("Value", "Value");
            // The name column stays read-only; the value column's read-only state follows Editable
            // on each refresh, and it takes the remaining width.
            _grid.Columns[0].ReadOnly = true;
            _grid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // Only width changes of the name column, index 0, raise HeaderWidthChanged.
            _grid.ColumnWidthChanged += (s, e) => { if (e.Column.Index == 0) HeaderWidthChanged?.Invoke(this, EventArgs.Empty); };
            _grid.CellEndEdit += OnGrid_CellEndEdit;
            _grid.CellDoubleClick += OnGrid_CellDoubleClick;

            Controls.Add(_grid);
            // The tool bar, added last, is docked first and takes the top; the grid, added first,
            // then fills what is left.
            Controls.Add(toolBar);
        }

        public SimpleButton RefreshButton { get; }
        public SimpleButton ShowAllButton { get; }
        public SimpleButton HistoryButton { get; }
        public SimpleButton SettingsButton { get; }
        public ComboBoxEdit SelectionComboBox { get; }

        /// <summary>
        /// Replacing the list does not reload the grid; the values change only on the next
        /// RefreshData.
        /// </summary>
        public List<IObjectId> IdList { get; set; } = new List<IObjectId>();

        public bool Editable { get; set; }
        public bool ShowAllProperties { get; }
        public bool ShowHistoryIcon { get; }
        public bool IsInitialized { get; private set; }

        /// <summary>The width of the property name column.</summary>
        public int HeaderWidth
        {
            get => _grid.Columns[0].Width;
            // Zero or negative widths are ignored.
            set { if (value > 0) _grid.Columns[0].Width = value; }
        }

        /// <summary>Fills the grid with the tab's properties and their values.</summary>
        public void Initialize()
        {
            IsInitialized = true;
            RefreshData();
        }

        public void RefreshData()
        {
            _loading = true;
            try
            {
                _grid.Rows.Clear();
                // Editable is read only here, so changing it takes effect on the next refresh.
                _grid.Columns[1].ReadOnly = !Editable;
                // A null tab gives an empty grid.
                foreach (CommonPropertyRow row in _tab?.Rows ?? new List<CommonPropertyRow>())
                {
                    // Shows the display name when one is set, else the name; the value is always
                    // read by the name.
                    int index = _grid.Rows.Add(row.DisplayName ?? row.Name, GetCommonValue(row.Name));
                    _grid.Rows[index].Tag = row;
                }
            }
            finally
            {
                _loading = false;
            }
        }

        /// <summary>The value all objects share, or null when they differ.</summary>
        private object GetCommonValue(string propertyName)
        {
            object common = null;
            bool first = true;
            foreach (IObjectId id in IdList)
            {
                object value;
                // If a read throws for any object, the whole row's value shows empty.
                try { value = _propertyAccessor.GetProperty(id, propertyName); }
                catch (Exception) { return null; }
                // Values are compared by their string form: 10 and "10" count as equal, while 10
                // and 11 make the row show empty. An empty IdList gives null.
                if (first) { common = value; first = false; }
                else if (!Equals(Convert.ToString(common), Convert.ToString(value))) return null;
            }
            return common;
        }

        private void OnGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores ends of edits while loading, header cells, and rows without a property row.
            if (_loading || e.RowIndex < 0 || !(_grid.Rows[e.RowIndex].Tag is CommonPropertyRow row)) return;
            object value = _grid.Rows[e.RowIndex].Cells[1].Value;
            // Writes the cell value as the grid holds it to all objects at once, passing a copy of
            // IdList.
            _propertyAccessor.SetProperty(IdList.ToList(), row.Name, value, false);
        }

        private void OnGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The tag property opens the assign-tag dialog for a single object.
            if (e.RowIndex < 0 || !Editable || IdList.Count != 1 || !(_grid.Rows[e.RowIndex].Tag is CommonPropertyRow row)) return;
            // Only the row named Tag reacts, in any case, and the grid reloads only when the
            // dialog returns true.
            if (string.Equals(row.Name, "Tag", StringComparison.OrdinalIgnoreCase) && _openTag.OpenAssignTagDialog(IdList[0]))
            {
                RefreshData();
            }
        }

        /// <summary>
        /// Ends a pending cell edit, which raises CellEndEdit and so writes the value.
        /// </summary>
        public void CloseEditor() => _grid.EndEdit();

        public void SetToolTip(Control control, string text) => _toolTip.SetToolTip(control, text);

        /// <summary>
        /// Disposes the tool tip first, then the control.
        /// </summary>
        public void Destroy()
        {
            _toolTip.Dispose();
            Dispose();
        }
    }
}
