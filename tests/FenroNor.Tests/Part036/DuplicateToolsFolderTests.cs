using System.IO;
using System.Linq;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantSpecDriven;
using Xunit;

namespace FenroNor.Tests.Part036
{
    [Collection("PlantApplication")]
    public class DuplicateToolsFolderTests
    {
        /// <summary>
        /// The project's Misc part (the project folder) holds a copy of ACPlantTools under "Related
        /// Files". The command takes the copy and its file out of the Misc part and leaves the
        /// other related files.
        /// </summary>
        [Fact]
        public void AQAPTRemoveDuplicateBelvoViaToolsFolderTakesTheCopyOutOfTheMiscPart()
        {
            string folder = PsdTestProject.Create();
            string projectFile = Path.Combine(folder, "Project.xml");
            File.WriteAllText(projectFile, File.ReadAllText(projectFile).Replace("<ProjectName>", "<ProjectPart Name=\"Misc\" Folder=\".\" /><ProjectName>"));
            string copy = Path.Combine(folder, "Related Files", "ACPlantTools");
            Directory.CreateDirectory(copy);
            File.WriteAllText(Path.Combine(folder, "Related Files", "notes.txt"), "");
            File.WriteAllText(Path.Combine(copy, "PlantTools.zip"), "");

            string[] left;
            PlantApplication.OpenProject(projectFile);
            try
            {
                Project misc = PlantApplication.ProjectPart("Misc");

                new PlantSpecDrivenCommands().RemoveDuplicateBelvoViaToolsFolder();

                left = misc.GetProjectItemsByType(null).Select(i => i.Name).ToArray();
            }
            finally
            {
                PlantApplication.CloseProject();
            }

            Assert.DoesNotContain("ACPlantTools", left);
            Assert.DoesNotContain("PlantTools.zip", left);
            Assert.Contains("notes.txt", left);
            Assert.Contains("Related Files", left);
        }
    }
}
