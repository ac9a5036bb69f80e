/*
 * Shows a dialog that lists candidate catalog rows from a caller-supplied DataView in a read-only
 * grid and reports one of three outcomes: assign the focused row, remove existing catalog data, or
 * cancel. The constructor binds the view and decides column visibility from each DataColumn's
 * extended properties. It also focuses the currently assigned row, which the row-style handler
 * shows in bold, and restores window placement from the registry. Each button handler sets Result,
 * and for Assign SelectedRow, plus DialogResult before closing. The closing handler saves
 * placement and drops the language-change subscription taken in the constructor. Callers read
 * Result, SelectedRow and DoNotShowAgainFlag after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using log4net;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Nodes;

namespace FenroNor.PlantSpecDriven
{
    public class PartSelectionForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Outcome read by the caller through Result. Cancel is the enum's default value, so
        /// closing the form with the title-bar close box leaves Result as Cancel.
        /// </summary>
        public enum PartSelectionResult
        {
            Cancel,
            Assign,
            Remove
        }

        /// <summary>
        /// Key under which window placement is loaded in the constructor and saved on closing; both
        /// calls must use the same value.
        /// </summary>
        private const string PartSelectionRegAlias = "PartSelectionForm";
        private DataRowView _selectedRow;
        private PartSelectionResult _result;
        /// <summary>
        /// Index into the DataView of the record assigned before the dialog opened, or -1 for none.
        /// It is used to focus that row initially and to bold it in OnGridView_RowStyle.
        /// </summary>
        private readonly int _currentlyAssignedRowIndex;

        private IContainer components;
        private TableLayoutPanel _tableLayoutPanel;
        private DevExpress.XtraEditors.SimpleButton _assignCatalogDataBtn;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;
        private DevExpress.XtraEditors.SimpleButton _removeCatalogDataBtn;
        private ObjectDescriptionUserControl _objectDescriptionUserControl;
        private DevExpress.XtraGrid.GridControl _gridControl;
        private GridView _gridView;
        private DevExpress.XtraEditors.CheckEdit _doNotShowAgain_CatalogData_CheckEdit;

        /// <summary>
        /// Gets log instance.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// New instance of PartSelectionForm/>.
        /// </summary>
        public PartSelectionForm(DataView dataView, int currentlyAssignedRowIndex, bool hasAssignedCatalogData, IObjectDataAccessor objPropertyProvider, IConfigHandler configHandler, PlantObjectId plantObjectId, bool useVerificationFlag)
        {
            // Removing the handler before adding it keeps one subscription per instance if this
            // code runs again. The static event holds a reference to this form until it closes
            // and unsubscribes.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
  
            _currentlyAssignedRowIndex = currentlyAssignedRowIndex;
            InitializeComponent();
            Icon = PlantToolsResources.ApplicationIconPSD;
            SetCurrentSkin();
            SkinColorHelper.ApplySkinColors(this);
            Localize();
            StartPosition = FormStartPosition.Manual;
            // StartPosition is set to Manual first so that restored coordinates are honoured. When
            // LoadFormSettings returns false, for example on first use, the dialog is centred on
            // screen instead.
            if (!RegistrySettings.LoadFormSettings(PlantToolsResources.ApplicationPSD_Name, PartSelectionRegAlias, this, "Software\\FenroNor\\PlantTools\\"))
            {
                StartPosition = FormStartPosition.CenterScreen;
            }

            var bindingSource = new BindingSource {DataSource = dataView};

            // Remove is offered only when the object already has catalog data; the Assign button
            // is governed separately by UpdateButtons.
            _removeCatalogDataBtn.Enabled = hasAssignedCatalogData;

            // A null provider or an invalid object id hides the description panel above the grid.
            if (objPropertyProvider != null && plantObjectId.IsValid)
            {
                _objectDescriptionUserControl.SetData(objPropertyProvider, configHandler, plantObjectId);
            }
            else
            {
                _objectDescriptionUserControl.Visible = false;
            }

            _gridControl.DataSource = bindingSource;
            _gridControl.UseEmbeddedNavigator = true;
            // Only the navigation buttons stay on the embedded navigator, matching the read-only
            // grid. The finally block keeps EndUpdate paired with BeginUpdate if a setter throws.
            var navigator = _gridControl.EmbeddedNavigator;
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
                // A grid column is shown only if its DataColumn carries an extended property keyed
                // "Visible". The property's value is never read, so a key whose value is false
                // still shows the column. Table columns with no matching grid column are skipped.
                foreach (DataColumn dataColumn in dataView.Table.Columns)
                {
                    var column = _gridView.Columns[dataColumn.ColumnName];
                    if (column != null)
                    {
                        column.Visible = dataColumn.ExtendedProperties.ContainsKey("Visible");
                    }
                }


                var imageColumn = _gridView.Columns["Image"];
                if (imageColumn != null)
                {
                    imageColumn.Caption = PlantToolsResources.Common_Image;
                }
            }

            // The bounds check rejects -1 and stale indexes: an index of 5 with only 3 rows leaves
            // the grid's default focus in place. GetRowHandle maps the DataView index to the
            // grid's row handle.
            if (currentlyAssignedRowIndex >= 0 && currentlyAssignedRowIndex < _gridView.RowCount)
            { // Select the row that is assigned
                _gridView.FocusedRowHandle = _gridView.GetRowHandle(currentlyAssignedRowIndex);
            }

            // Setup the event handler for the selection change.
            _gridView.SelectionChanged += OnGridView_SelectionChanged;
            // CheckedChanged is already wired in InitializeComponent, so setting Checked to true
            // here raises it and copies the preference into DoNotShowAgainFlag. When the
            // preference is false, the box stays unchecked and the field keeps its default of
            // false.
            _doNotShowAgain_CatalogData_CheckEdit.Checked = Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowPartSelectionDialog;

            // With auto width off and the horizontal scrollbar always shown, BestFitColumns sizes
            // each column to its content, and wide tables scroll instead of squeezing their
            // columns.
            _gridView.OptionsView.ColumnAutoWidth = false;
            _gridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Always;
            _gridView.OptionsView.RowAutoHeight = true;
            _gridView.BestFitColumns();

            _doNotShowAgain_CatalogData_CheckEdit.Visible = useVerificationFlag;

             // Sets the Assign button for the initial focus, because the SelectionChanged handler
             // runs only on later changes.
             UpdateButtons();
        }

        /// <summary>
        /// Row the user assigned; it stays null unless Result is Assign.
        /// </summary>
        public DataRowView SelectedRow
        {
            get { return _selectedRow; }
        }

        public PartSelectionResult Result
        {
            get { return _result; }
        }

        /// <summary>
        /// Replaces the placeholder captions set in InitializeComponent with resource strings. It
        /// runs at construction and again on each language change, so an open dialog relabels
        /// itself.
        /// </summary>
        private void Localize()
        {
            _assignCatalogDataBtn.Text = PlantToolsResources.AssignCatalogDataEnabledWizard;
            _removeCatalogDataBtn.Text = PlantToolsResources.Remove_catalog_data_menu; 
            _cancelBtn.Text = PlantToolsResources.CancelMenu;
            _doNotShowAgain_CatalogData_CheckEdit.Text = PlantToolsResources.VerificationText;
            Text = PlantToolsResources.PartselectionForm;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Updates the enabled state of the buttons
        /// </summary>
        private void UpdateButtons()
        {
            _assignCatalogDataBtn.Enabled = _gridView.FocusedRowHandle != int.MinValue;
        }

        /// <summary>
        /// Handles the click event of the assign catalog button
        /// </summary>
        private void OnAssignCatalogDataBtn_Click(object sender, EventArgs e)
        {
            if (_gridView.FocusedRowHandle == int.MinValue)
            {
                return;
            }

            _selectedRow = _gridView.GetRow(_gridView.FocusedRowHandle) as DataRowView;

            if (_selectedRow == null)
                return;

            _result = PartSelectionResult.Assign;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handles the click event of the cancel button
        /// </summary>
        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            _result = PartSelectionResult.Cancel;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Remove returns DialogResult.OK just like Assign, so callers must check Result to tell
        /// the two apart. SelectedRow is not set on this path.
        /// </summary>
        private void OnRemoveCatalogDataBtn_Click(object sender, EventArgs e)
        {
            _result = PartSelectionResult.Remove;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handles the form closing event
        /// </summary>
        private void OnPartSelectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPSD_Name, PartSelectionRegAlias, this, "Software\\FenroNor\\PlantTools\\");
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        }

        private void OnDoNotShowAgain_CatalogData_CheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            DoNotShowAgainFlag = _doNotShowAgain_CatalogData_CheckEdit.Checked;
        }

        /// <summary>
        /// Public field read by the caller after the dialog closes; this form never writes it back
        /// to the preferences.
        /// </summary>
        public bool DoNotShowAgainFlag;

        private void OnGridView_RowStyle(object sender, RowStyleEventArgs e)
        {
            // A value of -1 skips the lookup. The new Font keeps the current font and changes only
            // its style to bold.
            if (_currentlyAssignedRowIndex != -1 && _gridView.GetRowHandle(_currentlyAssignedRowIndex) == e.RowHandle)
            {
                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
            }
        }

        private void OnGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateButtons();
        }

        #region Help

        /// <summary>
        /// Sets the process-wide default DevExpress skin, not just this form's. It uses a fixed
        /// skin when AllModuleSettings.IsInsideExe is true and otherwise one derived from the host
        /// application's color scheme. Failures are logged, and the form keeps the skin that was
        /// already active.
        /// </summary>
        private void SetCurrentSkin()
        {
            try
            {
                if (LookAndFeel != null)
                {
                    string skinName;
                    if (AllModuleSettings.IsInsideExe)
                    {
                        skinName = DevExpress.LookAndFeel.SkinStyle.DevExpress;
                    }
                    else
                    {
                        skinName = AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName();
                    }

                    UserLookAndFeel.Default.SetSkinStyle(skinName);
                    Refresh();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Handles the HelpButtonClicked event.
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

        /// <summary>
        /// Handles the HelpRequested event.
        /// </summary>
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
        /// Shows the help for this form
        /// </summary>
        internal new void ShowHelp()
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
        /// Shows the help at the given url
        /// </summary>
        /// <param name="url">Specifies the Url to the help file</param>
        internal new void ShowHelp(string url)
        {
            try
            {
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    Process.Start(url);
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion 

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout is a 3-row, 5-column table. Row 0 holds the description panel and row 1 the
        /// grid, both spanning every column. In row 2 the check box sits in column 0, and the 100%
        /// column 1 pushes Assign, Remove and Cancel to the right. The captions, icon and start
        /// position set here are overridden in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PartSelectionForm));
            _tableLayoutPanel = new TableLayoutPanel();
            _assignCatalogDataBtn = new DevExpress.XtraEditors.SimpleButton();
            _cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            _removeCatalogDataBtn = new DevExpress.XtraEditors.SimpleButton();
            _objectDescriptionUserControl = new ObjectDescriptionUserControl();
            _gridControl = new DevExpress.XtraGrid.GridControl();
            _gridView = new GridView();
            _doNotShowAgain_CatalogData_CheckEdit = new DevExpress.XtraEditors.CheckEdit();
            _tableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)_gridControl).BeginInit();
            ((ISupportInitialize)_gridView).BeginInit();
            ((ISupportInitialize)_doNotShowAgain_CatalogData_CheckEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 5;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.Controls.Add(_assignCatalogDataBtn, 2, 2);
            _tableLayoutPanel.Controls.Add(_cancelBtn, 4, 2);
            _tableLayoutPanel.Controls.Add(_removeCatalogDataBtn, 3, 2);
            _tableLayoutPanel.Controls.Add(_objectDescriptionUserControl, 0, 0);
            _tableLayoutPanel.Controls.Add(_gridControl, 0, 1);
            _tableLayoutPanel.Controls.Add(_doNotShowAgain_CatalogData_CheckEdit, 0, 2);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(10, 10);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 3;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Size = new Size(615, 436);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // _assignCatalogDataBtn
            // 
            _assignCatalogDataBtn.AutoSize = false;
            _assignCatalogDataBtn.Dock = DockStyle.Fill;
            _assignCatalogDataBtn.Location = new Point(209, 410);
            _assignCatalogDataBtn.Name = "_assignCatalogDataBtn";
            _assignCatalogDataBtn.Size = new Size(146, 23);
            _assignCatalogDataBtn.TabIndex = 1;
            _assignCatalogDataBtn.Text = "ResXX:Assign catalog data";
            _assignCatalogDataBtn.Click += OnAssignCatalogDataBtn_Click;
            // 
            // _cancelBtn
            // 
            _cancelBtn.AutoSize = false;
            _cancelBtn.DialogResult = DialogResult.Cancel;
            _cancelBtn.Dock = DockStyle.Fill;
            _cancelBtn.Location = new Point(525, 410);
            _cancelBtn.Name = "_cancelBtn";
            _cancelBtn.Size = new Size(87, 23);
            _cancelBtn.TabIndex = 2;
            _cancelBtn.Text = "ResXX:Cancel";
            _cancelBtn.Click += OnCancelBtn_Click;
            // 
            // _removeCatalogDataBtn
            // 
            _removeCatalogDataBtn.AutoSize = false;
            _removeCatalogDataBtn.Location = new Point(361, 410);
            _removeCatalogDataBtn.Name = "_removeCatalogDataBtn";
            _removeCatalogDataBtn.Size = new Size(158, 23);
            _removeCatalogDataBtn.TabIndex = 4;
            _removeCatalogDataBtn.Text = "ResXX:Remove Catalog Data";
            _removeCatalogDataBtn.Click += OnRemoveCatalogDataBtn_Click;
            // 
            // _objectDescriptionUserControl
            // 
            _objectDescriptionUserControl.AutoSize = true;
            _objectDescriptionUserControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel.SetColumnSpan(_objectDescriptionUserControl, 5);
            _objectDescriptionUserControl.Dock = DockStyle.Fill;
            _objectDescriptionUserControl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            _objectDescriptionUserControl.Location = new Point(3, 3);
            _objectDescriptionUserControl.Name = "_objectDescriptionUserControl";
            _objectDescriptionUserControl.Size = new Size(609, 26);
            _objectDescriptionUserControl.TabIndex = 5;
            // 
            // _gridControl
            // 
            _tableLayoutPanel.SetColumnSpan(_gridControl, 5);
            _gridControl.Dock = DockStyle.Fill;
            _gridControl.Location = new Point(3, 35);
            _gridControl.MainView = _gridView;
            _gridControl.Name = "_gridControl";
            _gridControl.Size = new Size(609, 369);
            _gridControl.TabIndex = 6;
            _gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            _gridView});
            // 
            // _gridView
            // 
            _gridView.GridControl = _gridControl;
            _gridView.Name = "_gridView";
            _gridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            _gridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            _gridView.OptionsBehavior.Editable = false;
            _gridView.OptionsFind.AlwaysVisible = true;
            _gridView.RowStyle += OnGridView_RowStyle;
            // 
            // _doNotShowAgain_CatalogData_CheckEdit
            // 
            _doNotShowAgain_CatalogData_CheckEdit.AutoSizeInLayoutControl = true;
            _doNotShowAgain_CatalogData_CheckEdit.Dock = DockStyle.Fill;
            _doNotShowAgain_CatalogData_CheckEdit.Location = new Point(3, 410);
            _doNotShowAgain_CatalogData_CheckEdit.Name = "_doNotShowAgain_CatalogData_CheckEdit";
            _doNotShowAgain_CatalogData_CheckEdit.Properties.AutoWidth = true;
            _doNotShowAgain_CatalogData_CheckEdit.Properties.Caption = "ResXX:Do not show this message again";
            _doNotShowAgain_CatalogData_CheckEdit.Size = new Size(210, 23);
            _doNotShowAgain_CatalogData_CheckEdit.TabIndex = 7;
            _doNotShowAgain_CatalogData_CheckEdit.CheckedChanged += OnDoNotShowAgain_CatalogData_CheckEdit_CheckedChanged;
            // 
            // PartSelectionForm
            // 
            ClientSize = new Size(635, 456);
            Controls.Add(_tableLayoutPanel);
            HelpButton = true;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(400, 200);
            Name = "PartSelectionForm";
            Padding = new Padding(10);
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Part selection";
            FormClosing += OnPartSelectionForm_FormClosing;
            HelpButtonClicked += OnPartSelectionForm_HelpButtonClicked;
            HelpRequested += OnPartSelectionForm_HelpRequested;
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ((ISupportInitialize)_gridControl).EndInit();
            ((ISupportInitialize)_gridView).EndInit();
            ((ISupportInitialize)_doNotShowAgain_CatalogData_CheckEdit.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
