/*
 * Drives the Project Setup dialog from a WinForms timer. Run opens it modally for the PlantSync
 * module and acts on it once it is visible. It closes each error message as it appears, records
 * its text, and rethrows any failure or timeout after the dialog closes. All, AllNodes and Click
 * find controls and nodes by walking their trees. The two tests flip the automatic update check
 * and press OK, on a valid page and with a custom proxy. They compare the hub's value and the
 * machine-wide PlantTools.xml with what was there before, which Restore puts back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.Tests.Part019;
using Xunit;
using ProjectSetupDialog = FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup;

namespace FenroNor.Tests.Part022
{
    /// <summary>
    /// The Project Setup dialog (under Xvfb) on a project the host stand-in opened: it shows the
    /// settings tree of the module it was opened from, and OK writes a changed page through the
    /// settings hub; a page in error keeps the dialog open with an error and nothing is saved.
    /// </summary>
    [Collection("PlantApplication")]
    public class ProjectSetupDialogTests
    {
        private static readonly string SettingsFile = Path.Combine(PlantToolsSettings.ApplicationPlantToolsFolder, "PlantTools.xml");

        /// <summary>
        /// Depth-first, each control followed by all its descendants, so a Single over the result
        /// searches the whole dialog.
        /// </summary>
        internal static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(AllNodes(n.Nodes)));

        /// <summary>
        /// Opens the dialog modally, as the modules' setup commands do, runs <paramref name="act"/>
        /// once it is shown, and closes every error message it raises (their texts are returned).
        /// </summary>
        internal static DialogResult Run(Action<ProjectSetupDialog> act, List<string> errors)
        {
            Exception failure = null;
            DialogResult result;
            using (var dialog = new ProjectSetupDialog(ModuleKey.PlantSyncAPI, null))
            {
                bool acted = false;
                DateTime deadline = DateTime.Now.AddSeconds(60);
                var timer = new Timer { Interval = 100 };
                // The timer ticks every 100 ms on the UI thread, inside ShowDialog's message loop.
                timer.Tick += (s, e) =>
                {
                    foreach (GenericDialogForm message in Application.OpenForms.OfType<GenericDialogForm>().Where(f => f.Visible).ToList())
                    {
                        errors.Add(message.Text);
                        message.DialogResult = DialogResult.OK;
                        // One message is closed per tick, and further ones on the next ticks;
                        // nothing else runs while any is open.
                        return;
                    }
                    if (DateTime.Now > deadline)
                    {
                        // An earlier failure is kept over the timeout.
                        failure = failure ?? new TimeoutException("the dialog was still open");
                        dialog.Close();
                        return;
                    }
                    // The action runs once, and only after the dialog is visible.
                    if (acted || !dialog.Visible)
                    {
                        return;
                    }
                    acted = true;
                    // posted, so that the messages it raises are closed by this timer meanwhile
                    dialog.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            act(dialog);
                        }
                        catch (Exception ex)
                        {
                            failure = ex;
                            // Closing makes ShowDialog return, so the failure can be rethrown
                            // below.
                            dialog.Close();
                        }
                    }));
                };
                timer.Start();
                result = dialog.ShowDialog();
                // Stopped so it no longer ticks once the dialog is closed and disposed.
                timer.Stop();
            }
            if (failure != null)
            {
                // Wrapped so the report shows it came from inside the dialog; the original is the
                // inner exception.
                throw new Exception("in the dialog", failure);
            }
            return result;
        }

        /// <summary>Shows the Plant Tools general page and flips its automatic update check.</summary>
        private static void FlipUpdateCheck(ProjectSetupDialog dialog)
        {
            Assert.True(dialog.SelectNode("PlantToolsGeneral"));
            CheckEdit updateCheck = All(dialog).OfType<CheckEdit>().Single(c => c.Name == "_cbtUpdate");
            updateCheck.Checked = !updateCheck.Checked;
        }

        internal static void Click(ProjectSetupDialog dialog, string button) =>
            All(dialog).OfType<SimpleButton>().Single(b => b.Name == button).PerformClick();

        [Fact]
        public void DialogShowsTheSettingsTreeAndOkSavesTheChangedPage()
        {
            string backup = File.Exists(SettingsFile) ? File.ReadAllText(SettingsFile) : null;
            SettingsTestProject.Open();
            try
            {
                bool before = SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck;
                var treeNodes = new List<string>();
                var errors = new List<string>();

                DialogResult result = Run(dialog =>
                {
                    TreeView tree = All(dialog).OfType<TreeView>().Single();
                    // Each node is recorded as parent name, slash, own name; a top-level node has
                    // an empty parent part, so General gives /General.
                    treeNodes.AddRange(AllNodes(tree.Nodes).Select(n => (n.Parent?.Name ?? "") + "/" + n.Name));
                    FlipUpdateCheck(dialog);
                    // the changed page shows in the tree and enables Apply
                    Assert.True(All(dialog).OfType<SimpleButton>().Single(b => b.Name == "_btnApply").Enabled);
                    Click(dialog, "_btnOk");
                }, errors);

                Assert.Empty(errors);
                Assert.Equal(DialogResult.OK, result);
                Assert.Contains("/General", treeNodes);
                Assert.Contains("General/PnPProject", treeNodes);
                Assert.Contains("/PlantTools", treeNodes);
                Assert.Contains("PlantTools/PlantToolsGeneral", treeNodes);
                // the express tools pages belong to other modules
                Assert.DoesNotContain(treeNodes, n => n.EndsWith("/BoltCalculation"));

                // Checked both in the hub and in a fresh load of the machine-wide file, so OK must
                // have written the file.
                Assert.Equal(!before, SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck);
                Assert.Equal(!before, new PlantToolsSettings().Load(true).AutomaticUpdateCheck);
            }
            finally
            {
                SettingsTestProject.Close();
                Restore(backup);
            }
        }

        [Fact]
        public void PageInErrorKeepsTheDialogOpenAndSavesNothing()
        {
            string backup = File.Exists(SettingsFile) ? File.ReadAllText(SettingsFile) : null;
            SettingsTestProject.Open();
            try
            {
                bool before = SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck;
                // The file text before the action, or null if there is no file, to show later that
                // nothing was written.
                string fileBefore = File.Exists(SettingsFile) ? File.ReadAllText(SettingsFile) : null;
                var errors = new List<string>();
                bool stillOpen = false;

                DialogResult result = Run(dialog =>
                {
                    FlipUpdateCheck(dialog);
                    // a custom proxy without a server is an error on the page
                    All(dialog).OfType<RadioButton>().Single(r => r.Name == "CustomProxy").Checked = true;
                    Click(dialog, "_btnOk");
                    // Read before Cancel, to show that the failed OK left the dialog open.
                    stillOpen = dialog.Visible;
                    Click(dialog, "_btnCancel");
                }, errors);

                // Exactly one error message is expected during the whole run.
                Assert.Single(errors);
                Assert.True(stillOpen);
                Assert.Equal(DialogResult.Cancel, result);
                Assert.Equal(before, SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck);
                // Comparing the texts, or null with null when there was no file, shows the file
                // was neither written nor created.
                Assert.Equal(fileBefore, File.Exists(SettingsFile) ? File.ReadAllText(SettingsFile) : null);
            }
            finally
            {
                SettingsTestProject.Close();
                Restore(backup);
            }
        }

        private static void Restore(string backup)
        {
            // Puts back the text found before the test, or deletes a file the test left when there
            // was none.
            if (backup != null)
            {
                File.WriteAllText(SettingsFile, backup);
            }
            else if (File.Exists(SettingsFile))
            {
                File.Delete(SettingsFile);
            }
            // Clears the hub's PlantToolsSettings after the file is put back.
            SettingsManager.Instance.PlantToolsSettings = null;
        }
    }
}
