/*
 * Builds the font list of a spreadsheet stylesheet and hands out font ids, an id being the
 * zero-based position at which a font was appended to one shared Fonts element. CreateFont turns
 * name, size, color, bold and italic into a text key and either reuses the stored id for an equal
 * key or appends a new Font. Named variants are built in chains: each lazy property passes a base
 * id such as DefaultFontId, BigFontId or RedFontId and changes one attribute, so reading a variant
 * first creates its bases. Ids follow the order in which properties are first read, and the
 * constructor puts Calibri 11 at id 0.
 */
using System.Collections.Generic;
using FenroNor.PlantToolLogger;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;
using log4net;

namespace FenroNor.PlantProjectConfig.Utilities
{
    /// <summary>
    /// Manages fonts in Excel StyleSheet's SpreadsheetFonts
    /// </summary>
    public class ExcelXlsxUtilityWriteStyleSheetSpreadsheetFonts
    {
        #region ###########################ATTRIBUTES############################
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Count starts at 0 and is raised by one per appended font. Its value before the raise is
        /// the new font's id.
        /// </summary>
        private Fonts? _spreadsheetFonts;

        /// <summary>
        /// The id fields carry the cache state. The private getters pass "out _", so the Font
        /// fields are not assigned by them. The HasValue check in each id property is what prevents
        /// a second CreateFont call.
        /// </summary>
        private uint? _defaultFontId;
        private Font? _defaultFont;
        private uint? _defaultFontBoldId;
        private Font? _defaultFontBold;
        private uint? _defaultFontItalicId;
        private Font? _defaultFontItalic;

        private uint? _bigFontId;
        private Font? _bigFont;
        private uint? _bigFontBoldId;
        private Font? _bigFontBold;
        private uint? _bigFontItalicId;
        private Font? _bigFontItalic;

        private uint? _redFontId;
        private Font? _redFont;
        private uint? _redFontBoldId;
        private Font? _redFontBold;
        private uint? _redFontItalicId;
        private Font? _redFontItalic;

        private uint? _bigRedFontId;
        private Font? _bigRedFont;
        private uint? _bigRedFontBoldId;
        private Font? _bigRedFontBold;
        private uint? _bigRedFontItalicId;
        private Font? _bigRedFontItalic;

        /// <summary>
        /// Maps the attribute key built in CreateFont to the font's id, so equal requests return
        /// one shared entry.
        /// </summary>
        private readonly Dictionary<string, uint> _fontIds = new Dictionary<string, uint>();
        /// <summary>
        /// Id-to-Font lookup, used to hand back a matching font and to read a base font's
        /// attributes when fontId is given.
        /// </summary>
        private readonly Dictionary<uint, Font> _fonts = new Dictionary<uint, Font>();

        #endregion
        #region #########################CONSTRUCTORS#############################

        /// <summary>
        /// Creates Calibri 11 before any caller can append a font, fixing it at id 0. Every derived
        /// variant takes its name from it.
        /// </summary>
        public ExcelXlsxUtilityWriteStyleSheetSpreadsheetFonts()
        {
            _ = DefaultFontId;
        }
        #endregion
        #region #########################PROPERTIES###############################

        public Fonts SpreadsheetFonts
        {
            get
            {
                if (_spreadsheetFonts == null)
                {
                    _spreadsheetFonts = new Fonts();
                    _spreadsheetFonts.Count = 0;
                }
                return _spreadsheetFonts;
            }
        }

        /// <summary>
        /// The private getter runs CreateFont, which stores the id. The value is then read from the
        /// field.
        /// </summary>
        public uint DefaultFontId
        {
            get
            {
                if (!_defaultFontId.HasValue)
                {
                    _ = DefaultFont;
                }
                return _defaultFontId!.Value;
            }
        }
        private Font DefaultFont
        {
            get
            {
                if (_defaultFont == null)
                {
                    // Key for this call: "Calibri|11||||", with empty slots for color XML, color
                    // hex, bold and italic.
                    _defaultFontId = CreateFont(
                        out _,
                        fontName: "Calibri",
                        fontSize: 11
                    );
                }
                return _defaultFont!;
            }
        }

