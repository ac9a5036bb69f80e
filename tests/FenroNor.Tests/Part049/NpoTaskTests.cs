using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;
using FenroNor.PlantDataManagerPlugin;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;
using FenroNor.Tests.Part017;
using Microsoft.Win32;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;

namespace FenroNor.Tests.Part049
{
    /// <summary>
    /// The data manager's edit of a not placed object is saved as a task of drawing D-1's NPO task file; the plug-in
    /// runs the task when the drawing opens (the object goes into the ACP database) and the drawing's save keeps it.
    /// </summary>
    [Collection("PlantApplication")]
    public class NpoTaskTests
    {
        [Fact]
        public void ADataManagerTaskRunsWhenItsDrawingOpensAndItsSaveKeepsIt()
        {
            string folder = PdmTestProject.Create(out _);
            // With the project's parts as the settings hub (019) reads them, which names the drawing's task file.
            string projectFile = Path.Combine(folder, "Project.xml");
            File.WriteAllText(projectFile, File.ReadAllText(projectFile).Replace("<PlantProject ", "<Project ").Replace("</PlantProject>",
                "<ProjectName>Demo</ProjectName><ProjectParts><ProjectPart name=\"PnId\" relativeFileName=\"PnIdPart.xml\" />" +
                "<ProjectPart name=\"Piping\" relativeFileName=\"PipingPart.xml\" /><ProjectPart name=\"Misc\" relativeFileName=\"MiscPart.xml\" /></ProjectParts></Project>"));
            string acpFile = Path.Combine(folder, "ACPlantTools", PlantDatabase.ACPProcessPowerFileName);
            string dwgGuid = PdmTestProject.DrawingGuid;
            List<string> saved = null;
            PnPRow[] beforeSave = null;
            bool taskFileWritten = false;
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
                    // The P&ID class of hand valves.
                    PnPDatabase pid = PlantApplication.ProjectPart("PnId").DataLinksManager.GetPnPDatabase();
                    PdmTestProject.AddTable(pid, "HandValves", pid.Tables[PnPDatabase.PnPBase], "Tag", typeof(string));
                    new PlantDataManagerExtApp().Initialize();
                    // The data manager adds a hand valve in D-1 and tags it, then saves its changes (the drawing's name and number go with them).
                    var npo = new NPOUtils();
                    var dataManager = new PlantDatabase(pid, StandardType.ISO, npo, ProjectPartType.PnId);
                    var acp = dataManager.ACPDatabaseInternal;
                    PlantObjectId valve = acp.AddNPO_Xml(new ClassDefinition(acp.PnPDatabase.Tables["HandValves"]), null, null, dwgGuid, false, PlantToolsCommon.User.CurrentUser);
                    acp.SetObjectProperty_Xml(valve, "Tag", "HV-2");
                    npo.SetDrawingName(dwgGuid, ElriTor.Enums.ProjectPart.PnId, acp.GetDrawingName(dwgGuid, out _), acp.GetDrawingNumber(dwgGuid));
                    List<string> empty = null;
                    saved = npo.SaveAll(ref empty);
                    taskFileWritten = File.Exists(saved.Single());
                    npo.Dispose();

                    // The plug-in loads the project's task files once the project is open; the drawing's tasks run when it opens.
                    AcadApp.RaiseIdle();
                    Document doc = AcadApp.DocumentManager.Open(Path.Combine(folder, PdmTestProject.DrawingFile));
                    beforeSave = acp.PnPDatabase.Tables["HandValves"].Select("Tag = 'HV-2'");

                    // The QSAVE the plug-in sent runs (as the host runs the command line).
                    Assert.Equal("_.QSAVE", Editor.ReadInputLine());
                    doc.Database.SaveAs(doc.Name, DwgVersion.Current);
                    doc.CloseAndDiscard();
                }
                finally
                {
                    PlantApplication.CloseProject();
                    Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "PlantDataManager")?.Dispose();
                    typeof(Manager).GetField("_paletteSet", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Manager.Instance, null);
                }
            }, top =>
            {
                // The question whether to run the project's pending tasks now is answered No (they run as each drawing opens).
                if (top.GetType().Name != "ProgressDialog")
                    top.Close();
            });
            if (!hadKey)
                Registry.CurrentUser.DeleteSubKeyTree(firstStartKey, false);
            else if (!hadValue)
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(firstStartKey, true))
                    key?.DeleteValue("FirstStartDone", false);

            Assert.True(taskFileWritten);
            // The drawing's save kept the changes of its tasks and, with no task left, deleted its task file.
            Assert.False(File.Exists(Assert.Single(saved)));
            Assert.Single(beforeSave);
            PnPRow valveRow = Assert.Single(PnPDatabase.Open(acpFile).Tables["HandValves"].Select("Tag = 'HV-2'"));
            Assert.Equal((int)PlantObjectType.NonGraphicalNotPlaced, valveRow[AcPlant.ACP.ACPDatabase.ObjectTypeColumn]);
        }
    }
}
