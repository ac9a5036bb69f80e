/*
 * Reads the file and directory layout of a Plant project part, and saves or loads objects as XML
 * settings files, alongside two unit conversion helpers. ProjectPartDefinition is filled either
 * from a project folder and given names, or by parsing the part's XML file. The ProjectDirectories
 * and ProjectFiles nodes of that file are resolved against the project folder through
 * ProjectDefinition. ToXmlFileInternal and FromXmlFile wrap XmlSerializer and turn I/O, permission
 * and format failures into SettingsException with a resource message. The conversion helpers
 * return a factor to multiply a value by, which is 1.0 when the unit strings are equal.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PartsRepository;

using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;


namespace FenroNor.PlantProjectConfig.Utilities
{
    /// <summary>
    /// Helper object to define names and directories for transferring XML data
    /// </summary>
    public class ProjectPartDefinition
    {
        /// <summary>
        /// Builds paths without touching the disk. PnId, in any case, maps to a ProcessPower.dcf
        /// data cache, while other parts use their own name: part Piping in folder P gives
        /// P\Piping.dcf. The symbol and project directories are the folder itself, and the spec
        /// sheet, snapshot, template and config file paths stay null.
        /// </summary>
        public ProjectPartDefinition(string partName,
            string projectFolderPath, string projectPartXmlName, string dwgDirectoryName)
        {
            PartName = partName;
            var partNameResolved = partName.Equals("PnId", StringComparison.InvariantCultureIgnoreCase)? "ProcessPower":partName;
            DataCacheFile = Path.Combine(projectFolderPath, partNameResolved + ".dcf");
            ProjectPartXml = Path.Combine(projectFolderPath, projectPartXmlName);
            SymbolsDirectory = projectFolderPath;
            ProjectDirectory = projectFolderPath;
            ProjectDwgDirectory = Path.Combine(projectFolderPath, dwgDirectoryName);
        }

        /// <summary>
        /// Takes its paths from the part XML when that file can be found. If neither the resolved
        /// path nor the fallback exists, every property except PartName and ProjectPartXml stays
        /// null.
        /// </summary>
        public ProjectPartDefinition(string partName, XmlNode projectPart, string projectFolderPath)
        {
            PartName = partName;
            ProjectPartXml = ProjectDefinition.GetResolvedFileName(projectFolderPath, projectPart);

            // Fallback: Hyperlink file names can be stale after renames; use stored file name in project dir.
            if (!File.Exists(ProjectPartXml))
            {
                // The fallback keeps only the file name from the stored attribute and looks for it
                // directly in projectFolderPath, ignoring any folder part.
                var partXmlFileName = GetPartXmlFileName(projectPart);
                if (!string.IsNullOrEmpty(partXmlFileName))
                {
                    var candidatePath = Path.Combine(projectFolderPath, partXmlFileName);
                    if (File.Exists(candidatePath))
                    {
                        ProjectPartXml = candidatePath;
                    }
                }
            }
            if (File.Exists(ProjectPartXml))
            {
                using (var fs = new FileStream(ProjectPartXml, FileMode.Open, FileAccess.Read))
                {
                    var doc = new XmlDocument();
                    // Malformed XML makes Load throw, and that exception is not caught here.
                    doc.Load(fs);
                    fs.Close();

                    // ./Project matches only a root element named Project; otherwise nothing
                    // beyond ProjectPartXml is set.
                    XmlNode projectNode = doc.SelectSingleNode("./Project");
                    if (projectNode != null && projectNode.HasChildNodes)
                    {
                        XmlNode projectDirectories = projectNode.SelectSingleNode("ProjectDirectories");
                        if (projectDirectories != null && projectDirectories.HasChildNodes)
                        {
                            SymbolsDirectory = ProjectDefinition.GetResolvedDirectoryName(
                                projectFolderPath, projectDirectories.SelectSingleNode("SymbolsDirectory"));

                            ProjectDirectory = ProjectDefinition.GetResolvedDirectoryName(
                                projectFolderPath, projectDirectories.SelectSingleNode("ProjectDirectory"));

                            ProjectDwgDirectory = ProjectDefinition.GetResolvedDirectoryName(
                                projectFolderPath, projectDirectories.SelectSingleNode("ProjectDwgDirectory"));
                            SpecSheetsDirectory = ProjectDefinition.GetResolvedDirectoryName(
                                projectFolderPath, projectDirectories.SelectSingleNode("SpecSheetsDirectory"));
                            EquipmentSnapshotDirectory = ProjectDefinition.GetResolvedDirectoryName(
                                projectFolderPath, projectDirectories.SelectSingleNode("EquipmentSnapshotDirectory"));
                        }

                        XmlNode projectFiles = projectNode.SelectSingleNode("ProjectFiles");
                        if (projectFiles != null && projectFiles.HasChildNodes)
                        {
                            DataCacheFile = ProjectDefinition.GetResolvedFileName(projectFolderPath,
                                projectFiles.SelectSingleNode("DataCacheFile"));

                            SymbolAndStyleCacheFile = ProjectDefinition.GetResolvedFileName(projectFolderPath,
                                projectFiles.SelectSingleNode("SymbolAndStyleCacheFile"));

                            SubstitutionPalettesFile = ProjectDefinition.GetResolvedFileName(projectFolderPath,
                                projectFiles.SelectSingleNode("SubstitutionPalettesFile"));

                            ConnectorsConfigFile = ProjectDefinition.GetResolvedFileName(projectFolderPath,
                                projectFiles.SelectSingleNode("ConnectorsConfigFile"));

                            PipeBendConfigFile = ProjectDefinition.GetResolvedFileName(projectFolderPath,
                                projectFiles.SelectSingleNode("PipeBendConfigFile"));

                            // The DWT template is read only for the part named exactly Ortho,
                            // case-sensitive, so it stays null for every other part.
                            if ("Ortho".Equals(PartName))
                            {
                                ProjectDwtTemplateFile = ProjectDefinition.GetResolvedFileName(projectFolderPath,
                                    projectFiles.SelectSingleNode("ProjectDwtTemplateFile"));
                            }
                        }
                    }
                }
            }
        }

        private static string GetPartXmlFileName(XmlNode projectPart)
        {
            // relativeFileName is used before fileName, and either is cut to its file name, so
            // Parts\Part.xml becomes Part.xml. Null is returned when both are missing or empty.
            var relativeFileName = projectPart?.Attributes?["relativeFileName"]?.Value;
            var relativeName = string.IsNullOrEmpty(relativeFileName) ? null : Path.GetFileName(relativeFileName);
            if (string.IsNullOrEmpty(relativeName))
            {
                var fileName = projectPart?.Attributes?["fileName"]?.Value;
                return string.IsNullOrEmpty(fileName) ? null : Path.GetFileName(fileName);
            }
            return relativeName;
        }

        /// <summary>
        /// All properties are get-only and set in the constructors, so a definition does not change
        /// after it is built.
        /// </summary>
        public string PartName { get; }
        public string ProjectPartXml { get; }
        public string SymbolsDirectory { get; }
        public string ProjectDirectory { get; }
        public string ProjectDwgDirectory { get; }
        public string SpecSheetsDirectory { get; }
        public string EquipmentSnapshotDirectory  { get; }
        public string DataCacheFile { get; }
        public string SymbolAndStyleCacheFile { get; }
        public string ProjectDwtTemplateFile { get; }
        public string SubstitutionPalettesFile { get; }
        public string ConnectorsConfigFile { get; }
        public string PipeBendConfigFile { get; }
    }

    public static class Utilities
    {
        /// <summary>
        /// data must not be null, since its runtime type selects the serializer. With
        /// setAccessToAll on Windows, the world SID is then given full control of the file.
        /// </summary>
        public static void ToXmlFileInternal(object data, string fileName, bool setAccessToAll)
        {
            try
            {
                PlantToolsCommon.PathHelper.AssurePathExist(Path.GetDirectoryName(fileName));
                // Create truncates an existing file. CreateNew is used otherwise and throws
                // IOException if the file appears in between; that exception is mapped below.
                var overwriteOption = File.Exists(fileName) ? FileMode.Create : FileMode.CreateNew;
                using (var file = new FileStream(fileName, overwriteOption, FileAccess.Write))
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // An empty prefix and namespace stop XmlSerializer from writing its default
                    // xsi and xsd namespace declarations on the root element.
                    ns.Add(string.Empty, string.Empty);
                    var serializer = new XmlSerializer(data.GetType());
                    serializer.Serialize(file, data, ns);
                    file.Close();
                }

                // Ensure the target file is writable by all users (Windows only).
                if (setAccessToAll && (Environment.OSVersion.Platform == PlatformID.Win32NT))
                {
                    try
                    {
                        var security = new System.Security.AccessControl.FileSecurity();
                        var allUsers = new System.Security.Principal.SecurityIdentifier(
                            System.Security.Principal.WellKnownSidType.WorldSid, null);
                        security.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(
                            allUsers,
                            System.Security.AccessControl.FileSystemRights.FullControl,
                            System.Security.AccessControl.AccessControlType.Allow));
                        // A fresh FileSecurity holding only this rule is applied. Any failure is
                        // swallowed, so the saved file remains and the call still succeeds.
                        new FileInfo(fileName).SetAccessControl(security);
                    }
                    catch
                    {
                        // If we cannot change ACLs, continue with existing permissions.
                    }
                }
            }
            catch (System.Security.SecurityException ex)
            {
                // Permission failures (SecurityException, UnauthorizedAccessException) get the
                // permission message. Serializer and I/O failures get the saving message, and
                // PathHelperException keeps its own text. Other exception types pass through
                // unwrapped.
                throw new SettingsException(PlantToolsResources.Msg_SavePermissionRequired, ex);
            }
            catch (InvalidOperationException ex)
            {
                throw new SettingsException(PlantToolsResources.Msg_ErrorDuringFileSaving, ex);
            }
            catch (IOException ex)
            {
                throw new SettingsException(PlantToolsResources.Msg_ErrorDuringFileSaving, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new SettingsException(PlantToolsResources.Msg_SavePermissionRequired, ex);
            }
            catch (PathHelperException ex)
            {
                throw new SettingsException(ex.Message, ex);
            }
        }

        public static T FromXmlFile<T>(string fileName)
        {
            // Null or empty names are rejected before any file access.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException(PlantToolsResources.NullOrEmptyParameter, "fileName");
            }
            try
            {
                using (var file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    var serializer = new XmlSerializer(typeof(T));
                    var settings = (T)serializer.Deserialize(file);
                    file.Close();
                    return settings;
                }
            }
            catch (IOException ex)
            {
                // FileNotFoundException and DirectoryNotFoundException derive from IOException, so
                // a missing file or folder lands here. XmlSerializer reports malformed or
                // mismatched XML as InvalidOperationException, which is handled below.
                // UnauthorizedAccessException is not caught and reaches the caller as it is.
                throw new SettingsException(string.Format(PlantToolsResources.Msg_SetupFileNotFound, fileName), ex);
            }
            catch (System.Security.SecurityException ex)
            {
                throw new SettingsException(string.Format(PlantToolsResources.Msg_OpenPermissionRequired, fileName), ex);
            }
            catch (InvalidOperationException ex)
            {
                throw new SettingsException(string.Format(PlantToolsResources.Msg_InvalidSetupFile, fileName), ex);
            }
        }

        /// <summary>
        /// Get a length conversion factor to convert a unit value
        /// </summary>
        /// <param name="unitFrom">Unit of input value</param>
        /// <param name="unitTo">Unit of output value</param>
        /// <returns>Factor to be multiplied with value</returns>
        public static double GetLengthConversionFactor(string unitFrom, string unitTo)
        {
            double factor = 1.0;
            // This check is ordinal and case-sensitive, while the mapping below ignores case. So
            // mm and MM still reach the converter, with both sides in millimetres.
            if (unitFrom != unitTo)
            {
                // Every unit other than mm, such as in or cm, is treated as inches. Example: mm to
                // in asks UnitsConverter for Millimeters to Inches, so 25.4 times the factor gives
                // 1.
                var fromUnit = unitFrom.Equals("mm", StringComparison.CurrentCultureIgnoreCase) ?
                    UnitsValue.Millimeters : UnitsValue.Inches;

                var toUnit = unitTo.Equals("mm", StringComparison.CurrentCultureIgnoreCase) ?
                    UnitsValue.Millimeters : UnitsValue.Inches;

                factor = UnitsConverter.GetConversionFactor(fromUnit, toUnit);
            }
            return factor;
        }

        /// <summary>
        /// Get a weight conversion factor to convert a unit value
        /// </summary>
        /// <param name="unitFrom">Unit of input value</param>
        /// <param name="unitTo">Unit of output value</param>
        /// <returns>Factor to be multiplied with value</returns>
        public static double GetWeightConversionFactor(string unitFrom, string unitTo)
        {
            double factor = 1.0; // No need to convert
            if (unitFrom != unitTo)
            {
                // Only the exact, case-sensitive pairs kg to lb and lb to kg convert; any other
                // pair, such as KG to lb or g to kg, returns 1.0. Example: 10 kg times
                // 2.20462262185 is about 22.05 lb, and 0.45359237 is the exact number of kilograms
                // per pound.
                if (unitFrom == "kg" && unitTo == "lb")
                {
                    factor = 2.20462262185; // Convert kg to lb
                }
                else if (unitFrom == "lb" && unitTo == "kg")
                {
                    factor = 0.45359237; // Convert lb to kg
                }
            }
            return factor;
        }
    }
}