        public uint DefaultFontBoldId
        {
            get
            {
                if (!_defaultFontBoldId.HasValue)
                {
                    _ = DefaultFontBold;
                }
                return _defaultFontBoldId!.Value;
            }
        }
        private Font DefaultFontBold
        {
            get
            {
                if (_defaultFontBold == null)
                {
                    // Name and size come from id 0, giving the key "Calibri|11|||True|". A caller
                    // passing Calibri, 11 and isBold true directly gets this same id.
                    _defaultFontBoldId = CreateFont(
                        out _,
                        fontId: DefaultFontId,
                        isBold: true
                    );
                }
                return _defaultFontBold!;
            }
        }

        public uint DefaultFontItalicId
        {
            get
            {
                if (!_defaultFontItalicId.HasValue)
                {
                    _ = DefaultFontItalic;
                }
                return _defaultFontItalicId!.Value;
            }
        }
        private Font DefaultFontItalic
        {
            get
            {
                if (_defaultFontItalic == null)
                {
                    _defaultFontItalicId = CreateFont(
                        out _,
                        fontId: DefaultFontId,
                        isItalic: true
                    );
                }
                return _defaultFontItalic!;
            }
        }

        public uint BigFontId
        {
            get
            {
                if (!_bigFontId.HasValue)
                {
                    _ = BigFont;
                }
                return _bigFontId!.Value;
            }
        }
        private Font BigFont
        {
            get
            {
                if (_bigFont == null)
                {
                    // Takes Calibri from the default and overrides only the size, so the key is
                    // "Calibri|14||||".
                    _bigFontId = CreateFont(
                        out _,
                        fontId: DefaultFontId,
                        fontSize: 14
                    );
                }
                return _bigFont!;
            }
        }

        public uint BigFontBoldId
        {
            get
            {
                if (!_bigFontBoldId.HasValue)
                {
                    _ = BigFontBold;
                }
                return _bigFontBoldId!.Value;
            }
        }
        private Font BigFontBold
        {
            get
            {
                if (_bigFontBold == null)
                {
                    // BigFontId is read first. On a fresh instance, reading BigFontBoldId appends
                    // the 14-point font at id 1 and the bold 14-point font at id 2.
                    _bigFontBoldId = CreateFont(
                        out _,
                        fontId: BigFontId,
                        isBold: true
                    );
                }
                return _bigFontBold!;
            }
        }

        public uint BigFontItalicId
        {
            get
            {
                if (!_bigFontItalicId.HasValue)
                {
                    _ = BigFontItalic;
                }
                return _bigFontItalicId!.Value;
            }
        }
        private Font BigFontItalic
        {
            get
            {
                if (_bigFontItalic == null)
                {
                    _bigFontItalicId = CreateFont(
                        out _,
                        fontId: BigFontId,
                        isItalic: true
                    );
                }
                return _bigFontItalic!;
            }
        }

        public uint RedFontId
        {
            get
            {
                if (!_redFontId.HasValue)
                {
                    _ = RedFont;
                }
                return _redFontId!.Value;
            }
        }
        private Font RedFont
        {
            get
            {
                if (_redFont == null)
                {
                    // The '#' is trimmed, so "#8b0000" is stored and keyed as "8b0000". Keys
                    // compare exact text, so asking for "8B0000" appends a separate font.
                    _redFontId = CreateFont(
                        out _,
                        fontId: DefaultFontId,
                        colorRgbHex: "#8b0000"
                    );
                }
                return _redFont!;
            }
        }

