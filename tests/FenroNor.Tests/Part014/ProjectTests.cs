/*
 * Checks project-level helpers against projects written by TestProject. It covers reading the
 * current project's name, folders, parts, standard and unit, opening a Project.xml directly, and
 * finding and opening drawings. It also covers project open and close events raised to handlers
 * bound by reflection, and whether a database link file needs a user and password. Tests that open
 * the current project close it again, in finally where an assertion might fail first.
 */
using System.IO;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.PlantInstance;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor.Enums;
using Xunit;

namespace FenroNor.Tests.Part014
{
    [Collection("PlantApplication")]
    public class ProjectTests
    {
        [Fact]
        public void OpensTheCurrentProjectAndReadsItsPartsAndFolders()
        {
            string folder = TestProject.Open(out _, out _);

            Assert.Equal(folder, PlantProject_.ProjectFolderPath);
            Assert.Equal(Path.Combine(folder, "Project.xml"), PlantProject_.ProjectFilePath);
            Assert.Equal("Demo", PlantProject_.ProjectName);
            Assert.Equal("PnId", ProjectUtils.GetCurrentProjectPnIdPart().Name);
            // The drawings folder is the part's Folder attribute under the project folder.
            Assert.Equal(Path.Combine(folder, "PID DWG"), ProjectUtils.GetCurrentProjectPart(ProjectPart.PnId).ProjectDwgDirectory);
            // The Piping part comes from the second ProjectPart element, which has no Database
            // attribute.
            Assert.Equal("Piping", ProjectUtils.GetCurrentProjectPipingPart().Name);
            Assert.Equal("eISO_Standard", ProjectUtils.GetProjectStandardType(ProjectUtils.GetCurrentProjectPnIdPart()));
            Assert.Equal("mm", ProjectUtils.ProjectUnit);

            PlantApplication.CloseProject();
            // After closing, the static project values and the current part read as null.
            Assert.Null(PlantProject_.ProjectFolderPath);
            Assert.Null(ProjectUtils.GetCurrentProjectPnIdPart());
        }

        [Fact]
        public void OpensAProjectFromItsFileWithItsVersion()
        {
            string folder = TestProject.Create(out _, out _);
            string file = Path.Combine(folder, "Project.xml");

            // The project is read straight from its file without becoming the current project. The
            // using block disposes it.
            using (var project = new PlantProject_(file, null, null, true, false))
            {
                Assert.Equal("Demo", project.Name);
                Assert.Equal("Test plant", project.Description);
                Assert.Equal(folder, project.ProjectFolder);
                // The count matches the two ProjectPart elements TestProject writes.
                Assert.Equal(2, project.ProjectPartsCount);
            }

            // The version and AcadVersion attributes are read from the file without opening the
            // project.
            PlantProject_.GetProjectVersionInfo(file, out string version, out string acadVersion);
            Assert.Equal("8.0", version);
            Assert.Equal("2024", acadVersion);
        }

        [Fact]
        public void FindsAndOpensTheProjectsDrawings()
        {
            string folder = TestProject.Create(out _, out _);
            string drawingFile = Path.Combine(folder, "PID DWG", "PID-001.dwg");
            // A file named like a drawing in the part's drawings folder is enough for the part to
            // find it by path and give its guid.
            File.WriteAllText(drawingFile, "drawing");
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            var part = ProjectUtils.GetCurrentProjectPnIdPart();
            string guid = ProjectUtils.GetDrawingGuid(part.GetDwgFileByName(drawingFile));
            Assert.False(string.IsNullOrEmpty(guid));

            // Starting from true shows that OpenDrawing sets the flag to false when it opens the
            // drawing itself.
            bool alreadyOpen = true;
            Document document = ProjectUtils.OpenDrawing(part, guid, null, true, ref alreadyOpen);
            try
            {
                Assert.False(alreadyOpen);
                Assert.Same(document, Application.DocumentManager.MdiActiveDocument);
                Assert.Equal(guid, ProjectUtils.FindProjectDrawingByActiveDocument().Guid);
                Assert.True(ProjectUtils.DoesDocumentBelongToCurrentProjectPnIdPart(document));

                // Opening the same guid again returns the document already open and sets the flag
                // to true.
                Assert.Same(document, ProjectUtils.OpenDrawing(part, guid, drawingFile, false, ref alreadyOpen));
                Assert.True(alreadyOpen);
                // A guid that belongs to no drawing of the part returns null.
                Assert.Null(ProjectUtils.OpenDrawing(part, System.Guid.NewGuid().ToString(), null, false, ref alreadyOpen));
            }
            finally
            {
                // The document may be null if OpenDrawing returned null, hence the
                // null-conditional call.
                document?.CloseAndDiscard();
                PlantApplication.CloseProject();
            }
        }

