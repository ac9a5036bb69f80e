/*
 * Models one color property for a symbols palette. It stores the value as an AutoCAD color, a
 * System.Drawing color, an AutoCAD Color Index (ACI) and two swatch bitmaps. Every entry point
 * feeds into PropertyColorInit(DrawingColor, short), which settles ByBlock, ByLayer, indexed or
 * true color and redraws the swatches. Those entry points are the constructors, the Name setter,
 * the two AssignFrom overloads and Clone. Name round-trips the value as text for XmlSerializer.
 * AsToolsXml writes a CreateInfo/AcCmColor/mRGB element that AssignFrom(XElement) parses back
 * through GetColorFromAcCmColor. Equality compares only the AutoCAD Color, so the images,
 * ImageListIndex and SaveCopy play no part.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.Colors;
using log4net;
using System;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using AcColor = Autodesk.AutoCAD.Colors.Color;
using DrawingColor = System.Drawing.Color;


namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    public class PropertyColor
    {
        /// <summary>
        /// Side lengths in pixels of the square swatches drawn for SmallImage and LargeImage.
        /// </summary>
        private const int SmallImageSize = 14;
        private const int LargeImageSize = 30;

        /// <summary>
        /// Snapshot set by MakeSaveCopy; nothing in this class reads it back.
        /// </summary>
        private PropertyColor _saveCopy;

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Leaves Color null, so HasValue is false and Name returns null until a value is assigned.
        /// </summary>
        public PropertyColor()
        {
        }

        /// <summary>
        /// Missing CreateInfo, AcCmColor or mRGB nodes leave the instance in the empty default
        /// state.
        /// </summary>
        public PropertyColor(XElement data)
        {
            AssignFrom(data);
        }

        /// <summary>
        /// Passing Transparent makes an index from 1 to 255 be used as the ACI directly. An index
        /// of 0 or 256 selects ByBlock or ByLayer.
        /// </summary>
        public PropertyColor(short colorIndex)
          : this(DrawingColor.Transparent, colorIndex)
        {
        }

        public PropertyColor(DrawingColor backColor)
          : this(backColor, -1)
        {
        }

        public PropertyColor(AcColor backColor)
          : this(backColor, -1)
        {
        }

        public PropertyColor(int red, int green, int blue)
        : this(DrawingColor.FromArgb(red, green, blue), -1)
        {
        }

        public PropertyColor(DrawingColor colorDefinition, short colorIndex)
        {
            PropertyColorInit(colorDefinition, colorIndex);
        }

        public PropertyColor(AcColor colorDefinition, short colorIndex)
        {
            PropertyColorInit(colorDefinition, colorIndex);
        }

        /// <summary>
        /// If the color is None, it returns without touching any state. ByBlock and ByLayer are
        /// forwarded with the color's own index, AutoCAD's 0 or 256, so they reach the early
        /// branches of the other overload. Any other color is reduced to its RGB value. The
        /// caller's index, -1 by default, then makes the other overload derive the ACI from that
        /// RGB value.
        /// </summary>
        public void PropertyColorInit(AcColor colorDefinition, short colorIndex = -1)
        {
            if (colorDefinition.IsNone)
                return;

            if (colorDefinition.IsByBlock || colorDefinition.IsByLayer)
            {
                PropertyColorInit(DrawingColor.Transparent, colorDefinition.ColorIndex);
            }
            else
            {
                DrawingColor drawingColor = colorDefinition.ColorValue;
                PropertyColorInit(drawingColor, colorIndex);
            }
        }

        public void PropertyColorInit(DrawingColor colorDefinition, short colorIndex)
        {
            // Index 0 and 256 are AutoCAD's ByBlock and ByLayer codes. They get a fixed icon
            // instead of a drawn swatch and a Transparent ColorValue.
            if (colorIndex == 0) // Definition is ByBlock
            {
                Color = AcColor.FromColorIndex(ColorMethod.ByBlock, colorIndex);
                ColorValue = DrawingColor.Transparent;
                ColorIndex = 0;
                SmallImage = PlantToolsResources.ByBlock;
                LargeImage = PlantToolsResources.ByBlock;
                return;
            }

            if (colorIndex == 256)  // Definition is ByLayer
            {
                Color = AcColor.FromColorIndex(ColorMethod.ByLayer, colorIndex);
                ColorValue = DrawingColor.Transparent;
                ColorIndex = 256;
                SmallImage = PlantToolsResources.ByLayer;
                LargeImage = PlantToolsResources.ByLayer;
                return;
            }

            // An explicit index is trusted only when it is a real ACI (1 to 255) and no RGB value
            // competes with it. For example, (Transparent, 3) keeps 3. (FromArgb(255,0,0), 3)
            // ignores the 3 and asks ColorProcessing for the index matching red.
            ColorIndex = colorIndex > 0 && colorIndex < 256 && colorDefinition == DrawingColor.Transparent
                ? colorIndex
                : ColorProcessing.GetAutocadColorIndexFromColor(colorDefinition);
            // A negative result from ColorProcessing means no ACI is used, and the color is stored
            // as a true RGB color.
            if (ColorIndex >= 0)
            {
                Color = AcColor.FromColorIndex(ColorMethod.ByAci, ColorIndex);
            }
            else
            {
                Color = AcColor.FromColor(colorDefinition);
            }

            // ColorValue is read back from the AutoCAD color, not from the input. For an ACI
            // color, the swatch therefore shows that index's RGB value.
            ColorValue = Color.ColorValue;
            SmallImage = DrawFilledRectangle(SmallImageSize, SmallImageSize, ColorValue);
            LargeImage = DrawFilledRectangle(LargeImageSize, LargeImageSize, ColorValue);
        }

        [XmlAttribute("name")]
        public string Name
        {
            // Returns "ByBlock", "ByLayer" or "R,G,B". Alpha is dropped, so the text always parses
            // back as three fragments in the setter.
            get
            {
                if (Color != null)
                {
                    if (Color.IsByBlock)
                        return "ByBlock";

                    if (Color.IsByLayer)
                        return "ByLayer";

                    return $"{Color.ColorValue.R},{Color.ColorValue.G},{Color.ColorValue.B}";
                }

                return null;
            }
            set
            {
                // Blank or whitespace text clears the value completely, and HasValue becomes
                // false.
                string testColor = value?.Trim();
                if (string.IsNullOrEmpty(testColor))
                {
                    Color = null;
                    ColorValue = new DrawingColor();
                    SmallImage = null;
                    LargeImage = null;
                    return;
                }

                if ("ByBlock".Equals(testColor, StringComparison.InvariantCultureIgnoreCase))
                {
                    PropertyColorInit(DrawingColor.Transparent, 0);
                    return;
                }

                if ("ByLayer".Equals(testColor, StringComparison.InvariantCultureIgnoreCase))
                {
                    PropertyColorInit(DrawingColor.Transparent, 256);
                    return;
                }

                // Assume ByColor
                PropertyColorInit(ToColor(testColor), -1);
            }
        }

        private DrawingColor ToColor(string color)
        {
            if (string.IsNullOrEmpty(color))
                return DrawingColor.Transparent;

            // TryParse leaves 0 for a fragment it cannot read, so "12,x,7" yields (12,0,7) without
            // error. Values outside 0 to 255 make Color.FromArgb throw.
            var fragments = color?.Split(',').Select(sFragment =>
            {
                int.TryParse(sFragment, out int nFragment);
                return nFragment;
            }).ToArray();

            switch (fragments?.Length)
            {
                case 3:
                    return DrawingColor.FromArgb(fragments[0], fragments[1], fragments[2]);
                // With four fragments, the first is alpha, because FromArgb takes (alpha, red,
                // green, blue).
                case 4:
                    return DrawingColor.FromArgb(fragments[0], fragments[1], fragments[2], fragments[3]);
                default:
                    break;
            }

            // Any other fragment count falls back to Transparent. PropertyColorInit then treats it
            // as an ordinary color with index -1.
            return DrawingColor.Transparent;
        }

        [XmlIgnore]
        public short ColorIndex { get; set; }

        /// <summary>
        /// Set only from outside. Clone and AssignFrom do not copy it.
        /// </summary>
        [XmlIgnore]
        public int ImageListIndex { get; set; }

        [XmlIgnore]
        public AcColor Color { get; set; }

        [XmlIgnore]
        public DrawingColor ColorValue { get; set; }

        [XmlIgnore]
        public string AsAcCmColor
        {
            // Builds the integer text written as the mRGB attribute. ByBlock and ByLayer put only
            // their ColorMethod value in the top byte. Other colors are packed from RGB by
            // ColorProcessing.
            get
            {
                if (Color != null)
                {
                    if (Color.IsByBlock)
                        return $"{(uint)ColorMethod.ByBlock << 24}";

                    if (Color.IsByLayer)
                        return $"{(uint)ColorMethod.ByLayer << 24}";

                    // Otherwise, combine the RGB values and then add the ByColor color method byte.
                    return ColorProcessing.ConvertRgbToAcCmColor(Color.ColorValue);
                }

                return null;
            }
        }

        [XmlIgnore]
        public bool HasValue => Color != null;

        [XmlIgnore]
        public Image SmallImage { get; set; }

        [XmlIgnore]
        public Image LargeImage { get; set; }

        [XmlIgnore]
        public string LocalizedName
        {
            // Reads Color without a null check, so it expects HasValue to be true. The seven basic
            // ACI colors are matched by exact RGB and get localized names. Two grey values return
            // fixed numeric text. Anything else uses AutoCAD's display name.
            get
            {
                if (Color.IsByBlock)
                    return PlantToolsResources.Definition_ByBlock;

                if (Color.Red == 255 && Color.Green == 0 && Color.Blue == 0)
                    return PlantToolsResources.Color_Red;        // ACAD Color = 1

                if (Color.Red == 255 && Color.Green == 255 && Color.Blue == 0)
                    return PlantToolsResources.Color_Yellow;     // ACAD Color = 2

                if (Color.Red == 0 && Color.Green == 255 && Color.Blue == 0)
                    return PlantToolsResources.Color_Green;      // ACAD Color = 3

                if (Color.Red == 0 && Color.Green == 255 && Color.Blue == 255)
                    return PlantToolsResources.Color_Cyan;       // ACAD Color = 4

                if (Color.Red == 0 && Color.Green == 0 && Color.Blue == 255)
                    return PlantToolsResources.Color_Blue;       // ACAD Color = 5

                if (Color.Red == 255 && Color.Green == 0 && Color.Blue == 255)
                    return PlantToolsResources.Color_Magenta;    // ACAD Color = 6

                if (Color.Red == 255 && Color.Green == 255 && Color.Blue == 255)
                    return PlantToolsResources.Color_White;      // ACAD Color = 7

                if (Color.Red == 128 && Color.Green == 128 && Color.Blue == 128)
                    return "8";

                if (Color.Red == 192 && Color.Green == 192 && Color.Blue == 192)
                    return "9";

                if (Color.IsByLayer)
                    return PlantToolsResources.Definition_ByLayer;

                return Color.ColorNameForDisplay;
            }
        }

        /// <summary>
        /// Returns a new bitmap filled edge to edge with one color. The Graphics object is disposed
        /// here, and the bitmap belongs to the caller.
        /// </summary>
        private Bitmap DrawFilledRectangle(int width, int height, DrawingColor backColor)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics gfx = Graphics.FromImage(bmp))
            {
                Rectangle rect = new Rectangle(0, 0, width, height);

                gfx.FillRectangle(new SolidBrush(backColor),
                    0, 0, width, height);
            }
            return bmp;
        }

        public string AsToolsXml(int indentLevel = 0)
        {
            return AsToolsXml(this, indentLevel);
        }

        /// <summary>
        /// Builds the Color fragment by string concatenation, with every line prefixed by the
        /// generated indent. A null color or one without a value yields unspecified="TRUE" and no
        /// CreateInfo block. A set color yields unspecified="FALSE" plus the AcCmColor line that
        /// AssignFrom(XElement) reads back.
        /// </summary>
        public static string AsToolsXml(PropertyColor color, int indentLevel = 0)
        {
            bool hasValue = color != null && color.HasValue;

            var indent = StringUtils.GenerateIndent(indentLevel);
            string propertyXml = string.Empty;
            propertyXml += $"{indent}<Color>" + Environment.NewLine;
            propertyXml += $"{indent}  <BasicPropInfo>" + Environment.NewLine;
            propertyXml += $"{indent}    <PropValue unspecified=\"{(hasValue ? "FALSE" : "TRUE")}\" />" + Environment.NewLine;
            propertyXml += $"{indent}  </BasicPropInfo>" + Environment.NewLine;

            if (hasValue)
            {
                propertyXml += $"{indent}  <CreateInfo>" + Environment.NewLine;
                propertyXml += $"{indent}    <AcCmColor mRGB=\"{color.AsAcCmColor}\" />" + Environment.NewLine;
                propertyXml += $"{indent}  </CreateInfo>" + Environment.NewLine;
            }

            propertyXml += $"{indent}</Color>" + Environment.NewLine;

            return propertyXml;
        }

        /// <summary>
        /// Always false; the color itself carries no validation state.
        /// </summary>
        [XmlIgnore]
        public bool HasErrors => false;

        [XmlIgnore]
        public PropertyColor SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        public void MakeSaveCopy()
        {
            // Stores an independent copy, rebuilt through AssignFrom, so later changes to this
            // instance do not alter the snapshot.
            SaveCopy = Clone(true);
        }

        public PropertyColor Clone(bool makeSaveCopy = false)
        {
            // The default constructor leaves the clone empty. A source without a Color therefore
            // produces an empty clone.
            var clone = new PropertyColor();

            clone.AssignFrom(this, makeSaveCopy);

            return clone;
        }

        #region IAssignFrom

        /// <summary>
        /// Rebuilds from the source's color value and index, so the images and ColorIndex are
        /// derived again rather than copied. A null src.Color clears the value. makeSaveCopy is not used
        /// here.
        /// </summary>
        public void AssignFrom(PropertyColor src, bool makeSaveCopy = false)
        {
            if (src.Color == null)
            {
                Name = null;
                return;
            }

            // The source's color value and index both go into the DrawingColor overload. A ByBlock
            // or ByLayer source arrives as index 0 or 256 and takes the icon branches.
            PropertyColorInit(src.Color.ColorValue, src.Color.ColorIndex);
        }

        public void AssignFrom(XElement data)
        {
            // See http://help.autodesk.com/view/OARX/2018/ENU/?guid=OARX-ManagedRefGuide-Autodesk_AutoCAD_Colors_Color
            if (data != null)
            {
                var createInfo = data.Element("CreateInfo");
                if (createInfo != null)
                {
                    var colorElement = createInfo.Element("AcCmColor");
                    if (colorElement != null)
                    {
                        var rgbAttribute = colorElement.Attribute("mRGB");
                        if (rgbAttribute != null)
                        {
                            // Convert.ToInt64 throws on non-numeric text. The parse is not guarded
                            // here, so a malformed attribute ends the load with an exception.
                            var colorValue = Convert.ToInt64(rgbAttribute.Value);
                            var color = GetColorFromAcCmColor(colorValue);
                            // A null result means the packed number was not recognised. The
                            // instance is then left as it was.
                            if (color != null)
                            {
                                // Goes through the AcColor overload, which sorts out ByBlock and
                                // ByLayer itself before any RGB handling.
                                PropertyColorInit(color);
                            }
                        }
                    }
                }
            }
        }

        private AcColor GetColorFromAcCmColor(long colorNum)
        {
            AcColor color = null;
            // Branches are checked in order: ByBlock, ByLayer, a positive ACI, then a non-empty
            // RGB value. The first one that applies decides the result. If the conversion fails or
            // no branch applies, the result is null.
            if (ColorProcessing.ConvertAcCmColorToRgb(colorNum, out DrawingColor drawingColor, out bool byBlock, out bool byLayer, out short colorIndex))
            {
                if (byBlock)
                {
                    color = AcColor.FromColorIndex(ColorMethod.ByAci, 0);
                }
                else if (byLayer)
                {
                    color = AcColor.FromColorIndex(ColorMethod.ByAci, 256);
                }
                else if (colorIndex > 0)
                {
                    color = AcColor.FromColorIndex(ColorMethod.ByAci, colorIndex);
                }
                else if (!drawingColor.IsEmpty)
                {
                    color = AcColor.FromRgb(drawingColor.R, drawingColor.G, drawingColor.B);
                }
            }

            return color;
        }

        #endregion IAssignFrom

        public override string ToString()
        {
            // base.ToString() supplies the full type name. ColorIndex is taken from the AutoCAD
            // color, not from the ColorIndex property.
            return $"{base.ToString()}: <{Color?.ColorIndex}>, <{Name}>";
        }

        #region Equality

        /// <summary>
        /// Two instances match when their AutoCAD colors compare equal under AcColor's own !=
        /// operator. Swatches, ImageListIndex and SaveCopy are ignored.
        /// </summary>
        public bool Compare(PropertyColor second)
        {
            //////////////////
            // Basic checks

            if ((object)second == null)
                return false;

            //////////////////
            // Compare the colors.
            if (Color != second.Color)
                return false;

            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object) for calls made through this class. Two nulls are
        /// equal and one null is unequal. Non-null arguments are cast to PropertyColor, so other
        /// types throw InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            // Both are null
            if (first == null && second == null)
                return true;

            // One instance is null, but the other is not null.
            if (first == null)
                return false;

            if (second == null)
                return false;

            return ((PropertyColor)first).Compare((PropertyColor)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            // Unlike the static overload, a non-PropertyColor argument simply returns false.
            return (second is PropertyColor color && Compare(color)) ? true : false;
        }

        /// <summary>
        /// The object casts route to the static Equals. Comparing with == here would call this
        /// operator again without end.
        /// </summary>
        public static bool operator ==(PropertyColor first, PropertyColor second) => Equals((object)first, (object)second);

        public static bool operator !=(PropertyColor first, PropertyColor second) => !Equals((object)first, (object)second);

        /// <summary>
        /// Hashes only Color, which matches Compare. An empty instance always hashes to 21, the
        /// seed 7 * 3 xor 0.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 7 * 3;
                hashCode ^= Color != null ? Color.GetHashCode() : 0;
                return hashCode;
            }
        }

        #endregion // Equality
    }
}
