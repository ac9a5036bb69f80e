using System;
using System.Xml.Linq;
using System.Xml.Serialization;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig;

/// <summary>
/// This class represents the configuration for an autocad linetype element which is part of
/// the symbol palette linetype configuration in a project config.
/// Linetypes are only needed for the "basic" base palette. The palette stored in the .dwg file.
/// Derived palettes will not have linetypes. We keep the data in the xml though to track the state
/// of the the base palette when something is different, just in case we need to try to rebuild it.
/// </summary>
public class PropertyLineTypeDefinitionElement
{
    #region Log
    private static ILog Log => LogHelper.Log();

    #endregion Log

    #region Properties

    /// <summary>
    ///   Gets or sets the dash.
    /// </summary>
    /// <value>
    ///   The dash.
    /// </value>
    [XmlAttribute("dash")]
    public double Dash { get; set; } = double.NaN;
        
    /// <summary>
    ///   Gets or sets the space.
    /// </summary>
    /// <value>
    ///   The space.
    /// </value>
    [XmlAttribute("space")]
    public double Space { get; set; } = double.NaN;

    #region Constructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="PropertyLineTypeDefinitionElement" /> class.
    /// </summary>
    public PropertyLineTypeDefinitionElement() {}


    public PropertyLineTypeDefinitionElement(XElement data)
    {
        AssignFrom(data);
    }

    #endregion Constructors

    [XmlIgnore]
    public bool IsDash => !double.IsNaN(Dash);

    public bool ShouldSerializeDash()       => !double.IsNaN(Dash);

    [XmlIgnore]
    public bool IsSpace => !double.IsNaN(Space);

    public bool ShouldSerializeSpace()      => !double.IsNaN(Space);

    [XmlAttribute("dot")]
    public bool Dot { get; set; } = false;

    [XmlIgnore]
    public bool IsDot => Dot == true;

    public bool ShouldSerializeDot() => Dot == true;

    public PropertyLineTypeDefinitionComplexElement ComplexLineTypeElement { get; set; }

    [XmlIgnore]
    public bool IsComplex => ComplexLineTypeElement != null;

     public string AsToolsXml(int indentLevel = 0)
    {
        return AsToolsXml(this, indentLevel);
    }

    /// <summary>
    /// Only the parts that are set are written, so an element can hold any mix of dash, space, dot
    /// and complex part.
    /// </summary>
    public static string AsToolsXml(PropertyLineTypeDefinitionElement lineTypeDefinitionElement, int indentLevel = 0)
    {
        string result = null;

        if (lineTypeDefinitionElement != null)
        {
            string indent = StringUtils.GenerateIndent(indentLevel, 2);
            result  =  string.Empty; // only top level needs the tag name

            result += indent + "<LinetypeElement>" + Environment.NewLine;
 
            if ( lineTypeDefinitionElement.IsDash  ) result  += indent + FormattableString.Invariant($"  <Dash>{lineTypeDefinitionElement.Dash}</Dash>") + Environment.NewLine;
            if ( lineTypeDefinitionElement.IsSpace ) result  += indent + FormattableString.Invariant($"  <Space>{lineTypeDefinitionElement.Space}</Space>") + Environment.NewLine;
            if ( lineTypeDefinitionElement.IsDot   ) result  += indent + $"  <Dot />" + Environment.NewLine;
            if ( lineTypeDefinitionElement.ComplexLineTypeElement != null )
            {
                // The complex part is indented one level deeper, because it does not have its own
                // collection wrapper tag.
                result += lineTypeDefinitionElement.ComplexLineTypeElement.AsToolsXml(indentLevel + 1);
            }

            result     += indent + "</LinetypeElement>" + Environment.NewLine;
        }

        return result;
    }
        
    [XmlIgnore]
    public bool HasErrors => false;

    #endregion Properties

    #region Cloning/Assign/Compare

        [XmlIgnore]
        public PropertyLineTypeDefinitionElement SaveCopy { get; set; }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public PropertyLineTypeDefinitionElement Clone(bool makeSaveCopy = false)
        {
            PropertyLineTypeDefinitionElement result = new PropertyLineTypeDefinitionElement();

            result.AssignFrom(this, makeSaveCopy);

            return result;
        }
        public void AssignFrom(PropertyLineTypeDefinitionElement src, bool makeSaveCopy = false)
        {
            IsAssigning        =  src.IsAssigning = true;
            Dash               = src.Dash;
            Space              = src.Space;
            Dot                = src.Dot;
            // The complex part is copied into a separate object, so changes to it in src do not
            // show in the copy.
            ComplexLineTypeElement = src.ComplexLineTypeElement?.Clone(makeSaveCopy);
            IsAssigning        =  src.IsAssigning = false;
        }

        public void AssignFrom(XElement data)
        {
            IsAssigning = true;

            if (data != null)
            {
                Dash = data.GetDoubleValue("Dash", Dash);
                Space = data.GetDoubleValue("Space", Space);

                // Dot is set only by the presence of an empty element, and this code never resets
                // it to false. A Dot value that is already true stays true even when the XML has
                // no Dot element.
                XElement e = data.Element("Dot");
                if (e != null)
                    Dot = true;

                XElement complexLinetypeElement = data.Element("ComplexLinetypeElement");
                if (complexLinetypeElement != null)
                {
                    ComplexLineTypeElement = new PropertyLineTypeDefinitionComplexElement(complexLinetypeElement);
                }
            }

            IsAssigning = false;
        }

        [XmlIgnore]
        private bool IsAssigning { get; set; }

        public  bool Compare(PropertyLineTypeDefinitionElement second)
        {
            if( second           == null  ) return false;

            if (!Dash.Equals( second.Dash) ) return false;
            if (!Space.Equals( second.Space) ) return false;
            if (Dot           != second.Dot ) return false;
            // This uses the complex element's overloaded != operator, so two separate objects with
            // the same values count as equal.
            if (ComplexLineTypeElement != second.ComplexLineTypeElement) return false;

            return true;
        }
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;

            return ((PropertyLineTypeDefinitionElement)first).Compare((PropertyLineTypeDefinitionElement) second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            if (!(second is PropertyLineTypeDefinitionElement))
                return false;

            return Compare((PropertyLineTypeDefinitionElement) second);
        }

        public static bool operator ==(PropertyLineTypeDefinitionElement first, PropertyLineTypeDefinitionElement second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PropertyLineTypeDefinitionElement first, PropertyLineTypeDefinitionElement second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            int hash = 7;

             // Dash and Space hash to 0 when NaN, which keeps the hash consistent with Equals,
             // since Equals treats NaN as equal to NaN.
             hash = hash * 3 ^ (IsDash  ? Dash.GetHashCode()  : 0);
             hash = hash * 3 ^ (IsSpace ? Space.GetHashCode() : 0);
             hash = hash * 3 ^ (IsDot   ? Dot.GetHashCode() : 0);
             hash = hash * 3 ^ (ComplexLineTypeElement != null ? ComplexLineTypeElement.GetHashCode() : 0);

            return hash;
        }

        #endregion Cloning/Assign/Compare
    }
