/*
 * Runs the data access extension methods against the open test project, whose pump and line row
 * ids TestProject.Open returns. The tests cover reading and writing an object property, class
 * hierarchy checks for row ids and linked drawing objects, mapping row ids to PlantObjectId, and
 * converting between row ids and row GUIDs.
 */
using System;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using Xunit;

namespace FenroNor.Tests.Part014
{
    /// <summary>
    /// In the PlantApplication collection so no other test of that collection uses the project at
    /// the same time.
    /// </summary>
    [Collection("PlantApplication")]
    public class DataAccessTests
    {
        [Fact]
        public void DataLinksManagerExtensionReadsAndSetsAnObjectProperty()
        {
            TestProject.Open(out int pump, out int line);
            DataLinksManager dlm = ProjectUtils.GetCurrentProjectPnIdPart().DataLinksManager;

            PnPRow row = null;
            // The row passed by ref comes back holding the pump's row.
            Assert.Equal("P-101", dlm.GetObjectProperty(pump, "Tag", ref row));
            Assert.Equal(pump, row.RowId);

            dlm.SetObjectProperty(pump, "Tag", "P-101A");
            Assert.Equal("P-101A", dlm.GetObjectProperty(pump, "Tag", ref row));
            Assert.Equal("P-101A", dlm.GetPnPDatabase().GetRow(pump)["Tag"]);

            // A row id with no row, 999, throws ArgumentException instead of writing.
            Assert.Throws<ArgumentException>(() => dlm.SetObjectProperty(999, "Tag", "x"));
            PlantApplication.CloseProject();
        }

        [Fact]
        public void ObjectTypesFollowTheClassHierarchy()
        {
            TestProject.Open(out int pump, out int line);
            DataLinksManager dlm = ProjectUtils.GetCurrentProjectPnIdPart().DataLinksManager;

            Assert.True(DataLinksManagerExtension.IsObjectOfType(dlm, pump, "EngineeringItems"));
            Assert.False(DataLinksManagerExtension.IsObjectOfType(dlm, line, "EngineeringItems"));

            // A fresh drawing's block table id serves as a drawing object linked to no row, so it
            // belongs to no class until Link ties it to the line.
            var drawingObject = new Autodesk.AutoCAD.DatabaseServices.Database(true, true).BlockTableId;
            Assert.False(dlm.IsObjectOfType(drawingObject, "PipeLines"));
            dlm.Link(drawingObject, line);
            Assert.True(DataLinksManagerExtension.IsObjectOfType(dlm, drawingObject, "PipeLines"));

            PlantObjectId id = dlm.RowIdToPlantObjectId(pump);
            Assert.Equal(pump, id.RowId);
            Assert.Equal("Equipment", id.ClassName);
            Assert.True(id.IsPlaced);
            Assert.Equal(dlm.GetPnPDatabase().GetRow(pump).RowGuid.ToString(), id.RowGuid);
            // An unknown row id maps to a null id rather than throwing.
            Assert.True(dlm.RowIdToPlantObjectId(999).IsNull);
            PlantApplication.CloseProject();
        }

        [Fact]
        public void PnPDatabaseExtensionMapsRowIdsAndGuidsAndFillsAnEmptyPetGuid()
        {
            TestProject.Open(out int pump, out int line);
            PnPDatabase db = ProjectUtils.GetCurrentProjectPnIdPart().DataLinksManager.GetPnPDatabase();

            string guid = db.GetRowGuid(pump);
            Assert.Equal(db.GetRow(pump).RowGuid.ToString(), guid);
            // Reading the GUID also fills an empty PET_GUID with it.
            Assert.Equal(guid, db.GetRow(pump)["PET_GUID"]);

            // A PET_GUID that already holds a value is left as it is.
            db.GetRow(pump)["PET_GUID"] = "legacy";
            db.GetRowGuid(pump);
            Assert.Equal("legacy", db.GetRow(pump)["PET_GUID"]);

            Assert.Equal(pump, db.GetRowId(guid));
            Assert.Equal(line, db.GetRowId(db.GetRowGuid(line)));
            // An unknown GUID gives -1, an unknown row gives a null GUID, and a string that is not
            // a GUID throws FormatException.
            Assert.Equal(-1, db.GetRowId(Guid.NewGuid().ToString()));
            Assert.Null(db.GetRowGuid(999));
            Assert.Throws<FormatException>(() => db.GetRowId("not a guid"));
            PlantApplication.CloseProject();
        }
    }
}
