/*
 * Builds the fill list of a spreadsheet stylesheet and hands out fill ids, where an id is the
 * zero-based position at which a fill was appended to one shared Fills element. CreateFill turns
 * the requested pattern and colors into a text key. It either returns the id already stored for
 * that key or appends a new Fill, so equal requests share one entry. Each lazy property calls
 * CreateFill once and caches the id, so ids depend on the order in which the properties are first
 * read. The constructor reads the None and Gray125 ids first, which puts them at ids 0 and 1.
 */
using System.Collections.Generic;
using FenroNor.PlantToolLogger;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;
using log4net;

namespace FenroNor.PlantProjectConfig.Utilities
{
    /// <summary>
    /// Manages fills in Excel StyleSheet's SpreadsheetFills
    /// </summary>
    public class ExcelXlsxUtilityWriteStyleSheetSpreadsheetFills
    {
        #region ###########################ATTRIBUTES############################
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Created on the first read of SpreadsheetFills. Its Count is raised by hand after each
        /// append and supplies the next id.
        /// </summary>
        private Fills? _spreadsheetFills;

        /// <summary>
        /// Each id/Fill pair below is filled in by one CreateFill call made from the matching
        /// private property. The nullable id's HasValue is what the public id property checks.
        /// </summary>
        private uint? _defaultFillId;
        private Fill? _defaultFill;

        private uint? _defaultGrayFillId;
        private Fill? _defaultGrayFill;

        private uint? _lightGrayFillId;
        private Fill? _lightGrayFill;

        private uint? _yellowFillId;
        private Fill? _yellowFill;

        private uint? _blueFillId;
        private Fill? _blueFill;

        /// <summary>
        /// Maps the attribute key built in CreateFill to the id of its fill. A repeat request finds
        /// its key here and gets the existing id instead of appending a duplicate.
        /// </summary>
        private readonly Dictionary<string, uint> _fillIds = new Dictionary<string, uint>();
        /// <summary>
        /// Id-to-Fill lookup, used both to hand back a matching fill and to read a source fill's
        /// attributes when CreateFill is given fillId.
        /// </summary>
        private readonly Dictionary<uint, Fill> _fills = new Dictionary<uint, Fill>();

        #endregion
        #region #########################CONSTRUCTORS#############################

        /// <summary>
        /// Order matters here: reading DefaultFillId before DefaultGrayFillId appends the None fill
        /// at id 0 and the Gray125 fill at id 1, ahead of any fill a caller creates.
        /// </summary>
        public ExcelXlsxUtilityWriteStyleSheetSpreadsheetFills()
        {
            _ = DefaultFillId;
            _ = DefaultGrayFillId;
        }
        #endregion
        #region #########################PROPERTIES###############################

        /// <summary>
        /// Count starts at 0 so that the first appended fill gets id 0.
        /// </summary>
        public Fills SpreadsheetFills
        {
            get
            {
                if (_spreadsheetFills == null)
                {
                    _spreadsheetFills = new Fills()
                    {
                        Count = 0
                    };
                }
                return _spreadsheetFills;
            }
        }

        /// <summary>
        /// Reading the private fill property runs CreateFill, which sets the id field as a side
        /// effect. The id is then read from that field, so the fill is created at most once.
        /// </summary>
        public uint DefaultFillId
        {
            get
            {
                if (!_defaultFillId.HasValue)
                {
                    _ = DefaultFill;
                }
                return _defaultFillId!.Value;
            }
        }
        private Fill DefaultFill
        {
            get
            {
                if (_defaultFill == null)
                {
                    // With no arguments the fill has pattern None, no colors and empty color slots
                    // in its key.
                    _defaultFillId = CreateFill(out _defaultFill!);
                }
                return _defaultFill;
            }
        }

        public uint DefaultGrayFillId
        {
            get
            {
                if (!_defaultGrayFillId.HasValue)
                {
                    _ = DefaultGrayFill;
                }
                return _defaultGrayFillId!.Value;
            }
        }
        private Fill DefaultGrayFill
        {
            get
            {
                if (_defaultGrayFill == null)
                {
                    _defaultGrayFillId = CreateFill(
                        out _defaultGrayFill!,
                        patternType: PatternValues.Gray125
                    );
                }
                return _defaultGrayFill;
            }
        }

