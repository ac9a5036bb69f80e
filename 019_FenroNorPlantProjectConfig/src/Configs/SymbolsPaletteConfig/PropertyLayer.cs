/*
 * Holds the settings of one drawing layer so they can be stored as XML and moved between a
 * drawing, a configuration and a tool palette: name, description, visibility, lock and plot flags,
 * color, linetype, line weight and transparency. Instances are built from a LayerTableRecord, from
 * a name, or from palette XML through AssignFrom(XElement). AsToolsXml writes the same
 * Layer/BasicPropInfo/CreateInfo layout back out and hands the nested Linetype and Color elements
 * to those types. The XmlAttribute properties and the ShouldSerialize methods make XmlSerializer
 * write only values that differ from the static defaults. Clone, AssignFrom and MakeSaveCopy
 * deep-copy the component objects, and Compare backs Equals, the == and != operators and
 * GetHashCode.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using System.Xml.Linq;

using log4net;

using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;


namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
  #region class PropertyLayer

  /// <summary>
  /// The PropertyLayer implements the interface IPropertyLayer.
  /// 
  /// PropertyLayer is a Plant-Tool wrapper class of the AutoCAD LayerTableRecord class.
  /// The class is intended to specify (speak: store in AcPlantConfig-XML) the properties 
  /// of layers used in tool user's AutoCAD drawings.
  /// e.q. by executing the configurators "Use Layer Standards" or "Standard Plant 3D"
  /// </summary>
  public class PropertyLayer : IPropertyLayer
  {
    #region init defaults

    /// <summary>
    /// These defaults seed the property initializers below and are also what the ShouldSerialize
    /// methods compare against, so a flag equal to its default is left out of the XML; changing one
    /// changes both the initial state and what gets written.
    /// </summary>
    private static bool _defaultIsOff = false;
    private static bool _defaultIsFrozen = false;
    private static bool _defaultIsLocked = false;
    private static bool _defaultIsPlottable = true;

    private static bool _defaultNewViewportFreeze = false;
    /// <summary>
    /// _defaultColor and _defaultLineType are single static instances handed to every new layer
    /// through the initializers, so a fresh layer's Color and LineType refer to these same objects
    /// until they are replaced.
    /// </summary>
    private static PropertyColor _defaultColor = new PropertyColor(255, 255, 255);
    private PropertyLayer _saveCopy;
    private static PropertyLineType _defaultLineType = new PropertyLineType("Continuous", false);

    #endregion init defaults

    #region log4net

    private static ILog Log
    {
      get { return LogHelper.Log(); }
    }

    #endregion log4net

    #region Object Identifier Properties

    [XmlAttribute("isOff")]
    public bool IsOff { get; set; } = _defaultIsOff;

    [XmlAttribute("isFrozen")]
    public bool IsFrozen { get; set; } = _defaultIsFrozen;

    [XmlAttribute("isLocked")]
    public bool IsLocked { get; set; } = _defaultIsLocked;

    [XmlAttribute("isPlottable")]
    public bool IsPlottable { get; set; } = _defaultIsPlottable;

    [XmlAttribute("newViewportFreeze")]
    public bool NewViewportFreeze { get; set; } = _defaultNewViewportFreeze;

    public PropertyColor Color { get; set; } = _defaultColor;

    public PropertyLineType LineType { get; set; } = _defaultLineType;

    /// <summary>
    /// _defaultLineWeight is a property that builds a new instance on every read, so each layer
    /// gets its own default line weight object.
    /// </summary>
    public PropertyLineWeight LineWeight { get; set; } = _defaultLineWeight;


    #endregion Object Identifier Properties

    #region Constructor

    public PropertyLayer() { }

    public PropertyLayer(XElement data)
    {
      AssignFrom(data);
    }

    public PropertyLayer(string name)
    {
      PropertyLayerInit(name);
    }

    /// <summary>
    /// With a null record nothing is assigned: Name, Description and Transparency stay null and the
    /// other properties keep their defaults, so HasValue is false.
    /// </summary>
    public PropertyLayer(LayerTableRecord ltr)
    {
      if (ltr != null)
      {
        this.Name = ltr.Name;
        this.Description = ltr.Description;
        this.IsOff = ltr.IsOff;
        this.IsFrozen = ltr.IsFrozen;
        this.IsLocked = ltr.IsLocked;
        this.IsPlottable = ltr.IsPlottable;
        this.Color = new PropertyColor(ltr.Color.ColorValue);
        this.LineType = LineTypeDefinition.GetLineTypeDefinition(ltr.LinetypeObjectId);
        this.LineWeight = new PropertyLineWeight((int)ltr.LineWeight);
        this.Transparency = new PropertyTransparency(ltr.Transparency, true);
        this.NewViewportFreeze = ltr.ViewportVisibilityDefault;
      }
    }


    #endregion Constructor

    #region Load Configuration from Json-, Xml-Stream or File

    public void PropertyLayerInit(string name, bool isOther = false)
    {
      Name = name;
    }

    #endregion constructor

    #region Object Methods

    #region PropertyLayer Identifier Properties

    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("description")]
    public string Description { get; set; }

    /// <summary>
    /// XmlSerializer calls ShouldSerializeX to decide whether to write property X; a null or empty
    /// Description is omitted, and each flag below is written only when it differs from its
    /// default, e.g. IsPlottable=false writes isPlottable while true writes nothing.
    /// </summary>
    public bool ShouldSerializeDescription()
    {
      return !(string.IsNullOrEmpty(Description));
    }

    public bool ShouldSerializeIsOff()
    {
      return !(IsOff == _defaultIsOff);
    }

    public bool ShouldSerializeIsFrozen()
    {
      return !(IsFrozen == _defaultIsFrozen);
    }

    public bool ShouldSerializeIsLocked()
    {
      return !(IsLocked == _defaultIsLocked);
    }

    public bool ShouldSerializeIsPlottable()
    {
      return !(IsPlottable == _defaultIsPlottable);
    }

    public bool ShouldSerializeNewViewportFreeze()
    {
      return !(NewViewportFreeze == _defaultNewViewportFreeze);
    }

    /// <summary>
    /// The component comparisons use PropertyColor's and PropertyLineType's own != operators
    /// against the shared default instances.
    /// </summary>
    public bool ShouldSerializeColor()
    {
      return this.Color != null && this.Color != _defaultColor;
    }

    public bool ShouldSerializeLineType()
    {
      return this.LineType != null && this.LineType != _defaultLineType;
    }


    static PropertyLineWeight _defaultLineWeight
    {
      get { return new PropertyLineWeight(-3); }
    }

    public bool ShouldSerializeLineWeight()
    {
      return this.LineWeight != null && this.LineWeight != _defaultLineWeight;
    }

    public PropertyTransparency Transparency { get; set; }

    /// <summary>
    /// Transparency has no default to compare with; it is written only when it is set and reports
    /// HasValue.
    /// </summary>
    public bool ShouldSerializeTransparency()
    {
      return this.Transparency != null && this.Transparency.HasValue;
    }

    [XmlIgnore]
    public string LocalizedName
    {

      get
      {
        return Name;
      }
    }
    #endregion PropertyLayer Identifier Properties


    #region Methods

    /// <summary>
    /// A layer counts as specified only when Name contains a non-whitespace character; AsToolsXml
    /// uses this to choose between an unspecified and a named PropValue.
    /// </summary>
    [XmlIgnore]
    public bool HasValue
    {
      get
      {
        return !(string.IsNullOrWhiteSpace(Name));
      }
    }

    /// <summary>
    /// This builds tool-palette XML by string concatenation. Name values are XML-escaped before
    /// they are inserted.
    /// </summary>
    public string AsToolsXml(int indentLevel = 0)
    {
      return AsToolsXml(this, indentLevel);
    }

    /// <summary>
    /// A null or unnamed layer produces only a BasicPropInfo with unspecified=TRUE and value 0.
    /// Names pass through SecurityElement.Escape, so "A&amp;B" is written as A&amp;amp;B. The
    /// CreateInfo block is added only for named layers other than "0", so layer "0" emits just its
    /// name.
    /// </summary>
    public static string AsToolsXml(PropertyLayer layer, int indentLevel = 0)
    {
      bool hasValue = layer != null && layer.HasValue;
      string indent = StringUtils.GenerateIndent(indentLevel);

      string xml_string = string.Empty;

      xml_string += indent + "<Layer>" + Environment.NewLine;
      xml_string += indent + "  <BasicPropInfo>" + Environment.NewLine;
      if (hasValue)
      {
        xml_string += indent + $"    <PropValue unspecified=\"FALSE\" valueType=\"1\" value=\"{System.Security.SecurityElement.Escape(layer.Name)}\" />" + Environment.NewLine;
      }
      else
      {
        xml_string += indent + "    <PropValue unspecified=\"TRUE\" valueType=\"1\" value=\"0\" />" + Environment.NewLine;
      }
      xml_string += indent + "  </BasicPropInfo>" + Environment.NewLine;
      if (hasValue && !"0".Equals(layer.Name))
      {
        xml_string += indent + "  <CreateInfo>" + Environment.NewLine;
        // isNotPlotted is the inverse of IsPlottable, the same sense AssignFrom(XElement) reads
        // back. LineWeight.Key is read here, so a named layer needs a non-null LineWeight.
        xml_string += indent + $"    <LayerTableRecord isNotPlotted=\"{(layer.IsPlottable ? "FALSE" : "TRUE")}\" lineWeight=\"{layer.LineWeight.Key}\">" + Environment.NewLine;
        xml_string += indent + "      <SymbolTableNameRecord>" + System.Security.SecurityElement.Escape(layer.Name) + "</SymbolTableNameRecord>" + Environment.NewLine;
        if (layer.LineType != null && layer.LineType.HasValue)
        {
          // Nested elements are written at a fixed indent level of 3 and are skipped when null or
          // without a value.
          xml_string += layer.LineType.AsToolsXml(3);
        }
        if (layer.Color != null && layer.Color.HasValue)
        {
          xml_string += layer.Color.AsToolsXml(3);
        }
        xml_string += indent + "    </LayerTableRecord>" + Environment.NewLine;
        xml_string += indent + "  </CreateInfo>" + Environment.NewLine;
      }
      xml_string += indent + "</Layer>" + Environment.NewLine;

      return xml_string;
    }

    #endregion Methods

    #region PropertyLayer Identifier Properties

    [XmlIgnore]
    public bool HasErrors
    {
      get { return false; }
    }

    [XmlIgnore]
    public PropertyLayer SaveCopy
    {
      get
      {
        return _saveCopy;
      }

      set
      {
        _saveCopy = value;
      }
    }

    #endregion PropertyLayer Identifier Properties

    #region IClone

    /// <summary>
    /// Store a deep copy of this instance as SaveCopy.
    /// </summary>
    public void MakeSaveCopy()
    {
      // The true flag is passed on to the component clones, so Color, LineType, LineWeight and
      // Transparency are also cloned with makeSaveCopy set.
      SaveCopy = Clone(true);
    }

    /// <summary>
    /// A fresh default instance is filled through AssignFrom(PropertyLayer); SaveCopy is not among
    /// the copied members, so the clone starts without one.
    /// </summary>
    public PropertyLayer Clone(bool makeSaveCopy = false)
    {
      var clone = new PropertyLayer();
      clone.AssignFrom(this, makeSaveCopy);
      return clone;
    }

    /// <summary>
    /// Assign PropertyLayer src (Source Instance) to this instance.
    /// 
    /// A "Assign*"-Method should always be implemented by instance-Methods 
    /// deep-copying all the instance's properties.
    /// </summary>
    /// <param name="src">The PropertyLayer Instance to be copied.</param>

    public void AssignFrom(PropertyLayer src, bool makeSaveCopy = false)
    {
      // src must not be null, because its first member access here would throw.
      this.IsAssigning = src.IsAssigning = true;

      #region Object Identifier Properties

      this.PropertyLayerInit(src.Name);
      this.Description = src.Description.StringCopy();
      this.IsOff = src.IsOff;
      this.IsFrozen = src.IsFrozen;
      this.IsLocked = src.IsLocked;
      this.IsPlottable = src.IsPlottable;
      this.NewViewportFreeze = src.NewViewportFreeze;

      // Components are cloned rather than shared, so later edits to this instance do not reach
      // src; a null component stays null.
      this.Color = src.Color != null ? src.Color.Clone(makeSaveCopy) : null;
      this.LineType = src.LineType != null ? src.LineType.Clone(makeSaveCopy) : null;
      this.LineWeight = src.LineWeight != null ? src.LineWeight.Clone(makeSaveCopy) : null;
      this.Transparency = src.Transparency != null ? src.Transparency.Clone(makeSaveCopy) : null;

      #endregion Object Identifier Properties

      this.IsAssigning = src.IsAssigning = false;
    }

    /// <summary>
    /// Implementation of IAssign interface
    /// Assigns XML-Data to the instance
    /// </summary>
    /// <param name="data"></param>
    public void AssignFrom(XElement data)
    {
      // Reads the layout AsToolsXml writes. A missing element leaves its properties untouched, so
      // a bare <Layer/> changes nothing. Description and the off, frozen, locked and viewport
      // flags are not read from this XML.
      this.IsAssigning = true;
      if (data != null)
      {
        var bpi_xml = data.Element("BasicPropInfo");
        if (bpi_xml != null)
        {
          var prop_xml = bpi_xml.Element("PropValue");
          if (prop_xml != null)
          {
            Name = XmlSerializeUtil.GetStringAttribute(prop_xml, "value", Name);
          }
        }

        var ci_xml = data.Element("CreateInfo");
        if (ci_xml != null)
        {
          var ltr_xml = ci_xml.Element("LayerTableRecord");
          if (ltr_xml != null)
          {
            // When CreateInfo is present, its SymbolTableNameRecord text takes precedence over the
            // PropValue name read above.
            Name = XmlSerializeUtil.GetStringValue(ltr_xml, "SymbolTableNameRecord", Name);
            IsPlottable = !(XmlSerializeUtil.GetBoolAttribute(ltr_xml, "isNotPlotted", IsPlottable));

            var linetype_xml = ltr_xml.Element("Linetype");
            if (linetype_xml != null)
            {
              LineType = new PropertyLineType(linetype_xml);
            }

            var color_xml = ltr_xml.Element("Color");
            if (color_xml != null)
            {
              Color = new PropertyColor(color_xml);
            }

            // -1 is the fallback for a missing attribute, and only values of 0 or more replace
            // LineWeight: lineWeight="25" gives new PropertyLineWeight(25), while a negative
            // stored key keeps the current LineWeight.
            int lw = XmlSerializeUtil.GetIntAttribute(ltr_xml, "lineWeight", -1);
            if (lw > -1)
            {
              LineWeight = new PropertyLineWeight(lw);
            }

          }
        }

      }
      this.IsAssigning = false;
    }


    #endregion

    #endregion Methods

    #region PropertyLayer Identifier Properties

    [XmlIgnore]
    private bool IsAssigning { get; set; } = false;

    #endregion

    #region Override Methods

    public override string ToString()
    {
      return base.ToString() + ": <" + Name + ">";
    }

    #endregion Override Methods

    #region IComparable

    /// <summary>
    /// Checks every stored property, with components compared by their own operators. The cast to
    /// object in the null test keeps it from re-entering this class's operator ==.
    /// </summary>
    public bool Compare(PropertyLayer second)
    {
      if ((object)second == null)
      {
        return false;
      }
      else
      {
        // PropertyLayer Identifier Properties
        if (this.Name != second.Name ||
          this.Description != second.Description ||
          this.IsOff != second.IsOff ||
          this.IsFrozen != second.IsFrozen ||
          this.IsLocked != second.IsLocked ||
          this.IsPlottable != second.IsPlottable ||
          this.NewViewportFreeze != second.NewViewportFreeze ||
          this.Color != second.Color ||
          this.LineType != second.LineType ||
          this.LineWeight != second.LineWeight ||
          this.Transparency != second.Transparency)
        {
          return false;
        }

        return true;
      }
    }

    /// <summary>
    /// This static Equals hides object.Equals(object, object) and backs both operators. Its null
    /// tests run on object-typed values, so they are reference checks and cannot recurse. Non-null
    /// arguments must both be PropertyLayer instances, or the casts throw InvalidCastException.
    /// </summary>
    public static bool Equals(object first, object second)
    {
      if (first == null && second == null) return true;
      if (first == null || second == null) return false;

      return ((PropertyLayer)first).Compare((PropertyLayer)second);
    }

    public override bool Equals(object second)
    {
      if (second == null) return false;
      if (!(second is PropertyLayer)) return false;

      return Compare((PropertyLayer)second);
    }

    public static bool operator ==(PropertyLayer first, PropertyLayer second)
    {
      return Equals(first, second);
    }

    public static bool operator !=(PropertyLayer first, PropertyLayer second)
    {
      return !Equals(first, second);
    }

    /// <summary>
    /// Mixes the same properties that Compare checks, XOR-ing each into the running value and
    /// multiplying by 3. The unchecked block makes overflow wrap instead of throwing.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        // Suitable nullity checks etc, of course :)
        int hash = 7 * 3;
        hash = ((hash ^ Name?.GetHashCode()) ?? 0) * 3;
        hash = ((hash ^ Description?.GetHashCode()) ?? 0) * 3;
        hash = (hash ^ IsOff.GetHashCode()) * 3;
        hash = (hash ^ IsFrozen.GetHashCode()) * 3;
        hash = (hash ^ IsLocked.GetHashCode()) * 3;
        hash = (hash ^ IsPlottable.GetHashCode()) * 3;
        hash = (hash ^ NewViewportFreeze.GetHashCode()) * 3;
        hash = ((hash ^ Color?.GetHashCode()) ?? 0) * 3;
        hash = ((hash ^ LineType?.GetHashCode()) ?? 0) * 3;
        hash = ((hash ^ LineWeight?.GetHashCode()) ?? 0) * 3;
        return (hash ^ Transparency?.GetHashCode()) ?? 0;
      }
    }


    #endregion IComparable


  }
  #endregion class PropertyLayer
}
