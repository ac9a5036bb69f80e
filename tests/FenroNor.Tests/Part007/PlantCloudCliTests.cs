using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Microsoft.Win32;
using Xunit;

namespace FenroNor.Tests.Part007
{
    /// <summary>
    /// The PlantCloudCLI plug-in as the programs drive it: CloudCliConsole starts the CAD host
    /// (bin/AcadHost.exe, found through the host's product key) with the plug-in and its
    /// PlantCLIStartPlantCloud command, then writes commands to the shared command file, which
    /// the plug-in's CommandManager answers.
    /// </summary>
    public class PlantCloudCliTests : IDisposable
    {
        private static int AppId => Process.GetCurrentProcess().Id;

        private static string User => Environment.UserName;

        // The user's list of downloaded server projects, which a download writes to.
        private static string MappingFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", "ServerProjectMapping.xml");

        private readonly object _acadLocation;
        private readonly string _storeVariable, _workingFolderVariable;
        private readonly byte[] _mapping;
        private readonly string _storeRoot = TestPaths.NewTempDir("p007store_");
        private readonly string _workingFolder = TestPaths.NewTempDir("p007work_");

        public PlantCloudCliTests()
        {
            // The installed host, as its installer (and the host program itself) registers it; put back after.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(HostApplicationServices.Current.MachineRegistryProductRootKey))
            {
                _acadLocation = key.GetValue("AcadLocation");
                key.SetValue("AcadLocation", TestPaths.BinDir);
            }
            // The local document service's store root and working folder, settings the console inherits; put back after.
            _storeVariable = Environment.GetEnvironmentVariable("ACAD_STUB_DOCUMENT_STORE");
            _workingFolderVariable = Environment.GetEnvironmentVariable("ACAD_STUB_WORKING_FOLDER");
            Environment.SetEnvironmentVariable("ACAD_STUB_DOCUMENT_STORE", _storeRoot);
            Environment.SetEnvironmentVariable("ACAD_STUB_WORKING_FOLDER", _workingFolder);
            _mapping = File.Exists(MappingFile) ? File.ReadAllBytes(MappingFile) : null;
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(HostApplicationServices.Current.MachineRegistryProductRootKey))
            {
                if (_acadLocation == null)
                    key.DeleteValue("AcadLocation", false);
                else
                    key.SetValue("AcadLocation", _acadLocation);
            }
            Environment.SetEnvironmentVariable("ACAD_STUB_DOCUMENT_STORE", _storeVariable);
            Environment.SetEnvironmentVariable("ACAD_STUB_WORKING_FOLDER", _workingFolderVariable);
            if (_mapping != null)
                File.WriteAllBytes(MappingFile, _mapping);
            else
                File.Delete(MappingFile);
        }

        private static string NewProject(bool onCloud, string miscFolder = "Misc")
        {
            string folder = TestPaths.NewTempDir("p007_");
            // The parts as the host stand-in reads them, and as the settings (019's ProjectDefinition) read them.
            File.WriteAllText(Path.Combine(folder, "Project.xml"),
                $"<Project Name=\"P\"><ProjectPart Name=\"Misc\" Folder=\"{miscFolder}\" /><ProjectParts><ProjectPart name=\"Misc\" relativeFileName=\"MiscPart.xml\" /></ProjectParts></Project>");
            if (onCloud)
            {
                File.WriteAllText(Path.Combine(folder, "DocumentServer.slnk"), "<DocumentServerLink>\n  <CloudDocumentService Name=\"Cloud\" />\n</DocumentServerLink>");
            }
            return Path.Combine(folder, "Project.xml");
        }

        /// <summary>
        /// A project put on the local server as the host stand-in's README says: its files copied
        /// into a folder of the store root, and a DocumentServer.slnk naming that folder in the project.
        /// </summary>
        private string PutOnServer(string storePath, string element, out string projectFile, string miscFolder = "Misc")
        {
            projectFile = NewProject(false, miscFolder);
            string local = Path.GetDirectoryName(projectFile);
            Directory.CreateDirectory(Path.Combine(local, "Misc"));
            File.WriteAllText(Path.Combine(local, "Misc", "a.txt"), "v1");
            string store = Path.Combine(_storeRoot, storePath);
            Directory.CreateDirectory(Path.Combine(store, "Misc"));
            File.Copy(projectFile, Path.Combine(store, "Project.xml"));
            File.Copy(Path.Combine(local, "Misc", "a.txt"), Path.Combine(store, "Misc", "a.txt"));
            File.WriteAllText(Path.Combine(local, "DocumentServer.slnk"), $"<DocumentServerLink>\n  <{element} Name=\"Server\" Folder=\"{store}\" />\n</DocumentServerLink>");
            return store;
        }

