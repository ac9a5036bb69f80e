/*
 * Builds the list of cell formats for a spreadsheet stylesheet and hands out each format's index
 * for use as a cell style index. Each public ...Id property creates its format on first read
 * through a paired private CellFormat property. That property calls CreateCellFormat with a base
 * format index and the font, fill or border index to replace, taken from the injected utilities.
 * CreateCellFormat fills unset attributes from the base and reuses an earlier index when the same
 * attribute set was seen before. Otherwise it appends to the shared CellFormats element and raises
 * its Count. The constructor creates the default format first, so it takes index 0.
 */
using System.Collections.Generic;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

using log4net;

namespace FenroNor.PlantProjectConfig.Utilities
{
	/// <summary>
	/// Named styles come in families: a background, border or text-color base, plus bold, italic,
	/// big-font, big-bold and big-italic variants built on that base. Because identical attribute
	/// sets are deduplicated, two differently named styles can return the same index when their
	/// resolved font, fill and border ids happen to coincide.
	/// </summary>
	public class ExcelXlsxUtilityWriteStyleSheetSpreadsheetCellFormats
	{
		#region Private Fields

		/// <summary>
		/// Source of font indexes. Each style reads one of its properties only at the moment that
		/// style is first created.
		/// </summary>
		private readonly ExcelXlsxUtilityWriteStyleSheetSpreadsheetFonts _fontsUtility;
		/// <summary>
		/// Source of fill indexes for the default, yellow, blue, gray and light gray backgrounds.
		/// </summary>
		private readonly ExcelXlsxUtilityWriteStyleSheetSpreadsheetFills _fillsUtility;
		/// <summary>
		/// Source of border indexes for the default, underline and thin border styles.
		/// </summary>
		private readonly ExcelXlsxUtilityWriteStyleSheetSpreadsheetBorders _bordersUtility;
		/// <summary>
		/// Stored alongside the other utilities, but no style built in this class passes a number
		/// format id, so new formats get a number format only when one is passed to
		/// CreateCellFormat or inherited from a base.
		/// </summary>
		private readonly ExcelXlsxUtilityWriteStyleSheetSpreadsheetNumberingFormats _numberingFormatsUtility;

		/// <summary>
		/// Backing field for the stylesheet's cell format list. It is created on first use, and its
		/// Count is maintained by hand in CreateCellFormat.
		/// </summary>
		private CellFormats _spreadsheetCellFormats;

		/// <summary>
		/// Each style has a nullable index and a CellFormat reference that are set together by one
		/// CreateCellFormat call. A null index means the style has not been created yet.
		/// </summary>
		private uint? _defaultCellStyleId;
		private CellFormat _defaultCellStyle;

		private uint? _boldCellStyleId;
		private CellFormat _boldCellStyle;

		private uint? _italicCellStyleId;
		private CellFormat _italicCellStyle;

		private uint? _bigFontCellStyleId;
		private CellFormat _bigFontCellStyle;

		private uint? _bigFontBoldCellStyleId;
		private CellFormat _bigFontBoldCellStyle;

		private uint? _bigFontItalicCellStyleId;
		private CellFormat _bigFontItalicCellStyle;

		private uint? _yellowBackCellStyleId;
		private CellFormat _yellowBackCellStyle;

		private uint? _yellowBackBoldCellStyleId;
		private CellFormat _yellowBackBoldCellStyle;

		private uint? _yellowBackItalicCellStyleId;
		private CellFormat _yellowBackItalicCellStyle;

		private uint? _yellowBackBigFontCellStyleId;
		private CellFormat _yellowBackBigFontCellStyle;

		private uint? _yellowBackBigFontBoldCellStyleId;
		private CellFormat _yellowBackBigFontBoldCellStyle;

		private uint? _yellowBackBigFontItalicCellStyleId;
		private CellFormat _yellowBackBigFontItalicCellStyle;

		private uint? _blueBackCellStyleId;
		private CellFormat _blueBackCellStyle;

		private uint? _blueBackBoldCellStyleId;
		private CellFormat _blueBackBoldCellStyle;

		private uint? _blueBackItalicCellStyleId;
		private CellFormat _blueBackItalicCellStyle;

		private uint? _blueBackBigFontCellStyleId;
		private CellFormat _blueBackBigFontCellStyle;

		private uint? _blueBackBigFontBoldCellStyleId;
		private CellFormat _blueBackBigFontBoldCellStyle;

		private uint? _blueBackBigFontItalicCellStyleId;
		private CellFormat _blueBackBigFontItalicCellStyle;

		private uint? _grayBackCellStyleId;
		private CellFormat _grayBackCellStyle;

		private uint? _grayBackBoldCellStyleId;
		private CellFormat _grayBackBoldCellStyle;

		private uint? _grayBackItalicCellStyleId;
		private CellFormat _grayBackItalicCellStyle;

		private uint? _grayBackBigFontCellStyleId;
		private CellFormat _grayBackBigFontCellStyle;

		private uint? _grayBackBigFontBoldCellStyleId;
		private CellFormat _grayBackBigFontBoldCellStyle;

		private uint? _grayBackBigFontItalicCellStyleId;
		private CellFormat _grayBackBigFontItalicCellStyle;

		private uint? _lightGrayBackCellStyleId;
		private CellFormat _lightGrayBackCellStyle;

		private uint? _lightGrayBackBoldCellStyleId;
		private CellFormat _lightGrayBackBoldCellStyle;

		private uint? _lightGrayBackItalicCellStyleId;
		private CellFormat _lightGrayBackItalicCellStyle;

		private uint? _lightGrayBackBigFontCellStyleId;
		private CellFormat _lightGrayBackBigFontCellStyle;

		private uint? _lightGrayBackBigFontBoldCellStyleId;
		private CellFormat _lightGrayBackBigFontBoldCellStyle;

		private uint? _lightGrayBackBigFontItalicCellStyleId;
		private CellFormat _lightGrayBackBigFontItalicCellStyle;

		private uint? _underlineCellStyleId;
		private CellFormat _underlineCellStyle;

		private uint? _underlineBoldCellStyleId;
		private CellFormat _underlineBoldCellStyle;

		private uint? _underlineItalicCellStyleId;
		private CellFormat _underlineItalicCellStyle;

		private uint? _underlineBigFontCellStyleId;
		private CellFormat _underlineBigFontCellStyle;

		private uint? _underlineBigFontBoldCellStyleId;
		private CellFormat _underlineBigFontBoldCellStyle;

		private uint? _underlineBigFontItalicCellStyleId;
		private CellFormat _underlineBigFontItalicCellStyle;

		private uint? _thinBorderCellStyleId;
		private CellFormat _thinBorderCellStyle;

		private uint? _thinBorderBoldCellStyleId;
		private CellFormat _thinBorderBoldCellStyle;

		private uint? _thinBorderItalicCellStyleId;
		private CellFormat _thinBorderItalicCellStyle;

		private uint? _thinBorderBigFontCellStyleId;
		private CellFormat _thinBorderBigFontCellStyle;

		private uint? _thinBorderBigFontBoldCellStyleId;
		private CellFormat _thinBorderBigFontBoldCellStyle;

		private uint? _thinBorderBigFontItalicCellStyleId;
		private CellFormat _thinBorderBigFontItalicCellStyle;

		private uint? _redTextCellStyleId;
		private CellFormat _redTextCellStyle;

		private uint? _redTextBoldCellStyleId;
		private CellFormat _redTextBoldCellStyle;

		private uint? _redTextItalicCellStyleId;
		private CellFormat _redTextItalicCellStyle;

