using FenroNor;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars;
using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
namespace FenroNor.PluginUtils.PropertiesPalette
{
    /// <summary>
    /// A generic popup control that displays change history in a grid.
    /// Subclasses must implement abstract methods to provide data and configuration.
    /// </summary>
    public abstract class ChangeHistoryPopup : XtraUserControl
    {
        #region Private Fields

        /// <summary>
        /// Created in InitializeComponents and never reset to null, so the null-forgiving uses
        /// below hold once construction has finished.
        /// </summary>
        private PopupControlContainer? _popupControlContainer = null;
        private BarManager _popupBarManager = null!;
        private GridControl _gridControl = null!;
        private GridView _gridView = null!;
        private bool _hideVersionColumn = false;

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Returns whether the underlying object provides property data.
        /// When false, the "Restore Value" menu item will not be displayed.
        /// </summary>
        protected abstract bool HasPropertyData();

        /// <summary>
        /// Returns whether the property is currently read-only.
        /// Read-only properties cannot have their values changed.
        /// </summary>
        protected abstract bool IsPropertyReadOnly();

        /// <summary>
        /// Returns whether the property is a tag (cannot have its value restored).
        /// </summary>
        protected abstract bool IsPropertyTag();

        /// <summary>
        /// Returns the current acquisition mode of the property.
        /// </summary>
        protected abstract AcquisitionMode GetPropertyAcquisitionMode();

        /// <summary>
        /// Returns the current value of the property.
        /// </summary>
        protected abstract string GetPropertyValue();

        /// <summary>
        /// Sets the acquisition mode of the property.
        /// </summary>
        protected abstract void SetPropertyAcquisitionMode(AcquisitionMode mode);

        /// <summary>
        /// Sets the value of the property.
        /// </summary>
        protected abstract void SetPropertyValue(object value);

        #endregion

        #region Events

        /// <summary>
        /// Raised when a property value reset is executed by the user.
        /// </summary>
        public event EventHandler? ValueReset;

        /// <summary>
        /// Raised when the popup control is shown.
        /// </summary>
        public event EventHandler? PopUp;

        #endregion

        #region Constructor & Initialization

        protected ChangeHistoryPopup()
        {
            InitializeComponents();
        }

        /// <summary>
        /// Initializes all WinForms components and event handlers.
        /// </summary>
        private void InitializeComponents()
        {
            // The grid lives inside this container rather than in the user control itself, so Show
            // positions the container, not this control.
            _popupControlContainer = new PopupControlContainer()
            {
                BorderStyle = BorderStyles.NoBorder
            };

            // Two bar managers are used: one serves as the grid's menu manager, the other belongs
            // to the popup container; both take this control as their form.
            var gridControlBarManager = new BarManager();  // Bar manager for the grid control
            _popupBarManager = new BarManager();           // Bar manager for the pop-up container
            gridControlBarManager.Form = this;
            _popupBarManager.Form = this;

            _gridView = new GridView();

            _gridControl = new GridControl
            {
                Dock = System.Windows.Forms.DockStyle.Fill,
                Location = new Point(0, 0),
                MainView = _gridView,
                Margin = new System.Windows.Forms.Padding(0),
                MenuManager = gridControlBarManager
            };

            _gridControl.ViewCollection.AddRange(new BaseView[] { _gridView });
            _gridControl.Load += OnGridControl_Load;

            _gridView.GridControl = _gridControl;

            // Configure grid options
            _gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
            // The grid is read-only, so the only way to change a value from here is the Restore
            // Value menu item.
            _gridView.OptionsBehavior.Editable = false;
            _gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            _gridView.OptionsCustomization.AllowColumnMoving = false;
            _gridView.OptionsCustomization.AllowFilter = false;
            _gridView.OptionsCustomization.AllowGroup = false;
            _gridView.OptionsCustomization.AllowSort = false;
            _gridView.OptionsDetail.EnableMasterViewMode = false;
            _gridView.OptionsDetail.ShowDetailTabs = false;
            // The find panel stays visible; together with the disabled filter, group and sort
            // options, the search box is the only way to narrow the history.
            _gridView.OptionsFind.AlwaysVisible = true;
            _gridView.OptionsFind.ShowSearchNavButtons = false;
            _gridView.OptionsHint.ShowCellHints = false;
            _gridView.OptionsMenu.EnableColumnMenu = false;
            _gridView.OptionsMenu.EnableFooterMenu = false;
            _gridView.OptionsMenu.EnableGroupPanelMenu = false;
            _gridView.OptionsSelection.UseIndicatorForSelection = false;
            _gridView.OptionsView.ShowDetailButtons = false;
            _gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            _gridView.OptionsView.ShowGroupPanel = false;
            _gridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.True;
            _gridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.True;
            _gridView.CustomDrawCell += OnChangesHistoryGridControl_CustomDrawCell;
            _gridView.PopupMenuShowing += OnChangesHistoryGridControl_PopupMenuShowing;

            _popupControlContainer.Controls.Add(_gridControl);
            _popupControlContainer.Manager = _popupBarManager;
            _popupControlContainer.Margin = new System.Windows.Forms.Padding(0);
            _popupControlContainer.ShowSizeGrip = true;
            _popupControlContainer.Size = new Size(398, 224);
            _popupControlContainer.Popup += OnPopupControl_Popup;
        }
		
