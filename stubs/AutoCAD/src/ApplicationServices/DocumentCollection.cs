// Stand-in for the CAD host's API (Autodesk.AutoCAD.ApplicationServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>The open drawings of the host, one of them active.</summary>
    public class DocumentCollection : IEnumerable
    {
        private readonly List<Document> _documents = new List<Document>();
        private Document _active;

        public event DocumentCollectionEventHandler DocumentCreateStarted;

        public event DocumentCollectionEventHandler DocumentCreated;

        public event DocumentCollectionEventHandler DocumentActivated;

        public event DocumentActivationChangedEventHandler DocumentActivationChanged;

        public event DocumentCollectionEventHandler DocumentToBeDestroyed;

        public event DocumentDestroyedEventHandler DocumentDestroyed;

        public event DocumentLockModeChangedEventHandler DocumentLockModeChanged;

        public int Count => _documents.Count;

        public Document MdiActiveDocument
        {
            get { return _active; }
            set
            {
                if (value == _active)
                {
                    return;
                }

                _active = value;
                if (value != null)
                {
                    DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(value));
                }

                DocumentActivationChanged?.Invoke(this, new DocumentActivationChangedEventArgs(value != null));
            }
        }

        public IEnumerator GetEnumerator() => _documents.ToList().GetEnumerator();

        public Document GetDocument(Database database) => _documents.FirstOrDefault(d => d.Database == database);

        /// <summary>Opens a drawing file (its database is read from the file) and makes it the active document.</summary>
        public Document Open(string fileName, bool forReadOnly)
        {
            string fullPath = Path.GetFullPath(fileName);
            Document open = _documents.FirstOrDefault(d => string.Equals(d.Name, fullPath, StringComparison.OrdinalIgnoreCase));
            if (open != null)
            {
                MdiActiveDocument = open;
                return open;
            }

            if (!File.Exists(fullPath))
            {
                throw new Runtime.Exception(Runtime.ErrorStatus.FileNotFound, "Drawing not found: " + fullPath);
            }

            DocumentCreateStarted?.Invoke(this, new DocumentCollectionEventArgs(null));
            var database = new Database(false, false);
            database.ReadDwgFile(fullPath, FileShare.Read, true, null);
            return AddDocument(new Document(database, fullPath, forReadOnly));
        }

        public Document Open(string fileName) => Open(fileName, false);

        /// <summary>Creates a new drawing (the template is not read) and makes it the active document.</summary>
        public Document Add(string templateFileName)
        {
            DocumentCreateStarted?.Invoke(this, new DocumentCollectionEventArgs(null));
            string name = "Drawing" + (_documents.Count + 1) + ".dwg";
            return AddDocument(new Document(new Database(true, false), name, false));
        }

        /// <summary>Raised by the host before a command runs; true when a handler vetoed it.</summary>
        public bool RaiseLockModeChanged(Document document, string globalCommandName)
        {
            var args = new DocumentLockModeChangedEventArgs(document, globalCommandName);
            DocumentLockModeChanged?.Invoke(this, args);
            return args.IsVetoed;
        }

        internal void Close(Document document)
        {
            if (!_documents.Contains(document))
            {
                return;
            }

            // A drawing of the current project reports its close (its unsaved changes are dropped), then that it is closed.
            Autodesk.ProcessPower.DataLinks.PlantDrawingEvents.Raise(document.Database, Autodesk.ProcessPower.DataLinks.DrawingEventType.Close, Autodesk.ProcessPower.DataLinks.DrawingEventType.DrawingClose);
            DocumentToBeDestroyed?.Invoke(this, new DocumentCollectionEventArgs(document));
            _documents.Remove(document);
            document.IsDisposed = true;
            DocumentDestroyed?.Invoke(this, new DocumentDestroyedEventArgs(document.Name));
            if (_active == document)
            {
                MdiActiveDocument = _documents.LastOrDefault();
            }
        }

        private Document AddDocument(Document document)
        {
            _documents.Add(document);
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(document));
            MdiActiveDocument = document;
            return document;
        }
    }
}
