/*
 * Checks two ways of changing project databases while a project is open. CreateClass adds a
 * derived class to the P&ID part database that survives closing the project. A multi-edit of the
 * ACP database reaches its file only when the multi-edit ends. Both tests build their project with
 * TestProject and run in the serial PlantApplication collection.
 */
using System.IO;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Project;
using Xunit;

namespace FenroNor.Tests.Part014
{
    [Collection("PlantApplication")]
    public class ProjectDatabaseTests
    {
        [Fact]
        public void CreatesADerivedClassInThePartDatabase()
        {
            // Only the folder is needed here, so the pump and line row ids are discarded.
            string folder = TestProject.Open(out _, out _);
            var part = ProjectUtils.GetCurrentProjectPnIdPart();

            Assert.True(ProjectUtils.CreateClass(part, "Equipment", "Pumps", "Pumps", false));
            // A second class with the same name is refused, as is one whose base class does not
            // exist.
            Assert.False(ProjectUtils.CreateClass(part, "Equipment", "Pumps", "Pumps", false));
            Assert.False(ProjectUtils.CreateClass(part, "NoSuchClass", "Tanks", "Tanks", false));

            PnPTable pumps = part.DataLinksManager.GetPnPDatabase().Tables["Pumps"];
            PnPRow row = pumps.NewRow();
            row["Tag"] = "P-201";
            pumps.Rows.Add(row);
            // A row of the new Pumps class counts as an EngineeringItems object because Pumps
            // derives from Equipment.
            Assert.True(part.DataLinksManager.IsObjectOfType(row.RowId, "EngineeringItems"));

            PlantApplication.CloseProject();
            // The file on disk is read after the project is closed, so the new table must have
            // been written by then.
            Assert.True(PnPDatabase.Open(Path.Combine(folder, "ProcessPower.dcf")).Tables.Contains("Pumps"));
        }

        [Fact]
        public void MultiEditOfTheAcpDatabaseIsWrittenWhenItEnds()
        {
            string folder = TestProject.Create(out _, out _);
            string acpFile = Path.Combine(folder, "ACPlantTools", PlantDatabase.ACPProcessPowerFileName);
            // An ACP database with one empty HandValves table is written before the project opens,
            // so the open project loads this file.
            Directory.CreateDirectory(Path.GetDirectoryName(acpFile));
            var acp = new PnPDatabase();
            acp.Tables.Add(new PnPTable("HandValves", acp.Tables[PnPDatabase.PnPBase], false));
            acp.SaveAs(acpFile);
            PlantApplication.OpenProject(Path.Combine(folder, "Project.xml"));

            PnPDatabase db = PlantDatabase.ACPProcessPower;
            Assert.True(db.Tables.Contains("HandValves"));
            // The returned row ids must be handed back to PnPDatabaseMultiEditEnd.
            PnPRowIdArray changed = DatabaseUtils.PnPDatabaseMultiEditStart(db);
            PnPTable valves = db.Tables["HandValves"];
            valves.Rows.Add(valves.NewRow());
            db.AcceptChanges();
            // Accepting changes during the multi-edit does not yet reach the file.
            Assert.Empty(PnPDatabase.Open(acpFile).Tables["HandValves"].Select());

            DatabaseUtils.PnPDatabaseMultiEditEnd(db, changed);
            Assert.Single(PnPDatabase.Open(acpFile).Tables["HandValves"].Select());

            PlantApplication.CloseProject();
            // Closing the project clears the static ACP database.
            Assert.Null(PlantDatabase.ACPProcessPower);
        }
    }
}
