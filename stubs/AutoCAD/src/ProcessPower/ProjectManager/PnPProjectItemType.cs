// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Kind of an item of a project part.</summary>
    public enum PnPProjectItemType
    {
        Unknown = 0,
        Folder,
        File,
        Drawing,
        ISOMETRICDRAWING,
        Entity,
        Miscellaneous,

        /// <summary>A folder, as 032 names its kind.</summary>
        PnPProjectFolder = Folder,

        /// <summary>A folder, as 049's not placed objects page names its kind.</summary>
        PROJECT_FOLDER = Folder,

        /// <summary>A drawing, as 049's not placed objects page names its kind.</summary>
        PSM_FILE = Drawing,
    }
}
