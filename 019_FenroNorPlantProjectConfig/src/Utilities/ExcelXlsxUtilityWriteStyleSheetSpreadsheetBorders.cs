using System.Collections.Generic;
using DocumentFormat.OpenXml;
using log4net;
using Spreadsheet = DocumentFormat.OpenXml.Spreadsheet;
using Border = DocumentFormat.OpenXml.Spreadsheet.Border;
using BorderStyleValues = DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues;

namespace FenroNor.PlantProjectConfig.Utilities;

/// <summary>
/// Keeps a single Borders collection for a stylesheet and hands out ids into it. Identical settings
/// always map to the same id, and ids never change once assigned.
/// </summary>
public class ExcelXlsxUtilityWriteStyleSheetSpreadsheetBorders
{
    #region Private Members

    private static ILog Log => PlantToolLogger.LogHelper.Log();

    private readonly Dictionary<string, uint> _borderIds = new();
    private readonly Dictionary<uint, Border> _borders = new();
    private Spreadsheet.Borders? _spreadsheetBorders = null;
    private uint? _defaultBorderId = null;
    private Border? _defaultBorder = null;
    private uint? _thinBorderId = null;
    private Border? _thinBorder = null;
    private uint? _underlineBorderId = null;
    private Border? _underlineBorder = null;

    #endregion Private Members

    /// <summary>
    /// Creating the default border here makes it id 0, so it is always the first entry in the
    /// collection.
    /// </summary>
    public ExcelXlsxUtilityWriteStyleSheetSpreadsheetBorders()
    {
        // Ensure 'default' border gets created
        _ = DefaultBorderId;
    }

    #region Public Properties

    public Spreadsheet.Borders SpreadsheetBorders
    {
        get
        {
            // Count starts at 0 and is used by CreateBorder as the next id. It must only be
            // changed together with an append.
            if (_spreadsheetBorders is null)
            {
                _spreadsheetBorders = new Spreadsheet.Borders();
                _spreadsheetBorders.Count = 0;
            }
            return _spreadsheetBorders;
        }
    }

    public uint DefaultBorderId
    {
        get
        {
            // Access 'DefaultBorder' to ensure that the 'DefaultBorderId' is set
            if (!_defaultBorderId.HasValue)
                _ = DefaultBorder;
            return _defaultBorderId!.Value;
        }
    }

    private Border DefaultBorder
    {
        get
        {
            if (_defaultBorder is null)
            {
                _defaultBorderId = CreateBorder(out _);
            }
            return _defaultBorder!;
        }
    }

    public uint ThinBorderId
    {
        get
        {
            // Access 'ThinBorder' to ensure that 'ThinBorderId' is set
            if (!_thinBorderId.HasValue)
                _ = ThinBorder;
            return _thinBorderId!.Value;
        }
    }

    private Border ThinBorder
    {
        get
        {
            if (_thinBorder is null)
            {
                _thinBorderId = CreateBorder(
                    out _,
                    leftBorderStyle: BorderStyleValues.Thin,
                    rightBorderStyle: BorderStyleValues.Thin,
                    topBorderStyle: BorderStyleValues.Thin,
                    bottomBorderStyle: BorderStyleValues.Thin);
            }
            return _thinBorder!;
        }
    }

    #endregion Public Properties

    public uint UnderlineBorderId
    {
        get
        {
            // Access 'UnderlineBorder' to ensure that 'UnderlineBorderId' is set
            if (!_underlineBorderId.HasValue)
                _ = UnderlineBorder;
            return _underlineBorderId!.Value;
        }
    }

    private Border UnderlineBorder
    {
        get
        {
            if (_underlineBorder is null)
            {
                // The default border is used as the base, but every side is given explicitly, so
                // only colors can be inherited. The default has no colors, so the result depends
                // only on these styles.
                _underlineBorderId = CreateBorder(
                    out _,
                    borderId: _defaultBorderId,
                    leftBorderStyle: BorderStyleValues.None,
                    rightBorderStyle: BorderStyleValues.None,
                    topBorderStyle:BorderStyleValues.None,
                    bottomBorderStyle: BorderStyleValues.Thick);
            }
            return _underlineBorder!;
        }
    }

    #region Public Methods

