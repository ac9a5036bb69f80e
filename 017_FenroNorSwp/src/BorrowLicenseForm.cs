/*
 * Shows a small dialog that asks for a license server address and asks the supplied LicenseManager
 * to borrow a license from it. The text box starts with the manager's current network server
 * address, and all captions follow the current UI language through Localize. On Borrow, an empty
 * address is reported and logged without contacting anything. Otherwise success is judged by the
 * manager's IsUsingBorrowedLicense flag after the call. Success closes the form with OK; every
 * failure is handed to CheckLicenseMessage and the form stays open. Cancel closes with Cancel.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace FenroNor.Swp
{
    [ExcludeFromCodeCoverage]
    public class BorrowLicenseForm : Form
    {
        #region Private Fields

        /// <summary>
        /// Supplied by the caller and never replaced; it gives the default server address and
        /// performs the borrow.
        /// </summary>
        private readonly LicenseManager _licMng;

        #endregion Private Fields

        #region Component Designer generated code

        private TableLayoutPanel tableLayoutPanel1;
        private Label _serverNameLbl;
        private TextBox _serverNameTextBox;
        private TableLayoutPanel tableLayoutPanel2;
        private Button _cancelBtn;
        private Button _borrowLicenseBtn;

		/// <summary>
		/// Resolved through LogHelper on every access rather than cached in a field.
		/// </summary>
		private static ILog Log { get { return LogHelper.Log(); } }

        private IContainer components = null;

        #endregion Component Designer generated code

        #region Constructors

        public BorrowLicenseForm(LicenseManager licMng)
        {
            // Removing before adding means this instance's handler is attached at most once, even
            // if this code runs again.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // The controls must exist before Localize writes their captions; Localize then
            // replaces the English designer texts.
            InitializeComponent();
            Localize();

            _licMng = licMng;

            // The manager must be non-null here, because it is dereferenced during construction.
            _serverNameTextBox.Text = _licMng.NetworkLicenseServerAddress;
        }

        #endregion Constructors

        #region UI Localization Methods

        private void Localize()
        {
            try
            {
                this.Text = PlantToolsResources.BorrowLicenseForm_Title;
                _serverNameLbl.Text = PlantToolsResources.BorrowLicenseForm_LicenseServerName;
                _borrowLicenseBtn.Text = PlantToolsResources.BorrowLicenseForm_BorrowLicense;
                _cancelBtn.Text = PlantToolsResources.Cancel;
            }
            finally
            {
            }
        }

        #endregion UI Localization Methods

        #region UI events methods

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            try
            {
                Localize();
            }
            finally
            {
            }
        }

        private void OnBorrowLicenseBtn_Click(object sender, EventArgs e)
        {
            // Only null or empty text is refused; a whitespace-only address passes and goes to
            // BorrowLicense.
            if (string.IsNullOrEmpty(_serverNameTextBox.Text))
            {
                GenericDialog.ShowError(31,
                                                            this,
                                                            PlantToolsResources.BorrowLicense,
                                                            PlantToolsResources.Msg_EmptyLicenseServerAddress);

                Log.Error(PlantToolsResources.BorrowLicense + Environment.NewLine + PlantToolsResources.Msg_EmptyLicenseServerAddress);
                return;
            }
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                _licMng.BorrowLicense(_serverNameTextBox.Text, null, null);

                // A call that returns without throwing is not enough; the manager's state decides
                // success.
                if (_licMng.IsUsingBorrowedLicense)
                {
                    GenericDialog.ShowInfo(32,
                                            this,
                                            PlantToolsResources.BorrowLicense,
                                            PlantToolsResources.Msg_BorrowLicenseSucceeded);
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // Throwing here sends the not-borrowed case through the same SwpException
                    // handler as a failed call, so both are reported one way.
                    throw new SwpException(StatusCode.ProductFailedLicensesToBorrow, PlantToolsResources.Msg_FailedToBorrowLicense);
                }
            }
            catch (SwpException swpEx)
            {
                // The wait cursor is put back before the message appears, and the dialog stays
                // open for another try.
                Cursor.Current = Cursors.Default;
                _licMng.CheckLicenseMessage(false, ProductStatus.Disabled, false, false, false, null, swpEx, StatusCode.ProductFailedLicensesToBorrow);
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                _licMng.CheckLicenseMessage(false, ProductStatus.Disabled, false, false, false, ex, null, StatusCode.ProductFailedLicensesToBorrow);
            }
        }

        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion UI events methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; controls are released by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this._cancelBtn = new System.Windows.Forms.Button();
            this._borrowLicenseBtn = new System.Windows.Forms.Button();
            this._serverNameTextBox = new System.Windows.Forms.TextBox();
            this._serverNameLbl = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this._serverNameTextBox, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._serverNameLbl, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(15);
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(372, 157);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 5;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this._cancelBtn, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this._borrowLicenseBtn, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(15, 111);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(342, 31);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // _cancelBtn
            // 
            this._cancelBtn.Location = new System.Drawing.Point(184, 3);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(136, 23);
            this._cancelBtn.TabIndex = 2;
            this._cancelBtn.Text = "Cancel";
            this._cancelBtn.UseVisualStyleBackColor = true;
            this._cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
            // 
            // _borrowLicenseBtn
            // 
            this._borrowLicenseBtn.Location = new System.Drawing.Point(22, 3);
            this._borrowLicenseBtn.Name = "_borrowLicenseBtn";
            this._borrowLicenseBtn.Size = new System.Drawing.Size(136, 23);
            this._borrowLicenseBtn.TabIndex = 1;
            this._borrowLicenseBtn.Text = "Borrow license";
            this._borrowLicenseBtn.UseVisualStyleBackColor = true;
            this._borrowLicenseBtn.Click += new System.EventHandler(this.OnBorrowLicenseBtn_Click);
            // 
            // _serverNameTextBox
            // 
            this.tableLayoutPanel1.SetColumnSpan(this._serverNameTextBox, 2);
            this._serverNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._serverNameTextBox.Location = new System.Drawing.Point(18, 44);
            this._serverNameTextBox.Name = "_serverNameTextBox";
            this._serverNameTextBox.Size = new System.Drawing.Size(336, 20);
            this._serverNameTextBox.TabIndex = 2;
            // 
            // _serverNameLbl
            // 
            this._serverNameLbl.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this._serverNameLbl, 2);
            this._serverNameLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._serverNameLbl.Location = new System.Drawing.Point(18, 25);
            this._serverNameLbl.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this._serverNameLbl.Name = "_serverNameLbl";
            this._serverNameLbl.Size = new System.Drawing.Size(336, 13);
            this._serverNameLbl.TabIndex = 1;
            this._serverNameLbl.Text = "License server name:";
            // 
            // BorrowLicenseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(372, 157);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BorrowLicenseForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Borrow license";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
