using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace FenroNor.ElriTor
{
    /// <summary>
    /// Base of the database processors of the data cache and change log files. A file either is a
    /// local database (SQLite) or is a database link file (XML DatabaseLink with Name/Value
    /// parameters: DatabaseEngine, Data Source, Initial Catalog, GrantPublicRole …) that names a
    /// database on a server. <see cref="GetProcessor"/> picks the processor for the file; the
    /// processors themselves live with the Plant layer (FenroNor.AcPlant.Database).
    /// </summary>
    public abstract class ADBProcessor : IADBProcessor
    {
        private const string ProcessorNamespace = "FenroNor.AcPlant.Database.";
        private const string ProcessorAssembly = "FenroNor.AcPlant";
        private static readonly string[] NonConnectionParameters = { "DatabaseEngine", "GrantPublicRole" };

        /// <summary>The database: the file path of a local database, the database name on a server.</summary>
        protected readonly string _dbName;

        /// <summary>For server databases: grant the public role control of a database this processor creates.</summary>
        protected readonly bool _grantPublicRole;

        private readonly string _connectionString;

        protected ADBProcessor(string dbName)
        {
            Dictionary<string, string> link = ReadDatabaseLink(dbName);
            if (link == null)
            {
                _dbName = dbName;
                _connectionString = "Data Source=" + dbName + ";";
                return;
            }

            link.TryGetValue("Initial Catalog", out _dbName);
            _grantPublicRole = link.TryGetValue("GrantPublicRole", out string grant) && bool.TryParse(grant, out bool granted) && granted;
            _connectionString = string.Concat(link.Where(p => !NonConnectionParameters.Contains(p.Key)).Select(p => p.Key + "=" + p.Value + ";"));
        }

        public string DbName => _dbName;

        /// <summary>Connection string of the database, ending with ';' so that further keywords can follow.</summary>
        protected virtual string connectionString => _connectionString;

        /// <summary>
        /// The processor for a database file: a server processor for a database link file, a SQLite
        /// processor otherwise (also for a file that doesn't exist yet, which it then creates).
        /// </summary>
        public static IADBProcessor GetProcessor(string path, string user, string password)
        {
            return ReadDatabaseLink(path) != null
                ? CreateProcessor("MSSqlDBProcessor", path, user, password)
                : CreateProcessor("SQLiteDBProcessor", path);
        }

        /// <summary>
        /// Prepares a new database file of the project at <paramref name="filePath"/> unless it
        /// exists: for a project whose databases are on a server, a link file to a database of the
        /// file's name on the same server (taken from the P&amp;ID part's link file); for a project
        /// of local databases, nothing, as the SQLite processor creates its file on first use.
        /// </summary>
        public static void CreateDbFileCopy(string projectFolder, string filePath)
        {
            if (File.Exists(filePath))
            {
                return;
            }

            string projectLinkFile = Directory.Exists(projectFolder)
                ? Directory.EnumerateFiles(projectFolder, "*.dcf", SearchOption.AllDirectories).FirstOrDefault(f => ReadDatabaseLink(f) != null)
                : null;
            if (projectLinkFile == null)
            {
                return;
            }

            XDocument link = XDocument.Load(projectLinkFile);
            foreach (XElement parameter in link.Root.Elements("Parameter"))
            {
                if ((string)parameter.Element("Name") == "Initial Catalog")
                {
                    parameter.SetElementValue("Value", (string)parameter.Element("Value") + "_" + Path.GetFileNameWithoutExtension(filePath));
                }
            }

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            link.Save(filePath);
        }

        /// <summary>The parameters of a database link file, or null when the file is none (missing, or a database itself).</summary>
        protected static Dictionary<string, string> ReadDatabaseLink(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }

            try
            {
                using (var reader = new StreamReader(path))
                {
                    if (reader.Peek() != '<')
                    {
                        return null;
                    }
                }

                XElement root = XDocument.Load(path).Root;
                if (root == null || root.Name.LocalName != "DatabaseLink")
                {
                    return null;
                }

                var parameters = new Dictionary<string, string>();
                foreach (XElement parameter in root.Elements("Parameter"))
                {
                    parameters[(string)parameter.Element("Name")] = (string)parameter.Element("Value") ?? string.Empty;
                }

                return parameters;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }

        private static IADBProcessor CreateProcessor(string typeName, params object[] arguments)
        {
            Type type = Type.GetType(ProcessorNamespace + typeName + ", " + ProcessorAssembly, true);
            try
            {
                return (IADBProcessor)Activator.CreateInstance(type, arguments);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw ex.InnerException;
            }
        }

        public abstract IDBTransactionScope BeginTransaction();

        public abstract void AddColumn(string tableName, string name, string type);

        public abstract bool ContainsColumn(string tableName, string name);

        public abstract void CreateDataBase();

        public abstract void DeleteDataBase();

        public abstract void CreateTable(string name, Dictionary<string, string> columns = null, List<string> unique = null, string onConflict = null);

        public abstract void Delete(string tableName, string[] conditions);

        public abstract void ExecuteNonQuery(string query);

        public abstract DataTable ExecuteQuery(string query);

        public abstract void Insert(string tableName, Dictionary<string, object> data);

        public abstract void Insert(string tableName, List<Dictionary<string, object>> records);

        public abstract bool HasConnection();

        public abstract bool IsDBExists();

        public abstract bool IsTableExists(string tableName);

        public abstract DataTable Select(string tableName, string[] columns, string[] conditions);

        public abstract void Update(string tableName, Dictionary<string, object> data, string[] conditions);

        public abstract void UpdateOrInsert(string tableName, List<Dictionary<string, object>> records);

        public abstract bool IsIndexed(string tableName, string column, string indexName);

        public abstract void CreateIndex(string tableName, string column, string indexName);

        public abstract bool IsSQLite();

        public abstract IDataReader ExecuteReader(string query);

        public abstract void Close();

        public abstract IADBProcessor Create(string path);
    }
}
