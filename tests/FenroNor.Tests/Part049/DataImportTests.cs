using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using FenroNor.AcPlant.Database;
using FenroNor.DataCacheLibrary;
using FenroNor.ElriTor;
using FenroNor.PlantDataManagerPlugin;
using FenroNor.PlantDataManagerPlugin.DataImport;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.Tests.Part017;
using Microsoft.Win32;
using Moq;
using Xunit;

namespace FenroNor.Tests.Part049
{
    /// <summary>
    /// PelberaImportData (under Xvfb) on a project the host stand-in opened: the palette set opens
    /// with its three pages, and the Data Import page lists another user's pending edits, ticks
    /// their drawing and accepts them (a text and a number) into the drawing's object.
    /// </summary>
    [Collection("PlantApplication")]
    public class DataImportTests
    {
        /// <summary>Alice's data cache: she changed the pump's Description from "old" to "new" and its Flow from 10 to 20 (the cache names the pump by its row id and global id, as the data manager writes it).</summary>
        internal static void SaveAlicesEdit(string folder, int pumpRowId, bool description = true, bool flow = true)
        {
            var project = new Mock<IPlantProject_> { DefaultValue = DefaultValue.Mock };
            project.Setup(p => p.ProjectFolder).Returns(folder);
            string pumpGuid = Autodesk.ProcessPower.DataObjects.PnPDatabase.Open(Path.Combine(folder, "ProcessPower.dcf")).GetRow(pumpRowId).RowGuid.ToString();
            project.Setup(p => p.GetObjectGuid(pumpRowId)).Returns(pumpGuid);
            string file = Path.Combine(MultipleDataCacheHandler.GetDataCacheDirectory(folder), "PDMDataCache_alice.dcf");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var handler = new MultipleDataCacheHandler(new List<IADBProcessor> { ADBProcessor.GetProcessor(file, null, null) }, project.Object,
                Mock.Of<ICollaborationUtils>(c => !c.IsCollaborationProject()), null);
            var cache = new DataCache { User = LockingInfo.WithUser("alice") };
            if (description)
                cache.PIDPartChanges.AddChange(pumpRowId, new StringCollection { PdmTestProject.DrawingGuid }, "Description", "old", "new",
                    ChangeSource.User, null, LockingInfo.WithUser("alice"));
            if (flow)
                cache.PIDPartChanges.AddChange(pumpRowId, new StringCollection { PdmTestProject.DrawingGuid }, "Flow", 10.0, 20.0,
                    ChangeSource.User, null, LockingInfo.WithUser("alice"));
            handler.Save(cache, true);
            handler.Close();
        }

        [Fact]
        public void ImportDataListsAnotherUsersEditAndAcceptsItIntoTheDrawingsObject()
        {
            string folder = PdmTestProject.Create(out int pumpRowId);
            // The ACP database holds the drawing's row (as the plug-ins' drawing sync writes it) under the pump's row id.
            string acpFile = Path.Combine(folder, "ACPlantTools", PlantDatabase.ACPProcessPowerFileName);
            var acp = PnPDatabase.Open(acpFile);
            Assert.Equal(pumpRowId, PdmTestProject.AddRow(acp.Tables["PnPDrawings"], "PnPDrawingGuid", PdmTestProject.DrawingGuid, "Number", "D-1"));
            acp.SaveAs(acpFile);
            SaveAlicesEdit(folder, pumpRowId);
            var pages = new List<string>();
            object[] accepted = null;
            // The plug-in marks its first start in the user's registry: put back what was there.
            const string firstStartKey = @"Software\FenroNor\PlantTools\PlantDataManager";
            bool hadKey, hadValue;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(firstStartKey))
            {
                hadKey = key != null;
                hadValue = key?.GetValue("FirstStartDone") != null;
            }
            WinFormsThread.Run(() =>
            {
                PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
                try
                {
                    new PlantDataManagerExtApp().Initialize();
                    new PelberaPlantDataManagerCommands().ImportData();

                    Form palette = Application.OpenForms.Cast<Form>().Single(f => f.Text == "PlantDataManager");
                    pages.AddRange(WinFormsThread.Find<TabControl>(palette).Single().TabPages.Cast<TabPage>().Select(p => p.Text));

                    var controller = (DIController)Manager.Instance.GetControllerFromName(Manager.Instance.DataImport);
                    var view = (DIView)controller.ViewControl;
                    DataCacheFileInfo alice = view.DataCacheItems.Single(f => f.DisplayName == "alice");
                    WinFormsThread.Find<ComboBoxEdit>(view).Single().SelectedItem = alice;
                    Assert.Equal(alice, controller.ActiveProjectModel.CurrentDataCacheFile);
                    Assert.Equal(new[] { PdmTestProject.DrawingGuid }, view.DrawingItems);
                    Assert.Equal("2", view.ChangeCountText);

                    TreeList drawings = WinFormsThread.Find<TreeList>(view).Single();
                    drawings.SetNodeCheckState(drawings.Nodes[0], CheckState.Checked);
                    Assert.Equal(new[] { PdmTestProject.DrawingGuid }, controller.ActiveProjectModel.ActivePartModel.SelectedDrawings.Cast<string>());

                    WinFormsThread.Find<SimpleButton>(view).Single(b => b.Text == FenroNor.PlantToolResources.Resources.PlantToolsResources.AcceptAllChanges).PerformClick();

                    var pump = PlantApplication.ProjectPart("PnId").DataLinksManager.GetPnPDatabase().Tables["Equipment"].Select("PnPID=" + pumpRowId)[0];
                    accepted = new[] { pump["Description"], pump["Flow"] };
                    palette.Hide();
                }
                finally
                {
                    PlantApplication.CloseProject();
                    // The palette set's window belongs to this UI thread, which ends: the next test's manager makes its own.
                    Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "PlantDataManager")?.Dispose();
                    typeof(Manager).GetField("_paletteSet", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Manager.Instance, null);
                }
            }, top => top.Close());
            if (!hadKey)
                Registry.CurrentUser.DeleteSubKeyTree(firstStartKey, false);
            else if (!hadValue)
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(firstStartKey, true))
                    key?.DeleteValue("FirstStartDone", false);

            Assert.Equal(3, pages.Count);
            Assert.Equal(new object[] { "new", 20.0 }, accepted);
        }
    }
}
