// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>What a document server holds that the local copy of a project part does not (and back).</summary>
    public class ProjectDifferences
    {
        public List<ProjectDifference> AddedFolders { get; } = new List<ProjectDifference>();

        public List<ProjectDifference> RemovedFolders { get; } = new List<ProjectDifference>();

        public List<ProjectDifference> UpdatedFolders { get; } = new List<ProjectDifference>();

        public List<ProjectDifference> AddedFiles { get; } = new List<ProjectDifference>();

        public List<ProjectDifference> RemovedFiles { get; } = new List<ProjectDifference>();

        public List<ProjectDifference> UpdatedFiles { get; } = new List<ProjectDifference>();
    }
}
