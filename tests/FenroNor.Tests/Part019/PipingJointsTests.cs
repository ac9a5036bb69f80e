/*
 * Creates a test project and writes a connector configuration with a single FL-FL joint next to
 * it. It opens the project and reads PlantJointConfigurations.Joints twice, checking that the
 * second read does not add the joints again. The project is closed in finally, so the shared
 * PlantApplication state is reset for the next test in the collection.
 */
using System.IO;
using Autodesk.ProcessPower.PlantInstance;
using FenroNor.PlantProjectConfig.Utilities;
using Xunit;

namespace FenroNor.Tests.Part019
{
    /// <summary>The joints of a project's piping connection rules, as the bolt calculation lists them.</summary>
    [Collection("PlantApplication")]
    public class PipingJointsTests
    {
        [Fact]
        public void TheJointsOfAProjectWithoutCompoundJointsAreListedOnceHoweverOftenTheyAreRead()
        {
            string folder = Part014.TestProject.Create(out _, out _);
            File.WriteAllText(Path.Combine(folder, "DefaultConnectorsConfig.xml"),
                "<ConnectorsConfiguration Name=\"Default\"><Joints><Joint><Name>FL-FL</Name></Joint></Joints></ConnectorsConfiguration>");
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            try
            {
                Assert.Equal("FL-FL", Assert.Single(PlantJointConfigurations.Joints).Name);
                Assert.Single(PlantJointConfigurations.Joints);
            }
            finally
            {
                PlantApplication.CloseProject();
            }
        }
    }
}
