// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A project as a document server holds it, with its check-out state.</summary>
    public class DocProject
    {
        public string Id { get; set; }

        public string ProjectId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>The server folder that holds the project.</summary>
        public DocFolder ProjectFolder { get; set; }

        public string CheckedInBy { get; set; }

        public bool CheckedOut { get; set; }

        public string CheckedOutBy { get; set; }

        public DateTime CheckedInTime { get; set; }

        /// <summary>The value of a property of the project by its name (e.g. "Id"); null when it has none.</summary>
        public string GetProjectProperty(string name) => GetType().GetProperty(name)?.GetValue(this)?.ToString();
    }
}
