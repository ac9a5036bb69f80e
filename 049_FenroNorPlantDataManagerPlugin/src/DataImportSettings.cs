namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// Names used by the data import's start-up messages.
    /// </summary>
    internal static class DataImportSettings
    {
        /// <summary>
        /// Where the data import is offered at start-up: when the project opens, or when a drawing
        /// with pending changes opens.
        /// </summary>
        internal enum DataImportStartupLocation
        {
            Project,
            DrawingOpen
        }
    }
}
