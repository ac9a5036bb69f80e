using System.Collections.Generic;
using System.Data.OleDb;

namespace FenroNor.PlantProjectSetup.ImportExport
{
    /// <summary>
    /// Provides means of exporting selection lists to an Excel file.
    /// </summary>
    internal class SLExcelWriter : ISLWriter
    {
        readonly string m_fileName;

        public SLExcelWriter(string fileName)
        {
            m_fileName = fileName;
        }

        /// <summary>
        /// Export to Excel always throws; use the CSV writer instead.
        /// </summary>
        public void WriteValues(List<SLValue> values)
        {
            throw new System.NotSupportedException();
        }
    }
}
