/*
 * Shows a modal dialog where the user picks a part from a DataView in a read-only DevExpress grid,
 * then assigns it, removes the current catalog data, or cancels. The constructor restores the
 * saved window placement, binds the grid, hides editing buttons, shows only flagged columns, and
 * focuses the currently assigned row, which RowStyle also draws in bold. Each button sets _result,
 * then DialogResult, then closes. After the dialog closes, the caller reads Result, SelectedRow
 * and DoNotShowAgainFlag. Closing saves the placement and detaches the handler from the static
 * language event.
 */
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using log4net;
using FenroNor.PlantToolsCommon.HelpViewer;


namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Dialog to select which part to assign to a selected object
    /// </summary>
    public class PartSelectionForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Outcome of the dialog. Cancel is the enum's zero value, so closing by the window's close
        /// box leaves Result as Cancel.
        /// </summary>
        public enum PartSelectionResult
        {
            Cancel,
            Assign,
            Remove
        }
        private const string PartSelectionRegAlias = "PartSelectionForm";

        /// <summary>
        /// Set only by the assign button, so it stays null after Cancel or Remove.
        /// </summary>
        private DataRowView _selectedRow;
        private PartSelectionResult _result;
        /// <summary>
        /// Index of the already assigned part in the data view, or -1 for none. It is used to focus
        /// that row at start and to bold it while painting.
        /// </summary>
        private readonly int _currentlyAssignedRowIndex;
        /// <summary>
        /// Follows the check box through its CheckedChanged handler; the caller reads it after the
        /// dialog closes.
        /// </summary>
        public bool DoNotShowAgainFlag;

        private static ILog Log
        {
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public PartSelectionForm(DataView dataView, int currentlyAssignedRowIndex, bool hasAssignedCatalogData,
            IObjectDataAccessor objPropertyProvider, IConfigHandler configHandler, PlantObjectId plantObjectId,
            bool useVerificationFlag)
        {
            // Detaching before attaching keeps the handler from being added twice. The event is
            // static, so it holds this form until the FormClosing handler detaches it again.
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;
            _currentlyAssignedRowIndex = currentlyAssignedRowIndex;
            InitializeComponent();
            // Replaces the icon loaded from the designer resources.
            Icon = PlantToolsResources.ApplicationIconPSD;
            SetCurrentSkin();
            SkinColorHelper.ApplySkinColors(this);
            Localize();

            // Manual placement lets the saved bounds take effect; if nothing could be loaded, the
            // form is centred on screen instead of using the designer's CenterParent.
            StartPosition = FormStartPosition.Manual;
            if (!RegistrySettings.LoadFormSettings(PlantToolsResources.ApplicationPSD_Name, PartSelectionRegAlias, this))
            {
                StartPosition = FormStartPosition.CenterScreen;
            }

            BindingSource bindingSource = new BindingSource { DataSource = dataView };

            // Removing is offered only when the object already has catalog data.
            _removeCatalogDataBtn.Enabled = hasAssignedCatalogData;

            
            // The description panel needs both a provider and a valid object id; otherwise it is
            // hidden.
            if ((objPropertyProvider != null) && plantObjectId.IsValid)
                _objectDescriptionUserControl.SetData(objPropertyProvider, configHandler, plantObjectId);
            else
                _objectDescriptionUserControl.Visible = false;

            _gridControl.DataSource = bindingSource;
            _gridControl.UseEmbeddedNavigator = true;
            // The navigator is used only for browsing, so its editing buttons are hidden; finally
            // ensures EndUpdate runs even if a setter throws.
            DevExpress.XtraEditors.ControlNavigator navigator = _gridControl.EmbeddedNavigator;
            if (navigator != null)
            {
                navigator.Buttons.BeginUpdate();
                try
                {
                    navigator.Buttons.Append.Visible = false;
                    navigator.Buttons.Remove.Visible = false;
                    navigator.Buttons.CancelEdit.Visible = false;
                    navigator.Buttons.Edit.Visible = false;
                    navigator.Buttons.EndEdit.Visible = false;
                }
                finally
                {
                    navigator.Buttons.EndUpdate();
                }
            }

            if (dataView != null)
            {
                // A grid column is shown only if its DataColumn has a "Visible" key in
                // ExtendedProperties; the key's value is not read. Grid columns with no matching
                // data column keep their state.
                foreach (DataColumn c in dataView.Table.Columns)
                {
                    DevExpress.XtraGrid.Columns.GridColumn column = _gridView.Columns[c.ColumnName];
                    if (column != null)
                        column.Visible = c.ExtendedProperties.ContainsKey("Visible");
                }

                DevExpress.XtraGrid.Columns.GridColumn imageColumn = _gridView.Columns["Image"];
                if (imageColumn != null)
                {
                    imageColumn.Caption = PlantToolsResources.Common_Image;
                }
            }

            // The range check keeps an out-of-range index, such as -1 or an index equal to
            // RowCount, from moving the focus; GetRowHandle maps the data index to a grid row
            // handle.
            if ((currentlyAssignedRowIndex >= 0) && (currentlyAssignedRowIndex < _gridView.RowCount))
            {
                _gridView.FocusedRowHandle = _gridView.GetRowHandle(currentlyAssignedRowIndex);
            }
            // Attached after the initial focus is set; UpdateButtons at the end sets the first
            // button state explicitly.
            _gridView.SelectionChanged += OnGridView_SelectionChanged;

            _doNotShowAgain_CatalogData_CheckEdit.Checked = Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowPartSelectionDialog;
            // With auto width off, BestFitColumns sizes each column to its content, and the
            // always-visible horizontal scroll bar handles overflow.
            _gridView.OptionsView.ColumnAutoWidth = false;
            _gridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Always;
            _gridView.OptionsView.RowAutoHeight = true;
            _gridView.BestFitColumns();
            // The check box is shown only when the caller asks for the verification option.
            _doNotShowAgain_CatalogData_CheckEdit.Visible = useVerificationFlag;
            UpdateButtons();
        }

        /// <summary>
        /// Data of the selected row in the dialog
        /// </summary>
        public DataRowView SelectedRow
        {
            get { return _selectedRow; }
        }

        /// <summary>
        /// Result of the user action in the dialog
        /// </summary>
        public PartSelectionResult Result
        {
            get { return _result; }
        }

        /// <summary>
        /// localize the texts
        /// </summary>
        private void Localize()
        {
            _assignCatalogDataBtn.Text = PlantToolsResources.AssignCatalogDataEnabledWizard;
            _removeCatalogDataBtn.Text = PlantToolsResources.Remove_catalog_data_menu;
            _cancelBtn.Text = PlantToolsResources.CancelMenu;
            _doNotShowAgain_CatalogData_CheckEdit.Text = PlantToolsResources.VerificationText;
            Text = PlantToolsResources.PartselectionForm;
        }

        /// <summary>
        /// Eventhandler current language changed
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Update the state of the dialog buttons.
        /// </summary>
        private void UpdateButtons()
        {
            // int.MinValue is the grid's invalid row handle, so Assign is enabled only while a row
            // is focused.
            _assignCatalogDataBtn.Enabled = _gridView.FocusedRowHandle != int.MinValue;
        }

        /// <summary>
        /// Handle the button click on the assign dialog button.
        /// </summary>
        private void OnAssignCatalogDataBtn_Click(object sender, EventArgs e)
        {
            // Checked again at click time. If the focused row is not a DataRowView, the cast
            // yields null and the dialog stays open.
            if (_gridView.FocusedRowHandle == int.MinValue) // nothing selected
                return;
            _selectedRow = _gridView.GetRow(_gridView.FocusedRowHandle) as DataRowView;
            if (_selectedRow == null)
                return;
            _result = PartSelectionResult.Assign;
            // Assign and Remove both return OK, so the caller must read Result to tell them apart.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handle the button click on the cancel dialog button.
        /// </summary>
        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            // The button's designer DialogResult is Cancel as well; the result is set explicitly
            // so that Result matches it.
            _result = PartSelectionResult.Cancel;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Handle the button click on the remove button.
        /// </summary>
        private void OnRemoveCatalogDataBtn_Click(object sender, EventArgs e)
        {
            // SelectedRow is left untouched here; it stays null unless Assign set it earlier.
            _result = PartSelectionResult.Remove;

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handle the closing edit part selection dialog form.
        /// </summary>
        private void OnPartSelectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close path, including the close box, so the placement is always saved
            // and the static event handler is always removed.
            RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPSD_Name, PartSelectionRegAlias, this);
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
        }

        /// <summary>
        /// The DoNotShowAgain CheckEdit options on edit part selection dialog.
        /// </summary>
        private void OnDoNotShowAgain_CatalogData_CheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            DoNotShowAgainFlag = _doNotShowAgain_CatalogData_CheckEdit.Checked;
        }

        /// <summary>
        /// Handle the default appearance of the row in the gridview
        /// </summary>
        private void OnGridView_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            // Bolds the row whose handle equals the handle of the assigned index; -1 means no row
            // is marked. A new Font is built each time that row is styled.
            if ((_currentlyAssignedRowIndex != -1) && (_gridView.GetRowHandle(_currentlyAssignedRowIndex) == e.RowHandle))
                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
        }

        /// <summary>
        /// The focused row has been changed --> update button states
        /// </summary>
        void OnGridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Set the correct skin/theme, similar to AutoCAD's current theme
        /// </summary>
        private void SetCurrentSkin()
        {
            try
            {
                // Inside the host application the skin follows its colour scheme; in the
                // standalone exe the DevExpress skin is used. UserLookAndFeel.Default is global,
                // so other forms on the default look and feel change too.
                if (LookAndFeel != null)
                {
                    string skinName;

                    if (!AllModuleSettings.IsInsideExe)
                        skinName = AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName();
                    else
                        skinName = SkinStyle.DevExpress;

                    UserLookAndFeel.Default.SetSkinStyle(skinName);

                    Refresh();
                }
            }
            catch (Exception ex)
            {
                // A skin failure is only logged, and the form keeps its current look.
                Log.Error(ex.Message, ex);
            }
        }

        #region HelpButton Events Handling

        /// <summary>
        /// The title-bar help button and the F1 key both lead to the same help page.
        /// </summary>
        private void OnPartSelectionForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            try
            {
                ShowHelp();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private void OnPartSelectionForm_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                ShowHelp();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Opens this dialog's own help source; any error is logged.
        /// </summary>
        internal void ShowHelp()
        {
            try
            {
                ShowHelp(PlantToolsResources.PSDPartSelectionForm_HelpSource);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// First tries the help viewer. If that throws, it opens the URL through the shell, and a
        /// failure there is ignored silently.
        /// </summary>
        internal void ShowHelp(string url)
        {
            try
            {
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion HelpButton Events Handling

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer container if one exists, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a layout of three rows: the description, then the grid stretched to fill, then
        /// the check box and buttons. The 100% second column pushes the buttons to the right. The
        /// placeholder texts are replaced by Localize.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PartSelectionForm));
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._assignCatalogDataBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this._removeCatalogDataBtn = new DevExpress.XtraEditors.SimpleButton();
            this._objectDescriptionUserControl = new FenroNor.PlantSpecDrivenCommon.ObjectDescriptionUserControl();
            this._gridControl = new DevExpress.XtraGrid.GridControl();
            this._gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._doNotShowAgain_CatalogData_CheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this._tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._doNotShowAgain_CatalogData_CheckEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 5;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.Controls.Add(this._assignCatalogDataBtn, 2, 2);
            this._tableLayoutPanel.Controls.Add(this._cancelBtn, 4, 2);
            this._tableLayoutPanel.Controls.Add(this._removeCatalogDataBtn, 3, 2);
            this._tableLayoutPanel.Controls.Add(this._objectDescriptionUserControl, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._gridControl, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._doNotShowAgain_CatalogData_CheckEdit, 0, 2);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(10, 10);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.Size = new System.Drawing.Size(615, 436);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _assignCatalogDataBtn
            // 
            this._assignCatalogDataBtn.AutoSize = false;
            this._assignCatalogDataBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._assignCatalogDataBtn.Location = new System.Drawing.Point(209, 410);
            this._assignCatalogDataBtn.Name = "_assignCatalogDataBtn";
            this._assignCatalogDataBtn.Size = new System.Drawing.Size(146, 23);
            this._assignCatalogDataBtn.TabIndex = 1;
            this._assignCatalogDataBtn.Text = "ResXX:Assign catalog data";
            this._assignCatalogDataBtn.Click += new System.EventHandler(this.OnAssignCatalogDataBtn_Click);
            // 
            // _cancelBtn
            // 
            this._cancelBtn.AutoSize = false;
            this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cancelBtn.Location = new System.Drawing.Point(525, 410);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(87, 23);
            this._cancelBtn.TabIndex = 2;
            this._cancelBtn.Text = "ResXX:Cancel";
            this._cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
            // 
            // _removeCatalogDataBtn
            // 
            this._removeCatalogDataBtn.AutoSize = false;
            this._removeCatalogDataBtn.Location = new System.Drawing.Point(361, 410);
            this._removeCatalogDataBtn.Name = "_removeCatalogDataBtn";
            this._removeCatalogDataBtn.Size = new System.Drawing.Size(158, 23);
            this._removeCatalogDataBtn.TabIndex = 4;
            this._removeCatalogDataBtn.Text = "ResXX:Remove Catalog Data";
            this._removeCatalogDataBtn.Click += new System.EventHandler(this.OnRemoveCatalogDataBtn_Click);
            // 
            // _objectDescriptionUserControl
            // 
            this._objectDescriptionUserControl.AutoSize = true;
            this._objectDescriptionUserControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel.SetColumnSpan(this._objectDescriptionUserControl, 5);
            this._objectDescriptionUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._objectDescriptionUserControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this._objectDescriptionUserControl.Location = new System.Drawing.Point(3, 3);
            this._objectDescriptionUserControl.Name = "_objectDescriptionUserControl";
            this._objectDescriptionUserControl.Size = new System.Drawing.Size(609, 26);
            this._objectDescriptionUserControl.TabIndex = 5;
            // 
            // _gridControl
            // 
            this._tableLayoutPanel.SetColumnSpan(this._gridControl, 5);
            this._gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gridControl.Location = new System.Drawing.Point(3, 35);
            this._gridControl.MainView = this._gridView;
            this._gridControl.Name = "_gridControl";
            this._gridControl.Size = new System.Drawing.Size(609, 369);
            this._gridControl.TabIndex = 6;
            this._gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gridView});
            // 
            // _gridView
            // 
            this._gridView.GridControl = this._gridControl;
            this._gridView.Name = "_gridView";
            this._gridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this._gridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this._gridView.OptionsBehavior.Editable = false;
            this._gridView.OptionsFind.AlwaysVisible = true;
            this._gridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.OnGridView_RowStyle);
            // 
            // _doNotShowAgain_CatalogData_CheckEdit
            // 
            this._doNotShowAgain_CatalogData_CheckEdit.AutoSizeInLayoutControl = true;
            this._doNotShowAgain_CatalogData_CheckEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._doNotShowAgain_CatalogData_CheckEdit.Location = new System.Drawing.Point(3, 410);
            this._doNotShowAgain_CatalogData_CheckEdit.Name = "_doNotShowAgain_CatalogData_CheckEdit";
            this._doNotShowAgain_CatalogData_CheckEdit.Properties.AutoWidth = true;
            this._doNotShowAgain_CatalogData_CheckEdit.Properties.Caption = "ResXX:Do not show this message again";
            this._doNotShowAgain_CatalogData_CheckEdit.Size = new System.Drawing.Size(210, 23);
            this._doNotShowAgain_CatalogData_CheckEdit.TabIndex = 7;
            this._doNotShowAgain_CatalogData_CheckEdit.CheckedChanged += new System.EventHandler(this.OnDoNotShowAgain_CatalogData_CheckEdit_CheckedChanged);
            // 
            // PartSelectionForm
            // 
            this.ClientSize = new System.Drawing.Size(635, 456);
            this.Controls.Add(this._tableLayoutPanel);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 200);
            this.Name = "PartSelectionForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Part selection";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnPartSelectionForm_FormClosing);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnPartSelectionForm_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnPartSelectionForm_HelpRequested);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._doNotShowAgain_CatalogData_CheckEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code

        /// <summary>
        /// Designer container; Dispose uses a null check because it may never be set.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private DevExpress.XtraEditors.SimpleButton _assignCatalogDataBtn;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;
        private DevExpress.XtraEditors.SimpleButton _removeCatalogDataBtn;
        private PlantSpecDrivenCommon.ObjectDescriptionUserControl _objectDescriptionUserControl;
        private DevExpress.XtraGrid.GridControl _gridControl;
        /// <summary>
        /// Editing, adding and deleting are turned off in the designer, and the find panel is
        /// always shown.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView _gridView;
        private DevExpress.XtraEditors.CheckEdit _doNotShowAgain_CatalogData_CheckEdit;
    }
}
