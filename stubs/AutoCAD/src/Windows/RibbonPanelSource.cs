// Stand-in for the CAD host's ribbon API (Autodesk.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.Windows
{
    /// <summary>The content of a ribbon panel: its title and items, a row break ending each row.</summary>
    public class RibbonPanelSource
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }
}
