using FenroNor.AcPlant.ChangeLog;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Brings the project's change log up to the layout that this version writes, when a part is
    /// loaded: the log database and its table are created when missing, columns added since are
    /// added, and the indexes of the history views are built.
    /// </summary>
    internal class ChangeLogMigrationService
    {
        private readonly IProjectPart_ _projectPart;
        private readonly ChangeLog _changeLog;

        private static log4net.ILog Log => LogHelper.Log();

        public ChangeLogMigrationService(IProjectPart_ projectPart, ChangeLog changeLog)
        {
            _projectPart = projectPart;
            _changeLog = changeLog;
        }

        public void Migrate()
        {
            Log.Info($"Migrating the change log for part \"{_projectPart.Name}\".");
            _changeLog.InitializeDb();
        }
    }
}
