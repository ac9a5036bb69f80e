/*
 * Binds a filter editor to the query entry of the selected class: the class's properties become
 * the editor's columns, and the expression is written back to the entry's Filter. Each edit that
 * changes the stored text raises ModelChanged. ShowClass is called for each new selection, and
 * CommitPendingEdits pushes an unfinished edit into the query.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraFilterEditor;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// The filter area of the Data View setup: the filter expression over the properties of the
    /// selected class, kept in the query's entry of that class.
    /// </summary>
    internal sealed class QueriesFilterArea : XtraUserControl
    {
        private readonly FilterEditorControl _filterEditor;
        private ProjectQueryClass _entry;
        /// <summary>
        /// Set while ShowClass swaps the source and text, so those changes are not written back as
        /// edits.
        /// </summary>
        private bool _updating;

        private static log4net.ILog Log => LogHelper.Log();

        public event EventHandler ModelChanged;

        public QueriesFilterArea()
        {
            _filterEditor = new FilterEditorControl { Dock = DockStyle.Fill, Enabled = false };
            _filterEditor.FilterChanged += (s, e) => SaveFilter();
            _filterEditor.FilterTextChanged += (s, e) => SaveFilter();
            Controls.Add(_filterEditor);
        }

        /// <summary>Shows the filter of the class in the query; only a class of the query can be filtered.</summary>
        public void ShowClass(ProjectQuery query, IClassDefinition classDefinition)
        {
            _updating = true;
            try
            {
                _entry = classDefinition == null ? null : query?.GetClass(classDefinition.Name);
                // Cleared before the new class is bound, so the old expression is never shown
                // against the new columns or saved into the new entry.
                _filterEditor.SourceControl = null;
                _filterEditor.FilterString = string.Empty;
                if (_entry != null)
                {
                    var source = new QueriesFilterSource();
                    // Null properties are skipped; each other property becomes a column by name,
                    // display name and data type.
                    foreach (IClassPropertyDefinition property in classDefinition.AllProperties)
                    {
                        if (property != null)
                        {
                            source.AddColumn(property.Name, property.LocalizedDisplayName, property.DataType);
                        }
                    }
                    _filterEditor.SourceControl = source;
                    _filterEditor.FilterString = _entry.Filter ?? string.Empty;
                }
                // A class that is not in the query gets an empty, disabled editor.
                _filterEditor.Enabled = _entry != null;
            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>Writes an edit still open in the editor to the query.</summary>
        public void CommitPendingEdits()
        {
            if (_entry == null || !_filterEditor.Enabled)
            {
                return;
            }
            try
            {
                // A failure to apply is only logged; SaveFilter still stores whatever FilterString
                // the editor holds.
                _filterEditor.ApplyFilter();
            }
            catch (Exception ex)
            {
                Log.Warn(ex.Message, ex);
            }
            SaveFilter();
        }

        private void SaveFilter()
        {
            if (_updating || _entry == null)
            {
                return;
            }
            string filter = _filterEditor.FilterString ?? string.Empty;
            // Null and empty count as equal under ordinal comparison, so text that did not change
            // raises no ModelChanged; for example, a null stored filter and an empty editor write
            // nothing.
            if (string.Equals(_entry.Filter ?? string.Empty, filter, StringComparison.Ordinal))
            {
                return;
            }
            _entry.Filter = filter;
            ModelChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
