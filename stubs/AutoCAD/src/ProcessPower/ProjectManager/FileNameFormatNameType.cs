// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Whether a file name format entry names a file or a folder.</summary>
    public enum FileNameFormatNameType
    {
        File,
        Folder
    }
}
