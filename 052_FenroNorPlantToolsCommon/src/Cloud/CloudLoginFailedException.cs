using System;

namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// Thrown when signing in to the cloud (project server) fails or is cancelled.
    /// </summary>
    [Serializable]
    public class CloudLoginFailedException : Exception
    {
        public CloudLoginFailedException()
        {
        }

        public CloudLoginFailedException(string message) : base(message)
        {
        }

        public CloudLoginFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
