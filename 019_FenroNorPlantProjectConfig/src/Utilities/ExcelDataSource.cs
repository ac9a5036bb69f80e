/*
 * Wraps an ExcelXlsxUtility built for one workbook path and exposes sheet names, sheet contents as
 * a DataTable, and header names. Reading a sheet by name also calls GetHeaders, which refreshes
 * both public letter-name maps, so those maps describe the sheet last read or queried. Reading by
 * index resolves the sheet name first.
 */
using FenroNor.PlantToolLogger;

using log4net;

using System.Collections.Generic;
using System.Data;

namespace FenroNor.PlantProjectConfig.Utilities
{
    public class ExcelDataSource
    {
        private readonly string _filePath;
        private readonly ExcelXlsxUtility _excelXlsxUtility;
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }
        /// <summary>
        /// Set only by GetHeaders; null until a sheet has been read or its headers requested.
        /// </summary>
        public Dictionary<string, string> AANotationVsName {get; private set;}
        public Dictionary<string, string> NameVsAANotation {get; private set;}
        
        public ExcelDataSource(string path)
        {
            _filePath = path;
            _excelXlsxUtility = new ExcelXlsxUtility(_filePath);
        }

        public List<string> GetSheetNames()
        {
            return _excelXlsxUtility.GetSheetNames();
        }

        public DataTable GetSheetData(int sheetIndex, bool hasHeaderRow = false)
        {
            DataTable retVal = null;

            var sheetNames = GetSheetNames();
            if (sheetNames != null && sheetNames.Count > 0)
            { retVal = GetSheetData(sheetNames[sheetIndex], hasHeaderRow); }
            return retVal;
        }
        public DataTable GetSheetData(string sheetName, bool hasHeaderRow = false)
        {
            DataTable retVal = null;
            if (!string.IsNullOrWhiteSpace(_filePath))
            {
                var dtCollection = _excelXlsxUtility.Read(sheetName, hasHeaderRow, true, null);
                if (dtCollection != null && dtCollection.Length > 0)
                { GetHeaders(sheetName, hasHeaderRow); 
                  // Only the first table that Read returns is used.
                  retVal = dtCollection[0];
                }
            }
            return retVal;
        }
        public List<string> GetHeaders(string sheetName, bool hasHeaderRow = false)
        {
            var retVal = _excelXlsxUtility.GetHeader(sheetName, hasHeaderRow);
            AANotationVsName = _excelXlsxUtility.GetAANotationVsName(sheetName, hasHeaderRow);
            NameVsAANotation = _excelXlsxUtility.GetNameVsAANotation(sheetName, hasHeaderRow);
            return retVal;
        }
        public void Load()
        {
        }
    }
}