		private uint? _redTextBigFontCellStyleId;
		private CellFormat _redTextBigFontCellStyle;

		private uint? _redTextBigFontBoldCellStyleId;
		private CellFormat _redTextBigFontBoldCellStyle;

		private uint? _redTextBigFontItalicCellStyleId;
		private CellFormat _redTextBigFontItalicCellStyle;

		private uint? _redTextCenteredCellStyleId;
		private CellFormat _redTextCenteredCellStyle;

		private uint? _redTextCenteredBoldCellStyleId;
		private CellFormat _redTextCenteredBoldCellStyle;

		private uint? _redTextCenteredItalicCellStyleId;
		private CellFormat _redTextCenteredItalicCellStyle;

		private uint? _redTextCenteredBigFontCellStyleId;
		private CellFormat _redTextCenteredBigFontCellStyle;

		private uint? _redTextCenteredBigFontBoldCellStyleId;
		private CellFormat _redTextCenteredBigFontBoldCellStyle;

		private uint? _redTextCenteredBigFontItalicCellStyleId;
		private CellFormat _redTextCenteredBigFontItalicCellStyle;

		/// <summary>
		/// Centered style that keeps the default font, fill and border, unlike the red-text
		/// centered family.
		/// </summary>
		private uint? _centerAlignmentId;
		private CellFormat _centerAlignment;

		#endregion

		#region Private Properties

		/// <summary>
		/// Maps the pipe-joined attribute key built in CreateCellFormat to the index it was first
		/// stored at. This map is what makes a repeated attribute set return its earlier index
		/// instead of a new entry.
		/// </summary>
		private readonly Dictionary<string, uint> _cellFormatIds = [];
		/// <summary>
		/// Maps each index handed out to its CellFormat. CreateCellFormat uses it to read a base
		/// format's attributes and to return the stored object for a repeated key.
		/// </summary>
		private readonly Dictionary<uint, CellFormat> _cellFormats = [];

		/// <summary>
		/// Logger obtained from the shared helper on every access, since this is an
		/// expression-bodied property and not a stored field.
		/// </summary>
		private static ILog Log => PlantToolLogger.LogHelper.Log();

		#endregion

		/// <summary>
		/// Keeps the four utilities and then creates the default style, so later styles always find
		/// it in the maps when they name it as their base.
		/// </summary>
		public ExcelXlsxUtilityWriteStyleSheetSpreadsheetCellFormats(
			ExcelXlsxUtilityWriteStyleSheetSpreadsheetFonts fontsUtility,
			ExcelXlsxUtilityWriteStyleSheetSpreadsheetFills fillsUtility,
			ExcelXlsxUtilityWriteStyleSheetSpreadsheetBorders bordersUtility,
			ExcelXlsxUtilityWriteStyleSheetSpreadsheetNumberingFormats numberingFormatsUtility)
		{
			_fontsUtility = fontsUtility;
			_fillsUtility = fillsUtility;
			_bordersUtility = bordersUtility;
			_numberingFormatsUtility = numberingFormatsUtility;
			// The discarded read runs CreateCellFormat for the first time on an empty list, so the
			// default format lands at index 0. Index 0 is the format spreadsheet readers apply to
			// cells that carry no style index.
			_ = DefaultCellStyleId;
		}

		#region Public Properties

		/// <summary>
		/// Count starts at 0 because CreateCellFormat reads Count as the index of the element it
		/// just appended. The two stay in step only while every format is added through
		/// CreateCellFormat.
		/// </summary>
		public CellFormats SpreadsheetCellFormats
		{
			get
			{
				if (_spreadsheetCellFormats == null)
				{
					_spreadsheetCellFormats = new CellFormats();
					_spreadsheetCellFormats.Count = 0U;
				}
				return _spreadsheetCellFormats;
			}
		}

		/// <summary>
		/// Reading the private property creates the format and sets the nullable id as a side
		/// effect. CreateCellFormat returns an index on both of its paths, so the id has a value
		/// once that property has run.
		/// </summary>
		public uint DefaultCellStyleId
		{
			get
			{
				if (!_defaultCellStyleId.HasValue) _ = DefaultCellStyle;
				return _defaultCellStyleId.Value;
			}
		}

		/// <summary>
		/// The only style with no base format. It passes the default font, fill and border ids
		/// directly, so every other style inherits these three through its chain of bases. For
		/// example, if all three ids were 0, its key would be "0|0|0||||False|False|False".
		/// </summary>
		CellFormat DefaultCellStyle
		{
			get
			{
				if (_defaultCellStyle == null)
				{
					// The out argument and the returned index are written to the field pair in the
					// same statement, which keeps the null check on the object and the HasValue
					// check on the id consistent with each other.
					_defaultCellStyleId = CreateCellFormat(out _defaultCellStyle, fontId: _fontsUtility.DefaultFontId, fillId: _fillsUtility.DefaultFillId, borderId: _bordersUtility.DefaultBorderId);
				}
				return _defaultCellStyle;
			}
		}

		public uint BoldCellStyleId
		{
			get
			{
				if (!_boldCellStyleId.HasValue) _ = BoldCellStyle;
				return _boldCellStyleId.Value;
			}
		}

		CellFormat BoldCellStyle
		{
			get
			{
				if (_boldCellStyle == null)
				{
					// Only the font is replaced. Fill and border come from the default format, so
					// the key differs from the default only in its first field.
					_boldCellStyleId = CreateCellFormat(out _boldCellStyle, cellFormatId: DefaultCellStyleId, fontId: _fontsUtility.DefaultFontBoldId);
				}
				return _boldCellStyle;
			}
		}

		public uint ItalicCellStyleId
		{
			get
			{
				if (!_italicCellStyleId.HasValue) _ = ItalicCellStyle;
				return _italicCellStyleId.Value;
			}
		}

		CellFormat ItalicCellStyle
		{
			get
			{
				if (_italicCellStyle == null)
				{
					// Same pattern as bold, with the italic font id replacing the default font.
					_italicCellStyleId = CreateCellFormat(out _italicCellStyle, cellFormatId: DefaultCellStyleId, fontId: _fontsUtility.DefaultFontItalicId);
				}
				return _italicCellStyle;
			}
		}

		public uint BigFontCellStyleId
		{
			get
			{
				if (!_bigFontCellStyleId.HasValue) _ = BigFontCellStyle;
				return _bigFontCellStyleId.Value;
			}
		}

		CellFormat BigFontCellStyle
		{
			get
			{
				if (_bigFontCellStyle == null)
				{
					// Big-font variants use a separate font id rather than a size attribute,
					// because a cell format can refer to only one whole font entry.
					_bigFontCellStyleId = CreateCellFormat(out _bigFontCellStyle, cellFormatId: DefaultCellStyleId, fontId: _fontsUtility.BigFontId);
				}
				return _bigFontCellStyle;
			}
		}

		public uint BigFontBoldCellStyleId
		{
			get
			{
				if (!_bigFontBoldCellStyleId.HasValue) _ = BigFontBoldCellStyle;
				return _bigFontBoldCellStyleId.Value;
			}
		}

		CellFormat BigFontBoldCellStyle
		{
			get
			{
				if (_bigFontBoldCellStyle == null)
				{
					// Big and bold are one font entry, so this style sets the BigFontBold font
					// directly on the default base instead of combining the bold and big styles.
					_bigFontBoldCellStyleId = CreateCellFormat(out _bigFontBoldCellStyle, cellFormatId: DefaultCellStyleId, fontId: _fontsUtility.BigFontBoldId);
				}
				return _bigFontBoldCellStyle;
			}
		}

