/*
 * Shows a modal question dialog asking how to open a drawing that is in edit mode: switch, open
 * read-only, or cancel. Callers use the static Show, which builds the form, blocks in ShowDialog
 * and returns the choice that a button handler stored in _result before closing. Texts come from
 * resources and are reapplied whenever the tool language changes. The help button and F1 both lead
 * to ShowHelp, which tries the help viewer first, then falls back to starting the URL as a
 * process, and logs or ignores any failure.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.XtraEditors;
using log4net;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.PlantSpecDrivenCommon
{
    public class DrawingOpenModeForm : XtraFormWithHelpButton
    {
        private IContainer components;
        private TableLayoutPanel _tableLayoutPanel;
        private SimpleButton _switchBtn;
        private SimpleButton _openReadOnlyBtn;
        private SimpleButton _cancelBtn;
        private Label _msgLbl;
        private TableLayoutPanel tableLayoutPanel1;
        private PictureBox _iconPicBox;

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        public enum Result
        {
            Switch,
            OpenReadonly,
            Cancel
        }

        /// <summary>
        /// Cancel is the default, so closing the dialog from the title bar, without pressing a
        /// button, reports Cancel.
        /// </summary>
        private Result _result = Result.Cancel;

        /// <summary>
        /// The constructor is private, so instances come only from Show.
        /// </summary>
        private DrawingOpenModeForm()
        {
            // Removing first keeps the handler attached once; it is removed again when the form
            // is disposed.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            // Localize runs after InitializeComponent, so the resource texts replace the
            // designer's placeholder texts.
            Localize();

            _iconPicBox.Image = SystemIcons.Question.ToBitmap();
        }

        public static Result Show(string title)
        {
            // _result is read inside the using block, before the form is disposed.
            using (var frm = new DrawingOpenModeForm { Text = title })
            {
                frm.ShowDialog();
                return frm._result;
            }
        }

        private void Localize()
        {
            _msgLbl.Text = PlantToolsResources.Msg_DocInEditModeOpenReadOnly;
            _switchBtn.Text = PlantToolsResources.Switch;
            _openReadOnlyBtn.Text = PlantToolsResources.OpenReadOnly;
            _cancelBtn.Text = PlantToolsResources.Cancel;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void OnSwitchBtn_Click(object sender, EventArgs e)
        {
            _result = Result.Switch;
            Close();
        }

        private void OnOpenReadOnlyBtn_Click(object sender, EventArgs e)
        {
            _result = Result.OpenReadonly;
            Close();
        }

        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            _result = Result.Cancel;
            Close();
        }

        private void OnDrawingOpenModeForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            try
            {
                ShowHelp();
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
            }
        }

        private void OnDrawingOpenModeForm_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                ShowHelp();
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
            }
        }

        internal void ShowHelp()
        {
            try
            {
                ShowHelp(PlantToolsResources.PSDDrawingOpenModeForm_HelpSource);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Errors from the fallback Process.Start are swallowed, so this method does not throw; the
        /// try block in ShowHelp() guards only the resource lookup.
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
                    Process.Start(url);
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The outer table has 5 columns and 4 rows. Row 0 holds the inner table, spanning all
        /// columns, with the icon and the message. Row 2 holds the three buttons in columns 1 to 3,
        /// between fixed margin columns.
        /// </summary>
        private void InitializeComponent()
        {
            this._tableLayoutPanel = new TableLayoutPanel();
            this._switchBtn = new SimpleButton();
            this._openReadOnlyBtn = new SimpleButton();
            this._cancelBtn = new SimpleButton();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this._iconPicBox = new PictureBox();
            this._msgLbl = new Label();
            this._tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this._iconPicBox)).BeginInit();
            this.SuspendLayout();
            //
            // _tableLayoutPanel
            //
            this._tableLayoutPanel.ColumnCount = 5;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 41F));
            this._tableLayoutPanel.Controls.Add(this._switchBtn, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._openReadOnlyBtn, 2, 2);
            this._tableLayoutPanel.Controls.Add(this._cancelBtn, 3, 2);
            this._tableLayoutPanel.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 4;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this._tableLayoutPanel.Size = new Size(427, 124);
            this._tableLayoutPanel.TabIndex = 0;
            //
            // _switchBtn
            //
            this._switchBtn.AutoSize = false;
            this._switchBtn.Dock = DockStyle.Fill;
            this._switchBtn.Location = new Point(23, 88);
            this._switchBtn.MinimumSize = new Size(100, 0);
            this._switchBtn.Name = "_switchBtn";
            this._switchBtn.Size = new Size(116, 23);
            this._switchBtn.TabIndex = 2;
            this._switchBtn.Text = "Switch";
            this._switchBtn.Click += new EventHandler(this.OnSwitchBtn_Click);
            //
            // _openReadOnlyBtn
            //
            this._openReadOnlyBtn.AutoSize = false;
            this._openReadOnlyBtn.Dock = DockStyle.Fill;
            this._openReadOnlyBtn.Location = new Point(145, 88);
            this._openReadOnlyBtn.MinimumSize = new Size(100, 0);
            this._openReadOnlyBtn.Name = "_openReadOnlyBtn";
            this._openReadOnlyBtn.Size = new Size(116, 23);
            this._openReadOnlyBtn.TabIndex = 3;
            this._openReadOnlyBtn.Text = "Open Read-only";
            this._openReadOnlyBtn.Click += new EventHandler(this.OnOpenReadOnlyBtn_Click);
            //
            // _cancelBtn
            //
            this._cancelBtn.AutoSize = false;
            this._cancelBtn.Dock = DockStyle.Fill;
            this._cancelBtn.Location = new Point(267, 88);
            this._cancelBtn.MinimumSize = new Size(100, 0);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new Size(116, 23);
            this._cancelBtn.TabIndex = 4;
            this._cancelBtn.Text = "Cancel";
            this._cancelBtn.Click += new EventHandler(this.OnCancelBtn_Click);
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 4;
            this._tableLayoutPanel.SetColumnSpan(this.tableLayoutPanel1, 5);
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this._iconPicBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._msgLbl, 2, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            this.tableLayoutPanel1.Size = new Size(427, 75);
            this.tableLayoutPanel1.TabIndex = 5;
            //
            // _iconPicBox
            //
            this._iconPicBox.Dock = DockStyle.Fill;
            this._iconPicBox.Location = new Point(23, 8);
            this._iconPicBox.Name = "_iconPicBox";
            this._iconPicBox.Padding = new Padding(0, 10, 0, 0);
            this._iconPicBox.Size = new Size(44, 59);
            this._iconPicBox.TabIndex = 5;
            this._iconPicBox.TabStop = false;
            //
            // _msgLbl
            //
            this._msgLbl.AutoSize = true;
            this._msgLbl.Dock = DockStyle.Fill;
            this._msgLbl.Location = new Point(73, 5);
            this._msgLbl.Name = "_msgLbl";
            this._msgLbl.Size = new Size(331, 65);
            this._msgLbl.TabIndex = 0;
            this._msgLbl.Text = "Message";
            this._msgLbl.TextAlign = ContentAlignment.MiddleLeft;
            //
            // DrawingOpenModeForm
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(427, 124);
            this.Controls.Add(this._tableLayoutPanel);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DrawingOpenModeForm";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "PlantSpecDriven";
            this.HelpButtonClicked += new CancelEventHandler(this.OnDrawingOpenModeForm_HelpButtonClicked);
            this.HelpRequested += new HelpEventHandler(this.OnDrawingOpenModeForm_HelpRequested);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)(this._iconPicBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
