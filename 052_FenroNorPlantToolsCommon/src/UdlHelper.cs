using System;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Reads OLE DB data link files (.udl): a text file whose line after the "[oledb]" header
    /// and the comment is the connection string. The data source may be written with path
    /// variables ("[PP]\Data\Pumps.xlsx") or relative to the data link file.
    /// </summary>
    public class UdlHelper
    {
        #region Constants

        private const string DataSourceKey = "Data Source";
        private const string InitialCatalogKey = "Initial Catalog";
        private const string ProviderKey = "Provider";
        private const string ConnectTimeoutKey = "Connect Timeout";
        private const int SqlServerConnectTimeoutSeconds = 30;

        private static readonly string[] SqlServerProviders = { "SQLOLEDB", "SQLNCLI", "MSOLEDBSQL" };
        private static readonly Regex InitialCatalogRegex = new Regex(@"Initial Catalog\s*=\s*([^;""<]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        #endregion

        #region Constructors

        /// <summary>
        /// Reads <paramref name="udlFileOrConnectionString"/> (a data link file, or a connection
        /// string as it is) and resolves its data source with <paramref name="pathVariables"/>.
        /// </summary>
        public UdlHelper(string udlFileOrConnectionString, PathVariables pathVariables)
        {
            string baseFolder = null;
            string connectionString = udlFileOrConnectionString ?? string.Empty;
            if (File.Exists(udlFileOrConnectionString))
            {
                baseFolder = Path.GetDirectoryName(Path.GetFullPath(udlFileOrConnectionString));
                connectionString = ReadConnectionString(udlFileOrConnectionString);
            }

            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            Provider = builder.TryGetValue(ProviderKey, out object provider) ? Convert.ToString(provider, CultureInfo.InvariantCulture) : string.Empty;
            string dataSource = builder.TryGetValue(DataSourceKey, out object source) ? Convert.ToString(source, CultureInfo.InvariantCulture) : string.Empty;
            IsDatabaseServer = SqlServerProviders.Any(p => Provider.StartsWith(p, StringComparison.OrdinalIgnoreCase));

            if (!IsDatabaseServer && !string.IsNullOrEmpty(dataSource))
            {
                string solved = pathVariables != null ? pathVariables.SolvePath(dataSource, false, null) : dataSource;
                if (!Path.IsPathRooted(solved) && baseFolder != null)
                {
                    solved = Path.Combine(baseFolder, solved);
                }
                FullDataSourcePath = Path.IsPathRooted(solved) ? Path.GetFullPath(solved) : solved;
                builder[DataSourceKey] = FullDataSourcePath;
            }
            else
            {
                FullDataSourcePath = dataSource;
            }
            ConnectionString = builder.ConnectionString;
        }

        #endregion

        #region Properties

        /// <summary>The connection string with the data source resolved.</summary>
        public string ConnectionString { get; }

        /// <summary>The OLE DB provider.</summary>
        public string Provider { get; }

        /// <summary>The data source: the full path of a database file, or the server name.</summary>
        public string FullDataSourcePath { get; }

        /// <summary>True when the data source is a database server (SQL Server providers).</summary>
        public bool IsDatabaseServer { get; }

        #endregion

        #region Public methods

        /// <summary>
        /// The connection string of a data link file (or connection string) with its data source resolved.
        /// </summary>
        public static string ParseFile(string udlFileOrConnectionString, PathVariables pathVariables)
        {
            return new UdlHelper(udlFileOrConnectionString, pathVariables).ConnectionString;
        }

        /// <summary>
        /// Adds a connect timeout to a SQL Server connection string that has none.
        /// </summary>
        public static string ApplySqlServerConnectTimeout(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                return connectionString;
            }
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            string provider = builder.TryGetValue(ProviderKey, out object value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : string.Empty;
            bool sqlServer = SqlServerProviders.Any(p => provider.StartsWith(p, StringComparison.OrdinalIgnoreCase));
            if (!sqlServer || builder.ContainsKey(ConnectTimeoutKey))
            {
                return connectionString;
            }
            builder[ConnectTimeoutKey] = SqlServerConnectTimeoutSeconds;
            return builder.ConnectionString;
        }

        /// <summary>
        /// The database name ("Initial Catalog") of the connection that a data link or data
        /// connection file holds; empty when it names none.
        /// </summary>
        public static string GetInitialCatalog(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return string.Empty;
            }
            Match match = InitialCatalogRegex.Match(ReadAllText(fileName));
            return match.Success ? match.Groups[1].Value.Trim() : string.Empty;
        }

        #endregion

        #region Private methods

        /// <summary>The connection string line of a data link file (the first line that is neither header nor comment).</summary>
        private static string ReadConnectionString(string fileName)
        {
            return ReadAllText(fileName)
                .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(l => l.Trim())
                .FirstOrDefault(l => l.Length > 0 && !l.StartsWith("[") && !l.StartsWith(";")) ?? string.Empty;
        }

        /// <summary>Data link files are Unicode; the byte order mark tells, else UTF-8 is assumed.</summary>
        private static string ReadAllText(string fileName)
        {
            using (var reader = new StreamReader(fileName, Encoding.UTF8, true))
            {
                return reader.ReadToEnd();
            }
        }

        #endregion
    }
}
