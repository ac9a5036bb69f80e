using System;

namespace FenroNor.PlantDataManager.Tags
{
    /// <summary>A command line that does not match its definition.</summary>
    internal class CmdLineArgumentsException : Exception
    {
        public CmdLineArgumentsException(string message) : base(message)
        {
        }
    }
}