		public uint BigFontItalicCellStyleId
		{
			get
			{
				if (!_bigFontItalicCellStyleId.HasValue) _ = BigFontItalicCellStyle;
				return _bigFontItalicCellStyleId.Value;
			}
		}

		CellFormat BigFontItalicCellStyle
		{
			get
			{
				if (_bigFontItalicCellStyle == null)
				{
					_bigFontItalicCellStyleId = CreateCellFormat(out _bigFontItalicCellStyle, cellFormatId: DefaultCellStyleId, fontId: _fontsUtility.BigFontItalicId);
				}
				return _bigFontItalicCellStyle;
			}
		}

		/// <summary>
		/// The yellow family starts here. Its variants all use this format as their base, so
		/// creating any variant first also creates this one.
		/// </summary>
		public uint YellowBackCellStyleId
		{
			get
			{
				if (!_yellowBackCellStyleId.HasValue) _ = YellowBackCellStyle;
				return _yellowBackCellStyleId.Value;
			}
		}

		CellFormat YellowBackCellStyle
		{
			get
			{
				if (_yellowBackCellStyle == null)
				{
					// The fill is replaced with the yellow fill, while font and border are
					// inherited from the default format.
					_yellowBackCellStyleId = CreateCellFormat(out _yellowBackCellStyle, cellFormatId: DefaultCellStyleId, fillId: _fillsUtility.YellowFillId);
				}
				return _yellowBackCellStyle;
			}
		}

		public uint YellowBackBoldCellStyleId
		{
			get
			{
				if (!_yellowBackBoldCellStyleId.HasValue) _ = YellowBackBoldCellStyle;
				return _yellowBackBoldCellStyleId.Value;
			}
		}

		CellFormat YellowBackBoldCellStyle
		{
			get
			{
				if (_yellowBackBoldCellStyle == null)
				{
					// Based on the yellow style, so the yellow fill and default border are
					// inherited and only the font changes. For example, on a fresh instance
					// reading YellowBackBoldCellStyleId creates yellow at index 1 and this style
					// at index 2, provided neither key matches an earlier one.
					_yellowBackBoldCellStyleId = CreateCellFormat(out _yellowBackBoldCellStyle, cellFormatId: YellowBackCellStyleId, fontId: _fontsUtility.DefaultFontBoldId);
				}
				return _yellowBackBoldCellStyle;
			}
		}

		public uint YellowBackItalicCellStyleId
		{
			get
			{
				if (!_yellowBackItalicCellStyleId.HasValue) _ = YellowBackItalicCellStyle;
				return _yellowBackItalicCellStyleId.Value;
			}
		}

		CellFormat YellowBackItalicCellStyle
		{
			get
			{
				if (_yellowBackItalicCellStyle == null)
				{
					// Yellow fill inherited from the base, with the italic font swapped in.
					_yellowBackItalicCellStyleId = CreateCellFormat(out _yellowBackItalicCellStyle, cellFormatId: YellowBackCellStyleId, fontId: _fontsUtility.DefaultFontItalicId);
				}
				return _yellowBackItalicCellStyle;
			}
		}

		public uint YellowBackBigFontCellStyleId
		{
			get
			{
				if (!_yellowBackBigFontCellStyleId.HasValue) _ = YellowBackBigFontCellStyle;
				return _yellowBackBigFontCellStyleId.Value;
			}
		}

		CellFormat YellowBackBigFontCellStyle
		{
			get
			{
				if (_yellowBackBigFontCellStyle == null)
				{
					// Yellow fill with the big font. Big-font variants inherit nothing from the
					// bold or italic yellow styles.
					_yellowBackBigFontCellStyleId = CreateCellFormat(out _yellowBackBigFontCellStyle, cellFormatId: YellowBackCellStyleId, fontId: _fontsUtility.BigFontId);
				}
				return _yellowBackBigFontCellStyle;
			}
		}

		public uint YellowBackBigFontBoldCellStyleId
		{
			get
			{
				if (!_yellowBackBigFontBoldCellStyleId.HasValue) _ = YellowBackBigFontBoldCellStyle;
				return _yellowBackBigFontBoldCellStyleId.Value;
			}
		}

		CellFormat YellowBackBigFontBoldCellStyle
		{
			get
			{
				if (_yellowBackBigFontBoldCellStyle == null)
				{
					// Yellow base plus the combined big bold font entry.
					_yellowBackBigFontBoldCellStyleId = CreateCellFormat(out _yellowBackBigFontBoldCellStyle, cellFormatId: YellowBackCellStyleId, fontId: _fontsUtility.BigFontBoldId);
				}
				return _yellowBackBigFontBoldCellStyle;
			}
		}

		public uint YellowBackBigFontItalicCellStyleId
		{
			get
			{
				if (!_yellowBackBigFontItalicCellStyleId.HasValue) _ = YellowBackBigFontItalicCellStyle;
				return _yellowBackBigFontItalicCellStyleId.Value;
			}
		}

		CellFormat YellowBackBigFontItalicCellStyle
		{
			get
			{
				if (_yellowBackBigFontItalicCellStyle == null)
				{
					// Yellow base plus the combined big italic font entry.
					_yellowBackBigFontItalicCellStyleId = CreateCellFormat(out _yellowBackBigFontItalicCellStyle, cellFormatId: YellowBackCellStyleId, fontId: _fontsUtility.BigFontItalicId);
				}
				return _yellowBackBigFontItalicCellStyle;
			}
		}

		/// <summary>
		/// Blue family base. The same two-level layering as yellow: default format, then fill, then
		/// font.
		/// </summary>
		public uint BlueBackCellStyleId
		{
			get
			{
				if (!_blueBackCellStyleId.HasValue) _ = BlueBackCellStyle;
				return _blueBackCellStyleId.Value;
			}
		}

		CellFormat BlueBackCellStyle
		{
			get
			{
				if (_blueBackCellStyle == null)
				{
					// Fill replaced with the blue fill. Font and border are taken from the default
					// format.
					_blueBackCellStyleId = CreateCellFormat(out _blueBackCellStyle, cellFormatId: DefaultCellStyleId, fillId: _fillsUtility.BlueFillId);
				}
				return _blueBackCellStyle;
			}
		}

		public uint BlueBackBoldCellStyleId
		{
			get
			{
				if (!_blueBackBoldCellStyleId.HasValue) _ = BlueBackBoldCellStyle;
				return _blueBackBoldCellStyleId.Value;
			}
		}

		CellFormat BlueBackBoldCellStyle
		{
			get
			{
				if (_blueBackBoldCellStyle == null)
				{
					// The blue fill is inherited from the blue base format at BlueBackCellStyleId,
					// and only the font changes to bold.
					_blueBackBoldCellStyleId = CreateCellFormat(out _blueBackBoldCellStyle, cellFormatId: BlueBackCellStyleId, fontId: _fontsUtility.DefaultFontBoldId);
				}
				return _blueBackBoldCellStyle;
			}
		}

		public uint BlueBackItalicCellStyleId
		{
			get
			{
				if (!_blueBackItalicCellStyleId.HasValue) _ = BlueBackItalicCellStyle;
				return _blueBackItalicCellStyleId.Value;
			}
		}

		CellFormat BlueBackItalicCellStyle
		{
			get
			{
				if (_blueBackItalicCellStyle == null)
				{
					// Blue base with the italic font.
					_blueBackItalicCellStyleId = CreateCellFormat(out _blueBackItalicCellStyle, cellFormatId: BlueBackCellStyleId, fontId: _fontsUtility.DefaultFontItalicId);
				}
				return _blueBackItalicCellStyle;
			}
		}

