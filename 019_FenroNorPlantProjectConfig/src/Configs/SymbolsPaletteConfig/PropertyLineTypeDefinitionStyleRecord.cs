/*
 * Holds one symbol-palette reference, made of a numeric handle and an optional text style, and
 * moves it between XML and memory. It is filled in one of three ways: from a Reference-style
 * XElement through AssignFrom, from a handle and an AutoCAD TextStyleTableRecord, or by copying
 * another record. AsToolsXml writes it back out as a Reference element that wraps the style's own
 * XML. Clone and AssignFrom pass makeSaveCopy on to the style's Clone. MakeSaveCopy keeps such a
 * clone in SaveCopy, which can later be checked through Compare, Equals and the == operators.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    public class PropertyLineTypeDefinitionStyleRecord
    {
        private static log4net.ILog Log { get { return FenroNor.PlantToolLogger.LogHelper.Log(); } }

        [XmlAttribute("handle")]
        public long Handle { get; set; } = long.MinValue;

        #region constructors

        public PropertyLineTypeDefinitionStyleRecord()
            : base()
        {
        }
        public PropertyLineTypeDefinitionStyleRecord(XElement data)
        {
            AssignFrom(data);
        }
        public PropertyLineTypeDefinitionStyleRecord(long handle, TextStyleTableRecord styleTableRecord)
        {
            Handle = handle;
            // StyleItem is only built here; the default constructor leaves it null, which
            // ShouldSerializeStyleItem and AsToolsXml treat as "no style".
            StyleItem = new PropertyTextStyle(styleTableRecord);
        }

        #endregion constructors

        #region properties

        [XmlIgnore]
        public bool HasHandle { get { return Handle >= 0; } }

        public PropertyTextStyle StyleItem { get; set; }
        /// <summary>
        /// XmlSerializer recognises this ShouldSerialize{Name} pattern, so a null StyleItem is left
        /// out of serialized XML instead of being written as an empty element.
        /// </summary>
        public bool ShouldSerializeStyleItem()
        {
            return StyleItem != null;
        }

        public string AsToolsXml(int indentLevel = 0)
        {
            return AsToolsXml(this, indentLevel);
        }
        public static string AsToolsXml(PropertyLineTypeDefinitionStyleRecord lineTypeDefinitionElement, int indentLevel = 0)
        {
            // A null record yields null, not an empty string, so callers concatenating results get
            // nothing for it.
            bool hasValue = lineTypeDefinitionElement != null;

            string strReturn = null;
            if (hasValue)
            {
                string indent = StringUtils.GenerateIndent(indentLevel, 2);

                strReturn = string.Empty;
                strReturn += indent + $"<Reference handle=\"{lineTypeDefinitionElement.Handle}\">" + Environment.NewLine;
                if (lineTypeDefinitionElement.ShouldSerializeStyleItem())
                {
                    // The style's lines are written one indent level deeper than the Reference
                    // tags that enclose them.
                    strReturn += lineTypeDefinitionElement.StyleItem.AsToolsXml(indentLevel + 1);
                }
                strReturn += indent + @"</Reference>" + Environment.NewLine;

            }

            return strReturn;
        }

        #endregion properties

        #region save copy

        [XmlIgnore]
        public bool HasErrors { get { return false; } }

        PropertyLineTypeDefinitionStyleRecord _saveCopy;
        [XmlIgnore]
        public PropertyLineTypeDefinitionStyleRecord SaveCopy { get { return _saveCopy; } set { _saveCopy = value; } }
        public void MakeSaveCopy()
        {
            // The clone taken here is the baseline later edits can be compared against; AssignFrom
            // does not copy SaveCopy, so a clone of this record starts without one.
            SaveCopy = Clone(makeSaveCopy: true);
        }

        #endregion save copy

        #region assign functions

        public PropertyLineTypeDefinitionStyleRecord Clone(bool makeSaveCopy = false)
        {
            PropertyLineTypeDefinitionStyleRecord clone = new PropertyLineTypeDefinitionStyleRecord();

            clone.AssignFrom(this, makeSaveCopy: makeSaveCopy);

            return clone;
        }
        public void AssignFrom(PropertyLineTypeDefinitionStyleRecord src, bool makeSaveCopy = false)
        {
            IsAssigning = src.IsAssigning = true;

            this.Handle = src.Handle;
            // A null style stays null; otherwise the copy gets the style's own Clone, with
            // makeSaveCopy passed down.
            this.StyleItem = src.StyleItem == null ? null : src.StyleItem.Clone(makeSaveCopy);

            IsAssigning = src.IsAssigning = false;
        }
        public void AssignFrom(XElement data)
        {
            IsAssigning = true;

            if (data != null)
            {
                // A null element skips all reading and leaves every field as it was.
                Handle = XmlSerializeUtil.GetLongAttribute(data, "handle", Handle);

                // Only a child named exactly "Textstyle" is used; if it is missing, StyleItem
                // keeps whatever it held before and is not cleared.
                XElement styleData = data.Element("Textstyle");
                if (styleData != null)
                {
                    StyleItem = new PropertyTextStyle(styleData);
                }

            }

            IsAssigning = false;
        }

        [XmlIgnore]
        private bool IsAssigning { get; set; }

        public bool Compare(PropertyLineTypeDefinitionStyleRecord second)
        {
            // The cast to object makes this a plain reference null check instead of a call into
            // the overloaded == operator.
            if ((object)second == null) { return false; }

            if (
                !this.Handle.Equals(second.Handle)
                || this.StyleItem != second.StyleItem
                )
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

            // Once past the null checks, both arguments must be of this type, since the casts
            // throw InvalidCastException otherwise.
            return ((PropertyLineTypeDefinitionStyleRecord)first).Compare((PropertyLineTypeDefinitionStyleRecord)second);
        }
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is PropertyLineTypeDefinitionStyleRecord
                && Compare((PropertyLineTypeDefinitionStyleRecord)second)
                ;
        }
        /// <summary>
        /// Routes through the static Equals, so two nulls are equal and a null against a record is
        /// unequal, without Compare ever being called on null.
        /// </summary>
        public static bool operator ==(PropertyLineTypeDefinitionStyleRecord first, PropertyLineTypeDefinitionStyleRecord second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(PropertyLineTypeDefinitionStyleRecord first, PropertyLineTypeDefinitionStyleRecord second)
        {
            return !Equals(first, second);
        }
        public override int GetHashCode()
        {
            return (7 * 3
                ^ this.Handle.GetHashCode()) * 3
                ^ this.StyleItem?.GetHashCode() ?? 0
                ;
        }

        #endregion assign functions

    }
}
