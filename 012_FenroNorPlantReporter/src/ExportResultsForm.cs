/*
 * Shows a dialog listing exported file paths, widens itself to fit the longest path, and opens a
 * file with its associated application when the user double-clicks it. The caller builds the form
 * and then passes the paths through SetFiles. The constructor subscribes to the tool-wide
 * language-changed event and applies localized texts, and the handler reapplies them whenever that
 * event fires. F1 and the title-bar help button both lead to ShowHelp, which tries the help viewer
 * first and falls back to the shell.
 */
using System.IO;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using FenroNor.PlantReporter;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using System.Linq;
namespace FenroNor.PlantReporter
{

    public class ExportResultsForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.SimpleButton m_okBtn;
        private System.Windows.Forms.TableLayoutPanel m_mainTableLayoutPanel;
        private DevExpress.XtraEditors.ListBoxControl m_exportsListBox;
        private DevExpress.XtraEditors.LabelControl m_descriptionLbl;
        private DevExpress.XtraEditors.PictureEdit m_iconPicBox;

        private static log4net.ILog Log => LogHelper.Log();

        public ExportResultsForm()
        {
            //
            // Required for Windows Form Designer support
            //
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            // Localize must run after InitializeComponent, because it writes to controls created
            // there and replaces their designer placeholder texts.
            Localize();
        }

        #region Methods
        /// <summary>
        /// Each path becomes one list item, and AddRange appends, so a second call adds to the
        /// existing items rather than replacing them.
        /// </summary>
        internal void SetFiles(string[] files)
        {
            // Items should be strings; add all items
            m_exportsListBox.Items.AddRange(files.OfType<object>().ToArray());

            // Auto-adjust width to fit all items without horizontal scrolling
            AdjustWidthToContents(files);
        }

        /// <summary>
        /// Grows the form but never shrinks it. Example: widest item 600 px, scrollbar 17 px, plus
        /// 16 gives 633; form 451 minus list 415 gives 36 px of chrome; 633 + 36 = 669, under the
        /// 1000 cap and above 451, so Width becomes 669.
        /// </summary>
        private void AdjustWidthToContents(string[] files)
        {
            // Ensure horizontal scrollbar is enabled proactively (so space for it is reserved when needed)
            m_exportsListBox.HorizontalScrollbar = true;

            // The scrollbar flag is set before this early return, so an empty or null list still
            // reserves scrollbar space.
            if (files == null || files.Length == 0)
            {
                return;
            }

            // Measure the widest item using list's font
            var font = m_exportsListBox.Font;
            int maxItemWidthPx = 0;
            foreach (var item in files)
            {
                // Null entries are measured as empty text instead of throwing.
                int width = TextRenderer.MeasureText(item ?? string.Empty, font).Width;
                if (width > maxItemWidthPx)
                {
                    maxItemWidthPx = width;
                }
            }

            // Add paddings: scrollbar width + a small buffer
            int desiredListWidth = maxItemWidthPx + SystemInformation.VerticalScrollBarWidth + 16;

            // Compute desired form width by adding current non-list width
            int nonListWidth = Width - m_exportsListBox.Width;
            // The cap only limits growth: a form already wider than 1000 px keeps its width
            // because of the outer Math.Max.
            int desiredFormWidth = Math.Max(Width, Math.Min(desiredListWidth + nonListWidth, 1000)); // cap to 1000 px

            Width = desiredFormWidth;
        }

        private void Localize()
        {
            Text = PlantToolsResources.ExportResultsFormTitle;
            m_descriptionLbl.Text = PlantToolsResources.ExportResults;
            m_okBtn.Text = PlantToolsResources.OKBtn;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
	        Localize();
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// The button is both AcceptButton and CancelButton with DialogResult Cancel, so Enter and
        /// Esc also close the dialog.
        /// </summary>
        private void OnOKBtn_Click(object sender, EventArgs e)
        {
	        Close();
        }

        private void OnExportsListBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // IndexFromPoint returns -1 when the click is not over an item, for example in empty
            // space below the last entry.
            var index = m_exportsListBox.IndexFromPoint(e.Location);
            if (index == -1)
		        return;

            var itemString = m_exportsListBox.Items[index] as string;
            if (string.IsNullOrEmpty(itemString))
		        return;

            var filePath = itemString;
	        // Paths whose file no longer exists are ignored silently.
	        if ( !File.Exists( filePath ) )
		        return;

            try
            {
                // UseShellExecute lets the operating system open the file with the application
                // registered for its type; failures are only logged.
                Process.Start(new ProcessStartInfo {FileName = filePath, UseShellExecute = true});
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
            }
        }

        private void OnExportResultsForm_HelpRequested( object sender, HelpEventArgs hlpevent)
        {
	        ShowHelp();
        }

