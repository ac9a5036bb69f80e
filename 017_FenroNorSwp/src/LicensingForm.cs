/*
 * A Windows Forms dialog that shows the details of the license held by a LicenseManager and offers
 * buttons to activate, import, export, borrow, return and update it. The constructor builds the
 * controls, applies localized texts, then enables the buttons and fills the labels from the
 * manager's properties. Each of the six action handlers calls the manager, reports any exception
 * in an error dialog and the log, and then re-runs UpdateButtonsState and UpdateLicenseInfo so the
 * view matches the manager's new state. With a null manager, the action handlers return at once
 * and the info labels keep their designer texts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using Resources = FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using PictureBox = System.Windows.Forms.PictureBox;

namespace FenroNor.Swp
{
    public class LicensingForm : Form
    {
        private static log4net.ILog Log => LogHelper.Log();
        /// <summary>
        /// May be null; every method that reads it checks for null first.
        /// </summary>
        private readonly LicenseManager _licMng;


        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;

        private Button _activateBtn;
        private Button _importLicenseBtn;
        private Button _exportLicenseBtn;
        private Button _borrowLicenseBtn;
        private Button _returnBorrowedLicenseBtn;
        private Button _licenseUpdateBtn;

        private TableLayoutPanel m_tableLayoutPanel;
        private Label _supportedVersionsLbl;
        private Label _rentalPeriodLbl;
        private Label _productNameLbl;
        private Label _expirationDateLbl;
        private PictureBox _logoPicBox;
        /// <summary>
        /// A read-only, borderless, multiline TextBox rather than a Label, so the license text can
        /// be selected; its height is recomputed by On_serialNumberLbl_TextChanged.
        /// </summary>
        private TextBox _serialNumberLbl;
        private Label _borrowedPeriodLbl;


        public LicensingForm(LicenseManager licMng)
        {
            this._licMng = licMng;
            // The event is static, so removing before adding keeps this form's handler from being
            // attached twice.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // The controls must exist before Localize and the two update methods run, because
            // those methods dereference them.
            InitializeComponent();
            Localize();
            UpdateButtonsState();
            UpdateLicenseInfo();
        }

        /// <summary>
        /// Replaces the designer's default texts for the title and the six buttons with resource
        /// strings; the info labels are filled by UpdateLicenseInfo instead.
        /// </summary>
        private void Localize()
        {
            try
            {
                Text = Resources.PlantToolsResources.Licensing;
                _activateBtn.Text = Resources.PlantToolsResources.ActivateMenuText;
                _importLicenseBtn.Text = Resources.PlantToolsResources.ImportLicenseMenuText;
                _exportLicenseBtn.Text = Resources.PlantToolsResources.ExportLicenseMenuText;

                _borrowLicenseBtn.Text = Resources.PlantToolsResources.BorrowLicenseMenuText;
                _returnBorrowedLicenseBtn.Text = Resources.PlantToolsResources.ReturnBorrowedLicenseMenuText;
                _licenseUpdateBtn.Text = Resources.PlantToolsResources.UpdateLicenseMenuText;
            }
            finally
            {
            }
        }

        private void OnCurrentLanguageChanged(object sender, System.EventArgs e)
        {
            try
            {
                Localize();
            }
            finally
            {
            }
        }

        private void UpdateButtonsState()
        {
            // Only five buttons are disabled here; the update button stays enabled, but its
            // handler returns early when there is no manager.
            if (_licMng == null)
            {
                _activateBtn.Enabled = false;
                _importLicenseBtn.Enabled = false;
                _exportLicenseBtn.Enabled = false;
                _borrowLicenseBtn.Enabled = false;
                _returnBorrowedLicenseBtn.Enabled = false;
                return;
            }

            // Each button mirrors the matching manager flag, and this runs again after every
            // action, so the flags are re-read each time.
            _activateBtn.Enabled = _licMng.IsActivationAllowed;
            _importLicenseBtn.Enabled = _licMng.IsImportAllowed;
            _exportLicenseBtn.Enabled = _licMng.IsExportAllowed;

            _borrowLicenseBtn.Enabled = _licMng.IsBorrowLicenseAllowed;
            _returnBorrowedLicenseBtn.Enabled = _licMng.IsReturnBorrowLicenseAllowed;
        }

        private void UpdateLicenseInfo()
        {
            // Scaled to the picture box's current size (294x96 in the designer) before the null
            // check, so the logo is shown even without a manager.
            _logoPicBox.Image = (Image)ImageUtilities.ScaleImage(Resources.PlantToolsResources.welriria_Logo,
                _logoPicBox.Width, _logoPicBox.Height);
            _serialNumberLbl.AutoSize = true;
            if (_licMng == null)
                return;
            // Name and version are joined with two spaces.
            _productNameLbl.Text = _licMng.ProductName + "  " + _licMng.ProductVersion;

            var licenseInfo = _licMng.LicenseInfo;
            // Each info field follows the same rule: a non-empty string is shown, and a null or
            // empty one hides its control rather than showing stale or blank text.
            if (!string.IsNullOrEmpty(licenseInfo))
            {
                // Setting Text raises TextChanged, which resizes the box to fit its line count.
                _serialNumberLbl.Text = licenseInfo;
                _serialNumberLbl.Visible = true;
            }
            else
                _serialNumberLbl.Visible = false;

            var expirationDateInfo = _licMng.ExpirationDateInfo;
            if (!string.IsNullOrEmpty(expirationDateInfo))
            {
                _expirationDateLbl.Text = expirationDateInfo;
                _expirationDateLbl.Visible = true;
            }
            else
                _expirationDateLbl.Visible = false;


            var rentalPeriodInfo = _licMng.RentalPeriod;
            if (!string.IsNullOrEmpty(rentalPeriodInfo))
            {
                _rentalPeriodLbl.Text = rentalPeriodInfo;
                _rentalPeriodLbl.Visible = true;
            }
            else
                _rentalPeriodLbl.Visible = false;

            var borrowedPeriodInfo = _licMng.BorrowPeriod;
            if (!string.IsNullOrEmpty(borrowedPeriodInfo))
            {
                _borrowedPeriodLbl.Text = borrowedPeriodInfo;
                _borrowedPeriodLbl.Visible = true;
            }
            else
                _borrowedPeriodLbl.Visible = false;

            var supportedVersionsInfo = _licMng.SupportedVersionsInfo;
            if (!string.IsNullOrEmpty(supportedVersionsInfo))
            {
                _supportedVersionsLbl.Text = supportedVersionsInfo;
                _supportedVersionsLbl.Visible = true;
            }
            else
                _supportedVersionsLbl.Visible = false;
        }

        private void On_activateBtn_Click(object sender, System.EventArgs e)
        {
            if (_licMng == null)
                return;

            try
            {
                // The flag is checked again at click time, so the call is skipped if the manager's
                // state changed since the buttons were last refreshed.
                if (_licMng.IsActivationAllowed)
                    _licMng.Activate();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(46, Owner, Resources.PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }

            // The refresh runs after both success and failure, since a failed call may still have
            // changed the manager's state.
            UpdateButtonsState();
            UpdateLicenseInfo();
        }

        private void On_importLicenseBtn_Click(object sender, System.EventArgs e)
        {
            if (_licMng == null)
                return;

            // A cancelled file dialog skips the import, but the view is still refreshed below.
            var dlg = new OpenFileDialog();
            dlg.Filter = LicenseManager.FileDialogLicenseFilter;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The wait cursor is restored in the finally block, so it is reset even if the
                    // import throws.
                    Cursor.Current = Cursors.WaitCursor;

                    _licMng.ImportLicense(dlg.FileName);
                }
                catch (Exception exc)
                {
                    Log.Error("[On_importLicenseBtn_Click] - exception caught", exc);
                    GenericDialog.ShowError(47, Owner, Resources.PlantToolsResources.ErrorText, exc.Message, exc);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }

            UpdateButtonsState();
            UpdateLicenseInfo();
        }

        private void On_exportLicenseBtn_Click(object sender, System.EventArgs e)
        {
            if (_licMng == null)
                return;

            // Unlike import, no wait cursor is shown while exporting.
            var dlg = new SaveFileDialog();
            dlg.Filter = LicenseManager.FileDialogLicenseFilter;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    _licMng.ExportLicense(dlg.FileName);
                }
                catch (Exception exc)
                {
                    Log.Error("[On_exportLicenseBtn_Click] - exception caught", exc);
                    GenericDialog.ShowError(48, Owner, Resources.PlantToolsResources.ErrorText, exc.Message, exc);
                }
            }

            UpdateButtonsState();
            UpdateLicenseInfo();
        }

        private void On_borrowLicenseBtn_Click(object sender, System.EventArgs e)
        {
            if (_licMng == null)
                return;

            try
            {
                // The same click-time flag check as activation, so a stale enabled button cannot
                // trigger a disallowed borrow.
                if (_licMng.IsBorrowLicenseAllowed)
                    _licMng.BorrowLicense();
            }
            catch (System.Exception ex)
            {
                GenericDialog.ShowError(49, Owner, Resources.PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }

            UpdateButtonsState();
            UpdateLicenseInfo();
        }

        private void On_returnBorrowedLicenseBtn_Click(object sender, System.EventArgs e)
        {
            if (_licMng == null)
                return;

            try
            {
                if (_licMng.IsReturnBorrowLicenseAllowed)
                    _licMng.ReturnBorrowedLicense();
            }
            catch (System.Exception ex)
            {
                GenericDialog.ShowError(50, Owner, Resources.PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }

            UpdateButtonsState();
            UpdateLicenseInfo();
        }

        /// <summary>
        /// Closes without a refresh or any call to the manager.
        /// </summary>
        private void On_closeBtn_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void On_licenseUpdateBtn_Click(object sender, System.EventArgs e)
        {
            if (_licMng == null)
                return;

            try
            {
                // No allowed-flag check precedes this call; the success message appears only when
                // UpdateLicense returns without throwing.
                _licMng.UpdateLicense();

                GenericDialog.ShowInfo(51, -1, Owner, null, null, Resources.PlantToolsResources.Msg_LicenseUpdateSucceeded);
                Log.Info(Resources.PlantToolsResources.Msg_LicenseUpdateSucceeded);
            }
            catch (Exception exc)
            {
                GenericDialog.ShowError(52, Owner, Resources.PlantToolsResources.ErrorText, exc.Message, exc);
                Log.Error(exc.Message, exc);
            }

            UpdateButtonsState();
            UpdateLicenseInfo();
        }

        private void On_serialNumberLbl_TextChanged(object sender, EventArgs e)
        {
            // GetLineFromCharIndex at the end of the text gives the index of the last line, so
            // adding 1 gives the line count; empty text gives 1.
            int noOfLines = _serialNumberLbl.GetLineFromCharIndex(_serialNumberLbl.TextLength) + 1;
            // The difference between the outer height and the client height is the non-client
            // part, which is added back so only the text area is sized to fit.
            int heightDiff = _serialNumberLbl.Height - _serialNumberLbl.ClientSize.Height;
            // Example: with a Font.Height of 13, three lines and a heightDiff of 0, the height
            // becomes 13 * 3 + 3 + 0 = 42.
            _serialNumberLbl.Height = _serialNumberLbl.Font.Height * noOfLines + 3 + heightDiff;
        }

        /// <summary>
        /// The base class call comes last so the form's own cleanup runs first.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// An outer 3-column table with 10-pixel side columns has the white info panel in row 0,
        /// spanning all three columns, a 10-pixel gap in row 1, and the buttons in rows 2 to 7. The
        /// inner panel holds the logo in row 1, the product name in row 3, the serial text in row
        /// 6, and the expiration, rental, borrowed and supported-version labels in rows 7 to 10.
        /// Layout is suspended while the controls are configured and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._supportedVersionsLbl = new System.Windows.Forms.Label();
            this._rentalPeriodLbl = new System.Windows.Forms.Label();
            this._productNameLbl = new System.Windows.Forms.Label();
            this._expirationDateLbl = new System.Windows.Forms.Label();
            this._logoPicBox = new System.Windows.Forms.PictureBox();
            this._serialNumberLbl = new System.Windows.Forms.TextBox();
            this._borrowedPeriodLbl = new System.Windows.Forms.Label();
            this._licenseUpdateBtn = new System.Windows.Forms.Button();
            this._activateBtn = new System.Windows.Forms.Button();
            this._importLicenseBtn = new System.Windows.Forms.Button();
            this._exportLicenseBtn = new System.Windows.Forms.Button();
            this._borrowLicenseBtn = new System.Windows.Forms.Button();
            this._returnBorrowedLicenseBtn = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._logoPicBox)).BeginInit();
            this.SuspendLayout();
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.Controls.Add(this.m_tableLayoutPanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._licenseUpdateBtn, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this._activateBtn, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this._importLicenseBtn, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this._exportLicenseBtn, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this._borrowLicenseBtn, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this._returnBorrowedLicenseBtn, 1, 6);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 10;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(320, 411);
            this.tableLayoutPanel1.TabIndex = 0;
            //
            // m_tableLayoutPanel
            //
            this.m_tableLayoutPanel.AutoSize = true;
            this.m_tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_tableLayoutPanel.BackColor = System.Drawing.Color.White;
            this.m_tableLayoutPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_tableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel1.SetColumnSpan(this.m_tableLayoutPanel, 3);
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.m_tableLayoutPanel.Controls.Add(this._supportedVersionsLbl, 1, 10);
            this.m_tableLayoutPanel.Controls.Add(this._rentalPeriodLbl, 1, 8);
            this.m_tableLayoutPanel.Controls.Add(this._productNameLbl, 1, 3);
            this.m_tableLayoutPanel.Controls.Add(this._expirationDateLbl, 1, 7);
            this.m_tableLayoutPanel.Controls.Add(this._logoPicBox, 1, 1);
            this.m_tableLayoutPanel.Controls.Add(this._serialNumberLbl, 1, 6);
            this.m_tableLayoutPanel.Controls.Add(this._borrowedPeriodLbl, 1, 9);
            this.m_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.RowCount = 12;
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.Size = new System.Drawing.Size(320, 213);
            this.m_tableLayoutPanel.TabIndex = 7;
            //
            // _supportedVersionsLbl
            //
            this._supportedVersionsLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._supportedVersionsLbl.Location = new System.Drawing.Point(13, 196);
            this._supportedVersionsLbl.MaximumSize = new System.Drawing.Size(0, 17);
            this._supportedVersionsLbl.Name = "_supportedVersionsLbl";
            this._supportedVersionsLbl.Size = new System.Drawing.Size(294, 17);
            this._supportedVersionsLbl.TabIndex = 31;
            this._supportedVersionsLbl.Text = "Supported versions:";
            this._supportedVersionsLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // _rentalPeriodLbl
            //
            this._rentalPeriodLbl.BackColor = System.Drawing.Color.Transparent;
            this._rentalPeriodLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rentalPeriodLbl.Location = new System.Drawing.Point(13, 162);
            this._rentalPeriodLbl.Name = "_rentalPeriodLbl";
            this._rentalPeriodLbl.Size = new System.Drawing.Size(294, 17);
            this._rentalPeriodLbl.TabIndex = 26;
            this._rentalPeriodLbl.Text = "Rental period";
            this._rentalPeriodLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // _productNameLbl
            //
            this._productNameLbl.BackColor = System.Drawing.Color.Transparent;
            this._productNameLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._productNameLbl.Location = new System.Drawing.Point(13, 111);
            this._productNameLbl.MaximumSize = new System.Drawing.Size(0, 17);
            this._productNameLbl.Name = "_productNameLbl";
            this._productNameLbl.Size = new System.Drawing.Size(294, 17);
            this._productNameLbl.TabIndex = 19;
            this._productNameLbl.Text = "Product Name";
            this._productNameLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // _expirationDateLbl
            //
            this._expirationDateLbl.BackColor = System.Drawing.Color.Transparent;
            this._expirationDateLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._expirationDateLbl.Location = new System.Drawing.Point(13, 145);
            this._expirationDateLbl.Name = "_expirationDateLbl";
            this._expirationDateLbl.Size = new System.Drawing.Size(294, 17);
            this._expirationDateLbl.TabIndex = 25;
            this._expirationDateLbl.Text = "Expiration Date";
            this._expirationDateLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // _logoPicBox
            //
            this._logoPicBox.BackColor = System.Drawing.Color.Transparent;
            this._logoPicBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._logoPicBox.Location = new System.Drawing.Point(13, 10);
            this._logoPicBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._logoPicBox.Name = "_logoPicBox";
            this._logoPicBox.Size = new System.Drawing.Size(294, 96);
            this._logoPicBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._logoPicBox.TabIndex = 12;
            this._logoPicBox.TabStop = false;
            //
            // _serialNumberLbl
            //
            this._serialNumberLbl.BackColor = System.Drawing.Color.White;
            this._serialNumberLbl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._serialNumberLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._serialNumberLbl.Location = new System.Drawing.Point(16, 131);
            this._serialNumberLbl.Margin = new System.Windows.Forms.Padding(6, 3, 3, 0);
            this._serialNumberLbl.Multiline = true;
            this._serialNumberLbl.Name = "_serialNumberLbl";
            this._serialNumberLbl.ReadOnly = true;
            this._serialNumberLbl.Size = new System.Drawing.Size(291, 14);
            this._serialNumberLbl.TabIndex = 29;
            this._serialNumberLbl.TabStop = false;
            this._serialNumberLbl.Text = "Serial number";
            this._serialNumberLbl.TextChanged += new System.EventHandler(this.On_serialNumberLbl_TextChanged);
            //
            // _borrowedPeriodLbl
            //
            this._borrowedPeriodLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._borrowedPeriodLbl.Location = new System.Drawing.Point(13, 179);
            this._borrowedPeriodLbl.MaximumSize = new System.Drawing.Size(0, 17);
            this._borrowedPeriodLbl.Name = "_borrowedPeriodLbl";
            this._borrowedPeriodLbl.Size = new System.Drawing.Size(294, 17);
            this._borrowedPeriodLbl.TabIndex = 30;
            this._borrowedPeriodLbl.Text = "Borrowed period:";
            this._borrowedPeriodLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // _licenseUpdateBtn
            //
            this._licenseUpdateBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._licenseUpdateBtn.Location = new System.Drawing.Point(13, 371);
            this._licenseUpdateBtn.Name = "_licenseUpdateBtn";
            this._licenseUpdateBtn.Size = new System.Drawing.Size(294, 23);
            this._licenseUpdateBtn.TabIndex = 6;
            this._licenseUpdateBtn.Text = "Update license";
            this._licenseUpdateBtn.UseVisualStyleBackColor = true;
            this._licenseUpdateBtn.Click += new System.EventHandler(this.On_licenseUpdateBtn_Click);
            //
            // _activateBtn
            //
            this._activateBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._activateBtn.Location = new System.Drawing.Point(13, 226);
            this._activateBtn.Name = "_activateBtn";
            this._activateBtn.Size = new System.Drawing.Size(294, 23);
            this._activateBtn.TabIndex = 0;
            this._activateBtn.Text = "Activate...";
            this._activateBtn.UseVisualStyleBackColor = true;
            this._activateBtn.Click += new System.EventHandler(this.On_activateBtn_Click);
            //
            // _importLicenseBtn
            //
            this._importLicenseBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._importLicenseBtn.Location = new System.Drawing.Point(13, 255);
            this._importLicenseBtn.Name = "_importLicenseBtn";
            this._importLicenseBtn.Size = new System.Drawing.Size(294, 23);
            this._importLicenseBtn.TabIndex = 1;
            this._importLicenseBtn.Text = "Import license...";
            this._importLicenseBtn.UseVisualStyleBackColor = true;
            this._importLicenseBtn.Click += new System.EventHandler(this.On_importLicenseBtn_Click);
            //
            // _exportLicenseBtn
            //
            this._exportLicenseBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._exportLicenseBtn.Location = new System.Drawing.Point(13, 284);
            this._exportLicenseBtn.Name = "_exportLicenseBtn";
            this._exportLicenseBtn.Size = new System.Drawing.Size(294, 23);
            this._exportLicenseBtn.TabIndex = 2;
            this._exportLicenseBtn.Text = "Export license...";
            this._exportLicenseBtn.UseVisualStyleBackColor = true;
            this._exportLicenseBtn.Click += new System.EventHandler(this.On_exportLicenseBtn_Click);
            //
            // _borrowLicenseBtn
            //
            this._borrowLicenseBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._borrowLicenseBtn.Location = new System.Drawing.Point(13, 313);
            this._borrowLicenseBtn.Name = "_borrowLicenseBtn";
            this._borrowLicenseBtn.Size = new System.Drawing.Size(294, 23);
            this._borrowLicenseBtn.TabIndex = 3;
            this._borrowLicenseBtn.Text = "Borrow license...";
            this._borrowLicenseBtn.UseVisualStyleBackColor = true;
            this._borrowLicenseBtn.Click += new System.EventHandler(this.On_borrowLicenseBtn_Click);
            //
            // _returnBorrowedLicenseBtn
            //
            this._returnBorrowedLicenseBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._returnBorrowedLicenseBtn.Location = new System.Drawing.Point(13, 342);
            this._returnBorrowedLicenseBtn.Name = "_returnBorrowedLicenseBtn";
            this._returnBorrowedLicenseBtn.Size = new System.Drawing.Size(294, 23);
            this._returnBorrowedLicenseBtn.TabIndex = 4;
            this._returnBorrowedLicenseBtn.Text = "Return borrowed license...";
            this._returnBorrowedLicenseBtn.UseVisualStyleBackColor = true;
            this._returnBorrowedLicenseBtn.Click += new System.EventHandler(this.On_returnBorrowedLicenseBtn_Click);
            //
            // LicensingForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(320, 411);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicensingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Licensing";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._logoPicBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
