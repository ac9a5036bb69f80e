using System.IO;
using Autodesk.ProcessPower.PlantInstance;
using FenroNor.PlantProjectConfig;

namespace FenroNor.Tests.Part019
{
    /// <summary>
    /// A project folder as both the host stand-in and the settings hub read it: the stand-in reads
    /// the root's attributes and its ProjectPart children, the hub the ProjectName and
    /// ProjectParts elements of the same Project.xml.
    /// </summary>
    internal static class SettingsTestProject
    {
        public static string Open()
        {
            string folder = Part014.TestProject.Create(out _, out _);
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<Project Name=\"Demo\" Description=\"Test plant\" Version=\"8.0\" AcadVersion=\"2024\" Standard=\"eISO_Standard\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" Database=\"ProcessPower.dcf\" />" +
                "<ProjectName>Demo</ProjectName>" +
                "<ProjectParts>" +
                "<ProjectPart name=\"PnId\" relativeFileName=\"PnIdPart.xml\" />" +
                "<ProjectPart name=\"Misc\" relativeFileName=\"MiscPart.xml\" />" +
                "</ProjectParts>" +
                "</Project>");
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            return folder;
        }

        /// <summary>Saves and forgets the project's settings, as the host does before closing it, and closes it.</summary>
        public static void Close()
        {
            SettingsManager.Instance.CurrentProjectClosing();
            PlantApplication.CloseProject();
        }

        public static void Reopen(string folder)
        {
            Close();
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
        }
    }
}
