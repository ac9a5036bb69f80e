// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Data;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>A row of a table with its change time stamp, which an edit may keep.</summary>
    public class PnPTableRow : PnPRow
    {
        internal PnPTableRow(PnPTable table, DataRow row)
            : base(table, row)
        {
        }

        public long Timestamp { get; private set; } = DateTime.Now.Ticks;

        public void BeginEdit() => DataRow.BeginEdit();

        public void EndEdit()
        {
            DataRow.EndEdit();
            Timestamp = DateTime.Now.Ticks;
        }

        public void SetTimestamp(long timestamp) => Timestamp = timestamp;
    }
}
