// Stand-in for the CAD host's ribbon API (Autodesk.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;

namespace Autodesk.Windows
{
    /// <summary>The host's ribbon: its tabs.</summary>
    public class RibbonControl
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        /// <summary>The tab with this id, or null.</summary>
        public RibbonTab FindTab(string id) => Tabs.Find(t => string.Equals(t.Id, id, StringComparison.Ordinal));
    }
}