        private void OnExportResultsForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
	        ShowHelp();
        }
        private void ShowHelp()
        {
            // The same resource string is used as the help-viewer command and, if that throws, as
            // the target handed to the shell; a failure of the fallback is swallowed.
            string helpPageCommand = PlantToolsResources.PRExportResultsForm_HelpSource;
            try
            {
                HelpViewer.ShowHelp(helpPageCommand);
            }
            catch (Exception )
            {
                //Show the resource from default browser
                try
                {
                    Process.Start(new ProcessStartInfo {FileName = helpPageCommand, UseShellExecute = true});
                }
                catch (Exception )
                {
                }
            }
        }
        #endregion


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                        components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds a 4x4 table: 15 px margin columns at both sides, the icon and the label in row 1,
        /// and the list and the OK button spanning columns 1–2 in rows 2 and 3. Row 2 takes all
        /// remaining height, so resizing only changes the list.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportResultsForm));
            this.m_okBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_descriptionLbl = new DevExpress.XtraEditors.LabelControl();
            this.m_exportsListBox = new DevExpress.XtraEditors.ListBoxControl();
            this.m_mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_iconPicBox = new DevExpress.XtraEditors.PictureEdit();
            this.m_mainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconPicBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_okBtn
            // 
            this.m_okBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_okBtn, 2);
            this.m_okBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_okBtn.Location = new System.Drawing.Point(188, 220);
            this.m_okBtn.Name = "m_okBtn";
            this.m_okBtn.Size = new System.Drawing.Size(75, 23);
            this.m_okBtn.TabIndex = 2;
            this.m_okBtn.Text = "OK";
            this.m_okBtn.Click += new System.EventHandler(this.OnOKBtn_Click);
            // 
            // m_descriptionLbl
            // 
            this.m_descriptionLbl.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_descriptionLbl.Appearance.Options.UseFont = true;
            this.m_descriptionLbl.Appearance.Options.UseTextOptions = true;
            this.m_descriptionLbl.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.m_descriptionLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.m_descriptionLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_descriptionLbl.Location = new System.Drawing.Point(56, 12);
            this.m_descriptionLbl.Name = "m_descriptionLbl";
            this.m_descriptionLbl.Size = new System.Drawing.Size(377, 32);
            this.m_descriptionLbl.TabIndex = 1;
            this.m_descriptionLbl.Text = "Description";
            // 
            // m_exportsListBox
            // 
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_exportsListBox, 2);
            this.m_exportsListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_exportsListBox.Location = new System.Drawing.Point(18, 50);
            this.m_exportsListBox.Name = "m_exportsListBox";
            this.m_exportsListBox.Size = new System.Drawing.Size(415, 164);
            this.m_exportsListBox.TabIndex = 0;
            this.m_exportsListBox.SelectionMode = System.Windows.Forms.SelectionMode.One;
            this.m_exportsListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnExportsListBox_MouseDoubleClick);
            // 
            // m_mainTableLayoutPanel
            // 
            this.m_mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_mainTableLayoutPanel.ColumnCount = 4;
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.m_mainTableLayoutPanel.Controls.Add(this.m_exportsListBox, 1, 2);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_descriptionLbl, 2, 1);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_okBtn, 1, 3);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_iconPicBox, 1, 1);
            this.m_mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_mainTableLayoutPanel.Name = "m_mainTableLayoutPanel";
            this.m_mainTableLayoutPanel.RowCount = 4;
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 9F));
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.Size = new System.Drawing.Size(451, 246);
            this.m_mainTableLayoutPanel.TabIndex = 1;
            // 
            // m_iconPicBox
            // 
            this.m_iconPicBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_iconPicBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_iconPicBox.EditValue = resources.GetObject("m_iconPicBox.EditValue");
            this.m_iconPicBox.Location = new System.Drawing.Point(18, 12);
            this.m_iconPicBox.Name = "m_iconPicBox";
            this.m_iconPicBox.Properties.AllowFocused = false;
            this.m_iconPicBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.m_iconPicBox.Properties.Appearance.Options.UseBackColor = true;
            this.m_iconPicBox.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_iconPicBox.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.m_iconPicBox.Size = new System.Drawing.Size(32, 32);
            this.m_iconPicBox.TabIndex = 5;
            // 
            // ExportResultsForm
            // 
            this.AcceptButton = this.m_okBtn;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_okBtn;
            this.ClientSize = new System.Drawing.Size(451, 246);
            this.Controls.Add(this.m_mainTableLayoutPanel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.IconOptions.ShowIcon = false;
            this.HelpButton = true;
            this.MinimumSize = new System.Drawing.Size(350, 39);
            this.Name = "ExportResultsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Results";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnExportResultsForm_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnExportResultsForm_HelpButtonClicked);
            this.m_mainTableLayoutPanel.ResumeLayout(false);
            this.m_mainTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconPicBox.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
