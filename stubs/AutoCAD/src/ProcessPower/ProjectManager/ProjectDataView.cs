// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A named data view of a project part: its id, the class levels it shows and its scope.</summary>
    public class ProjectDataView : ICloneable
    {
        public ProjectDataView(string name)
        {
            Name = name;
        }

        public string Id { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; }
        public List<ProjectDataViewLevel> Levels { get; set; } = new List<ProjectDataViewLevel>();
        public ProjectDataViewScope Scope { get; set; }

        public object Clone()
        {
            var levels = Levels.Select(l => new ProjectDataViewLevel(l.Object, l.Property)).ToList();
            return new ProjectDataView(Name) { Id = Id, Levels = levels, Scope = Scope };
        }
    }
}