        /// <summary>
        /// Example: on a fresh instance the constructor has used ids 0 and 1. The first read here
        /// appends the solid fill at id 2 and Count becomes 3. Later reads return 2 without
        /// appending.
        /// </summary>
        public uint LightGrayFillId
        {
            get
            {
                if (!_lightGrayFillId.HasValue)
                {
                    _ = LightGrayFill;
                }
                return _lightGrayFillId!.Value;
            }
        }
        private Fill LightGrayFill
        {
            get
            {
                if (_lightGrayFill == null)
                {
                    _lightGrayFillId = CreateFill(
                        out _lightGrayFill!,
                        foregroundColorRgbHex: "E8E8E8",
                        patternType: PatternValues.Solid
                    );
                }
                return _lightGrayFill;
            }
        }

        public uint YellowFillId
        {
            get
            {
                if (!_yellowFillId.HasValue)
                {
                    _ = YellowFill;
                }
                return _yellowFillId!.Value;
            }
        }
        private Fill YellowFill
        {
            get
            {
                if (_yellowFill == null)
                {
                    _yellowFillId = CreateFill(
                        out _yellowFill!,
                        foregroundColorRgbHex: "FFFFCC",
                        patternType: PatternValues.Solid
                    );
                }
                return _yellowFill;
            }
        }

