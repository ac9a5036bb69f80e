using FenroNor.AcPlant.Project;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using log4net;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenroNor.PlantSpecDriven
{
	/// <summary>
	/// Class UselessSymbolsForm.
	/// This is a basic dialog window used to display a list of Symbols
	/// that don't satisfy the P&ID policies.
	/// </summary>
	/// <seealso cref="DevExpress.XtraEditors.XtraForm" />
	public class UselessSymbolsForm : XtraFormWithHelpButton
	{
		#region private Fields

		/// <summary>
		/// The project part manager
		/// </summary>
		ProjectPartManager _prjPartMng;

		/// <summary>
		/// The list of useless symbols
		/// </summary>
		private List<ObjectId> _uselessSymbols;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		private DevExpress.XtraEditors.SimpleButton m_okBtn;

		private System.Windows.Forms.Label m_descLbl;

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

		private System.Windows.Forms.ListView m_listView;

		#endregion private Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="UselessSymbolsForm"/> class.
		/// </summary>
		public UselessSymbolsForm()
		{
			// attach an event listener to the static event that
			// notifies when the PlantTool language has changed.
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
			// The handler is removed before it is added, so it stays attached only once. This
			// static event keeps a reference to the form.
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;

			InitializeComponent();

			SetCurrentSkin();
			
			this.ApplySkinColors();

			Localize();

			this.Icon = PlantToolsResources.ApplicationIconPSD;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Logger object
		/// </summary>
		private static ILog Log => LogHelper.Log();

		#endregion Properties

		#region internal Methods

		/// <summary>
		/// Sets the data to be displayed in the window.
		/// </summary>
		/// <param name="prjPartMng">The project part manager.</param>
		/// <param name="uselessSymbols">The list of ObjectIds belonging to "useless" symbols</param>
		internal void SetData(ProjectPartManager prjPartMng, List<ObjectId> uselessSymbols)
		{
			// The list is displayed as given; a null or empty list leaves the view empty.
			_uselessSymbols = uselessSymbols;
			_prjPartMng = prjPartMng;
			this.UpdateList();
		}

		#endregion internal Methods

		#region private Methods

		/// <summary>
		/// Updates the list with the content of the list of useless symbols
		/// </summary>
		private void UpdateList()
		{
			m_listView.Items.Clear();

			if (_uselessSymbols == null || _uselessSymbols.Count == 0)
			{
				return;
			}

			foreach (var oid in _uselessSymbols)
			{
				var label = _prjPartMng.GetObjectDisplayName(oid);
				var itm = m_listView.Items.Add(label);
				// The ObjectId is stored in the Tag so a double-click can zoom to it without
				// another lookup.
				itm.Tag = oid;
			}
		}

		/// <summary>
		/// Localizes this instance.
		/// </summary>
		private void Localize()
		{
			m_descLbl.Text = PlantToolsResources.Label_ObsoleteSymbolForm;

			// localize form
			this.Text = PlantToolsResources.ObsoleteSymbols;
		}

		#endregion private Methods

		#region Event handling

		/// <summary>
		/// Called when [current language changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}

		/// <summary>
		/// Called when the OK button is clicked.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnOkBtn_Click(object sender, EventArgs e)
		{
			// just close the form
			Close();
		}

		/// <summary>
		/// Called when a double click is made on the list view
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnListView_DoubleClick(object sender, EventArgs e)
		{
			Localize();
			// check if an object is selected
			if (m_listView.SelectedItems.Count > 0)
			{
				try
				{
					// get the object id of the currently selected object
					var oid = (ObjectId)m_listView.SelectedItems[0].Tag;

					// let's zoom on that object, by selecting it
					ProjectUtils.ZoomToObject(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument, oid, true, true, -1, true);
				}
				catch (Exception ex)
				{
					GenericDialog.ShowError(1030, FenroNor.PlantToolResources.Resources.PlantToolsResources.ErrorText, ex.Message, ex);
					Log.Error(ex.Message, ex);
				}
			}
		}

		#endregion Event handling

		/// <summary>
		/// Sets the current skin (it can be light-gray or dark-gray)
		/// </summary>
		private void SetCurrentSkin()
		{
			try
			{
				if (this.LookAndFeel != null)
				{
					string skinName;
					// Inside AutoCAD the skin follows the AutoCAD color scheme; run as a
					// standalone exe it uses the fixed DevExpress style.
					if (!AllModuleSettings.IsInsideExe)
					{
						// uses the default skin, according to the AutoCAD color scheme
						skinName = FenroNor.ElriTor.ColorSchemeExtension.GetSkinName(AcPlant.AcadColorSchemeUtils.GetAutocadColorScheme());
					}
					else
					{
						skinName = DevExpress.LookAndFeel.SkinStyle.DevExpress;
					}
					// This sets the application-wide default look and feel, not just this form's.
					DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(skinName);
					this.Refresh();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
			}
		}
		private void OnUselessSymbolsForm_HelpButtonClicked(object sender, CancelEventArgs e)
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

		private void OnUselessSymbolsForm_HelpRequested(object sender, HelpEventArgs e)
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

		internal void ShowHelp()
		{
			try
			{
				ShowHelp(PlantToolsResources.PSDUselessSymbolsForm_HelpSource);
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
			}
		}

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
					// If the help viewer fails, the URL is opened with the shell's default
					// handler; any failure there is ignored.
					System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
				}
				catch (Exception)
				{
					// suppressed
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_okBtn = new DevExpress.XtraEditors.SimpleButton();
			this.m_descLbl = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.m_listView = new System.Windows.Forms.ListView();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_okBtn
			// 
			this.m_okBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_okBtn.Location = new System.Drawing.Point(73, 259);
			this.m_okBtn.Name = "m_okBtn";
			this.m_okBtn.Size = new System.Drawing.Size(125, 22);
			this.m_okBtn.TabIndex = 1;
			this.m_okBtn.Text = "OK";
			this.m_okBtn.Click += new System.EventHandler(this.OnOkBtn_Click);
			// 
			// m_descLbl
			// 
			this.m_descLbl.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.m_descLbl, 3);
			this.m_descLbl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_descLbl.Location = new System.Drawing.Point(3, 0);
			this.m_descLbl.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
			this.m_descLbl.Name = "m_descLbl";
			this.m_descLbl.Size = new System.Drawing.Size(266, 13);
			this.m_descLbl.TabIndex = 2;
			this.m_descLbl.Text = "The following symbols are useless:";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.m_okBtn, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.m_descLbl, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.m_listView, 0, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(272, 284);
			this.tableLayoutPanel1.TabIndex = 3;
			// 
			// m_listView
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.m_listView, 3);
			this.m_listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_listView.Location = new System.Drawing.Point(3, 21);
			this.m_listView.Name = "m_listView";
			this.m_listView.Size = new System.Drawing.Size(266, 232);
			this.m_listView.TabIndex = 3;
			this.m_listView.UseCompatibleStateImageBehavior = false;
			this.m_listView.View = System.Windows.Forms.View.List;
			this.m_listView.DoubleClick += new System.EventHandler(this.OnListView_DoubleClick);
			// 
			// UselessSymbolsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 304);
			this.Controls.Add(this.tableLayoutPanel1);
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UselessSymbolsForm";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Obsolete symbols";
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnUselessSymbolsForm_HelpButtonClicked);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnUselessSymbolsForm_HelpRequested);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion Windows Form Designer generated code
	}
}
