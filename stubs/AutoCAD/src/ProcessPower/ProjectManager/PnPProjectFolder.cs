// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A folder of a project part: its paths (relative to the project folder, absolute) and the drawing template of new drawings in it.</summary>
    public class PnPProjectFolder : PnPProjectItem
    {
        public PnPProjectFolder()
        {
            ItemType = PnPProjectItemType.Folder;
        }

        public List<PnPProjectItem> Children { get; } = new List<PnPProjectItem>();

        public string RelativeFolderPath { get; set; }

        public string AbsoluteFolderPath { get; set; }

        public string ResolvedFolderPath => AbsoluteFolderPath;

        public string UniversalFileName { get; set; }

        public string TemplateFile { get; set; }

        public string TemplateRelativePath { get; set; }

        public string TemplateUniversalPath { get; set; }

        /// <summary>"1" when a new drawing in the folder asks for its template, "0" otherwise.</summary>
        public string PromptForTemplate { get; set; } = "0";
    }
}
