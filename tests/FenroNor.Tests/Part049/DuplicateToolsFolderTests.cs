using System.IO;
using System.Linq;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantDataManagerPlugin;
using Xunit;

namespace FenroNor.Tests.Part049
{
    [Collection("PlantApplication")]
    public class DuplicateToolsFolderTests
    {
        /// <summary>
        /// The Misc part (the project folder) holds a copy of ACPlantTools under "Related Files". The
        /// command takes the copy and its files out of the Misc part and leaves the project's own
        /// ACPlantTools and the other related files.
        /// </summary>
        [Fact]
        public void RemoveDuplicateACPlantToolsFolderTakesTheCopyOutOfTheMiscPart()
        {
            string folder = PdmTestProject.Create(out _);
            Directory.CreateDirectory(Path.Combine(folder, "Related Files"));
            File.WriteAllText(Path.Combine(folder, "Related Files", "notes.txt"), "");
            string copy = Path.Combine(folder, "Related Files", "ACPlantTools");
            Directory.CreateDirectory(copy);
            File.WriteAllText(Path.Combine(copy, "PlantTools.zip"), "");

            string[] left;
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            try
            {
                Project misc = PlantApplication.ProjectPart("Misc");

                new PelberaPlantDataManagerCommands().RemoveDuplicateACPlantToolsFolder();

                left = misc.GetProjectItemsByType(null).Select(i => (i as PnPProjectFolder)?.RelativeFolderPath ?? (i as PnPProjectFile)?.RelativeFileName).ToArray();
            }
            finally
            {
                PlantApplication.CloseProject();
            }

            Assert.DoesNotContain(left, p => p.StartsWith("Related Files\\ACPlantTools"));
            // The host records the items' paths in its Windows form.
            Assert.Contains("Related Files\\notes.txt", left);
            Assert.Contains("ACPlantTools\\ACPProcessPower.dcf", left);
        }
    }
}
