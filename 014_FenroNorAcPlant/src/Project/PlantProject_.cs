using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.AcPlant.Project
{
    /// <summary>
    /// The product's view of a Plant project, opened from its project file (as the programs do,
    /// outside the CAD host): name, folder, version, parts and the credentials of their databases.
    /// The static members tell about the host's current project.
    /// </summary>
    public partial class PlantProject_ : IDisposable, IPlantProject_
    {
        private static ILog Log => LogHelper.Log();

        private PlantProject _project;

        /// <summary>
        /// Opens the project of <paramref name="projectFile"/>. When its databases need credentials
        /// that the project files don't hold, <paramref name="signIn"/> asks for them.
        /// </summary>
        public PlantProject_(string projectFile, string mainStringTablesPath, SignIn signIn, bool connectToDatabase, bool askForCredentials)
        {
            _project = PlantProject.LoadProject(projectFile, false);
            string user = null;
            string password = null;
            bool needsCredentials = false;
            foreach (Autodesk.ProcessPower.ProjectManager.Project part in _project.ProjectParts)
            {
                needsCredentials |= DatabaseNeedsCredentials(part.DataCacheFile, ref user, ref password);
            }

            if (needsCredentials && askForCredentials && signIn != null && !signIn.Do(_project.Name, ref user, ref password))
            {
                _project.Close();
                throw new OperationCanceledException("Sign-in to the project database was cancelled.");
            }

            User = user;
            Password = password;
            if (connectToDatabase)
            {
                _project.Close();
                _project = PlantProject.LoadProject(projectFile, true, user, password);
            }

            // A program (outside the host) works on the project it opened.
            ProjectFolderPath = _project.ProjectFolderPath;
        }

        private static string _projectFolderPath;

        /// <summary>
        /// Folder of the project the settings are read for: the one set (by code that works on a
        /// project the host has not opened, e.g. the cloud console), else the host's current
        /// project's; null when neither.
        /// </summary>
        public static string ProjectFolderPath
        {
            get => _projectFolderPath ?? PlantApplication.CurrentProject?.ProjectFolderPath;
            set => _projectFolderPath = value;
        }

        /// <summary>Project file of the host's current project, or null.</summary>
        public static string ProjectFilePath => PlantApplication.CurrentProject?.FileName;

        /// <summary>Name of the host's current project, or null.</summary>
        public static string ProjectName => PlantApplication.CurrentProject?.Name;

        public string Name => _project.Name;

        public string Description => _project.Description;

        public string Version => _project.Version;

        public string VersionMinor => _project.AcadVersion;

        public string FilePath => _project.FileName;

        public string ProjectFolder => _project.ProjectFolderPath;

        public string User { get; private set; }

        public string Password { get; private set; }

        public int ProjectPartsCount => _project.ProjectParts.Count;

        public void GetSignInData(ref string user, ref string password)
        {
            user = User;
            password = Password;
        }

        /// <summary>Reads the project file's format version and the version of the host that saved it.</summary>
        public static void GetProjectVersionInfo(string projectFile, out string version, out string acadVersion)
        {
            PlantProject project = PlantProject.LoadProject(projectFile, false);
            try
            {
                version = project.Version;
                acadVersion = project.AcadVersion;
            }
            finally
            {
                project.Close();
            }
        }

        /// <summary>
        /// True when the part database of <paramref name="dataCacheFile"/> is on a server (the file
        /// is a database link: XML DatabaseLink of Name/Value parameters) and needs a user and
        /// password that neither the link file nor the caller supplies. A user and password stored
        /// in the link file are handed back. Windows authentication (Integrated Security) and a
        /// local database file (SQLite) need none.
        /// </summary>
        public static bool DatabaseNeedsCredentials(string dataCacheFile, ref string user, ref string password)
        {
            XElement link;
            try
            {
                if (string.IsNullOrEmpty(dataCacheFile) || !File.Exists(dataCacheFile) || !IsXmlFile(dataCacheFile))
                {
                    return false;
                }

                link = XDocument.Load(dataCacheFile).Root;
            }
            catch (Exception ex) when (ex is IOException || ex is XmlException || ex is UnauthorizedAccessException)
            {
                Log.Warn(ex.Message, ex);
                return false;
            }

            if (link == null || link.Name.LocalName != "DatabaseLink")
            {
                return false;
            }

            string Parameter(string name) => link.Elements("Parameter").Where(p => (string)p.Element("Name") == name).Select(p => (string)p.Element("Value")).FirstOrDefault();

            string integrated = Parameter("Integrated Security");
            if (string.Equals(integrated, "True", StringComparison.OrdinalIgnoreCase) || string.Equals(integrated, "SSPI", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string fileUser = Parameter("User ID");
            if (!string.IsNullOrEmpty(fileUser))
            {
                user = fileUser;
                string filePassword = Parameter("Password");
                if (!string.IsNullOrEmpty(filePassword))
                {
                    password = filePassword;
                }
            }

            return string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password);
        }

        private static bool IsXmlFile(string path)
        {
            using (var reader = new StreamReader(path))
            {
                int first = reader.Peek();
                return first == '<' || first == 0xFEFF;
            }
        }

        public void Dispose()
        {
            if (_project != null && _projectFolderPath == _project.ProjectFolderPath)
            {
                _projectFolderPath = null;
            }

            _project?.Close();
            _project = null;
        }
    }
}
