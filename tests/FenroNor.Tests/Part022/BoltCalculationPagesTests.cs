using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ProcessPower.PlantInstance;
using DevExpress.XtraEditors;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using Xunit;
using Xunit.Abstractions;
using ProjectSetupDialog = FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup;

namespace FenroNor.Tests.Part022
{
    class LogList : List<string> { public new void Add(string s) { base.Add(s); File.AppendAllText("/tmp/sc23/explore.log", DateTime.Now.ToString("HH:mm:ss ") + s + "\n"); } }
    [Collection("PlantApplication")]
    public class BoltCalculationPagesTests
    {
        private readonly ITestOutputHelper _out;
        public BoltCalculationPagesTests(ITestOutputHelper o) { _out = o; }

        private static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        [Fact]
        public void Explore()
        {
            string folder = Part014.TestProject.Create(out _, out _);
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<Project Name=\"Demo\" Description=\"Test plant\" Version=\"8.0\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" />" +
                "<ProjectPart Name=\"Piping\" Folder=\"Plant 3D Models\" Database=\"Piping.dcf\" />" +
                "<ProjectName>Demo</ProjectName>" +
                "<ProjectParts><ProjectPart name=\"PnId\" relativeFileName=\"PnIdPart.xml\" /><ProjectPart name=\"Piping\" relativeFileName=\"PipingPart.xml\" /></ProjectParts>" +
                "</Project>");
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            bool loaded = AllModuleSettings.IsPlantExpressToolsAPILoaded;
            AllModuleSettings.IsPlantExpressToolsAPILoaded = true;
            try
            {
                var log = new LogList();
                log.Add("ctor");
                using (var dialog = new ProjectSetupDialog(ModuleKey.PlantExpressToolsAPI, null))
                {
                    log.Add("ctor done");
                    var timer = new Timer { Interval = 200 };
                    int step = 0;
                    timer.Tick += (s, e) =>
                    {
                        foreach (var m in Application.OpenForms.OfType<GenericDialogForm>().Where(f => f.Visible).ToList())
                        { log.Add("MSG " + m.Text + " | " + string.Join(" ", All(m).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t)))); m.DialogResult = DialogResult.OK; return; }
                        if (!dialog.Visible) return;
                        log.Add("tick " + step);
                        step++;
                        try
                        {
                            if (step == 1) log.Add("sel setup " + dialog.SelectNode("BoltCalculationSetup"));
                            else if (step == 2) { log.Add(string.Join(",", All(dialog).Where(c => c.Visible).Select(c => c.Name).Where(n => n.StartsWith("_")).Take(80))); }
                            else if (step == 3) log.Add("sel length " + dialog.SelectNode("BoltCalculationLength"));
                            else if (step == 4) { log.Add(string.Join(",", All(dialog).Where(c => c.Visible).Select(c => c.Name).Where(n => n.StartsWith("_")).Take(80))); }
                            else if (step == 5) log.Add("sel parts " + dialog.SelectNode("BoltCalculationParts"));
                            else if (step == 6) { log.Add(string.Join(",", All(dialog).Where(c => c.Visible).Select(c => c.Name).Where(n => n.StartsWith("_")).Take(80))); }
                            else if (step > 7) dialog.Close();
                        }
                        catch (Exception ex) { log.Add("EX " + ex); }
                    };
                    timer.Start();
                    Application.ThreadException += (s, e) => log.Add("TEX " + e.Exception);
                    dialog.ShowDialog();
                    timer.Stop();
                }
                foreach (var l in log) _out.WriteLine(l);
            }
            finally
            {
                AllModuleSettings.IsPlantExpressToolsAPILoaded = loaded;
                SettingsManager.Instance.CurrentProjectClosing();
                PlantApplication.CloseProject();
            }
        }
    }
}
