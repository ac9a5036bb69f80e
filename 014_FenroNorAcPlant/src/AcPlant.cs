using System;
using Autodesk.ProcessPower.DataObjects;

namespace FenroNor.AcPlant
{
    /// <summary>
    /// Process-wide events of the Plant layer that the settings hub listens to.
    /// </summary>
    public static class AcPlant
    {
        /// <summary>
        /// Raised when files are to be added to, or removed from, the project's Misc folder.
        /// </summary>
        public static event EventHandler<FilesInMiscEventArgs> FilesInMiscEvent;

        /// <summary>Adds one of the tools' own (text) properties to a class table; returns the new column.</summary>
        public static PnPColumn CreateSpecialColumn(PnPTable table, string columnName)
        {
            var column = new PnPColumn(columnName, typeof(string));
            table.Columns.Add(column);
            return column;
        }
    }
}