		/// <summary>
		/// Sets the data source for the grid.
		/// </summary>
		protected void SetDataSource(DataTable data)
		{
			_gridControl.DataSource = data;
			ApplyColumnVisibility();
		}
		
		/// <summary>
		/// Hides or shows the version column.
		/// </summary>
		public void SetVersionColumnHidden(bool hidden)
		{
			_hideVersionColumn = hidden;
			ApplyColumnVisibility();
		}
		
		/// <summary>
		/// Applies the current column visibility settings based on _hideVersionColumn.
		/// </summary>
		private void ApplyColumnVisibility()
		{
			// Column positions are fixed: column 1 is always hidden, and column 0 is hidden only
			// when _hideVersionColumn is set. The same indices are read as row[0], row[1] and
			// row[2] in the handlers below.
			if (_gridView.Columns.Count > 1)
			{
				_gridView.Columns[1].Visible = false;  // Always hide second column (Hidden flag)
			}

			if (_gridView.Columns.Count > 0)
			{
				// Columns can appear after SetDataSource or SetVersionColumnHidden run, so
				// ApplyColumnVisibility is called again from the grid's Load event.
				_gridView.Columns[0].Visible = !_hideVersionColumn;
			}
		}

        #endregion

        #region Event Handlers

        /// <summary>
        /// Event handler for context menu showing on the grid control, allowing users to restore a previous value.
        /// </summary>
        private void OnChangesHistoryGridControl_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // The menu is offered only on the value column, matched by its localized field name;
            // any other column keeps the default menu.
            if (e.HitInfo.Column?.FieldName != PlantToolsResources.ChangeLog_PP_Value)
            {
                return;
            }

            // Try to find the row handle and set the value
            if (e.HitInfo.InRowCell == false)
            {
                return;
            }

            if (e.Menu == null)
            {
                return;
            }

            // The first column is read as a marker; any non-empty text there means the row cannot
            // be restored.
            DataRow changeHistoryRow = _gridView.GetDataRow(e.HitInfo.RowHandle);
            string? versionMarker = changeHistoryRow[0] as string;

            // If the target row is undoable, do not show the "Restore Value" button
            if (versionMarker != null && !string.IsNullOrEmpty(versionMarker))
            {
                return;
            }

            // Column 1 holds the acquisition mode as enum text, compared below against
            // AcquisitionMode names. Column 2 is formatted to a string, so a DBNull value becomes
            // empty text.
            string? restoreAcquisitionMode = changeHistoryRow[1] as string;
            string restorePropertyValue = $"{changeHistoryRow[2]}";

