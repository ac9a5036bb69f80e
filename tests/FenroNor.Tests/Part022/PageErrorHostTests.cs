using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using FenroNor.PlantToolsCommon;
using Xunit;
using ProjectSetupDialog = FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup;

namespace FenroNor.Tests.Part022
{
    /// <summary>
    /// The Project Setup dialog of PlantSync's command under the host program: a page that fails to
    /// open (the machine-wide Plant Tools settings file can't be read) shows its error; after it the
    /// dialog closes and the command, and the host, end.
    /// </summary>
    public class PageErrorHostTests
    {
        [Fact]
        public void AfterAPageErrorTheDialogClosesAndTheCommandEnds()
        {
            string settingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "PlantTools.xml");
            string kept = File.Exists(settingsFile) ? File.ReadAllText(settingsFile) : null;
            string project = Part019.SettingsTestProject.Open();
            Part019.SettingsTestProject.Close();
            Directory.CreateDirectory(Path.GetDirectoryName(settingsFile));
            File.WriteAllText(settingsFile, "<PlantToolsSettings><Broken>");
            try
            {
                string plugin = new Uri(typeof(PageErrorHostTests).Assembly.CodeBase).LocalPath;
                var start = new ProcessStartInfo("mono", $"\"{Path.Combine(TestPaths.BinDir, "AcadHost.exe")}\" --project \"{project}\" FenroNor.PlantSync.dll \"{plugin}\" SETUPPAGEERRORDRIVER PelberaPSPlantProjectSetup")
                { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process host = Process.Start(start))
                {
                    host.StandardInput.Close();
                    var output = host.StandardOutput.ReadToEndAsync();
                    bool ended = host.WaitForExit(120000);
                    if (!ended) host.Kill();
                    Assert.True(ended, "the host still runs:\n" + (output.Wait(1000) ? output.Result : ""));
                    Assert.Contains("driver: page error", output.Result);
                    Assert.Contains("driver: dialog closed", output.Result);
                }
            }
            finally
            {
                if (kept != null) File.WriteAllText(settingsFile, kept);
                else File.Delete(settingsFile);
            }
        }

        /// <summary>
        /// Run by the host before the setup command: once the dialog shows, opens the property pages
        /// and the Plant Tools page (which fails) one after the other, closes the error messages,
        /// and cancels the dialog.
        /// </summary>
        [CommandMethod("SETUPPAGEERRORDRIVER")]
        public static void DriveTheSetupDialog()
        {
            var timer = new Timer { Interval = 100 };
            int step = 0;
            timer.Tick += (s, e) =>
            {
                foreach (GenericDialogForm message in Application.OpenForms.OfType<GenericDialogForm>().Where(f => f.Visible).ToList())
                {
                    Console.WriteLine("driver: page error " + message.Text);
                    message.DialogResult = DialogResult.OK;
                    return;
                }
                ProjectSetupDialog dialog = Application.OpenForms.OfType<ProjectSetupDialog>().FirstOrDefault(f => f.Visible);
                if (dialog == null || step == 1)
                {
                    return;
                }
                if (step == 0)
                {
                    step = 1;
                    dialog.BeginInvoke(new Action(() =>
                    {
                        foreach (string page in new[] { "PnPProject", "PnPDrawings", "PlantToolsGeneral", "PnPProject" })
                        {
                            dialog.SelectNode(page);
                        }
                        step = 2;
                    }));
                    return;
                }
                timer.Stop();
                dialog.Close();
                Console.WriteLine("driver: dialog closed");
            };
            timer.Start();
        }
    }
}
