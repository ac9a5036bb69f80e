/*
 * Tests the collaboration helper against the plant project that is currently open in the static
 * PlantApplication. Each test builds a new project folder with OpenProject, optionally adds a
 * server link that marks it as cloud or vault, and opens it. It then asks a CollaborationUtils
 * about collaboration state, Misc part membership, folder listings, check-in and download. The
 * open project is shared static state, so the class runs in the PlantApplication collection and
 * every test ends by closing the project.
 */
using System.Collections.Generic;
using System.IO;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantToolsCommon.Cloud;
using Xunit;

namespace FenroNor.Tests.Part001
{
    /// <summary>
    /// The collaboration layer over the host's current project, as the plug-ins hand it to the
    /// settings hub (SettingsManager.Instance.CollaborationUtils = new CollaborationUtils()).
    /// </summary>
    [Collection("PlantApplication")]
    public class CollaborationUtilsTests
    {
        /// <summary>
        /// Contents for DocumentServer.slnk: the cloud element alone makes a collaboration project,
        /// while the vault element also needs a server project id, as the vault test shows.
        /// </summary>
        private const string CloudLink = "<DocumentServer>\n<CloudDocumentService Region=\"US\" />\n</DocumentServer>";
        private const string VaultLink = "<DocumentServer>\n<VaultDocumentServer Server=\"vault\" />\n</DocumentServer>";

        /// <summary>A project with a P&amp;ID part and a Misc part ("Related Files"); a server link when given.</summary>
        private static string OpenProject(string serverLink)
        {
            // A new temporary folder on each call, so tests never share project files.
            string folder = TestPaths.NewTempDir("collab_");
            Directory.CreateDirectory(Path.Combine(folder, "PID DWG"));
            Directory.CreateDirectory(Path.Combine(folder, "Related Files", "Config"));
            // The Misc part maps to "Related Files"; the Misc membership and folder listing checks
            // below are judged against that folder, not the P&ID one.
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                "<PlantProject Name=\"Collab\" Version=\"8.0\" Unit=\"mm\">" +
                "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" />" +
                "<ProjectPart Name=\"Misc\" Folder=\"Related Files\" />" +
                "</PlantProject>");
            if (serverLink != null)
            {
                // Without this file the project is treated as local.
                File.WriteAllText(Path.Combine(folder, "DocumentServer.slnk"), serverLink);
            }

            // Tests that write files after this call open the same Project.xml again before
            // querying.
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            return folder;
        }

        [Fact]
        public void TellsALocalProjectFromACloudProject()
        {
            OpenProject(null);
            ICollaborationUtils local = new CollaborationUtils();
            Assert.False(local.IsCollaborationProject());

            OpenProject(CloudLink);
            ICollaborationUtils cloud = new CollaborationUtils();
            Assert.True(cloud.IsCollaborationProject());
            PlantApplication.CloseProject();
        }

        [Fact]
        public void AVaultProjectCountsOnlyOnceItsServerProjectIsKnown()
        {
            OpenProject(VaultLink);
            var utils = new CollaborationUtils();
            Assert.False(utils.IsCollaborationProject());

            // The same instance now answers true, so IsCollaborationProject reads the current
            // project's ProjectId at call time rather than at construction.
            PlantApplication.CurrentProject.DocumentService.ProjectId = "vault-project-7";
            Assert.True(utils.IsCollaborationProject());
            PlantApplication.CloseProject();
        }

