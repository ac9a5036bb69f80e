/*
 * Reads selection list values from a text file. Each line holds a value, optionally followed by
 * the separator and a description, and the file is decoded with the platform's default encoding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FenroNor.PlantProjectSetup.ImportExport
{
    /// <summary>
    /// Provides means of importing selection lists from a *.CSV file.
    /// </summary>
    internal class SLCsvReader : ISLReader
    {
        readonly string m_fileName;
        readonly string m_separator;

        /// <summary>
        /// A null or empty separator is rejected with a validation exception before any file is
        /// opened.
        /// </summary>
        public SLCsvReader(string fileName, string csvSeparator)
        {
            if (string.IsNullOrEmpty(csvSeparator))
            {
                throw new PlantToolsCommon.ValidationException(PlantToolResources.Resources.PlantToolsResources.Msg_SLCsvSeparatorNotSpecified);
            }

            m_fileName = fileName;
            m_separator = csvSeparator;
        }

        /// <summary>
        /// Reads the values inside the selection list.
        /// </summary>
        /// <param name="hasHeaderRow">Indicates whether the first line in the file contains header information.</param>
        /// <returns>A list of SLValue objects.</returns>
        public List<SLValue> ReadValues(bool hasHeaderRow)
        {
            List<SLValue> result = new List<SLValue>();

            using (StreamReader reader = new StreamReader(m_fileName, Encoding.Default))
            {
                string row;

                // Only the very first line is skipped as the header, even when that line is empty.
                bool skipFirstRow = hasHeaderRow;

                while ((row = reader.ReadLine()) != null)
                {
                    if (skipFirstRow)
                    {
                        skipFirstRow = false;
                        continue;
                    }

                    if (!string.IsNullOrEmpty(row))
                    {
                        // A limit of two keeps any later separators inside the description: with
                        // separator ";" the line "A;pipe; steel" gives value "A" and description
                        // "pipe; steel".
                        string[] cells = row.Split(new string[] { m_separator }, 2, StringSplitOptions.None);

                        // Lines that start with the separator yield an empty value and are
                        // dropped. A line with no separator becomes a value with no description.
                        if (cells != null && cells.Length > 0 && !string.IsNullOrEmpty(cells[0]))
                        {
                            SLValue item = new SLValue() { Value = cells[0] };

                            if (cells.Length > 1)
                            {
                                item.Description = cells[1];
                            }

                            result.Add(item);
                        }
                    }
                }
            }

            return result;
        }
    }
}
