// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Progress of a document-server transfer (download, check-in) of one file.</summary>
    public class NotifyDocumentActivityProgressEventArgs : EventArgs
    {
        public NotifyDocumentActivityProgressEventArgs(string fileName, int percent)
        {
            FileName = fileName;
            Percent = percent;
        }

        public string FileName { get; }

        public int Percent { get; }
    }
}