		public uint BlueBackBigFontCellStyleId
		{
			get
			{
				if (!_blueBackBigFontCellStyleId.HasValue) _ = BlueBackBigFontCellStyle;
				return _blueBackBigFontCellStyleId.Value;
			}
		}

		CellFormat BlueBackBigFontCellStyle
		{
			get
			{
				if (_blueBackBigFontCellStyle == null)
				{
					// Blue base with the big font.
					_blueBackBigFontCellStyleId = CreateCellFormat(out _blueBackBigFontCellStyle, cellFormatId: BlueBackCellStyleId, fontId: _fontsUtility.BigFontId);
				}
				return _blueBackBigFontCellStyle;
			}
		}

		public uint BlueBackBigFontBoldCellStyleId
		{
			get
			{
				if (!_blueBackBigFontBoldCellStyleId.HasValue) _ = BlueBackBigFontBoldCellStyle;
				return _blueBackBigFontBoldCellStyleId.Value;
			}
		}

		CellFormat BlueBackBigFontBoldCellStyle
		{
			get
			{
				if (_blueBackBigFontBoldCellStyle == null)
				{
					// Blue base with the big bold font entry.
					_blueBackBigFontBoldCellStyleId = CreateCellFormat(out _blueBackBigFontBoldCellStyle, cellFormatId: BlueBackCellStyleId, fontId: _fontsUtility.BigFontBoldId);
				}
				return _blueBackBigFontBoldCellStyle;
			}
		}

		public uint BlueBackBigFontItalicCellStyleId
		{
			get
			{
				if (!_blueBackBigFontItalicCellStyleId.HasValue) _ = BlueBackBigFontItalicCellStyle;
				return _blueBackBigFontItalicCellStyleId.Value;
			}
		}

		CellFormat BlueBackBigFontItalicCellStyle
		{
			get
			{
				if (_blueBackBigFontItalicCellStyle == null)
				{
					// Blue base with the big italic font entry.
					_blueBackBigFontItalicCellStyleId = CreateCellFormat(out _blueBackBigFontItalicCellStyle, cellFormatId: BlueBackCellStyleId, fontId: _fontsUtility.BigFontItalicId);
				}
				return _blueBackBigFontItalicCellStyle;
			}
		}

		/// <summary>
		/// Gray family base. It draws its fill from the utility's DefaultGrayFillId rather than a
		/// separately named gray fill.
		/// </summary>
		public uint GrayBackCellStyleId
		{
			get
			{
				if (!_grayBackCellStyleId.HasValue) _ = GrayBackCellStyle;
				return _grayBackCellStyleId.Value;
			}
		}

		CellFormat GrayBackCellStyle
		{
			get
			{
				if (_grayBackCellStyle == null)
				{
					// The fill is the only attribute replaced, so a gray cell keeps the default
					// font and border.
					_grayBackCellStyleId = CreateCellFormat(out _grayBackCellStyle, cellFormatId: DefaultCellStyleId, fillId: _fillsUtility.DefaultGrayFillId);
				}
				return _grayBackCellStyle;
			}
		}

		public uint GrayBackBoldCellStyleId
		{
			get
			{
				if (!_grayBackBoldCellStyleId.HasValue) _ = GrayBackBoldCellStyle;
				return _grayBackBoldCellStyleId.Value;
			}
		}

		CellFormat GrayBackBoldCellStyle
		{
			get
			{
				if (_grayBackBoldCellStyle == null)
				{
					// Inherits the gray fill from GrayBackCellStyleId and changes the font to
					// bold.
					_grayBackBoldCellStyleId = CreateCellFormat(out _grayBackBoldCellStyle, cellFormatId: GrayBackCellStyleId, fontId: _fontsUtility.DefaultFontBoldId);
				}
				return _grayBackBoldCellStyle;
			}
		}

		public uint GrayBackItalicCellStyleId
		{
			get
			{
				if (!_grayBackItalicCellStyleId.HasValue) _ = GrayBackItalicCellStyle;
				return _grayBackItalicCellStyleId.Value;
			}
		}

		CellFormat GrayBackItalicCellStyle
		{
			get
			{
				if (_grayBackItalicCellStyle == null)
				{
					// Gray base with the italic font.
					_grayBackItalicCellStyleId = CreateCellFormat(out _grayBackItalicCellStyle, cellFormatId: GrayBackCellStyleId, fontId: _fontsUtility.DefaultFontItalicId);
				}
				return _grayBackItalicCellStyle;
			}
		}

		public uint GrayBackBigFontCellStyleId
		{
			get
			{
				if (!_grayBackBigFontCellStyleId.HasValue) _ = GrayBackBigFontCellStyle;
				return _grayBackBigFontCellStyleId.Value;
			}
		}

		CellFormat GrayBackBigFontCellStyle
		{
			get
			{
				if (_grayBackBigFontCellStyle == null)
				{
					// Gray base with the big font.
					_grayBackBigFontCellStyleId = CreateCellFormat(out _grayBackBigFontCellStyle, cellFormatId: GrayBackCellStyleId, fontId: _fontsUtility.BigFontId);
				}
				return _grayBackBigFontCellStyle;
			}
		}

		public uint GrayBackBigFontBoldCellStyleId
		{
			get
			{
				if (!_grayBackBigFontBoldCellStyleId.HasValue) _ = GrayBackBigFontBoldCellStyle;
				return _grayBackBigFontBoldCellStyleId.Value;
			}
		}

		CellFormat GrayBackBigFontBoldCellStyle
		{
			get
			{
				if (_grayBackBigFontBoldCellStyle == null)
				{
					// Gray base with the big bold font entry.
					_grayBackBigFontBoldCellStyleId = CreateCellFormat(out _grayBackBigFontBoldCellStyle, cellFormatId: GrayBackCellStyleId, fontId: _fontsUtility.BigFontBoldId);
				}
				return _grayBackBigFontBoldCellStyle;
			}
		}

		public uint GrayBackBigFontItalicCellStyleId
		{
			get
			{
				if (!_grayBackBigFontItalicCellStyleId.HasValue) _ = GrayBackBigFontItalicCellStyle;
				return _grayBackBigFontItalicCellStyleId.Value;
			}
		}

		CellFormat GrayBackBigFontItalicCellStyle
		{
			get
			{
				if (_grayBackBigFontItalicCellStyle == null)
				{
					// Gray base with the big italic font entry.
					_grayBackBigFontItalicCellStyleId = CreateCellFormat(out _grayBackBigFontItalicCellStyle, cellFormatId: GrayBackCellStyleId, fontId: _fontsUtility.BigFontItalicId);
				}
				return _grayBackBigFontItalicCellStyle;
			}
		}

		/// <summary>
		/// Light gray family base. It is built from its own LightGrayFillId and is independent of
		/// the gray family above.
		/// </summary>
		public uint LightGrayBackCellStyleId
		{
			get
			{
				if (!_lightGrayBackCellStyleId.HasValue) _ = LightGrayBackCellStyle;
				return _lightGrayBackCellStyleId.Value;
			}
		}

		CellFormat LightGrayBackCellStyle
		{
			get
			{
				if (_lightGrayBackCellStyle == null)
				{
					// The fill is replaced with light gray, and everything else is inherited from
					// the default format.
					_lightGrayBackCellStyleId = CreateCellFormat(out _lightGrayBackCellStyle, cellFormatId: DefaultCellStyleId, fillId: _fillsUtility.LightGrayFillId);
				}
				return _lightGrayBackCellStyle;
			}
		}

