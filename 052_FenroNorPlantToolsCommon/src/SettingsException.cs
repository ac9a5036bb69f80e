using System;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Thrown when a settings file cannot be found, opened or read.
    /// </summary>
    [Serializable]
    public class SettingsException : Exception
    {
        public SettingsException()
        {
        }

        public SettingsException(string message) : base(message)
        {
        }

        public SettingsException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
