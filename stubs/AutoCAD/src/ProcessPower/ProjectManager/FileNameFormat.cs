// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>One entry of a project part's drawing file name format.</summary>
    public class FileNameFormat
    {
        public FileNameFormat(string name, string type, int length, string delimiter, bool isFile)
        {
            Name = name;
            Type = type;
            Length = length;
            Delimiter = delimiter;
            NameType = isFile ? FileNameFormatNameType.File : FileNameFormatNameType.Folder;
        }

        public string Name { get; set; }
        public string Type { get; set; }
        public int Length { get; set; }
        public string Delimiter { get; set; }
        public FileNameFormatNameType NameType { get; set; }
    }
}
