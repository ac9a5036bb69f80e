/*
 * Builds and runs a fixed-size dialog window. The constructor stacks rows into a two-column table
 * in a fixed order: icon and bold main instruction, content, task radio buttons, a details toggle
 * with its text box, the verification box, the skip-reminder list, the footer, and a bottom row
 * with the dialog id link, an optional copy button and the standard buttons. After the dialog
 * closes, callers read the user's choices from VerificationChecked, SelectedTaskIndex and
 * SelectedSkipReminderFlag. F1 and the id link open the dialog's help page, and Ctrl+C or the copy
 * button put the dialog text on the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The window of a <see cref="GenericDialog"/>: title, icon, main instruction, content,
    /// optional task choices (radio buttons), expandable details, a verification ("do not show
    /// again") box, a skip-reminder choice, a footer, the dialog id with help and copy, and the
    /// standard buttons. Content, details and task lists take '|' as line separator.
    /// </summary>
    public class GenericDialogForm : Form
    {
        #region Constants

        /// <summary>First dialog id of the ids that files number relative to it.</summary>
        public const int BaseIdForThisFile = 1500;

        /// <summary>
        /// Fixed width of the content table when the caller passes no positive width.
        /// </summary>
        private const int DefaultWidth = 460;
        private const int IconSize = 32;
        /// <summary>
        /// Texts passed in as content, details, footer and task lists use this character where a
        /// line break belongs.
        /// </summary>
        private const char LineSeparator = '|';

        #endregion

        #region Fields

        /// <summary>
        /// Fetches the logger on each access rather than caching it in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        private readonly int _dialogId;
        private readonly string _mainInstruction;
        private readonly string _content;
        private readonly string _expandedInfo;
        private readonly bool _enableDetailToClipboard;
        /// <summary>
        /// Caller-supplied button texts; may be null, and GetButtonText treats a null map or an
        /// empty text as not set.
        /// </summary>
        private readonly Dictionary<GenericDialogButtonKey, string> _buttonText;
        /// <summary>
        /// Radio buttons in the order of the task list, so that a list index equals the task index
        /// returned by SelectedTaskIndex.
        /// </summary>
        private readonly List<RadioButton> _taskButtons = new List<RadioButton>();
        /// <summary>
        /// Bottom-row buttons in the order GetStandardButtons lists them, which is their
        /// left-to-right order on screen.
        /// </summary>
        private readonly List<Button> _buttons = new List<Button>();
        private readonly TableLayoutPanel _layout;
        private CheckBox _verificationCheckBox;
        private ComboBox _skipReminderComboBox;
        private TextBox _detailsTextBox;
        /// <summary>
        /// The button chosen as CancelButton, kept so that the Shown handler can focus it.
        /// </summary>
        private Button _cancelButton;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the dialog. <paramref name="width"/> below 1 keeps the default width.
        /// </summary>
        public GenericDialogForm(int dialogId, string title, string mainInstruction, string content,
            GenericDialogButtons buttons, GenericDialogIcons icon, string expandedInfo = null, string footerText = null,
            GenericDialogIcons footerIcon = GenericDialogIcons.Undefined, bool verificationChecked = false, string verificationText = null,
            int detailsSection = 0, string detailsText = null, int reminderId = 0, bool enableDetailToClipboard = true,
            int width = -1, bool enableCopyButton = false, Icon formIcon = null, Image formImage = null,
            SkipReminderFlagDefinition.SkipReminderFlag skipReminderFlags = SkipReminderFlagDefinition.SkipReminderFlag.None,
            bool hideSettingsButton = false, Dictionary<GenericDialogButtonKey, string> buttonText = null, string controlName = null,
            string taskButtons = null, int defaultTaskButton = 0, bool expandedInfoExpanded = false, bool showDoNotShowAgain = false)
        {
            _dialogId = dialogId;
            _mainInstruction = mainInstruction;
            _content = content;
            // An empty expandedInfo falls back to detailsText, so either argument can fill the
            // details area and the copied text.
            _expandedInfo = string.IsNullOrEmpty(expandedInfo) ? detailsText : expandedInfo;
            _enableDetailToClipboard = enableDetailToClipboard;
            _buttonText = buttonText;
            Buttons = buttons;
            ShowDoNotShowAgain = showDoNotShowAgain;

            Name = string.IsNullOrEmpty(controlName) ? nameof(GenericDialogForm) : controlName;
            // Title fallback chain: the given title, then GenericDialog.OverallTitle, then
            // LogHelper.LocalizedModuleName, then the application name from the resources.
            Text = !string.IsNullOrEmpty(title) ? title : (GenericDialog.OverallTitle ?? LogHelper.LocalizedModuleName ?? PlantToolsResources.ApplicationName);
            Icon = formIcon ?? GenericDialog.FormIcon ?? LogHelper.LocalizedModuleIcon;
            // The title-bar icon is shown only when one of the three sources produced an icon.
            ShowIcon = Icon != null;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // With GrowAndShrink the form takes its size from the table, whose width is pinned
            // below.
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            KeyPreview = true;

            // With the default width the text column works out to 460 − 32 − 40 = 388 pixels, the
            // wrap width of labels and radio buttons.
            int dialogWidth = width > 0 ? width : DefaultWidth;
            // Equal minimum and maximum widths fix the table's width; a height of 0 leaves the
            // height free, so rows grow downward.
            _layout = new TableLayoutPanel
            {
                ColumnCount = 2,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Padding = new Padding(10),
                MaximumSize = new Size(dialogWidth, 0),
                MinimumSize = new Size(dialogWidth, 0),
            };
            // Column 0 holds the 32-pixel icon plus 12 pixels of spacing; column 1 takes the rest.
            _layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, IconSize + 12));
            _layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            int textWidth = dialogWidth - IconSize - 40;

            // A caller-supplied image takes the place of the system icon. GetSysIcon returns null
            // for None, Undefined and unmapped icons, and the picture box is then hidden.
            Image mainImage = formImage ?? GetSysIcon(icon, IconSize);
            var iconBox = new PictureBox { Image = mainImage, Size = new Size(IconSize, IconSize), SizeMode = PictureBoxSizeMode.Zoom, Visible = mainImage != null };
            // The instruction label uses the form font, made 2 points larger and bold.
            var instructionLabel = new Label
            {
                Name = "MainInstruction",
                Text = mainInstruction ?? string.Empty,
                AutoSize = true,
                MaximumSize = new Size(textWidth, 0),
                Font = new Font(Font.FontFamily, Font.Size + 2, FontStyle.Bold),
            };
            _layout.Controls.Add(iconBox, 0, 0);
            _layout.Controls.Add(instructionLabel, 1, 0);
            // AddRow treats RowCount as the index of the next free row, so this starts appending
            // below the instruction row. The order of the calls below is the top-to-bottom order
            // on screen.
            _layout.RowCount = 1;
            if (!string.IsNullOrEmpty(content))
            {
                AddRow(new Label { Name = "Content", Text = ToLines(content), AutoSize = true, MaximumSize = new Size(textWidth, 0) });
            }

            AddTaskButtons(taskButtons, defaultTaskButton, textWidth);
            AddDetails(expandedInfoExpanded, textWidth);

            // The verification box appears when it has a text, is pre-checked, or the
            // do-not-show-again option is set. Without its own text it uses the
            // VerificationCheckbox button text, or the built-in English sentence.
            if (!string.IsNullOrEmpty(verificationText) || verificationChecked || ShowDoNotShowAgain)
            {
                _verificationCheckBox = new CheckBox
                {
                    Name = "Verification",
                    Text = verificationText ?? GetButtonText(GenericDialogButtonKey.VerificationCheckbox, "Do not show this message again"),
                    Checked = verificationChecked,
                    AutoSize = true,
                };
                AddRow(_verificationCheckBox);
            }

            // Adds nothing when the flags are None.
            AddSkipReminder(skipReminderFlags);

            if (!string.IsNullOrEmpty(footerText))
            {
                var footer = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Name = "Footer" };
                // The footer icon is 16 pixels; Undefined or None yields no image and only the
                // label is shown.
                Image footerImage = GetSysIcon(footerIcon, 16);
                if (footerImage != null)
                {
                    footer.Controls.Add(new PictureBox { Image = footerImage, Size = footerImage.Size });
                }
                // The footer label wraps 24 pixels narrower than the other text, leaving room for
                // the 16-pixel footer icon beside it.
                footer.Controls.Add(new Label { Text = ToLines(footerText), AutoSize = true, MaximumSize = new Size(textWidth - 24, 0) });
                AddRow(footer);
            }

            // Must run after every other row, because the button row is appended as the last table
            // row.
            AddButtonRow(buttons, enableCopyButton, hideSettingsButton);
            // The table is attached to the form only after all rows exist.
            Controls.Add(_layout);
            // KeyPreview set above lets this handler see F1 and Ctrl+C before the focused control
            // does.
            KeyDown += OnKeyDown;
            // FocusCancelButton is read when the form is first shown, so it must be set after
            // construction and before showing. Otherwise the default focus is left as it is.
            Shown += (sender, args) => { if (FocusCancelButton && _cancelButton != null) { _cancelButton.Focus(); } };
        }

        #endregion

        #region Properties

        /// <summary>The dialog id shown in the bottom row.</summary>
        public int DialogId => _dialogId;

        /// <summary>The standard buttons of the dialog.</summary>
        public GenericDialogButtons Buttons { get; }

        /// <summary>When set before showing, the cancel (or no) button has the focus.</summary>
        public bool FocusCancelButton { get; set; }

        /// <summary>True when the dialog shows a "do not show again" box without own verification text.</summary>
        public bool ShowDoNotShowAgain { get; }

        /// <summary>The state of the verification box after closing.</summary>
        public bool VerificationChecked => _verificationCheckBox != null && _verificationCheckBox.Checked;

        /// <summary>The index of the chosen task (radio button), -1 when none or cancelled.</summary>
        public int SelectedTaskIndex
        {
            get
            {
                // Cancelling ignores any radio button the user checked.
                if (DialogResult == DialogResult.Cancel)
                {
                    return -1;
                }
                // Also returns −1 when no task was checked, for example when defaultTaskButton
                // lies outside the task list.
                return _taskButtons.FindIndex(b => b.Checked);
            }
        }

        /// <summary>The reminder period the user chose, None when none.</summary>
        public SkipReminderFlagDefinition.SkipReminderFlag SelectedSkipReminderFlag =>
            _skipReminderComboBox?.SelectedItem is SkipReminderItem item ? item.Flag : SkipReminderFlagDefinition.SkipReminderFlag.None;

        /// <summary>The buttons of the bottom row, in their order.</summary>
        public IReadOnlyList<Button> DialogButtons => _buttons;

        #endregion

        #region Public static methods

        /// <summary>
        /// Formats a dialog id for display ("#01234"); <paramref name="showId"/> is set when there is an id.
        /// </summary>
        public static string FormatDialogId(int dialogId, ref bool showId)
        {
            // Example: 1234 gives "#01234", and 123456 gives "#123456" because the format pads but
            // never truncates. Zero or a negative id gives an empty string with showId false.
            showId = dialogId > 0;
            return showId ? string.Format(CultureInfo.InvariantCulture, "#{0:00000}", dialogId) : string.Empty;
        }

        /// <summary>
        /// Formats a plug-in specific dialog id ("#1327-01377").
        /// </summary>
        public static string FormatDialogId(int pluginCode, uint dialogId, out bool showId)
        {
            // Example: plug-in 1327 with dialog 1377 gives "#1327-01377"; dialog 0 gives an empty
            // string.
            showId = dialogId > 0;
            return showId ? string.Format(CultureInfo.InvariantCulture, "#{0:0000}-{1:00000}", pluginCode, dialogId) : string.Empty;
        }

        /// <summary>
        /// A resource string in the given culture; the name itself when there is none.
        /// </summary>
        public static string GetString(string name, ResourceManager resourceManager, CultureInfo culture)
        {
            try
            {
                // Returns the name itself when there is no resource manager or the culture has no
                // such entry.
                return resourceManager?.GetString(name, culture) ?? name;
            }
            catch (MissingManifestResourceException)
            {
                return name;
            }
        }

        /// <summary>
        /// Opens the help page of dialog <paramref name="dialogId"/>: <paramref name="helpPath"/>
        /// when given, else the dialog's page, which is returned in <paramref name="helpPath"/>.
        /// </summary>
        public static void ShowHelpRequested(int dialogId, ref string helpPath)
        {
            // An empty path becomes the dialog's page, for example 1234 gives
            // "Dialogs/Dialog_01234.htm", and is passed back through the ref parameter.
            if (string.IsNullOrEmpty(helpPath))
            {
                helpPath = HelpViewer.HelpViewer.GetDialogHelpPath(dialogId);
            }
            // A viewer registered on GenericDialog takes precedence over the default shell viewer.
            if (GenericDialog.HelpViewerBase != null)
            {
                GenericDialog.HelpViewerBase.ShowHelp(helpPath);
            }
            else
            {
                HelpViewer.HelpViewer.ShowHelp(helpPath);
            }
        }

        /// <summary>
        /// The system image for <paramref name="icon"/> at <paramref name="size"/> pixels; null for none.
        /// </summary>
        public static Image GetSysIcon(GenericDialogIcons icon, int size)
        {
            Icon sysIcon;
            // Several dialog icons share one system icon. None, Undefined, and any icon not listed
            // here fall to the default case and get no image.
            switch (icon)
            {
                case GenericDialogIcons.Information:
                case GenericDialogIcons.System:
                case GenericDialogIcons.Megaphone:
                    sysIcon = SystemIcons.Information;
                    break;
                case GenericDialogIcons.Question:
                case GenericDialogIcons.QuestionInfo:
                case GenericDialogIcons.WhatSHelpBlue:
                    sysIcon = SystemIcons.Question;
                    break;
                case GenericDialogIcons.Warning:
                case GenericDialogIcons.WarningSign:
                    sysIcon = SystemIcons.Warning;
                    break;
                case GenericDialogIcons.Error:
                case GenericDialogIcons.TaskDialogIconShieldErrorRedBar:
                    sysIcon = SystemIcons.Error;
                    break;
                case GenericDialogIcons.Shield:
                    sysIcon = SystemIcons.Shield;
                    break;
                case GenericDialogIcons.Save:
                case GenericDialogIcons.Update:
                case GenericDialogIcons.AcDocUpdated:
                case GenericDialogIcons.PnIDProject:
                    sysIcon = SystemIcons.Application;
                    break;
                default:
                    return null;
            }
            // Clamping to at least 1 pixel keeps a zero or negative size from reaching the Bitmap
            // constructor. The caller receives a new bitmap each time.
            var bitmap = new Bitmap(Math.Max(1, size), Math.Max(1, size));
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.DrawIcon(sysIcon, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            }
            return bitmap;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Appends a control as a new row in the text column by default; the button row passes
        /// column 0 and is then spanned across both columns.
        /// </summary>
        private void AddRow(Control control, int column = 1)
        {
            int row = _layout.RowCount;
            _layout.RowCount = row + 1;
            _layout.Controls.Add(control, column, row);
            control.Margin = new Padding(3, 3, 3, 6);
        }

        private void AddTaskButtons(string taskButtons, int defaultTaskButton, int textWidth)
        {
            if (string.IsNullOrEmpty(taskButtons))
            {
                return;
            }
            // Every '|' starts a new task, and empty pieces are kept. "Save|Discard" gives Task0
            // and Task1, and defaultTaskButton 0 pre-checks Save.
            string[] tasks = taskButtons.Split(LineSeparator);
            for (int i = 0; i < tasks.Length; i++)
            {
                var radio = new RadioButton
                {
                    Name = "Task" + i,
                    Text = tasks[i].Trim(),
                    AutoSize = true,
                    MaximumSize = new Size(textWidth, 0),
                    Checked = i == defaultTaskButton,
                };
                _taskButtons.Add(radio);
                AddRow(radio);
            }
        }

        /// <summary>
        /// Does nothing without details text; otherwise adds a toggle button row and then the text
        /// box row beneath it.
        /// </summary>
        private void AddDetails(bool expanded, int textWidth)
        {
            if (string.IsNullOrEmpty(_expandedInfo))
            {
                return;
            }
            // A multiline TextBox only breaks at CR LF, so the '|' separators are first turned
            // into "\n" and then into Environment.NewLine.
            _detailsTextBox = new TextBox
            {
                Name = "Details",
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Text = ToLines(_expandedInfo).Replace("\n", Environment.NewLine),
                Size = new Size(textWidth, 100),
                Visible = expanded,
            };
            var toggle = new Button { Name = "DetailsButton", Text = PlantToolsResources.Details, AutoSize = true };
            // Each click flips the visibility; the starting state comes from expandedInfoExpanded.
            toggle.Click += (sender, args) => _detailsTextBox.Visible = !_detailsTextBox.Visible;
            AddRow(toggle);
            AddRow(_detailsTextBox);
        }

        private void AddSkipReminder(SkipReminderFlagDefinition.SkipReminderFlag flags)
        {
            if (flags == SkipReminderFlagDefinition.SkipReminderFlag.None)
            {
                return;
            }
            _skipReminderComboBox = new ComboBox { Name = "SkipReminder", DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
            // The first entry, None ("Remind me again"), is always present and is selected below,
            // so SelectedSkipReminderFlag stays None unless the user picks another entry.
            _skipReminderComboBox.Items.Add(new SkipReminderItem(SkipReminderFlagDefinition.SkipReminderFlag.None));
            // Adds an entry for each flag value set in the given flags, in the order
            // Enum.GetValues returns them.
            foreach (SkipReminderFlagDefinition.SkipReminderFlag flag in Enum.GetValues(typeof(SkipReminderFlagDefinition.SkipReminderFlag)))
            {
                if (flag != SkipReminderFlagDefinition.SkipReminderFlag.None && flags.HasFlag(flag))
                {
                    _skipReminderComboBox.Items.Add(new SkipReminderItem(flag));
                }
            }
            _skipReminderComboBox.SelectedIndex = 0;
            AddRow(_skipReminderComboBox);
        }

        private void AddButtonRow(GenericDialogButtons buttons, bool enableCopyButton, bool hideSettingsButton)
        {
            var bottom = new TableLayoutPanel { ColumnCount = 2, RowCount = 1, AutoSize = true, Dock = DockStyle.Fill };
            bottom.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            bottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            var info = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            // Must be initialised because FormatDialogId takes it by ref.
            bool showId = false;
            string idText = FormatDialogId(_dialogId, ref showId);
            if (showId)
            {
                // The id is shown only for positive ids; clicking it opens the dialog's help page
                // as F1 does.
                var idLink = new LinkLabel { Name = "DialogId", Text = idText, AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
                idLink.LinkClicked += (sender, args) => OnHelp();
                info.Controls.Add(idLink);
            }
            if (enableCopyButton)
            {
                var copy = new Button { Name = "CopyButton", Text = "Copy", AutoSize = true };
                copy.Click += (sender, args) => CopyToClipboard();
                info.Controls.Add(copy);
            }
            bottom.Controls.Add(info, 0, 0);

            var flow = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill, WrapContents = false };
            var standard = GetStandardButtons(buttons);
            // The flow panel runs right to left, so adding the last button first places it at the
            // right edge. For OKCancel, Cancel is added first (rightmost) and OK goes to its left,
            // while Insert(0) keeps _buttons in list order.
            for (int i = standard.Count - 1; i >= 0; i--)
            {
                var (key, result, text) = standard[i];
                // A text set for the button's own key wins. Otherwise the text for Button1 plus
                // the button's position applies, so for YesNoCancel the No button can be
                // relabelled through Button2.
                string customText = GetButtonText(key, null) ?? GetButtonText(GenericDialogButtonKey.Button1 + i, null);
                var button = new Button { Name = key + "Button", Text = customText ?? text, DialogResult = result, AutoSize = true, MinimumSize = new Size(80, 0) };
                flow.Controls.Add(button);
                _buttons.Insert(0, button);
            }
            bottom.Controls.Add(flow, 1, 0);
            AddRow(bottom, 0);
            _layout.SetColumnSpan(bottom, 2);

            // Enter triggers the first button in the list: OK, Yes, Continue or Abort.
            AcceptButton = _buttons.FirstOrDefault();
            // Escape maps to the Cancel button, else the No button, else a lone button.
            // Abort_Retry_Ignore has none of these, so it gets no cancel button.
            Button cancel = _buttons.FirstOrDefault(b => b.DialogResult == DialogResult.Cancel)
                            ?? _buttons.FirstOrDefault(b => b.DialogResult == DialogResult.No)
                            ?? (_buttons.Count == 1 ? _buttons[0] : null);
            _cancelButton = cancel;
            CancelButton = cancel;
        }

        /// <summary>
        /// Returns the buttons as key, dialog result and default text, in left-to-right order.
        /// Continue closes with DialogResult.OK, and any value not listed gets a single OK button.
        /// </summary>
        private static List<(GenericDialogButtonKey, DialogResult, string)> GetStandardButtons(GenericDialogButtons buttons)
        {
            var ok = (GenericDialogButtonKey.OK, DialogResult.OK, PlantToolsResources.OKBtn);
            var cancel = (GenericDialogButtonKey.Cancel, DialogResult.Cancel, PlantToolsResources.CancelBtn);
            var yes = (GenericDialogButtonKey.Yes, DialogResult.Yes, PlantToolsResources.YesBtn);
            var no = (GenericDialogButtonKey.No, DialogResult.No, PlantToolsResources.NoBtn);
            switch (buttons)
            {
                case GenericDialogButtons.OKCancel:
                    return new List<(GenericDialogButtonKey, DialogResult, string)> { ok, cancel };
                case GenericDialogButtons.YesNo:
                    return new List<(GenericDialogButtonKey, DialogResult, string)> { yes, no };
                case GenericDialogButtons.YesNoCancel:
                    return new List<(GenericDialogButtonKey, DialogResult, string)> { yes, no, cancel };
                case GenericDialogButtons.Continue_Cancel:
                    return new List<(GenericDialogButtonKey, DialogResult, string)> { (GenericDialogButtonKey.Continue, DialogResult.OK, PlantToolsResources.ContinueBtn), cancel };
                case GenericDialogButtons.Abort_Retry_Ignore:
                    return new List<(GenericDialogButtonKey, DialogResult, string)>
                    {
                        (GenericDialogButtonKey.Abort, DialogResult.Abort, "Abort"),
                        (GenericDialogButtonKey.Retry, DialogResult.Retry, "Retry"),
                        (GenericDialogButtonKey.Ignore, DialogResult.Ignore, "Ignore"),
                    };
                default:
                    return new List<(GenericDialogButtonKey, DialogResult, string)> { ok };
            }
        }

        /// <summary>
        /// Returns defaultText when no map was given, the key is absent, or its text is empty.
        /// </summary>
        private string GetButtonText(GenericDialogButtonKey key, string defaultText)
        {
            if (_buttonText != null && _buttonText.TryGetValue(key, out string text) && !string.IsNullOrEmpty(text))
            {
                return text;
            }
            return defaultText;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Handled stops F1 from going on to the focused control.
            if (e.KeyCode == Keys.F1)
            {
                e.Handled = true;
                OnHelp();
            }
            else if (e.Control && e.KeyCode == Keys.C && _enableDetailToClipboard)
            {
                CopyToClipboard();
            }
        }

        /// <summary>
        /// Help failures are logged and not passed on, so a failing help viewer leaves the dialog
        /// open and usable.
        /// </summary>
        private void OnHelp()
        {
            try
            {
                string helpPath = null;
                ShowHelpRequested(_dialogId, ref helpPath);
            }
            catch (Exception ex)
            {
                Log.Error($"Help of dialog {_dialogId} failed", ex);
            }
        }

        /// <summary>
        /// Copies the title, the main instruction, the content and details with '|' as line breaks,
        /// and the formatted id, one per line. With no id the last line is empty.
        /// </summary>
        private void CopyToClipboard()
        {
            var text = new StringBuilder();
            text.AppendLine(Text);
            text.AppendLine(_mainInstruction);
            if (!string.IsNullOrEmpty(_content))
            {
                text.AppendLine(ToLines(_content));
            }
            if (!string.IsNullOrEmpty(_expandedInfo))
            {
                text.AppendLine(ToLines(_expandedInfo));
            }
            bool showId = false;
            text.AppendLine(FormatDialogId(_dialogId, ref showId));
            try
            {
                // Clipboard.SetText can throw when the clipboard is unavailable; that failure is
                // logged as a warning only.
                Clipboard.SetText(text.ToString());
            }
            catch (Exception ex)
            {
                Log.Warn("Copying the dialog text failed", ex);
            }
        }

        private static string ToLines(string text)
        {
            // Null passes through as null.
            return text?.Replace(LineSeparator, '\n');
        }

        #endregion

        #region Nested types

        /// <summary>One entry of the skip-reminder choice.</summary>
        private sealed class SkipReminderItem
        {
            public SkipReminderItem(SkipReminderFlagDefinition.SkipReminderFlag flag)
            {
                Flag = flag;
            }

            public SkipReminderFlagDefinition.SkipReminderFlag Flag { get; }

            /// <summary>
            /// The combo box shows each entry by its ToString. Day counts other than today come
            /// from SkipReminderFlagDefinition.AsDays.
            /// </summary>
            public override string ToString()
            {
                switch (Flag)
                {
                    case SkipReminderFlagDefinition.SkipReminderFlag.None:
                        return "Remind me again";
                    case SkipReminderFlagDefinition.SkipReminderFlag.ToSkipToday:
                        return "Do not remind me today";
                    default:
                        return string.Format(CultureInfo.CurrentCulture, "Do not remind me for {0} day(s)", SkipReminderFlagDefinition.AsDays(Flag));
                }
            }
        }

        #endregion
    }
}
