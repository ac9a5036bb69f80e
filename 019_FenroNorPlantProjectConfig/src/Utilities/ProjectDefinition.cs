/*
 * Reads a plant project's Project.xml into a ProjectDefinition: name, description, version
 * numbers, one ProjectPartDefinition per part and the resolved SpecSheets, Ortho and Related Files
 * folders. When the Misc part is absent, the constructor either, with
 * AllModuleSettings.IsInsideExe set, shows a notice once per project folder and adds a Misc part
 * definition, or calls CreateMiscProject to add the part to the open project and then parses the
 * file again. CreateMiscProject builds the new part from a MiscProject.xml template and a database
 * link that ModifyPnPDatabaseLink derives from the PnId part's link.
 */
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using FenroNor.PlantToolLogger;
using log4net;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;

namespace FenroNor.PlantProjectConfig.Utilities
{
	public class ProjectDefinition
	{
        /// <summary>
        /// Static so the missing-Misc notice appears at most once per project folder across all
        /// instances.
        /// </summary>
        private static bool _infoMissingMISCDatabaseShown = false;
        /// <summary>
        /// Folder of the last parsed project; a different folder, compared ignoring case, resets
        /// the notice flag.
        /// </summary>
        private static string _lastProjectFolderPath;

        private static ILog Log => LogHelper.Log();

        public const string MiscPartXml = "MiscPart.xml";
        public const string MiscProjectXml = "MiscProject.xml";
        public const string MiscProjectFolderName = "Related Files";

        /// <summary>
        /// Keyed by each part's name attribute; stays null when Project.xml does not exist.
        /// </summary>
        public Dictionary<string, ProjectPartDefinition> ProjectParts;
        public string ProjectFolderPath { get; }
		public string ProjectXmlPath { get; }

		public string ProjectName { get; }
		public string ProjectDescription { get; }

		public int ProjectVersion { get; }
		public int ProjectVersionMinor { get; }

        public string SpecSheets { get; }
		public string Ortho { get; }

        private string _relatedFiles;
        public string RelatedFiles
        {
            get
            {
                // Defaults to the Related Files folder under the project folder unless Project.xml
                // named one.
                if (_relatedFiles == null)
                {
                    _relatedFiles = System.IO.Path.Combine(ProjectFolderPath, MiscProjectFolderName);
                }
                return _relatedFiles;
            }
            internal set
            {
                _relatedFiles = value;
            }
        }

