/*
 * Shows a progress window made of DevExpress controls stacked in one column: a header and
 * description info panel, a comment label, a progress bar, a message label and an optional Cancel
 * button. A caller constructs it, sets texts and range through properties, shows it with Show or
 * ShowAsModeless, advances it with UpdateProgress or PerformStep and ends with StopProgressBar.
 * Each text setter hides its label when the value is null or whitespace, and most setters reassert
 * TopMost and call Update so the change paints at once. The static title, icon and width settings
 * are shared by every instance. Cancelling sets a flag that running work polls and raises an
 * event.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using DevExpress.XtraEditors.Repository;
using log4net;
using System.Windows.Forms;
using System.Drawing;

namespace FenroNor.DevExpressUtils
{
    public class ProgressDialog : Form
    {
        private string _title;
        private string _headerText;
        private string _descriptionText;
        private string _commentText;
        private string _messageText;

        /// <summary>
        /// Shared by all instances; the constructor overwrites _progressCtrlColor each time a
        /// dialog is created.
        /// </summary>
        private static string _overallTitle = null;
        private static Icon _overallIcon = null;
        private static int _maxFormWidth = 400;
        private static Color _progressCtrlColor = Color.Empty;

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Volatile so that a thread other than the UI thread reading IsCancelRequested sees the
        /// click handler's write.
        /// </summary>
        private volatile bool _cancelRequested = false;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.ProgressBarControl _progressBar;
        private TableLayoutPanel _lpInfo;
        private DevExpress.XtraEditors.LabelControl _description;
        private DevExpress.XtraEditors.LabelControl _header;
        private DevExpress.XtraEditors.LabelControl _comment;
        private DevExpress.XtraEditors.LabelControl _message;
        private DevExpress.XtraEditors.SimpleButton _cancelButton;

        public ProgressDialog(
            string header = null,
            string description = null,
            string progressComment = null,
            string progressMessage = null,
            int maximum = 100,
            bool showPercentage = true)
        {
            // Must run first, because every property setter below touches controls created here.
            InitializeComponent();

            // FormIcon returns the stored static icon, which stays null until FormIcon is
            // assigned.
            Icon = FormIcon;

            // With no OverallTitle, Text is still the designer value "ResXX:ProgressDialog", so
            // _title becomes "ProgressDialog". The next line then replaces the caption with the
            // application name while _title keeps "ProgressDialog".
            Title = null;  //Set Form title with default

            Text = PlantToolsResources.ApplicationName;

            // Header and Description are set before Comment and Message, but each setter only
            // reads its own field and the info panel state.
            Header = header;
            Description = description;
            Comment = progressComment;
            Message = progressMessage;

            // Minimum is set before Maximum and Value so the designer range of 11 to 99 and value
            // 55 are fully replaced.
            Step = 1;
            Minimum = 0;
            Maximum = maximum;
            Value = 0;
            ShowPercentage = showPercentage;

            // Width is capped by MaxFormWidth as read now and height is unbounded, so with
            // AutoSize long wrapped text grows the form downward. Later changes to MaxFormWidth do
            // not affect this dialog.
            MaximumSize = new Size(MaxFormWidth, int.MaxValue);

            // Using one colour for start and end gives a solid fill; the default and XP themes are
            // switched off so these colours are drawn.
            _progressCtrlColor = Color.FromArgb(255, 0, 120, 215);
            _progressBar.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            _progressBar.Properties.LookAndFeel.UseWindowsXPTheme = false;
            _progressBar.Properties.EndColor = _progressCtrlColor;
            _progressBar.Properties.StartColor = _progressCtrlColor;

            _cancelButton.Text = PlantToolsResources.Cancel;
            // Hidden until a caller sets AllowCancel.
            _cancelButton.Visible = false;
        }

        public static string OverallTitle
        {
            get => _overallTitle;
            set => _overallTitle = value;
        }

        public static Icon FormIcon
        {
            get => _overallIcon;
            // Only the setter applies the fallback: assigning null stores the module icon when
            // there is one.
            set => _overallIcon = GetDialogIcon(value);
        }

        public static int MaxFormWidth
        {
            get => _maxFormWidth;
            set => _maxFormWidth = value;
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;

                // Blank titles fall back first to OverallTitle, then to the current caption with
                // the "ResXX:" prefix removed.
                if (string.IsNullOrWhiteSpace(_title))
                {
                    if (string.IsNullOrWhiteSpace(_overallTitle))
                    {
                        _title = Text.Replace("ResXX:", string.Empty);
                    }
                    else
                    {
                        _title = _overallTitle;
                    }
                }

                // GetDialogTitle changes the title only if it is still blank. For example, a
                // caption of exactly "ResXX:" becomes the module name or the application name.
                Text = GetDialogTitle(_title);

                TopMost = true;
                Update();
            }
        }

        /// <summary>
        /// Returns the given title when there is one, otherwise the localized module name when
        /// there is one, otherwise the application name.
        /// </summary>
        private static string GetDialogTitle(string title = null)
        {
            if (!string.IsNullOrWhiteSpace(title))
            {
                return title;
            }

            title = PlantToolsResources.ApplicationName;

            string moduleName = LogHelper.LocalizedModuleName;
            if (!string.IsNullOrWhiteSpace(moduleName))
            {
                title = moduleName;
            }

            return title;
        }

        /// <summary>
        /// Returns the given icon, else the localized module icon, else null.
        /// </summary>
        private static Icon GetDialogIcon(Icon icon = null)
        {
            if (icon == null)
            {
                var xtraIcon = LogHelper.LocalizedModuleIcon;
                if (xtraIcon != null)
                {
                    icon = xtraIcon;
                }
            }

            return icon;
        }

        public string Header
        {
            get { return _headerText; }
            set 
            {
                _headerText = value;

                // The label text is only assigned when non-blank, so a hidden label keeps its
                // earlier text.
                bool isVisible = false;
                if (!string.IsNullOrWhiteSpace(_headerText))
                {
                    isVisible = true;
                    _header.Text = _headerText;
                }

                // Runs after _headerText is stored, because ShowInfoPanel reads it.
                ShowInfoPanel();
                _header.Visible = isVisible;

                _header.Update();
            }
        }

        public string Description
        {
            get { return _descriptionText; }
            set 
            { 
                _descriptionText = value;

                bool isVisible = false;
                if (!string.IsNullOrWhiteSpace(_descriptionText))
                {
                    isVisible = true;
                    _description.Text = _descriptionText;
                }

                ShowInfoPanel();
                _description.Visible = isVisible;

                _description.Update();
            }
        }

        /// <summary>
        /// The panel shows when either header or description is non-blank. For example, header
        /// "Import" with a null description shows the panel with only the header label.
        /// </summary>
        private void ShowInfoPanel()
        {
            bool isVisible = false;
            if (!string.IsNullOrWhiteSpace(_headerText) ||
                !string.IsNullOrWhiteSpace(_descriptionText))
            {
                isVisible = true;
            }
            _lpInfo.Visible = isVisible;

            _lpInfo.Update();

            TopMost = true;
        }

        public string Comment
        {
            get { return _commentText; }
            set 
            {
                _commentText = value;

                // Unlike Header and Description, this label sits outside the info panel, so the
                // panel is not re-evaluated.
                bool isVisible = false;
                if (!string.IsNullOrWhiteSpace(_commentText))
                {
                    isVisible = true;
                    _comment.Text = _commentText;
                }

                _comment.Visible = isVisible;

                _comment.Update();

                TopMost = true;
            }
        }

        public string Message
        {
            get { return _messageText; }
            set 
            {
                _messageText = value;

                bool isVisible = false;
                if (!string.IsNullOrWhiteSpace(_messageText))
                {
                    isVisible = true;
                    _message.Text = _messageText;
                }

                _message.Visible = isVisible;

                _message.Update();

                TopMost = true;
            }
        }

        #region IProgressDialog implementation

        /// <summary>
        /// The range values pass straight to the progress bar with no checks here.
        /// </summary>
        public int Maximum
        {
            get { return _progressBar.Properties.Maximum; }
            set { _progressBar.Properties.Maximum = value; }
        }

        public int Minimum
        {
            get { return _progressBar.Properties.Minimum; }
            set { _progressBar.Properties.Minimum = value; }
        }

        public int Step
        {
            get { return _progressBar.Properties.Step; }
            set 
            { 
                _progressBar.Properties.Step = value;
                TopMost = true;
            }
        }

        /// <summary>
        /// The setter always stores an int, which the getter unboxes.
        /// </summary>
        public int Value
        {
            // ReSharper disable once PossibleInvalidCastException
            get { return (int)_progressBar.EditValue; }
            set
            {
                _progressBar.EditValue = value;
                _progressBar.Update();
                TopMost = true;
            }
        }

        public bool ShowPercentage
        {
            get { return _progressBar.Properties.ShowTitle; }
            set { _progressBar.Properties.ShowTitle = value; }
        }

        /// <summary>
        /// Sets an absolute position. A blank message leaves the current message shown rather than
        /// hiding it, unlike assigning Message directly.
        /// </summary>
        public void UpdateProgress(int value, string progressMessage = null)
        {
            Value = value;
            if (!string.IsNullOrWhiteSpace(progressMessage))
            {
                Message = progressMessage;
            }

            TopMost = true;
        }

        /// <summary>
        /// Advances by Step, 1 by default, so with Maximum 100 a hundred calls fill the bar. A call
        /// with no arguments binds to this overload.
        /// </summary>
        public void UpdateProgress(string progressMessage = null)
        {
            PerformStep();

            if (!string.IsNullOrWhiteSpace(progressMessage))
            {
                Message = progressMessage;
            }

            TopMost = true;
        }

        public void PerformStep()
        {
            TopMost = true;
            _progressBar.PerformStep();
            _progressBar.Update();
        }

        /// <summary>
        /// Fills the bar before closing. A form shown modelessly is disposed by Close, so this
        /// instance cannot be shown again.
        /// </summary>
        public void StopProgressBar()
        {
            Value = Maximum;
            Close();
        }

        /// <summary>
        /// Controls only visibility. After a cancel click the button stays disabled even if it is
        /// shown again.
        /// </summary>
        public bool AllowCancel
        {
            get
            {
                return _cancelButton.Visible;
            }
            set
            {
                _cancelButton.Visible = value;
                _cancelButton.Update();
                TopMost = true;
            }
        }

        /// <summary>
        /// Never reset, so once set it stays true for this dialog.
        /// </summary>
        public bool IsCancelRequested => _cancelRequested;
        

        /// <summary>
        /// Raised when the user clicks Cancel. Long-running work can subscribe to this.
        /// </summary>
        public event EventHandler CancelRequested;

        /// <summary>
        /// In single-thread (UI-thread) scenarios, call this from your loops to let the UI update
        /// and check if the user wants to cancel.
        /// </summary>
        public bool PumpEventsAndCheckCancel()
        {
            // allow paint/clicks to be processed
            Application.DoEvents();

            // DoEvents may run OnCancelButton_Click, so the flag read here can already reflect a
            // click made during this call.
            return _cancelRequested;
        }

        /// <summary>
        /// Optional hook to confirm the cancel with the user. When not set, cancelling is not confirmed.
        /// </summary>
        public Func<bool> ConfirmCancel { get; set; }

        #endregion

        /// <summary>
        /// Handles Cancel button click: confirms (optional), disables the button, and raises event.
        /// </summary>
        private void OnCancelButton_Click(object sender, EventArgs e)
        {
            // A hook returning false aborts the cancel and leaves the flag false and the button
            // enabled.
            if (ConfirmCancel != null && !ConfirmCancel())
                return;

            // Set before the event is raised, so handlers already see IsCancelRequested as true.
            _cancelRequested = true;

            // Update UI
            _cancelButton.Enabled = false;
            // Going through the Message setter makes the message label visible.
            Message = PlantToolsResources.CancelProcessingText;

            // Notify subscribers
            try
            {
                // A handler exception is logged rather than thrown into the UI event loop.
                // Handlers after the failing one in the invocation list are not called.
                CancelRequested?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error("[ProgressDialog] - CancelRequested handler failed", ex);
            }
        }

        /// <summary>
        /// Without an owner, the dialog is centred on the screen or positioned by
        /// CommonUiUtils.CenterToCursor. With an owner, StartPosition is set to CenterParent.
        /// Refresh then paints every child control immediately.
        /// </summary>
        public void Show(IWin32Window owner = null, bool showCenterScreen = false)
        {
            if (owner == null)
            {
                if (showCenterScreen)
                {
                    StartPosition = FormStartPosition.CenterScreen;
                }
                else
                {
                    CommonUiUtils.CenterToCursor(this);
                }

                base.Show();
            }
            else
            {
                StartPosition = FormStartPosition.CenterParent;
                base.Show(owner);
            }

            Refresh();
        }

        /// <summary>
        /// Wraps a raw window handle in a NativeWindow so it can act as the IWin32Window owner
        /// passed to Show.
        /// </summary>
        public void ShowAsModeless(IntPtr owner)
        {
            NativeWindow window = new NativeWindow();
            window.AssignHandle(owner);

            Show(window);
        }

        private void OnProgressDialog_SizeChanged(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid rows are info panel 0, comment 1, progress bar 2, message 3 and cancel 4,
        /// whatever order the controls are added in. The design-time texts and range values set
        /// here are overwritten by the constructor. The form's "ResXX:" caption is read by the
        /// Title fallback.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this._lpInfo = new TableLayoutPanel();
            this._description = new DevExpress.XtraEditors.LabelControl();
            this._header = new DevExpress.XtraEditors.LabelControl();
            this._progressBar = new DevExpress.XtraEditors.ProgressBarControl();
            this._comment = new DevExpress.XtraEditors.LabelControl();
            this._message = new DevExpress.XtraEditors.LabelControl();
            this._cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.tableLayoutPanel1.SuspendLayout();
            this._lpInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._progressBar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._lpInfo, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._progressBar, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._comment, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._message, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this._cancelButton, 0, 4);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(484, 161);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // _lpInfo
            // 
            this._lpInfo.AutoSize = true;
            this._lpInfo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._lpInfo.BackColor = SystemColors.Window;
            this._lpInfo.ColumnCount = 1;
            this._lpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._lpInfo.Controls.Add(this._description, 0, 1);
            this._lpInfo.Controls.Add(this._header, 0, 0);
            this._lpInfo.Dock = DockStyle.Fill;
            this._lpInfo.ForeColor = SystemColors.WindowText;
            this._lpInfo.Location = new Point(0, 0);
            this._lpInfo.Margin = new Padding(0);
            this._lpInfo.Name = "_lpInfo";
            this._lpInfo.Padding = new Padding(10);
            this._lpInfo.RowCount = 2;
            this._lpInfo.RowStyles.Add(new RowStyle());
            this._lpInfo.RowStyles.Add(new RowStyle());
            this._lpInfo.Size = new Size(484, 76);
            this._lpInfo.TabIndex = 2;
            // 
            // _description
            // 
            this._description.AllowHtmlString = true;
            this._description.Appearance.Options.UseTextOptions = true;
            this._description.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._description.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._description.Dock = DockStyle.Fill;
            this._description.Location = new Point(10, 43);
            this._description.Margin = new Padding(0, 10, 0, 10);
            this._description.Name = "_description";
            this._description.Padding = new Padding(10, 0, 0, 0);
            this._description.Size = new Size(464, 13);
            this._description.TabIndex = 3;
            this._description.Text = "ResXX:Description";
            this._description.UseMnemonic = false;
            // 
            // _header
            // 
            this._header.AllowHtmlString = true;
            this._header.Appearance.Font = new Font("Tahoma", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._header.Appearance.ForeColor = Color.RoyalBlue;
            this._header.Appearance.Options.UseFont = true;
            this._header.Appearance.Options.UseForeColor = true;
            this._header.Appearance.Options.UseTextOptions = true;
            this._header.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._header.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._header.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._header.Dock = DockStyle.Fill;
            this._header.Location = new Point(13, 10);
            this._header.Margin = new Padding(3, 0, 10, 0);
            this._header.Name = "_header";
            this._header.Size = new Size(451, 23);
            this._header.TabIndex = 2;
            this._header.Text = "ResXX:Header";
            this._header.UseMnemonic = false;
            // 
            // _progressBar
            // 
            this._progressBar.Dock = DockStyle.Fill;
            this._progressBar.EditValue = 55;
            this._progressBar.Location = new Point(9, 109);
            this._progressBar.Margin = new Padding(9, 10, 9, 10);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
            this._progressBar.Properties.Maximum = 99;
            this._progressBar.Properties.Minimum = 11;
            this._progressBar.Properties.ShowTitle = true;
            this._progressBar.Size = new Size(466, 18);
            this._progressBar.TabIndex = 1;
            // 
            // _comment
            // 
            this._comment.AllowHtmlString = true;
            this._comment.Appearance.Options.UseTextOptions = true;
            this._comment.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._comment.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._comment.Dock = DockStyle.Fill;
            this._comment.Location = new Point(10, 86);
            this._comment.Margin = new Padding(10, 10, 10, 0);
            this._comment.Name = "_comment";
            this._comment.Size = new Size(464, 13);
            this._comment.TabIndex = 3;
            this._comment.Text = "ResXX:Comment";
            this._comment.UseMnemonic = false;
            // 
            // _message
            // 
            this._message.AllowHtmlString = true;
            this._message.Appearance.Options.UseTextOptions = true;
            this._message.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._message.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._message.Dock = DockStyle.Fill;
            this._message.Location = new Point(10, 137);
            this._message.Margin = new Padding(10, 0, 10, 10);
            this._message.Name = "_message";
            this._message.Size = new Size(464, 14);
            this._message.TabIndex = 4;
            this._message.Text = "ResXX:Message";
            this._message.UseMnemonic = false;
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = AnchorStyles.Right;
            this._cancelButton.Location = new Point(401, 137);
            this._cancelButton.Margin = new Padding(10, 6, 10, 10);
            this._cancelButton.MinimumSize = new Size(75, 23);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new Size(75, 23);
            this._cancelButton.TabIndex = 5;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.Visible = false;
            this._cancelButton.Click += new EventHandler(this.OnCancelButton_Click);
            // 
            // ProgressDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ClientSize = new Size(484, 161);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ResXX:ProgressDialog";
            this.TopMost = true;
            this.SizeChanged += new EventHandler(this.OnProgressDialog_SizeChanged);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this._lpInfo.ResumeLayout(false);
            this._lpInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._progressBar.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
