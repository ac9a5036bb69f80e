using System;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Line breaks for message texts: <see cref="RTNL2"/> separates paragraphs.
    /// </summary>
    public static class RTNL
    {
        public static readonly string RTNL2 = Environment.NewLine + Environment.NewLine;
    }
}
