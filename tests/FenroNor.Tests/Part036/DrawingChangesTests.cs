using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.AcPlant.ACP;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.PlantSpecDriven;
using FenroNor.Tests.Part017;
using Xunit;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.Tests.Part036
{
    /// <summary>
    /// The project's not placed objects follow the drawings (behind the licence check, as the other 036
    /// tests): a change to the pump's not placed motor is kept when the pump's drawing is saved and
    /// dropped when the drawing is closed without saving; a drawing's new number reaches the ACP database.
    /// </summary>
    [Collection("PlantApplication")]
    public class DrawingChangesTests
    {
        /// <summary>
        /// The project of the other 036 tests, its P&amp;ID drawing numbered D-1 in the part database and in the ACP database,
        /// which holds motor M-1, not placed, owned by the placed pump (a negative row id); the ACP database's file.
        /// </summary>
        private static string CreateProject(out string acpFile)
        {
            string folder = PsdTestProject.Create();
            var project = Autodesk.ProcessPower.ProjectManager.PlantProject.LoadProject(Path.Combine(folder, "Project.xml"), false);
            string guid = project.ProjectParts["PnId"].GetPnPDrawingFiles().Single().Guid;
            project.Close();

            PnPDatabase pid = PnPDatabase.Open(Path.Combine(folder, "ProcessPower.dcf"));
            PnPTable root = pid.Tables[PnPDatabase.PnPBase];
            PsdTestProject.AddRow(PsdTestProject.AddTable(pid, "PnPDrawings", root, "PnPDrawingGuid", typeof(string), "Number", typeof(string)), "PnPDrawingGuid", guid, "Number", "D-1");
            PsdTestProject.AddTable(pid, "PnPDataLinks", root, "RowId", typeof(int), "DwgId", typeof(int));
            pid.SaveAs(Path.Combine(folder, "ProcessPower.dcf"));

            var acp = new PnPDatabase();
            PnPTable acpRoot = acp.Tables[PnPDatabase.PnPBase];
            acpRoot.Columns.Add(new PnPColumn(ACPDatabase.ObjectTypeColumn, typeof(int)));
            int motor = PsdTestProject.AddRow(PsdTestProject.AddTable(acp, "Motors", acpRoot, "Tag", typeof(string), "Description", typeof(string)),
                "Tag", "M-1", "Description", "old", ACPDatabase.ObjectTypeColumn, (int)PlantObjectType.NonGraphicalNotPlaced);
            PsdTestProject.AddRow(PsdTestProject.AddTable(acp, "ACPRelationshipTypes", acpRoot, "Owner", typeof(string), "Owned", typeof(string)), "Owner", "Equipment", "Owned", "Motors");
            PsdTestProject.AddRow(PsdTestProject.AddTable(acp, "PnPDrawings", acpRoot, "PnPDrawingGuid", typeof(string), "Number", typeof(string)), "PnPDrawingGuid", guid, "Number", "D-1");
            PsdTestProject.AddTable(acp, "PnPDataLinks", acpRoot, "RowId", typeof(int), "DwgId", typeof(int));
            var ownership = new PnPRelationshipType("EquipmentMotorsOwnership");
            ownership.RoleTypes.Add(new PnPRoleType(ACPDatabase.OwnerRole, "Equipment", RoleCardinality.Many));
            ownership.RoleTypes.Add(new PnPRoleType(ACPDatabase.OwnedRole, "Motors", RoleCardinality.Many));
            acp.RelationshipTypes.Add(ownership);
            ownership.Relate(-PsdTestProject.PidPumpRowId, motor);
            Directory.CreateDirectory(Path.Combine(folder, "ACPlantTools"));
            acpFile = Path.Combine(folder, "ACPlantTools", PlantDatabase.ACPProcessPowerFileName);
            acp.SaveAs(acpFile);
            return folder;
        }

        [Fact]
        public void NotPlacedObjectChangesAreKeptOnSaveAndDroppedOnCloseOfTheOwnersDrawing()
        {
            string folder = CreateProject(out string acpFile);
            object savedInFile = null, afterClose = null;
            WinFormsThread.Run(() =>
            {
                ProjectManager pm = PsdTestProject.Open(folder, () => { });
                try
                {
                    // The pump is an object of the drawing PID-001.
                    var part = pm.PidProjectPartManager;
                    var drawing = part.Project.GetPnPDrawingFiles().Single();
                    PsdTestProject.AddRow(part.DataLinksManager.GetPnPDatabase().Tables["PnPDataLinks"], "RowId", PsdTestProject.PidPumpRowId, "DwgId", drawing.Id);
                    var doc = AcadApp.DocumentManager.Open(drawing.AbsoluteFileName, false);

                    var acpDb = (ACPDatabase)part.Database.ACPDatabase;
                    PlantObjectId motorId = acpDb.GetObjectsOfClassType("Motors").Single();
                    acpDb.SetObjectProperty(motorId, "Description", "saved");
                    // QSAVE
                    doc.Database.SaveAs(doc.Name, DwgVersion.Current);
                    savedInFile = PnPDatabase.Open(acpFile).GetRow((int)motorId.RowId)["Description"];

                    acpDb.SetObjectProperty(motorId, "Description", "not saved");
                    // CLOSE, without saving
                    doc.CloseAndDiscard();
                    afterClose = acpDb.GetObjectProperty(motorId, "Description");
                }
                finally
                {
                    PsdTestProject.Close();
                }
            }, top => top.Close(), 20000);

            Assert.Equal("saved", savedInFile);
            Assert.Equal("saved", afterClose);
        }

        /// <summary>
        /// Another project, without an ACP database, stays open the programs' way (<see cref="PlantProject_"/>, as 022's
        /// query setup opens one), so it is the settings' project folder; the plug-in's part databases keep to the
        /// project folder they are opened with.
        /// </summary>
        [Fact]
        public void ADrawingsNewNumberIsTakenIntoTheAcpDatabase()
        {
            string otherProject = Path.Combine(PsdTestProject.Create(), "Project.xml");
            string folder = CreateProject(out string acpFile);
            object number = null;
            using (new PlantProject_(otherProject, null, null, false, false))
            {
                WinFormsThread.Run(() =>
                {
                    ProjectManager pm = PsdTestProject.Open(folder, () => { });
                    try
                    {
                        // The drawing's row of the plug-in's P&ID part gets a new number, as writing the drawing's properties does.
                        var dlm = pm.PidProjectPartManager.DataLinksManager;
                        int drawingRow = dlm.GetPnPDatabase().Tables["PnPDrawings"].Select().Single().RowId;
                        dlm.SetProperties(drawingRow, new System.Collections.Specialized.StringCollection { "Number" }, new System.Collections.Specialized.StringCollection { "D-2" });
                        number = PnPDatabase.Open(acpFile).Tables["PnPDrawings"].Select().Single()["Number"];
                    }
                    finally
                    {
                        PsdTestProject.Close();
                    }
                }, top => top.Close(), 20000);
            }

            Assert.Equal("D-2", number);
        }
    }
}