        public uint RedFontBoldId
        {
            get
            {
                if (!_redFontBoldId.HasValue)
                {
                    _ = RedFontBold;
                }
                return _redFontBoldId!.Value;
            }
        }
        private Font RedFontBold
        {
            get
            {
                if (_redFontBold == null)
                {
                    _redFontBoldId = CreateFont(
                        out _,
                        fontId: RedFontId,
                        isBold: true
                    );
                }
                return _redFontBold!;
            }
        }

        public uint RedFontItalicId
        {
            get
            {
                if (!_redFontItalicId.HasValue)
                {
                    _ = RedFontItalic;
                }
                return _redFontItalicId!.Value;
            }
        }
        private Font RedFontItalic
        {
            get
            {
                if (_redFontItalic == null)
                {
                    _redFontItalicId = CreateFont(
                        out _,
                        fontId: RedFontId,
                        isItalic: true
                    );
                }
                return _redFontItalic!;
            }
        }

        public uint BigRedFontId
        {
            get
            {
                if (!_bigRedFontId.HasValue)
                {
                    _ = BigRedFont;
                }
                return _bigRedFontId!.Value;
            }
        }
        private Font BigRedFont
        {
            get
            {
                if (_bigRedFont == null)
                {
                    // Based on RedFontId, so it keeps Calibri and the red color while the size
                    // becomes 14. Reading it first on a fresh instance creates RedFont at id 1 and
                    // this font at id 2.
                    _bigRedFontId = CreateFont(
                        out _,
                        fontId: RedFontId,
                        fontSize: 14
                    );
                }
                return _bigRedFont!;
            }
        }

        public uint BigRedFontBoldId
        {
            get
            {
                if (!_bigRedFontBoldId.HasValue)
                {
                    _ = BigRedFontBold;
                }
                return _bigRedFontBoldId!.Value;
            }
        }
        private Font BigRedFontBold
        {
            get
            {
                if (_bigRedFontBold == null)
                {
                    _bigRedFontBoldId = CreateFont(
                        out _,
                        fontId: BigRedFontId,
                        isBold: true
                    );
                }
                return _bigRedFontBold!;
            }
        }