        [Fact]
        public void FindsWhichFilesTheMiscPartHolds()
        {
            string folder = OpenProject(CloudLink);
            // Config is nested below the Misc root and still counts; notes.txt lies in the project
            // root, outside every Misc folder.
            string inMisc = Path.Combine(folder, "Related Files", "Config", "Links.xml");
            File.WriteAllText(inMisc, "<Links />");
            string outside = Path.Combine(folder, "notes.txt");
            File.WriteAllText(outside, "x");
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));

            ICollaborationUtils utils = new CollaborationUtils();
            Assert.True(utils.ExistsInMisc(inMisc));
            Assert.False(utils.ExistsInMisc(outside));
            // An empty path gives false rather than throwing.
            Assert.False(utils.ExistsInMisc(string.Empty));
            PlantApplication.CloseProject();
        }

        [Fact]
        public void ListsTheFilesOfAMiscFolderThatMatchTheFilter()
        {
            string folder = OpenProject(CloudLink);
            string config = Path.Combine(folder, "Related Files", "Config");
            foreach (string name in new[] { "b.xml", "a.xml", "readme.txt" })
            {
                File.WriteAllText(Path.Combine(config, name), name);
            }
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));

            // Results are full paths in name order: b.xml was written before a.xml, yet a.xml
            // comes first.
            List<string> files = new CollaborationUtils().GetFileNamesFromCollaborationFolder(config, "*.xml");

            Assert.Equal(new[] { Path.Combine(config, "a.xml"), Path.Combine(config, "b.xml") }, files);
            // With no filter, all three files are listed, readme.txt included.
            Assert.Equal(3, new CollaborationUtils().GetFileNamesFromCollaborationFolder(config).Count);
            PlantApplication.CloseProject();
        }

        [Fact]
        public void ListsNothingForALocalProjectAnUnknownFolderOrNoMatch()
        {
            string folder = OpenProject(null);
            string config = Path.Combine(folder, "Related Files", "Config");
            File.WriteAllText(Path.Combine(config, "a.xml"), "a");
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            // A local project gives null even though the folder exists and holds a.xml.
            Assert.Null(new CollaborationUtils().GetFileNamesFromCollaborationFolder(config));

            folder = OpenProject(CloudLink);
            config = Path.Combine(folder, "Related Files", "Config");
            File.WriteAllText(Path.Combine(config, "a.xml"), "a");
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
            var utils = new CollaborationUtils();
            // Null also for a folder of a non-Misc part, for a filter with no match (null, not an
            // empty list) and for a blank folder name.
            Assert.Null(utils.GetFileNamesFromCollaborationFolder(Path.Combine(folder, "PID DWG")));
            Assert.Null(utils.GetFileNamesFromCollaborationFolder(config, "*.dwg"));
            Assert.Null(utils.GetFileNamesFromCollaborationFolder("  "));
            PlantApplication.CloseProject();
        }

        /// <summary>
        /// Two working copies of a cloud project on the local document service: what A checks in, B's download (as
        /// the settings hub calls it, e.g. for 019's NPO task files) gets, though B's copy is an hour older; B's own
        /// later change stays.
        /// </summary>
        [Fact]
        public void ADownloadGetsALaterCheckInAndKeepsALaterLocalChange()
        {
            // This project, opened without a server link, is the store from which both working
            // copies are made.
            string store = OpenProject(null);
            File.WriteAllText(Path.Combine(store, "Related Files", "valves.txt"), "valves v1");
            string[] copies = { Part049.CloudDataCacheTests.WorkingCopy(store), Part049.CloudDataCacheTests.WorkingCopy(store) };
            string a = Path.Combine(copies[0], "Related Files", "valves.txt");
            string b = Path.Combine(copies[1], "Related Files", "valves.txt");
            // B's file is backdated an hour, so A's later check-in is newer and the download must
            // replace it.
            File.SetLastWriteTime(b, System.DateTime.Now.AddHours(-1));

            PlantApplication.OpenProject(Path.Combine(copies[0], "Project.xml"));
            ICollaborationUtils utils = new CollaborationUtils();
            utils.CheckOut(a);
            File.WriteAllText(a, "valves v2");
            utils.CheckIn(a);
            PlantApplication.OpenProject(Path.Combine(copies[1], "Project.xml"));
            utils.Download(b, false);
            string downloaded = File.ReadAllText(b);
            // Now B's local file is newer than the checked-in v2, so the second Download leaves it
            // as it is.
            File.WriteAllText(b, "valves mine");
            utils.Download(b, false);
            PlantApplication.CloseProject();

            Assert.Equal("valves v2", downloaded);
            Assert.Equal("valves mine", File.ReadAllText(b));
        }

        /// <summary>A working copy's file that nobody holds, edited after its last check-in, shows as newer.</summary>
        [Fact]
        public void ALocalEditOfAFileNobodyHoldsIsReportedNewer()
        {
            string store = OpenProject(null);
            File.WriteAllText(Path.Combine(store, "Related Files", "valves.txt"), "valves v1");
            // The store file is backdated, so the edit in the working copy is clearly later than
            // the last check-in.
            File.SetLastWriteTime(Path.Combine(store, "Related Files", "valves.txt"), System.DateTime.Now.AddHours(-1));
            string copy = Part049.CloudDataCacheTests.WorkingCopy(store);
            string file = Path.Combine(copy, "Related Files", "valves.txt");
            File.WriteAllText(file, "valves mine");

            PlantApplication.OpenProject(Path.Combine(copy, "Project.xml"));
            DocumentServer server = PlantApplication.CurrentProject.DocumentService;
            // Signs in with the service's own login and sign-in URL before any status is read.
            server.SignIn(server.LogIn(), server.SignInUrl);
            var projectFile = MiscUtils.GetMiscProjectFile(PlantApplication.CurrentProject, file);
            // The status comes straight from the server helpers for the Misc project file, without
            // CollaborationUtils.
            var status = VaultFileStatusMethods.GetVaultFileStatus(server, projectFile);
            PlantApplication.CloseProject();

            Assert.Equal(CollaborationDataNodeBase.VaultFileStatus.NotCheckoutNewerVersion, status);
        }
    }
}
