/*
 * Checks how PathVariables resolves an export path. When a report with the first counter name is
 * already on disk, the counter [C] moves to the next number. A path using a variable that was
 * never given a value throws SyntaxException.
 */
using System.IO;
using DevExpress.Drawing;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils;
using FenroNor.PlantToolsCommon;
using PathVariables = FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils.PathVariables;
using Xunit;

namespace FenroNor.Tests.Part019
{
    [Collection("PlantApplication")]
    public class ReportPathTests
    {
        [Fact]
        public void AnExistingReportMakesTheCounterMoveOnToTheNextName()
        {
            string folder = TestPaths.NewTempDir("report_");
            Directory.CreateDirectory(Path.Combine(folder, "out"));
            // An empty Pumps_1.pdf is enough to make the first counter name taken, so [C] is
            // expected to resolve to 2.
            File.WriteAllText(Path.Combine(folder, "out", "Pumps_1.pdf"), "");
            var vars = new PathVariables();
            vars.SetVariable(Variables.ProjectPath, folder);

            string[] paths = vars.ResolvePath("[PP]\\out\\Pumps_[C]", TargetType.Pdf.GetTargetExtension(DXImageFormat.Bmp));

            // Index 1 is expected to hold the file name alone, without folder or extension.
            Assert.Equal("Pumps_2", paths[1]);
        }

        [Fact]
        public void AnExportPathWithAVariableThatHasNoValueIsASyntaxError()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                var vars = new PathVariables();
                vars.SetVariable(Variables.ProjectPath, folder);

                // Only ProjectPath was given a value, so [PID] has none.
                Assert.Throws<SyntaxException>(() => { vars.ResolvePath("[PP]\\out\\Pumps_[PID]", ".pdf"); });
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }
    }
}
