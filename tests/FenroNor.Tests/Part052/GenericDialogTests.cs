/*
 * Drives the shared message dialogs end to end. Each test shows a dialog through GenericDialog
 * while a WinForms timer on the same thread finds the visible GenericDialogForm, reads its
 * controls by name and clicks a button. The test then checks both what the show call returned and
 * what the timer saw. The cases cover the title, instruction, content and id texts, a replaced
 * button caption, the index of the chosen task, and a do-not-show-again flag that is stored per
 * dialog id and makes a later show return without opening a form.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using Xunit;

namespace FenroNor.Tests.Part052
{
    /// <summary>The message dialogs (under Xvfb): they show their texts and return the button the user pressed.</summary>
    public class GenericDialogTests
    {
        /// <summary>
        /// Runs <paramref name="user"/> on the dialog once it is open (from a timer of the
        /// dialog's message loop), while <paramref name="show"/> shows it; fails when no dialog opens.
        /// </summary>
        private static T WithUser<T>(Func<T> show, Action<GenericDialogForm> user, bool expectDialog = true)
        {
            // seen records whether the timer found a form; ticks limits the search to 200 ticks of
            // 50 ms, about ten seconds.
            bool seen = false;
            int ticks = 0;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // The timer ticks on the thread that calls show, so its Tick is raised from
                    // the dialog's modal loop once the dialog is open; only a visible form counts.
                    GenericDialogForm form = Application.OpenForms.OfType<GenericDialogForm>().FirstOrDefault(f => f.Visible);
                    if (form != null)
                    {
                        // The timer is stopped before user runs, so a later tick cannot hand the
                        // same form to user again while the click closes it.
                        timer.Stop();
                        seen = true;
                        user(form);
                    }
                    else if (++ticks > 200)
                    {
                        timer.Stop();
                    }
                };
                timer.Start();
                // show blocks in the dialog's modal loop until a button closes it; a skipped
                // dialog returns at once, and the timer never sees a form.
                T result = show();
                timer.Stop();
                // With expectDialog false, the test fails if a dialog did appear.
                Assert.Equal(expectDialog, seen);
                return result;
            }
        }

        /// <summary>
        /// Find searches child controls recursively, and Single requires exactly one control with
        /// that name.
        /// </summary>
        private static string TextOf(Form form, string name) => form.Controls.Find(name, true).Single().Text;

        private static void Press(GenericDialogForm form, DialogResult result) =>
            form.DialogButtons.Single(b => b.DialogResult == result).PerformClick();

        [Fact]
        public void QuestionShowsItsTextsAndReturnsThePressedButton()
        {
            GenericDialog.OverallTitle = "Plant Tools";
            string instruction = null, content = null, title = null, id = null;

            // 1450 is the dialog id, and the DialogId label is expected to read #01450.
            DialogResult result = WithUser(() => GenericDialog.ShowYNQuestion(1450, "Remove entries?", "Two rows|are orphaned."), form =>
            {
                title = form.Text;
                instruction = TextOf(form, "MainInstruction");
                content = TextOf(form, "Content");
                id = TextOf(form, "DialogId");
                Press(form, DialogResult.No);
            });

            Assert.Equal(DialogResult.No, result);
            Assert.Equal("Plant Tools", title);
            Assert.Equal("Remove entries?", instruction);
            // The '|' in the content argument comes out as a line break.
            Assert.Equal("Two rows\nare orphaned.", content);
            Assert.Equal("#01450", id);
        }

        [Fact]
        public void ChangedButtonTextIsShownOnItsButton()
        {
            System.Collections.Generic.Dictionary<GenericDialogButtonKey, string> texts = null;
            // texts starts as null and is passed by ref; the filled dictionary then goes to the
            // dialog call, whose OK button must read Retry.
            GenericDialog.ChangeButtonText(GenericDialogButtonKey.OK, "Retry", ref texts);
            string okText = null;

            DialogResult result = WithUser(() => GenericDialog.ShowOkCancelInfo(1412, null, "Connection failed", "Try again?", texts), form =>
            {
                okText = form.DialogButtons.Single(b => b.DialogResult == DialogResult.OK).Text;
                Press(form, DialogResult.OK);
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("Retry", okText);
        }

        [Fact]
        public void TaskBoxReturnsTheChosenTask()
        {
            // The task list 'Keep them|Remove them' gives one radio button per task; checking the
            // second one, named Task1, and pressing OK makes ShowTaskBox return 1.
            int chosen = WithUser(() => GenericDialog.ShowTaskBox(279, -1, null, null, "Remove columns?", "Some columns are not used.",
                GenericDialogIcons.Warning, null, null, GenericDialogIcons.Information, false, "Keep them|Remove them", 0, true), form =>
            {
                ((RadioButton)form.Controls.Find("Task1", true).Single()).Checked = true;
                Press(form, DialogResult.OK);
            });
            Assert.Equal(1, chosen);

            int cancelled = WithUser(() => GenericDialog.ShowTaskBox(279, -1, null, null, "Remove columns?", null,
                GenericDialogIcons.Warning, null, null, GenericDialogIcons.Information, false, "Keep them|Remove them", 0, true),
                form => Press(form, DialogResult.Cancel));
            // Pressing Cancel gives -1 instead of a task index.
            Assert.Equal(-1, cancelled);
        }

        [Fact]
        public void DoNotShowAgainIsStoredAndSkipsTheDialogUntilRemoved()
        {
            const int dialogId = 95201;
            // Removing any stored entry first keeps a flag left by an earlier run from skipping
            // the first dialog.
            DoNotShowAgainFlagDialogResultStorage.Remove(dialogId);

            DoNotShowAgainFlagDialogResult first = WithUser(() => GenericDialog.ShowInfo(dialogId, null, "Key changed", "Revisions use the new key.", true), form =>
            {
                ((CheckBox)form.Controls.Find("Verification", true).Single()).Checked = true;
                Press(form, DialogResult.OK);
            });
            Assert.True(first.DoNotShowAgainFlag);
            Assert.True(DoNotShowAgainFlagDialogResultStorage.GetDefinition(dialogId).DoNotShowAgainFlag);

            // No dialog is expected here: the stored flag makes the call return OK without opening
            // a form.
            DoNotShowAgainFlagDialogResult second = WithUser(() => GenericDialog.ShowInfo(dialogId, null, "Key changed", "Revisions use the new key.", true),
                form => Press(form, DialogResult.OK), expectDialog: false);
            Assert.Equal(DialogResult.OK, second.DlgResult);

            // Removing the entry again leaves no flag behind, and GetDefinition then reports it as
            // not set.
            DoNotShowAgainFlagDialogResultStorage.Remove(dialogId);
            Assert.False(DoNotShowAgainFlagDialogResultStorage.GetDefinition(dialogId).DoNotShowAgainFlag);
        }
    }
}
