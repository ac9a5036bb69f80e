/*
 * Describes the shape or text part of a complex linetype element: a handle, offsets, rotation,
 * scale, a shape number and a text string. Unset numbers are marked by sentinels, long.MinValue
 * for the handle and NaN for the doubles, and the ShouldSerialize methods keep those out of
 * XmlSerializer output. AsToolsXml writes a ComplexLinetypeElement block whose attributes and
 * child tags match what AssignFrom(XElement) reads. Clone, AssignFrom and the equality members
 * copy and compare every field by value.
 */
using System;
using System.Xml.Linq;
using System.Xml.Serialization;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig;

/// <summary>
/// This class represent a complex autocad linetype element which is part of
/// the symbol palette linetype configuration in a project config.
/// Linetypes are only needed for the "basic" base palette. The palette stored in the .dwg file.
/// Derived palettes will not have linetypes. We keep the data in the xml though to track the state
/// of the the base palette when something is different, just in case we need to try to rebuild it.
/// </summary>
public class PropertyLineTypeDefinitionComplexElement
{
    #region Log

    private static ILog Log => LogHelper.Log();

    #endregion Log

    #region Properties

    /// <summary>
    /// long.MinValue marks an unset handle; ShouldSerializeHandle tests for exactly that value.
    /// </summary>
    [XmlAttribute("handle")]
    public long Handle { get; set; } = long.MinValue;

    /// <summary>
    /// NaN means "not set" for this double and the ones that follow.
    /// </summary>
    [XmlAttribute("offsetX")]
    public double OffsetX { get; set; } = double.NaN;

    [XmlAttribute("offsetY")]
    public double OffsetY { get; set; } = double.NaN;

    [XmlAttribute("rotation")]
    public double Rotation { get; set; } = double.NaN;

    [XmlAttribute("scaleFactor")]
    public double ScaleFactor { get; set; } = double.NaN;

    #region Constructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="PropertyLineTypeDefinitionComplexElement" /> class.
    /// </summary>
    public PropertyLineTypeDefinitionComplexElement() {}


    /// <summary>
    /// Expects the ComplexLinetypeElement element itself; a null element leaves all sentinels in
    /// place.
    /// </summary>
    public PropertyLineTypeDefinitionComplexElement(XElement data)
    {
        AssignFrom(data);
    }

    #endregion Constructors

    public bool ShouldSerializeHandle()     => Handle != long.MinValue;

    public bool ShouldSerializeOffsetX()    => !double.IsNaN(OffsetX);

    public bool ShouldSerializeOffsetY()    => !double.IsNaN(OffsetY);

    public bool ShouldSerializeRotation()   => !double.IsNaN(Rotation);

    [XmlAttribute("isAbsoluteRotation")]
    public bool IsAbsoluteRotation { get; set; } = false;

    /// <summary>
    /// Only true is written, since false is the property's initial value.
    /// </summary>
    public bool ShouldSerializeIsAbsoluteRotation() => IsAbsoluteRotation == true;

    public bool ShouldSerializeScaleFactor()   => !double.IsNaN(ScaleFactor);

    /// <summary>
    /// A shape number of zero or less counts as no shape for IsShape, the serializer check and
    /// AsToolsXml.
    /// </summary>
    public int ShapeNumber { get; set; }

    [XmlIgnore]
    public bool IsShape => ShapeNumber > 0;

    public bool ShouldSerializeShapeNumber() => IsShape;

    /// <summary>
    /// A null or empty text counts as no text.
    /// </summary>
    public string Text { get; set; }

    [XmlIgnore]
    public bool IsText => !string.IsNullOrEmpty(Text);

    public bool ShouldSerializeText() => IsText;

    public string AsToolsXml(int indentLevel = 0)
    {
        return AsToolsXml(this, indentLevel);
    }

