// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>Raised by a class table when a new row has been added to it.</summary>
    public class PnPTableNewRowEventArgs : EventArgs
    {
        public PnPTableNewRowEventArgs(PnPRow row)
        {
            Row = row;
        }

        /// <summary>The row just added.</summary>
        public PnPRow Row { get; }
    }
}
