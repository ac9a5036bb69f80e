/*
 * Collects import errors for one data file and returns a log line for each error, built from
 * invariant-culture resource text. Each Add method records the file name and picks a CSV message
 * or a worksheet message depending on whether a worksheet name is given. A given worksheet also
 * marks AreExcelErrors. Each method then appends a DataImportError to the list that HasErrors
 * checks.
 */
using System.Collections.Generic;
using FenroNor.PlantToolResources.Resources;
using System.Globalization;

namespace FenroNor.PlantDataManager.DataImportExport
{
    internal class DataImportError
    {
        /// <summary>
        /// A row index of -1 marks an error that is not tied to any row.
        /// </summary>
        public DataImportError(string description, string worksheet = null) : this(description, -1, null, worksheet) { }
        public DataImportError(string description, int rowIndex, string worksheet = null) : this(description, rowIndex, null, worksheet) { }

        public DataImportError(string description, int rowIndex, string propertyName, string worksheet = null)
        {
            Worksheet = worksheet;
            RowIndex = rowIndex;
            PropertyName = propertyName;
            Description = description;
        }

        public int RowIndex { get; }
        public string PropertyName { get; }
        public string Description { get; }
        public string Worksheet { get; }
    }

    internal class DataImportResult
    {
        public bool HasErrors => DataImportErrors.Count > 0;
        /// <summary>
        /// Set when any worksheet error is added and never cleared afterwards.
        /// </summary>
        public bool AreExcelErrors { get; private set; }

        /// <summary>
        /// Overwritten by each Add call, so it holds the file name of the most recent error.
        /// </summary>
        public string DataFileName { get; private set; }
        public List<DataImportError> DataImportErrors { get; } = [];

        /// <summary>
        /// The CSV message is formatted with row, column and description, while the worksheet
        /// message is given the worksheet name before those three values.
        /// </summary>
        public string AddFieldError(string fileName, int rowIndex, string column, string description, string worksheet = null)
        {
            DataFileName = fileName;
            string result;
            if (string.IsNullOrEmpty(worksheet))
            {
                result = $"DataImportError: <{fileName}>, " +
                        string.Format(GetInvariantLogMessage("DataImport_CSV_FieldError"), rowIndex, column, description);
            }
            else
            {
                AreExcelErrors = true;
                result = $"DataImportError: <{fileName}>, " +
                        string.Format(GetInvariantLogMessage("DataImport_Worksheet_CellError"), worksheet, rowIndex, column, description);
            }

            DataImportErrors.Add(new DataImportError(description, rowIndex, column, worksheet));
            return result;
        }

        public string AddInvalidObjectError(string fileName, int rowIndex, string worksheet = null)
        {
            DataFileName = fileName;
            string result;
            if (string.IsNullOrEmpty(worksheet))
            {
                result = $"DataImportError: <{fileName}>, " +
                        string.Format(GetInvariantLogMessage("DataImport_CSV_InvalidObject"), rowIndex);
            }
            else
            {
                AreExcelErrors = true;
                result = $"DataImportError: <{fileName}>, " +
                        string.Format(GetInvariantLogMessage("DataImport_Worksheet_InvalidObject"), worksheet, rowIndex);
            }

            // The stored description uses the current-culture resource text, while the returned
            // log line uses the invariant culture.
            DataImportErrors.Add(new DataImportError(PlantToolsResources.DataImport_InvalidObject, rowIndex, worksheet));
            return result;
        }

        public string AddUnspecifiedError(string fileName, string error, string worksheet = null)
        {
            DataFileName = fileName;
            string result;
            if (string.IsNullOrEmpty(worksheet))
            {
                // Without a worksheet, the error text is returned exactly as given, with no
                // file-name prefix.
                result = error;
            }
            else
            {
                AreExcelErrors = true;
                result = $"DataImportError: <{fileName}>: " +
                    string.Format(GetInvariantLogMessage("DataImport_Worksheet_Error"), worksheet, error);
            }

            DataImportErrors.Add(new DataImportError(error, worksheet));
            return result;
        }

        /// <summary>
        /// The message is read in the invariant culture, so the log text stays the same whatever
        /// the current UI culture is.
        /// </summary>
        private string GetInvariantLogMessage(string messageKey) =>
            PlantToolsResources.ResourceManager.GetString(messageKey, CultureInfo.InvariantCulture);
    }
}
