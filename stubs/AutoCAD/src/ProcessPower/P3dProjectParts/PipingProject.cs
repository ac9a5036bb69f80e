// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P3dProjectParts): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.P3dProjectParts
{
    /// <summary>The 3D piping part of a Plant project, with its connection rules and units.</summary>
    public class PipingProject : DwgProject
    {
        private P3dConnectionManager.ConnectionManager _connectionManager;

        internal PipingProject(PlantProject owner, string name, string drawingFolder, string databaseFile)
            : base(owner, name, drawingFolder, databaseFile)
        {
        }

        /// <summary>The connection rules of the project (read on first use).</summary>
        public override object ConnectionManager => _connectionManager ?? (_connectionManager = new P3dConnectionManager.ConnectionManager(ProjectFolderPath));

        /// <summary>The part's piping data links (its line groups).</summary>
        public PnP3dDataLinks.DataLinksManager3d DataLinksManager3d => new PnP3dDataLinks.DataLinksManager3d(DataLinksManager?.GetPnPDatabase());

        /// <summary>A ProjectUnitsType name: the project's unit "in" is Inch, "mm" Metric, or the name itself.</summary>
        public string ProjectUnits
        {
            get
            {
                string unit = OwnerPlantProject.Unit;
                return string.Equals(unit, "in", StringComparison.OrdinalIgnoreCase) ? ProjectUnitsType.Inch.ToString()
                    : string.IsNullOrEmpty(unit) || string.Equals(unit, "mm", StringComparison.OrdinalIgnoreCase) ? ProjectUnitsType.Metric.ToString()
                    : unit;
            }
        }


        /// <summary>Adds a spec file to the part under the parent folder; returns the global id of its item.</summary>
        public string AddPnPSpecFile(string filePath, string parentGuid, string name, ref bool propagateTimeStamps)
        {
            propagateTimeStamps = false;
            return AddFile(filePath, parentGuid, name);
        }
}
}
