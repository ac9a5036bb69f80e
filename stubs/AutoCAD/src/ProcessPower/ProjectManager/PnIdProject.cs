// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>The P&amp;ID part of a Plant project.</summary>
    public class PnIdProject : DwgProject
    {
        internal PnIdProject(PlantProject owner, string name, string drawingFolder, string databaseFile)
            : base(owner, name, drawingFolder, databaseFile)
        {
            // A new project's P&ID part gets its symbol and style drawing (an empty one) in the project folder.
            if (!System.IO.File.Exists(SymbolAndStyleCacheFile))
            {
                Autodesk.ProcessPower.Styles.SymbolStyleFile.CreateEmpty(SymbolAndStyleCacheFile);
            }
        }
    

        private System.Collections.Generic.List<FileNameFormat> _fileNameFormats;
        private bool _isSpecDriven;

        public double GapWidth { get; set; }
        public double StandOffDistance { get; set; }
        public string GapSymbolName { get; set; }
        public bool GapLoop { get; set; }
        public WorkHistoryPromptType WorkHistoryPromptType { get; set; }
        public Autodesk.ProcessPower.DataObjects.PnPDatabaseMode Mode { get; set; }
        public string ProjectDwfSettingsFile => System.IO.Path.Combine(ProjectFolderPath, "ProjectDwfSettings.xml");

        /// <summary>
        /// The part's drawing file name formats: FileNameFormat elements (Name, Type, Length,
        /// Delimiter, NameType) of its ProjectPart element in the project file, read on first use;
        /// every change is written at once.
        /// </summary>
        public System.Collections.Generic.List<FileNameFormat> GetFileFormatNames() => new System.Collections.Generic.List<FileNameFormat>(FileNameFormats);

        public void AddFileFormatEntry(FileNameFormat format)
        {
            FileNameFormats.Add(format);
            SaveFileNameFormats();
        }

        public void RemoveFileFormatEntry(FileNameFormat format)
        {
            FileNameFormats.RemoveAll(f => f.Name == format.Name);
            SaveFileNameFormats();
        }

        public void UpdateFileFormatEntry(FileNameFormat format)
        {
            int index = FileNameFormats.FindIndex(f => f.Name == format.Name);
            if (index >= 0)
                _fileNameFormats[index] = format;
            SaveFileNameFormats();
        }

        private System.Collections.Generic.List<FileNameFormat> FileNameFormats =>
            _fileNameFormats ?? (_fileNameFormats = (PartElement(XDocument.Load(ProjectXmlFile))?.Elements("FileNameFormat") ?? Enumerable.Empty<XElement>())
                .Select(f => new FileNameFormat((string)f.Attribute("Name"), (string)f.Attribute("Type"), (int?)f.Attribute("Length") ?? 0,
                    (string)f.Attribute("Delimiter") ?? string.Empty, (string)f.Attribute("NameType") != nameof(FileNameFormatNameType.Folder)))
                .ToList());

        private void SaveFileNameFormats()
        {
            XDocument document = XDocument.Load(ProjectXmlFile);
            XElement part = PartElement(document);
            if (part == null)
                return;
            part.Elements("FileNameFormat").Remove();
            part.Add(_fileNameFormats.Select(f => new XElement("FileNameFormat", new XAttribute("Name", f.Name), new XAttribute("Type", f.Type ?? string.Empty),
                new XAttribute("Length", f.Length), new XAttribute("Delimiter", f.Delimiter ?? string.Empty), new XAttribute("NameType", f.NameType))));
            document.Save(ProjectXmlFile);
        }

        private XElement PartElement(XDocument document) =>
            document.Root.Elements("ProjectPart").FirstOrDefault(p => string.Equals((string)p.Attribute("Name"), Name, System.StringComparison.OrdinalIgnoreCase));

        private static readonly System.Collections.Generic.Dictionary<Autodesk.ProcessPower.PnIDGUIUtil.ClassType, string> _lastUsedClassNames =
            new System.Collections.Generic.Dictionary<Autodesk.ProcessPower.PnIDGUIUtil.ClassType, string>();

        /// <summary>Remembers the class the next tool of that kind uses; false for no class name.</summary>
        public static bool SetLastUsedClassName(Autodesk.ProcessPower.PnIDGUIUtil.ClassType classType, string className)
        {
            if (string.IsNullOrEmpty(className))
                return false;
            _lastUsedClassNames[classType] = className;
            return true;
        }

        /// <summary>The class the next tool of that kind uses (see SetLastUsedClassName), or null.</summary>
        internal static string GetLastUsedClassName(Autodesk.ProcessPower.PnIDGUIUtil.ClassType classType) =>
            _lastUsedClassNames.TryGetValue(classType, out string className) ? className : null;

        public bool IsSpecDrivenProject() => _isSpecDriven;

        public void SetIsSpecDrivenProject(bool value) => _isSpecDriven = value;

        /// <summary>Writes a folder's settings back; the folder object is the project tree's own.</summary>
        public void UpdateFolder(string guid, PnPProjectFolder folder)
        {
        }

        /// <summary>
        /// Takes the folder and its subfolders out of the part; the drawings below them stay, naming
        /// their missing folder until they are moved; its directory goes once it holds no file.
        /// </summary>
        public void RemoveFolder(string guid)
        {
            if (GetProjectItem(guid) is PnPProjectFolder folder)
            {
                Items.Remove(folder, keepFiles: true);
                Items.DropEmptyDirectories(folder.AbsoluteFolderPath);
            }
        }
}
}