        public uint BlueFillId
        {
            get
            {
                if (!_blueFillId.HasValue)
                {
                    _ = BlueFill;
                }
                return _blueFillId!.Value;
            }
        }
        private Fill BlueFill
        {
            get
            {
                if (_blueFill == null)
                {
                    _blueFillId = CreateFill(
                        out _blueFill!,
                        foregroundColorRgbHex: "CCFFFF",
                        patternType: PatternValues.Solid
                    );
                }
                return _blueFill;
            }
        }
        #endregion
        #region #########################PUBLIC METHODS###########################
        /// <param name="fill">Receives the new or already existing Fill.</param>
        public uint? CreateFill(
            out Fill? fill,
            uint? fillId = null,
            ForegroundColor? foregroundColor = null,
            string? foregroundColorRgbHex = null,
            BackgroundColor? backgroundColor = null,
            string? backgroundColorRgbHex = null,
            PatternValues patternType = PatternValues.None)
        {
            // Anything to initalize in fill is prematurely wiped out. Can not reference fill, except for internal use down below.
            fill = null;
            // Returns the id of a fill matching the requested pattern and colors, appending to
            // SpreadsheetFills only when no equal key is stored. When fillId names a stored fill,
            // arguments left at null, blank or None are taken from that fill, so a variant can be
            // derived by passing only what changes. An unknown fillId is ignored and the arguments
            // are used as given.
            uint? returnFillId = null;

            // Kept outside the lookup so that the source fill's gradient can be put on a newly
            // appended fill further down.
            GradientFill? existingGradientFill = null;

            // If a fillId is passed in, the existing fill's attributes are used for the method's arguments that are left at null, None, etc.
            // If a fillId is passed in, but fillId doesn't exist, it's ignored because it's out of scope.
            if (fillId != null && _fills.TryGetValue((uint)fillId, out Fill? existingFill))
            {
                existingGradientFill = existingFill.GradientFill;
                PatternFill? existingPatternFill = existingFill.PatternFill;
                if (existingPatternFill != null)
                {
                    // None counts as "not given", so a fill derived through fillId keeps the
                    // source's pattern type and cannot switch it to None this way.
                    if (patternType == PatternValues.None)
                    {
                        patternType = existingPatternFill.PatternType!;
                    }

                    if (foregroundColor == null && string.IsNullOrWhiteSpace(foregroundColorRgbHex) && existingPatternFill.ForegroundColor != null)
                    {
                        // The color is cloned. When it carries an Rgb value, the value becomes hex
                        // text and the clone is dropped, so the key equals the key of a fill
                        // requested directly with that hex. A color without Rgb keeps its clone
                        // and enters the key through its XML.
                        foregroundColor = (ForegroundColor)existingPatternFill.ForegroundColor.CloneNode(true);
                        if (foregroundColor != null)
                        {
                            var rgb = foregroundColor.Rgb;
                            if (rgb != null)
                            {
                                foregroundColorRgbHex = rgb.Value;
                                foregroundColor = null;
                            }
                        }
                    }
                    // Same takeover as for the foreground, applied to the background color.
                    if (backgroundColor == null && string.IsNullOrWhiteSpace(backgroundColorRgbHex) && existingPatternFill.BackgroundColor != null)
                    {
                        backgroundColor = (BackgroundColor)existingPatternFill.BackgroundColor.CloneNode(true);
                        if (backgroundColor != null)
                        {
                            var rgb = backgroundColor.Rgb;
                            if (rgb != null)
                            {
                                backgroundColorRgbHex = rgb.Value;
                                backgroundColor = null;
                            }
                        }
                    }
                }
            }

            /// Normze "#" out of "Rgb hex" input.
            foregroundColorRgbHex = foregroundColorRgbHex?.TrimStart('#').Trim();
            backgroundColorRgbHex = backgroundColorRgbHex?.TrimStart('#').Trim();

            // Check for an already used Fill using a key comprised of the Fill's attributes.
            var fillKey = $"{foregroundColor?.OuterXml}|{foregroundColorRgbHex}|{backgroundColor?.OuterXml}|{backgroundColorRgbHex}|{patternType}";
            // The key joins the foreground XML, foreground hex, background XML, background hex and
            // pattern with "|", and matching is exact text. So a solid fill asked for with
            // "#E8E8E8" yields the same key as LightGrayFill once the '#' is trimmed and returns
            // its id. "e8e8e8" differs in case and appends a new fill.
            if (_fillIds.ContainsKey(fillKey)) /// If Yes, set fill to that fill and stop here, because fill will get added again if handled below.
            {
                uint existingFillId = _fillIds[fillKey];
                fill = _fills[existingFillId];
                returnFillId = existingFillId;
            }
            else /// If not, this is a new Fill, so add it to this.SpreadsheetFills and end with returning the appended fills().Count (Fill Id).
            {
                // New fill.
                var newFill = new Fill();
                {
                    // Every new fill gets a PatternFill, even when the pattern is None.
                    var newPatternFill = new PatternFill { PatternType = patternType };
                    newFill.PatternFill = newPatternFill;

                    if (foregroundColor != null || !string.IsNullOrWhiteSpace(foregroundColorRgbHex))
                    {
                        if (!string.IsNullOrWhiteSpace(foregroundColorRgbHex))
                        {
                            // When both hex text and a ForegroundColor object are present, the hex
                            // wins and the object is replaced.
                            foregroundColor = new ForegroundColor() { Rgb = new HexBinaryValue() { Value = foregroundColorRgbHex } };
                        }
                        newPatternFill.ForegroundColor = foregroundColor;
                    }

                    if (backgroundColor != null || !string.IsNullOrWhiteSpace(backgroundColorRgbHex))
                    {
                        if (!string.IsNullOrWhiteSpace(backgroundColorRgbHex))
                        {
                            backgroundColor = new BackgroundColor() { Rgb = new HexBinaryValue() { Value = backgroundColorRgbHex } };
                        }
                        newPatternFill.BackgroundColor = backgroundColor;
                    }
                    // A gradient only comes from a source fill named by fillId and is not part of
                    // the key.
                    if (existingGradientFill != null)
                    {
                        newFill.GradientFill = existingGradientFill;
                    }
                }

                SpreadsheetFills.Append(newFill);
                // The id is Count before the increment, which is the zero-based position of the
                // fill just appended. This holds only while every fill reaches SpreadsheetFills
                // through this method, because Count is kept by hand.
                uint newFillId = (uint)SpreadsheetFills.Count!;
                SpreadsheetFills.Count += 1;
                returnFillId = newFillId;

                // Both maps are written only now that the id is known. A later call with the same
                // key takes the lookup branch above.
                _fillIds[fillKey] = newFillId; // Save key now that Id is defined.
                _fills[newFillId] = newFill; // Save key now that Id is defined.

                fill = newFill;
            }

            return returnFillId!;
        }
        #endregion
    }
}
