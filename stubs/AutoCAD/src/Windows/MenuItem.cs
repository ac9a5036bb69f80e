// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>An entry of a context menu, with sub-entries; the host raises Click when it is chosen.</summary>
    public class MenuItem
    {
        public MenuItem(string text)
        {
            Text = text;
        }

#if NETFRAMEWORK
        public MenuItem(string text, System.Drawing.Icon icon)
            : this(text)
        {
            Icon = icon;
        }

        public System.Drawing.Icon Icon { get; set; }
#endif

        public event EventHandler Click;

        public string Text { get; set; }

        public bool Enabled { get; set; } = true;

        public List<MenuItem> MenuItems { get; } = new List<MenuItem>();
    }
}
