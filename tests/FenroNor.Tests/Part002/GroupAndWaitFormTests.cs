/*
 * Shows the expand group and the wait form in real forms and checks their visible state. The group
 * test clicks the expand header button twice and records each GroupExpanded event with its
 * heights. The wait form test shows the form twice through the static helper, then closes it and
 * checks the default SplashScreenManager.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;
using FenroNor.DevExpressUtils;
using Xunit;

namespace FenroNor.Tests.Part002
{
    /// <summary>The collapsible settings group and the modules' wait form (under Xvfb).</summary>
    public class GroupAndWaitFormTests
    {
        [Fact]
        public void TheHeaderButtonCollapsesAndExpandsTheGroup()
        {
            using (var form = new Form { Width = 400, Height = 400 })
            {
                var group = new ExpandGroupControl { Text = "Advanced Settings", Height = 300, UseExpandButton = true };
                var content = new TextBox { Dock = DockStyle.Fill };
                group.Controls.Add(content);
                form.Controls.Add(group);
                form.Show();
                var seen = new List<ExpandGroupControlEventArgs>();
                group.GroupExpanded += (s, e) => seen.Add(e);
                // The expand button is picked out among the custom header buttons by its tag.
                var button = group.CustomHeaderButtons.Single(b => Equals(b.Properties.Tag, ExpandGroupControl.ExpandButtonTag));

                group.PerformHeaderButtonClick(button);
                Assert.False(group.Expanded);
                // Collapsing hides the content as well as shrinking the group.
                Assert.False(content.Visible);
                group.PerformHeaderButtonClick(button);

                Assert.True(group.Expanded);
                Assert.Equal(300, group.Height);
                // The first event is a collapse from an old height of 300, and the second is an
                // expand back to 300; the collapse's new height must be below 300.
                Assert.Equal(new[] { (false, 300), (true, 300) }, seen.Select(e => (e.ExpandState, e.ExpandState ? e.NewHeight : e.OldHeight)));
                Assert.True(seen[0].NewHeight < 300);
            }
        }

        [Fact]
        public void TheWaitFormShowsWhatIsWaitedForUntilItIsClosed()
        {
            using (var form = new Form())
            {
                form.Show();
                WaitFormHelper.ShowWaitForm(form, "Loading projects");
                // The wait form is reached through the default manager's current splash form.
                var dialog = SplashScreenManager.Default.SplashForm as WaitFormDlg;

                Assert.NotNull(dialog);
                Assert.True(dialog.Visible);
                Assert.Equal("Loading projects", dialog.Description);

                WaitFormHelper.ShowWaitForm(form, "Loading plant projects");
                // A second call while the form is shown reuses the same dialog and only replaces
                // its description.
                Assert.Same(dialog, SplashScreenManager.Default.SplashForm);
                Assert.Equal("Loading plant projects", dialog.Description);

                WaitFormHelper.CloseWaitForm();
                Assert.False(SplashScreenManager.Default.IsSplashFormVisible);
            }
        }
    }
}