    /// <summary>
    /// Returns null for a null element. Handle, scale, rotation and offsets are always written,
    /// even when unset, so a default element writes NaN for each double and long.MinValue as the
    /// handle. Shape and text tags appear only when IsShape or IsText holds.
    /// </summary>
    public static string AsToolsXml(PropertyLineTypeDefinitionComplexElement lineTypeDefinitionElement, int indentLevel = 0)
    {
        string result = null;

        if (lineTypeDefinitionElement != null)
        {
            string indent = StringUtils.GenerateIndent(indentLevel, 2);
            result  =  string.Empty; // only top level needs the tag name

            // The flag is written as uppercase TRUE or FALSE.
            result += indent + $"<ComplexLinetypeElement handle=\"{lineTypeDefinitionElement.Handle}\" " +
                                                       $"isAbsoluteRotation=\"{(lineTypeDefinitionElement.IsAbsoluteRotation ? "TRUE" : "FALSE") }\" " +
                                                       FormattableString.Invariant($"scaleFactor=\"{lineTypeDefinitionElement.ScaleFactor}\">") + Environment.NewLine;

            result     += indent + FormattableString.Invariant($"  <Rotation>{lineTypeDefinitionElement.Rotation}</Rotation>") + Environment.NewLine;
            result     += indent + FormattableString.Invariant($"  <OffsetX>{lineTypeDefinitionElement.OffsetX}</OffsetX>") + Environment.NewLine;
            result     += indent + FormattableString.Invariant($"  <OffsetY>{lineTypeDefinitionElement.OffsetY}</OffsetY>") + Environment.NewLine;

            // A ShapeNumber of zero or less writes no tag, so reading such a block back leaves
            // ShapeNumber at its prior value.
            if (lineTypeDefinitionElement.IsShape) result += indent + $"  <ShapeNumber>{lineTypeDefinitionElement.ShapeNumber}</ShapeNumber>" + Environment.NewLine;

            // The text is escaped so that markup characters in it keep the XML readable.
            if (lineTypeDefinitionElement.IsText) result += indent + $"  <TextString>{System.Security.SecurityElement.Escape(lineTypeDefinitionElement.Text)}</TextString>" + Environment.NewLine;

            result     += indent + "</ComplexLinetypeElement>" + Environment.NewLine;
        }

        return result;
    }
        
    /// <summary>
    /// Reports no errors for any state.
    /// </summary>
    [XmlIgnore]
    public bool HasErrors => false;

    #endregion Properties

    #region Cloning/Assign/Compare

        /// <summary>
        /// Snapshot from MakeSaveCopy; AssignFrom does not carry it over to the target.
        /// </summary>
        [XmlIgnore]
        public PropertyLineTypeDefinitionComplexElement SaveCopy { get; set; }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// This type has no child objects, so makeSaveCopy has no effect here.
        /// </summary>
        public PropertyLineTypeDefinitionComplexElement Clone(bool makeSaveCopy = false)
        {
            PropertyLineTypeDefinitionComplexElement result = new PropertyLineTypeDefinitionComplexElement();

            result.AssignFrom(this, makeSaveCopy);

            return result;
        }
        /// <summary>
        /// Copies every field from src, which must not be null; Text goes through StringCopy and
        /// the other fields are value types.
        /// </summary>
        public void AssignFrom(PropertyLineTypeDefinitionComplexElement src, bool makeSaveCopy = false)
        {
            IsAssigning        =  src.IsAssigning = true;

            Handle           = src.Handle;
            OffsetX          = src.OffsetX;
            OffsetY          = src.OffsetY;
            Rotation         = src.Rotation;
            IsAbsoluteRotation = src.IsAbsoluteRotation;
            ScaleFactor      = src.ScaleFactor;
            ShapeNumber      = src.ShapeNumber;
            Text             = src.Text.StringCopy();

            IsAssigning        =  src.IsAssigning = false;
        }

