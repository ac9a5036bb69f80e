// Stand-in for the CAD host's API (Autodesk.AutoCAD.ApplicationServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>Raised before a command locks the document; a handler may veto the command.</summary>
    public class DocumentLockModeChangedEventArgs : EventArgs
    {
        public DocumentLockModeChangedEventArgs(Document document, string globalCommandName)
        {
            Document = document;
            GlobalCommandName = globalCommandName ?? string.Empty;
        }

        public Document Document { get; }

        public string GlobalCommandName { get; }

        public bool IsVetoed { get; private set; }

        public void Veto()
        {
            IsVetoed = true;
        }
    }
}
