using DocumentFormat.OpenXml.Spreadsheet;

namespace FenroNor.PlantProjectConfig.Utilities
{
    /// <summary>
    /// The custom number formats of the style sheet. The tools' cells use the built-in formats
    /// only, so the list starts empty.
    /// </summary>
    public class ExcelXlsxUtilityWriteStyleSheetSpreadsheetNumberingFormats
    {
        private NumberingFormats _spreadsheetNumberingFormats;

        public NumberingFormats SpreadsheetNumberingFormats
        {
            get
            {
                _spreadsheetNumberingFormats ??= new NumberingFormats { Count = 0 };
                return _spreadsheetNumberingFormats;
            }
        }
    }
}
