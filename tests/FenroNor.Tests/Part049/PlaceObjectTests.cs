using System.IO;
using System.Linq;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.Styles;
using FenroNor.AcPlant.ACP;
using FenroNor.ElriTor;
using FenroNor.PlantDataManagerPlugin;
using FenroNor.PlantDataManagerPlugin.GNPO;
using FenroNor.Tests.Part017;
using Microsoft.Win32;
using System.Windows.Forms;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.Tests.Part049
{
    /// <summary>
    /// The not placed objects page (under Xvfb): the project's not placed hand valve HV-1 is placed in the
    /// open drawing D-1 with its class's symbol, and is then an object of the drawing, no longer a not placed one.
    /// </summary>
    [Collection("PlantApplication")]
    public class PlaceObjectTests
    {
        [Fact]
        public void NotPlacedObjectIsPlacedInTheDrawing()
        {
            string folder = PdmTestProject.Create(out _);
            const string firstStartKey = @"Software\FenroNor\PlantTools\PlantDataManager";
            bool hadKey, hadValue;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(firstStartKey))
            {
                hadKey = key != null;
                hadValue = key?.GetValue("FirstStartDone") != null;
            }
            PnPRow[] placed = null;
            int links = 0;
            int npos = -1;
            WinFormsThread.Run(() =>
            {
                PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
                try
                {
                    // The P&ID class of hand valves, drawn with the symbol style "HV" of the drawing.
                    DataLinksManager dataLinks = PlantApplication.ProjectPart("PnId").DataLinksManager;
                    PnPDatabase pid = dataLinks.GetPnPDatabase();
                    var valves = new PnPTable("HandValves", pid.Tables[PnPDatabase.PnPBase], false);
                    pid.Tables.Add(valves);
                    valves.Columns.Add(new PnPColumn("Tag", typeof(string)));
                    valves.SetTableAttribute("GraphicalStyleName", "HV", "String");
                    Document doc = AcadApp.DocumentManager.Open(Path.Combine(folder, PdmTestProject.DrawingFile));
                    using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                    {
                        var nod = (DBDictionary)tr.GetObject(doc.Database.NamedObjectsDictionaryId, OpenMode.ForWrite);
                        nod.SetAt("HV", new AssetStyle { Name = "HV", ClassName = "HandValves", SymbolName = "HV" });
                        tr.Commit();
                    }

                    new PlantDataManagerExtApp().Initialize();
                    new PelberaPlantDataManagerCommands().ImportData();
                    Form palette = Application.OpenForms.Cast<Form>().Single(f => f.Text == "PlantDataManager");
                    TabControl pages = WinFormsThread.Find<TabControl>(palette).Single();
                    pages.SelectedTab = pages.TabPages.Cast<TabPage>().Single(p => p.Text == Manager.Instance.GNPO);
                    var controller = (GNPOController)Manager.Instance.GetControllerFromName(Manager.Instance.GNPO);
                    var acp = (ACPDatabase)controller.ActiveProjectPartModel.Database.ACPDatabase;
                    PlantObjectId valve = acp.GetObjectsOfClassType("HandValves").Single();

                    controller.ActiveProjectPartModel.PlaceObject(valve);

                    placed = valves.Select("Tag = 'HV-1'");
                    links = placed.Length == 1 ? dataLinks.FindAcPpObjectIds(placed[0].RowId).Count : 0;
                    npos = acp.GetObjectsOfClassType("HandValves").Count;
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

            Assert.Single(placed);
            Assert.Equal(1, links);
            Assert.Equal(0, npos);
        }
    }
}
