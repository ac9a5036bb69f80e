// Stand-in for the CAD host's API (Autodesk.AutoCAD.ApplicationServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>An open drawing: its database, its editor (the host's console) and its command events.</summary>
    public class Document
    {
        private readonly Stack<int> _dbmodStack = new Stack<int>();

        internal Document(Database database, string name, bool readOnly)
        {
            Database = database;
            Name = name;
            IsReadOnly = readOnly;
            Editor = new Editor(this);
        }

        public event CommandEventHandler CommandWillStart;

        public event CommandEventHandler CommandEnded;

        public event CommandEventHandler CommandFailed;

        public event CommandEventHandler CommandCancelled;

        public Database Database { get; }

        public Editor Editor { get; }

        /// <summary>Full path of the drawing file.</summary>
        public string Name { get; }

        public bool IsReadOnly { get; private set; }

        /// <summary>The document's window (the stand-in has none: its handle is zero).</summary>
        public Windows.Window Window { get; } = new Windows.Window();

        /// <summary>True once the document is closed.</summary>
        public bool IsDisposed { get; internal set; }

        public bool IsActive => Core.Application.DocumentManager.MdiActiveDocument == this;

        public TransactionManager TransactionManager => Database.TransactionManager;

        /// <summary>Name of the command running in this document, empty when none.</summary>
        public string CommandInProgress { get; internal set; } = string.Empty;

        internal int LockCount { get; set; }

        public DocumentLock LockDocument() => new DocumentLock(this);

        /// <summary>Queues text for the command line, as if typed; the host program reads it before its own input.</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            Editor.QueueInput(command);
        }

        public void UpgradeDocOpen()
        {
            IsReadOnly = false;
        }

        public void PushDbmod()
        {
            _dbmodStack.Push(Database.DbMod);
        }

        public void PopDbmod()
        {
            if (_dbmodStack.Count > 0)
            {
                Database.DbMod = _dbmodStack.Pop();
            }
        }

        public void CloseAndDiscard()
        {
            Core.Application.DocumentManager.Close(this);
        }

        public void CloseAndSave(string fileName)
        {
            Database.SaveAs(fileName, DwgVersion.Current);
            Core.Application.DocumentManager.Close(this);
        }

        /// <summary>Raised by the host program around each command.</summary>
        public void RaiseCommandWillStart(string name)
        {
            CommandInProgress = name;
            CommandWillStart?.Invoke(this, new CommandEventArgs(name));
        }

        public void RaiseCommandEnded(string name, bool failed)
        {
            CommandInProgress = string.Empty;
            (failed ? CommandFailed : CommandEnded)?.Invoke(this, new CommandEventArgs(name));
        }
    }
}
