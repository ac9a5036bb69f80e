/*
 * Tests ExternalDataSource wrapped around a SQLite implementation. A file that does not exist is
 * reported as not connected. Edits made to different columns of different rows are all written
 * back by CommitDataTableChanges, which is given only the changed column names for each row.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.SQLite;
using System.IO;
using FenroNor.AcPlant.ExternalData;
using FenroNor.ElriTor.ExternalData;
using Xunit;

namespace FenroNor.Tests.Part043
{
    /// <summary>An external data source (a SQLite file): its connection state and the saving of edited rows.</summary>
    public class ExternalDataSourceTests
    {
        [Fact]
        public void ASourceThatCannotBeOpenedReportsNotConnected()
        {
            // The file does not exist; the constructor must not throw, and the failure shows only
            // in IsConnected.
            var source = new ExternalDataSource(new SQLiteExternalDataSourceImp(Path.Combine(TestPaths.NewTempDir("ext_"), "Missing.db")));

            Assert.False(source.IsConnected);
        }

        [Fact]
        public void EditsOfTwoRowsInDifferentColumnsAreAllSaved()
        {
            string file = Path.Combine(TestPaths.NewTempDir("ext_"), "Pumps.db");
            // The table is set up with plain System.Data.SQLite, and the using block closes this
            // connection before the data source opens the file.
            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                new SQLiteCommand("CREATE TABLE Pumps (Tag TEXT, Maker TEXT, Power TEXT); INSERT INTO Pumps VALUES ('P1', 'A', '5'), ('P2', 'B', '7');", connection).ExecuteNonQuery();
            }

            using (var source = new ExternalDataSource(new SQLiteExternalDataSourceImp(file)))
            {
                DataTable pumps = source.GetDataTable("Pumps", null);
                pumps.Rows[0]["Maker"] = "C";
                pumps.Rows[1]["Power"] = "9";
                // Each row is paired only with the column it changed; the last argument passes Tag
                // on its own.
                source.CommitDataTableChanges(pumps, new Dictionary<DataRow, StringCollection>
                {
                    { pumps.Rows[0], new StringCollection { "Maker" } },
                    { pumps.Rows[1], new StringCollection { "Power" } },
                }, new StringCollection { "Tag" });

                DataTable saved = source.GetData("SELECT Maker || Power AS v FROM Pumps ORDER BY Tag");
                // P1 reads "C" + "5" and P2 reads "B" + "9", so both edits were saved and neither
                // row took the other row's change.
                Assert.Equal(new object[] { "C5", "B9" }, new[] { saved.Rows[0]["v"], saved.Rows[1]["v"] });
            }
        }
    }
}
