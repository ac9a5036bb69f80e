using System;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Thrown when the user cancels the migration of settings to a newer version.
    /// </summary>
    [Serializable]
    public class MigrationCancelledException : Exception
    {
        public MigrationCancelledException()
        {
        }

        public MigrationCancelledException(string message) : base(message)
        {
        }

        public MigrationCancelledException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
