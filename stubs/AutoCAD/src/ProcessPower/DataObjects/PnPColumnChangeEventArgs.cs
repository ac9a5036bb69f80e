// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>Raised by a class table when a value of one of its rows is about to change.</summary>
    public class PnPColumnChangeEventArgs : EventArgs
    {
        public PnPColumnChangeEventArgs(PnPRow row, PnPColumn column, object proposedValue, object currentValue)
        {
            Row = row;
            Column = column;
            ProposedValue = proposedValue;
            CurrentValue = currentValue;
        }

        public PnPRow Row { get; }

        public PnPColumn Column { get; }

        /// <summary>The new value.</summary>
        public object ProposedValue { get; }

        /// <summary>The value before the change.</summary>
        public object CurrentValue { get; }
    }
}