		public uint LightGrayBackBoldCellStyleId
		{
			get
			{
				if (!_lightGrayBackBoldCellStyleId.HasValue) _ = LightGrayBackBoldCellStyle;
				return _lightGrayBackBoldCellStyleId.Value;
			}
		}

		CellFormat LightGrayBackBoldCellStyle
		{
			get
			{
				if (_lightGrayBackBoldCellStyle == null)
				{
					// The light gray fill is inherited from the base, with a bold font.
					_lightGrayBackBoldCellStyleId = CreateCellFormat(out _lightGrayBackBoldCellStyle, cellFormatId: LightGrayBackCellStyleId, fontId: _fontsUtility.DefaultFontBoldId);
				}
				return _lightGrayBackBoldCellStyle;
			}
		}

		public uint LightGrayBackItalicCellStyleId
		{
			get
			{
				if (!_lightGrayBackItalicCellStyleId.HasValue) _ = LightGrayBackItalicCellStyle;
				return _lightGrayBackItalicCellStyleId.Value;
			}
		}

		CellFormat LightGrayBackItalicCellStyle
		{
			get
			{
				if (_lightGrayBackItalicCellStyle == null)
				{
					// Light gray base with the italic font.
					_lightGrayBackItalicCellStyleId = CreateCellFormat(out _lightGrayBackItalicCellStyle, cellFormatId: LightGrayBackCellStyleId, fontId: _fontsUtility.DefaultFontItalicId);
				}
				return _lightGrayBackItalicCellStyle;
			}
		}

		public uint LightGrayBackBigFontCellStyleId
		{
			get
			{
				if (!_lightGrayBackBigFontCellStyleId.HasValue) _ = LightGrayBackBigFontCellStyle;
				return _lightGrayBackBigFontCellStyleId.Value;
			}
		}

		CellFormat LightGrayBackBigFontCellStyle
		{
			get
			{
				if (_lightGrayBackBigFontCellStyle == null)
				{
					// Light gray base with the big font.
					_lightGrayBackBigFontCellStyleId = CreateCellFormat(out _lightGrayBackBigFontCellStyle, cellFormatId: LightGrayBackCellStyleId, fontId: _fontsUtility.BigFontId);
				}
				return _lightGrayBackBigFontCellStyle;
			}
		}

		public uint LightGrayBackBigFontBoldCellStyleId
		{
			get
			{
				if (!_lightGrayBackBigFontBoldCellStyleId.HasValue) _ = LightGrayBackBigFontBoldCellStyle;
				return _lightGrayBackBigFontBoldCellStyleId.Value;
			}
		}

		CellFormat LightGrayBackBigFontBoldCellStyle
		{
			get
			{
				if (_lightGrayBackBigFontBoldCellStyle == null)
				{
					// Light gray base with the big bold font entry.
					_lightGrayBackBigFontBoldCellStyleId = CreateCellFormat(out _lightGrayBackBigFontBoldCellStyle, cellFormatId: LightGrayBackCellStyleId, fontId: _fontsUtility.BigFontBoldId);
				}
				return _lightGrayBackBigFontBoldCellStyle;
			}
		}

		public uint LightGrayBackBigFontItalicCellStyleId
		{
			get
			{
				if (!_lightGrayBackBigFontItalicCellStyleId.HasValue) _ = LightGrayBackBigFontItalicCellStyle;
				return _lightGrayBackBigFontItalicCellStyleId.Value;
			}
		}

		CellFormat LightGrayBackBigFontItalicCellStyle
		{
			get
			{
				if (_lightGrayBackBigFontItalicCellStyle == null)
				{
					// Light gray base with the big italic font entry.
					_lightGrayBackBigFontItalicCellStyleId = CreateCellFormat(out _lightGrayBackBigFontItalicCellStyle, cellFormatId: LightGrayBackCellStyleId, fontId: _fontsUtility.BigFontItalicId);
				}
				return _lightGrayBackBigFontItalicCellStyle;
			}
		}

		/// <summary>
		/// Underline family base. Its variants all keep the underline border because they name this
		/// format as their base.
		/// </summary>
		public uint UnderlineCellStyleId
		{
			get
			{
				if (!_underlineCellStyleId.HasValue) _ = UnderlineCellStyle;
				return _underlineCellStyleId.Value;
			}
		}

		CellFormat UnderlineCellStyle
		{
			get
			{
				if (_underlineCellStyle == null)
				{
					// The border, not the font, is replaced here, so the underline comes from the
					// border entry while font and fill stay at their defaults.
					_underlineCellStyleId = CreateCellFormat(out _underlineCellStyle, cellFormatId: DefaultCellStyleId,
						borderId: _bordersUtility.UnderlineBorderId);
				}
				return _underlineCellStyle;
			}
		}

		public uint UnderlineBoldCellStyleId
		{
			get
			{
				if (!_underlineBoldCellStyleId.HasValue) _ = UnderlineBoldCellStyle;
				return _underlineBoldCellStyleId.Value;
			}
		}

		CellFormat UnderlineBoldCellStyle
		{
			get
			{
				if (_underlineBoldCellStyle == null)
				{
					// Inherits the underline border from UnderlineCellStyleId and changes only the
					// font.
					_underlineBoldCellStyleId = CreateCellFormat(out _underlineBoldCellStyle, cellFormatId: UnderlineCellStyleId, fontId: _fontsUtility.DefaultFontBoldId);
				}
				return _underlineBoldCellStyle;
			}
		}

		public uint UnderlineItalicCellStyleId
		{
			get
			{
				if (!_underlineItalicCellStyleId.HasValue) _ = UnderlineItalicCellStyle;
				return _underlineItalicCellStyleId.Value;
			}
		}

		CellFormat UnderlineItalicCellStyle
		{
			get
			{
				if (_underlineItalicCellStyle == null)
				{
					// Underline border kept, with the italic font.
					_underlineItalicCellStyleId = CreateCellFormat(out _underlineItalicCellStyle, cellFormatId: UnderlineCellStyleId, fontId: _fontsUtility.DefaultFontItalicId);
				}
				return _underlineItalicCellStyle;
			}
		}

		public uint UnderlineBigFontCellStyleId
		{
			get
			{
				if (!_underlineBigFontCellStyleId.HasValue) _ = UnderlineBigFontCellStyle;
				return _underlineBigFontCellStyleId.Value;
			}
		}

		CellFormat UnderlineBigFontCellStyle
		{
			get
			{
				if (_underlineBigFontCellStyle == null)
				{
					// Underline border kept, with the big font.
					_underlineBigFontCellStyleId = CreateCellFormat(out _underlineBigFontCellStyle, cellFormatId: UnderlineCellStyleId, fontId: _fontsUtility.BigFontId);
				}
				return _underlineBigFontCellStyle;
			}
		}

		public uint UnderlineBigFontBoldCellStyleId
		{
			get
			{
				if (!_underlineBigFontBoldCellStyleId.HasValue) _ = UnderlineBigFontBoldCellStyle;
				return _underlineBigFontBoldCellStyleId.Value;
			}
		}

		CellFormat UnderlineBigFontBoldCellStyle
		{
			get
			{
				if (_underlineBigFontBoldCellStyle == null)
				{
					// Underline border kept, with the big bold font entry.
					_underlineBigFontBoldCellStyleId = CreateCellFormat(out _underlineBigFontBoldCellStyle, cellFormatId: UnderlineCellStyleId, fontId: _fontsUtility.BigFontBoldId);
				}
				return _underlineBigFontBoldCellStyle;
			}
		}

