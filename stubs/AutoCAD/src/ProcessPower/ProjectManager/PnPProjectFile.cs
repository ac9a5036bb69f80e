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

        /// <summary>The server copy is there and checked out by nobody (a local project's file has none).</summary>
        public bool AvailableForCheckOut => OwnerProject?.OwnerPlantProject?.DocumentService?.AvailableForCheckOut(this) ?? false;

        /// <summary>The server copy is there and the user has not checked it out (so no local edit is overwritten).</summary>
        public bool AvailableForDownload => OwnerProject?.OwnerPlantProject?.DocumentService?.AvailableForDownload(this) ?? false;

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