        /// <summary>A file's entry in the index of the project's server copy.</summary>
        private static XElement StoreItem(string store, string path) =>
            XDocument.Load(Path.Combine(store, "DocumentStore.xml")).Root.Elements("Item").Single(i => ((string)i.Attribute("Path")).EndsWith(path));

        [Fact]
        public void CloudProjectOnTheLocalServerLoadsAndItsFilesAreCheckedOutAndIn()
        {
            string store = PutOnServer(Path.Combine("Cloud", "Hub", "Plant", "P"), "CloudDocumentService", out string project);
            string a = Path.Combine(Path.GetDirectoryName(project), "Misc", "a.txt");
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                Assert.False(CloudCliConsole.IsFileCheckedOutByMe(AppId, project, a).GetAwaiter().GetResult());

                CloudCliConsole.CheckOutFile(AppId, project, a).GetAwaiter().GetResult();
                Assert.True(CloudCliConsole.IsFileCheckedOutByMe(AppId, project, a).GetAwaiter().GetResult());
                Assert.Equal(User, CloudCliConsole.GetCheckedOutByUser(AppId, project, a).GetAwaiter().GetResult());
                Assert.Equal(User, (string)StoreItem(store, "Misc/a.txt").Attribute("CheckedOutBy"));

                File.WriteAllText(a, "v2");
                CloudCliConsole.CheckInFile(AppId, project, a, false, false).GetAwaiter().GetResult();
                Assert.Equal("2", (string)StoreItem(store, "Misc/a.txt").Attribute("Version"));
                Assert.Equal("", (string)StoreItem(store, "Misc/a.txt").Attribute("CheckedOutBy"));
                Assert.Equal("v2", File.ReadAllText(Path.Combine(store, "Misc", "a.txt")));
                Assert.False(CloudCliConsole.IsFileCheckedOutByMe(AppId, project, a).GetAwaiter().GetResult());
                Assert.True(string.IsNullOrEmpty(CloudCliConsole.GetCheckedOutByUser(AppId, project, a).GetAwaiter().GetResult()));

                // A file not checked out is not checked in; a download keeps the local change, made after the last check-in.
                File.WriteAllText(a, "v3");
                CloudCliConsole.CheckInFile(AppId, project, a, false, false).GetAwaiter().GetResult();
                Assert.Equal("2", (string)StoreItem(store, "Misc/a.txt").Attribute("Version"));
                CloudCliConsole.DownloadFile(AppId, project, a).GetAwaiter().GetResult();
                Assert.Equal("v3", File.ReadAllText(a));

                string b = Path.Combine(Path.GetDirectoryName(a), "b.txt");
                File.WriteAllText(b, "b");
                CloudCliConsole.CreateProjectFile(AppId, project, b).GetAwaiter().GetResult();
                CloudCliConsole.AddFileToServer(AppId, project, b).GetAwaiter().GetResult();
                Assert.Equal("b", File.ReadAllText(Path.Combine(store, "Misc", "b.txt")));
                Assert.True(CloudCliConsole.FileExistsOnServer(AppId, project, b).GetAwaiter().GetResult());
                CloudCliConsole.RemoveFileFromServer(AppId, project, b).GetAwaiter().GetResult();
                Assert.False(File.Exists(Path.Combine(store, "Misc", "b.txt")));
                Assert.Equal("true", (string)StoreItem(store, "Misc/b.txt").Attribute("Deleted"));

                // The user's data cache: added, checked out, checked in again.
                string cache = Path.Combine(Path.GetDirectoryName(project), @"ACPlantTools\PlantDataManager", $"PDMDataCache_{User}.dcf");
                Directory.CreateDirectory(Path.GetDirectoryName(cache));
                File.WriteAllText(cache, "cache");
                var file = new CloudCliCommandFile(AppId);
                file.WaitForEnd(file.AddCommand("CheckInCurrentUserCache", false, false, project).Id, TimeSpan.FromSeconds(60));
                Assert.Equal("1", (string)StoreItem(store, $"PDMDataCache_{User}.dcf").Attribute("Version"));
                file.WaitForEnd(file.AddCommand("CheckOutCurrentUserCache").Id, TimeSpan.FromSeconds(60));
                Assert.Equal(User, (string)StoreItem(store, $"PDMDataCache_{User}.dcf").Attribute("CheckedOutBy"));
                file.WaitForEnd(file.AddCommand("CheckInCurrentUserCache", false, false, project).Id, TimeSpan.FromSeconds(60));
                Assert.Equal("2", (string)StoreItem(store, $"PDMDataCache_{User}.dcf").Attribute("Version"));
                Assert.Equal("", (string)StoreItem(store, $"PDMDataCache_{User}.dcf").Attribute("CheckedOutBy"));
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        /// <summary>
        /// The sweeps over the project's ACPlantTools folder (the Misc part being the project
        /// folder): each checks in the new or changed files, and the full PlantTools download
        /// puts the server's PlantTools files back, and the files that their settings name.
        /// </summary>
        [Fact]
        public void SweepsCheckInThePlantDataManagerFilesAndTheFullDownloadBringsBackPlantToolsFiles()
        {
            string store = PutOnServer(Path.Combine("Cloud", "Hub", "Plant", "P"), "CloudDocumentService", out string project, ".");
            string pdm = Path.Combine(Path.GetDirectoryName(project), "ACPlantTools", "PlantDataManager");
            string npo = Path.Combine(pdm, $"NPO_{Guid.NewGuid()}.xml");
            string links = Path.Combine(Path.GetDirectoryName(project), "ACPlantTools", "PlantLink", "Links.xml");
            Directory.CreateDirectory(pdm);
            Directory.CreateDirectory(Path.GetDirectoryName(links));
            File.WriteAllText(Path.Combine(pdm, "PDMDataCache_other.dcf"), "cache");
            File.WriteAllText(npo, "npo");
            File.WriteAllText(Path.Combine(pdm, "ARelationshipTypes.xml"), "a");
            File.WriteAllText(links, "v1");
            // A bolt calculation setting that only the server holds, and the catalog that it names as the project
            // setup (022) writes it here: its folder formula joined with the file name.
            string bolts = Path.Combine("ACPlantTools", "PlantExpressTools", "BoltCalculation");
            Directory.CreateDirectory(Path.Combine(store, bolts));
            File.WriteAllText(Path.Combine(store, bolts, "BoltCalculation.xml"), @"<BoltCalculationSettings><BoltCatalog>[PP]\ACPlantTools\PlantExpressTools\BoltCalculation/BoltCatalog.db</BoltCatalog></BoltCalculationSettings>");
            File.WriteAllText(Path.Combine(store, bolts, "BoltCatalog.db"), "catalog");
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                var file = new CloudCliCommandFile(AppId);
                string Version(string name) => (string)StoreItem(store, "ACPlantTools/PlantDataManager/" + name).Attribute("Version");

                CloudCliConsole.CheckInAllUsersDataCaches(AppId).GetAwaiter().GetResult();
                Assert.Equal("1", Version("PDMDataCache_other.dcf"));
                CloudCliConsole.CheckInAllNpoDataCaches(AppId, project, false, new[] { npo }, null).GetAwaiter().GetResult();
                Assert.Equal("1", Version(Path.GetFileName(npo)));
                file.WaitForEnd(file.AddCommand("DownloadAllRelationship").Id, TimeSpan.FromSeconds(60));
                Assert.Equal("1", Version("ARelationshipTypes.xml"));
                File.WriteAllText(Path.Combine(pdm, "BRelationshipTypes.xml"), "b");
                file.WaitForEnd(file.AddCommand("CheckInAllRelationship", project, false).Id, TimeSpan.FromSeconds(60));
                Assert.Equal("1", Version("BRelationshipTypes.xml"));
                // A changed NPO cache, checked out, is checked in before the download.
                CloudCliConsole.CheckOutFile(AppId, project, npo).GetAwaiter().GetResult();
                File.WriteAllText(npo, "npo2");
                CloudCliConsole.DownloadAllNpoCaches(AppId).GetAwaiter().GetResult();
                Assert.Equal("2", Version(Path.GetFileName(npo)));
                // An emptied cache that the user holds checked out is taken off the server (025's removeCache).
                CloudCliConsole.CheckOutFile(AppId, project, npo).GetAwaiter().GetResult();
                CloudCliConsole.CheckInAllNpoDataCaches(AppId, project, false, null, new[] { npo }).GetAwaiter().GetResult();
                Assert.Equal("true", (string)StoreItem(store, Path.GetFileName(npo)).Attribute("Deleted"));

                CloudCliConsole.CreateProjectFile(AppId, project, links).GetAwaiter().GetResult();
                CloudCliConsole.AddFileToServer(AppId, project, links).GetAwaiter().GetResult();
                File.WriteAllText(links, "v2");
                file.WaitForEnd(file.AddCommand("DownloadAllPTFiles", project, "Full").Id, TimeSpan.FromSeconds(60));
                Assert.Equal("v1", File.ReadAllText(links));
                Assert.Equal("catalog", File.ReadAllText(Path.Combine(Path.GetDirectoryName(project), bolts, "BoltCatalog.db")));
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        /// <summary>
        /// Files that another user put on the server, the tools archive and a note beside a loose tools
        /// file, are items of the Misc part here too: the console finds the note on the server, the
        /// PlantTools download fetches the archive, and the migration to it keeps the note's folder.
        /// </summary>
        [Fact]
        public void FilesOnlyOnTheServerAreFoundFetchedAndKeptByTheMigration()
        {
            string store = PutOnServer(Path.Combine("Cloud", "Hub", "Plant", "P"), "CloudDocumentService", out string project, ".");
            string local = Path.GetDirectoryName(project), links = Path.Combine("ACPlantTools", "PlantLink", "Links.xml");
            foreach (string folder in new[] { local, store })
            {
                Directory.CreateDirectory(Path.Combine(folder, "ACPlantTools", "PlantLink"));
                File.WriteAllText(Path.Combine(folder, links), "<Links />");
            }
            File.WriteAllBytes(Path.Combine(store, "ACPlantTools", "PlantTools.zip"), new byte[] { 0x50, 0x4b, 5, 6 }.Concat(new byte[18]).ToArray());
            File.WriteAllText(Path.Combine(store, "ACPlantTools", "PlantLink", "note.txt"), "note");
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                Assert.True(CloudCliConsole.IsFileOrphanedOnServer(AppId, project, @"ACPlantTools\PlantLink", "note.txt").GetAwaiter().GetResult());
                Assert.False(CloudCliConsole.IsFileOrphanedOnServer(AppId, project, @"ACPlantTools\PlantLink", "other.txt").GetAwaiter().GetResult());

                var file = new CloudCliCommandFile(AppId);
                file.WaitForEnd(file.AddCommand("DownloadAllPTFiles", project, "Default").Id, TimeSpan.FromSeconds(60));
                Assert.True(File.Exists(Path.Combine(local, "ACPlantTools", "PlantTools.zip")));

                // The loose file goes into the archive and off the server; the note stays.
                CloudCliConsole.MigrateToZip(AppId).GetAwaiter().GetResult();
                Assert.False(File.Exists(Path.Combine(store, links)));
                Assert.Equal("note", File.ReadAllText(Path.Combine(store, "ACPlantTools", "PlantLink", "note.txt")));
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        /// <summary>
        /// While another user holds the tools archive, the migration to it leaves the loose file on the
        /// server and on disk (its content would reach no archive on the server).
        /// </summary>
        [Fact]
        public void MigrationLeavesTheLooseFilesWhileAnotherUserHoldsTheArchive()
        {
            string store = PutOnServer(Path.Combine("Cloud", "Hub", "Plant", "P"), "CloudDocumentService", out string project, ".");
            string local = Path.GetDirectoryName(project), links = Path.Combine("ACPlantTools", "PlantLink", "Links.xml");
            string zip = Path.Combine("ACPlantTools", "PlantTools.zip");
            foreach (string folder in new[] { local, store })
            {
                Directory.CreateDirectory(Path.Combine(folder, "ACPlantTools", "PlantLink"));
                File.WriteAllText(Path.Combine(folder, links), "<Links />");
                File.WriteAllBytes(Path.Combine(folder, zip), new byte[] { 0x50, 0x4b, 5, 6 }.Concat(new byte[18]).ToArray());
            }
            new XElement("DocumentStore", new XElement("Item", new XAttribute("Id", 1), new XAttribute("Path", "ACPlantTools/PlantTools.zip"),
                new XAttribute("CheckedOutBy", "other"))).Save(Path.Combine(store, "DocumentStore.xml"));
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                CloudCliConsole.MigrateToZip(AppId).GetAwaiter().GetResult();
                Assert.True(File.Exists(Path.Combine(store, links)));
                Assert.True(File.Exists(Path.Combine(local, links)));
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        /// <summary>
        /// With the Misc part in Related Files, the PlantTools files that only the server holds under
        /// ACPlantTools (outside every part's folder) are items of the Misc part: the NPO and relationship
        /// sweeps and the full PlantTools download fetch them into this working copy.
        /// </summary>
        [Fact]
        public void DownloadsFetchThePlantToolsFilesOnlyOnTheServerOutsideTheMiscFolder()
        {
            string store = PutOnServer(Path.Combine("Cloud", "Hub", "Plant", "P"), "CloudDocumentService", out string project, "Related Files");
            string[] files = { Path.Combine("ACPlantTools", "PlantDataManager", $"NPO_{Guid.NewGuid()}.xml"),
                Path.Combine("ACPlantTools", "PlantDataManager", "ARelationshipTypes.xml"), Path.Combine("ACPlantTools", "PlantLink", "Links.xml") };
            foreach (string name in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(store, name)));
                File.WriteAllText(Path.Combine(store, name), name);
            }
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                var file = new CloudCliCommandFile(AppId);
                bool Fetched(string name) => File.Exists(Path.Combine(Path.GetDirectoryName(project), name));
                CloudCliConsole.DownloadAllNpoCaches(AppId).GetAwaiter().GetResult();
                Assert.True(Fetched(files[0]));
                file.WaitForEnd(file.AddCommand("DownloadAllRelationship").Id, TimeSpan.FromSeconds(60));
                Assert.True(Fetched(files[1]));
                Assert.False(Fetched(files[2]));
                file.WaitForEnd(file.AddCommand("DownloadAllPTFiles", project, "Full").Id, TimeSpan.FromSeconds(60));
                Assert.True(Fetched(files[2]));
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        [Fact]
        public void CloudProjectsOfTheStoreAreListedAndOneIsDownloaded()
        {
            string store = PutOnServer(Path.Combine("Cloud", "Hub", "Plant", "P"), "CloudDocumentService", out _);
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                Assert.Equal(new[] { "Hub" }, CloudCliConsole.GetA360Hubs(AppId).GetAwaiter().GetResult());
                Assert.Equal(new[] { "Plant" }, CloudCliConsole.GetA360Projects(AppId, "Hub").GetAwaiter().GetResult());
                Assert.Equal(new[] { "P" }, CloudCliConsole.GetDocProjects(AppId, "Hub", "Plant").GetAwaiter().GetResult());

                // Into the enforced working folder, linked to its server copy.
                string project = CloudCliConsole.DownloadProject(AppId, "Hub", "Plant", "P").GetAwaiter().GetResult();
                Assert.Equal(Path.Combine(_workingFolder, "P", "Project.xml"), project);
                string a = Path.Combine(_workingFolder, "P", "Misc", "a.txt");
                Assert.Equal("v1", File.ReadAllText(a));
                CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                Assert.True(CloudCliConsole.FileExistsOnServer(AppId, project, a).GetAwaiter().GetResult());
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        [Fact]
        public void VaultProjectIsListedDownloadedAndItsFilesAreCheckedOutAndIn()
        {
            string store = PutOnServer(Path.Combine("Vault", "Projects", "V"), "VaultDocumentServer", out string project);
            string a = Path.Combine(Path.GetDirectoryName(project), "Misc", "a.txt");
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                CloudCliConsole.CheckOutFile(AppId, project, a).GetAwaiter().GetResult();
                Assert.True(CloudCliConsole.IsFileCheckedOutByMe(AppId, project, a).GetAwaiter().GetResult());
                File.WriteAllText(a, "v2");
                CloudCliConsole.CheckInFile(AppId, project, a, false, false).GetAwaiter().GetResult();
                Assert.Equal("2", (string)StoreItem(store, "Misc/a.txt").Attribute("Version"));
                Assert.Equal("", (string)StoreItem(store, "Misc/a.txt").Attribute("CheckedOutBy"));

                string[] listed = CloudCliConsole.GetVaultProjects(AppId).GetAwaiter().GetResult();
                Assert.Contains("DATABASE||Vault", listed);
                Assert.Contains(listed, l => l.StartsWith("V||") && l.EndsWith("||$/Projects"));
                string local = Path.Combine(_workingFolder, "V");
                Assert.Equal(Path.Combine(local, "Project.xml"), CloudCliConsole.DownloadVaultProject(AppId, "V", local, "$/Projects").GetAwaiter().GetResult());
                Assert.Equal("v2", File.ReadAllText(Path.Combine(local, "Misc", "a.txt")));
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        [Fact]
        public void ConsoleStartsAnswersTheAppsCommandsAndCloses()
        {
            string project = NewProject(false);
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                Assert.True(CloudCliConsole.IsReady(AppId));
                int console = CloudCliProcessList.Load().FindByApp(AppId).Cli;

                CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                Assert.True(CloudCliConsole.EnsureProjectLoggedIn(AppId, project).GetAwaiter().GetResult());

                CloudCliConsole.Close(AppId);
                Assert.False(CloudCliConsole.IsReady(AppId));
                Assert.Throws<ArgumentException>(() => Process.GetProcessById(console));
                Assert.Null(CloudCliProcessList.Load()?.FindByApp(AppId));
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        [Fact]
        public void RefusedSignInAndUnknownCommandsAreAnsweredAsSuch()
        {
            string project = NewProject(true);
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                // Sign-in to a server whose link names no server copy is refused: reported, not thrown, by the console.
                Assert.False(CloudCliConsole.EnsureProjectLoggedIn(AppId, project).GetAwaiter().GetResult());
                Assert.Throws<CloudLoginFailedException>(() => CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult());
                var orphaned = CloudCliConsole.IsFileOrphanedOnServer(AppId, project, "Misc", "x.txt");
                Assert.True(orphaned.Wait(TimeSpan.FromSeconds(30)), "IsFileOrphanedOnServer left unanswered");
                Assert.False(orphaned.Result);

                // A name the console does not know gets no answer; the next command still does.
                var file = new CloudCliCommandFile(AppId);
                CloudCliCommand unknown = file.AddCommand("NoSuchCommand", project);
                Assert.False(CloudCliConsole.ExistsInMisc(AppId, project, "x.txt").GetAwaiter().GetResult());
                Assert.False(file.GetCommand(unknown.Id).Ended);
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        /// <summary>A Misc file named by its GUID is checked in as a file named by its path is.</summary>
        [Fact]
        public void FileNamedByItsGuidIsCheckedIn()
        {
            string store = PutOnServer(Path.Combine("Cloud", "Hub", "Plant", "P"), "CloudDocumentService", out string project);
            string a = Path.Combine(Path.GetDirectoryName(project), "Misc", "a.txt");
            string guid = Autodesk.ProcessPower.ProjectManager.PlantProject.LoadProject(project, false).ProjectParts["Misc"].FindProjectFileByPath(a).Guid;
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                CloudCliConsole.CheckOutFile(AppId, project, a).GetAwaiter().GetResult();
                File.WriteAllText(a, "v2");
                CloudCliConsole.AddOrCheckInFiles(AppId, project, new[] { guid }, false, false).GetAwaiter().GetResult();
                Assert.Equal("2", (string)StoreItem(store, "Misc/a.txt").Attribute("Version"));
                Assert.Equal("v2", File.ReadAllText(Path.Combine(store, "Misc", "a.txt")));
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        /// <summary>
        /// An NPO cache named by its drawing's GUID in braces, which the Misc part doesn't list yet, is
        /// added to it and put on the server by the NPO download's first sweep, as one named by the bare GUID is.
        /// </summary>
        [Fact]
        public void NpoCacheNamedByItsDrawingGuidInBracesIsAddedAndCheckedIn()
        {
            string store = PutOnServer(Path.Combine("Cloud", "Hub", "Plant", "P"), "CloudDocumentService", out string project);
            string local = Path.GetDirectoryName(project);
            // A P&ID part with one drawing, and a Piping part, in the project and its server copy.
            foreach (string folder in new[] { local, store })
            {
                string xml = Path.Combine(folder, "Project.xml");
                File.WriteAllText(xml, File.ReadAllText(xml).Replace("<ProjectPart Name=\"Misc\"",
                    "<ProjectPart Name=\"PnId\" Folder=\"PID DWG\" /><ProjectPart Name=\"Piping\" Folder=\"Plant 3D Models\" /><ProjectPart Name=\"Misc\""));
                Directory.CreateDirectory(Path.Combine(folder, "PID DWG"));
                Directory.CreateDirectory(Path.Combine(folder, "Plant 3D Models"));
                File.WriteAllText(Path.Combine(folder, "PID DWG", "P-1.dwg"), "");
            }
            string guid = Autodesk.ProcessPower.ProjectManager.PlantProject.LoadProject(project, false).ProjectParts["PnId"].GetPnPDrawingFiles().Single().Guid;
            string npo = Path.Combine(local, "ACPlantTools", "PlantDataManager", $"NPO_{Guid.Parse(guid):B}.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(npo));
            File.WriteAllText(npo, "npo");
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                CloudCliConsole.DownloadAllNpoCaches(AppId).GetAwaiter().GetResult();
                Assert.Equal("npo", File.ReadAllText(Path.Combine(store, "ACPlantTools", "PlantDataManager", Path.GetFileName(npo))));
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        /// <summary>A project file that can't be loaded is no signed-in project.</summary>
        [Fact]
        public void ProjectThatFailsToLoadIsNotReportedSignedIn()
        {
            string project = Path.Combine(TestPaths.NewTempDir("p007_"), "Project.xml");
            File.WriteAllText(project, "<Drawing />");
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                Assert.False(CloudCliConsole.EnsureProjectLoggedIn(AppId, project).GetAwaiter().GetResult());
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        /// <summary>A project file that can't be loaded ends the LoadProject command as failed, not as loaded.</summary>
        [Fact]
        public void ProjectThatFailsToLoadIsReportedAsFailed()
        {
            string project = Path.Combine(TestPaths.NewTempDir("p007_"), "Project.xml");
            File.WriteAllText(project, "<Drawing />");
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                var file = new CloudCliCommandFile(AppId);
                Assert.Equal(new[] { "Failed" }, file.WaitForEnd(file.AddCommand("LoadProject", project).Id, TimeSpan.FromSeconds(60)));
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        /// <summary>
        /// A file that the server keeps (another user holds it checked out) stays in the project when its removal
        /// from the server fails, once the retries are spent.
        /// </summary>
        [Fact]
        public void FileThatTheServerKeepsStaysInTheProject()
        {
            string store = PutOnServer(Path.Combine("Cloud", "Hub", "Plant", "P"), "CloudDocumentService", out string project);
            string b = Path.Combine(Path.GetDirectoryName(project), "Misc", "b.txt");
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                File.WriteAllText(b, "b");
                CloudCliConsole.CreateProjectFile(AppId, project, b).GetAwaiter().GetResult();
                CloudCliConsole.AddFileToServer(AppId, project, b).GetAwaiter().GetResult();
                XDocument index = XDocument.Load(Path.Combine(store, "DocumentStore.xml"));
                index.Root.Elements("Item").Single(i => (string)i.Attribute("Path") == "Misc/b.txt").SetAttributeValue("CheckedOutBy", "other");
                index.Save(Path.Combine(store, "DocumentStore.xml"));

                CloudCliConsole.RemoveFileFromServer(AppId, project, b).GetAwaiter().GetResult();
                Assert.True(File.Exists(Path.Combine(store, "Misc", "b.txt")));
                Assert.True(CloudCliConsole.ExistsInMisc(AppId, project, b).GetAwaiter().GetResult());
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        /// <summary>The loaded-assemblies dump, which the plug-in writes when its start fails, lists a dynamic (emitted) assembly too.</summary>
        [Fact]
        public void LoadedAssembliesDumpListsADynamicAssembly()
        {
            string name = "p007dyn_" + Guid.NewGuid().ToString("N");
            System.Reflection.Emit.AssemblyBuilder.DefineDynamicAssembly(new System.Reflection.AssemblyName(name), System.Reflection.Emit.AssemblyBuilderAccess.Run);
            PlantCloudCLI.PlantCloudCLIExtensionApplication.LogLoadedAssemlyDefinitions();
            FileInfo dump = new DirectoryInfo(Path.GetTempPath()).GetFiles("PlantCloudCLI_LoadedAssemblies_*.log").OrderByDescending(f => f.LastWriteTimeUtc).First();
            try
            {
                Assert.Contains(name, File.ReadAllText(dump.FullName));
            }
            finally
            {
                dump.Delete();
            }
        }

        /// <summary>
        /// The errors that the console logged under a command's class (in LogHelper's default file: no log4net
        /// file lies beside the plug-in).
        /// </summary>
        private static int LoggedErrors(string command)
        {
            string log = Path.Combine(Path.GetTempPath(), "FenroNor", "PlantCloudCLI.log");
            if (!File.Exists(log))
                return 0;
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
                return reader.ReadToEnd().Split('\n').Count(l => l.Contains(" ERROR PlantCloudCLI." + command + " - "));
        }

        /// <summary>A check-out that fails (a Guid that no file of the project has, in a project without a P&amp;ID part) is logged.</summary>
        [Fact]
        public void FailedCheckOutIsLogged()
        {
            PutOnServer(Path.Combine("Cloud", "Hub", "Plant", "P"), "CloudDocumentService", out string project);
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                int errors = LoggedErrors("CheckOutFileCommand");
                CloudCliConsole.CheckOutFile(AppId, project, "{" + Guid.NewGuid() + "}").GetAwaiter().GetResult();
                Assert.Equal(errors + 1, LoggedErrors("CheckOutFileCommand"));
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        /// <summary>The relationship types sweep of a project without a PlantDataManager folder logs why it checked nothing in.</summary>
        [Fact]
        public void RelationshipTypesSweepWithoutItsFolderIsLogged()
        {
            PutOnServer(Path.Combine("Cloud", "Hub", "Plant", "P"), "CloudDocumentService", out string project);
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                int errors = LoggedErrors("DownloadAllRelationshipTypesCommand");
                var file = new CloudCliCommandFile(AppId);
                file.WaitForEnd(file.AddCommand("DownloadAllRelationship").Id, TimeSpan.FromSeconds(60));
                Assert.Equal(errors + 1, LoggedErrors("DownloadAllRelationshipTypesCommand"));
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }

        [Fact]
        public void StartedWithoutAnAppTheCommandFailsAfterWaitingForItsEntry()
        {
            var start = new ProcessStartInfo("mono", $"\"{Path.Combine(TestPaths.BinDir, "AcadHost.exe")}\" PlantCloudCLI.dll PlantCLIStartPlantCloud")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (Process host = Process.Start(start))
            {
                host.StandardInput.Close();
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                Assert.Contains("Command PlantCLIStartPlantCloud failed: System.InvalidOperationException: accoreconsole.exe not started yet", output);
            }
        }

        /// <summary>
        /// A project property that working copy A adds and checks in with the project (as the project
        /// setup does: project check-out, the part's new property, check-in) is in working copy B,
        /// which the console downloaded and loaded before, once the console refreshes B, and so is a
        /// folder that A makes in the part; a file that A checks in is B's once the console downloads
        /// it into B or checks it out there.
        /// </summary>
        [Fact]
        public void RefreshAndDownloadTakeWhatAnotherWorkingCopyCheckedIn()
        {
            string store = PutOnServer(Path.Combine("Cloud", "Hub", "Plant", "P"), "CloudDocumentService", out string a);
            CloudCliConsole.Start(AppId, AutoCADVersion.Undefined).GetAwaiter().GetResult();
            try
            {
                // Working copy B: listed and downloaded into the working folder, as the programs do.
                CloudCliConsole.GetA360Hubs(AppId).GetAwaiter().GetResult();
                CloudCliConsole.GetA360Projects(AppId, "Hub").GetAwaiter().GetResult();
                CloudCliConsole.GetDocProjects(AppId, "Hub", "Plant").GetAwaiter().GetResult();
                string b = CloudCliConsole.DownloadProject(AppId, "Hub", "Plant", "P").GetAwaiter().GetResult();
                CloudCliConsole.LoadProject(AppId, b).GetAwaiter().GetResult();

                var projectA = Autodesk.ProcessPower.ProjectManager.PlantProject.LoadProject(a, false);
                projectA.DocumentService.CheckOutProject(projectA);
                projectA.ProjectParts["Misc"].AddProjectProperty(new Autodesk.ProcessPower.ProjectManager.ProjectProperty("General", "Area"));
                Assert.True(projectA.DocumentService.CheckInProject(projectA, string.Empty, null));
                projectA.ProjectParts["Misc"].CreateFolder(null, new Autodesk.ProcessPower.ProjectManager.PnPProjectFolder { Name = "Empty" });

                CloudCliConsole.RefreshFromProject(AppId).GetAwaiter().GetResult();
                var miscB = Autodesk.ProcessPower.ProjectManager.PlantProject.LoadProject(b, false).ProjectParts["Misc"];
                Assert.NotNull(miscB.GetProjectPropertyMetadata("General", "Area"));
                // So is the empty folder that A made in its part.
                Assert.NotNull(miscB.FindProjectFolderByPath(Path.Combine(Path.GetDirectoryName(b), "Misc", "Empty")));

                // A Misc file that A checks out, changes and checks in is B's at B's next download.
                string fileA = Path.Combine(Path.GetDirectoryName(a), "Misc", "a.txt"), fileB = Path.Combine(Path.GetDirectoryName(b), "Misc", "a.txt");
                void CheckOutChangeAndCheckIn(string project, string file, Action change)
                {
                    CloudCliConsole.LoadProject(AppId, project).GetAwaiter().GetResult();
                    CloudCliConsole.CheckOutFile(AppId, project, file).GetAwaiter().GetResult();
                    change();
                    CloudCliConsole.CheckInFile(AppId, project, file, false, false).GetAwaiter().GetResult();
                }
                CheckOutChangeAndCheckIn(a, fileA, () => File.WriteAllText(fileA, "v2"));
                CloudCliConsole.LoadProject(AppId, b).GetAwaiter().GetResult();
                CloudCliConsole.DownloadFile(AppId, b, fileB).GetAwaiter().GetResult();
                Assert.Equal("v2", File.ReadAllText(fileB));

                // What A checks in next is B's at B's check-out, no download between; B's edit checked in keeps A's change.
                CheckOutChangeAndCheckIn(a, fileA, () => File.WriteAllText(fileA, "v3"));
                CheckOutChangeAndCheckIn(b, fileB, () => File.AppendAllText(fileB, " b"));
                Assert.Equal("v3 b", File.ReadAllText(Path.Combine(store, "Misc", "a.txt")));

                // A change B made after the last check-in stays at B's check-out.
                File.WriteAllText(fileB, "v4");
                CloudCliConsole.CheckOutFile(AppId, b, fileB).GetAwaiter().GetResult();
                Assert.Equal("v4", File.ReadAllText(fileB));
            }
            finally
            {
                CloudCliConsole.Close(AppId);
            }
        }
    }
}
