/*
 * Shows the message dialogs of every module from one static class. Each public overload fills in
 * defaults (id 0, no owner, no title) and builds a GenericDialogForm with fixed buttons and icon.
 * It then hands the form to the private Show methods, which dispose it afterwards. The
 * three-argument Show first asks DoNotShowAgainFlagDialogResultStorage for a saved answer and
 * returns it without showing anything. Otherwise it shows the form modally, records
 * VerificationChecked and saves any new skip choice. A dialog id of 0 or less turns off both the
 * lookup and the saving, so such dialogs always appear.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The message dialogs of all modules (errors, infos, warnings, questions, task choices).
    /// Each dialog has an id (shown as "#01234", the key of its help page and of its stored
    /// "do not show again" choice), a main instruction and a content; it returns the button
    /// pressed. Content lines are separated by '|'.
    /// </summary>
    public static class GenericDialog
    {
        #region Fields

        /// <summary>
        /// An expression-bodied property, so LogHelper.Log() is called again on every use instead
        /// of being kept in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        #endregion

        #region Properties

        /// <summary>The title of all dialogs of the running module (when a dialog names none).</summary>
        public static string OverallTitle { get; set; }

        /// <summary>The window icon of all dialogs of the running module.</summary>
        public static Icon FormIcon { get; set; }

        /// <summary>The help viewer that opens the dialogs' help pages.</summary>
        public static HelpViewer.HelpViewerBase HelpViewerBase { get; set; }

        /// <summary>The state of the verification box of the dialog shown last.</summary>
        public static bool VerificationChecked { get; private set; }

        /// <summary>The standard button texts, for callers that change some of them.</summary>
        public static Dictionary<GenericDialogButtonKey, string> DefaultButtonTexts => new Dictionary<GenericDialogButtonKey, string>
        {
            { GenericDialogButtonKey.OK, PlantToolsResources.OKBtn },
            { GenericDialogButtonKey.Cancel, PlantToolsResources.CancelBtn },
            { GenericDialogButtonKey.Yes, PlantToolsResources.YesBtn },
            { GenericDialogButtonKey.No, PlantToolsResources.NoBtn },
            { GenericDialogButtonKey.Continue, PlantToolsResources.ContinueBtn },
        };

        #endregion

        #region Button texts

        /// <summary>
        /// Sets the text of one button in <paramref name="buttonText"/> (created when null), to be
        /// handed to a Show method.
        /// </summary>
        public static void ChangeButtonText(GenericDialogButtonKey key, string text, ref Dictionary<GenericDialogButtonKey, string> buttonText)
        {
            // A null dictionary is replaced through ref, so afterwards the caller's own variable
            // holds the new dictionary. DefaultButtonTexts builds a fresh dictionary on each read,
            // so it can be passed here and changed without affecting later reads.
            if (buttonText == null)
            {
                buttonText = new Dictionary<GenericDialogButtonKey, string>();
            }
            // The indexer overwrites an existing text for the same key instead of throwing as Add
            // would.
            buttonText[key] = text;
        }

        #endregion

        #region ShowError

        /// <summary>
        /// The short overloads below all forward to the five-argument ShowError. Where no id is
        /// given they pass 0, which disables the stored skip answer, and where no owner is given
        /// they pass null, which makes Show call the parameterless ShowDialog.
        /// </summary>
        public static DialogResult ShowError(string instruction, string content)
        {
            return ShowError(0, null, instruction, content, null);
        }

        public static DialogResult ShowError(string instruction, string content, Exception ex)
        {
            return ShowError(0, null, instruction, content, ex);
        }

        /// <summary>
        /// Despite the parameter names, title becomes the main instruction and description the
        /// content; the window title stays null.
        /// </summary>
        public static DialogResult ShowError(int dialogId, string title, string description)
        {
            return ShowError(dialogId, null, title, description, null);
        }

        public static DialogResult ShowError(int dialogId, string title, string description, Exception ex)
        {
            return ShowError(dialogId, null, title, description, ex);
        }

        public static DialogResult ShowError(int dialogId, IWin32Window owner, string instruction, string content)
        {
            return ShowError(dialogId, owner, instruction, content, null);
        }

        /// <summary>
        /// The exception's message becomes the content. With a null exception the content is null
        /// and nothing is logged.
        /// </summary>
        public static DialogResult ShowError(int dialogId, IWin32Window owner, string instruction, Exception ex)
        {
            return ShowError(dialogId, owner, instruction, ex?.Message, ex);
        }

        public static DialogResult ShowError(int dialogId, Exception ex, string instruction)
        {
            return ShowError(dialogId, null, instruction, ex?.Message, ex);
        }

        public static DialogResult ShowError(IWin32Window owner, string instruction, string content)
        {
            return ShowError(0, owner, instruction, content, null);
        }

        public static DialogResult ShowError(IWin32Window owner, string instruction, string content, Exception ex)
        {
            return ShowError(0, owner, instruction, content, ex);
        }

        /// <summary>
        /// Shows an error; the exception is logged and its details are offered in the dialog.
        /// </summary>
        public static DialogResult ShowError(int dialogId, IWin32Window owner, string instruction, string content, Exception ex)
        {
            // Only calls that carry an exception are logged, as "[id] instruction: content"
            // together with the exception.
            if (ex != null)
            {
                Log.Error($"[{dialogId}] {instruction}: {content}", ex);
            }
            // The expanded section holds ex.ToString(), which includes the stack trace and inner
            // exceptions. The copy button is enabled only when that text exists.
            return Show(new GenericDialogForm(dialogId, null, instruction, content, GenericDialogButtons.OK, GenericDialogIcons.Error,
                expandedInfo: ex?.ToString(), enableCopyButton: ex != null), owner);
        }

        /// <summary>
        /// Shows an error whose id is given as display text ("#00175").
        /// </summary>
        public static DialogResult ShowError(IWin32Window owner, string title, string instruction, string dialogIdText, GenericDialogIcons icon, Exception ex)
        {
            // The return value of TryParse is ignored, so unparsable or null text leaves dialogId
            // at 0. For example "#00175" trims to "00175" and gives 175. TrimStart strips every
            // leading '#', not only one.
            int.TryParse(dialogIdText?.TrimStart('#'), NumberStyles.Integer, CultureInfo.InvariantCulture, out int dialogId);
            if (ex != null)
            {
                Log.Error($"[{dialogId}] {instruction}", ex);
            }
            return Show(new GenericDialogForm(dialogId, title, instruction, null, GenericDialogButtons.OK, icon,
                expandedInfo: ex?.ToString(), enableCopyButton: ex != null), owner);
        }

        /// <summary>
        /// Unlike the other ShowError overloads, this one logs nothing and enables the copy button
        /// by default.
        /// </summary>
        public static DialogResult ShowError(int dialogId, int width, IWin32Window owner, string title, string instruction, string content,
            string expandedInfo, GenericDialogIcons icon, bool verificationChecked = false,
            SkipReminderFlagDefinition.SkipReminderFlag skipReminderFlags = SkipReminderFlagDefinition.SkipReminderFlag.None,
            bool showDoNotShowAgain = false, Dictionary<GenericDialogButtonKey, string> buttonText = null, bool enableCopyButton = true)
        {
            return Show(new GenericDialogForm(dialogId, title, instruction, content, GenericDialogButtons.OK, icon, expandedInfo,
                verificationChecked: verificationChecked, width: width, enableCopyButton: enableCopyButton, skipReminderFlags: skipReminderFlags,
                buttonText: buttonText, showDoNotShowAgain: showDoNotShowAgain), owner);
        }

        #endregion

        #region ShowInfo

        /// <summary>
        /// The shorter ShowInfo overloads forward with a null owner and, where none is given, a
        /// null instruction and id 0.
        /// </summary>
        public static DialogResult ShowInfo(string content)
        {
            return ShowInfo(0, null, null, content);
        }

        public static DialogResult ShowInfo(string instruction, string content)
        {
            return ShowInfo(0, null, instruction, content);
        }

        public static DialogResult ShowInfo(int dialogId, string content)
        {
            return ShowInfo(dialogId, null, null, content);
        }

        public static DialogResult ShowInfo(int dialogId, string instruction, string content)
        {
            return ShowInfo(dialogId, null, instruction, content);
        }

        public static DialogResult ShowInfo(int dialogId, IWin32Window owner, string instruction, string content)
        {
            return Show(new GenericDialogForm(dialogId, null, instruction, content, GenericDialogButtons.OK, GenericDialogIcons.Information), owner);
        }

        public static DialogResult ShowInfo(int dialogId, IWin32Window owner, string instruction, string content, Dictionary<GenericDialogButtonKey, string> buttonText)
        {
            return Show(new GenericDialogForm(dialogId, null, instruction, content, GenericDialogButtons.OK, GenericDialogIcons.Information,
                buttonText: buttonText), owner);
        }

        /// <summary>
        /// Returns the button together with the ticked state of the box, unlike the DialogResult
        /// overloads.
        /// </summary>
        public static DoNotShowAgainFlagDialogResult ShowInfo(int dialogId, string instruction, string content, bool showDoNotShowAgain)
        {
            return ShowInfo(dialogId, null, instruction, content, showDoNotShowAgain);
        }

        /// <summary>
        /// Shows an info with a "do not show again" box; the choice is stored under the dialog id.
        /// </summary>
        public static DoNotShowAgainFlagDialogResult ShowInfo(int dialogId, IWin32Window owner, string instruction, string content, bool showDoNotShowAgain)
        {
            // Goes through ShowWithDoNotShowAgain, so the box is stored only when
            // showDoNotShowAgain is true and the user ticks it.
            return ShowWithDoNotShowAgain(new GenericDialogForm(dialogId, null, instruction, content, GenericDialogButtons.OK, GenericDialogIcons.Information,
                showDoNotShowAgain: showDoNotShowAgain), owner);
        }

        public static DialogResult ShowInfo(int dialogId, int width, IWin32Window owner, string title, string info, string content = null,
            string expandedInfo = null, GenericDialogIcons icon = GenericDialogIcons.Information, bool verificationChecked = false,
            SkipReminderFlagDefinition.SkipReminderFlag skipReminderFlags = SkipReminderFlagDefinition.SkipReminderFlag.None)
        {
            // The info parameter is used as the main instruction, and the icon can be changed from
            // Information.
            return Show(new GenericDialogForm(dialogId, title, info, content, GenericDialogButtons.OK, icon, expandedInfo,
                verificationChecked: verificationChecked, width: width, skipReminderFlags: skipReminderFlags), owner);
        }

        #endregion

        #region ShowWarning

        /// <summary>
        /// Forwards with a null owner, so the parameterless ShowDialog is used.
        /// </summary>
        public static DialogResult ShowWarning(int dialogId, string instruction, string content)
        {
            return ShowWarning(dialogId, null, instruction, content);
        }

        public static DoNotShowAgainFlagDialogResult ShowWarning(int dialogId, string instruction, string content, bool showDoNotShowAgain)
        {
            return ShowWarning(dialogId, null, instruction, content, showDoNotShowAgain);
        }

        /// <summary>
        /// A plain warning with an OK button; it has no "do not show again" box.
        /// </summary>
        public static DialogResult ShowWarning(int dialogId, IWin32Window owner, string instruction, string content)
        {
            return Show(new GenericDialogForm(dialogId, null, instruction, content, GenericDialogButtons.OK, GenericDialogIcons.Warning), owner);
        }

        /// <summary>
        /// Same path as the ShowInfo with the "do not show again" box, but with the Warning icon.
        /// </summary>
        public static DoNotShowAgainFlagDialogResult ShowWarning(int dialogId, IWin32Window owner, string instruction, string content, bool showDoNotShowAgain)
        {
            return ShowWithDoNotShowAgain(new GenericDialogForm(dialogId, null, instruction, content, GenericDialogButtons.OK, GenericDialogIcons.Warning,
                showDoNotShowAgain: showDoNotShowAgain), owner);
        }

        /// <summary>
        /// The same warning with a window title and a fixed width.
        /// </summary>
        public static DialogResult ShowWarning(int dialogId, int width, IWin32Window owner, string title, string instruction, string content = null)
        {
            return Show(new GenericDialogForm(dialogId, title, instruction, content, GenericDialogButtons.OK, GenericDialogIcons.Warning, width: width), owner);
        }

        #endregion

        #region Questions

        /// <summary>
        /// Uses id 0, so this question is always shown and its answer is never stored.
        /// </summary>
        public static DialogResult ShowYNQuestion(string instruction, string content)
        {
            return ShowYNQuestion(0, null, instruction, content);
        }

        public static DialogResult ShowYNQuestion(int dialogId, string content)
        {
            return ShowYNQuestion(dialogId, null, null, content);
        }

        public static DialogResult ShowYNQuestion(int dialogId, string instruction, string content)
        {
            return ShowYNQuestion(dialogId, null, instruction, content);
        }

        public static DialogResult ShowYNQuestion(int dialogId, IWin32Window owner, string instruction, string content)
        {
            // Returns Yes or No as pressed, or whatever the form sets when it is closed another
            // way.
            return Show(new GenericDialogForm(dialogId, null, instruction, content, GenericDialogButtons.YesNo, GenericDialogIcons.Question), owner);
        }

        /// <summary>
        /// Asks a yes/no question, optionally with a "do not show again" box and own button texts.
        /// </summary>
        public static DoNotShowAgainFlagDialogResult ShowYNQuestion(int dialogId, int width, IWin32Window owner, string instruction, string content,
            bool showDoNotShowAgain, Dictionary<GenericDialogButtonKey, string> buttonText)
        {
            // If the user earlier ticked the box under this id, the stored Yes or No is returned
            // at once and the form never appears.
            return ShowWithDoNotShowAgain(new GenericDialogForm(dialogId, null, instruction, content, GenericDialogButtons.YesNo, GenericDialogIcons.Question,
                width: width, buttonText: buttonText, showDoNotShowAgain: showDoNotShowAgain), owner);
        }

        /// <summary>
        /// Like ShowYNQuestion but with a third Cancel button.
        /// </summary>
        public static DialogResult ShowYNCQuestion(int dialogId, IWin32Window owner, string instruction, string content)
        {
            return Show(new GenericDialogForm(dialogId, null, instruction, content, GenericDialogButtons.YesNoCancel, GenericDialogIcons.Question), owner);
        }

        /// <summary>
        /// OK/Cancel buttons with the Information icon, not the Question icon.
        /// </summary>
        public static DialogResult ShowOkCancelInfo(int dialogId, string instruction, string content)
        {
            return ShowOkCancelInfo(dialogId, null, instruction, content, null);
        }

        public static DialogResult ShowOkCancelInfo(int dialogId, IWin32Window owner, string instruction, string content)
        {
            return ShowOkCancelInfo(dialogId, owner, instruction, content, null);
        }

        public static DialogResult ShowOkCancelInfo(int dialogId, IWin32Window owner, string instruction, string content, Dictionary<GenericDialogButtonKey, string> buttonText)
        {
            // buttonText may rename OK and Cancel; a null dictionary keeps the standard texts.
            return Show(new GenericDialogForm(dialogId, null, instruction, content, GenericDialogButtons.OKCancel, GenericDialogIcons.Information,
                buttonText: buttonText), owner);
        }

        /// <summary>A plain message with an OK button.</summary>
        public static DialogResult ShowMessageBox(int dialogId, IWin32Window owner, string title, string content)
        {
            // Only a window title and content: no main instruction, and the icon is None.
            return Show(new GenericDialogForm(dialogId, title, null, content, GenericDialogButtons.OK, GenericDialogIcons.None), owner);
        }

        #endregion

        #region Full dialogs

        /// <summary>
        /// Shows a dialog with all its parts; see <see cref="GenericDialogForm"/>.
        /// </summary>
        public static DialogResult ShowGenericDialog(int dialogId, int width, IWin32Window owner, string title, string mainInstruction, string content,
            GenericDialogButtons buttons, GenericDialogIcons icon, string expandedInfo = null, string footerText = null,
            GenericDialogIcons footerIcon = GenericDialogIcons.Undefined, bool verificationChecked = false, string verificationText = null,
            int detailsSection = 0, string detailsText = null, int reminderId = 0, bool enableDetailToClipboard = true, bool enableCopyButton = false,
            Icon formIcon = null, Image formImage = null,
            SkipReminderFlagDefinition.SkipReminderFlag skipReminderFlags = SkipReminderFlagDefinition.SkipReminderFlag.None,
            bool hideSettingsButton = false, Dictionary<GenericDialogButtonKey, string> buttonText = null, string controlName = null,
            string mustBeChecked = null, bool doNotShowAgainFlagVisible = false)
        {
            // mustBeChecked is used as the verification text only when verificationText is null.
            // This goes through the two-argument Show, which passes false for storing the box, so
            // a ticked box is saved only through a skip reminder choice.
            return Show(new GenericDialogForm(dialogId, title, mainInstruction, content, buttons, icon, expandedInfo, footerText, footerIcon,
                verificationChecked, verificationText ?? mustBeChecked, detailsSection, detailsText, reminderId, enableDetailToClipboard, width, enableCopyButton,
                formIcon, formImage, skipReminderFlags, hideSettingsButton, buttonText, controlName, showDoNotShowAgain: doNotShowAgainFlagVisible), owner);
        }

        /// <summary>
        /// Shows a choice between tasks ('|'-separated, one radio button each) and returns the
        /// index of the task chosen, -1 when cancelled.
        /// </summary>
        public static int ShowTaskBox(int dialogId, int width, IWin32Window owner, string title, string mainInstruction, string content,
            GenericDialogIcons mainIcon, string expandedInfo, string footerText, GenericDialogIcons footerIcon, bool expandedInfoExpanded,
            string taskButtons, int defaultTaskButton, bool allowCancel = false,
            SkipReminderFlagDefinition.SkipReminderFlag skipReminderFlags = SkipReminderFlagDefinition.SkipReminderFlag.None,
            bool verificationChecked = false, Dictionary<GenericDialogButtonKey, string> buttonText = null, bool enableDetailToClipboard = true)
        {
            // Cancel is offered only with allowCancel. No verification text is passed.
            var form = new GenericDialogForm(dialogId, title, mainInstruction, content,
                allowCancel ? GenericDialogButtons.OKCancel : GenericDialogButtons.OK, mainIcon, expandedInfo, footerText, footerIcon,
                verificationChecked, null, width: width, enableDetailToClipboard: enableDetailToClipboard, skipReminderFlags: skipReminderFlags,
                buttonText: buttonText, taskButtons: taskButtons, defaultTaskButton: defaultTaskButton, expandedInfoExpanded: expandedInfoExpanded);
            // SelectedTaskIndex must be read inside this using block, before Dispose runs.
            using (form)
            {
                // The DialogResult is dropped; the caller learns the choice only through
                // SelectedTaskIndex.
                Show(form, owner, false);
                return form.SelectedTaskIndex;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Every public overload builds a new form and passes ownership here; the using block
        /// disposes it once the modal loop ends.
        /// </summary>
        private static DialogResult Show(GenericDialogForm form, IWin32Window owner)
        {
            using (form)
            {
                return Show(form, owner, false);
            }
        }

        /// <summary>
        /// The form's own ShowDoNotShowAgain setting decides whether a ticked box is stored and
        /// reported back.
        /// </summary>
        private static DoNotShowAgainFlagDialogResult ShowWithDoNotShowAgain(GenericDialogForm form, IWin32Window owner)
        {
            using (form)
            {
                DialogResult result = Show(form, owner, form.ShowDoNotShowAgain);
                // The returned flag is true only when the box was offered and ticked; a hidden box
                // always yields false.
                return new DoNotShowAgainFlagDialogResult(result, form.ShowDoNotShowAgain && form.VerificationChecked);
            }
        }

        /// <summary>
        /// Shows the form modally, unless the user chose earlier to not see it again (then the
        /// stored answer is returned); stores a new such choice.
        /// </summary>
        private static DialogResult Show(GenericDialogForm form, IWin32Window owner, bool storeDoNotShowAgain)
        {
            // The store is consulted only for a positive id, and only when the box is stored, a
            // skip reminder is preselected, or the form holds a control named "SkipReminder". For
            // example, ShowInfo(12, ..., true) checks the registry; id 0 never does.
            if (form.DialogId > 0 && (storeDoNotShowAgain || form.SelectedSkipReminderFlag != SkipReminderFlagDefinition.SkipReminderFlag.None || HasSkipReminder(form)))
            {
                // GetDefinition returns None/false when nothing is stored or the key can't be
                // read, and clears the flag once a stored SkipUntil moment has passed.
                DoNotShowAgainFlagDialogResult stored = DoNotShowAgainFlagDialogResultStorage.GetDefinition(form.DialogId);
                // A stored answer short-circuits everything below, so the form is never shown and
                // nothing new is saved.
                if (stored.DoNotShowAgainFlag)
                {
                    Log.Info($"Dialog {form.DialogId} not shown (do not show again), answer <{stored.DlgResult}>");
                    // Callers reading VerificationChecked after a skipped dialog see it as ticked,
                    // as it was when the answer was stored.
                    VerificationChecked = true;
                    // Keeps the unshown form's DialogResult equal to the value returned.
                    form.DialogResult = stored.DlgResult;
                    return stored.DlgResult;
                }
            }

            // Searches all nested controls for one named "MainInstruction" and logs its text, or
            // an empty string when there is none.
            Log.Info($"Dialog {form.DialogId}: {form.Controls.Find("MainInstruction", true).FirstOrDefaultText()}");
            // With a null owner the parameterless ShowDialog is used instead of one bound to a
            // given window.
            DialogResult result = owner != null ? form.ShowDialog(owner) : form.ShowDialog();
            // A single static value: every shown dialog overwrites it, so it reflects only the
            // dialog shown last.
            VerificationChecked = form.VerificationChecked;

            // Saving follows the same rule as the lookup: ids of 0 or less store nothing.
            if (form.DialogId > 0)
            {
                // A skip reminder choice takes precedence over the box. When both apply, the
                // reminder's end date is saved.
                SkipReminderFlagDefinition.SkipReminderFlag skip = form.SelectedSkipReminderFlag;
                if (skip != SkipReminderFlagDefinition.SkipReminderFlag.None)
                {
                    // Whatever button was pressed, including No or Cancel, is saved with the flag
                    // set. Later calls return it without showing the form until the moment
                    // computed by SkipUntil from now.
                    DoNotShowAgainFlagDialogResultStorage.Save(form.DialogId, new DoNotShowAgainFlagDialogResult(result, true),
                        SkipReminderFlagDefinition.SkipUntil(skip, DateTime.Now));
                }
                else if (storeDoNotShowAgain && form.VerificationChecked)
                {
                    // Without an end date, Save deletes any old SkipUntil value, so the answer is
                    // replayed until DoNotShowAgainFlagDialogResultStorage.Remove is called for
                    // this id.
                    DoNotShowAgainFlagDialogResultStorage.Save(form.DialogId, new DoNotShowAgainFlagDialogResult(result, true));
                }
            }
            // This is the button the user pressed on the shown form.
            return result;
        }

        /// <summary>
        /// Matches by control name across all nested controls, so renaming the reminder control
        /// changes whether the store is consulted.
        /// </summary>
        private static bool HasSkipReminder(GenericDialogForm form)
        {
            return form.Controls.Find("SkipReminder", true).Length > 0;
        }

        /// <summary>
        /// A private extension for Control.Find results: the text of the first match, or an empty
        /// string when nothing matched.
        /// </summary>
        private static string FirstOrDefaultText(this Control[] controls)
        {
            return controls.Length > 0 ? controls[0].Text : string.Empty;
        }

        #endregion
    }
}
