using System.IO;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantToolsCommon;

namespace FenroNor.AcPlant.Database
{
    /// <summary>
    /// The product's view of a project part database. The product keeps its own objects (not
    /// placed objects, their relationships) in the project's ACP database,
    /// ACPlantTools/ACPProcessPower.dcf.
    /// </summary>
    public class PlantDatabase
    {
        public const string ACPProcessPowerFileName = "ACPProcessPower.dcf";

        private static string _acpProcessPowerFile;
        private static PnPDatabase _acpProcessPower;

        public PlantDatabase(PnPDatabase pnpDatabase, StandardType projectStandard, INPOUtils npoxUtils, ProjectPartType partType)
        {
            PnPDatabase = pnpDatabase;
            ProjectStandard = projectStandard;
            NPOxUtils = npoxUtils;
            PartType = partType;
        }

        /// <summary>
        /// The ACP database of the host's current project, opened on first use and kept while that
        /// project stays current; null when no project is open or the project has none yet.
        /// </summary>
        public static PnPDatabase ACPProcessPower
        {
            get
            {
                string folder = PlantProject_.ProjectFolderPath;
                string file = folder == null ? null : Path.Combine(folder, StringConstants.ACPlantToolsFolderName, ACPProcessPowerFileName);
                if (file != _acpProcessPowerFile)
                {
                    _acpProcessPowerFile = file;
                    _acpProcessPower = file != null && File.Exists(file) ? PnPDatabase.Open(file) : null;
                }

                return _acpProcessPower;
            }
        }

        public PnPDatabase PnPDatabase { get; }

        public StandardType ProjectStandard { get; }

        public INPOUtils NPOxUtils { get; set; }

        public ProjectPartType PartType { get; }
    }
}
