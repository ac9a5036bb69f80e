/*
 * Launcher that reads a version setting from a shared program-data XML file, maps it to one of two
 * executable flavours, and starts the matching executable from a subfolder beside itself. Main
 * reads the AutocadVersion node and falls back to the default when the node is missing, blank or
 * unreadable. It then passes the value through CheckAutocadVersion, which also yields the folder
 * suffix FrameWork or NetCore. When that check replaces an unrecognised value,
 * UpdateXmlAutocadVersion rewrites the file and the old and new values are appended to the child's
 * arguments. EscapeArgument quotes forwarded arguments so the child sees the same strings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace PlantDataManager
{
    class Program
    {
        private const string DefaultAutoCadVersion = "v2027";
        private const string ModuleName = "PlantDataManager";
        private const string SetupFileName = "PlantDataManagerEXE.xml";

        static void Main(string[] args)
        {
            // The settings file sits under the machine-wide application data folder rather than a
            // per-user one.
            string programDataFolderSpecialFolder =
                 Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                 "FenroNor", "PlantTools", ModuleName);

            // autocadVersionFromXml keeps the value as read, or the default, so it can be compared
            // after CheckAutocadVersion may have replaced autocadVersion.
            string autocadVersionFromXml = null;
            string autocadVersion = null;
            string autocadVersionFilePath = Path.Combine(programDataFolderSpecialFolder, SetupFileName);
            if (File.Exists(autocadVersionFilePath))
            {
                try
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.Load(autocadVersionFilePath);
                    // The // XPath matches an AutocadVersion element at any depth, and the first
                    // one found is used.
                    XmlNode node = xmlDocument.SelectSingleNode("//AutocadVersion");
                    if (node != null)
                    {
                        autocadVersion = autocadVersionFromXml = node.InnerText;
                    }
                    else
                    {
                        Console.WriteLine("AutocadVersion node not found.");
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error loading or parsing the XML file: " + ex.Message);
                }
            }
            else
            {
                Console.WriteLine("File not found: " + autocadVersionFilePath);
            }

            // Covers a missing file, a parse failure, a missing node and a blank node alike; both
            // variables get the default, so none of these cases triggers a rewrite.
            if (string.IsNullOrWhiteSpace(autocadVersion))
            {
                autocadVersion = autocadVersionFromXml = DefaultAutoCadVersion;
            }
            Console.WriteLine("AutocadVersion (from xml): " + autocadVersion);

            autocadVersion = CheckAutocadVersion(autocadVersion, out string netMode);
            Console.WriteLine("AutocadVersion (to use): " + autocadVersion);

            string updateSetupString = null;
            // Differs only when CheckAutocadVersion replaced an unrecognised value; for example, a
            // file holding v2021 yields v2027, so the file is rewritten and the child receives
            // /PrevAcadVersion v2021 /NewAcadVersion v2027.
            if (autocadVersion != autocadVersionFromXml)
            {
                UpdateXmlAutocadVersion(autocadVersionFilePath, autocadVersionFromXml, autocadVersion);
                updateSetupString = $" {EscapeArgument("/PrevAcadVersion")} {EscapeArgument(autocadVersionFromXml)} {EscapeArgument("/NewAcadVersion")} {EscapeArgument(autocadVersion)}";
            }

            // netMode selects both subfolder and file name; NetCore gives
            // PlantDataManager.NetCore\PlantDataManager.NetCore.exe beside this launcher.
            string executableName = $"PlantDataManager.{netMode}.exe";
            string startupFolder = null;
            string entryAssemblyPath = Assembly.GetEntryAssembly().Location;
            string startupFolderDirectory = Path.GetDirectoryName(entryAssemblyPath);
            if (!string.IsNullOrWhiteSpace(startupFolderDirectory))
            {
                startupFolder = Path.Combine(startupFolderDirectory, "PlantDataManager." + netMode);
            }
            string startupPath = Path.Combine(startupFolder, executableName);
            Console.WriteLine("try to start: " + startupPath);
            if (File.Exists(startupPath))
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(startupPath);
                // Each incoming argument is escaped separately and the update string, which starts
                // with a space, is appended as is; without incoming arguments that leading space
                // is trimmed.
                if (args.Length > 0)
                {
                    startInfo.Arguments = string.Join(" ", args.Select(EscapeArgument)) + (string.IsNullOrWhiteSpace(updateSetupString) ? string.Empty : updateSetupString);
                }
                else if (!string.IsNullOrWhiteSpace(updateSetupString))
                {
                    startInfo.Arguments = updateSetupString.Trim();
                }
                // The child is started without waiting, and the launcher then returns.
                Process.Start(startInfo);
            }
            else
            {
                Console.WriteLine("Executable not found: " + startupPath);
            }
        }

        /// <summary>
        /// Maps v2022 to v2024 to FrameWork and v2025, v2026 and the default to NetCore, returning
        /// the version to use; matching is exact and case-sensitive, so V2024 falls to the default
        /// branch.
        /// </summary>
        private static string CheckAutocadVersion(string autocadVersion, out string netMode)
        {
            if (string.IsNullOrWhiteSpace(autocadVersion))
            {
                autocadVersion = DefaultAutoCadVersion;
            }

            Console.WriteLine("AutocadVersion: " + autocadVersion);
            netMode = "FrameWork";

            switch (autocadVersion)
            {
                case "v2022":
                case "v2023":
                case "v2024":
                    netMode = "FrameWork";
                    break;
                case "v2025":
                case "v2026":
                case DefaultAutoCadVersion:
                    netMode = "NetCore";
                    break;
                default:
                    // Recursion stops after one step because the default constant matches its own
                    // case and returns with NetCore.
                    autocadVersion = CheckAutocadVersion(DefaultAutoCadVersion, out netMode);
                    break;
            }

            return autocadVersion;
        }

        private static void UpdateXmlAutocadVersion(string setupFilePath, string previousAutocadVersion, string updateAutocadVersion)
        {
            if (File.Exists(setupFilePath))
            {
                XDocument doc = XDocument.Load(setupFilePath);
                // Only AutocadVersion elements directly under a root named Settings change, unlike
                // the any-depth read in Main; every such element gets the new value.
                doc.Elements("Settings")
                    .Elements("AutocadVersion")
                    .ToList().ForEach(elem =>
                    {
                        elem.Value = updateAutocadVersion;
                    });

                try
                {
                    doc.Save(setupFilePath);
                }
                catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
                {
                    Console.WriteLine("Error saving the XML file: " + ex.Message);
                }
            }
        }

        private static string EscapeArgument(string arg)
        {
            if (string.IsNullOrEmpty(arg))
                return arg;

            // Null, empty, and space- and quote-free arguments pass unchanged.
            if (!arg.Contains(' ') && !arg.Contains('"'))
                return arg;

            // Inner quotes become \" and trailing backslashes are doubled so the closing quote is
            // not read as escaped: a b\ becomes "a b\\".
            string escaped = arg.Replace("\"", "\\\"");
            int trailingBackslashes = escaped.Length - escaped.TrimEnd('\\').Length;
            escaped += new string('\\', trailingBackslashes);

            return $"\"{escaped}\"";
        }
    }
}
