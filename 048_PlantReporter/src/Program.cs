/*
 * Launcher that reads a stored AutoCAD version from a setup XML file under the common application
 * data folder and maps it to one of two runtime flavours, "FrameWork" or "NetCore". If the file is
 * missing, the value is blank or the load fails, the default version is used. An unsupported
 * stored version is replaced by the default, written back to the XML, and reported to the child as
 * previous/new version switches. The matching executable is started from a flavour-named subfolder
 * beside the entry assembly, with this process's own arguments re-escaped, and the launcher waits
 * for it to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace PlantReporter
{
    internal class Program
    {
        private const string DefaultAutoCadVersion = "v2027";
        private const string ModuleName= "PlantReporter";
        private const string SetupFileName = "PlantReporter.xml";

        static void Main(string[] args)
        {
            // Define the path to your XML file
            string folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", ModuleName);
            string autocadVersion = null;
            string prevAutocadVersion = null;
            string xmlFilePath = Path.Combine(folderPath, SetupFileName);

            if (File.Exists(xmlFilePath))
            {
                try
                {
                    // Load the XML file
                    XmlDocument doc = new XmlDocument();
                    // Clearing the resolver stops the loader from fetching external DTDs or
                    // entities that the file references.
                    doc.XmlResolver = null;
                    doc.Load(xmlFilePath);
                    

                    // Select the autocadVersion attribute from the PlantData node
                    XmlNode autoCadNode = doc.SelectSingleNode("//PlantData/@autocadVersion");
                    

                    if (autoCadNode != null)
                    {                        
                        // Both variables start with the stored value, so a later difference shows
                        // only a change made by CheckAutocadVersion.
                        prevAutocadVersion = autocadVersion = autoCadNode.Value;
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
                Console.WriteLine("File not found: " + xmlFilePath);
            }

            // A missing file, missing attribute or load error also ends here, so prev matches the
            // default and no rewrite follows from that alone.
            if(string.IsNullOrWhiteSpace(autocadVersion)) { prevAutocadVersion = autocadVersion = DefaultAutoCadVersion; }

            Console.WriteLine("AutocadVersion (from xml): " + autocadVersion);
            // Example: a stored "v2019" is unknown and comes back as "v2027" with netMode
            // "NetCore", which differs from prev and triggers the rewrite below.
            autocadVersion = CheckAutocadVersion(autocadVersion, out string netMode);


            Console.WriteLine("AutocadVersion (to use): " + autocadVersion);

            string updatedExeVersion = null;
            if (!string.Equals(autocadVersion, prevAutocadVersion))
            {
                UpdateXmlAutocadVersion(xmlFilePath, prevAutocadVersion, autocadVersion);
                // The leading space lets this be appended straight after the joined arguments.
                // When there are no arguments, it is trimmed below.
                updatedExeVersion = $" {EscapeArgument("/PrevAcadVersion")} {EscapeArgument(prevAutocadVersion)} {EscapeArgument("/NewAcadVersion")} {EscapeArgument(autocadVersion)}";
            }

            string pathToExe = $"PlantReporter.{netMode}.exe";
            string folderNetModePath = null;
            string codeBase = Assembly.GetEntryAssembly().Location;
            string dirName = Path.GetDirectoryName(codeBase);
            if (!string.IsNullOrWhiteSpace(dirName))
            {
                folderNetModePath = Path.Combine(dirName, $"PlantReporter.{netMode}");
            }

            // Example: with netMode "NetCore", this is <entry
            // folder>\PlantReporter.NetCore\PlantReporter.NetCore.exe.
            string startPath = Path.Combine(folderNetModePath, pathToExe);
            Console.Write("try to start: " + startPath);
           
            if (File.Exists(startPath))
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(startPath);

                if (args.Length > 0)
                {
                    // The runtime has already removed quoting from args, so each one is escaped
                    // again before it is passed on.
                    startInfo.Arguments =
                        string.Join(" ", args.Select(EscapeArgument)) +
                        (!string.IsNullOrWhiteSpace(updatedExeVersion)
                            ? updatedExeVersion
                            : string.Empty);
                }
                else if (!string.IsNullOrWhiteSpace(updatedExeVersion))
                {
                    startInfo.Arguments = updatedExeVersion.Trim();
                }

                using (Process exeProcess = Process.Start(startInfo))
                {
                    // Process.Start can return null when no new process is started. In that case
                    // the launcher returns without waiting.
                    if (exeProcess == null)
                        return;
                    exeProcess.WaitForExit();
                }
            }
            else
            {
                Console.WriteLine("Executable not found: " + startPath);
            }
        }

        /// <summary>
        /// Blank input becomes the default. An unknown value recurses once with the default, which
        /// hits the NetCore case, so recursion stops after one level.
        /// </summary>
        private static string CheckAutocadVersion(string autocadVersion, out string netMode)
        {
            if (string.IsNullOrWhiteSpace(autocadVersion))
            {
                autocadVersion = DefaultAutoCadVersion;
            }

            Console.WriteLine("AutocadVersion: " + autocadVersion);
            // The out parameter must be assigned on every path, so it gets a value before the
            // switch.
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
                // Only PlantData elements directly under a root Settings element are updated,
                // whereas the read used //PlantData at any depth.
                foreach (XElement plantDataEl in doc.Elements("Settings").Elements("PlantData"))
                {
                    plantDataEl.Attribute("autocadVersion").Value = updateAutocadVersion;
                }
                doc.Save(setupFilePath);
            }
        }

        /// <summary>
        /// Escapes a command line argument if it contains spaces or quotes.
        /// </summary>
        private static string EscapeArgument(string arg)
        {
            if (string.IsNullOrEmpty(arg))
                return arg;

            // Only spaces and double quotes trigger quoting. Example: a b"c becomes "a b\"c".
            if (!arg.Contains(' ') && !arg.Contains('"'))
                return arg;

            // Escape quotes and wrap in quotes
            string escapedArg = arg.Replace("\"", "\\\"");
            return $"\"{escapedArg}\"";
        }
    }
}
