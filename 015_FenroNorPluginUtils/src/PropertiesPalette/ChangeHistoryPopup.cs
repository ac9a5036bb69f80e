using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Resources = FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    /// <summary>
    /// Popup window containing a DevExpress grid.
    /// </summary>
    public abstract class ChangeHistoryPopup : XtraUserControl
    {
        private PopupControlContainer _popupControlContainer;
        private BarManager _popupBarManager;
        private GridControl _gridControl;
        private GridView _gridView;
        private bool _hideVersionColumn;

        /// <summary>
        /// Notify about value reset.
        /// </summary>
        public event EventHandler ValueReset;

        /// <summary>
        /// Notify about pop-up.
        /// </summary>
        public event EventHandler PopUp;

        /// <summary>
        /// Constructor of the <see cref="ChangeHistoryPopup"></see> class.
        /// </summary>
        protected ChangeHistoryPopup()
        {
            InitializeComponents();
        }

        /// <summary>
        /// Check if the user control has property data set.
        /// </summary>
        /// <returns>'true' if the user control has a property.</returns>
        protected abstract bool HasPropertyData();
        
        /// <summary>
        /// Get whether the property is read-only.
        /// </summary>
        /// <returns>'true' if the property is read-only and its value is cannot be edited by users.</returns>
        protected abstract bool IsPropertyReadOnly();

        /// <summary>
        /// Get whether the property is the tag number.
        /// </summary>
        /// <returns>'true' if the property is the tag number.</returns>
        protected abstract bool IsPropertyTag();

        /// <summary>
        /// Get the property's acquisition mode.
        /// </summary>
        /// <returns>The acquisition mode.</returns>
        protected abstract AcquisitionMode GetPropertyAcquisitionMode();

        /// <summary>
        /// Get the property value.
        /// </summary>
        /// <returns>The property value.</returns>
        protected abstract string GetPropertyValue();

        /// <summary>
        /// Set the property's acquisition mode.
        /// </summary>
        /// <param name="mode">The acquisition mode.</param>
        protected abstract void SetPropertyAcquisitionMode(AcquisitionMode mode);

        /// <summary>
        /// Set the property value.
        /// </summary>
        /// <param name="value">The property value.</param>
        protected abstract void SetPropertyValue(object value);

        private void InitializeComponents()
        {
            this._popupControlContainer = new PopupControlContainer { BorderStyle = BorderStyles.NoBorder };
            // A second bar manager, separate from the popup's, is used only as the grid's menu
            // manager.
            BarManager gridMenuManager = new BarManager();
            this._popupBarManager = new BarManager();
            gridMenuManager.Form = this;
            this._popupBarManager.Form = this;

            this._gridView = new GridView();

            // gridControl
            this._gridControl = new GridControl
            {
                Dock = DockStyle.Fill,
                Location = new Point(0, 0),
                MainView = this._gridView,
                Margin = new Padding(0),
                MenuManager = gridMenuManager,
            };
            this._gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this._gridView });
            this._gridControl.Load += this.OnGridControl_Load;

            // _gridView
            this._gridView.GridControl = this._gridControl;
            // The grid is a read-only list with no sorting, grouping, filtering or column moving.
            // Row order therefore stays as the DataTable supplies it, which keeps row handles
            // matched to data rows.
            this._gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this._gridView.OptionsBehavior.Editable = false;
            this._gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this._gridView.OptionsCustomization.AllowColumnMoving = false;
            this._gridView.OptionsCustomization.AllowFilter = false;
            this._gridView.OptionsCustomization.AllowGroup = false;
            this._gridView.OptionsCustomization.AllowSort = false;
            this._gridView.OptionsDetail.EnableMasterViewMode = false;
            this._gridView.OptionsDetail.ShowDetailTabs = false;
            // The find panel is kept visible so long histories can be searched.
            this._gridView.OptionsFind.AlwaysVisible = true;
            this._gridView.OptionsFind.ShowSearchNavButtons = false;
            this._gridView.OptionsHint.ShowCellHints = false;
            this._gridView.OptionsMenu.EnableColumnMenu = false;
            this._gridView.OptionsMenu.EnableFooterMenu = false;
            this._gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this._gridView.OptionsSelection.UseIndicatorForSelection = false;
            this._gridView.OptionsView.ShowDetailButtons = false;
            this._gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this._gridView.OptionsView.ShowGroupPanel = false;
            this._gridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this._gridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this._gridView.CustomDrawCell += this.OnChangesHistoryGridControl_CustomDrawCell;
            this._gridView.PopupMenuShowing += this.OnChangesHistoryGridControl_PopupMenuShowing;

            this._popupControlContainer.Controls.Add(this._gridControl);
            this._popupControlContainer.Manager = this._popupBarManager;
            this._popupControlContainer.Margin = new Padding(0);
            this._popupControlContainer.ShowSizeGrip = true;
            // Starting size of the popup. The size grip lets the user resize it.
            this._popupControlContainer.Size = new Size(398, 224);
            this._popupControlContainer.Popup += this.OnPopupControl_Popup;
        }

        /// <summary>
        /// Set data source.
        /// </summary>
        /// <param name="data"></param>
        protected void SetDataSource(DataTable data)
        {
            this._gridControl.DataSource = data;
            // The visibility is reapplied because a new data source can regenerate the columns.
            this.ApplyColumnVisibility();
        }

        /// <summary>
        /// Set whether to hide the version column.
        /// </summary>
        /// <param name="hidden"></param>
        public void SetVersionColumnHidden(bool hidden)
        {
            // Stored so the setting survives a later data source change or grid load, which
            // reapply it.
            this._hideVersionColumn = hidden;
            this.ApplyColumnVisibility();
        }

        /// <summary>
        /// Column 1 holds the mode, which is shown as an icon in the value cell, so it is always
        /// hidden. Column 0, the version, follows the flag. The column count is checked because the
        /// columns may not exist yet, before a data source or the grid load.
        /// </summary>
        private void ApplyColumnVisibility()
        {
            if (this._gridView.Columns.Count > 1)
            {
                // mode
                this._gridView.Columns[1].Visible = false;
            }

            if (this._gridView.Columns.Count > 0)
            {
                // version
                this._gridView.Columns[0].Visible = !this._hideVersionColumn;
            }
        }

        private void OnChangesHistoryGridControl_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // The restore item is added only for a right-click on a data cell of the value column,
            // and only when the grid supplies a menu.
            if (e.HitInfo.Column?.FieldName != Resources.PlantToolsResources.ChangeLog_PP_Value)
            {
                return;
            }

            if (!e.HitInfo.InRowCell)
            {
                return;
            }

            if (e.Menu == null)
            {
                return;
            }

            // the row the popup menu is on top of
            DataRow dataRow = this._gridView.GetDataRow(e.HitInfo.RowHandle);
            // A non-empty version cell marks a stored earlier version, so the restore item is only
            // offered for rows whose version cell is empty or not a string. Column 0 is the
            // version, column 1 the acquisition mode as text and column 2 the value.
            if (dataRow[0] is string versionText && !string.IsNullOrEmpty(versionText))
            {
                // only restore for non-current value
                return;
            }

            string restoreAcquisitionMode = dataRow[1] as string;
            // Interpolation turns a DBNull or null value cell into an empty string, so the
            // comparisons in RestorePropertyValue always see a string.
            string restorePropertyValue = $"{dataRow[2]}";

            // Checked after the row tests, so the abstract accessors are only called for a
            // restorable row. Tag properties are never restored from this list.
            if (!this.HasPropertyData() || this.IsPropertyReadOnly() || this.IsPropertyTag())
            {
                return;
            }

            // The current value and mode are captured now, when the menu opens, not when the item
            // is clicked. The dialog and the branch choice use this snapshot.
            string currentPropertyValue = this.GetPropertyValue();
            // The mode is turned into its enum name so it can be compared with the mode text
            // stored in column 1 of the history rows.
            string currentAcquisitionMode = $"{this.GetPropertyAcquisitionMode()}";

            DXMenuItem restore = new DXMenuItem(Resources.PlantToolsResources.ChangeLog_PP_RestoreValue) { Image = Resources.PlantToolsResources.reset_16x16 };
            restore.Click += (o, args) =>
            {
                this.RestorePropertyValue(currentPropertyValue, currentAcquisitionMode, restorePropertyValue,
                    restoreAcquisitionMode);

                // The popup is hidden before ValueReset is raised. This runs whether or not the
                // user confirmed the dialog.
                this._popupControlContainer.HidePopup();
                this.OnValueReset();
            };
            e.Menu.Items.Add(restore);
        }

        private void OnChangesHistoryGridControl_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column.FieldName != Resources.PlantToolsResources.ChangeLog_PP_Value)
            {
                return;
            }

            DataRow dataRow = this._gridView.GetDataRow(e.RowHandle);

            // Rows whose mode cell is empty or not a string fall through to the grid's default
            // drawing, with no icon.
            if (dataRow[1] is string acquisitionMode && !string.IsNullOrEmpty(acquisitionMode))
            {
                if (acquisitionMode == $"{AcquisitionMode.Acquire}")
                {
                    e.Cache.DrawImage(Resources.PlantToolsResources.AcquiringMode_Icon_16x16, e.Bounds.X, e.Bounds.Y);
                }
                else if (acquisitionMode == $"{AcquisitionMode.Override}")
                {
                    e.Cache.DrawImage(Resources.PlantToolsResources.OverrideMode_Icon_16x16, e.Bounds.X, e.Bounds.Y);
                }

                if (dataRow[2] is string value)
                {
                    // The text is shifted right by the icon width plus 2 pixels, for example 16 +
                    // 2 = 18, so it does not overlap the icon. The Acquiring icon's width is also
                    // used for Override rows.
                    int padding = Resources.PlantToolsResources.AcquiringMode_Icon_16x16.Width + 2;
                    e.Appearance.DrawString(e.Cache, value,
                        new Rectangle(e.Bounds.X + padding, e.Bounds.Y, e.Bounds.Width - padding, e.Bounds.Height));
                }

                // Marking the cell handled stops the grid from drawing the value text a second
                // time over the icon. A non-string value leaves only the icon drawn.
                e.Handled = true;
            }
        }

        private void OnPopupControl_Popup(object sender, EventArgs e)
        {
            this.OnPopUp();
        }

        private void OnGridControl_Load(object sender, EventArgs e)
        {
            // Columns can be created only when the grid loads, so visibility is applied again at
            // that point.
            this.ApplyColumnVisibility();
        }

        /// <summary>
        /// Show the popup window at the specified position.
        /// </summary>
        /// <param name="position"></param>
        public void Show(Point position)
        {
            this._popupControlContainer.ShowPopup(position);
        }

        /// <summary>
        /// Set the skin.
        /// </summary>
        /// <param name="skinName"></param>
        public void SetSkin(string skinName)
        {
            // necessary for proper color of the scroll bar
            this.LookAndFeel.SkinName = skinName;
            // necessary for proper color of the scroll bar
            this._popupControlContainer.LookAndFeel.SkinName = skinName;
            // explicitly remove the border around the popup window
            this._popupControlContainer.BorderStyle = BorderStyles.NoBorder;

            // UseDefaultLookAndFeel is turned off for all three controls, otherwise the skin names
            // set above would be ignored in favour of the application default.
            this._gridControl.LookAndFeel.SkinName = skinName;

            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this._popupControlContainer.LookAndFeel.UseDefaultLookAndFeel = false;
            this._gridControl.LookAndFeel.UseDefaultLookAndFeel = false;
        }

        private void RestorePropertyValue(string currentPropertyValue, string currentAcquisitionMode,
            string restorePropertyValue, string restoreAcquisitionMode)
        {
            // Each branch compares enum names as text. Inside the Acquiring and Override branches a
            // history mode other than Acquiring (an empty one too) is restored as Override. A
            // current mode that matches neither sets the value directly, with no dialog.
            if (currentAcquisitionMode == $"{AcquisitionMode.Acquire}")
            {
                // currently in acquiring mode
                if (restoreAcquisitionMode == $"{AcquisitionMode.Acquire}")
                {
                    // restore in acquiring mode
                    if (currentPropertyValue != restorePropertyValue)
                    {
                        // restored value is different, override mode must be set to that value
                        if (ShowAcquisitionModeChangeDialog(restorePropertyValue, currentPropertyValue,
                                    restorePropertyValue, restoreAcquisitionMode, currentAcquisitionMode,
                                    $"{AcquisitionMode.Override}")
                                == DialogResult.Yes)
                        {
                            // The mode is set before the value, so the restored value is written
                            // as a manual entry and is not an acquired one.
                            this.SetPropertyAcquisitionMode(AcquisitionMode.Override);
                            this.SetPropertyValue(restorePropertyValue);
                        }
                    }
                    // else restored value is the same, no-op
                }
                else
                {
                    // restore in override mode (or a mode other than acquiring)
                    // acquiring mode must not be set to that value, override mode must be set to that value
                    if (ShowAcquisitionModeChangeDialog(restorePropertyValue, currentPropertyValue,
                            restorePropertyValue, restoreAcquisitionMode, currentAcquisitionMode,
                            $"{AcquisitionMode.Override}") == DialogResult.Yes)
                    {
                        this.SetPropertyAcquisitionMode(AcquisitionMode.Override);
                        this.SetPropertyValue(restorePropertyValue);
                    }
                }
            }
            else if (currentAcquisitionMode == $"{AcquisitionMode.Override}")
            {
                // currently in override mode
                if (restoreAcquisitionMode == $"{AcquisitionMode.Acquire}")
                {
                    // restore in acquiring mode
                    if (currentPropertyValue == restorePropertyValue)
                    {
                        // acquiring mode must be set to that value
                        if (ShowAcquisitionModeChangeDialog(restorePropertyValue, currentPropertyValue,
                                currentPropertyValue, restoreAcquisitionMode, currentAcquisitionMode,
                                $"{AcquisitionMode.Acquire}") == DialogResult.Yes)
                        {
                            // Only the mode changes here because the value already equals the
                            // restored one. The dialog gets the current value as the new value.
                            this.SetPropertyAcquisitionMode(AcquisitionMode.Acquire);
                        }
                    }
                    else
                    {
                        // both acquiring mode and override mode must be set to that value
                        if (ShowAcquisitionModeChangeDialog(restorePropertyValue, currentPropertyValue,
                                restorePropertyValue, restoreAcquisitionMode, currentAcquisitionMode,
                                $"{AcquisitionMode.Override}") == DialogResult.Yes)
                        {
                            this.SetPropertyAcquisitionMode(AcquisitionMode.Override);
                            this.SetPropertyValue(restorePropertyValue);
                        }
                    }
                }
                else
                {
                    // restore in override mode (or a mode other than acquiring)
                    if (currentPropertyValue != restorePropertyValue)
                    {
                        // override mode must be set to that value
                        if (ShowAcquisitionModeChangeDialog(restorePropertyValue, currentPropertyValue,
                                restorePropertyValue, restoreAcquisitionMode, currentAcquisitionMode,
                                $"{AcquisitionMode.Override}") == DialogResult.Yes)
                        {
                            // The property is already in Override mode, so only the value is
                            // written.
                            this.SetPropertyValue(restorePropertyValue);
                        }
                    }
                    // else restored value is the same, no-op
                }
            }
            else
            {
                // currently in read mode
                if (currentPropertyValue != restorePropertyValue)
                {
                    // No dialog in this branch: the mode is left as it is and only a differing
                    // value is written.
                    this.SetPropertyValue(restorePropertyValue);
                }
                // else current value is the same, no-op
            }
        }

        /// <summary>
        /// The first content block lists the restored, current and resulting value with their
        /// modes, then a closing line. A "|" joins it to the second block; that separator and the
        /// 313 argument are passed as GenericDialog.ShowYNQuestion expects.
        /// </summary>
        private static DialogResult ShowAcquisitionModeChangeDialog(string restoreValue, string currentValue,
            string newValue, string restoreAcquisitionMode, string currentAcquisitionMode, string newAcquisitionMode)
        {
            string mainInstruction =
                Resources.PlantToolsResources.ChangeLog_AcquisitionModeDialog_MainInstruction;

            string content0Line0 =
                string.Format(Resources.PlantToolsResources.ChangeLog_AcquisitionModeDialog_Content0Line0,
                    restoreValue, restoreAcquisitionMode) + "\n";
            string content0Line1 =
                string.Format(Resources.PlantToolsResources.ChangeLog_AcquisitionModeDialog_Content0Line1,
                    currentValue, currentAcquisitionMode) + "\n";
            string content0Line2 =
                string.Format(Resources.PlantToolsResources.ChangeLog_AcquisitionModeDialog_Content0Line2,
                    newValue, newAcquisitionMode) + "\n";
            string content0Line3 =
                Resources.PlantToolsResources.ChangeLog_AcquisitionModeDialog_Content0Line3;

            string content0 = string.Join(Environment.NewLine, new List<string>
            {
                content0Line0,
                content0Line1,
                content0Line2,
                content0Line3,
            });

            string content1Line0 =
                Resources.PlantToolsResources.ChangeLog_AcquisitionModeDialog_Content1Line0 + "\n";
            string content1Line1 =
                Resources.PlantToolsResources.ChangeLog_AcquisitionModeDialog_Content1Line1;

            string content1 = string.Join(Environment.NewLine, new List<string>
            {
                content1Line0,
                content1Line1,
            });

            string content = string.Join("|", new List<string>
            {
                content0,
                content1
            });

            return GenericDialog.ShowYNQuestion(313, mainInstruction, content);
        }

        private void OnValueReset()
        {
            this.ValueReset?.Invoke(this, EventArgs.Empty);
        }
        
        private void OnPopUp()
        {
            this.PopUp?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Representation of a popup window hosting a grid with the changes history of a given property.
    /// </summary>
    public sealed class PropertiesPaletteChangeHistoryPopup : ChangeHistoryPopup
    {
        private PropertiesPaletteObjectPropertyDescriptor _pd;

        /// <summary>
        /// Initialize the control.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pd"></param>
        public void Initialize(DataTable data, PropertiesPaletteObjectPropertyDescriptor pd)
        {
            this._pd = pd;
            SetDataSource(data);
        }

        /// <inheritdoc />
        protected override bool HasPropertyData()
        {
            return this._pd != null;
        }

        /// <inheritdoc />
        protected override bool IsPropertyReadOnly()
        {
            // With no descriptor the property counts as read-only, so no restore is offered.
            return this._pd?.CommonPropInfo.IsReadOnly ?? true;
        }

        /// <inheritdoc />
        protected override bool IsPropertyTag()
        {
            return this._pd?.CommonPropInfo.IsTag ?? false;
        }

        /// <inheritdoc />
        protected override AcquisitionMode GetPropertyAcquisitionMode()
        {
            // Called only after HasPropertyData has returned true, so _pd is not null here.
            return this._pd.CommonPropInfo.AcquisitionMode;
        }

        /// <inheritdoc />
        protected override string GetPropertyValue()
        {
            return this._pd.CommonPropInfo.PropertyValue;
        }

        /// <inheritdoc />
        protected override void SetPropertyAcquisitionMode(AcquisitionMode mode)
        {
            this._pd?.SetAcquisitionMode(mode);
        }

        /// <inheritdoc />
        protected override void SetPropertyValue(object value)
        {
            // The descriptor's component argument is null. The value is passed as the string taken
            // from the history row.
            this._pd?.SetValue(null, value);
        }
    }

    /// <summary>
    /// Common class for holding change history of a property value.
    /// </summary>
    public sealed class DataGridChangeHistoryPopup : ChangeHistoryPopup
    {
        private readonly IDataGridCellAccessor _dataGridCellAccessor;

        /// <inheritdoc />
        public void SetDataSource(DataTable dataTable)
        {
            base.SetDataSource(dataTable);
        }

        /// <inheritdoc />
        public DataGridChangeHistoryPopup(IDataGridCellAccessor dataGridCellAccessor)
        {
            this._dataGridCellAccessor = dataGridCellAccessor;
        }

        /// <inheritdoc />
        protected override bool HasPropertyData()
        {
            // The accessor is set only in the constructor, so this result does not change for the
            // lifetime of the instance.
            return this._dataGridCellAccessor != null;
        }

        /// <inheritdoc />
        protected override bool IsPropertyReadOnly()
        {
            return this._dataGridCellAccessor.IsPropertyReadOnly();
        }

        /// <inheritdoc />
        protected override bool IsPropertyTag()
        {
            return this._dataGridCellAccessor.IsPropertyTag();
        }

        /// <inheritdoc />
        protected override AcquisitionMode GetPropertyAcquisitionMode()
        {
            return this._dataGridCellAccessor.GetPropertyAcquisitionMode();
        }

        /// <inheritdoc />
        protected override string GetPropertyValue()
        {
            return this._dataGridCellAccessor.GetPropertyValue();
        }

        /// <inheritdoc />
        protected override void SetPropertyAcquisitionMode(AcquisitionMode mode)
        {
            this._dataGridCellAccessor.SetPropertyAcquisitionMode(mode);
        }

        /// <inheritdoc />
        protected override void SetPropertyValue(object value)
        {
            this._dataGridCellAccessor.SetPropertyValue(value);
        }
    }
}
