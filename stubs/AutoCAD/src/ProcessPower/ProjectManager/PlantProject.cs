// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.IO;
using System.Xml.Linq;
using Autodesk.ProcessPower.Common;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// A Plant project read from its project file (Project.xml in the project folder). The
    /// stand-in's file: a PlantProject root element with Name, Description, Version, AcadVersion,
    /// Standard and Unit attributes, and one ProjectPart element per part with Name, Folder (its
    /// drawing folder) and Database (its database file), both relative to the project folder.
    /// </summary>
    public class PlantProject
    {
        private PlantProject(string fileName)
        {
            FileName = Path.GetFullPath(fileName);
            ProjectFolderPath = Path.GetDirectoryName(FileName);
            XElement root = XDocument.Load(FileName).Root;
            if (root == null || root.Name.LocalName != "PlantProject")
            {
                throw new InvalidDataException("Not a Plant project file: " + fileName);
            }

            Name = (string)root.Attribute("Name") ?? Path.GetFileName(ProjectFolderPath);
            Description = (string)root.Attribute("Description") ?? string.Empty;
            Version = (string)root.Attribute("Version") ?? string.Empty;
            AcadVersion = (string)root.Attribute("AcadVersion") ?? string.Empty;
            Standard = (string)root.Attribute("Standard") ?? string.Empty;
            Unit = (string)root.Attribute("Unit") ?? string.Empty;
            foreach (XElement part in root.Elements("ProjectPart"))
            {
                string database = (string)part.Attribute("Database");
                ProjectParts.Add(Project.Create(
                    this,
                    (string)part.Attribute("Name"),
                    Path.Combine(ProjectFolderPath, (string)part.Attribute("Folder") ?? string.Empty),
                    string.IsNullOrEmpty(database) ? null : Path.Combine(ProjectFolderPath, database)));
            }
        }

        /// <summary>Full path of the project file.</summary>
        public string FileName { get; }

        public string ProjectFolderPath { get; }

        public string Name { get; }

        public string ProjectName => Name;

        public string Description { get; }

        /// <summary>Version of the project file format.</summary>
        public string Version { get; }

        /// <summary>Version of the CAD host that last saved the project.</summary>
        public string AcadVersion { get; }

        /// <summary>Drawing standard of the project (e.g. "ISO", "PIP", "ISA", "JIS").</summary>
        public string Standard { get; }

        /// <summary>Length unit of the project ("mm" or "in").</summary>
        public string Unit { get; }

        public ProjectPartCollection ProjectParts { get; } = new ProjectPartCollection();

        public string User { get; private set; }

        public string Password { get; private set; }

        public bool IsClosed { get; private set; }

        private AppStringTableReader _stringTableReader;

        /// <summary>The document server of a project kept under document management; a local project has none (null).</summary>
        public DocumentServer DocumentService => null;

        /// <summary>The project's localized names (read from its folder on first use).</summary>
        public AppStringTableReader GetStringTableReader() => _stringTableReader ?? (_stringTableReader = new AppStringTableReader(ProjectFolderPath));

        public static PlantProject LoadProject(string fileName, bool connectToDatabase) => LoadProject(fileName, connectToDatabase, null, null);

        public static PlantProject LoadProject(string fileName, bool connectToDatabase, string user, string password)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Project file not found", fileName);
            }

            return new PlantProject(fileName) { User = user, Password = password };
        }

        public void Close() => IsClosed = true;

        public override string ToString() => Name;
    }
}
