using System;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// How a searched text matches (see <see cref="FindReplaceInfo"/>).
    /// </summary>
    [Flags]
    public enum FindOptions
    {
        None = 0,
        MatchCase = 1,
        MatchWholeField = 2,
    }
}
