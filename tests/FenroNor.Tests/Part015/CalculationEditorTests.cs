/*
 * Builds a minimal Plant project on disk, adds a Sheet/Scale drawing property to its ortho part
 * and saves that part's database. It then opens the project again through PlantProject_ and checks
 * that a calculation editor configured for ortho drawings lists the property by its qualified
 * name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using PropertyType = FenroNor.ElriTor.Enums.PropertyType;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Enums;
using FenroNor.PluginUtils.Calculations;
using Xunit;

namespace FenroNor.Tests.Part015
{
    /// <summary>
    /// The calculation editor (under Xvfb) on a project with P&amp;ID, piping and ortho parts, whose ortho
    /// drawing O-001 has the drawing property Sheet/Scale.
    /// </summary>
    [Collection("PlantApplication")]
    public class CalculationEditorTests
    {
        [Fact]
        public void AnOrthoDrawingsCalculationOffersTheOrthoDrawingsProperties()
        {
            string folder = TestPaths.NewTempDir("plant015calc_");
            string file = Path.Combine(folder, "Project.xml");
            File.WriteAllText(file,
                "<PlantProject Name=\"Demo\" Version=\"8.0\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" />" +
                "<ProjectPart Name=\"Piping\" Folder=\"Plant 3D Models\" Database=\"Piping.dcf\" />" +
                "<ProjectPart Name=\"Ortho\" Folder=\"Orthos\" Database=\"Ortho.dcf\" /></PlantProject>");
            Directory.CreateDirectory(Path.Combine(folder, "Orthos"));
            // An empty O-001.dwg in the ortho part's Orthos folder gives the part a drawing for
            // the drawing property to belong to.
            File.WriteAllText(Path.Combine(folder, "Orthos", "O-001.dwg"), string.Empty);
            Project ortho = PlantProject.LoadProject(file, false).ProjectParts["Ortho"];
            ortho.AddDrawingProperty(new DrawingProperty("Sheet", "Scale"));
            // Saving to DataCacheFile puts the new property on disk, which is what the separately
            // opened PlantProject_ below reads when it loads the same project file.
            ortho.DataLinksManager.GetPnPDatabase().SaveAs(ortho.DataCacheFile);

            // The Drawing property type, together with the ortho class type and the PnPDrawings
            // class name, selects whose drawing properties the editor gathers.
            var config = new CalculationConfiguration { PropertyType = PropertyType.Drawing, ClassType = ClassType.OrthoClass, ClassName = "PnPDrawings" };
            using (var project = new PlantProject_(file, null, null, true, false))
            using (var editor = new CalculationEditor(project, null, config))
            {
                // The drawing properties that the expression is checked against and that its editor offers.
                var properties = (List<CategorizedProperty>)typeof(CalculationEditor)
                    .GetMethod("GetDrawingProperties", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, null);
                // The private GetDrawingProperties is reached through reflection. The expected
                // qualified name joins category and property with an underscore, so Sheet and
                // Scale become Sheet_Scale.
                Assert.Contains("Sheet_Scale", properties.Select(p => p.QualifiedName));
            }
        }
    }
}
