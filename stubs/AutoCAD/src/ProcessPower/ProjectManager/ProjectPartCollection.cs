// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>The parts of a Plant project, by part name (case-insensitive).</summary>
    public class ProjectPartCollection : IEnumerable<Project>
    {
        private readonly List<Project> _parts = new List<Project>();

        public int Count => _parts.Count;

        /// <summary>The part with this name, or null.</summary>
        public Project this[string name] => _parts.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

        public bool Contains(string name) => this[name] != null;

        internal void Add(Project part) => _parts.Add(part);

        /// <summary>Adds a part under its name, replacing a part of the same name.</summary>
        public void Add(string name, Project part)
        {
            _parts.RemoveAll(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            _parts.Add(part);
        }

        public IEnumerator<Project> GetEnumerator() => _parts.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _parts.GetEnumerator();
    }
}
