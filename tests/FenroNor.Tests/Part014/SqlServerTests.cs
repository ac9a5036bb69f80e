/*
 * Checks SQL Server code without a real server. It covers the backup file path built from a folder
 * and a database name, and the SqlException that backup, restore and a link-file-built processor
 * let through when nothing answers. It also creates tables against a TDS listener started on a
 * loopback port. A .dcf link file whose DatabaseEngine parameter is SqlServer makes
 * ADBProcessor.GetProcessor return an MSSqlDBProcessor, while a plain .dcf path with no file
 * behind it yields a SQLite processor. Each test writes its files into a fresh temporary folder,
 * so the tests share no files.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.ExternalData;
using FenroNor.ElriTor;
using SqlServerStub;
using Xunit;

namespace FenroNor.Tests.Part014
{
    /// <summary>No SQL Server runs here: what the code computes before it connects, how a failed connection reports, and what the server processor makes on the SQL Server stand-in (stubs/SqlServer).</summary>
    public class SqlServerTests
    {
        /// <summary>Nothing listens on port 1 of this machine, so connecting fails at once.</summary>
        private const string Unreachable = "Data Source=localhost,1;Initial Catalog=Plant;Connect Timeout=2;";

        [Fact]
        public void BackupFileIsNamedAfterTheDatabase()
        {
            // The expected path is the folder joined with the database name plus .bak. Both sides
            // use Path.Combine, so the comparison holds whichever path separator the platform
            // uses.
            Assert.Equal(Path.Combine("D:", "Backup", "Plant") + ".bak", SqlServerHelper.GetDefaultBackupFilePath(Path.Combine("D:", "Backup"), "Plant"));
        }

        [Fact]
        public void BackupAndRestoreReportAFailedConnection()
        {
            var builder = new SqlConnectionStringBuilder(Unreachable);
            // The connection string points at port 1 with a two-second timeout, so both backup and
            // restore are expected to let the failed connect surface as SqlException instead of
            // swallowing it.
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

            // Apart from DatabaseEngine, the link parameters are ordinary SQL Server connection
            // keywords with the server again on port 1, so the processor can be built without a
            // connection but cannot connect.
            IADBProcessor processor = ADBProcessor.GetProcessor(link, "bob", "secret");

            Assert.IsType<MSSqlDBProcessor>(processor);
            // DbName is expected to come from Initial Catalog. With no reachable server IsDBExists
            // must answer false rather than throw, while HasConnection must throw.
            Assert.Equal("Plant", processor.DbName);
            Assert.False(processor.IsSQLite());
            Assert.False(processor.IsDBExists());
            Assert.ThrowsAny<SqlException>(() => processor.HasConnection());
        }

        [Fact]
        public void TablesWithUniqueColumnsShareOneServerDatabase()
        {
            // Port 0 lets the operating system pick a free port; server.Port then gives the chosen
            // one, which goes into Data Source as host,port.
            var server = new TdsListener(new ServerState(new StringWriter()));
            server.Start(IPAddress.Loopback, 0);
            string link = Path.Combine(TestPaths.NewTempDir(), "cache.dcf");
            File.WriteAllText(link,
                "<DatabaseLink>" +
                "<Parameter><Name>DatabaseEngine</Name><Value>SqlServer</Value></Parameter>" +
                "<Parameter><Name>Data Source</Name><Value>127.0.0.1," + server.Port + "</Value></Parameter>" +
                "<Parameter><Name>Initial Catalog</Name><Value>Plant</Value></Parameter>" +
                "</DatabaseLink>");
            var processor = (MSSqlDBProcessor)ADBProcessor.GetProcessor(link, "bob", "secret");
            try
            {
                // CreateDataBase runs first so both CreateTable calls target the Plant database on
                // the listener. Each call names the bracketed [Tag] column as unique, and both
                // tables must exist afterwards, so the same unique column name in two tables must
                // not clash.
                processor.CreateDataBase();
                var columns = new Dictionary<string, string> { { "Tag", "VARCHAR(255)" }, { "Size", "int" } };
                processor.CreateTable("Pumps", columns, new List<string> { "[Tag]" });
                processor.CreateTable("Valves", columns, new List<string> { "[Tag]" });

                Assert.True(processor.IsTableExists("Pumps"));
                Assert.True(processor.IsTableExists("Valves"));
            }
            finally
            {
                // The processor is disposed and the pooled connections are dropped before the
                // listener stops; being in finally, this runs even when an assertion fails.
                processor.Dispose();
                SqlConnection.ClearAllPools();
                server.Stop();
            }
        }

        [Fact]
        public void ADatabaseFileGivesASQLiteProcessor()
        {
            string path = Path.Combine(TestPaths.NewTempDir(), "cache.dcf");
            // No file exists at this path and no credentials are given, yet a SQLite processor is
            // expected, and IsDBExists should turn true only after CreateDataBase.
            IADBProcessor processor = ADBProcessor.GetProcessor(path, null, null);
            Assert.IsType<SQLiteDBProcessor>(processor);
            Assert.True(processor.IsSQLite());
            Assert.False(processor.IsDBExists());
            processor.CreateDataBase();
            Assert.True(processor.IsDBExists());
            processor.Close();
        }
    }
}
