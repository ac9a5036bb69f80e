using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ProcessPower.PlantInstance;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerPlugin;
using FenroNor.PlantDataManagerPlugin.DataImport;
using FenroNor.Tests.Part017;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.Tests.Part049
{
    /// <summary>
    /// Two working copies of one cloud project on the host stand-in's local document service. The first holds the
    /// project's old single-file data cache with alice's edits: opened in the data manager plug-in, it is migrated into
    /// alice's own cache, which is checked in to the store; the second, which holds no copy of it, lists it on its Data
    /// Import page and gets it from the store.
    /// </summary>
    [Collection("PlantApplication")]
    public class CloudDataCacheTests
    {
        /// <summary>A working copy of the project on the local document service whose store is <paramref name="store"/>: all its files, and the link.</summary>
        internal static string WorkingCopy(string store)
        {
            string folder = TestPaths.NewTempDir("plant049w_");
            foreach (string file in Directory.GetFiles(store, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(folder, file.Substring(store.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            File.WriteAllText(Path.Combine(folder, "DocumentServer.slnk"), $"<DocumentServerLink><CloudDocumentService Name=\"Cloud\" Folder=\"{store}\" /></DocumentServerLink>");
            return folder;
        }

        [Fact]
        public void AnOldSingleFileCacheIsMigratedCheckedInAndListedOnTheOtherWorkingCopysDataImportPage()
        {
            string store = PdmTestProject.Create(out int pumpRowId);
            string first = WorkingCopy(store), second = WorkingCopy(store);
            DataImportTests.SaveAlicesEdit(first, pumpRowId, singleFile: true);
            // In a session of each copy the project opens (its question at open, on the first idle, is ignored) and its Data Import
            // page shows; the page checks its caches in when the project closes.
            PdmTestProject.RunInHost(() =>
            {
                PlantApplication.OpenProject(Path.Combine(first, "Project.xml"));
                new PlantDataManagerExtApp().Initialize();
                AcadApp.RaiseIdle();
                new PelberaPlantDataManagerCommands().ImportData();
            });
            string storeItem = Part032.CloudTargetTests.StoreItem(store, "ACPlantTools/PlantDataManager/PDMDataCache_alice.dcf").ToString();
            string changeCount = null;
            bool locked = false;
            PdmTestProject.RunInHost(() =>
            {
                PlantApplication.OpenProject(Path.Combine(second, "Project.xml"));
                new PlantDataManagerExtApp().Initialize();
                AcadApp.RaiseIdle();
                new PelberaPlantDataManagerCommands().ImportData();
                var view = (DIView)((DIController)Manager.Instance.GetControllerFromName(Manager.Instance.DataImport)).ViewControl;
                WinFormsThread.Find<DevExpress.XtraEditors.ComboBoxEdit>(view).Single().SelectedItem = view.DataCacheItems.Single(f => f.DisplayName == "alice");
                changeCount = view.ChangeCountText;
                locked = File.Exists(Path.Combine(second, "ACPlantTools/PlantDataManager/PDMDataCache_alice.dcf.lock"));
                Application.OpenForms.Cast<Form>().Single(f => f.Text == "PlantDataManager").Hide();
            });

            // Alice's cache is on the server, checked in; the second copy shows both her edits and, having checked her cache out, locks it.
            Assert.DoesNotContain("CheckedOutBy=\"" + System.Environment.UserName, storeItem);
            Assert.Equal("2", changeCount);
            Assert.True(locked);
        }
    }
}
