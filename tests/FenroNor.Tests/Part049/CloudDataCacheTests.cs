using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerPlugin;
using FenroNor.PlantDataManagerPlugin.DataImport;
using FenroNor.Tests.Part017;
using Microsoft.Win32;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.Tests.Part049
{
    /// <summary>
    /// Two working copies of one cloud project on the host stand-in's local document service: in the
    /// first, alice's data cache (checked out and edited by the data manager) is checked in to the
    /// store when a drawing is saved; the second's Data Import page gets it from the store.
    /// </summary>
    [Collection("PlantApplication")]
    public class CloudDataCacheTests
    {
        private static string WorkingCopy(string store)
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
        public void ACacheCheckedInOnADrawingSaveReachesTheOtherWorkingCopysDataImportPage()
        {
            // The store holds the project with alice's first edit (Description); each working copy starts from it.
            string store = PdmTestProject.Create(out int pumpRowId);
            DataImportTests.SaveAlicesEdit(store, pumpRowId, flow: false);
            string first = WorkingCopy(store), second = WorkingCopy(store);
            string cache = Path.Combine(MultipleDataCacheHandler.GetDataCacheDirectory(first), "PDMDataCache_alice.dcf");
            string storeItem = null, changeCount = null;
            const string firstStartKey = @"Software\FenroNor\PlantTools\PlantDataManager";
            bool hadKey, hadValue;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(firstStartKey))
            {
                hadKey = key != null;
                hadValue = key?.GetValue("FirstStartDone") != null;
            }
            WinFormsThread.Run(() =>
            {
                try
                {
                    PlantApplication.OpenProject(Path.Combine(first, "Project.xml"));
                    new PlantDataManagerExtApp().Initialize();
                    AcadApp.RaiseIdle();
                    // The data manager checks alice's cache out and saves it with her second edit (Flow); then a drawing is saved.
                    var file = (PnPProjectFile)PlantApplication.CurrentProject.ProjectParts["Misc"].FindProjectFileByPath(cache);
                    Assert.True(PlantApplication.CurrentProject.DocumentService.CheckOut(file, "", false, null, out _));
                    DataImportTests.SaveAlicesEdit(first, pumpRowId);
                    var doc = AcadApp.DocumentManager.Open(Path.Combine(first, PdmTestProject.DrawingFile));
                    doc.Database.SaveAs(doc.Name, DwgVersion.Current);
                    storeItem = XDocument.Load(Path.Combine(store, "DocumentStore.xml")).Root.Elements("Item")
                        .Single(i => (string)i.Attribute("Path") == "ACPlantTools/PlantDataManager/PDMDataCache_alice.dcf").ToString();
                    doc.CloseAndDiscard();
                    PlantApplication.CloseProject();

                    PlantApplication.OpenProject(Path.Combine(second, "Project.xml"));
                    new PelberaPlantDataManagerCommands().ImportData();
                    var view = (DIView)((DIController)Manager.Instance.GetControllerFromName(Manager.Instance.DataImport)).ViewControl;
                    Form palette = Application.OpenForms.Cast<Form>().Single(f => f.Text == "PlantDataManager");
                    WinFormsThread.Find<DevExpress.XtraEditors.ComboBoxEdit>(view).Single().SelectedItem = view.DataCacheItems.Single(f => f.DisplayName == "alice");
                    changeCount = view.ChangeCountText;
                    palette.Hide();
                }
                finally
                {
                    PlantApplication.CloseProject();
                    Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "PlantDataManager")?.Dispose();
                    typeof(Manager).GetField("_paletteSet", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Manager.Instance, null);
                }
            }, top => top.Close());
            if (!hadKey)
                Registry.CurrentUser.DeleteSubKeyTree(firstStartKey, false);
            else if (!hadValue)
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(firstStartKey, true))
                    key?.DeleteValue("FirstStartDone", false);

            // The save checked the cache in as its second version (no longer checked out); the second copy, which held the first, shows both edits.
            Assert.Contains("Version=\"2\"", storeItem);
            Assert.DoesNotContain("CheckedOutBy=\"" + System.Environment.UserName, storeItem);
            Assert.Equal("2", changeCount);
        }
    }
}