		public uint UnderlineBigFontItalicCellStyleId
		{
			get
			{
				if (!_underlineBigFontItalicCellStyleId.HasValue) _ = UnderlineBigFontItalicCellStyle;
				return _underlineBigFontItalicCellStyleId.Value;
			}
		}

		CellFormat UnderlineBigFontItalicCellStyle
		{
			get
			{
				if (_underlineBigFontItalicCellStyle == null)
				{
					// Underline border kept, with the big italic font entry.
					_underlineBigFontItalicCellStyleId = CreateCellFormat(out _underlineBigFontItalicCellStyle, cellFormatId: UnderlineCellStyleId, fontId: _fontsUtility.BigFontItalicId);
				}
				return _underlineBigFontItalicCellStyle;
			}
		}

		/// <summary>
		/// Thin border family base. Same layout as the underline family but with a different border
		/// entry.
		/// </summary>
		public uint ThinBorderCellStyleId
		{
			get
			{
				if (!_thinBorderCellStyleId.HasValue) _ = ThinBorderCellStyle;
				return _thinBorderCellStyleId.Value;
			}
		}

		CellFormat ThinBorderCellStyle
		{
			get
			{
				if (_thinBorderCellStyle == null)
				{
					// Replaces the border with the thin border. Font and fill are inherited from
					// the default format.
					_thinBorderCellStyleId = CreateCellFormat(out _thinBorderCellStyle, cellFormatId: DefaultCellStyleId,
						borderId: _bordersUtility.ThinBorderId);
				}
				return _thinBorderCellStyle;
			}
		}

		public uint ThinBorderBoldCellStyleId
		{
			get
			{
				if (!_thinBorderBoldCellStyleId.HasValue) _ = ThinBorderBoldCellStyle;
				return _thinBorderBoldCellStyleId.Value;
			}
		}

		CellFormat ThinBorderBoldCellStyle
		{
			get
			{
				if (_thinBorderBoldCellStyle == null)
				{
					// The thin border comes from the base format, and the font becomes bold.
					_thinBorderBoldCellStyleId = CreateCellFormat(out _thinBorderBoldCellStyle, cellFormatId: ThinBorderCellStyleId, fontId: _fontsUtility.DefaultFontBoldId);
				}
				return _thinBorderBoldCellStyle;
			}
		}

		public uint ThinBorderItalicCellStyleId
		{
			get
			{
				if (!_thinBorderItalicCellStyleId.HasValue) _ = ThinBorderItalicCellStyle;
				return _thinBorderItalicCellStyleId.Value;
			}
		}

		CellFormat ThinBorderItalicCellStyle
		{
			get
			{
				if (_thinBorderItalicCellStyle == null)
				{
					// Thin border base with the italic font.
					_thinBorderItalicCellStyleId = CreateCellFormat(out _thinBorderItalicCellStyle, cellFormatId: ThinBorderCellStyleId, fontId: _fontsUtility.DefaultFontItalicId);
				}
				return _thinBorderItalicCellStyle;
			}
		}

		public uint ThinBorderBigFontCellStyleId
		{
			get
			{
				if (!_thinBorderBigFontCellStyleId.HasValue) _ = ThinBorderBigFontCellStyle;
				return _thinBorderBigFontCellStyleId.Value;
			}
		}

		CellFormat ThinBorderBigFontCellStyle
		{
			get
			{
				if (_thinBorderBigFontCellStyle == null)
				{
					// Thin border base with the big font.
					_thinBorderBigFontCellStyleId = CreateCellFormat(out _thinBorderBigFontCellStyle, cellFormatId: ThinBorderCellStyleId, fontId: _fontsUtility.BigFontId);
				}
				return _thinBorderBigFontCellStyle;
			}
		}

		public uint ThinBorderBigFontBoldCellStyleId
		{
			get
			{
				if (!_thinBorderBigFontBoldCellStyleId.HasValue) _ = ThinBorderBigFontBoldCellStyle;
				return _thinBorderBigFontBoldCellStyleId.Value;
			}
		}

		CellFormat ThinBorderBigFontBoldCellStyle
		{
			get
			{
				if (_thinBorderBigFontBoldCellStyle == null)
				{
					// Thin border base with the big bold font entry.
					_thinBorderBigFontBoldCellStyleId = CreateCellFormat(out _thinBorderBigFontBoldCellStyle, cellFormatId: ThinBorderCellStyleId, fontId: _fontsUtility.BigFontBoldId);
				}
				return _thinBorderBigFontBoldCellStyle;
			}
		}


		public uint ThinBorderBigFontItalicCellStyleId
		{
			get
			{
				if (!_thinBorderBigFontItalicCellStyleId.HasValue) _ = ThinBorderBigFontItalicCellStyle;
				return _thinBorderBigFontItalicCellStyleId.Value;
			}
		}

		CellFormat ThinBorderBigFontItalicCellStyle
		{
			get
			{
				if (_thinBorderBigFontItalicCellStyle == null)
				{
					// Thin border base with the big italic font entry.
					_thinBorderBigFontItalicCellStyleId = CreateCellFormat(out _thinBorderBigFontItalicCellStyle, cellFormatId: ThinBorderCellStyleId, fontId: _fontsUtility.BigFontItalicId);
				}
				return _thinBorderBigFontItalicCellStyle;
			}
		}

		/// <summary>
		/// Red text family. Unlike the other families, its variants are built on the default format
		/// and not on the plain red style. Color is part of the font entry, so each variant needs
		/// its own red font id.
		/// </summary>
		public uint RedTextCellStyleId
		{
			get
			{
				if (!_redTextCellStyleId.HasValue) _ = RedTextCellStyle;
				return _redTextCellStyleId.Value;
			}
		}

		CellFormat RedTextCellStyle
		{
			get
			{
				if (_redTextCellStyle == null)
				{
					// A font id names one whole font, so red text is made by replacing the default
					// font with a red font entry. Fill and border remain the defaults.
					_redTextCellStyleId = CreateCellFormat(out _redTextCellStyle, cellFormatId: DefaultCellStyleId, fontId: _fontsUtility.RedFontId);
				}
				return _redTextCellStyle;
			}
		}

		public uint RedTextBoldCellStyleId
		{
			get
			{
				if (!_redTextBoldCellStyleId.HasValue) _ = RedTextBoldCellStyle;
				return _redTextBoldCellStyleId.Value;
			}
		}

		CellFormat RedTextBoldCellStyle
		{
			get
			{
				if (_redTextBoldCellStyle == null)
				{
					// Uses a dedicated red bold font on the default base. Basing it on the red
					// style would change nothing, because the font id is replaced either way.
					_redTextBoldCellStyleId = CreateCellFormat(out _redTextBoldCellStyle, cellFormatId: DefaultCellStyleId, fontId: _fontsUtility.RedFontBoldId);
				}
				return _redTextBoldCellStyle;
			}
		}

		public uint RedTextItalicCellStyleId
		{
			get
			{
				if (!_redTextItalicCellStyleId.HasValue) _ = RedTextItalicCellStyle;
				return _redTextItalicCellStyleId.Value;
			}
		}

		CellFormat RedTextItalicCellStyle
		{
			get
			{
				if (_redTextItalicCellStyle == null)
				{
					// Default base with the red italic font entry.
					_redTextItalicCellStyleId = CreateCellFormat(out _redTextItalicCellStyle, cellFormatId: DefaultCellStyleId, fontId: _fontsUtility.RedFontItalicId);
				}
				return _redTextItalicCellStyle;
			}
		}

