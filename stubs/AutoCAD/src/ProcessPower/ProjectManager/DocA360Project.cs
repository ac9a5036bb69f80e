// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A project of a hub of the cloud document service.</summary>
    public class DocA360Project
    {
        public string Name { get; set; }

        /// <summary>The data region the cloud project is kept in.</summary>
        public string Region { get; set; } = string.Empty;

        public string HubName { get; set; }


        public string Id { get; set; }

        public string A360ProjectId { get; set; }
}
}
