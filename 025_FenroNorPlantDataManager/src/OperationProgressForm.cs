/*
 * Borderless progress window that lists the steps of an operation in a list box. Each SetStatus
 * call adds a step, and a call marked complete starts a one-second timer that closes the form. The
 * title follows the current language through the PlantToolsLanguageChanged event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolResources;

namespace FenroNor.PlantDataManager
{
	[CLSCompliant(false)]
	public class OperationProgressForm : XtraForm
	{
		private static ILog Log
		{
			get
			{
				return PlantToolLogger.LogHelper.Log();
			}
		}
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Timer _closeTimer = null;
		private ListBoxControl _listBox;

		public OperationProgressForm()
		{
			// Removing the handler before adding it keeps a single subscription of this handler.
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;


			InitializeComponent();
			Localize();

			// The timer only exists once InitializeComponent has run, so it is set up after that
			// call.
			_closeTimer.Interval = 1000;
			_closeTimer.Tick += OnCloseTimer_Tick;

			Load += OnLoad;
		}

		private void OnLoad(object sender, EventArgs e)
		{
			CenterToParent();
		}

		/// <summary>
		/// Sets the current progress status.
		/// </summary>
		public void SetStatus(string status, bool isComplete)
		{
			// Cuts the last three characters off the previous item to drop its trailing dots. For
			// example, Loading... becomes Loading before Saving... is added.
			if (_listBox.Items.Count > 0)
			{
				var lastItem = _listBox.Items[_listBox.Items.Count - 1] as string;
				if (lastItem != null && lastItem.Length > 3)
					_listBox.Items[_listBox.Items.Count - 1] = lastItem.Substring(0, lastItem.Length - 3);
			}

			if (!isComplete)
				_listBox.Items.Add(status + "...");
			else
				_listBox.Items.Add(status);

			// Selecting the last item scrolls it into view, and Refresh repaints at once instead
			// of waiting for the message loop.
			_listBox.SelectedIndex = _listBox.Items.Count - 1;

			Refresh();

			if (isComplete)
				_closeTimer.Start();
		}



		void Localize()
		{
			Text = PlantToolsResources.ApplicationPDM_Name;
		}

		void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}

		void OnCloseTimer_Tick(object sender, EventArgs e)
		{
			// Stopping first keeps the tick from firing again while the form closes.
			_closeTimer.Stop();
			Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support. Do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			_closeTimer = new System.Windows.Forms.Timer(components);
			_listBox = new ListBoxControl();
			((ISupportInitialize)(_listBox)).BeginInit();
			SuspendLayout();
			// 
			// _listBox
			// 
			_listBox.Dock = System.Windows.Forms.DockStyle.Fill;
			_listBox.Location = new System.Drawing.Point(0, 0);
			_listBox.Margin = new System.Windows.Forms.Padding(1);
			_listBox.Name = "_listBox";
			_listBox.Size = new System.Drawing.Size(533, 264);
			_listBox.TabIndex = 0;
			// 
			// OperationProgressForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(533, 264);
			ControlBox = false;
			Controls.Add(_listBox);
			FormBorderEffect = FormBorderEffect.Shadow;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "OperationProgressForm";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "PlantDataManager";
			((ISupportInitialize)(_listBox)).EndInit();
			ResumeLayout(false);

		}
		#endregion

	}
}
