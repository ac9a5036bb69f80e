using System;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// An error in the plant data or in the tools' configuration, with the kind of error.
    /// </summary>
    [Serializable]
    public class AcPlantException : Exception
    {
        public AcPlantException(ErrorType errorType, string message)
            : base(message)
        {
            ErrorType = errorType;
        }

        public AcPlantException(ErrorType errorType, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorType = errorType;
        }

        public ErrorType ErrorType { get; }
    }
}
