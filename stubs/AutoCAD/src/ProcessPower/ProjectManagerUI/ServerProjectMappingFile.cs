// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManagerUI): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.ProjectManagerUI
{
    /// <summary>
    /// Where server projects are copied to on this machine: one mapping per server project and
    /// user, kept in ServerProjectMapping.xml in the user's application data (the stand-in's own
    /// format: a ServerProjectMappings element with one Mapping element each).
    /// </summary>
    public class ServerProjectMappingFile
    {
        private readonly List<ServerProjectMapping> _mappings = new List<ServerProjectMapping>();

        public static string DefaultLocalWorkspaceLocation =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Plant Cloud Projects");

        private static string FilePath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", "ServerProjectMapping.xml");

        /// <summary>The stored mappings; null when none were stored yet.</summary>
        public static ServerProjectMappingFile FromXmlFile()
        {
            if (!File.Exists(FilePath))
            {
                return null;
            }
            var file = new ServerProjectMappingFile();
            foreach (XElement element in XDocument.Load(FilePath).Root.Elements("Mapping"))
            {
                file._mappings.Add(new ServerProjectMapping
                {
                    ServerProjectId = (string)element.Attribute("ServerProjectId"),
                    ServerType = (string)element.Attribute("ServerType"),
                    ServerProjectFile = (string)element.Attribute("ServerProjectFile"),
                    UserId = (string)element.Attribute("UserId"),
                    LocalPath = (string)element.Attribute("LocalPath"),
                });
            }
            return file;
        }

        public ServerProjectMapping FindByServer(string serverProjectId, string serverType, string serverProjectFile, string userId) =>
            _mappings.FirstOrDefault(m => m.ServerProjectId == serverProjectId && m.ServerType == serverType
                                          && m.ServerProjectFile == serverProjectFile && (m.UserId ?? string.Empty) == (userId ?? string.Empty));

        /// <summary>Sets the local folder of a server project and user (replacing an earlier one).</summary>
        public void SetProjectMapping(string serverProjectId, string serverType, string serverProjectFile, string userId, string localPath)
        {
            ServerProjectMapping mapping = FindByServer(serverProjectId, serverType, serverProjectFile, userId);
            if (mapping == null)
            {
                mapping = new ServerProjectMapping { ServerProjectId = serverProjectId, ServerType = serverType, ServerProjectFile = serverProjectFile, UserId = userId };
                _mappings.Add(mapping);
            }
            mapping.LocalPath = localPath;
        }

        public void ToXmlFile()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            new XDocument(new XElement("ServerProjectMappings", _mappings.Select(m => new XElement("Mapping",
                new XAttribute("ServerProjectId", m.ServerProjectId ?? string.Empty),
                new XAttribute("ServerType", m.ServerType ?? string.Empty),
                new XAttribute("ServerProjectFile", m.ServerProjectFile ?? string.Empty),
                new XAttribute("UserId", m.UserId ?? string.Empty),
                new XAttribute("LocalPath", m.LocalPath ?? string.Empty))))).Save(FilePath);
        }
    }
}
