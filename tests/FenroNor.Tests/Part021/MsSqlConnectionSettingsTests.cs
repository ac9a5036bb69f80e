/*
 * Writes database link files into a temporary folder owned by each test instance and checks what
 * MsSqlConnectionSettings reads from them: the server, the catalog, the grant flag and the
 * connection string. Integrated security True becomes SSPI in that string, and False stays False.
 * The constructor creates the folder, and xUnit's Dispose deletes it with everything in it, so no
 * link file outlives its test. Files that are absent, have no Data Source parameter or are not XML
 * must each throw InvalidDataException with the path in its message.
 */
using System;
using System.IO;
using FenroNor.PlantLinkCommon;
using Xunit;

namespace FenroNor.Tests.Part021
{
    /// <summary>
    /// Reads an MS SQL database link file as the project parts hold it and builds its connection string.
    /// </summary>
    public class MsSqlConnectionSettingsTests : IDisposable
    {
        /// <summary>
        /// A new GUID in the name gives each instance its own folder; xUnit builds one instance per
        /// test, so tests never share link files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "mssql_" + Guid.NewGuid().ToString("N"));

        public MsSqlConnectionSettingsTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Builds a .dcf link file with the given Integrated Security value. Setting withDataSource
        /// to false leaves out the Data Source parameter, which lets the reader's missing-server
        /// case be reached.
        /// </summary>
        private string WriteLink(string integratedSecurity, bool withDataSource = true)
        {
            // Each call makes a fresh file name, so one test can hold several link files side by
            // side.
            string path = Path.Combine(_dir, Guid.NewGuid().ToString("N") + ".dcf");
            File.WriteAllText(path,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<DatabaseLink>\n" +
                "  <Parameter><Name>DatabaseEngine</Name><Value>SQLServer</Value></Parameter>\n" +
                (withDataSource ? "  <Parameter><Name>Data Source</Name><Value>SRV01\\PLANT</Value></Parameter>\n" : "") +
                "  <Parameter><Name>Initial Catalog</Name><Value>Demo_PnId</Value></Parameter>\n" +
                $"  <Parameter><Name>Integrated Security</Name><Value>{integratedSecurity}</Value></Parameter>\n" +
                "  <Parameter><Name>GrantPublicRole</Name><Value>False</Value></Parameter>\n" +
                "</DatabaseLink>\n");
            return path;
        }

        [Fact]
        public void LinkFileGivesServerCatalogAndConnectionString()
        {
            var integrated = new MsSqlConnectionSettings(WriteLink("True"));
            Assert.Equal("SRV01\\PLANT", integrated.DataSource);
            Assert.Equal("Demo_PnId", integrated.InitialCatalog);
            Assert.False(integrated.GrantPublcRole);
            Assert.Equal("Provider=SQLOLEDB.1;Data Source=SRV01\\PLANT;Initial Catalog=Demo_PnId;Integrated Security=SSPI;", integrated.ToString());

            var signIn = new MsSqlConnectionSettings(WriteLink("False"));
            Assert.False(signIn.IntegratedSequrity);
            Assert.Equal("Provider=SQLOLEDB.1;Data Source=SRV01\\PLANT;Initial Catalog=Demo_PnId;Integrated Security=False;", signIn.ToString());
        }

        [Fact]
        public void UnreadableLinkFilesAreRejectedWithTheirPath()
        {
            string missing = Path.Combine(_dir, "none.dcf");
            string noServer = WriteLink("True", withDataSource: false);
            string notXml = Path.Combine(_dir, "text.dcf");
            File.WriteAllText(notXml, "Provider=SQLOLEDB.1");
            foreach (string path in new[] { missing, noServer, notXml })
            {
                var ex = Assert.Throws<InvalidDataException>(() => new MsSqlConnectionSettings(path));
                Assert.Contains(path, ex.Message);
            }
            // A value other than True, here yes, is read as not integrated rather than being
            // rejected.
            Assert.False(new MsSqlConnectionSettings(WriteLink("yes")).IntegratedSequrity);
        }
    }
}
