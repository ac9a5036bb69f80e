/*
 * Finds every UserControl in the editors' assembly that has a SetSyncInfo method. For each one it
 * creates a matching sync info, shows two instances of the editor on a form, and drives the first
 * by toggling each enabled, visible CheckEdit. Each toggle must raise the info's Changed event,
 * and the info must end with Synchronize set. The second editor must then show the same check
 * states, and passing it null must clear and disable its boxes. A timer closes any warning dialog
 * a toggle opens and records the dialog's text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;
using Xunit;

namespace FenroNor.Tests.Part029
{
    /// <summary>The sync info editors (under Xvfb): each shows the sync info it is given, and every check box the user ticks lands in that info.</summary>
    public class SyncInfoEditorTests
    {
        /// <summary>
        /// Flattens the control tree depth first, each parent before its children, so nested check
        /// boxes are found too.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        private static Control NewEditor(Type type)
        {
            // The constructor with the fewest parameters is used. String parameters get "Settings"
            // and every other parameter gets its declared default value.
            ConstructorInfo ctor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).First();
            return (Control)ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType == typeof(string) ? (object)"Settings" : p.DefaultValue).ToArray());
        }

        [Fact]
        public void EveryEditorShowsAndEditsItsSyncInfo()
        {
            var editors = typeof(OptionsSyncInfoEditor).Assembly.GetTypes()
                .Where(t => typeof(UserControl).IsAssignableFrom(t) && !t.IsAbstract && t.GetMethod("SetSyncInfo") != null).ToList();
            Assert.Contains(typeof(PidClassesSyncInfoEditor), editors);
            // At least 15 editors are expected; on failure the message lists the names that were
            // found.
            Assert.True(editors.Count >= 15, string.Join(", ", editors.Select(t => t.Name)));

            // some boxes warn when ticked (e.g. the project symbol style path): the user closes the warning
            var warnings = new List<string>();
            // A Windows Forms timer ticks on the UI thread whenever messages are pumped, including
            // inside a modal dialog's loop, so it can close a warning opened by setting Checked.
            var closer = new Timer { Interval = 50 };
            closer.Tick += (s, e) =>
            {
                foreach (GenericDialogForm dialog in Application.OpenForms.OfType<GenericDialogForm>().Where(f => f.Visible).ToList())
                {
                    warnings.Add(dialog.Controls.Find("Content", true).Single().Text);
                    // Setting DialogResult on a modal form closes it and returns control to the
                    // code that opened it.
                    dialog.DialogResult = DialogResult.OK;
                }
            };
            closer.Start();

            foreach (Type type in editors)
            {
                MethodInfo setSyncInfo = type.GetMethod("SetSyncInfo");
                // The info type comes from SetSyncInfo's first parameter and must have a public
                // parameterless constructor for Activator.
                Type infoType = setSyncInfo.GetParameters()[0].ParameterType;
                var info = (ISyncInfo)Activator.CreateInstance(infoType);
                int changes = 0;
                info.Changed += (s, e) => changes++;

                using (var form = new Form { Width = 700, Height = 900 })
                {
                    Control editor = NewEditor(type), viewer = NewEditor(type);
                    form.Controls.Add(editor);
                    form.Controls.Add(viewer);
                    // The form is shown before the filter below runs, because Control.Visible
                    // reports false while a parent is hidden.
                    form.Show();
                    setSyncInfo.Invoke(editor, new object[] { info });
                    Application.DoEvents();

                    var boxes = All(editor).OfType<CheckEdit>().Where(b => b.Enabled && b.Visible).ToList();
                    Assert.True(boxes.Count > 0, type.Name);
                    foreach (CheckEdit box in boxes)
                    {
                        int before = changes;
                        // One box is flipped at a time, and each flip must raise Changed at least
                        // once.
                        box.Checked = !box.Checked;
                        Assert.True(changes > before, type.Name + "." + box.Name);
                    }
                    Assert.True(info.Synchronize, type.Name);

                    // a second editor given the same info shows what the first one set
                    setSyncInfo.Invoke(viewer, new object[] { info });
                    // Boxes are matched across the two editor instances by Name, which
                    // ToDictionary requires to be unique within one editor.
                    var shown = All(viewer).OfType<CheckEdit>().ToDictionary(b => b.Name);
                    foreach (CheckEdit box in boxes)
                        Assert.True(box.Checked == shown[box.Name].Checked, type.Name + "." + box.Name);

                    // without an info every box is cleared and locked
                    setSyncInfo.Invoke(viewer, new object[] { null });
                    // This covers every box in the viewer, including those the filter above
                    // skipped.
                    Assert.DoesNotContain(shown.Values, b => b.Checked || b.Enabled);
                }
            }
            closer.Dispose();
            // Among all editors, ticking at least one box must have raised the PSSWarning dialog.
            Assert.Contains(PlantToolResources.Resources.PlantToolsResources.PSSWarning, warnings);
        }
    }
}
