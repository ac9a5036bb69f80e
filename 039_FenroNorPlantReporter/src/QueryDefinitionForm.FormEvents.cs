using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using log4net;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// this form is used to define a query
    /// </summary>
    public partial class QueryDefinitionForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// handles the click of the move property up button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">argument</param>
        private void OnPropertyUpBtn_Click(object sender, EventArgs e)
        {
            var focusedRowHandle = m_propertiesGridView.FocusedRowHandle;
            // A negative handle means no data row is focused, for example an empty grid. Row 0
            // cannot move up, so the branch below is skipped for it.
            if (focusedRowHandle < 0) return;
            if (focusedRowHandle > 0)
            {
                var currentRow = m_propertiesGridView.GetDataRow(focusedRowHandle);
                var previousRow = m_propertiesGridView.GetDataRow(focusedRowHandle - 1);
                // Column 3 holds the property name and column 4 its class name. These positions
                // must match the table layout used by the copy below.
                var propertyName = currentRow[3] as string;
                var otherPropertyName = previousRow[3] as string;
                //change positions of properties on UI
                //swap the item order of the selected property and the one above it
                if (!IncludeRelatedProperties)
                {
                    // Without related properties, every row belongs to the class bound to the
                    // grid's Tag, so swapping its class definition order is enough.
                    var queryDefinitionItem = m_propertiesGridView.Tag as QueryDefinitionItem;
                    queryDefinitionItem?.SwitchClassDefOrder(propertyName, otherPropertyName);

                }
                else
                {
                    // With related properties the two rows may come from different classes. Each
                    // row's sort index is therefore looked up in its own QueryDefinitionItem, and
                    // the two indices are exchanged.
                    var currentClassName = currentRow[4] as string;
                    var otherClassName = previousRow[4] as string;
                    var selectedClassName = GetSelectedClassName();
                    //selectedClassName == currentClassName means that the current row is related to a property belonging to the selected class
                    //selectedClassName != currentClassName means that the current row belongs to a related class
                        
                    //get the query definition item of the queryDefinitionProperty
                    var currentClassQueryDefinitionItem = selectedClassName == currentClassName
                        ? m_propertiesGridView.Tag as QueryDefinitionItem
                        : GetQueryDefinitionItem(selectedClassName, currentClassName);
                    //get the query definition item of the otherQueryDefinitionProperty
                    var otherClassQueryDefinitionItem = selectedClassName == otherClassName
                        ? m_propertiesGridView.Tag as QueryDefinitionItem
                        : GetQueryDefinitionItem(selectedClassName, otherClassName);

                    // If either item cannot be resolved, or a property has no sort index (-1), the
                    // model is left unchanged while the grid row and sort markers still move.
                    if (currentClassQueryDefinitionItem != null && otherClassQueryDefinitionItem != null)
                    {
                        var currentIndex = currentClassQueryDefinitionItem.GetSortIndex(propertyName);
                        var otherIndex = otherClassQueryDefinitionItem.GetSortIndex(otherPropertyName);
                        if (currentIndex != -1 && otherIndex != -1)
                        {
                            currentClassQueryDefinitionItem.SetSortIndex(propertyName, otherIndex);
                            otherClassQueryDefinitionItem.SetSortIndex(otherPropertyName, currentIndex);
                        }
                    }
                }

                // The sort marker follows the moved row: if only one of the two swapped rows is in
                // m_sortColumns, the marker moves to the other handle. If both or neither are
                // marked, the set already matches the new order and stays as it is.
                if (m_sortColumns.Contains(focusedRowHandle) && !m_sortColumns.Contains(focusedRowHandle - 1))
                {
                    m_sortColumns.Remove(focusedRowHandle);
                    m_sortColumns.Add(focusedRowHandle - 1);
                }
                    
                else if(!m_sortColumns.Contains(focusedRowHandle) && m_sortColumns.Contains(focusedRowHandle - 1))
                {
                    m_sortColumns.Remove(focusedRowHandle - 1);
                    m_sortColumns.Add(focusedRowHandle);
                }

                // Keep m_sortColumns ascending after the swap, because Add appends at the end.
                m_sortColumns.Sort();

                //Up the property in the datatable powering the propertygridcontrol
                //just moving the datarow does not repaint the grid for some reason
                var propertiesTable = m_propertiesGridControl.DataSource as DataTable;
                // The row is copied into a new DataRow instead of being moved, so the grid
                // repaints. Only columns 0 to 4 are carried over, so any further column added to
                // the table has to be copied here as well.
                var selectedGridRow = propertiesTable.Rows[focusedRowHandle];
                var newGridRow = propertiesTable.NewRow();
                newGridRow[0] = selectedGridRow[0];
                newGridRow[1] = selectedGridRow[1];
                newGridRow[2] = selectedGridRow[2];
                newGridRow[3] = selectedGridRow[3];
                newGridRow[4] = selectedGridRow[4];
                // Remove before insert. With RemoveAt first, the index focusedRowHandle - 1 still
                // points at the row above, so the copy lands directly above its old neighbour.
                propertiesTable.Rows.RemoveAt(focusedRowHandle);
                propertiesTable.Rows.InsertAt(newGridRow, focusedRowHandle - 1);

                //focus the moved property to continue the property shuffle
                m_propertiesGridView.FocusedRowHandle = focusedRowHandle - 1;
                m_propertiesGridView.SelectRow(focusedRowHandle - 1);

                // Refresh the included class entry so it reflects the new property order.
                UpdateIncludedSelectedClass();

            }
        }

        /// <summary>
        /// handles the click of the move property down button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">argument</param>
        private void OnPropertyDownBtn_Click(object sender, EventArgs e)
        {
            int focusedRowHandle = m_propertiesGridView.FocusedRowHandle;
            if (focusedRowHandle < 0) return;
            // The last row cannot move down. The steps below mirror the move up with +1 in place
            // of -1.
            if (focusedRowHandle < m_propertiesGridView.RowCount - 1)
            {
                var propertyName = m_propertiesGridView.GetDataRow(focusedRowHandle)[3] as string;
                var otherPropertyName = m_propertiesGridView.GetDataRow(focusedRowHandle + 1)[3] as string;
                //change positions of properties on UI

                //swap the item order of the selected property and the one below it
                if (!IncludeRelatedProperties)
                {
                    var queryDefinitionItem = m_propertiesGridView.Tag as QueryDefinitionItem;
                    // The arguments are passed in reverse compared with the move up, so the
                    // selected property ends up after the one below it.
                    queryDefinitionItem?.SwitchClassDefOrder(otherPropertyName, propertyName);

                }
                else
                {
                    var currentClassName = m_propertiesGridView.GetDataRow(focusedRowHandle)[4] as string;
                    var otherClassName = m_propertiesGridView.GetDataRow(focusedRowHandle + 1)[4] as string;
                    var selectedClassName = GetSelectedClassName();
                    //selectedClassName == currentClassName means that the current row is related to a property belonging to the selected class
                    //selectedClassName != currentClassName means that the current row belongs to a related class
                    var currentClassQueryDefinitionItem = selectedClassName == currentClassName 
                        ? m_propertiesGridView.Tag as QueryDefinitionItem
                        : GetQueryDefinitionItem(selectedClassName, currentClassName);

                    //get the query definition item of the otherQueryDefinitionProperty
                    var otherClassQueryDefinitionItem = selectedClassName == otherClassName
                        ? m_propertiesGridView.Tag as QueryDefinitionItem
                        : GetQueryDefinitionItem(selectedClassName, otherClassName);

                    if (currentClassQueryDefinitionItem != null && otherClassQueryDefinitionItem != null)
                    {
                        var currentIndex = currentClassQueryDefinitionItem.GetSortIndex(propertyName);
                        var otherIndex = otherClassQueryDefinitionItem.GetSortIndex(otherPropertyName);
                        // A sort index of -1 marks a property that is not found, so no swap is
                        // made.
                        if (currentIndex != -1 && otherIndex != -1)
                        {
                            currentClassQueryDefinitionItem.SetSortIndex(propertyName, otherIndex);
                            otherClassQueryDefinitionItem.SetSortIndex(otherPropertyName, currentIndex);
                        }
                    }
                }


                // The sort marker follows the moved row, as in the move up.
                if (m_sortColumns.Contains(focusedRowHandle) && !m_sortColumns.Contains(focusedRowHandle + 1))
                {
                    m_sortColumns.Remove(focusedRowHandle);
                    m_sortColumns.Add(focusedRowHandle + 1);
                }

                else if (!m_sortColumns.Contains(focusedRowHandle) && m_sortColumns.Contains(focusedRowHandle + 1))
                {
                    m_sortColumns.Remove(focusedRowHandle + 1);
                    m_sortColumns.Add(focusedRowHandle);
                }

                m_sortColumns.Sort();

                //Down the property in the datatable powering the propertygridcontrol
                //just moving the datarow does not repaint the grid for some reason
                var propertiesTable = m_propertiesGridControl.DataSource as DataTable;
                var selectedGridRow = propertiesTable.Rows[focusedRowHandle];
                var newGridRow = propertiesTable.NewRow();
                newGridRow[0] = selectedGridRow[0];
                newGridRow[1] = selectedGridRow[1];
                newGridRow[2] = selectedGridRow[2];
                newGridRow[3] = selectedGridRow[3];
                newGridRow[4] = selectedGridRow[4];
                // After RemoveAt the old row below sits at focusedRowHandle, so inserting at
                // focusedRowHandle + 1 places the copy just below it.
                propertiesTable.Rows.RemoveAt(focusedRowHandle);
                propertiesTable.Rows.InsertAt(newGridRow, focusedRowHandle + 1);

                //focus the moved property to continue the property shuffle
                m_propertiesGridView.FocusedRowHandle = focusedRowHandle + 1;
                m_propertiesGridView.SelectRow(focusedRowHandle + 1);

                UpdateIncludedSelectedClass();
            }

        }

        /// <summary>
        /// on property gridview focus we need to update the state of the property movement buttons
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">argument</param>
        private void OnPropertiesGridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {

            UpdatePropertyUpDownBtnState();

        }

        /// <summary>
        /// handle the execute query button click
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void OnExecuteQueryBtn_Click(object sender, EventArgs e)
        {
            List<string> errors = null;
            // The query runs only if the current settings validate. Otherwise nothing happens
            // here.
            if (ValidateCurrentSettings())
            {
                try
                {
                    var table = Manager.Instance.GetQueryData(m_queryDef, ref errors, null);
                    // The preview opens only when the result is a PelberaDataTable. Any other
                    // result type is ignored silently.
                    if (table is PelberaDataTable)
                    {
                        var queryDataForm = new QueryDataForm();
                        // The preview shares this form's look and feel so its skin matches.
                        queryDataForm.LookAndFeel.Assign(LookAndFeel);
                        queryDataForm.SetDataSource(table as PelberaDataTable);
                        queryDataForm.ShowDialog();
                    }
                }
                catch (QueryColumnNameTooLongException ex)
                {
                    QueryColumnNameTooLongDialog.Show(ex);
                    Log.Error(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    GenericDialog.ShowError(732,
                        PlantToolsResources.ErrorText,
                        ex.Message,
                        ex);
                    Log.Error(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// OnQueryDefinitionForm_FormClosing
        /// </summary>
        private void OnQueryDefinitionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The window layout and both splitter positions are stored under the same alias, so
            // they can be restored the next time the form opens.
            RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPR_Name,
                QueryDefinitionFormAlias,
                this,
                @"Software\FenroNor\PlantTools\");
            RegistrySettings.SaveSplitterSettings(PlantToolsResources.ApplicationPR_Name,
                QueryDefinitionFormAlias,
                MainSplitter, m_mainDBufferedSplitContainer);
            RegistrySettings.SaveSplitterSettings(PlantToolsResources.ApplicationPR_Name,
                QueryDefinitionFormAlias,
                SecondarySplitter, m_secDBufferedSplitContainer);

        }

        /// <summary>
        /// handle relates properties checkbox
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">arg</param>
        private void OnRelatedPropertiesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            m_queryDef.IncludeRelatedProperties = IncludeRelatedProperties;
            if (IncludeRelatedProperties)
            {
                // Iterate over a copy, because removing related class definitions may change
                // m_queryDef.Items during the loop.
                var queryDefItems =
                    new List<QueryDefinitionItem>(m_queryDef.Items);
                foreach (var queryDefinitionItem in queryDefItems)
                {
                    // When related properties are turned on, a related base class that was added
                    // to the query by itself is removed when its class is already in the query, so
                    // those properties are not included twice.
                    if (m_queryDef.IsClassAdded(queryDefinitionItem.ClassName))
                    {
                        
                        CheckAndRemoveRelatedClassDefinitionFromQuery(
                            GetRelatedBaseClass(queryDefinitionItem.ClassName));
                    }
                }
            }

            // The property grid is rebuilt before the included class row is refreshed, so the
            // filter and sort text is taken from the updated definition.
            UpdatePropertyGrid();

            #region refresh filter and sort display in includedclasses grid for the selected row
            var focusedRowHandle = m_includedClassesGridView.FocusedRowHandle;
            if (focusedRowHandle < 0) return;

            var selectedClassListItem = m_includedClassesGridView.GetRow(focusedRowHandle) as ClassListItem;

            // Rows without a query definition item have no filters or sort order to show.
            if (selectedClassListItem?.GetQueryDefItem() == null) return;
            //update the filters column
            var filter = m_queryDef.QueryType.IsTableSource()
                ? AssembleRevisionsFilters(selectedClassListItem.GetQueryDefItem())
                : AssembleClassFilters(selectedClassListItem.GetQueryDefItem());
            var order = AssembleClassSortOrder(selectedClassListItem.GetQueryDefItem());

            selectedClassListItem.Filters = filter;
            selectedClassListItem.Order = order;

            m_includedClassesGridView.RefreshRow(focusedRowHandle);


            #endregion
        }

        /// <summary>
        /// handle plant3d radio button change
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">arg</param>
        private void OnPlant3DRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            HandleQueryTypeChanged();
        }

        /// <summary>
        /// handle drawings radio button change
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">arg</param>
        private void OnDrawingsRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            HandleQueryTypeChanged();
        }

        /// <summary>
        /// handle pid classes radio button change
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">arg</param>
        private void OnPIDClassesRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            HandleQueryTypeChanged();
        }

        /// <summary>
        /// handle revisions radio button change
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">arg</param>
        private void OnRevisionsRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            HandleQueryTypeChanged();
        }

        /// <summary>
        /// Occurs when Po checkbox boolean value changes
        /// </summary>
        private void OnPoCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            HandleObjectTypeChanged();
        }

        /// <summary>
        /// Occurs when Ngnpo checkbox boolean value changes
        /// </summary>
        private void OnNgnpoCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            HandleObjectTypeChanged();
        }

        /// <summary>
        /// Occurs when Gnpo checkbox boolean value changes
        /// </summary>
        private void OnGnpoCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            HandleObjectTypeChanged();
        }

        /// <summary>
        /// override onshow
        /// </summary>
        /// <param name="e">args</param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Columns are configured after the form is shown, when the grid is created and bound.
            ConfigurePropertyGridColumns();
        }

        /// <summary>
        /// handle help request
        /// </summary>
        private void OnQueryDefinitionForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// handle help button click
        /// </summary>
        private void OnQueryDefinitionForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            string helpSource =
                PlantToolsResources.PRQueryDefinitionForm_HelpSource;
            try
            {
                //Open the help file in the HelpViewer window instead of a new browser window
                HelpViewer.ShowHelp(helpSource);
            }
            catch (Exception)
            {
                // If the help viewer fails, the help source is opened with the shell. A failure
                // there is ignored, so asking for help never raises an error.
                try
                {
                    //If help viewer not working, for example on network locations, open in a browser
                    Process.Start(helpSource);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// handle dispose
        /// </summary>
        /// <param name="disposing">disposing</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
