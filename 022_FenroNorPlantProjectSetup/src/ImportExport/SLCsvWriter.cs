/*
 * Writes selection list values to a text file, one per line, replacing any existing file and using
 * the platform's default encoding.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FenroNor.PlantProjectSetup.ImportExport
{
    /// <summary>
    /// Provides means of exporting selection lists to a *.CSV file.
    /// </summary>
    internal class SLCsvWriter : ISLWriter
    {
        readonly string m_fileName;
        readonly string m_separator;

        /// <summary>
        /// Rejects a null or empty separator with a validation exception, as SLCsvReader does.
        /// </summary>
        public SLCsvWriter(string fileName, string csvSeparator)
        {
            if (string.IsNullOrEmpty(csvSeparator))
            {
                throw new PlantToolsCommon.ValidationException(PlantToolResources.Resources.PlantToolsResources.Msg_SLCsvSeparatorNotSpecified);
            }

            m_fileName = fileName;
            m_separator = csvSeparator;
        }

        public void WriteValues(List<SLValue> values)
        {
            using (TextWriter writer = new StreamWriter(m_fileName, false, Encoding.Default))
            {
                foreach (SLValue value in values)
                {
                    string line = null;

                    // The separator is written only together with a description: with separator
                    // ";", value "A" and description "Pipe" give "A;Pipe", while "A" alone stays
                    // "A".
                    if (!string.IsNullOrEmpty(value.Description))
                    {
                        line = string.Format("{0}{1}{2}", value.Value, m_separator, value.Description);
                    }
                    else
                    {
                        line = value.Value;
                    }

                    // An entry with an empty value and no description produces no line, so no
                    // blank lines are written for it.
                    if (!string.IsNullOrEmpty(line))
                    {
                        writer.WriteLine(line);
                    }
                }
                writer.Close();
            }
        }
    }
}