            // If the object does not provide property data, do not show the "Restore Value" button
            if (HasPropertyData() == false)
            {
                return;
            }

            // Do not show the "Restore Value" button when the property is read-only or a tag
            if (IsPropertyReadOnly() == true || IsPropertyTag() == true)
            {
                return;
            }

            // Current value and mode are captured when the menu opens, not when the item is
            // clicked, so the restore compares against this snapshot.
            string currentPropertyValue = GetPropertyValue();
            string currentAcquisitionMode = $"{GetPropertyAcquisitionMode()}";

            // Create new menu item (Restore Value)
            var revertValueMenuItem = new DXMenuItem(PlantToolsResources.ChangeLog_PP_RestoreValue);
            revertValueMenuItem.Click += (object o, EventArgs args) =>
            {
                // The popup is hidden and ValueReset is raised even when the user answers No or
                // nothing changed, so listeners should not assume the value differs.
                RestorePropertyValue(currentPropertyValue, currentAcquisitionMode, restorePropertyValue, restoreAcquisitionMode);
                _popupControlContainer.HidePopup();
                OnValueReset();
            };
            revertValueMenuItem.Image = PlantToolsResources.reset_16x16;

            // Add new menu item
            e.Menu.Items.Add(revertValueMenuItem);
        }

        /// <summary>
        /// Event handler that determines how grid cell contents are drawn on the grid control.
        /// </summary>
        private void OnChangesHistoryGridControl_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column.FieldName != PlantToolsResources.ChangeLog_PP_Value)
            {
                return;
            }

            DataRow row = _gridView.GetDataRow(e.RowHandle);
            // Unlike the menu handler, this reads column 1 (the mode), not column 0. Any non-empty
            // mode switches the cell to custom drawing.
            string? versionMarker = row[1] as string;

            // If this row has been undone, it will include an icon/string as the first item in the value column
            if (versionMarker != null && !string.IsNullOrEmpty(versionMarker))
            {
                // Draw the first item in the value column with an icon
                if (versionMarker == $"{AcquisitionMode.Tool}")
                {
                    // A mode other than Tool or Override draws no icon, but the text is still
                    // offset and the default drawing is still suppressed.
                    e.Cache.DrawImage(PlantToolsResources.AcquiringMode_Icon_16x16, e.Bounds.X, e.Bounds.Y);
                }
                else if (versionMarker == $"{AcquisitionMode.Override}")
                {
                    e.Cache.DrawImage(PlantToolsResources.OverrideMode_Icon_16x16, e.Bounds.X, e.Bounds.Y);
                }

                // Draw the red "Value Changed by Restore" message
                string? cellValueRedText = row[2] as string;
                // A non-string value in column 2, DBNull for example, leaves the cell without text
                // because Handled is still set below.
                if (cellValueRedText != null)
                {
                    // Draw the string after the first icon
                    int offset = PlantToolsResources.AcquiringMode_Icon_16x16.Width + 2;

                    e.Appearance.DrawString(e.Cache,
                                            cellValueRedText,
                                            new Rectangle(e.Bounds.X + offset,
                                                          e.Bounds.Y,
                                                          e.Bounds.Width - offset,
                                                          e.Bounds.Height));
                }

                // Prevent other graphics logic from modifying the cell contents
                e.Handled = true;
            }
        }

        /// <summary>
        /// Event handler when the popup shows.
        /// </summary>
        private void OnPopupControl_Popup(object sender, EventArgs e)
        {
            OnPopUp();
        }

        /// <summary>
        /// Event handler when the grid control has finished loading.
        /// </summary>
        private void OnGridControl_Load(object sender, EventArgs e)
        {
            ApplyColumnVisibility();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the popup at the specified position.
        /// </summary>
        /// <param name="position">The screen position where the popup should appear.</param>
        public void Show(Point position)
        {
            // Throws if called after the container was disposed; nothing here recreates it.
            _popupControlContainer!.ShowPopup(position);
        }

        /// <summary>
        /// Sets the skin for the pop-up control based on the parent's skin.
        /// </summary>
        /// <param name="skinName">The parent skin name.</param>
        public void SetSkin(string skinName)
        {
            // Set skin for pop-up control
            this.LookAndFeel.SkinName = skinName;
            // Both the skin name and UseDefaultLookAndFeel = false are needed on every layer;
            // without the latter the skin name would be ignored in favour of the default.
            _popupControlContainer!.LookAndFeel.SkinName = skinName;
            _popupControlContainer!.BorderStyle = BorderStyles.NoBorder;
            _gridControl.LookAndFeel.SkinName = skinName;

            // Ensure that the look and feel settings for the popup are the same as the parent
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            _popupControlContainer!.LookAndFeel.UseDefaultLookAndFeel = false;
            _gridControl.LookAndFeel.UseDefaultLookAndFeel = false;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Restores a previous property value based on the change history.
        /// Handles multiple acquisition mode scenarios with appropriate dialogs.
        /// </summary>
        private void RestorePropertyValue(string currentPropertyValue, string currentAcquisitionMode,
            string restorePropertyValue, string restoreAcquisitionMode)
        {
            // Modes are compared as enum names. With a current mode of Tool or Override a history
            // mode other than Tool (an empty one too) is restored as Override, after the dialog;
            // every other current mode restores silently.
            if (currentAcquisitionMode == $"{AcquisitionMode.Tool}")
            {
                if (restoreAcquisitionMode == $"{AcquisitionMode.Tool}")
                {
                    // Tool to Tool with the same value needs nothing; with a different value it
                    // forces Override, because a tool-acquired property cannot hold a hand-set
                    // value.
                    if (currentPropertyValue != restorePropertyValue)
                    {
                        string changeOption = $"{AcquisitionMode.Override}";
                        if (ShowAcquisitionModeChangeDialog(restorePropertyValue,
                                currentPropertyValue,
                                restorePropertyValue,
                                restoreAcquisitionMode,
                                currentAcquisitionMode,
                                changeOption) == System.Windows.Forms.DialogResult.Yes)
                        {
                            SetPropertyAcquisitionMode(AcquisitionMode.Override);
                            SetPropertyValue(restorePropertyValue);
                        }
                    }
                }
                else
                {
                    // Restoring an overridden value (or one of another mode) onto a tool-acquired
                    // property always asks, even when the values are equal, since the mode still
                    // changes to Override.
                    string changeOption = $"{AcquisitionMode.Override}";
                    if (ShowAcquisitionModeChangeDialog(restorePropertyValue,
                            currentPropertyValue,
                            restorePropertyValue,
                            restoreAcquisitionMode,
                            currentAcquisitionMode,
                            changeOption) == System.Windows.Forms.DialogResult.Yes)
                    {
                        SetPropertyAcquisitionMode(AcquisitionMode.Override);
                        SetPropertyValue(restorePropertyValue);
                    }
                }
            }
            else if (currentAcquisitionMode == $"{AcquisitionMode.Override}")
            {
                if (restoreAcquisitionMode == $"{AcquisitionMode.Tool}")
                {
                    // Equal values mean only the mode goes back to Tool, so the third dialog line
                    // shows the current value and the value itself is not written.
                    if (currentPropertyValue == restorePropertyValue)
                    {
                        string changeOption = $"{AcquisitionMode.Tool}";
                        if (ShowAcquisitionModeChangeDialog(restorePropertyValue,
                                currentPropertyValue,
                                currentPropertyValue,
                                restoreAcquisitionMode,
                                currentAcquisitionMode,
                                changeOption) == System.Windows.Forms.DialogResult.Yes)
                        {
                            // Only the mode is set; the value is left for the tool to supply.
                            SetPropertyAcquisitionMode(AcquisitionMode.Tool);
                        }
                    }
                    else
                    {
                        string changeOption = $"{AcquisitionMode.Override}";
                        if (ShowAcquisitionModeChangeDialog(restorePropertyValue,
                                currentPropertyValue,
                                restorePropertyValue,
                                restoreAcquisitionMode,
                                currentAcquisitionMode,
                                changeOption) == System.Windows.Forms.DialogResult.Yes)
                        {
                            SetPropertyAcquisitionMode(AcquisitionMode.Override);
                            SetPropertyValue(restorePropertyValue);
                        }
                    }
                }
                else
                {
                    // Override (or another mode) to Override keeps the mode and only writes the
                    // value, but still asks for confirmation first.
                    if (currentPropertyValue != restorePropertyValue)
                    {
                        string changeOption = $"{AcquisitionMode.Override}";
                        if (ShowAcquisitionModeChangeDialog(restorePropertyValue,
                                currentPropertyValue,
                                restorePropertyValue,
                                restoreAcquisitionMode,
                                currentAcquisitionMode,
                                changeOption) == System.Windows.Forms.DialogResult.Yes)
                        {
                            SetPropertyValue(restorePropertyValue);
                        }
                    }
                }
            }
            else
            {
                // The fallback covers any current mode other than Tool or Override and writes only
                // when the value differs.
                if (currentPropertyValue != restorePropertyValue)
                {
                    SetPropertyValue(restorePropertyValue);
                }
            }
        }

        /// <summary>
        /// Displays a dialog to the user showing the property value and acquisition mode changes
        /// when restoring a previous value results in an acquisition mode change.
        /// </summary>
        private static System.Windows.Forms.DialogResult ShowAcquisitionModeChangeDialog(string restoreValue, string currentValue, string newValue,
            string restoreAcquisitionMode, string currentAcquisitionMode, string newAcquisitionMode)
        {
            // The three formatted lines show restored, current and resulting value/mode in that
            // order; each also ends with "\n" before the NewLine join, which leaves a blank line
            // between them.
            string mainInstruction = PlantToolsResources.ChangeLog_AcquisitionModeDialog_MainInstruction;

            string infoLine1 = string.Format(PlantToolsResources.ChangeLog_AcquisitionModeDialog_Content0Line0,
                               restoreValue,
                               restoreAcquisitionMode) + "\n";

            string infoLine2 = string.Format(PlantToolsResources.ChangeLog_AcquisitionModeDialog_Content0Line1,
                               currentValue,
                               currentAcquisitionMode) + "\n";

            string infoLine3 = string.Format(PlantToolsResources.ChangeLog_AcquisitionModeDialog_Content0Line2,
                               newValue,
                               newAcquisitionMode) + "\n";

            string infoLine4 = PlantToolsResources.ChangeLog_AcquisitionModeDialog_Content0Line3;

            // Combine all content lines after formatting
            string messageInfo = string.Join(System.Environment.NewLine, new List<string> { infoLine1, infoLine2, infoLine3, infoLine4 });

            // Build message part for overriding
            string messageAddEndLine1 = PlantToolsResources.ChangeLog_AcquisitionModeDialog_Content1Line0 + "\n";

            string messageAddEndLine2 = PlantToolsResources.ChangeLog_AcquisitionModeDialog_Content1Line1;

            string messageAddEnd = string.Join(System.Environment.NewLine, new List<string> { messageAddEndLine1, messageAddEndLine2 });

            // Join message info and message part for overriding
            string combinedMessage = string.Join(@"|", new List<string> { messageInfo, messageAddEnd });

            // The "|" separates the two message parts for GenericDialog; 313 is passed through
            // unchanged.
            return GenericDialog.ShowYNQuestion(313, mainInstruction, combinedMessage);
        }
        private void OnValueReset()
        {
            ValueReset?.Invoke(this, EventArgs.Empty);
        }

        private void OnPopUp()
        {
            PopUp?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
