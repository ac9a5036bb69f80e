// Stand-in for the CAD host's API (Autodesk.AutoCAD.ApplicationServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>The host application as the UI side sees it; the state is that of Core.Application.</summary>
    public static class Application
    {
        private static readonly Dictionary<Runtime.RXClass, List<ContextMenuExtension>> ContextMenus = new Dictionary<Runtime.RXClass, List<ContextMenuExtension>>();

        /// <summary>The host's main window (the stand-in has none: its handle is zero).</summary>
        public static Window MainWindow => Core.Application.MainWindow;

        public static StatusBar StatusBar { get; } = new StatusBar();

        /// <summary>The host's automation object.</summary>
        public static object AcadApplication { get; } = new AcadApplicationObject();

        /// <summary>Adds entries to the context menu of objects of the class.</summary>
        public static void AddObjectContextMenuExtension(Runtime.RXClass rxClass, ContextMenuExtension extension)
        {
            List<ContextMenuExtension> list;
            if (!ContextMenus.TryGetValue(rxClass, out list))
            {
                ContextMenus[rxClass] = list = new List<ContextMenuExtension>();
            }

            list.Add(extension);
        }

        public static Version Version => Core.Application.Version;

        public static DocumentCollection DocumentManager => Core.Application.DocumentManager;

        public static event EventHandler Idle
        {
            add { Core.Application.Idle += value; }
            remove { Core.Application.Idle -= value; }
        }

        public static event EventHandler BeginQuit
        {
            add { Core.Application.BeginQuit += value; }
            remove { Core.Application.BeginQuit -= value; }
        }

        public static event EventHandler QuitWillStart
        {
            add { Core.Application.QuitWillStart += value; }
            remove { Core.Application.QuitWillStart -= value; }
        }

        public static event SystemVariableChangedEventHandler SystemVariableChanged
        {
            add { Core.Application.SystemVariableChanged += value; }
            remove { Core.Application.SystemVariableChanged -= value; }
        }

        public static object GetSystemVariable(string name) => Core.Application.GetSystemVariable(name);

        public static bool IsFileLocked(string fileName) => Core.Application.IsFileLocked(fileName);

        public static void UpdateScreen() => Core.Application.UpdateScreen();
    }
}