    /// <summary>
    /// Create a 'Border' style object for use when defining cell styles (<see cref="Spreadsheet.CellStyles"/>).
    /// Note that the created border will be added to the <see cref="SpreadsheetBorders"/> property.
    /// </summary>
    /// <param name="border">The created (or previously created matching) <see cref="Border"/>.</param>
    /// <param name="borderId">The 'id' of an existing border whose settings are used for those not specified.</param>
    ///
    /// Left Border
    ///   <param name="leftBorderStyle">The style of the left border</param>
    ///   <param name="leftBorderColor">The color of the left border</param>
    ///   <param name="leftBorderColorRgbHex">The RGB (hex) color of the left border</param>
    ///
    /// Right Border
    ///   <param name="rightBorderStyle">The style of the right border</param>
    ///   <param name="rightBorderColor">The color of the right border</param>
    ///   <param name="rightBorderColorRgbHex">The RGB (hex) color of the right border</param>
    ///
    /// Top Border
    ///   <param name="topBorderStyle">The style of the top border</param>
    ///   <param name="topBorderColor">The color of the top border</param>
    ///   <param name="topBorderColorRgbHex">The RGB (hex) color of the top border</param>
    ///
    /// Bottom Border
    ///   <param name="bottomBorderStyle">The style of the bottom border</param>
    ///   <param name="bottomBorderColor">The color of the bottom border</param>
    ///   <param name="bottomBorderColorRgbHex">The RGB (hex) color of the bottom border</param>
    /// <returns>The 'id' of the Border.</returns>
    public uint? CreateBorder(
        out Border border,
        uint? borderId = default,
        Spreadsheet.BorderStyleValues? leftBorderStyle = default,
        Spreadsheet.Color? leftBorderColor = default,
        string? leftBorderColorRgbHex = default,
        Spreadsheet.BorderStyleValues? rightBorderStyle = default,
        Spreadsheet.Color? rightBorderColor = default,
        string? rightBorderColorRgbHex = default,
        Spreadsheet.BorderStyleValues? topBorderStyle = default,
        Spreadsheet.Color? topBorderColor = default,
        string? topBorderColorRgbHex = default,
        Spreadsheet.BorderStyleValues? bottomBorderStyle = default,
        Spreadsheet.Color? bottomBorderColor = default,
        string? bottomBorderColorRgbHex = default)
    {
        // The out parameter is always assigned on every path.
        border = null!;
        uint? result = null;

        // An unknown borderId is ignored without an error, and the border is built only from the
        // given arguments.
        if (
            borderId.HasValue &&
            _borders.TryGetValue(borderId!.Value, out var initialBorder))
        {
            // Set styles
            var initialLeftBorder = initialBorder.LeftBorder;
            // For each side, only settings the caller left unset are copied from the existing
            // border; explicit arguments always win.
            if (initialLeftBorder is not null)
            {
                if (!leftBorderStyle.HasValue && initialLeftBorder.Style is not null)
                    leftBorderStyle = (Spreadsheet.BorderStyleValues)initialLeftBorder.Style!;
                if (leftBorderColor is null && string.IsNullOrWhiteSpace(leftBorderColorRgbHex) && initialLeftBorder.Color is not null)
                {
                    leftBorderColor = initialLeftBorder.Color;
                    // An inherited 'auto' color is dropped so that the else branch below creates a
                    // fresh auto color.
                    if (leftBorderColor.Auto is not null && leftBorderColor.Auto!.Value)
                        leftBorderColor = null;
                    if (leftBorderColor is not null && leftBorderColor.Rgb is not null)
                    {
                        leftBorderColorRgbHex = leftBorderColor.Rgb!.Value;
                        leftBorderColor = null;
                    }
                }
            }
            var initialRightBorder = initialBorder.RightBorder;
            if (initialRightBorder is not null)
            {
                if (!rightBorderStyle.HasValue && initialRightBorder.Style is not null)
                    rightBorderStyle = (Spreadsheet.BorderStyleValues)initialRightBorder.Style!;
                if (rightBorderColor is null && string.IsNullOrWhiteSpace(rightBorderColorRgbHex) && initialRightBorder.Color is not null)
                {
                    rightBorderColor = initialRightBorder.Color;
                    if (rightBorderColor.Auto is not null && rightBorderColor.Auto!.Value)
                        rightBorderColor = null;
                    if (rightBorderColor is not null && rightBorderColor.Rgb is not null)
                    {
                        rightBorderColorRgbHex = rightBorderColor.Rgb!.Value;
                        rightBorderColor = null;
                    }
                }
            }
            var initialTopBorder = initialBorder.TopBorder;
            if (initialTopBorder is not null)
            {
                if (!topBorderStyle.HasValue && initialTopBorder.Style is not null)
                    topBorderStyle = (Spreadsheet.BorderStyleValues)initialTopBorder.Style!;
                if (topBorderColor is null && string.IsNullOrWhiteSpace(topBorderColorRgbHex) && initialTopBorder.Color is not null)
                {
                    topBorderColor = initialTopBorder.Color;
                    if (topBorderColor.Auto is not null && topBorderColor.Auto!.Value)
                        topBorderColor = null;
                    if (topBorderColor is not null && topBorderColor.Rgb is not null)
                    {
                        topBorderColorRgbHex = topBorderColor.Rgb!.Value;
                        topBorderColor = null;
                    }
                }
            }
            var initialBottomBorder = initialBorder.BottomBorder;
            if (initialBottomBorder is not null)
            {
                if (!bottomBorderStyle.HasValue && initialBottomBorder.Style is not null)
                    bottomBorderStyle = (Spreadsheet.BorderStyleValues)initialBottomBorder.Style!;
                if (bottomBorderColor is null && string.IsNullOrWhiteSpace(bottomBorderColorRgbHex) && initialBottomBorder.Color is not null)
                {
                    bottomBorderColor = initialBottomBorder.Color;
                    if (bottomBorderColor.Auto is not null && bottomBorderColor.Auto!.Value)
                        bottomBorderColor = null;
                    if (bottomBorderColor is not null && bottomBorderColor.Rgb is not null)
                    {
                        bottomBorderColorRgbHex = bottomBorderColor.Rgb!.Value;
                        bottomBorderColor = null;
                    }
                }
            }
        }

        // Surrounding whitespace and leading '#' are removed before the key is built and before
        // the value is written as the hex color.
        leftBorderColorRgbHex = leftBorderColorRgbHex?.TrimStart('#').Trim();
        rightBorderColorRgbHex = rightBorderColorRgbHex?.TrimStart('#').Trim();
        topBorderColorRgbHex = topBorderColorRgbHex?.TrimStart('#').Trim();
        bottomBorderColorRgbHex = bottomBorderColorRgbHex?.TrimStart('#').Trim();

        // The key joins all twelve settings with '|', so identical requests resolve to one entry.
        // Hex strings are already trimmed, which makes "#FF0000" and "FF0000" give the same key.
        // Inherited values from borderId are already merged in, so a derived border that ends up
        // equal to an existing one reuses that entry.
        var key = $"{leftBorderStyle ?? null}|{leftBorderColor?.OuterXml ?? null}|{leftBorderColorRgbHex ?? null}|" +
                  $"{rightBorderStyle ?? null}|{rightBorderColor?.OuterXml ?? null}|{rightBorderColorRgbHex ?? null}|" +
                  $"{topBorderStyle ?? null}|{topBorderColor?.OuterXml ?? null}|{topBorderColorRgbHex ?? null}|" +
                  $"{bottomBorderStyle ?? null}|{bottomBorderColor?.OuterXml ?? null}|{bottomBorderColorRgbHex ?? null}";

        // A matching key returns the stored Border instance itself, not a copy. Changing it
        // through the out parameter affects every style that uses this id.
        if (_borderIds.ContainsKey(key))
        {
            var resultKey = _borderIds[key];
            border = _borders[resultKey];
            result = resultKey;
        }
        else
        {
            // Every new Border gets all four side elements, in the order left, right, top, bottom,
            // even when a side has no style.
            border = new Border();

            var leftBorder = new Spreadsheet.LeftBorder();
            border.LeftBorder = leftBorder;
            // A side without a style still gets an empty element but no color, so its key parts
            // stay empty.
            if (leftBorderStyle.HasValue)
            {
                leftBorder.Style = leftBorderStyle;
                if (leftBorderColor is not null || !string.IsNullOrWhiteSpace(leftBorderColorRgbHex))
                {
                    // A hex string takes precedence over a Color object when both are given.
                    if (!string.IsNullOrWhiteSpace(leftBorderColorRgbHex))
                    {
                        leftBorderColor = new Spreadsheet.Color()
                        {
                            Rgb = new HexBinaryValue()
                            {
                                Value = leftBorderColorRgbHex
                            }
                        };
                    }
                }
                else
                {
                    // Set default to 'auto' color: this way if the ARGB format type is changed (ex: RGB <-> ARGB> => resulting in only a single indexed style entry in the global cell format collection), Excel will autogenerate the colors itself
                    leftBorderColor = new Spreadsheet.Color
                    {
                        Auto = true
                    };
                }
                leftBorder.Color = (Spreadsheet.Color)leftBorderColor!.CloneNode(true);
            }

            var rightBorder = new Spreadsheet.RightBorder();
            border.RightBorder = rightBorder;
            if (rightBorderStyle.HasValue)
            {
                rightBorder.Style = rightBorderStyle;
                if (rightBorderColor is not null || !string.IsNullOrWhiteSpace(rightBorderColorRgbHex))
                {
                    if (!string.IsNullOrWhiteSpace(rightBorderColorRgbHex))
                    {
                        rightBorderColor = new Spreadsheet.Color()
                        {
                            Rgb = new HexBinaryValue()
                            {
                                Value = rightBorderColorRgbHex
                            }
                        };
                    }
                }
                else
                {
                    // Set default to 'auto' color: this way if the ARGB format type is changed (ex: RGB <-> ARGB> => resulting in only a single indexed style entry in the global cell format collection), Excel will autogenerate the colors itself
                    rightBorderColor = new Spreadsheet.Color
                    {
                        Auto = true
                    };
                }
                rightBorder.Color = (Spreadsheet.Color)rightBorderColor!.CloneNode(true);
            }

            var topBorder = new Spreadsheet.TopBorder();
            border.TopBorder = topBorder;
            if (topBorderStyle.HasValue)
            {
                topBorder.Style = topBorderStyle;
                if (topBorderColor is not null || !string.IsNullOrWhiteSpace(topBorderColorRgbHex))
                {
                    if (!string.IsNullOrWhiteSpace(topBorderColorRgbHex))
                    {
                        topBorderColor = new Spreadsheet.Color()
                        {
                            Rgb = new HexBinaryValue()
                            {
                                Value = topBorderColorRgbHex
                            }
                        };
                    }
                }
                else
                {
                    // Set default to 'auto' color: this way if the ARGB format type is changed (ex: RGB <-> ARGB> => resulting in only a single indexed style entry in the global cell format collection), Excel will autogenerate the colors itself
                    topBorderColor = new Spreadsheet.Color
                    {
                        Auto = true
                    };
                }
                topBorder.Color = (Spreadsheet.Color)topBorderColor!.CloneNode(true);
            }

            var bottomBorder = new Spreadsheet.BottomBorder();
            border.BottomBorder = bottomBorder;
            if (bottomBorderStyle.HasValue)
            {
                bottomBorder.Style = bottomBorderStyle;
                if (bottomBorderColor is not null || !string.IsNullOrWhiteSpace(bottomBorderColorRgbHex))
                {
                    if (!string.IsNullOrWhiteSpace(bottomBorderColorRgbHex))
                    {
                        bottomBorderColor = new Spreadsheet.Color()
                        {
                            Rgb = new HexBinaryValue()
                            {
                                Value = bottomBorderColorRgbHex
                            }
                        };
                    }
                }
                else
                {
                    // Set default to 'auto' color: this way if the ARGB format type is changed (ex: RGB <-> ARGB> => resulting in only a single indexed style entry in the global cell format collection), Excel will autogenerate the colors itself
                    bottomBorderColor = new Spreadsheet.Color
                    {
                        Auto = true
                    };
                }
                bottomBorder.Color = (Spreadsheet.Color)bottomBorderColor!.CloneNode(true);
            }

            SpreadsheetBorders.Append(border);
            // The id is the zero-based position of the new entry: Count is read before it is
            // incremented, so with two borders already appended the third gets id 2. Appending and
            // counting must stay together, or ids stop matching positions in the Borders element.
            var resultKey = SpreadsheetBorders.Count!;
            SpreadsheetBorders.Count += 1;

            result = resultKey.Value;
            _borderIds[key] = resultKey.Value;
            _borders[resultKey.Value] = border;
        }

        // Always has a value here, because both branches assign it.
        return result;
    }

    #endregion Public Methods
}
