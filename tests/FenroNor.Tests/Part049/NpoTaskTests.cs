using System;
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
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;

namespace FenroNor.Tests.Part049
{
    /// <summary>
    /// The data manager's edit of a not placed object is saved as a task of drawing D-1's NPO task file; the plug-in
    /// runs the task when the drawing opens (the object goes into the ACP database) and the drawing's save keeps it;
    /// a control valve's actuator is related by a second pass, after the save of the first.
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
            // The ACP classes of control valves (without a body class column), bodies and actuators; a control valve owns its actuator.
            PnPDatabase acpDb = PnPDatabase.Open(acpFile);
            PdmTestProject.AddTable(acpDb, "ControlValve", acpDb.Tables[PnPDatabase.PnPBase]);
            PdmTestProject.AddTable(acpDb, "GateValveBody", acpDb.Tables[PnPDatabase.PnPBase]);
            PdmTestProject.AddTable(acpDb, "DiaphragmActuator", PdmTestProject.AddTable(acpDb, "Actuators", acpDb.Tables[PnPDatabase.PnPBase]));
            PdmTestProject.AddRow(acpDb.Tables["ACPRelationshipTypes"], "Owner", "ControlValve", "Owned", "Actuators");
            acpDb.SaveAs(acpFile);
            string dwgGuid = PdmTestProject.DrawingGuid;
            List<string> saved = null;
            var commands = new List<string>();
            string[] actuatorsOwned = null;
            TextWriter previousOutput = Editor.Output;
            PnPRow[] beforeSave = null;
            bool taskFileWritten = false;
            PdmTestProject.RunInHost(() =>
            {
                PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));
                try
                {
                    // The P&ID class of hand valves.
                    PnPDatabase pid = PlantApplication.ProjectPart("PnId").DataLinksManager.GetPnPDatabase();
                    PdmTestProject.AddTable(pid, "HandValves", pid.Tables[PnPDatabase.PnPBase], "Tag", typeof(string));
                    foreach (string cls in new[] { "ControlValve", "GateValveBody", "DiaphragmActuator" })
                        PdmTestProject.AddTable(pid, cls, pid.Tables[PnPDatabase.PnPBase]);
                    new PlantDataManagerExtApp().Initialize();
                    // The data manager adds a hand valve in D-1 and tags it, then saves its changes (the drawing's name and number go with them).
                    var npo = new NPOUtils();
                    var dataManager = new PlantDatabase(pid, StandardType.ISO, npo, ProjectPartType.PnId);
                    var acp = dataManager.ACPDatabaseInternal;
                    PlantObjectId valve = acp.AddNPO_Xml(new ClassDefinition(acp.PnPDatabase.Tables["HandValves"]), null, null, dwgGuid, false, PlantToolsCommon.User.CurrentUser);
                    acp.SetObjectProperty_Xml(valve, "Tag", "HV-2");
                    // And a control valve of body GateValveBody with its actuator.
                    acp.AddNPO_Xml(new ClassDefinition(acp.PnPDatabase.Tables["ControlValve"]), new ClassDefinition(acp.PnPDatabase.Tables["GateValveBody"]),
                        new ClassDefinition(acp.PnPDatabase.Tables["DiaphragmActuator"]), dwgGuid, false, PlantToolsCommon.User.CurrentUser);
                    npo.SetDrawingName(dwgGuid, ElriTor.Enums.ProjectPart.PnId, acp.GetDrawingName(dwgGuid, out _), acp.GetDrawingNumber(dwgGuid));
                    List<string> empty = null;
                    saved = npo.SaveAll(ref empty);
                    taskFileWritten = File.Exists(saved.Single());
                    npo.Dispose();

                    // The plug-in loads the project's task files once the project is open; the drawing's tasks run when it opens.
                    AcadApp.RaiseIdle();
                    Document doc = AcadApp.DocumentManager.Open(Path.Combine(folder, PdmTestProject.DrawingFile));
                    beforeSave = acp.PnPDatabase.Tables["HandValves"].Select("Tag = 'HV-2'");

                    // The host runs the QSAVE the plug-in sent, and the one its second pass (the actuator's relationship) sends after it.
                    Type hostType = System.Reflection.Assembly.LoadFrom(Path.Combine(TestPaths.BinDir, "AcadHost.exe")).GetType("AcadHost.CommandHost");
                    object host = Activator.CreateInstance(hostType, Editor.Input, TextWriter.Null);
                    while (Editor.HasQueuedInput)
                    {
                        string line = Editor.ReadInputLine();
                        commands.Add(line);
                        hostType.GetMethod("Execute").Invoke(host, new object[] { line });
                    }

                    PnPRow cv = acp.PnPDatabase.Tables["ControlValve"].Select().FirstOrDefault();
                    actuatorsOwned = cv == null ? null : acp.GetOwnedObjects(acp.RowIdToPlantObjectId(cv.RowId)).Select(id => acp.GetObjectClassName(id.RowId)).ToArray();
                    doc.CloseAndDiscard();
                }
                finally
                {
                    Editor.Output = previousOutput;
                }
            }, top =>
            {
                // The question whether to run the project's pending tasks now is answered No (they run as each drawing opens).
                if (top.GetType().Name != "ProgressDialog")
                    top.Close();
            });

            Assert.True(taskFileWritten);
            // The drawing's save kept the changes of its tasks and, with no task left, deleted its task file.
            Assert.False(File.Exists(Assert.Single(saved)));
            Assert.Single(beforeSave);
            PnPRow valveRow = Assert.Single(PnPDatabase.Open(acpFile).Tables["HandValves"].Select("Tag = 'HV-2'"));
            Assert.Equal((int)PlantObjectType.NonGraphicalNotPlaced, valveRow[AcPlant.ACP.ACPDatabase.ObjectTypeColumn]);
            Assert.Equal(new[] { "_.QSAVE", "_.QSAVE" }, commands);
            PnPRow controlValve = Assert.Single(PnPDatabase.Open(acpFile).Tables["ControlValve"].Select());
            Assert.Equal("GateValveBody", controlValve[AcPlant.ACP.ACPDatabase.BodyTypeClassNameColumn]);
            Assert.Equal(new[] { "DiaphragmActuator" }, actuatorsOwned);
        }
    }
}
