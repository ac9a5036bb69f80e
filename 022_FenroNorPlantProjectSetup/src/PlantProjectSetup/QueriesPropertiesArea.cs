/*
 * Lists the properties of one class as check boxes, where a check means that some column of the
 * query maps that class to that property. ShowClass rebuilds the list from the query while
 * _updating is set, so the check states it loads are not taken as user edits. OnList_ItemCheck
 * turns each user check into a map change on the query's columns and then raises ModelChanged.
 * FindColumn reads the stored query and class, so it is only called after ShowClass has set them.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// The properties area of the Data View setup: the properties of the selected class, checked
    /// where a column of the query shows them. Checking one maps it into the column of that header
    /// (a new column when there is none); unchecking removes the map, and a column left without
    /// maps goes.
    /// </summary>
    internal sealed class QueriesPropertiesArea : XtraUserControl
    {
        private readonly CheckedListBox _list;
        private QueriesProjectContext _context;
        private ProjectQuery _query;
        private IClassDefinition _classDefinition;
        /// <summary>
        /// True while ShowClass fills the list, because adding an item with a check state raises
        /// ItemCheck and the handler must not write that back.
        /// </summary>
        private bool _updating;

        public event EventHandler ModelChanged;

        public QueriesPropertiesArea()
        {
            _list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
            _list.ItemCheck += OnList_ItemCheck;
            Controls.Add(_list);
        }

        public void Initialize(QueriesProjectContext context)
        {
            _context = context;
        }

        public void ShowClass(ProjectQuery query, IClassDefinition classDefinition)
        {
            _query = query;
            _classDefinition = classDefinition;
            _updating = true;
            try
            {
                _list.Items.Clear();
                // With no query, no class, or a class the query does not hold, the list stays
                // empty and disabled, and the finally block still clears _updating.
                if (query == null || classDefinition == null || !query.ContainsClass(classDefinition.Name))
                {
                    _list.Enabled = false;
                    return;
                }
                foreach (IClassPropertyDefinition property in classDefinition.AllProperties.Where(p => p != null))
                {
                    // An item starts checked when a column already maps this class to the
                    // property.
                    _list.Items.Add(new PropertyItem(property), FindColumn(property.Name) != null);
                }
                _list.Enabled = true;
            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>The column that shows this property of the class, or null.</summary>
        private ViewColumn FindColumn(string propertyName)
        {
            if (_query?.Columns?.Columns == null)
            {
                return null;
            }
            // Matches by map, not by header: a column counts when it resolves a property for this
            // class name and that property equals the name, ignoring case.
            return _query.Columns.Columns.FirstOrDefault(c =>
                c.TryResolveProperty(_classDefinition.Name, out string mapped)
                && string.Equals(mapped, propertyName, StringComparison.OrdinalIgnoreCase));
        }

        private void OnList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_updating || _query == null || _classDefinition == null)
            {
                return;
            }

            // ItemCheck fires before the check state changes, so the new state comes from
            // e.NewValue.
            var item = (PropertyItem)_list.Items[e.Index];
            string className = _classDefinition.Name;
            if (e.NewValue == CheckState.Checked)
            {
                // A check looks for a column by header, ignoring case: a property Size shown as
                // "Nominal Size" joins a column headed "nominal size", or else gets a new column
                // with that header and this one map.
                ViewColumn column = _query.Columns.Columns.FirstOrDefault(c => string.Equals(c.Header, item.Header, StringComparison.OrdinalIgnoreCase));
                if (column != null)
                {
                    column.SetMap(className, item.Property.Name);
                }
                else
                {
                    _query.Columns.AddColumn(item.Header, className, item.Property.Name);
                }
            }
            else
            {
                // An uncheck finds the column by its map instead, since its header may differ from
                // this property's header.
                ViewColumn column = FindColumn(item.Property.Name);
                if (column != null)
                {
                    column.RemoveMap(className);
                    // The column is removed only when its last map is gone; a column that still
                    // maps other classes stays.
                    if (column.Maps == null || column.Maps.Count == 0)
                    {
                        _query.Columns.Remove(column);
                    }
                }
            }
            // Raised after every handled change, also when an uncheck found no column.
            ModelChanged?.Invoke(this, EventArgs.Empty);
        }

        private sealed class PropertyItem
        {
            public PropertyItem(IClassPropertyDefinition property)
            {
                Property = property;
            }

            public IClassPropertyDefinition Property { get; }

            /// <summary>
            /// Falls back to the property name when no localized display name is set; ToString
            /// makes this the text the list shows.
            /// </summary>
            public string Header => string.IsNullOrEmpty(Property.LocalizedDisplayName) ? Property.Name : Property.LocalizedDisplayName;

            public override string ToString() => Header;
        }
    }
}
