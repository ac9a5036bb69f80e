/*
 * Checks the change log store kept in a project folder: creating it, writing one change and
 * reading it back through a new ChangeLog instance, and reading an empty store.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using FenroNor.AcPlant.ChangeLog;
using Xunit;

namespace FenroNor.Tests.Part014
{
    public class ChangeLogTests
    {
        [Fact]
        public void RecordsAChangeAndReturnsIt()
        {
            string folder = TestPaths.NewTempDir();
            var indexes = new List<string>();
            var changeLog = new ChangeLog(folder, null, null);
            // Subscribed before InitializeDb so index creation is seen; the count below covers
            // both calls, the second running on an existing store.
            changeLog.CreatingIndex += (s, index) => indexes.Add(index);
            changeLog.InitializeDb();
            changeLog.InitializeDb();

            Assert.True(File.Exists(Path.Combine(folder, "ACPlantTools", "ACPChangeLog.dcf")));
            Assert.Equal(2, indexes.Count);

            string drawing = Guid.NewGuid().ToString();
            changeLog.Log(new List<ChangeLogObject>
            {
                new ChangeLogObject
                {
                    PlantToolsName = "PET", PnPID = 7, GUID = "g-7", PropertyName = "Tag", OldValue = "P-1", NewValue = "P-2",
                    Status = "Modified", ChangeUser = "bob", TimeStamp = "2024-01-02T03:04:05.0000000Z", Drawing = drawing
                }
            });

            // A new instance over the same folder shows the row was stored, not only held in
            // memory.
            DataTable table = new ChangeLog(folder, null, null).GetAsDataTable();
            Assert.Equal(1, table.Rows.Count);
            DataRow row = table.Rows[0];
            Assert.Equal(7L, Convert.ToInt64(row["PnPID"]));
            Assert.Equal("g-7", row["PnPGuid"]);
            Assert.Equal("P-2", row["NewValue"]);
            Assert.Equal("bob", row["ChangeUser"]);
            // The drawing is written as a string and read back as a Guid.
            Assert.Equal(new Guid(drawing), (Guid)row["Drawing"]);
        }

        [Fact]
        public void AnEmptyProjectHasAnEmptyLog()
        {
            Assert.Equal(0, new ChangeLog(TestPaths.NewTempDir(), null, null).GetAsDataTable().Rows.Count);
        }
    }
}
