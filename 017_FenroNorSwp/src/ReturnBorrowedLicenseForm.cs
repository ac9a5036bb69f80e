/*
 * Dialog for returning a borrowed license to a license server, with the server field prefilled
 * from the LicenseManager passed in. Localized texts are applied at construction and again on
 * every language change. The return button validates the field, asks the manager to return the
 * license, and closes with OK only if the manager then reports no borrowed license in use. Cancel
 * closes with Cancel.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenroNor.Swp
{
	public class ReturnBorrowedLicenseForm : Form
	{
		/// <summary>
		/// Supplies the initial server address and performs the return; assigned once in the
		/// constructor.
		/// </summary>
		private readonly LicenseManager _licMng;

		private IContainer components = null;

		private TableLayoutPanel tableLayoutPanel1;

		private Label _serverNameLbl;

		private TextBox _serverNameTextBox;

		private TableLayoutPanel tableLayoutPanel2;

		private Button _cancelBtn;

		private Button _returnBorrowedLicenseBtn;

		private static ILog Log => LogHelper.Log();

		public ReturnBorrowedLicenseForm(LicenseManager licMng)
		{
			// Removing the handler before adding it leaves this instance subscribed at most once
			// to the static language event.
			FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
			InitializeComponent();
			// Must run after InitializeComponent because it writes to the controls created there,
			// replacing the designer's default texts.
			Localize();
			_licMng = licMng;
			_serverNameTextBox.Text = _licMng.NetworkLicenseServerAddress;
		}

		private void Localize()
		{
			try
			{
				Text = PlantToolsResources.ReturnBorrowLicenseForm_Title;
				_serverNameLbl.Text = PlantToolsResources.ReturnBorrowLicenseForm_LicenseServerName;
				_returnBorrowedLicenseBtn.Text = PlantToolsResources.ReturnBorrowLicenseForm_ReturnLicenseBtn;
				_cancelBtn.Text = PlantToolsResources.Cancel;
			}
			finally
			{
			}
		}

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

		private void OnReturnBorrowedLicenseBtn_Click(object sender, EventArgs e)
		{
			// A null or empty address is rejected with an error dialog and a log entry before any
			// call to the license manager.
			if (string.IsNullOrEmpty(_serverNameTextBox.Text))
			{
				GenericDialog.ShowError(56, this, PlantToolsResources.ReturnBorrowedLicense, PlantToolsResources.Msg_EmptyLicenseServerAddress);
				Log.Error(PlantToolsResources.Msg_EmptyLicenseServerAddress);
				return;
			}
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				_licMng.ReturnBorrowedLicense(_serverNameTextBox.Text);
				// Success is judged by the manager's state after the call, not by the call
				// returning; if a borrowed license is still in use, an SwpException is thrown.
				if (!_licMng.IsUsingBorrowedLicense)
				{
					GenericDialog.ShowInfo(57, this, PlantToolsResources.ReturnBorrowedLicense, PlantToolsResources.Msg_ReturnBorrowedLicenseSucceeded);
					Log.Info(PlantToolsResources.Msg_ReturnBorrowedLicenseSucceeded);
					base.DialogResult = DialogResult.OK;
					Close();
				}
				else
				{
					throw new SwpException(StatusCode.ProductFailedLicensesToImport, PlantToolsResources.ReturnBorrowedLicense);
				}
			}
			catch (SwpException)
			{
				throw;
			}
			catch (Exception exception)
			{
				// Any other failure restores the default cursor and reports the exception through
				// the manager's CheckLicenseMessage with a disabled status, leaving the dialog
				// open for another attempt.
				Cursor.Current = Cursors.Default;
				LicenseManager.ClearDoNotShowSoonAgainDialog();
				_licMng.CheckLicenseMessage(silent: false, ProductStatus.Disabled, IsNotUsingBorrowedLicense: false, IsBorrowedLicenseInValid: false, UseNetworkLicenseException: false, exception, null, StatusCode.ProductFailedLicensesToImport);
			}
		}

		private void OnCancelBtn_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
	        if (disposing)
	        {
	            components?.Dispose();
	        }
	        base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			_cancelBtn = new System.Windows.Forms.Button();
			_returnBorrowedLicenseBtn = new System.Windows.Forms.Button();
			_serverNameTextBox = new System.Windows.Forms.TextBox();
			_serverNameLbl = new System.Windows.Forms.Label();
			tableLayoutPanel1.SuspendLayout();
			tableLayoutPanel2.SuspendLayout();
			SuspendLayout();
			tableLayoutPanel1.ColumnCount = 2;
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 4);
			tableLayoutPanel1.Controls.Add(_serverNameTextBox, 0, 2);
			tableLayoutPanel1.Controls.Add(_serverNameLbl, 0, 1);
			tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(15);
			tableLayoutPanel1.RowCount = 5;
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			tableLayoutPanel1.Size = new System.Drawing.Size(372, 157);
			tableLayoutPanel1.TabIndex = 0;
			tableLayoutPanel2.ColumnCount = 5;
			tableLayoutPanel1.SetColumnSpan(tableLayoutPanel2, 2);
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50f));
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20f));
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50f));
			tableLayoutPanel2.Controls.Add(_cancelBtn, 3, 0);
			tableLayoutPanel2.Controls.Add(_returnBorrowedLicenseBtn, 1, 0);
			tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel2.Location = new System.Drawing.Point(15, 111);
			tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			tableLayoutPanel2.RowCount = 1;
			tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			tableLayoutPanel2.Size = new System.Drawing.Size(342, 31);
			tableLayoutPanel2.TabIndex = 0;
			_cancelBtn.Location = new System.Drawing.Point(184, 3);
			_cancelBtn.Name = "_cancelBtn";
			_cancelBtn.Size = new System.Drawing.Size(136, 23);
			_cancelBtn.TabIndex = 2;
			_cancelBtn.Text = "Cancel";
			_cancelBtn.UseVisualStyleBackColor = true;
			_cancelBtn.Click += new System.EventHandler(OnCancelBtn_Click);
			_returnBorrowedLicenseBtn.Location = new System.Drawing.Point(22, 3);
			_returnBorrowedLicenseBtn.Name = "_returnBorrowedLicenseBtn";
			_returnBorrowedLicenseBtn.Size = new System.Drawing.Size(136, 23);
			_returnBorrowedLicenseBtn.TabIndex = 1;
			_returnBorrowedLicenseBtn.Text = "Return borrowed license";
			_returnBorrowedLicenseBtn.UseVisualStyleBackColor = true;
			_returnBorrowedLicenseBtn.Click += new System.EventHandler(OnReturnBorrowedLicenseBtn_Click);
			tableLayoutPanel1.SetColumnSpan(_serverNameTextBox, 2);
			_serverNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			_serverNameTextBox.Location = new System.Drawing.Point(18, 44);
			_serverNameTextBox.Name = "_serverNameTextBox";
			_serverNameTextBox.Size = new System.Drawing.Size(336, 20);
			_serverNameTextBox.TabIndex = 2;
			_serverNameLbl.AutoSize = true;
			tableLayoutPanel1.SetColumnSpan(_serverNameLbl, 2);
			_serverNameLbl.Dock = System.Windows.Forms.DockStyle.Fill;
			_serverNameLbl.Location = new System.Drawing.Point(18, 25);
			_serverNameLbl.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			_serverNameLbl.Name = "_serverNameLbl";
			_serverNameLbl.Size = new System.Drawing.Size(336, 13);
			_serverNameLbl.TabIndex = 1;
			_serverNameLbl.Text = "License server name:";
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(372, 157);
			base.Controls.Add(tableLayoutPanel1);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ReturnBorrowedLicenseForm";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Return borrowed license";
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			tableLayoutPanel2.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