        public uint BigRedFontItalicId
        {
            get
            {
                if (!_bigRedFontItalicId.HasValue)
                {
                    _ = BigRedFontItalic;
                }
                return _bigRedFontItalicId!.Value;
            }
        }
        private Font BigRedFontItalic
        {
            get
            {
                if (_bigRedFontItalic == null)
                {
                    // Resolves BigRedFontId, and through it RedFontId, before deriving the italic
                    // variant.
                    _bigRedFontItalicId = CreateFont(
                        out _,
                        fontId: BigRedFontId,
                        isItalic: true
                    );
                }
                return _bigRedFontItalic!;
            }
        }
        #endregion
        #region #########################PUBLIC METHODS###########################
        /// <param name="font">Receives the new or already existing Font.</param>
        public uint? CreateFont(
            out Font? font,
            uint? fontId = null,
            string? fontName = null,
            double? fontSize = null,
            Color? color = null,
            string? colorRgbHex = null,
            bool? isBold = null,
            bool? isItalic = null
        )
        {
            // Anything to initalize in font is prematurely wiped out. Can not reference font, except for internal use down below.
            font = null;
            // Returns the id of a font matching the requested attributes, appending to
            // SpreadsheetFonts only when no equal key is stored. When fontId names a stored font,
            // arguments left at null, blank or non-positive are filled from that font. An unknown
            // fontId is ignored.
            uint? returnFontId = null;

            // If a fontId is passed in, the existing font's attributes are used for the method's arguments that are left at null, None, etc.
            // If a fontId is passed in, but fontId doesn't exist, it's ignored because it's out of scope.
            if (fontId != null && _fonts.TryGetValue((uint)fontId, out Font? existingFont) && existingFont != null)
            {
                // A blank or whitespace name counts as "not given".
                if (string.IsNullOrWhiteSpace(fontName) && existingFont.FontName != null)
                {
                    fontName = existingFont.FontName.Val!;
                }

                // A zero or negative size counts as "not given", both here and when the new font
                // is built, so such a size never reaches a Font.
                if ((fontSize == null || fontSize <= 0) && existingFont.FontSize != null)
                {
                    fontSize = existingFont.FontSize.Val!;
                }

                if (color == null && string.IsNullOrWhiteSpace(colorRgbHex) && existingFont.Color != null)
                {
                    // An Rgb color becomes hex text and the element is dropped, so the key matches
                    // a direct hex request. Any other color keeps the element, enters the key
                    // through its XML, and is cloned before use further down.
                    color = existingFont.Color;
                    if (color != null)
                    {
                        var rgb = color.Rgb;
                        if (rgb != null)
                        {
                            colorRgbHex = rgb.Value;
                            color = null;
                        }
                    }
                }

                if (isBold == null && existingFont.Bold != null)
                {
                    // Only a null argument is filled in. An explicit false keeps "False" in the
                    // key and gives the new font a Bold element with Val false, while null leaves
                    // out the Bold element and keys as an empty slot.
                    isBold = ((Bold)existingFont.Bold).Val!;
                }

                if (isItalic == null && existingFont.Italic != null)
                {
                    isItalic = ((Italic)existingFont.Italic).Val!;
                }
            }

            /// Normze "#" out of "Rgb hex" input.
            colorRgbHex = colorRgbHex?.TrimStart('#').Trim();

            // Check for an already used Font using a key comprised of the Font's attributes.
            var fontKey = $"{fontName}|{fontSize}|{color?.OuterXml}|{colorRgbHex}|{isBold}|{isItalic}";
            if (_fontIds.ContainsKey(fontKey)) /// If Yes, set font to that font and stop here, because font will get added again if handled below.
            {
                uint existingFontId = _fontIds[fontKey];
                font = _fonts[existingFontId];
                returnFontId = existingFontId;
            }
            else /// If not, this is a new Font, so add it to this.SpreadsheetFonts and end with returning the appended fonts().Count (Font Id).
            {
                var newFont = new Font();
                if (!string.IsNullOrWhiteSpace(fontName))
                {
                    newFont.FontName = new FontName()
                    {
                        Val = fontName
                    };
                }

                if (fontSize != null && fontSize > 0)
                {
                    newFont.FontSize = new FontSize()
                    {
                        Val = (double)fontSize
                    };
                }

                if (color != null || !string.IsNullOrWhiteSpace(colorRgbHex))
                {
                    if (!string.IsNullOrWhiteSpace(colorRgbHex))
                    {
                        // When both hex text and a Color object are present, the hex wins and the
                        // object is replaced.
                        color = new Color() { Rgb = new HexBinaryValue() { Value = colorRgbHex } };
                    }
                    // Cloning gives the new font its own Color element, because one taken from a
                    // base font above is still a child of that font.
                    newFont.Color = (Color)color!.CloneNode(true);
                }

                if (isBold != null)
                {
                    newFont.Bold = new Bold()
                    {
                        Val = (bool)isBold
                    };
                }

                if (isItalic != null)
                {
                    newFont.Italic = new Italic()
                    {
                        Val = (bool)isItalic
                    };
                }

                SpreadsheetFonts.Append(newFont);
                // The id is Count before the increment, the zero-based position of the font just
                // appended. This holds only while every font is added through this method.
                uint newFontId = (uint)SpreadsheetFonts.Count!;
                SpreadsheetFonts.Count += 1;
                returnFontId = newFontId;

                // Both maps are written only after the id is known. A later identical request hits
                // the lookup branch.
                _fontIds[fontKey] = newFontId; // Save key now that Id is defined.
                _fonts[newFontId] = newFont; // Save key now that Id is defined.

                font = newFont;
            }

            return returnFontId!;
        }
        #endregion
    }
}
