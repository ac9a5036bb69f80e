using System;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// A path that cannot be resolved or used (for example an unknown path variable).
    /// </summary>
    [Serializable]
    public class PathHelperException : Exception
    {
        public PathHelperException(string message)
            : base(message)
        {
        }

        public PathHelperException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
