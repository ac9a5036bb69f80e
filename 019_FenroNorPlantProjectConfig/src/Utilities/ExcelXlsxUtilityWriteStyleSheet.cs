/*
 * Creates or reuses a workbook's styles part and its stylesheet. The constructor reads Stylesheet
 * at once, so a workbook with no styles part gets one, and a part with no stylesheet gets one that
 * is built from numbering formats, fonts, fills, borders and cell formats and then saved. Each
 * helper and each collection it yields is created on first read and then cached. The cell-format
 * helper is given the same four helper instances that the public properties return.
 */
using log4net;

using FenroNor.PlantToolLogger;

using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace FenroNor.PlantProjectConfig.Utilities
{
  public class ExcelXlsxUtilityWriteStyleSheet
  {
    /// <summary>
    /// Set only by the constructor from a non-nullable parameter; the null-forgiving operator in
    /// StylesPart relies on this.
    /// </summary>
    private readonly WorkbookPart? _workbookPart;

    private ExcelXlsxUtilityWriteStyleSheetSpreadsheetFonts? _fontsUtility;
    /// <summary>
    /// Cached on the first read of SpreadsheetFonts; the fills, borders, numbering-format and
    /// cell-format pairs follow the same pattern.
    /// </summary>
    private Fonts? _spreadsheetFonts;

    private ExcelXlsxUtilityWriteStyleSheetSpreadsheetFills? _fillsUtility;
    private Fills? _spreadsheetFills;

    private ExcelXlsxUtilityWriteStyleSheetSpreadsheetBorders? _bordersUtility;
    private Borders? _spreadsheetBorders;

    private ExcelXlsxUtilityWriteStyleSheetSpreadsheetNumberingFormats? _numberingFormatsUtility;
    private NumberingFormats? _spreadsheetNumberingFormats;

    private ExcelXlsxUtilityWriteStyleSheetSpreadsheetCellFormats? _cellFormatsUtility;
    private CellFormats? _spreadsheetCellFormats;

    private static ILog Log => LogHelper.Log();
    public ExcelXlsxUtilityWriteStyleSheet (WorkbookPart workbookPart)
    {
      _workbookPart = workbookPart;
      // The read is discarded and done only for its side effect: it creates the styles part and
      // stylesheet if they are missing.
      _ = Stylesheet;
    }
    public WorkbookStylesPart StylesPart {
      get {
        // The part is re-read through the property rather than taken from AddNewPart's return
        // value, so every read yields the same attached part.
        if (_workbookPart!.WorkbookStylesPart is null) {
          _workbookPart.AddNewPart<WorkbookStylesPart>();
        }
        return _workbookPart.WorkbookStylesPart!;
      }
    }

    public Stylesheet Stylesheet {
      get {
        // A stylesheet is built only when the part has none; an existing one is returned as is,
        // and the helper collections are then never read here.
        if (StylesPart.Stylesheet is null) {
          // The children follow the sequence the SpreadsheetML schema requires: numbering formats,
          // fonts, fills, borders, then cell formats.
          StylesPart.Stylesheet = new Stylesheet(
            SpreadsheetNumberingFormats,
            SpreadsheetFonts,
            SpreadsheetFills,
            SpreadsheetBorders,
            SpreadsheetCellFormats);

          StylesPart.Stylesheet.Save();
        }

        return StylesPart.Stylesheet;
      }
    }
    public ExcelXlsxUtilityWriteStyleSheetSpreadsheetFonts FontsUtility {
      get {
        if (_fontsUtility is null) {
          _fontsUtility = new ExcelXlsxUtilityWriteStyleSheetSpreadsheetFonts();
        }
        return _fontsUtility;
      }
    }
    private Fonts SpreadsheetFonts {
      get {
        if (_spreadsheetFonts is null) {
          _spreadsheetFonts = FontsUtility.SpreadsheetFonts;
        }
        return _spreadsheetFonts;
      }
    }
    public ExcelXlsxUtilityWriteStyleSheetSpreadsheetFills FillsUtility {
      get {
        _fillsUtility ??= new ExcelXlsxUtilityWriteStyleSheetSpreadsheetFills();
        return _fillsUtility;
      }
    }
    private Fills SpreadsheetFills {
      get {
        _spreadsheetFills ??= FillsUtility.SpreadsheetFills;
        return _spreadsheetFills;
      }
    }
    public ExcelXlsxUtilityWriteStyleSheetSpreadsheetBorders BordersUtility {
      get {
        _bordersUtility ??= new ExcelXlsxUtilityWriteStyleSheetSpreadsheetBorders();
        return _bordersUtility;
      }
    }
    private Borders SpreadsheetBorders {
      get {
        _spreadsheetBorders ??= BordersUtility.SpreadsheetBorders;
        return _spreadsheetBorders;
      }
    }
    public ExcelXlsxUtilityWriteStyleSheetSpreadsheetNumberingFormats NumberingFormatsUtility {
      get {
        _numberingFormatsUtility ??= new ExcelXlsxUtilityWriteStyleSheetSpreadsheetNumberingFormats();
        return _numberingFormatsUtility;
      }
    }
    private NumberingFormats SpreadsheetNumberingFormats {
      get {
        _spreadsheetNumberingFormats ??= NumberingFormatsUtility.SpreadsheetNumberingFormats;
        return _spreadsheetNumberingFormats;
      }
    }

    public ExcelXlsxUtilityWriteStyleSheetSpreadsheetCellFormats CellFormatsUtility {
      get {
        // The helpers are passed through their properties, which creates any that are not yet
        // built, so cell formats share the instances callers get.
        _cellFormatsUtility ??= new ExcelXlsxUtilityWriteStyleSheetSpreadsheetCellFormats(
          FontsUtility
         , FillsUtility
         , BordersUtility
         , NumberingFormatsUtility);
        return _cellFormatsUtility;
      }
    }

    private CellFormats SpreadsheetCellFormats {
      get {
        _spreadsheetCellFormats ??= CellFormatsUtility.SpreadsheetCellFormats;
        return _spreadsheetCellFormats;
      }
    }
  }
}