        /// <summary>
        /// Reads handle, isAbsoluteRotation and scaleFactor from attributes, and OffsetX, OffsetY,
        /// Rotation, ShapeNumber and TextString from child elements, as AsToolsXml writes them.
        /// Each value falls back to the current one when absent, so a fresh instance keeps its
        /// sentinels for missing parts.
        /// </summary>
        public void AssignFrom(XElement data)
        {
            IsAssigning = true;

            if (data != null)
            {
                Handle         = data.GetLongAttribute("handle", Handle);
                OffsetX        = data.GetDoubleValue("OffsetX",  OffsetX);
                OffsetY        = data.GetDoubleValue("OffsetY",  OffsetY);
                Rotation       = data.GetDoubleValue("Rotation", Rotation);
                IsAbsoluteRotation = data.GetBoolAttribute("isAbsoluteRotation", IsAbsoluteRotation);
                ScaleFactor    = data.GetDoubleAttribute("scaleFactor", ScaleFactor);
                ShapeNumber    = data.GetIntValue("ShapeNumber", ShapeNumber);
                Text           = data.GetStringValue("TextString", Text);
            }

            IsAssigning = false;
        }

        [XmlIgnore]
        private bool IsAssigning { get; set; }

        /// <summary>
        /// The doubles use Equals, so NaN matches NaN and two untouched elements compare equal;
        /// with != a NaN would never match. Text uses ordinal string equality, so null and empty
        /// text are different.
        /// </summary>
        public  bool Compare(PropertyLineTypeDefinitionComplexElement second)
        {
            if( second           == null  ) return false;

            if (Handle         != second.Handle ) return false;
            if (!OffsetX.Equals(second.OffsetX) ) return false;
            if (!OffsetY.Equals(second.OffsetY) ) return false;
            if (!Rotation.Equals(second.Rotation) ) return false;
            if (IsAbsoluteRotation  != second.IsAbsoluteRotation ) return false;
            if (!ScaleFactor.Equals(second.ScaleFactor) ) return false;
            if (ShapeNumber    != second.ShapeNumber ) return false;
            if (Text           != second.Text ) return false;

            return true;
        }
        /// <summary>
        /// Used by the operators. Both null is equal and one null is not; an argument of another
        /// type throws at the cast.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;

            return ((PropertyLineTypeDefinitionComplexElement)first).Compare((PropertyLineTypeDefinitionComplexElement) second);
        }

        /// <summary>
        /// Null or a different type returns false instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            if (!(second is PropertyLineTypeDefinitionComplexElement))
                return false;

            return Compare((PropertyLineTypeDefinitionComplexElement) second);
        }

        /// <summary>
        /// Delegates to the static Equals, whose object-typed null checks do not call this operator
        /// again.
        /// </summary>
        public static bool operator ==(PropertyLineTypeDefinitionComplexElement first, PropertyLineTypeDefinitionComplexElement second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PropertyLineTypeDefinitionComplexElement first, PropertyLineTypeDefinitionComplexElement second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Folds fields as hash * 3 ^ fieldHash from a seed of 7, so after the handle step the hash
        /// is 21 ^ Handle.GetHashCode(). ShapeNumber and Text add 0 when IsShape or IsText is
        /// false, so values that Compare tells apart, such as null and empty Text, share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;

            hash = hash * 3 ^ Handle.GetHashCode();
            hash = hash * 3 ^ OffsetX.GetHashCode();
            hash = hash * 3 ^ OffsetY.GetHashCode();
            hash = hash * 3 ^ Rotation.GetHashCode();
            hash = hash * 3 ^ IsAbsoluteRotation.GetHashCode();
            hash = hash * 3 ^ ScaleFactor.GetHashCode();
            hash = hash * 3 ^ (IsShape ? ShapeNumber.GetHashCode() : 0);
            hash = hash * 3 ^ (IsText  ? Text.GetHashCode() : 0);

            return hash;
        }

        #endregion Cloning/Assign/Compare
    }
