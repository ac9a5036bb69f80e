// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>The P&amp;ID part of a Plant project.</summary>
    public class PnIdProject : DwgProject
    {
        internal PnIdProject(PlantProject owner, string name, string drawingFolder, string databaseFile)
            : base(owner, name, drawingFolder, databaseFile)
        {
        }
    

        private readonly System.Collections.Generic.List<FileNameFormat> _fileNameFormats = new System.Collections.Generic.List<FileNameFormat>();
        private bool _isSpecDriven;

        public double GapWidth { get; set; }
        public double StandOffDistance { get; set; }
        public string GapSymbolName { get; set; }
        public bool GapLoop { get; set; }
        public WorkHistoryPromptType WorkHistoryPromptType { get; set; }
        public Autodesk.ProcessPower.DataObjects.PnPDatabaseMode Mode { get; set; }
        public string ProjectDwfSettingsFile => System.IO.Path.Combine(ProjectFolderPath, "ProjectDwfSettings.xml");

        public System.Collections.Generic.List<FileNameFormat> GetFileFormatNames() => new System.Collections.Generic.List<FileNameFormat>(_fileNameFormats);

        public void AddFileFormatEntry(FileNameFormat format) => _fileNameFormats.Add(format);

        public void RemoveFileFormatEntry(FileNameFormat format) => _fileNameFormats.RemoveAll(f => f.Name == format.Name);

        public void UpdateFileFormatEntry(FileNameFormat format)
        {
            int index = _fileNameFormats.FindIndex(f => f.Name == format.Name);
            if (index >= 0)
                _fileNameFormats[index] = format;
        }

        public bool IsSpecDrivenProject() => _isSpecDriven;

        public void SetIsSpecDrivenProject(bool value) => _isSpecDriven = value;

        /// <summary>Writes a folder's settings back; the folder object is the project tree's own.</summary>
        public void UpdateFolder(string guid, PnPProjectFolder folder)
        {
        }

        public void RemoveFolder(string guid)
        {
            if (GetProjectItem(guid) is PnPProjectFolder)
                RemoveProjectItem(guid);
        }
}
}
