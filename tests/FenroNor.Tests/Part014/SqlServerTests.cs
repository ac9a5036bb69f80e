using System;
using System.Data.SqlClient;
using System.IO;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.ExternalData;
using FenroNor.ElriTor;
using Xunit;

namespace FenroNor.Tests.Part014
{
    /// <summary>No SQL Server runs here: what the code computes before it connects, and how a failed connection reports.</summary>
    public class SqlServerTests
    {
        /// <summary>Nothing listens on port 1 of this machine, so connecting fails at once.</summary>
        private const string Unreachable = "Data Source=localhost,1;Initial Catalog=Plant;Connect Timeout=2;";

        [Fact]
        public void BackupFileIsNamedAfterTheDatabase()
        {
            // Path.Combine builds the expected value, so the check holds with either path
            // separator; the file is the database name plus ".bak".
            Assert.Equal(Path.Combine("D:", "Backup", "Plant") + ".bak", SqlServerHelper.GetDefaultBackupFilePath(Path.Combine("D:", "Backup"), "Plant"));
        }

        [Fact]
        public void BackupAndRestoreReportAFailedConnection()
        {
            // Connect Timeout=2 bounds each failing call to about two seconds.
            var builder = new SqlConnectionStringBuilder(Unreachable);
            // A failed connection surfaces as a SqlException, not a false result.
            Assert.ThrowsAny<SqlException>(() => SqlServerHelper.BackupDatabase(builder, "b1"));
            Assert.ThrowsAny<SqlException>(() => SqlServerHelper.RestoreDatabase(builder, "b1", true));
        }

        [Fact]
        public void ALinkFileGivesAServerProcessorThatReportsAFailedConnection()
        {
            string link = Path.Combine(TestPaths.NewTempDir(), "pid.dcf");
            File.WriteAllText(link,
                "<DatabaseLink>" +
                "<Parameter><Name>DatabaseEngine</Name><Value>SqlServer</Value></Parameter>" +
                "<Parameter><Name>Data Source</Name><Value>localhost,1</Value></Parameter>" +
                "<Parameter><Name>Initial Catalog</Name><Value>Plant</Value></Parameter>" +
                "<Parameter><Name>Connect Timeout</Name><Value>2</Value></Parameter>" +
                "</DatabaseLink>");

            // The SqlServer engine in the link file picks the server processor; DbName comes from
            // Initial Catalog.
            IADBProcessor processor = ADBProcessor.GetProcessor(link, "bob", "secret");

            Assert.IsType<MSSqlDBProcessor>(processor);
            Assert.Equal("Plant", processor.DbName);
            Assert.False(processor.IsSQLite());
            // IsDBExists answers false on an unreachable server, while HasConnection throws.
            Assert.False(processor.IsDBExists());
            Assert.ThrowsAny<SqlException>(() => processor.HasConnection());
        }

        [Fact]
        public void ADatabaseFileGivesASQLiteProcessor()
        {
            string path = Path.Combine(TestPaths.NewTempDir(), "cache.dcf");
            // A path to a file that does not exist yet gives a SQLite processor.
            IADBProcessor processor = ADBProcessor.GetProcessor(path, null, null);
            Assert.IsType<SQLiteDBProcessor>(processor);
            Assert.True(processor.IsSQLite());
            Assert.False(processor.IsDBExists());
            processor.CreateDataBase();
            Assert.True(processor.IsDBExists());
            // Closing releases the database file.
            processor.Close();
        }
    }
}