        /// <summary>
        /// Without a Project.xml in the folder only ProjectFolderPath is set and every other member
        /// keeps its default.
        /// </summary>
        public ProjectDefinition(string projectFolderPath)
		{
            ProjectFolderPath = projectFolderPath;

            string projectXmlPath = Path.Combine(projectFolderPath, "Project.xml");

            if (File.Exists(projectXmlPath))
			{
				ProjectXmlPath = projectXmlPath;

                bool exit = false;

                if (_lastProjectFolderPath == null || !_lastProjectFolderPath.Equals(projectFolderPath, StringComparison.CurrentCultureIgnoreCase))
                {
                    _lastProjectFolderPath = projectFolderPath;
                    _infoMissingMISCDatabaseShown = false;
                }

                // Runs once normally; it repeats only after CreateMiscProject succeeded, reading
                // the file again.
                do
                {
                    using (FileStream stream = new FileStream(projectXmlPath, FileMode.Open, FileAccess.Read))
					{
						XmlDocument xmlDocument = new XmlDocument();
						xmlDocument.Load(stream);
						stream.Close();

						XmlNode projectRoot = xmlDocument.SelectSingleNode("./Project");
						if (projectRoot != null && projectRoot.HasChildNodes)
						{
							// Parse out general project info
							ProjectName = this.GetValue(projectRoot, "ProjectName");
							ProjectDescription = this.GetValue(projectRoot, "ProjectDescription");
							// Missing version nodes default to "0" and parse as 0; non-numeric
							// text makes Convert.ToInt32 throw.
							ProjectVersion = Convert.ToInt32(this.GetValue(projectRoot, "ProjectVersion", "0"));
							ProjectVersionMinor = Convert.ToInt32(this.GetValue(projectRoot, "ProjectVersionMinor", "0"));

							// Parse project parts
							XmlNode projectParts = projectRoot.SelectSingleNode("ProjectParts");
							if (projectParts != null && projectParts.HasChildNodes)
							{
								foreach (XmlNode projectPart in projectParts.ChildNodes)
								{
									if (ProjectParts == null)
									{
										ProjectParts = new Dictionary<string, ProjectPartDefinition>();
									}
									// A repeated part name overwrites the earlier entry.
									string partName = projectPart.Attributes["name"].Value;
                                    ProjectParts[partName] = new ProjectPartDefinition(partName, projectPart, projectFolderPath);
								}
							}

							// Parse project prt dir
							XmlNode projectPartDirectories = projectRoot.SelectSingleNode("ProjectPartDirectories");
							if (projectPartDirectories != null && projectPartDirectories.HasChildNodes)
							{
								foreach (XmlNode projectPartDirectory in projectPartDirectories.ChildNodes)
								{
									string partName = projectPartDirectory.Attributes["name"].Value;
									string fullPath = GetResolvedDirectoryName(projectFolderPath, projectPartDirectory);

                                    // Directory names compare ignoring case; entries with other
                                    // names are skipped.
                                    if (partName.Equals("SpecSheets", StringComparison.InvariantCultureIgnoreCase))
									{
										SpecSheets = fullPath;
									}
									else if (partName.Equals("Ortho", StringComparison.InvariantCultureIgnoreCase))
									{
										Ortho = fullPath;
									}
                                    else if(partName.Equals(MiscProjectFolderName, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        RelatedFiles = fullPath;
                                    }
								}
                            }
						}

                    }

                    if (!ProjectParts.ContainsKey("Misc"))
                    {
                        // Misc Part is missing, fix the Project.xml
                        if(AllModuleSettings.IsInsideExe)
                        {
                            if (!_infoMissingMISCDatabaseShown)
                            {
                                System.Windows.Forms.IWin32Window owner = null;
                                var header = PlantToolsResources.MissingMISCDatabase_Header;
                                var message = PlantToolsResources.MissingMISCDatabase_Description;
                                var detail = PlantToolsResources.MissingMISCDatabase_Detail;
                                var moreInfo = string.Join("|", new List<string> { message, detail });

                                GenericDialog.ShowInfo(1177, owner, header, moreInfo);

                                _infoMissingMISCDatabaseShown = true;
                            }

                            ProjectParts["Misc"] = new ProjectPartDefinition("Misc", ProjectFolderPath, MiscPartXml, MiscProjectFolderName);
                            exit = true;
                        }
                        else
                        {
                            // A failed creation ends the loop with Misc still missing; success
                            // loops back to read Project.xml again.
                            if (!CreateMiscProject(ProjectFolderPath))
                            {
                                exit = true;
                            }
                        }
                    }
                    else
                    {
                        exit = true;
                    }
                }
                while (!exit);
            }
		}

        /// <summary>
        /// Adds a Misc part to the project currently open in the plant application and saves it,
        /// returning false after logging any exception. The template is MiscProject.xml in the
        /// folder RegUtils reports, and projectFolderPath supplies the database file location and
        /// the drawing folder.
        /// </summary>
        internal static bool CreateMiscProject(string projectFolderPath)
        {
            try
            {
                Autodesk.ProcessPower.ProjectManager.PlantProject mainProject = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;

                string dir = RegUtils.GetLocalMachineVerticalEnvPath();

                string miscProjectFile = Path.Combine(dir, MiscProjectXml);

                Autodesk.ProcessPower.ProjectManager.PlantProject miscProject = Autodesk.ProcessPower.ProjectManager.PlantProject.LoadProject(miscProjectFile, true, null, null);
                PnPDatabaseLink dbLink = ModifyPnPDatabaseLink(mainProject.ProjectParts["PnId"].DataLinksManager.GetPnPDatabase().GetDatabaseLink(),
                                             projectFolderPath, "Misc");

                // Credentials are copied to the new link only when the main project has them set.
                if (!String.IsNullOrEmpty(mainProject.Username))
                    dbLink.Add(PnPDatabaseLink.UserIDParam, mainProject.Username);
                if (!String.IsNullOrEmpty(mainProject.Password))
                    dbLink.Add(PnPDatabaseLink.PasswordParam, mainProject.Password);

                Autodesk.ProcessPower.ProjectManager.Project miscProjectPart = miscProject.ProjectParts["Misc"];
                miscProjectPart.OwnerPlantProject = mainProject;

                var settings = new CreateProjectSettings
                {
                    Name = mainProject.Name,
                    Description = mainProject.Description,
                    ProjectFolder = projectFolderPath,
                    DrawingFolder= Path.Combine(projectFolderPath, MiscProjectFolderName),
                    DatabaseLink = dbLink,
                    Template = miscProjectPart,
                    Owner = miscProjectPart.OwnerPlantProject
                };

                var miscPart = MiscProject.CreateProject(settings);

                // The new part is registered under Misc and the main project saved.
                mainProject.ProjectParts.Add("Misc", miscPart);
                miscPart.OwnerPlantProject = mainProject;
                mainProject.Save();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex as Exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// For SQL Server the Initial Catalog becomes the name MakeSQLServerDatabaseName gives for
        /// the old catalog and the part, with null if there is no catalog; for any other engine
        /// Data Source becomes a .dcf file in sProjDir, e.g. Misc gives Misc.dcf and PnId gives
        /// ProcessPower.dcf. Null also comes back when Clone does not yield a PnPDatabaseLink.
        /// </summary>
        internal static PnPDatabaseLink ModifyPnPDatabaseLink(PnPDatabaseLink dblink, string sProjDir, string sPartName)
        {
            PnPDatabaseLink tempLnk = dblink.Clone() as PnPDatabaseLink;
            if (tempLnk == null)
                return null;

            if (tempLnk.DatabaseEngine.Equals(PnPDatabase.MsSQLEngineClass))
            {
                string catalog = tempLnk.GetParameter("Initial Catalog") as string;
                if (catalog == null)
                    return null;

                // replace the catalog value with the name
                string strDatabaseName = Autodesk.ProcessPower.ProjectManager.PlantProject.MakeSQLServerDatabaseName(catalog, sPartName);
                tempLnk.Add("Initial Catalog", strDatabaseName);
            }
            else
            {
                string sub = sPartName.Equals("PnId", StringComparison.InvariantCultureIgnoreCase) ? "ProcessPower" : sPartName;
                string dcPath = Path.Combine(sProjDir, sub + ".dcf");
                tempLnk.Add("Data Source", dcPath);
            }

            return tempLnk;
        }

        /// <summary>
        /// Returns the Value of the named node's first child, the text for a text-only element, or
        /// defaultValue when the node or child is missing, e.g.
        /// &lt;ProjectVersion&gt;3&lt;/ProjectVersion&gt; gives "3".
        /// </summary>
        private string GetValue(XmlNode root, string key, string defaultValue = null)
		{
			string value = defaultValue;
			XmlNode node = root.SelectSingleNode(key);

			if (node != null)
			{
				XmlNode valueNode = node.FirstChild;

				if (valueNode != null)
				{
					value = valueNode.Value;
				}
			}

			return value;
		}

        internal static string GetResolvedFileName(string projectFolderPath, XmlNode xmlNode)
        {
            return GetResolvedName(projectFolderPath, xmlNode, false);
        }

        internal static string GetResolvedDirectoryName(string projectFolderPath, XmlNode xmlNode)
        {
            return GetResolvedName(projectFolderPath, xmlNode, true);
        }

        /// <summary>
        /// Joins projectFolderPath with the relativeDirectoryName or relativeFileName attribute and
        /// normalises it, e.g. C:\Proj with ..\Shared gives C:\Shared; returns null for a blank
        /// folder or null node, and a missing attribute throws.
        /// </summary>
        internal static string GetResolvedName(string projectFolderPath, XmlNode xmlNode, bool isFolder)
        {
            string value = null;
            if (string.IsNullOrWhiteSpace(projectFolderPath) || xmlNode == null)
            {
                return value;
            }
            if (isFolder)
            {
                value = Path.GetFullPath(Path.Combine(projectFolderPath, xmlNode.Attributes["relativeDirectoryName"].Value));
            }
            else
            {
                value = Path.GetFullPath(Path.Combine(projectFolderPath, xmlNode.Attributes["relativeFileName"].Value));
            }
            return value;
        }
    }
}
