using System;
using System.Collections.Generic;

namespace FenroNor.PlantDataManager.Tags
{
    /// <summary>
    /// The switches that the command line may hold (e.g. /PROJECT): whether each is required and
    /// whether a value follows it.
    /// </summary>
    internal class CmdLineArgumentsDefinition
    {
        internal Dictionary<string, (bool Required, bool HasValue)> Types { get; } =
            new Dictionary<string, (bool Required, bool HasValue)>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Adds the switch, or redefines it when it is already known.</summary>
        public void AddArgumentType(string name, bool required, bool hasValue)
        {
            Types[name] = (required, hasValue);
        }
    }
}