		public uint RedTextBigFontCellStyleId
		{
			get
			{
				if (!_redTextBigFontCellStyleId.HasValue) _ = RedTextBigFontCellStyle;
				return _redTextBigFontCellStyleId.Value;
			}
		}

		CellFormat RedTextBigFontCellStyle
		{
			get
			{
				if (_redTextBigFontCellStyle == null)
				{
					// Default base with the big red font entry.
					_redTextBigFontCellStyleId = CreateCellFormat(out _redTextBigFontCellStyle, cellFormatId: DefaultCellStyleId, fontId: _fontsUtility.BigRedFontId);
				}
				return _redTextBigFontCellStyle;
			}
		}

		public uint RedTextBigFontBoldCellStyleId
		{
			get
			{
				if (!_redTextBigFontBoldCellStyleId.HasValue) _ = RedTextBigFontBoldCellStyle;
				return _redTextBigFontBoldCellStyleId.Value;
			}
		}

		CellFormat RedTextBigFontBoldCellStyle
		{
			get
			{
				if (_redTextBigFontBoldCellStyle == null)
				{
					// Default base with the big red bold font entry.
					_redTextBigFontBoldCellStyleId = CreateCellFormat(out _redTextBigFontBoldCellStyle, cellFormatId: DefaultCellStyleId, fontId: _fontsUtility.BigRedFontBoldId);
				}
				return _redTextBigFontBoldCellStyle;
			}
		}

		public uint RedTextBigFontItalicCellStyleId
		{
			get
			{
				if (!_redTextBigFontItalicCellStyleId.HasValue) _ = RedTextBigFontItalicCellStyle;
				return _redTextBigFontItalicCellStyleId.Value;
			}
		}

		CellFormat RedTextBigFontItalicCellStyle
		{
			get
			{
				if (_redTextBigFontItalicCellStyle == null)
				{
					// Default base with the big red italic font entry.
					_redTextBigFontItalicCellStyleId = CreateCellFormat(out _redTextBigFontItalicCellStyle, cellFormatId: DefaultCellStyleId, fontId: _fontsUtility.BigRedFontItalicId);
				}
				return _redTextBigFontItalicCellStyle;
			}
		}

		/// <summary>
		/// Centered red family. Each variant bases itself on this format so that the horizontal and
		/// vertical centering carry over.
		/// </summary>
		public uint RedTextCenteredCellStyleId
		{
			get
			{
				if (!_redTextCenteredCellStyleId.HasValue) _ = RedTextCenteredCellStyle;
				return _redTextCenteredCellStyleId.Value;
			}
		}

		CellFormat RedTextCenteredCellStyle
		{
			get
			{
				if (_redTextCenteredCellStyle == null)
				{
					// Based on the red style, so the red font, default fill and default border are
					// inherited. Both alignments are set to Center. The key then carries
					// "Center|Center" in its alignment fields, which separates it from the plain
					// red style.
					_redTextCenteredCellStyleId = CreateCellFormat(out _redTextCenteredCellStyle, cellFormatId: RedTextCellStyleId,
						horizontalAlignment: HorizontalAlignmentValues.Center, verticalAlignment: VerticalAlignmentValues.Center);
				}
				return _redTextCenteredCellStyle;
			}
		}

		public uint RedTextCenteredBoldCellStyleId
		{
			get
			{
				if (!_redTextCenteredBoldCellStyleId.HasValue) _ = RedTextCenteredBoldCellStyle;
				return _redTextCenteredBoldCellStyleId.Value;
			}
		}

		CellFormat RedTextCenteredBoldCellStyle
		{
			get
			{
				if (_redTextCenteredBoldCellStyle == null)
				{
					// Font is swapped to red bold. The alignment is inherited from the centered
					// base because neither alignment argument is given.
					_redTextCenteredBoldCellStyleId = CreateCellFormat(out _redTextCenteredBoldCellStyle, cellFormatId: RedTextCenteredCellStyleId, fontId: _fontsUtility.RedFontBoldId);
				}
				return _redTextCenteredBoldCellStyle;
			}
		}

		public uint RedTextCenteredItalicCellStyleId
		{
			get
			{
				if (!_redTextCenteredItalicCellStyleId.HasValue) _ = RedTextCenteredItalicCellStyle;
				return _redTextCenteredItalicCellStyleId.Value;
			}
		}

		CellFormat RedTextCenteredItalicCellStyle
		{
			get
			{
				if (_redTextCenteredItalicCellStyle == null)
				{
					// Centered red base with the red italic font entry. The centering is
					// inherited.
					_redTextCenteredItalicCellStyleId = CreateCellFormat(out _redTextCenteredItalicCellStyle, cellFormatId: RedTextCenteredCellStyleId, fontId: _fontsUtility.RedFontItalicId);
				}
				return _redTextCenteredItalicCellStyle;
			}
		}

		public uint RedTextCenteredBigFontCellStyleId
		{
			get
			{
				if (!_redTextCenteredBigFontCellStyleId.HasValue) _ = RedTextCenteredBigFontCellStyle;
				return _redTextCenteredBigFontCellStyleId.Value;
			}
		}

		CellFormat RedTextCenteredBigFontCellStyle
		{
			get
			{
				if (_redTextCenteredBigFontCellStyle == null)
				{
					// Centered red base with the big red font entry. The centering is inherited.
					_redTextCenteredBigFontCellStyleId = CreateCellFormat(out _redTextCenteredBigFontCellStyle, cellFormatId: RedTextCenteredCellStyleId,
						fontId: _fontsUtility.BigRedFontId);
				}
				return _redTextCenteredBigFontCellStyle;
			}
		}

		public uint RedTextCenteredBigFontBoldCellStyleId
		{
			get
			{
				if (!_redTextCenteredBigFontBoldCellStyleId.HasValue) _ = RedTextCenteredBigFontBoldCellStyle;
				return _redTextCenteredBigFontBoldCellStyleId.Value;
			}
		}

		CellFormat RedTextCenteredBigFontBoldCellStyle
		{
			get
			{
				if (_redTextCenteredBigFontBoldCellStyle == null)
				{
					// Centered red base with the big red bold font entry.
					_redTextCenteredBigFontBoldCellStyleId = CreateCellFormat(out _redTextCenteredBigFontBoldCellStyle, cellFormatId: RedTextCenteredCellStyleId,
						fontId: _fontsUtility.BigRedFontBoldId);
				}
				return _redTextCenteredBigFontBoldCellStyle;
			}
		}

		public uint RedTextCenteredBigFontItalicCellStyleId
		{
			get
			{
				if (!_redTextCenteredBigFontItalicCellStyleId.HasValue) _ = RedTextCenteredBigFontItalicCellStyle;
				return _redTextCenteredBigFontItalicCellStyleId.Value;
			}
		}

		CellFormat RedTextCenteredBigFontItalicCellStyle
		{
			get
			{
				if (_redTextCenteredBigFontItalicCellStyle == null)
				{
					// Centered red base with the big red italic font entry.
					_redTextCenteredBigFontItalicCellStyleId = CreateCellFormat(out _redTextCenteredBigFontItalicCellStyle, cellFormatId: RedTextCenteredCellStyleId,
						fontId: _fontsUtility.BigRedFontItalicId);
				}
				return _redTextCenteredBigFontItalicCellStyle;
			}
		}

