// Stand-in for the CAD host's ribbon API (Autodesk.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;

namespace Autodesk.Windows
{
    /// <summary>A ribbon tab: its panels.</summary>
    public class RibbonTab
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string KeyTip { get; set; }

        public bool IsVisible { get; set; } = true;

        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();

        /// <summary>The panel whose source has this id, or null.</summary>
        public RibbonPanel FindPanel(string id) => Panels.Find(p => string.Equals(p.Source?.Id, id, StringComparison.Ordinal));
    }
}
