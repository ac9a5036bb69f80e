/*
 * Shows the properties of one plant object as a two-column grid of display names and values, with
 * one row for each user-visible property of the class definition it is given. SetCurrentObject
 * stores the object id and class, and UpdateInternal then rebuilds the rows. Edits are written
 * back through the object data accessor, after which a lighter refresh rereads the values,
 * acquisition modes and read-only states. Acquisition cells show a small corner button, painted in
 * CellPainting and hit-tested in MouseClick, that opens a menu to switch between acquire and
 * override. The flags _updating and _handlingCellValueChanged stop programmatic fills and
 * in-progress writes from re-entering the write path.
 */
namespace FenroNor.PlantCommonUI
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;

    using FenroNor.ElriTor;
    using FenroNor.PlantToolsCommon;
    using FenroNor.PlantToolResources;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolLogger;

    #endregion

    /// <summary>
    /// The PlantObjectPropertiesForm is composed of a display table
    /// on which is appended a description area dedicated to the 
    /// selected property.
    /// The columns are added at runtime based on the selected object.
    /// </summary>
    public class PlantObjectPropertiesForm : PlantToolsCommon.XtraFormWithHelpButton
    {
        #region Constants

        /// <summary>
        /// Alias names this form's entry in the registry settings. AcqButtonSize is the side, in
        /// pixels, of the square acquisition button, and both painting and click hit-testing use
        /// it, so the drawn button and the clickable area stay the same.
        /// </summary>
        private const string Alias = "PlantObjectPropertiesForm";   private const int AcqButtonSize = 22;

        #endregion

        #region Private Fields

        /// <summary>
        /// Scope under which form settings are loaded and saved together with Alias; the
        /// constructor replaces it only when a non-empty application name is passed.
        /// </summary>
        private readonly string _appName = "Common";
        /// <summary>
        /// One shared style instance for value cells that cannot be edited; partial refresh swaps
        /// cells between it and the grid's default style.
        /// </summary>
        private readonly DataGridViewCellStyle _readOnlyStyle = new DataGridViewCellStyle();
        private readonly DataGridViewCellStyle _propNameCellStyle = new DataGridViewCellStyle();
        /// <summary>
        /// Set only by SetCurrentObject; a full refresh dereferences the class definition, so
        /// SetCurrentObject must run before rows can be built.
        /// </summary>
        private PlantObjectId _currentPlantObjId;
        private IClassDefinition _currentClsDef;

        /// <summary>
        /// True while this form writes a value or an acquisition mode, so nested CellValueChanged
        /// events and SetCurrentObject calls arriving during the write are ignored.
        /// </summary>
        private bool _handlingCellValueChanged;
        /// <summary>
        /// True while UpdateInternal assigns cell values, so those programmatic changes are not
        /// written back as user edits.
        /// </summary>
        private bool _updating;

        private readonly IProjectPart_ _projectPart;
        private readonly IObjectDataAccessor _objectDataAccessor;
        private readonly ITagManager _tagMng;
        private readonly IAcquisitionManager _acqMng;

        private IContainer components;
        private DataGridView m_dataGridView;
        private ContextMenuStrip m_acqContextMenuStrip;
        private ToolStripMenuItem m_acquireToolStripMenuItem;
        private ToolStripMenuItem m_overrideToolStripMenuItem;

        private static log4net.ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        #endregion

        #region Public Methods

        public PlantObjectPropertiesForm(string appName, IProjectPart_ projectPart, ITagManager tagMng, IAcquisitionManager acqMng, IObjectDataAccessor objectDataAccessor)
        {
            // Add culture changed event.
            PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // Removing the handler first means it is never registered twice; Dispose removes it
            // again when the form is disposed.
            PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();

            Localize();

            // A null or empty application name keeps the default "Common" scope.
            if (!String.IsNullOrEmpty(appName))
            {
                _appName = appName;
            }

            // Manual placement lets the loaded bounds take effect; when LoadFormSettings returns
            // false, the form falls back to centring on screen.
            StartPosition = FormStartPosition.Manual;
            if (!RegistrySettings.LoadFormSettings(_appName, Alias, this, "Software\\FenroNor\\PlantTools\\"))
            {
                StartPosition = FormStartPosition.CenterScreen;
            }

            _projectPart = projectPart;
            _tagMng = tagMng;
            _acqMng = acqMng;
            _objectDataAccessor = objectDataAccessor;

            _readOnlyStyle.BackColor = Color.FromArgb(240, 240, 240);

            // Column 0 holds names and column 1 holds values; the rest of the class reads Cells[1]
            // as the value cell and its CellTag.
            m_dataGridView.Columns.Add("Property", "Property");
            m_dataGridView.Columns.Add("Value", "Value");

            m_dataGridView.ColumnHeadersVisible = false;

            m_dataGridView.RowHeadersVisible = false;

            m_dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            _propNameCellStyle.BackColor = Color.FromArgb(240, 240, 240);
            _propNameCellStyle.ForeColor = Color.Black;
            // Copies the grid's font in regular style, so property names are not bold or italic
            // even if the grid font is.
            _propNameCellStyle.Font = new Font(m_dataGridView.Font, FontStyle.Regular);

            m_dataGridView.Columns[0].CellTemplate.Style = _propNameCellStyle;
            m_dataGridView.Columns[0].FillWeight = 1;
            m_dataGridView.Columns[1].FillWeight = 3;
            // The name column sizes itself to its longest property name, and the value column
            // fills the remaining width.
            m_dataGridView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            m_dataGridView.Columns[0].ReadOnly = true;

            // This runs after InitializeComponent, so it replaces the WhiteSmoke grid colour
            // assigned there.
            m_dataGridView.GridColor = Color.FromArgb(139, 139, 139);
        }

        /// <summary>
        /// Calls made while a value or mode is being written are dropped, so a notification raised
        /// from inside SetObjectProperty cannot rebuild the rows under the running handler.
        /// Otherwise the object and class are stored and every row is rebuilt.
        /// </summary>
        public void SetCurrentObject(PlantObjectId plantObjectId, IClassDefinition clsDef)
        {
            if (_handlingCellValueChanged)
            {
                return;
            }
            _currentPlantObjId = plantObjectId;
            _currentClsDef = clsDef;
            UpdateInternal(true);
        }

        #endregion

        #region Internal Methods

        internal void Localize()
        {
            // Called from the constructor and again on each language change, so the title follows
            // the current UI language.
            this.Text = PlantToolsResources.PropertiesFormTitle;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Detaches the language-changed handler so the event source no longer calls into a
        /// disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// With completeRefresh the rows are cleared and rebuilt from the class definition. Without
        /// it, the existing rows are kept and only values, acquisition modes and read-only styling
        /// are reread, which is why the edit and menu handlers use false. _updating is reset in
        /// finally even when the accessor throws.
        /// </summary>
        private void UpdateInternal(bool completeRefresh)
        {
            try
            {
                _updating = true;
                if (completeRefresh)
                {
                    if (m_dataGridView.Rows.Count > 0)
                    {
                        m_dataGridView.Rows.Clear();
                    }

                    // Rows follow the order of AllProperties, and properties that are not
                    // user-visible get no row at all.
                    foreach (IClassPropertyDefinition clsProp in _currentClsDef.AllProperties)
                    {
                        if (clsProp.IsUserVisible)
                        {
                            var propNameCell = new DataGridViewTextBoxCell
                            {
                                Value = clsProp.LocalizedDisplayName,
                                Style = _propNameCellStyle
                            };

                            var propValue = _objectDataAccessor.GetObjectProperty(_currentPlantObjId, clsProp.Name);

                            DataGridViewCell propValueCell;
                            var isAcqProp = _projectPart.Database.IsAcquisitionProperty(_currentClsDef.Name, clsProp.Name);
                            var cellReadOnly = clsProp.ReadOnly;
                            // Editability starts from the column's read-only flag; acquisition
                            // properties may lock it further, depending on their mode.
                            var isDisabled = cellReadOnly;
                            // The tag carries the property name and source read-only flag, so
                            // partial refresh and the event handlers need neither the class
                            // definition nor the row order.
                            var cellTag = new CellTag
                            {
                                PropertyName = clsProp.Name,
                                SourceColumnIsReadOnly = cellReadOnly
                            };

                            // Cell type choice: a writable, non-acquisition picklist gets a combo
                            // box; any acquisition property gets an acquisition cell (a checkbox
                            // for bool, a combo box for a picklist, otherwise a text box);
                            // everything else is a plain text box. For example, a read-only
                            // picklist that is not acquired falls through to a text box.
                            if (!cellReadOnly && clsProp.IsRegularPickListColumn && !isAcqProp)
                            {
                                // Create a custom combobox cell for any normal picklists
                                var comboboxCell = new DataGridViewCustomComboBoxCell();
                                propValueCell = comboboxCell;
                                comboboxCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                                var pickList = _projectPart.Database.GetPickListValues(_currentClsDef.Name, clsProp.Name);

                                // A null picklist leaves the combo box without items.
                                if (pickList != null)
                                {
                                    foreach (PicklistItem item in pickList)
                                    {
                                        comboboxCell.Items.Add(item);
                                    }
                                }
                            }
                            else if (isAcqProp)
                            {
                                // Create a generic acquisition cell for any acquisition properties
                                var mode = _objectDataAccessor.GetAcquisitionMode(_currentPlantObjId, clsProp.Name);
                                // In Acquire mode the cell is locked even if the column is
                                // writable; in Override it stays editable unless the column is
                                // read-only.
                                isDisabled = cellReadOnly || mode == AcquisitionMode.Acquire;
                                if (clsProp.DataType == typeof(bool))
                                {
                                    // Create a checkbox cell that supports the three-state nature of the property value.
                                    var checkBoxCell = new DataGridViewAcquisitionCheckBoxCell();
                                    propValueCell = checkBoxCell;
                                    checkBoxCell.AcquisitionMode = mode;
                                }
                                else if (clsProp.IsRegularPickListColumn)
                                {
                                    // Create a custom combobox cell for any acquisition picklists
                                    var comboboxCell = new DataGridViewAcquisitionCustomComboBoxCell();
                                    propValueCell = comboboxCell;
                                    comboboxCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                                    comboboxCell.AcquisitionMode = mode;
                                    var pickList = _projectPart.Database.GetPickListValues(_currentClsDef.Name, clsProp.Name);
                                    if (pickList != null)
                                    {
                                        foreach (PicklistItem item in pickList)
                                        {
                                            comboboxCell.Items.Add(item);
                                        }
                                    }
                                }
                                else
                                {
                                    var acqCell = new DataGridViewAcquisitionTextBoxCell();
                                    propValueCell = acqCell;
                                    acqCell.AcquisitionMode = mode;
                                }
                                // FromAcquisitionMode throws for any mode other than None, Acquire
                                // or Override, which aborts the rebuild with only the rows added
                                // so far. Non-acquisition cells keep the default None mode.
                                cellTag.CellAcqMode = FromAcquisitionMode(mode);
                            }
                            else
                            {
                                propValueCell = new DataGridViewTextBoxCell();
                            }

                            // Assigned while _updating is true, so CellValueChanged does not send
                            // this value back to the accessor.
                            propValueCell.Value = propValue;
                            var gridViewRow = new DataGridViewRow();
                            gridViewRow.Cells.Add(propNameCell);
                            gridViewRow.Cells.Add(propValueCell);
                            m_dataGridView.Rows.Add(gridViewRow);
                            // Every value cell built here gets a tag, which IsTagColumn, painting,
                            // menu handling and partial refresh all cast without further checks.
                            propValueCell.Tag = cellTag;

                            // A disabled cell gets the grey style and is made read-only.
                            if (isDisabled)
                            {
                                propValueCell.Style = _readOnlyStyle;
                                propValueCell.ReadOnly = true;
                            }

                        }
                    }
                }
                else
                {
                    // Assumes every row came from a full build, so column 1 always carries a
                    // CellTag.
                    foreach (DataGridViewRow gridRow in m_dataGridView.Rows)
                    {
                        var cell = gridRow.Cells[1];
                        var cellTag = (CellTag)cell.Tag;
                        cell.Value = _objectDataAccessor.GetObjectProperty(_currentPlantObjId, cellTag.PropertyName);

                        // Update the acq state of the cell.
                        if (cellTag.CellAcqMode != CellAcquisitionMode.None)
                        {
                            // Only cells that already have an acquisition mode are requeried; the
                            // mode may have changed through the accessor, for example after the
                            // tag dialog.
                            var currMode = _objectDataAccessor.GetAcquisitionMode(_currentPlantObjId, cellTag.PropertyName);
                            cellTag.CellAcqMode = FromAcquisitionMode(currMode);
                        }

                        // Read-only is recomputed from both sources. For example, a writable
                        // column in Override becomes editable with the default style, while the
                        // same column in Acquire becomes grey and read-only.
                        cell.ReadOnly = cellTag.SourceColumnIsReadOnly || cellTag.CellAcqMode == CellAcquisitionMode.Acquire;
                        if (cell.ReadOnly)
                        {
                            cell.Style = _readOnlyStyle;
                        }
                        else
                        {
                            cell.Style = m_dataGridView.DefaultCellStyle;
                        }
                    }
                }

                // Forces a repaint so the corner indicators reflect any changed modes.
                m_dataGridView.Invalidate();
            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>
        /// A reference type, so the menu and refresh code update CellAcqMode on the very object
        /// stored in the cell.
        /// </summary>
        private class CellTag
        {
            public string PropertyName;
            public bool SourceColumnIsReadOnly;
            public CellAcquisitionMode CellAcqMode;
        }

        /// <summary>
        /// True only for the row whose property name is "Tag"; indices outside the row range, such
        /// as -1 for the header row, return false instead of throwing.
        /// </summary>
        private bool IsTagColumn(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= m_dataGridView.Rows.Count)
            {
                return false;
            }

            var cell = m_dataGridView.Rows[rowIndex].Cells[1];
            var cellTag = (CellTag)cell.Tag;
            return cellTag.PropertyName == "Tag";
        }

        /// <summary>
        /// Grid-side mirror of the acquisition mode, with an extra Various value that painting
        /// draws with its own icon.
        /// </summary>
        private enum CellAcquisitionMode
        {
            None,
            Acquire,
            Override,
            Various,
        }

        /// <summary>
        /// Various is never produced here, and unknown modes throw ArgumentOutOfRangeException.
        /// </summary>
        private static CellAcquisitionMode FromAcquisitionMode(AcquisitionMode mode)
        {
            switch (mode)
            {
                case AcquisitionMode.None:
                    return CellAcquisitionMode.None;
                case AcquisitionMode.Acquire:
                    return CellAcquisitionMode.Acquire;
                case AcquisitionMode.Override:
                    return CellAcquisitionMode.Override;
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
        }

        /// <summary>
        /// Compares each pair of neighbouring selected rows in the column and returns true at the
        /// first pair that differs. For values 1, 1, 2, the pair (1, 1) is equal and (1, 2)
        /// differs, so the result is true. With fewer than two rows the loop never runs and the
        /// result is false.
        /// </summary>
        private static bool IsDifferentValue(DataGridView gridView, List<int> selectedRows, int columnIndex)
        {
            for (int i = 0; i < selectedRows.Count - 1; i++)
            {
                var cell1 = gridView[columnIndex, selectedRows[i]];
                var cell2 = gridView[columnIndex, selectedRows[i + 1]];
                var val1 = cell1.Value;
                var val2 = cell2.Value;
                if (!AreValuesEqual(val1, val2))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Equal when the values are the same reference or either one's Equals accepts the other.
        /// DBNull also matches an empty string, in either order. DBNull against null is still
        /// false, because a null value fails the string test.
        /// </summary>
        private static bool AreValuesEqual(object val1, object val2)
        {
            if (val1 == val2)
            {
                return true;
            }
            if (val1 != null && val1.Equals(val2))
            {
                return true;
            }
            if (val2 != null && val2.Equals(val1))
            {
                return true;
            }
            if (val1 is DBNull && val2 is string && string.IsNullOrEmpty((string)val2))
            {
                return true;
            }
            if (val2 is DBNull && val1 is string && string.IsNullOrEmpty((string)val1))
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Skips changes made by refreshes or by this form's own writes. Otherwise it writes the
        /// new cell value to the accessor and, once the flag is cleared, runs a partial refresh so
        /// derived values and read-only states match the stored data. If SetObjectProperty throws,
        /// the exception propagates and the refresh does not run.
        /// </summary>
        private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_handlingCellValueChanged || _updating)
            {
                return;
            }

            try
            {
                // Find the cell that got changed.
                DataGridViewCell cell = m_dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                var cellTag = (CellTag)cell.Tag;
                _handlingCellValueChanged = true;

                object newValue = cell.Value;
                _objectDataAccessor.SetObjectProperty(_currentPlantObjId, cellTag.PropertyName, newValue);
            }
            finally
            {
                _handlingCellValueChanged = false;
            }

            UpdateInternal(false);
        }

        private void OnDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Conversion and formatting errors raised by the grid are swallowed, with no exception
            // and no message.
            e.ThrowException = false;
        }

        /// <summary>
        /// An edit on the "Tag" row is cancelled and replaced by the tag assignment dialog. A
        /// failure is shown to the user and logged, and the row values are then reread in either
        /// case.
        /// </summary>
        private void OnDataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (IsTagColumn(e.RowIndex))
            {
                e.Cancel = true;

                try
                {
                    TagUIUtils.LaunchTagDialog(_projectPart, _tagMng, _acqMng, _objectDataAccessor, _currentPlantObjId);
                }
                catch (Exception exc)
                {
                    GenericDialog.ShowError(60, this, PlantToolsResources.TagAssign_DialogTitle, exc.Message, exc);
                    Log.Error(exc.Message, exc);
                }

                UpdateInternal(false);
            }
        }

        private void OnDataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells have index -1 and keep the grid's default painting.
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
            {
                return;
            }

            if (e.ColumnIndex == 0)
            {
                // no acq indicator in property name column.
                return;
            }

            var cell = m_dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            bool isCurrent = ReferenceEquals(cell, m_dataGridView.CurrentCell);

            // Cells that are neither selected nor current are left to default painting, so only
            // those cells get custom background, content and button drawing.
            if (!cell.Selected && !isCurrent)
            {
                // Paint based on non-first cell:
                // We need to draw the acq indicator below the selected style, but also above the non-selected style.
                // It's somewhat hard to predict which style is actually applied to the selected cell.
                return;
            }

            e.PaintBackground(e.ClipBounds, true);
            e.PaintContent(e.ClipBounds);

            // Handled stops the grid from painting this cell again over the custom drawing.
            e.Handled = true;

            if (m_dataGridView.CurrentCell.Tag is CellTag cellTag)
            {
                var mode = cellTag.CellAcqMode;
                if (mode != CellAcquisitionMode.None)
                {
                    Bitmap img;
                    // Override, Acquire and any other mode each use their own icon, with a
                    // disabled variant when the source column is read-only.
                    if (mode == CellAcquisitionMode.Override)
                    {
                        img = cellTag.SourceColumnIsReadOnly ? PlantToolsResources.AcqOverrideDisabledBmp : PlantToolsResources.AcqOverrideBmp;
                    }
                    else if (mode == CellAcquisitionMode.Acquire)
                    {
                        img = cellTag.SourceColumnIsReadOnly ? PlantToolsResources.AcqAcquireDisabledBmp : PlantToolsResources.AcqAcquireBmp;
                    }
                    else
                    {
                        img = cellTag.SourceColumnIsReadOnly ? PlantToolsResources.AcqVariousDisabledBmp : PlantToolsResources.AcqVariousBmp;
                    }

                    // The lower right corner square
                    var rect = e.CellBounds;
                    // For a cell at X=100 with width 200, the square spans X 278 to 300 and keeps
                    // the cell's Y, 22 pixels tall.
                    rect.X += e.CellBounds.Width - AcqButtonSize;
                    rect.Width = AcqButtonSize;
                    rect.Height = AcqButtonSize;

                    var imgRect = rect;
                    // Centres the image inside the square; a 16×16 image is offset by (22-16)/2 =
                    // 3 pixels on each axis.
                    imgRect.Y += (AcqButtonSize - img.Height) / 2;
                    imgRect.X += (AcqButtonSize - img.Width) / 2;
                    imgRect.Size = img.Size;

                    System.Windows.Forms.ButtonRenderer.DrawButton(e.Graphics, rect, img, imgRect, false, System.Windows.Forms.VisualStyles.PushButtonState.Normal);

                }
            }
        }

        /// <summary>
        /// A left click inside the corner square of a writable acquisition cell opens the
        /// acquire/override menu at the click point. The square is computed the same way as in
        /// painting, from the column's left edge plus the cell width minus AcqButtonSize, starting
        /// at the row's top.
        /// </summary>
        private void OnDataGridView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var hitTest = m_dataGridView.HitTest(e.X, e.Y);
                if (hitTest.Type == DataGridViewHitTestType.Cell)
                {
                    if (hitTest.RowIndex != -1 && hitTest.ColumnIndex != -1)
                    {
                        var cell = m_dataGridView.Rows[hitTest.RowIndex].Cells[hitTest.ColumnIndex];
                        if (cell.Tag is CellTag cellTag)
                        {
                            if (cell is IAcquisitionCell && !cellTag.SourceColumnIsReadOnly)
                            {
                                int acqCornerX = hitTest.ColumnX + cell.Size.Width - AcqButtonSize;
                                // No offset
                                int acqCornerY = hitTest.RowY;
                                Rectangle acqCornerRect = new Rectangle(acqCornerX, acqCornerY, AcqButtonSize, AcqButtonSize);
                                if (acqCornerRect.Contains(e.Location))
                                {
                                    m_acqContextMenuStrip.Show(m_dataGridView.PointToScreen(e.Location));
                                }
                            }
                        }
                    }
                }
            }
        }

        private void OnDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
            {
                return;
            }

            m_dataGridView.CurrentCell = m_dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            // BeginEdit(true) starts editing with the cell's whole content selected.
            m_dataGridView.BeginEdit(true);
        }

        /// <summary>
        /// Does nothing without a tagged current cell, for non-acquisition cells, or when the cell
        /// is already in Acquire.
        /// </summary>
        private void OnAcquireToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_dataGridView.CurrentCell == null || m_dataGridView.CurrentCell.Tag == null)
            {
                return;
            }

            CellTag cellTag = (CellTag)m_dataGridView.CurrentCell.Tag;

            CellAcquisitionMode currMode = cellTag.CellAcqMode;
            if (currMode == CellAcquisitionMode.None)
            {
                return;
            }

            if (currMode == CellAcquisitionMode.Acquire)
            {
                return;
            }

            // Ending the edit raises CellValueChanged before the flag below is set, so a value the
            // user was typing is stored before the mode switches.
            if (m_dataGridView.CurrentCell.IsInEditMode)
            {
                // Commit any pending edit to the acquisition values.
                m_dataGridView.EndEdit();
            }

            try
            {
                // Blocks write-back of any value change the mode switch causes in the grid.
                _handlingCellValueChanged = true;
                _objectDataAccessor.SetAcquisitionMode(_currentPlantObjId, cellTag.PropertyName, AcquisitionMode.Acquire);
                // The mode is read back instead of assumed, so the cell shows what the accessor
                // actually stored.
                var mode = _objectDataAccessor.GetAcquisitionMode(_currentPlantObjId, cellTag.PropertyName);
                cellTag.CellAcqMode = FromAcquisitionMode(mode);
                m_dataGridView.CurrentCell.ReadOnly = cellTag.SourceColumnIsReadOnly || mode == AcquisitionMode.Acquire;
            }
            finally
            {
                _handlingCellValueChanged = false;
            }

            // Partial refresh picks up the acquired value and applies grey styling if the cell is
            // now read-only.
            UpdateInternal(false);
        }

        /// <summary>
        /// Mirror of the acquire handler. No pending edit is committed here, since a cell coming
        /// from Acquire mode is read-only.
        /// </summary>
        private void OnOverrideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_dataGridView.CurrentCell == null || m_dataGridView.CurrentCell.Tag == null)
            {
                return;
            }

            CellTag cellTag = (CellTag)m_dataGridView.CurrentCell.Tag;

            CellAcquisitionMode currMode = cellTag.CellAcqMode;
            if (currMode == CellAcquisitionMode.None)
            {
                return;
            }

            if (currMode == CellAcquisitionMode.Override)
            {
                return;
            }

            try
            {
                _handlingCellValueChanged = true;
                _objectDataAccessor.SetAcquisitionMode(_currentPlantObjId, cellTag.PropertyName, AcquisitionMode.Override);
                var mode = _objectDataAccessor.GetAcquisitionMode(_currentPlantObjId, cellTag.PropertyName);
                cellTag.CellAcqMode = FromAcquisitionMode(mode);
                m_dataGridView.CurrentCell.ReadOnly = cellTag.SourceColumnIsReadOnly || mode == AcquisitionMode.Acquire;
            }
            finally
            {
                _handlingCellValueChanged = false;
            }

            UpdateInternal(false);
        }

        /// <summary>
        /// The menu opens only for a current cell with an acquisition mode. Item texts are reloaded
        /// on each opening so they follow the current language, and the check marks show the active
        /// mode.
        /// </summary>
        private void OnAcqContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (m_dataGridView.CurrentCell == null || m_dataGridView.CurrentCell.Tag == null)
            {
                e.Cancel = true;
                return;
            }
            var cellTag = (CellTag)m_dataGridView.CurrentCell.Tag;
            var currMode = cellTag.CellAcqMode;
            if (currMode == CellAcquisitionMode.None)
            {
                e.Cancel = true;
                return;
            }

            m_acquireToolStripMenuItem.Text = PlantToolsResources.AcqMenu_Acquire;
            m_overrideToolStripMenuItem.Text = PlantToolsResources.AcqMenu_Override;
            m_acquireToolStripMenuItem.Checked = currMode == CellAcquisitionMode.Acquire;
            m_overrideToolStripMenuItem.Checked = currMode == CellAcquisitionMode.Override;
        }

        private void OnPlantObjectPropertiesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the window settings under the same application name, alias and key path that
            // the constructor loads from.
            RegistrySettings.SaveFormSettings(_appName, Alias, this, "Software\\FenroNor\\PlantTools\\");
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Rows cannot be added, deleted or resized by the user, and selected cells keep white and
        /// black colours. All grid, menu and form events used above are wired here, so a handler
        /// that is not attached here never runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PlantObjectPropertiesForm));
            this.m_dataGridView = new DataGridView();
            this.m_acqContextMenuStrip = new ContextMenuStrip(this.components);
            this.m_acquireToolStripMenuItem = new ToolStripMenuItem();
            this.m_overrideToolStripMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize)(this.m_dataGridView)).BeginInit();
            this.m_acqContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_dataGridView
            // 
            this.m_dataGridView.AllowUserToAddRows = false;
            this.m_dataGridView.AllowUserToDeleteRows = false;
            this.m_dataGridView.AllowUserToResizeRows = false;
            this.m_dataGridView.BackgroundColor = Color.White;
            this.m_dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.m_dataGridView, "m_dataGridView");
            this.m_dataGridView.GridColor = Color.WhiteSmoke;
            this.m_dataGridView.Name = "m_dataGridView";
            this.m_dataGridView.RowTemplate.DefaultCellStyle.ForeColor = Color.Black;
            this.m_dataGridView.RowTemplate.DefaultCellStyle.SelectionBackColor = Color.White;
            this.m_dataGridView.RowTemplate.DefaultCellStyle.SelectionForeColor = Color.Black;
            this.m_dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.m_dataGridView.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.OnDataGridView_CellBeginEdit);
            this.m_dataGridView.CellDoubleClick += new DataGridViewCellEventHandler(this.OnDataGridView_CellDoubleClick);
            this.m_dataGridView.CellPainting += new DataGridViewCellPaintingEventHandler(this.OnDataGridView_CellPainting);
            this.m_dataGridView.CellValueChanged += new DataGridViewCellEventHandler(this.OnDataGridView_CellValueChanged);
            this.m_dataGridView.DataError += new DataGridViewDataErrorEventHandler(this.OnDataGridView_DataError);
            this.m_dataGridView.MouseClick += new MouseEventHandler(this.OnDataGridView_MouseClick);
            // 
            // m_acqContextMenuStrip
            // 
            this.m_acqContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.m_acquireToolStripMenuItem,
                this.m_overrideToolStripMenuItem});
            this.m_acqContextMenuStrip.Name = "m_acqContextMenuStrip";
            resources.ApplyResources(this.m_acqContextMenuStrip, "m_acqContextMenuStrip");
            this.m_acqContextMenuStrip.Opening += new CancelEventHandler(this.OnAcqContextMenuStrip_Opening);
            // 
            // m_acquireToolStripMenuItem
            // 
            this.m_acquireToolStripMenuItem.Name = "m_acquireToolStripMenuItem";
            resources.ApplyResources(this.m_acquireToolStripMenuItem, "m_acquireToolStripMenuItem");
            this.m_acquireToolStripMenuItem.Click += new EventHandler(this.OnAcquireToolStripMenuItem_Click);
            // 
            // m_overrideToolStripMenuItem
            // 
            this.m_overrideToolStripMenuItem.Name = "m_overrideToolStripMenuItem";
            resources.ApplyResources(this.m_overrideToolStripMenuItem, "m_overrideToolStripMenuItem");
            this.m_overrideToolStripMenuItem.Click += new EventHandler(this.OnOverrideToolStripMenuItem_Click);
            // 
            // PlantObjectPropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_dataGridView);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.HelpButton = true;
            this.Name = "PlantObjectPropertiesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.OnPlantObjectPropertiesForm_FormClosing);
            ((ISupportInitialize)(this.m_dataGridView)).EndInit();
            this.m_acqContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