		/// <summary>
		/// Centered style with the default font, usable where alignment alone should change.
		/// </summary>
		public uint CenterAlignmentId
		{
			get
			{
				if (!_centerAlignmentId.HasValue) _ = CenterAlignment;
				return _centerAlignmentId.Value;
			}
		}

		CellFormat CenterAlignment
		{
			get
			{
				if (_centerAlignment == null)
				{
					// Inherits font, fill and border from the default format and adds centering on
					// both axes. Its key differs from the centered red style only in the font
					// field.
					_centerAlignmentId = CreateCellFormat(out _centerAlignment, cellFormatId: DefaultCellStyleId, horizontalAlignment: HorizontalAlignmentValues.Center, verticalAlignment: VerticalAlignmentValues.Center);
				}
				return _centerAlignment;
			}
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Returns the index of a cell format for the resolved attribute set and passes the stored
		/// CellFormat object back through the out parameter. Arguments left null are filled from
		/// the base format named by cellFormatId. The resulting set either reuses an existing index
		/// or creates a new entry.
		/// </summary>
		public uint? CreateCellFormat(out CellFormat cellFormat, uint? cellFormatId = null, uint? fontId = null, uint? fillId = null, uint? borderId = null, uint? numberFormatId = null,
			HorizontalAlignmentValues? horizontalAlignment = null, VerticalAlignmentValues? verticalAlignment = null, bool wrapText = false,
			bool? isLocked = null, bool? isHidden = null)
		{
			// The out parameter must be assigned before any return. Both branches below replace
			// this null.
			cellFormat = null;
			uint? cellFormatIndex = null;

			string key;

			// A cellFormatId that this instance did not hand out fails the lookup and is ignored.
			// In that case only the explicitly passed attributes are used, with no error.
			if (cellFormatId.HasValue && _cellFormats.TryGetValue(cellFormatId.Value, out CellFormat cellFormatX))
			{
				if (!fontId.HasValue && cellFormatX.FontId != null)
				{
					// An explicit argument always wins over the base. The explicit UInt32Value
					// conversion reads the base's stored index.
					fontId = (uint)cellFormatX.FontId;
				}
				if (!fillId.HasValue && cellFormatX.FillId != null)
				{
					fillId = (uint)cellFormatX.FillId;
				}
				if (!borderId.HasValue && cellFormatX.BorderId != null)
				{
					borderId = (uint)cellFormatX.BorderId;
				}
				if (!numberFormatId.HasValue && cellFormatX.NumberFormatId != null)
				{
					numberFormatId = (uint)cellFormatX.NumberFormatId;
				}
				// The base alignment is consulted when any of the three alignment settings is
				// missing. Because wrapText is a plain bool, false counts as not given: a base
				// with wrapping on passes wrapping on to this format.
				if ((!horizontalAlignment.HasValue || !verticalAlignment.HasValue || !wrapText) && cellFormatX.Alignment != null)
				{
					Alignment alignment = cellFormatX.Alignment;
					if (!horizontalAlignment.HasValue && alignment.Horizontal != null)
					{
						horizontalAlignment = alignment.Horizontal;
					}
					if (!verticalAlignment.HasValue && alignment.Vertical != null)
					{
						verticalAlignment = alignment.Vertical;
					}
					if (!wrapText && alignment.WrapText != null)
					{
						wrapText = alignment.WrapText;
					}
				}
				// Protection is inherited only when neither flag is given. If the caller sets just
				// one flag, the other is not taken from the base and falls to false below.
				if (!isLocked.HasValue && !isHidden.HasValue && cellFormatX.Protection != null)
				{
					Protection protection = cellFormatX.Protection;
					if (!isLocked.HasValue)
					{
						isLocked = protection.Locked?.Value;
					}
					if (!isHidden.HasValue)
					{
						isHidden = protection.Hidden?.Value;
					}
				}
			}

			// From here both flags always have a value, so every new format gets a Protection
			// element with explicit Locked and Hidden settings.
			isLocked = isLocked.HasValue ? isLocked.Value : false;
			isHidden = isHidden.HasValue ? isHidden.Value : false;


			// The key joins every resolved attribute with pipes, and null ids and alignments
			// become empty fields. Two calls that resolve to the same nine values get the same
			// index, whichever base or arguments they used. For example, bold on a yellow base and
			// yellow on a bold base would share one entry.
			key = $"{fontId}|{fillId}|{borderId}|{numberFormatId}|{horizontalAlignment}|{verticalAlignment}|{wrapText}|{isLocked}|{isHidden}";

			// Duplicate path: nothing is appended, and the earlier index and object are returned.
			if (_cellFormatIds.ContainsKey(key))
			{
				uint existingStyleIndex = _cellFormatIds[key];
				cellFormat = _cellFormats[existingStyleIndex];
				cellFormatIndex = existingStyleIndex;
			}
			else
			{
				cellFormat = new CellFormat();

				// Each attribute that has a value also gets its Apply flag set, so readers use
				// this format's setting rather than one from a cell style.
				if (fontId.HasValue)
				{
					cellFormat.FontId = fontId.Value;
					cellFormat.ApplyFont = BooleanValue.FromBoolean(true);
				}

				if (fillId.HasValue)
				{
					cellFormat.FillId = fillId.Value;
					cellFormat.ApplyFill = BooleanValue.FromBoolean(true);
				}

				if (borderId.HasValue)
				{
					cellFormat.BorderId = borderId.Value;
					cellFormat.ApplyBorder = BooleanValue.FromBoolean(true);
				}

				if (numberFormatId.HasValue)
				{
					cellFormat.NumberFormatId = numberFormatId.Value;
					cellFormat.ApplyNumberFormat = BooleanValue.FromBoolean(true);
				}

				// The alignment element is written only when at least one alignment setting is
				// present. This keeps plain formats free of an empty Alignment.
				if (horizontalAlignment.HasValue || verticalAlignment.HasValue || wrapText)
				{
					Alignment alignment = new Alignment();
					if (horizontalAlignment.HasValue)
					{
						alignment.Horizontal = horizontalAlignment.Value;
					}
					if (verticalAlignment.HasValue)
					{
						alignment.Vertical = verticalAlignment.Value;
					}
					if (wrapText)
					{
						// WrapText is written only when true, so an unwrapped format leaves the
						// attribute absent.
						alignment.WrapText = wrapText;
					}
					cellFormat.Alignment = alignment;
					cellFormat.ApplyAlignment = true;
				}

				// Always true because of the defaults assigned above, so a Protection element is
				// added to each new format.
				if (isLocked.HasValue || isHidden.HasValue)
				{
					Protection protection = new Protection();
					if (isLocked.HasValue)
					{
						protection.Locked = BooleanValue.FromBoolean(isLocked.Value);
					}
					if (isHidden.HasValue)
					{
						protection.Hidden = BooleanValue.FromBoolean(isHidden.Value);
					}
					cellFormat.Protection = protection;
				}

				// Append does not update Count, so the index is read from Count before raising it.
				// On an empty list the first format gets index 0 and Count becomes 1.
				SpreadsheetCellFormats.Append(cellFormat);
				uint styleIndex = SpreadsheetCellFormats.Count;
				SpreadsheetCellFormats.Count = styleIndex + 1;
				cellFormatIndex = styleIndex;

				// Both maps are updated only after the append, so a later base lookup or repeat of
				// this key sees the same object that is in the stylesheet.
				_cellFormatIds[key] = styleIndex;
				_cellFormats[styleIndex] = cellFormat;
			}
			// The return type is nullable, but both branches assign an index, so callers can rely
			// on a value being present.
			return cellFormatIndex;
		}
		#endregion Public Methods
	}
}
