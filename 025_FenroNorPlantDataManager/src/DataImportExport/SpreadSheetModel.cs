/*
 * Creates a new workbook file with basic styles and keeps a name-keyed registry of the SheetModel
 * objects that will be written into it. Sheets are added by name, and CreateUniqueSheetName picks
 * a name that no registered sheet uses yet. Each SheetModel writes itself into the shared document
 * on its own Save, and Close disposes the document.
 */
using System.Collections.Generic;
using DocumentFormat.OpenXml.Packaging;

namespace FenroNor.PlantDataManager.DataImportExport
{
    sealed class SpreadSheetModel
    {
        #region Private Fields

        private readonly Dictionary<string, SheetModel> _sheetsDic;
        private readonly SpreadsheetDocument _spreadsheet;

        #endregion Private Fields

        #region Public Constructors

        public SpreadSheetModel(string filePath)
        {
            _sheetsDic = new Dictionary<string, SheetModel>();
            var spreadsheet = Excels.CreateWorkbook(filePath);
            Excels.AddBasicStyles(spreadsheet);

            _spreadsheet = spreadsheet;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Does not check for an existing name, so the same name replaces the earlier entry in the
        /// registry; CreateUniqueSheetName returns a free name.
        /// </summary>
        public SheetModel AddSheet(string name)
        {
            var sheet = new SheetModel(name, _spreadsheet);

            _sheetsDic[name] = sheet;

            return sheet;
        }

        public SheetModel GetSheetByName(string sheetName)
        {
            return _sheetsDic.TryGetValue(sheetName, out var sheet) ? sheet : null;
        }

        /// <summary>
        /// Appends _1, _2 and so on until no registered sheet has the name; with Pipes and Pipes_1
        /// taken, it returns Pipes_2. When the name plus its suffix would exceed
        /// Excels.MaxSheetNameLength, the base is shortened by the excess so the result has exactly
        /// that length. Each attempt trims the original name, not the previous attempt, and the
        /// lookup is case-sensitive.
        /// </summary>
        public string CreateUniqueSheetName(string sheetName)
        {
            var currentSheet = GetSheetByName(sheetName);
            if (currentSheet is null)
            {
                return sheetName;
            }

            var componentNumber = 1;
            var uniqueName = sheetName;

            while (currentSheet is { })
            {
                var appendix = $"_{componentNumber++}";
                var uniqueNameWithoutAppendix = sheetName;

                if (sheetName.Length + appendix.Length > Excels.MaxSheetNameLength)
                {
                    var lengthDiff = sheetName.Length + appendix.Length - Excels.MaxSheetNameLength;
                    uniqueNameWithoutAppendix = sheetName.Substring(0, sheetName.Length - lengthDiff);
                }

                uniqueName = $"{uniqueNameWithoutAppendix}{appendix}";

                currentSheet = GetSheetByName(uniqueName);
            }

            return uniqueName;
        }

        public void Close()
        {
            _spreadsheet.Dispose();
        }

        #endregion Public Methods
    }
}
