// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>A data link operation: what it did.</summary>
    public class DataLinkEventArgs : EventArgs
    {
        public DataLinkEventArgs(DataLinkAction action)
        {
            Action = action;
        }

        public DataLinkAction Action { get; }

        /// <summary>The row the operation is about, or -1.</summary>
        public int RowId { get; set; } = -1;

        /// <summary>The relationship the operation is about (relate, unlink …), or null.</summary>
        public DataLinkRelationship Relationship { get; set; }
    }
}
