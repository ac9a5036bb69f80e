/*
 * Models a line weight for the symbol palette. The value is an integer key in hundredths of a
 * millimetre or one of the AutoCAD ByBlock, ByLayer and default codes, and the class adds lazily
 * drawn preview images, localized display text and the LineWeight/BasicPropInfo/PropValue XML
 * form. Setting Key clears both cached images and runs PropertyLineWeightInit, which gives ByBlock
 * and ByLayer fixed resource images; other keys get a line drawn at their width the next time
 * SmallImage or LargeImage is read. While ConfigsBase.LoadingFromXmlFile is true or an AssignFrom
 * is running, drawing is held back and those reads return null, so the image is drawn on a later
 * read instead. MakeSaveCopy keeps a clone for later comparison, and equality looks at Key only.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using System.Drawing;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    public class PropertyLineWeight : IPropertyLineWeight
    {
        private static log4net.ILog Log { get { return FenroNor.PlantToolLogger.LogHelper.Log(); } }

        /// <summary>
        /// -9 marks "no value"; HasValue is true only for keys above it, and AsToolsXml writes any
        /// other key as unspecified.
        /// </summary>
        int _keyName = -9;
        [XmlAttribute("key")]
        public int Key
        {
            get { return _keyName; }
            set
            {
                // PropertyLineWeightInit assigns Key again with the same value, so this check is
                // what stops the setter from recursing; it also keeps the existing images when the
                // same key is assigned twice.
                if (_keyName != value)
                {
                    _keyName = value;
                    _smallImage = null;
                    _largeImage = null;

                    PropertyLineWeightInit(_keyName);
                }
            }
        }

        [XmlIgnore]
        public int ScaleFact { get; set; } = 1;

        /// <summary>
        /// These index properties hold the AutoCAD LineWeight codes that keys are matched against;
        /// AssignFrom copies them, so a changed code carries over to a copy.
        /// </summary>
        [XmlIgnore]
        public int ByLineWeightDefaultIndex { get; set; } = (int)LineWeight.ByLineWeightDefault;
        /// <summary>
        /// ToString switches on these fixed KeyValue constants, while LocalizedName,
        /// PropertyLineWeightInit and the drawing compare against the settable index properties
        /// instead.
        /// </summary>
        [XmlIgnore]
        public const int ByLineWeightDefaultKeyValue = -3;
        /// <summary>
        /// The key whose width is drawn for the default entry, LineWeight025, a quarter millimetre.
        /// </summary>
        [XmlIgnore]
        public int ByLineWeightDefaultKey { get; set; } = (int)LineWeight.LineWeight025;

        [XmlIgnore]
        public int ByBlockIndex { get; set; } = (int)LineWeight.ByBlock;
        [XmlIgnore]
        public const int ByBlockIndexKeyValue = -2;

        [XmlIgnore]
        public int ByLayerIndex { get; set; } = (int)LineWeight.ByLayer;
        [XmlIgnore]
        public const int ByLayerIndexKeyValue = -1;

        /// <summary>
        /// 0 selects inches for LocalizedName and ToString; any other value selects millimetres.
        /// </summary>
        [XmlIgnore]
        public int LineWeightUnit { get; set; } = 1;

        #region constructors

        public PropertyLineWeight()
            : base()
        {
        }
        public PropertyLineWeight(XElement data)
        {
            AssignFrom(data);
        }
        public PropertyLineWeight(LineWeight lineWeight)
        {
            PropertyLineWeightInit((int)lineWeight);
        }
        public PropertyLineWeight(int key)
        {
            PropertyLineWeightInit(key);
        }

        /// <summary>
        /// Runs from every keyed constructor, from the Key setter and from both AssignFrom
        /// overloads. Only ByBlock and ByLayer get images here, taken from resources; for other
        /// keys the images stay null and are drawn on first read.
        /// </summary>
        public void PropertyLineWeightInit(int keyName)
        {
            this.Key = keyName;

            if (keyName == ByBlockIndex)
            {
                SmallImage = PlantToolsResources.ByBlock;
                LargeImage = PlantToolsResources.ByBlock;
                OriginalImage = PlantToolsResources.ByBlock;
            }
            else if (keyName == ByLayerIndex)
            {
                SmallImage = PlantToolsResources.ByLayer;
                LargeImage = PlantToolsResources.ByLayer;
                OriginalImage = PlantToolsResources.ByLayer;
            }
        }

        #endregion constructors

        #region properties
        [XmlIgnore]
        public bool HasValue { get { return Key > -9; } }

        [XmlIgnore]
        public Size ImageSize { get; set; }
        [XmlIgnore]
        public int ImageListIndex { get; set; }

        Image _smallImage;
        [XmlIgnore]
        public Image SmallImage
        {
            get
            {
                // A null result from DrawFilledRectangle leaves the cache empty, so the next read
                // tries to draw again.
                if (_smallImage == null)
                {
                    _smallImage = DrawFilledRectangle(Key, isSmall: true);
                }
                return _smallImage;
            }
            set
            {
                _smallImage = value;
            }
        }
        Image _largeImage;
        [XmlIgnore]
        public Image LargeImage
        {
            get
            {
                if (_largeImage == null)
                {
                    _largeImage = DrawFilledRectangle(Key, isSmall: false);
                }
                return _largeImage;
            }
            set
            {
                _largeImage = value;
            }
        }
        [XmlIgnore]
        public Image OriginalImage { get; set; }

        Image DrawFilledRectangle(int key, bool isSmall)
        {
            // no drawing while loading from xml or assigning; only draw when a selected item has changed.

            if (ConfigsBase.LoadingFromXmlFile == false && IsAssigning == false)
            {
                // Outside loading and assigning, ImageSize must hold a positive width and height
                // before an image is read, because new Bitmap rejects a zero size, which is
                // ImageSize's default.
                int iWidth = ImageSize.Width;
                int iHeight = ImageSize.Height;
                Color backgroundColour = Color.Transparent;
                int scaleFact = ScaleFact;
                int keyValue = key;
                // The default entry is drawn at ByLineWeightDefaultKey's width, and any other
                // negative key, ByBlock and ByLayer included, at 0.25 mm.
                if (key == ByLineWeightDefaultIndex)
                {
                    keyValue = ByLineWeightDefaultKey;
                }
                else if (key < 0)
                {
                    keyValue = (int)LineWeight.LineWeight025;
                }

                double scaleNet = 1.0;
                Image curImageBmp;

                Bitmap bmp = new Bitmap(iWidth, iHeight);
                using (Graphics img = Graphics.FromImage(bmp))
                {
                    img.FillRectangle(new SolidBrush(backgroundColour), 0, 0, iWidth, iHeight);

                    // Converts hundredths of a millimetre to pixels: key 50 gives 0.5 mm, and at
                    // 96 dpi 0.5 × 96 / 25.4 ≈ 1.89 pixels, which is then multiplied by ScaleFact.
                    scaleNet = (Math.Round(((double)keyValue) / 100.0, 3) * (double)img.DpiY) / 25.4 * scaleFact;
                }
                curImageBmp = bmp;

                // The line spans the full width at half the height, so the pen's width spreads
                // equally above and below the centre.
                int yLoc = curImageBmp.Height / 2;
                using (Pen p = new Pen(Color.Black, (float)scaleNet))
                {
                    int x1 = 0;
                    int y1 = yLoc;
                    int x2 = curImageBmp.Width;
                    int y2 = yLoc;

                    using (Graphics g = Graphics.FromImage(curImageBmp))
                    {
                        g.DrawLine(p, x1, y1, x2, y2);
                    }
                }

                return curImageBmp;
            }

            return null;
        }

        public string GetLocalizedName(int lineWeightUnit = -1)
        {
            // A negative argument keeps the current unit; any other value replaces LineWeightUnit
            // for every later LocalizedName and ToString call, not just this one.
            if (lineWeightUnit > -1 && LineWeightUnit != lineWeightUnit)
            {
                LineWeightUnit = lineWeightUnit;
            }

            return LocalizedName;
        }

        [XmlIgnore]
        public string LocalizedName
        {
            get
            {
                string strReturn;

                // The three special codes get fixed resource text; every other key, including the
                // unset -9 (shown as "-0.09 mm"), is shown as a measured width.
                if (Key == ByBlockIndex)
                {
                    strReturn = PlantToolsResources.Definition_ByBlock;
                }
                else if (Key == ByLayerIndex)
                {
                    strReturn = PlantToolsResources.Definition_ByLayer;
                }
                else if (Key == ByLineWeightDefaultIndex)
                {
                    strReturn = PlantToolsResources.Definition_ByLineWeightDefault;
                }
                else
                {
                    if (LineWeightUnit == 0)
                    {
                        strReturn = LocalizedValueIn;
                    }
                    else
                    {
                        strReturn = LocalizedValueMm;
                    }
                }

                return strReturn;
            }
        }

        [XmlIgnore]
        public string LocalizedValueIn
        {
            get
            {
                // Key 25 gives 0.25 mm / 25.4 = 0.00984, rounded to 0.010 and shown as 0.010" in
                // the current culture's number format.
                double inch = Math.Round(((double)Key) / 100.0 / 25.4, 3);
                string valueIn = $"{inch:0.000}\"";

                return valueIn;
            }
        }
        [XmlIgnore]
        public string LocalizedValueMm
        {
            get
            {
                // Key 25 gives "0.25 mm"; the number is formatted in the current culture, so the
                // separator may be a comma.
                double mm = Math.Round(((double)Key) / 100.0, 2);
                string valueMm = $"{mm:0.00} mm";

                return valueMm;
            }
        }

        public string AsToolsXml(int indentLevel = 0)
        {
            return AsToolsXml(this, indentLevel);
        }
        public static string AsToolsXml(PropertyLineWeight lineWeight, int indentLevel = 0)
        {
            // Special codes such as ByBlock and ByLayer count as values and are written with their
            // negative key; only null or a key of -9 or below is written as unspecified with value
            // 0.
            bool hasValue = lineWeight != null && lineWeight.HasValue;

            string indent = StringUtils.GenerateIndent(indentLevel, 2);

            string strReturn = string.Empty;
            strReturn += indent + @"<LineWeight>" + Environment.NewLine;
            strReturn += indent + @"  <BasicPropInfo>" + Environment.NewLine;
            // The key goes out as a plain integer with valueType="2", e.g. key 25 gives
            // value="25", with no unit conversion.
            strReturn += indent + $@"    <PropValue unspecified=""{(hasValue ? "FALSE" : "TRUE")}"" valueType=""2"" value=""{(hasValue ? lineWeight.Key : 0)}"" />" + Environment.NewLine;
            strReturn += indent + @"  </BasicPropInfo>" + Environment.NewLine;
            strReturn += indent + @"</LineWeight>" + Environment.NewLine;

            return strReturn;
        }

        #endregion properties

        #region save copy

        [XmlIgnore]
        public bool HasErrors { get { return false; } }

        PropertyLineWeight _saveCopy;
        [XmlIgnore]
        public PropertyLineWeight SaveCopy { get { return _saveCopy; } set { _saveCopy = value; } }
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(makeSaveCopy: true);
        }

        #endregion save copy

        #region assign functions

        public PropertyLineWeight Clone(bool makeSaveCopy = false)
        {
            PropertyLineWeight clone = new PropertyLineWeight();

            clone.AssignFrom(this, makeSaveCopy: makeSaveCopy);

            return clone;
        }
        public void AssignFrom(PropertyLineWeight src, bool makeSaveCopy = false)
        {
            // Raising IsAssigning on both objects stops either from drawing while keys are set and
            // images are read, so reading src's images copies what src has cached, null included,
            // instead of drawing new bitmaps.
            IsAssigning = src.IsAssigning = true;

            // Init comes first because setting Key clears the cached images; the image assignments
            // that follow then replace them with the source's.
            this.PropertyLineWeightInit(src.Key);
            this.OriginalImage = src.OriginalImage;
            this.LargeImage = src.LargeImage;
            this.SmallImage = src.SmallImage; // large and small has recalcing so cant use like others
            this.ImageSize = src.ImageSize;
            this.ScaleFact = src.ScaleFact;

            this.ByLayerIndex = src.ByLayerIndex;
            this.ByBlockIndex = src.ByBlockIndex;
            this.ByLineWeightDefaultIndex = src.ByLineWeightDefaultIndex;
            this.ByLineWeightDefaultKey = src.ByLineWeightDefaultKey;

            IsAssigning = src.IsAssigning = false;
        }
        public void AssignFrom(XElement data)
        {
            IsAssigning = true;

            if (data != null)
            {
                XElement basicData = data.Element("BasicPropInfo");
                if (basicData != null)
                {
                    XElement propData = basicData.Element("PropValue");
                    if (propData != null)
                    {
                        // Only the value attribute is read; Convert.ToInt32 throws FormatException
                        // on text that is not an integer, and a missing attribute or element
                        // leaves Key unchanged.
                        XAttribute keyAttrib = propData.Attribute("value");
                        if (keyAttrib != null)
                        {
                            PropertyLineWeightInit(Convert.ToInt32(keyAttrib.Value));
                        }
                    }
                }
            }

            IsAssigning = false;
        }

        [XmlIgnore]
        private bool IsAssigning { get; set; }

        public override string ToString()
        {
            string strValue = string.Empty;
            switch (Key)
            {
                case ByLineWeightDefaultKeyValue: { strValue = "Default"; break; }
                case ByBlockIndexKeyValue: { strValue = "ByBlock"; break; }
                case ByLayerIndexKeyValue: { strValue = "ByLayer"; break; }
                // Key 25 with LineWeightUnit 1 gives "<25>, <0.25 mm (0.010")>, <Metric>" after
                // the type name.
                default:
                    {
                        string strValueAlt = LineWeightUnit == 0 ? $"{LocalizedValueIn} ({LocalizedValueMm})" : $"{LocalizedValueMm} ({LocalizedValueIn})";
                        strValue = $"<{Key}>, <{strValueAlt}>, <{(LineWeightUnit == 0 ? "Inch" : "Metric")}>";
                        break;
                    }
            }

            return base.ToString() + ": " + strValue;
        }

        public bool Compare(PropertyLineWeight second)
        {
            if ((object)second == null) { return false; }

            // Only Key is compared; images, ScaleFact, the unit and the index properties are
            // ignored, and GetHashCode matches this by hashing Key alone.
            if (this.Key != second.Key)
            {
                return false;
            }

            return true;
        }
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            else if (first == null)
            {
                return false;
            }
            else if (second == null)
            {
                return false;
            }

            // Once past the null checks, both arguments must be PropertyLineWeight, or the casts
            // throw.
            return ((PropertyLineWeight)first).Compare((PropertyLineWeight)second);
        }
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is PropertyLineWeight
                && Compare((PropertyLineWeight)second)
                ;
        }
        /// <summary>
        /// Goes through the static Equals, so null == null is true and a null against an instance
        /// is false.
        /// </summary>
        public static bool operator ==(PropertyLineWeight first, PropertyLineWeight second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(PropertyLineWeight first, PropertyLineWeight second)
        {
            return !Equals(first, second);
        }
        public override int GetHashCode()
        {
            return 7 * 3
                ^ this.Key.GetHashCode()
                ;
        }

        #endregion assign functions

    }
}
