// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>Entries added to the host's context menu of objects of a class; Popup is raised before the menu opens.</summary>
    public class ContextMenuExtension
    {
        public event EventHandler Popup;

        public List<MenuItem> MenuItems { get; } = new List<MenuItem>();
    }
}
