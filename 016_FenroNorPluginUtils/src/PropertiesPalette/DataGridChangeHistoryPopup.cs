/*
 * Adapts the change-history popup to a data grid cell by passing each property query and write in
 * the base class on to the injected cell accessor. Callers construct it with an accessor, then
 * hand the history table to SetDataSource, which binds it to the base grid and reapplies column
 * visibility.
 */
using System.Data;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    /// <summary>
    /// A concrete implementation of ChangeHistoryPopup for datagrid cell value history.
    /// </summary>
    public sealed class DataGridChangeHistoryPopup : ChangeHistoryPopup
    {
        #region Private Fields

        private readonly IDataGridCellAccessor _dataGridCellAccessor;

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes the popup with change history data from datagrid.
        /// </summary>
        /// <param name="dataTable">The change history data table.</param>
        public void SetDataSource(DataTable dataTable)
        {
            // The base qualifier is needed because an unqualified call would bind to this public
            // method and recurse without end.
            base.SetDataSource(dataTable);
        }

        #endregion

        #region Constructors

        public DataGridChangeHistoryPopup(IDataGridCellAccessor dataGridCellAccessor)
        {
            _dataGridCellAccessor = dataGridCellAccessor;
        }

        #endregion

        #region ChangeHistoryPopup Implementation

        protected override bool HasPropertyData()
        {
            // A null accessor is accepted by the constructor, and this check makes the base menu
            // handler return before any other override touches it.
            return _dataGridCellAccessor != null;
        }

        protected override bool IsPropertyReadOnly()
        {
            return _dataGridCellAccessor.IsPropertyReadOnly();
        }

        protected override bool IsPropertyTag()
        {
            return _dataGridCellAccessor.IsPropertyTag();
        }

        protected override AcquisitionMode GetPropertyAcquisitionMode()
        {
            return _dataGridCellAccessor.GetPropertyAcquisitionMode();
        }

        protected override string GetPropertyValue()
        {
            return _dataGridCellAccessor.GetPropertyValue();
        }

        protected override void SetPropertyAcquisitionMode(AcquisitionMode mode)
        {
            _dataGridCellAccessor.SetPropertyAcquisitionMode(mode);
        }

        protected override void SetPropertyValue(object value)
        {
            // The value received is the history row's third column, formatted as a string.
            _dataGridCellAccessor.SetPropertyValue(value);
        }

        #endregion
    }
}
