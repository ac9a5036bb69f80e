using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace FenroNor.PlantDataManager.DataImportExport
{
    /// <summary>
    /// Creates the workbook of an Excel export: the document, its cell styles and its worksheets.
    /// Cell style 4 marks read-only cells (grey, locked), style 5 the header cells (bold).
    /// </summary>
    static class Excels
    {
        /// <summary>The longest sheet name that Excel accepts.</summary>
        public const int MaxSheetNameLength = 31;

        /// <summary>Creates (or overwrites) the workbook file with an empty list of sheets.</summary>
        public static SpreadsheetDocument CreateWorkbook(string filePath)
        {
            var document = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook);
            WorkbookPart workbookPart = document.AddWorkbookPart();
            workbookPart.Workbook = new Workbook(new Sheets());
            return document;
        }

        /// <summary>Adds the stylesheet with cell formats 0 to 5.</summary>
        public static void AddBasicStyles(SpreadsheetDocument spreadsheet)
        {
            var stylesPart = spreadsheet.WorkbookPart.AddNewPart<WorkbookStylesPart>();
            stylesPart.Stylesheet = new Stylesheet(
                new Fonts(
                    new Font(),
                    new Font(new Bold())),
                new Fills(
                    new Fill(new PatternFill { PatternType = PatternValues.None }),
                    new Fill(new PatternFill { PatternType = PatternValues.Gray125 }),
                    new Fill(new PatternFill(new ForegroundColor { Rgb = "FFD9D9D9" }) { PatternType = PatternValues.Solid })),
                new Borders(new Border()),
                new CellFormats(
                    new CellFormat(),
                    new CellFormat(),
                    new CellFormat(),
                    new CellFormat(),
                    // 4: read-only cells
                    new CellFormat(new Protection { Locked = true }) { FillId = 2, ApplyFill = true, ApplyProtection = true },
                    // 5: header cells
                    new CellFormat { FontId = 1, ApplyFont = true }));
            stylesPart.Stylesheet.Save();
        }

        /// <summary>
        /// Adds an empty worksheet named <paramref name="name"/> to the workbook's sheets. The empty
        /// sheet is saved into its part and not kept loaded, so that what a caller then writes into
        /// the part (<see cref="OpenXmlWriter"/>) is what the workbook keeps.
        /// </summary>
        public static void AddWorksheet(SpreadsheetDocument spreadsheet, string name, out Worksheet worksheet)
        {
            WorkbookPart workbookPart = spreadsheet.WorkbookPart;
            var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
            worksheet = new Worksheet(new SheetData());
            worksheetPart.Worksheet = worksheet;
            worksheet.Save();
            worksheetPart.UnloadRootElement();

            Sheets sheets = workbookPart.Workbook.GetFirstChild<Sheets>();
            uint sheetId = sheets.Elements<Sheet>().Select(s => s.SheetId.Value).DefaultIfEmpty(0u).Max() + 1;
            sheets.Append(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = sheetId, Name = name });
            workbookPart.Workbook.Save();
        }
    }
}
