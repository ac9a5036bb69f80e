// Stand-in for the CAD host's API (Autodesk.AutoCAD.ApplicationServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>A lock on a document, released on Dispose.</summary>
    public sealed class DocumentLock : IDisposable
    {
        private Document _document;

        internal DocumentLock(Document document)
        {
            _document = document;
            _document.LockCount++;
        }

        public void Dispose()
        {
            if (_document != null)
            {
                _document.LockCount--;
                _document = null;
            }
        }
    }
}
