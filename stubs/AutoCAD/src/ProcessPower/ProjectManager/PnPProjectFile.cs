// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.IO;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A file of a project part: its paths (relative to the project folder, absolute) and its title.</summary>
    public class PnPProjectFile : PnPProjectItem
    {
        public PnPProjectFile()
        {
            ItemType = PnPProjectItemType.File;
        }

        public string RelativeFileName { get; set; }

        public string AbsoluteFileName { get; set; }

        public string ResolvedFilePath => AbsoluteFileName;

        public string UniversalFileName { get; set; }

        public string Title { get; set; }

        /// <summary>A local project has no server copy to check out or download.</summary>
        public bool AvailableForCheckOut => false;

        public bool AvailableForDownload => false;

        public string ResolveFileName() => AbsoluteFileName;

        /// <summary>The file's local path; <paramref name="notInCache"/> tells whether the file is missing there.</summary>
        public string ResolveFileName(ref bool notInCache)
        {
            notInCache = !System.IO.File.Exists(AbsoluteFileName);
            return AbsoluteFileName;
        }

        /// <summary>Takes the name and title from the file name again.</summary>
        public void UpdateProjectItem()
        {
            Name = Path.GetFileName(AbsoluteFileName);
            Title = Path.GetFileNameWithoutExtension(AbsoluteFileName);
        }
    }
}
