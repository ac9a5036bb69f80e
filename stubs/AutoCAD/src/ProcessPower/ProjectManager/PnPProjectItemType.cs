// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Kind of an item of a project part.</summary>
    public enum PnPProjectItemType
    {
        Unknown = 0,
        Folder,
        PROJECT_FOLDER,
        PnPProjectFolder,
        File,
        Drawing,
        ISOMETRICDRAWING,
        Entity,
        PSM_FILE,
        Miscellaneous,
    }
}
