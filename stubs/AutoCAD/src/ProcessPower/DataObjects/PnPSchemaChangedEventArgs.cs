// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>Raised by a database when a table or a column of its schema changes.</summary>
    public class PnPSchemaChangedEventArgs : EventArgs
    {
        public PnPSchemaChangedEventArgs(PnPDatabaseAction databaseAction, PnPTableAction tableAction, PnPTable table, PnPColumn column)
        {
            DatabaseAction = databaseAction;
            TableAction = tableAction;
            Table = table;
            Column = column;
        }

        public PnPDatabaseAction DatabaseAction { get; }

        public PnPTableAction TableAction { get; }

        public PnPTable Table { get; }

        /// <summary>The column concerned, or null for a change of a whole table.</summary>
        public PnPColumn Column { get; }
    }
}
