using System.Globalization;

namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// The progress of a long cloud console step: phase, position and the item worked on.
    /// </summary>
    public class CloudCliProgress
    {
        public string Phase { get; set; }

        public int Current { get; set; }

        public int Total { get; set; }

        public string Name { get; set; }

        /// <summary>"Phase (current/total): name", the parts left out that are not set.</summary>
        public string ToDisplayText()
        {
            string text = Phase ?? string.Empty;
            if (Total > 0)
            {
                text += string.Format(CultureInfo.CurrentCulture, " ({0}/{1})", Current, Total);
            }
            if (!string.IsNullOrEmpty(Name))
            {
                text += ": " + Name;
            }
            return text;
        }
    }
}
