/*
 * Sets up a temporary project with two empty drawing files. A legend configuration points its
 * title block at TB-A in A.dwg, and a block reader reports one block per file, named after that
 * file. WithPage builds the project, the wizard and a host form, enters page 2, then hands the
 * configuration, the page and the folder to each test. The static path variables are cleared
 * before and after, so values from one test do not carry into the next. The tests check that the
 * saved block is selected again on entry, and that pointing the page at another file drops the
 * block name.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon.Wizard;
using FenroNor.PluginUtils.Legend;
using FenroNor.PluginUtils.Legend.Wizard;
using Xunit;

namespace FenroNor.Tests.Part015
{
    /// <summary>
    /// The legend wizard's title block page (under Xvfb) on a project with two block drawings,
    /// A.dwg holding block TB-A ("Title A") and B.dwg holding TB-B ("Title B").
    /// </summary>
    [Collection("PlantApplication")]
    public class TitleBlockPageTests
    {
        /// <summary>The blocks of the two drawings, as the host's drawing reader lists them.</summary>
        private sealed class BlockReader : IExpressToolsUtils
        {
            /// <summary>
            /// For A.dwg this gives TB-A mapped to "Title A". The drawing files are empty, so the
            /// names come from the file name alone.
            /// </summary>
            public Dictionary<string, string> ExtractObjectsFromFile(string dwgFlePath) =>
                new Dictionary<string, string> { { "TB-" + Path.GetFileNameWithoutExtension(dwgFlePath), "Title " + Path.GetFileNameWithoutExtension(dwgFlePath) } };
            public StringCollection GetAnnotationStyles(string className) => new StringCollection();
            public string DefineStartpointInDrawing() => null;
            public string DefineMaxLengthAndHeight(bool isLength) => null;
            public string AssembleLegendConfigurationsFolderPath(out bool isProjectRelated) { isProjectRelated = true; return null; }
            public void ValidateLegendConfigName(string configName) { }
        }

        private static void WithPage(System.Action<LegendConfiguration, IWizardPage, string> test)
        {
            // PathVariables is static, so clearing it first stops values left by an earlier test
            // in the collection from affecting path handling here.
            PathVariablesUtilities.PathVariables = null;
            string folder = TestPaths.NewTempDir("plant015tb_");
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<Project Name=\"Demo\" Version=\"8.0\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectName>Demo</ProjectName><ProjectParts><ProjectPart name=\"PnId\" relativeFileName=\"PnIdPart.xml\" /></ProjectParts></Project>");
            File.WriteAllText(Path.Combine(folder, "A.dwg"), string.Empty);
            File.WriteAllText(Path.Combine(folder, "B.dwg"), string.Empty);
            var config = LegendConfiguration.CreateNew(folder);
            config.TitleBlock.SourceType = TitleBlockSource.FromBlock;
            // The internal and the path-variable file names are set to the same absolute path, so
            // the two agree.
            config.TitleBlock.FileNameInternal = Path.Combine(folder, "A.dwg");
            config.TitleBlock.PathVarFileName = Path.Combine(folder, "A.dwg");
            config.TitleBlock.Name = "TB-A";
            // The using blocks are disposed in reverse order: the form first, then the wizard,
            // then the project.
            using (var project = new PlantProject_(Path.Combine(folder, "Project.xml"), null, null, true, false))
            using (var wizard = new LegendConfigWizard(project, null, config, new BlockReader(), new List<string>()))
            using (var form = new Form())
            {
                IWizardPage page = wizard.GetPage(2);
                // The page's control is placed on a form before the page is entered; the form is
                // never shown.
                form.Controls.Add(page.Control);
                try
                {
                    page.OnEnterWizardPage();
                    test(config, page, folder);
                }
                finally
                {
                    // Reset in finally, so it is cleared even when the test body throws.
                    PathVariablesUtilities.PathVariables = null;
                }
            }
        }

        private static T Find<T>(IWizardPage page, string name) where T : Control => (T)page.Control.Controls.Find(name, true)[0];

        [Fact]
        public void TheSavedBlockIsSelectedAgainByItsKey()
        {
            WithPage((config, page, folder) =>
            {
                // The combo's SelectedValue is the block key, TB-A, not its display title "Title
                // A".
                Assert.Equal("TB-A", Find<ComboBox>(page, "_blockcombo").SelectedValue);
                Assert.Equal("TB-A", config.TitleBlock.Name);
                Assert.True(page.IsCompleted);
            });
        }

        [Fact]
        public void ABlockChosenInAnotherFileIsNotKeptForANewFile()
        {
            WithPage((config, page, folder) =>
            {
                Find<TextBox>(page, "_txtblock").Text = Path.Combine(folder, "B.dwg");
                // Leaving the page writes the typed file into the configuration. TB-A belongs to
                // A.dwg, so the block name is cleared and the page stays incomplete until a block
                // of B.dwg is chosen.
                page.OnLeaveWizardPage();

                Assert.Equal(Path.Combine(folder, "B.dwg"), config.TitleBlock.FileNameInternal);
                Assert.Null(config.TitleBlock.Name);
                Assert.False(page.IsCompleted);
            });
        }
    }
}
