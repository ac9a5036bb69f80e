/*
 * Describes one linetype, by name and an optional definition (CreateInfo), for configuration XML
 * and tool-palette XML, and supplies preview images for lists. Previews are drawn lazily from the
 * linetype's ObjectId through LineTypeDefinition, recolored by ApplyTransparent and cached.
 * ByBlock, ByLayer and "other" entries get fixed resource images instead. The private IsAssigning
 * flag is raised during both AssignFrom overloads and stops the image getters from rendering while
 * data is copied or loaded. AssignFrom(XElement) reads the Linetype layout that AsToolsXml writes,
 * and equality and hashing depend only on Name and CreateInfo.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

using log4net;
using System.Xml.Linq;

using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

using Autodesk.AutoCAD.DatabaseServices;


namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
  #region class PropertyLineType

  /// <summary>
  /// The PropertyLineType implements the interface IPropertyLineType.
  /// 
  /// PropertyLineType is a Plant-Tool wrapper class of the AutoCAD LinetypeTableRecord class.
  /// The class is intended to specify (speak: store in AcPlantConfig-XML) the properties of a linetype used
  /// e.q. as LineType property of PropertyLayer
  /// </summary>
  public class PropertyLineType : IPropertyLineType
  {
    #region Properties

    /// <summary>
    /// ScaleFact is not serialized; it is carried only by AssignFrom(PropertyLineType).
    /// </summary>
    [XmlIgnore]
    public int ScaleFact { get; set; } = 1;

    #endregion properties

    #region log4net

    private static ILog Log
    {
      get { return LogHelper.Log(); }
    }

    #endregion log4net

    #region Constructor

    public PropertyLineType() { }

    public PropertyLineType(XElement data)
    {
      AssignFrom(data);
    }

    /// <summary>
    /// Delegates with ObjectId.Null, so the lazy image getters cannot render a preview for such an
    /// instance unless an image is assigned.
    /// </summary>
    public PropertyLineType(string name, bool isOther = false)
      : this(name, ObjectId.Null, isOther)
    {
    }

    public PropertyLineType(string name, ObjectId id, bool isOther = false)
    {
      this.PropertyLineTypeInit(name, id, isOther);
    }

    /// <summary>
    /// An invalid id, or one with no definition, leaves every property at its default and Name
    /// null.
    /// </summary>
    public PropertyLineType(ObjectId lineTypeId)
    {
      if (lineTypeId.IsValid)
      {
        var ltd = LineTypeDefinition.GetLineTypeDefinition(lineTypeId);
        if (ltd != null)
        {
          AssignFrom(ltd);
        }
      }
    }

    #endregion Constructor

    #region Load Configuration from Json-, Xml-Stream or File

    /// <summary>
    /// Sets identity and picks preset images. The settings image is used for isOther entries, and
    /// the ByBlock or ByLayer images override it when the name matches exactly.
    /// </summary>
    public void PropertyLineTypeInit(string name, ObjectId id, bool isOther = false)
    {
      Name = name;
      ObjectId = id;
      IsOther = isOther;
      if (isOther)
      {
        this.SmallImage = PlantToolsResources.SettingsImage;
        this.LargeImage = PlantToolsResources.SettingsImage;
        this.OriginalImage = PlantToolsResources.SettingsImage;
      }
      // A null name matches neither. The check is case-sensitive, whereas
      // LocalizedName ignores case.
      if (string.Equals(name, "ByBlock", StringComparison.InvariantCulture))
      {
        this.SmallImage = PlantToolsResources.ByBlock;
        this.LargeImage = PlantToolsResources.ByBlock;
        this.OriginalImage = PlantToolsResources.ByBlock;
      }
      else if (string.Equals(name, "ByLayer", StringComparison.InvariantCulture))
      {
        this.SmallImage = PlantToolsResources.ByLayer;
        this.LargeImage = PlantToolsResources.ByLayer;
        this.OriginalImage = PlantToolsResources.ByLayer;
      }
    }

    #endregion constructor

    #region Object Methods

    #region PropertyLineType Identifier Properties

    [XmlAttribute("name")]
    public string Name { get; set; }

    /// <summary>
    /// The getter copies Name into the definition on every read, so the nested definition carries
    /// this linetype's current name whenever it is serialized, cloned or written by AsToolsXml.
    /// </summary>
    public PropertyLineTypeDefinition CreateInfo
    {
      get 
      {
        if (_createInfo != null)
        {
          _createInfo.Name = Name;
        }
        return _createInfo;
      }
      set
      {
        _createInfo = value;
      }
    }

    #endregion LineType Identifier Properties


    #region Properties

    private System.Drawing.Image _smallImage;

    private System.Drawing.Image _largeImage;

    private PropertyLineTypeDefinition _createInfo;

    private PropertyLineType _saveCopy;

    #endregion Properties

    #region Methods

    [XmlIgnore]
    public ObjectId ObjectId { get; set; }

    [XmlIgnore]
    public bool IsOther { get; set; }

    [XmlIgnore]
    public Size ImageSize { get; set; }

    [XmlIgnore]
    public int ImageListIndex { get; set; }

    /// <summary>
    /// Rendered on first read when not assigning: the linetype behind ObjectId is drawn at
    /// SmallImageCollectionSize (30 x 14) and made transparent. An invalid ObjectId leaves the
    /// cache null, so the next read tries again. During AssignFrom a read returns only the cached
    /// value.
    /// </summary>
    [XmlIgnore]
    public System.Drawing.Image SmallImage
    {
      get
      {
        if (!IsAssigning && _smallImage == null)
        {
          Bitmap tobeReturned = null;
          if (ObjectId.IsValid)
          {
            var iPtrS = LineTypeDefinition.DrawLineType(ObjectId, SmallImageCollectionSize.Width, SmallImageCollectionSize.Height);
            tobeReturned = ApplyTransparent(iPtrS);
          }

          _smallImage = tobeReturned;
        }

        return _smallImage;
      }

      set { _smallImage = value; }
    }

    /// <summary>
    /// Same lazy scheme as SmallImage, drawn at LargeImageCollectionSize (100 x 20).
    /// </summary>
    [XmlIgnore]
    public System.Drawing.Image LargeImage
    {
      get
      {
        if (!IsAssigning && _largeImage == null)
        {
          Bitmap tobeReturned = null;
          if (ObjectId.IsValid)
          {
            var iPtrS = LineTypeDefinition.DrawLineType(ObjectId, LargeImageCollectionSize.Width, LargeImageCollectionSize.Height);
            tobeReturned = ApplyTransparent(iPtrS);
          }
          _largeImage = tobeReturned;
        }

        return _largeImage;
      }

      set { _largeImage = value; }
    }

    [XmlIgnore]
    public System.Drawing.Image OriginalImage { get; set; }

    /// <summary>
    /// ByBlock and ByLayer are matched case-insensitively to localized resource text, so "bylayer"
    /// also yields Definition_ByLayer; other names are returned as they are. Name must not be null,
    /// because Equals is called on it.
    /// </summary>
    [XmlIgnore]
    public string LocalizedName
    {

      get
      {
        if (Name.Equals("ByBlock", StringComparison.InvariantCultureIgnoreCase))
        {
          return PlantToolsResources.Definition_ByBlock;
        }
        else if (Name.Equals("ByLayer", StringComparison.InvariantCultureIgnoreCase))
        {
          return PlantToolsResources.Definition_ByLayer;
        }
        else
        {
          return Name;
        }
      }
    }
    [XmlIgnore]
    public bool HasValue
    {
      get
      {
        return !(string.IsNullOrWhiteSpace(Name));
      }
    }

    public string AsToolsXml(int indentLevel = 0)
    {
      return AsToolsXml(this, indentLevel);
    }

    /// <summary>
    /// A null line type or blank name writes unspecified=TRUE with an empty value. The CreateInfo
    /// block is written only for a named line type with a definition, two levels deeper;
    /// PropertyLayer calls this with level 3, so the definition is written at level 5.
    /// </summary>
    public static string AsToolsXml(PropertyLineType lineType, int indentLevel = 0)
    {
      bool hasValue = lineType != null && lineType.HasValue;
      string indent = StringUtils.GenerateIndent(indentLevel);

      string xml_string = string.Empty;

      xml_string += indent + "<Linetype>" + Environment.NewLine;
      xml_string += indent + "  <BasicPropInfo>" + Environment.NewLine;
      xml_string += indent + $"    <PropValue unspecified=\"{(hasValue ? "FALSE" : "TRUE")}\" valueType=\"1\" value=\"{(hasValue ? System.Security.SecurityElement.Escape(lineType.Name) : string.Empty)}\" />" +
        Environment.NewLine;
      xml_string += indent + "  </BasicPropInfo>" + Environment.NewLine;
      if (hasValue && lineType.CreateInfo != null)
      {
        xml_string += indent + "  <CreateInfo>" + Environment.NewLine;
        xml_string += lineType.CreateInfo.AsToolsXml(indentLevel + 2);
        xml_string += indent + "  </CreateInfo>" + Environment.NewLine;
      }
      xml_string += indent + "</Linetype>" + Environment.NewLine;

      return xml_string;
    }
    #endregion Methods

    #region Static Methods

    /// <summary>
    /// These are public mutable sizes read at render time, so changing them affects only images not
    /// yet cached.
    /// </summary>
    public static Size SmallImageCollectionSize = new Size(30, 14);
    public static Size LargeImageCollectionSize = new Size(100, 20);

    #endregion
    /// <summary>
    /// Wraps the GDI bitmap handle returned by DrawLineType in a managed Bitmap before recoloring.
    /// </summary>
    private Bitmap ApplyTransparent(IntPtr iPtrS, bool isDarkDropdownBackground = false)
    {
      System.Drawing.Bitmap sourceBitmap = System.Drawing.Image.FromHbitmap(iPtrS);
      return ApplyTransparent(sourceBitmap, false);
    }

    /// <summary>
    /// The colour of pixel (0,0) is taken as background. Each pixel equal to it becomes
    /// transparent; every other pixel keeps its alpha but takes a fixed tone, 245 for dark
    /// dropdowns and otherwise 60. A 30 x 14 preview costs 420 GetPixel calls. The bitmap is
    /// changed in place and returned.
    /// </summary>
    private Bitmap ApplyTransparent(Bitmap bitmapImage, bool isDarkDropdownBackground = false)
    {
      System.Drawing.Color PixelsColorA;

      System.Drawing.Color BackGroundColor = bitmapImage.GetPixel(0, 0);
      int Height = bitmapImage.Height - 0;
      int Width = bitmapImage.Width - 0;

      for (int i = 0; i < Height; i++)
      {
        for (int j = 0; j < Width; j++)
        {
          PixelsColorA = bitmapImage.GetPixel(j, i);
          if (PixelsColorA == BackGroundColor)
          {
            bitmapImage.SetPixel(j, i, System.Drawing.Color.Transparent);
          }
          else if (isDarkDropdownBackground)
          {
            bitmapImage.SetPixel(j, i,
                    System.Drawing.Color.FromArgb(
                      PixelsColorA.A,
                      245,
                      245,
                      245));
          }
          else
          {
            bitmapImage.SetPixel(j, i,
                    System.Drawing.Color.FromArgb(
                      PixelsColorA.A,
                      60,
                      60,
                      60));
          }
        }
      }

      return bitmapImage;
    }
    #region PropertyLineType Identifier Properties

    [XmlIgnore]
    public bool HasErrors
    {
      get { return false; }
    }

    [XmlIgnore]
    public PropertyLineType SaveCopy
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

    #endregion PropertyLineType Identifier Properties

    #region IClone

    /// <summary>
    /// Store a deep copy of this instance as SaveCopy.
    /// </summary>
    public void MakeSaveCopy()
    {
      // The true flag reaches CreateInfo.Clone through Clone and AssignFrom.
      SaveCopy = Clone(true);
    }

    public PropertyLineType Clone(bool makeSaveCopy = false)
    {
      var clone = new PropertyLineType();
      clone.AssignFrom(this, makeSaveCopy);
      return clone;
    }

    /// <summary>
    /// Assign PropertyLineType src (Source Instance) to this instance.
    /// 
    /// A "Assign*"-Method should always be implemented by instance-Methods 
    /// deep-copying all the instance's properties.
    /// </summary>
    /// <param name="src">The PropertyLineType Instance to be copied.</param>

    public void AssignFrom(PropertyLineType src, bool makeSaveCopy = false)
    {
      // With IsAssigning raised on src, its image getters return cached values only, so copying
      // does not draw previews for the source. Images are copied as references, so both instances
      // share the same image objects.
      this.IsAssigning = src.IsAssigning = true;

      #region PropertyLineType Identifier Properties

      // Called without isOther, so the copy's IsOther is false; its preset images are then
      // replaced by the source's images below.
      this.PropertyLineTypeInit(src.Name, src.ObjectId);
      this.OriginalImage = src.OriginalImage;
      this.LargeImage = src.LargeImage;
      this.SmallImage = src.SmallImage;
      this.ImageSize = src.ImageSize;
      this.ScaleFact = src.ScaleFact;
      this.CreateInfo = src.CreateInfo != null ? src.CreateInfo.Clone(makeSaveCopy) : null;

      #endregion PropertyLineType Identifier Properties

      this.IsAssigning = src.IsAssigning = false;
    }

    /// <summary>
    /// Implementation of IAssign interface
    /// Assigns XML-Data to the instance
    /// </summary>
    /// <param name="data"></param>
    public void AssignFrom(XElement data)
    {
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
          // Only the name and the CreateInfo definition come from XML; ObjectId is not set by this
          // method.
          CreateInfo = new PropertyLineTypeDefinition(ci_xml);
        }
      }
      this.IsAssigning = false;
    }


    #endregion

    #endregion Methods

    #region PropertyLineType Identifier Properties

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
    /// Equality rests on Name and CreateInfo only. Images, ObjectId, ScaleFact and IsOther do not
    /// count, so two entries with the same name and definition from different drawings compare
    /// equal.
    /// </summary>
    public bool Compare(PropertyLineType second)
    {
      if ((object)second == null)
      {
        return false;
      }
      else
      {
        // PropertyLineType Identifier Properties
        if (this.Name != second.Name ||
          this.CreateInfo != second.CreateInfo)
        {
          return false;
        }

        return true;
      }
    }

    /// <summary>
    /// Backs both operators. The object-typed null tests are reference checks, and non-null
    /// arguments must both be PropertyLineType instances, or the casts throw.
    /// </summary>
    public static bool Equals(object first, object second)
    {
      if (first == null && second == null) return true;
      if (first == null || second == null) return false;

      return ((PropertyLineType)first).Compare((PropertyLineType)second);
    }

    public override bool Equals(object second)
    {
      if (second == null) return false;
      if (!(second is PropertyLineType)) return false;

      return Compare((PropertyLineType)second);
    }

    public static bool operator ==(PropertyLineType first, PropertyLineType second)
    {
      return Equals(first, second);
    }

    public static bool operator !=(PropertyLineType first, PropertyLineType second)
    {
      return !Equals(first, second);
    }

    /// <summary>
    /// Uses the same two members as Compare: 21 XOR three times the name hash, then XOR the
    /// definition hash. A null or empty name contributes 0.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        // Suitable nullity checks etc, of course :)
        return ((7 * 3) ^
          ((!string.IsNullOrEmpty(this.Name)) ? this.Name.GetHashCode() : 0)
          * 3) ^ ((this.CreateInfo != null) ? this.CreateInfo.GetHashCode() : 0);
      }
    }

    #endregion IComparable

  }
  #endregion class PropertyLineType
}
