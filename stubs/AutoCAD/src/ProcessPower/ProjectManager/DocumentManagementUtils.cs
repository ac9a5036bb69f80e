// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Document-server helpers of the host; its server holds nothing, so they change nothing there.</summary>
    public static class DocumentManagementUtils
    {
        /// <summary>Records on the server which files go with a project file (the stand-in server keeps none).</summary>
        public static void SetProjectFileAssociations(PnPProjectFile projectFile, List<ProjectFileAssociation> associations, string comments, bool deleteOld)
        {
        }
    }
}
