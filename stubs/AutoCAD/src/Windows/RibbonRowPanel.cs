// Stand-in for the CAD host's ribbon API (Autodesk.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.Windows
{
    /// <summary>Items stacked in rows inside one ribbon item (a row break ends each row).</summary>
    public class RibbonRowPanel : RibbonItem
    {
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();

        /// <summary>Whether the host may collapse the rows when the ribbon gets narrow.</summary>
        public bool IsCollapsible { get; set; }

        /// <summary>Width in pixels; 0 lets the host size it.</summary>
        public double Width { get; set; }
    }
}
