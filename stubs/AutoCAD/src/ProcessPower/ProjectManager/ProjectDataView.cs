// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Specialized;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A named data view of a project part: the class levels it shows and its scope.</summary>
    public class ProjectDataView : ICloneable
    {
        public ProjectDataView(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public StringCollection Levels { get; set; } = new StringCollection();
        public string Scope { get; set; }

        public object Clone()
        {
            var levels = new StringCollection();
            foreach (string level in Levels)
                levels.Add(level);
            return new ProjectDataView(Name) { Levels = levels, Scope = Scope };
        }
    }
}
