// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using CoreApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>A notification bubble of a tray item; Closed is raised when it goes away.</summary>
    public class TrayItemBubbleWindow
    {
        public event EventHandler Closed;

        public string Title { get; set; }

        public string Text { get; set; }

        public IconType IconType { get; set; }

        internal void Show()
        {
            Console.WriteLine("[" + IconType + "] " + Title + ": " + Text);
            EventHandler close = null;
            close = (s, e) =>
            {
                CoreApplication.Idle -= close;
                Closed?.Invoke(this, EventArgs.Empty);
            };
            CoreApplication.Idle += close;
        }
    }
}