        /// <summary>
        /// The counters are static because the handlers are bound to static methods with no target.
        /// </summary>
        private static int _opened;
        private static int _toBeClosed;
        private static void OnOpened() => _opened++;
        private static void OnToBeClosed() => _toBeClosed++;

        [Fact]
        public void ProjectEventsReachHandlersBoundByReflection()
        {
            EventInfo opened = ProjectUtils.GetProjectOpenedEvent();
            EventInfo toBeClosed = ProjectUtils.GetProjectToBeClosedEvent();
            // CreateDelegate binds the static method by name. It succeeds only if the event's
            // delegate type takes no parameters, like OnOpened and OnToBeClosed.
            var onOpened = System.Delegate.CreateDelegate(opened.EventHandlerType, typeof(ProjectTests), nameof(OnOpened));
            var onToBeClosed = System.Delegate.CreateDelegate(toBeClosed.EventHandlerType, typeof(ProjectTests), nameof(OnToBeClosed));
            // A null target adds the handler to a static event.
            opened.AddEventHandler(null, onOpened);
            toBeClosed.AddEventHandler(null, onToBeClosed);
            try
            {
                // The counters are static and outlive a test, so they are reset before the project
                // is opened and closed.
                _opened = _toBeClosed = 0;
                TestProject.Open(out _, out _);
                PlantApplication.CloseProject();
                Assert.Equal(1, _opened);
                Assert.Equal(1, _toBeClosed);
            }
            finally
            {
                // Removing the handlers keeps later project opens from being counted.
                opened.RemoveEventHandler(null, onOpened);
                toBeClosed.RemoveEventHandler(null, onToBeClosed);
            }
        }

        [Fact]
        public void ServerDatabaseNeedsCredentialsUnlessTheLinkFileOrWindowsSuppliesThem()
        {
            string folder = TestPaths.NewTempDir();
            // The link file is XML naming SqlServer as the engine, with the given parameters
            // appended as name/value pairs. The values are written unescaped.
            string Link(params string[] parameters)
            {
                string path = Path.Combine(folder, System.Guid.NewGuid().ToString("N") + ".dcf");
                string xml = "<DatabaseLink><Parameter><Name>DatabaseEngine</Name><Value>SqlServer</Value></Parameter>";
                for (int i = 0; i < parameters.Length; i += 2)
                {
                    xml += "<Parameter><Name>" + parameters[i] + "</Name><Value>" + parameters[i + 1] + "</Value></Parameter>";
                }

                File.WriteAllText(path, xml + "</DatabaseLink>");
                return path;
            }

            string user = null, password = null;
            // A server link with a catalog but no user, password or integrated security needs
            // credentials.
            Assert.True(PlantProject_.DatabaseNeedsCredentials(Link("Data Source", "srv", "Initial Catalog", "Pid"), ref user, ref password));

            Assert.False(PlantProject_.DatabaseNeedsCredentials(Link("Data Source", "srv", "Integrated Security", "True"), ref user, ref password));

            // A link that holds a user and password needs no prompt. Those values are handed back
            // through the ref parameters.
            Assert.False(PlantProject_.DatabaseNeedsCredentials(Link("Data Source", "srv", "User ID", "bob", "Password", "pw"), ref user, ref password));
            Assert.Equal("bob", user);
            Assert.Equal("pw", password);

            string local = Path.Combine(folder, "local.dcf");
            // This file holds only a SQLite header rather than link XML. It is expected to need no
            // credentials.
            File.WriteAllText(local, "SQLite format 3\0");
            string u2 = null, p2 = null;
            Assert.False(PlantProject_.DatabaseNeedsCredentials(local, ref u2, ref p2));
        }
    }
}
