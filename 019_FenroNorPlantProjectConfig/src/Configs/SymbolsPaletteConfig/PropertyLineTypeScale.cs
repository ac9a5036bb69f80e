/*
 * Holds a linetype scale for a symbol-palette item and converts it to and from the
 * LinetypeScale/BasicPropInfo/PropValue XML shape. A Scale of -1.0 or less means unset: HasValue
 * is false and AsToolsXml then writes an unspecified value of 0. Values come in through the
 * constructors, through AssignFrom from an XElement or from another instance, and through Clone.
 * MakeSaveCopy keeps a clone in SaveCopy so later edits can be compared through Compare, Equals
 * and the == operators, all of which look at Scale only.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using System.Xml.Linq;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    public class PropertyLineTypeScale
    {
        private static log4net.ILog Log { get { return FenroNor.PlantToolLogger.LogHelper.Log(); } }

        [XmlAttribute("scale")]
        public double Scale { get; set; } = -1.0;

        #region constructors

        public PropertyLineTypeScale()
            : base()
        {
        }
        public PropertyLineTypeScale(XElement data)
        {
            AssignFrom(data);
        }
        /// <summary>
        /// The scale is stored as given; passing -1.0 or lower makes the new object unset.
        /// </summary>
        public PropertyLineTypeScale(double scale)
        {
            Scale = scale;
        }

        #endregion constructors

        #region properties

        [XmlIgnore]
        public bool HasValue { get { return Scale > -1.0; } }

        public string AsToolsXml(int indentLevel = 0)
        {
            return AsToolsXml(this, indentLevel);
        }
        public static string AsToolsXml(PropertyLineTypeScale lineTypeScale, int indentLevel = 0)
        {
            // A null object and an unset Scale both produce the unspecified form, so the element
            // is written in every case.
            bool hasValue = lineTypeScale != null && lineTypeScale.HasValue;

            string indent = StringUtils.GenerateIndent(indentLevel, 2);

            string strReturn = string.Empty;
            strReturn += indent + @"<LinetypeScale>" + Environment.NewLine;
            // For Scale 2.5 the PropValue line reads unspecified="FALSE" valueType="3"
            // value="2.5"; for Scale -1.0 it reads unspecified="TRUE" value="0".
            strReturn += indent + @"  <BasicPropInfo>" + Environment.NewLine;
            // The double is formatted with the invariant culture, so a period decimal separator
            // is always used.
            strReturn += indent + $@"    <PropValue unspecified=""{(hasValue ? "FALSE" : "TRUE")}"" valueType=""3"" value=""{(hasValue ? lineTypeScale.Scale : 0.0).ToString(CultureInfo.InvariantCulture)}"" />" + Environment.NewLine;
            strReturn += indent + @"  </BasicPropInfo>" + Environment.NewLine;
            strReturn += indent + @"</LinetypeScale>" + Environment.NewLine;

            return strReturn;
        }

        #endregion properties

        #region save copy

        [XmlIgnore]
        public bool HasErrors { get { return false; } }

        PropertyLineTypeScale _saveCopy;
        [XmlIgnore]
        public PropertyLineTypeScale SaveCopy { get { return _saveCopy; } set { _saveCopy = value; } }
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(makeSaveCopy: true);
        }

        #endregion save copy

        #region assign functions

        public PropertyLineTypeScale Clone(bool makeSaveCopy = false)
        {
            PropertyLineTypeScale clone = new PropertyLineTypeScale();

            clone.AssignFrom(this, makeSaveCopy: makeSaveCopy);

            return clone;
        }
        public void AssignFrom(PropertyLineTypeScale src, bool makeSaveCopy = false)
        {
            // Only Scale is copied; makeSaveCopy has no effect here, and the target's SaveCopy is
            // left as it was.
            this.Scale = src.Scale;
        }
        public void AssignFrom(XElement data)
        {
            // Expects the element that contains BasicPropInfo, not PropValue itself; a null
            // element or a missing child leaves Scale unchanged.
            if (data != null)
            {
                XElement basicData = data.Element("BasicPropInfo");
                if (basicData != null)
                {
                    XElement propData = basicData.Element("PropValue");
                    if (propData != null)
                    {
                        Scale = XmlSerializeUtil.GetDoubleAttribute(propData, "value", Scale);
                    }
                }
            }
        }

        public override string ToString()
        {
            // Uses the current culture, unlike AsToolsXml, so the decimal separator here may be a
            // comma.
            return $"{base.ToString()}: <{Scale.ToString()}>";
        }

        public bool Compare(PropertyLineTypeScale second)
        {
            if ((object)second == null) { return false; }

            // This is an exact double comparison: 0.1 + 0.2 and 0.3 count as different, and a NaN
            // scale never equals anything, itself included.
            if (this.Scale != second.Scale)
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

            // Once past the null checks, both arguments must be PropertyLineTypeScale, or the
            // casts throw.
            return ((PropertyLineTypeScale)first).Compare((PropertyLineTypeScale)second);
        }
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is PropertyLineTypeScale
                && Compare((PropertyLineTypeScale)second)
                ;
        }
        public static bool operator ==(PropertyLineTypeScale first, PropertyLineTypeScale second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(PropertyLineTypeScale first, PropertyLineTypeScale second)
        {
            return !Equals(first, second);
        }
        public override int GetHashCode()
        {
            // The hash depends only on Scale, matching Compare, so equal objects hash alike.
            return 7 * 3
                ^ this.Scale.GetHashCode()
                ;
        }

        #endregion assign functions

    }
}
