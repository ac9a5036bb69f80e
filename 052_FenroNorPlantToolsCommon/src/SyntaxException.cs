using System;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Thrown when a text (path with variables, expression) has an invalid syntax.
    /// </summary>
    [Serializable]
    public class SyntaxException : Exception
    {
        public SyntaxException()
        {
        }

        public SyntaxException(string message) : base(message)
        {
        }

        public SyntaxException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
