using System.Collections.Generic;

namespace FenroNor.AcPlant.AcadRibbon
{
    /// <summary>
    /// One element of a plug-in's ribbon description (tab, panel, row, row panel, button): its id,
    /// the resource key of its texts and images, its tool tip and whether it is shown, and the
    /// elements it holds.
    /// </summary>
    public abstract class MenuMacro
    {
        protected MenuMacro(string id, string resourceKey, string toolTip, bool visible)
        {
            Id = id;
            ResourceKey = resourceKey;
            ToolTip = toolTip;
            Visible = visible;
        }

        public string Id { get; }

        /// <summary>Prefix of the resources: "&lt;key&gt;_Name" (text), "&lt;key&gt;_Description" (tool tip), "&lt;key&gt;16"/"&lt;key&gt;32" (images, "Dark" appended on a dark theme).</summary>
        public string ResourceKey { get; }

        public string ToolTip { get; }

        public bool Visible { get; }

        public List<MenuMacro> Items { get; set; } = new List<MenuMacro>();
    }
}
