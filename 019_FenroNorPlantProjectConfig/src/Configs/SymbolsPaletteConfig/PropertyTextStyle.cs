using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
	/// <summary>
	/// Class with properties - text style
	/// </summary>
	public class PropertyTextStyle : IPropertyTextStyle
	{
		/// <summary>
		/// Logger resolved on each access rather than cached in a field.
		/// </summary>
		private static ILog Log => LogHelper.Log();

		/// <summary>
		/// Snapshot for undo, filled by MakeSaveCopy; it is not compared, hashed or serialized.
		/// </summary>
		private PropertyTextStyle _saveCopy = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public PropertyTextStyle() { }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="data">Xml data</param>
		public PropertyTextStyle(XElement data)
		{
			// Fields missing from the element keep their defaults, e.g. WidthRatio stays 1.
			AssignFrom(data);
		}

		/// <summary>
		/// Create a text style from a name only, without a style file.
		/// An empty name makes it a shape file place-holder.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="isOther"></param>
		public PropertyTextStyle(string name, bool isOther = false) : this(name, null, isOther) { }

		/// <summary>
		/// Create a text style from a name and a style file name
		/// </summary>
		/// <param name="name"></param>
		/// <param name="textStyleFileName"></param>
		/// <param name="isOther"></param>
		public PropertyTextStyle(string name, string textStyleFileName, bool isOther = false)
		{
			Name = name;
			IsOther = isOther;
			StyleFileName = textStyleFileName;

			// A null or empty name marks the style as a shape-file pointer, so HasValue then rests
			// on StyleFileName alone.
			IsShapeFilePointer = string.IsNullOrEmpty(Name);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="symbol"></param>
		public PropertyTextStyle(TextStyleTableRecord symbol)
		{
			// Reads from the record only; the record is not kept.
			PropertyTextStyleInit(symbol);
		}

		/// <summary>
		/// Constructor from the id of a text style table record.
		/// </summary>
		public PropertyTextStyle(ObjectId textStyleId)
		{
			using (Transaction tr = textStyleId.Database.TransactionManager.StartTransaction())
			{
				PropertyTextStyleInit((TextStyleTableRecord)tr.GetObject(textStyleId, OpenMode.ForRead));
			}
		}

		/// <summary>
		/// Assign fields from a text style table record
		/// </summary>
		/// <param name="symbol"></param>
		void PropertyTextStyleInit(TextStyleTableRecord symbol)
		{
			Name = symbol.Name;
			StyleFileName = symbol.FileName;

			// Shape-file styles keep only name and file name; the font and geometry fields below
			// stay at their defaults.
			IsShapeFilePointer = symbol.IsShapeFile;

			// Get font for autoCAD formatting and font-size
			// NOTE: shape-file textStyles are abbreviated like the complex-linetype abbreviated line-type shape files.

			if (!IsShapeFilePointer)
			{
				string bigFontFileName = symbol.BigFontFileName;
				// Flag bit 0x2 sets IsMirroredinX and bit 0x4 sets IsMirroredinY; other bits are
				// ignored.
				IsMirroredinX = (symbol.FlagBits & 0x2) > 0;
				IsMirroredinY = (symbol.FlagBits & 0x4) > 0;
				IsVertical = symbol.IsVertical;

				// It appears that this is the correct propery. Width-Ratio in AutoCAD front-end set via Format Menu|Text Style...
				WidthRatio = symbol.XScale;
				ObliquingAngle = symbol.ObliquingAngle;
				PriorSize = symbol.PriorSize;
				TextSize = symbol.TextSize;

				// A font descriptor is read only for non-shape styles, matching the getter that
				// creates font data only for them.
				FontXData = new PropertyTextStyleFontXData(symbol.Font);
			}
		}

		#region Properties

		/// <summary>
		/// Name
		/// </summary>
		[XmlAttribute("name")]
		public string Name { get; set; }

		/// <summary>
		/// Name
		/// </summary>
		public bool ShouldSerializeName()
		{
			// Empty names are left out of serialized XML rather than written as empty attributes.
			return !string.IsNullOrEmpty(Name);
		}

		/// <summary>
		/// IsShapeFilePointer
		/// </summary>
		[XmlAttribute("isShapeFile")]
		public bool IsShapeFilePointer { get; set; }

		/// <summary>
		/// IsShapeFilePointer
		/// </summary>
		public bool ShouldSerializeIsShapeFilePointer()
		{
			return IsShapeFilePointer;
		}

		/// <summary>
		/// Name of the associated text style file name
		/// </summary>
		[XmlAttribute("styleFileName")]
		public string StyleFileName { get; set; }

		/// <summary>
		/// StyleFileName
		/// </summary>
		public bool ShouldSerializeStyleFileName()
		{
			return !string.IsNullOrEmpty(StyleFileName);
		}

		/// <summary>
		/// IsMirroredinX
		/// </summary>
		[XmlAttribute("isMirroredinX")]
		public bool IsMirroredinX { get; set; }

		/// <summary>
		/// IsMirroredinX
		/// </summary>
		public bool ShouldSerializeIsMirroredinX()
		{
			return IsMirroredinX;
		}

		/// <summary>
		/// IsMirroredinY
		/// </summary>
		[XmlAttribute("isMirroredinY")]
		public bool IsMirroredinY { get; set; }

		/// <summary>
		/// IsMirroredinY
		/// </summary>
		public bool ShouldSerializeIsMirroredinY()
		{
			return IsMirroredinY;
		}

		/// <summary>
		/// IsVertical
		/// </summary>
		[XmlAttribute("isVertical")]
		public bool IsVertical { get; set; }

		/// <summary>
		/// IsVertical
		/// </summary>
		public bool ShouldSerializeIsVertical()
		{
			return IsVertical;
		}

		/// <summary>
		/// WidthRatio
		/// </summary>
		[XmlAttribute("widthRatio")]
		public double WidthRatio { get; set; } = 1F;

		/// <summary>
		/// WidthRatio
		/// </summary>
		public bool ShouldSerializeWidthRatio()
		{
			// The default is 1, so only a changed ratio is serialized; a ratio of 1.0 read back
			// gives the same value.
			return !WidthRatio.Equals(1F);
		}

		/// <summary>
		/// ObliquingAngle
		/// </summary>
		public double ObliquingAngle { get; set; }

		/// <summary>
		/// ObliquingAngle
		/// </summary>
		public bool ShouldSerializeObliquingAngle()
		{
			return !ObliquingAngle.Equals(default(double));
		}

		/// <summary>
		/// PriorTextHeight
		/// </summary>
		public double PriorSize { get; set; }

		/// <summary>
		/// PriorTextHeight
		/// </summary>
		public bool ShouldSerializePriorSize()
		{
			return !PriorSize.Equals(default(double));
		}

		/// <summary>
		/// FixedTextHeight
		/// </summary>
		public double TextSize { get; set; }

		/// <summary>
		/// FixedTextHeight
		/// </summary>
		public bool ShouldSerializeTextSize()
		{
			return !TextSize.Equals(default(double));
		}

		/// <summary>
		/// FontXData
		/// </summary>
		public PropertyTextStyleFontXData FontXData
		{
			get
			{
				// Created on first read for non-shape styles, so callers may get a non-null empty
				// instance. Shape-file styles return whatever was assigned, which may be null.
				if (!IsShapeFilePointer && _fontXData == null) { _fontXData = new PropertyTextStyleFontXData(); }
				return _fontXData;
			}
			set
			{
				_fontXData = value;
			}
		}
		private PropertyTextStyleFontXData _fontXData = null;

		/// <summary>
		/// FontXData
		/// </summary>
		public bool ShouldSerializeFontXData()
		{
			// Reads the field, not the property, so the check never creates font data as a side
			// effect.
			return _fontXData != null && _fontXData.CheckShouldSerialize;
		}

		/* METHODS */

		/// <summary>
		/// Get or set a value indicating this text style is an 'other' entry
		/// </summary>
		[XmlIgnore]
		public bool IsOther { get; set; }

		/// <summary>
		/// Get the localized name for the text style
		/// </summary>
		[XmlIgnore]
		public string LocalizedName
		{
			get
			{
				// Name must not be null here, or Equals throws. The match ignores case, so
				// "BYLAYER" also maps to the localized text.
				if (Name.Equals("ByBlock", StringComparison.InvariantCultureIgnoreCase))
				{
					return PlantToolsResources.Definition_ByBlock;
				}
				if (Name.Equals("ByLayer", StringComparison.InvariantCultureIgnoreCase))
				{
					return PlantToolsResources.Definition_ByLayer;
				}

				return Name;
			}
		}

		/// <summary>
		/// Get value indicating this text style value is specified (not 'none' or 'unspecified')
		/// </summary>
		[XmlIgnore]
		public bool HasValue => !string.IsNullOrEmpty(Name) || !string.IsNullOrEmpty(StyleFileName);

		/// <summary>
		/// Get the Xml-string for the text style
		/// </summary>
		/// <param name="indentLevel"></param>
		/// <returns></returns>
		public string AsToolsXml(int indentLevel = 0)
		{
			return AsToolsXml(this, indentLevel);
		}

		/// <summary>
		/// Get the Xml-string for the text style
		/// </summary>
		/// <param name="textStyle"></param>
		/// <param name="indentLevel"></param>
		/// <returns></returns>
		public static string AsToolsXml(PropertyTextStyle textStyle, int indentLevel = 0)
		{
			// Text style specified?
			bool hasValue = textStyle != null && textStyle.HasValue;
			// This test ignores case and uses the current culture, unlike the invariant-culture
			// match in LocalizedName.
			bool isStandard = "Standard".Equals(textStyle?.Name, StringComparison.CurrentCultureIgnoreCase);

			var indentStr = StringUtils.GenerateIndent(indentLevel);
			var retVal = string.Empty;

			retVal += indentStr + "<Textstyle>" + Environment.NewLine;

			retVal += indentStr + "  <BasicPropInfo>" + Environment.NewLine;
			// Shape-file pointers never write a value attribute, because their name is empty or
			// not used.
			if (hasValue && !textStyle!.IsShapeFilePointer)
			{
				retVal += indentStr + $"    <PropValue unspecified=\"{(hasValue ? "FALSE" : "TRUE")}\" valueType=\"1\" value=\"{System.Security.SecurityElement.Escape(textStyle.Name)}\" />" + Environment.NewLine;
			}
			else
			{
				// A null or unset style gives unspecified="TRUE" with no value attribute.
				retVal += indentStr + $"    <PropValue unspecified=\"{(hasValue ? "FALSE" : "TRUE")}\" valueType=\"1\" />" + Environment.NewLine;
			}
			retVal += indentStr + "  </BasicPropInfo>" + Environment.NewLine;

			if (hasValue)
			{
				// The "Standard" style gets no CreateInfo block, since only its name is written.
				// Shape-file pointers always get one.
				if (textStyle!.IsShapeFilePointer || !isStandard)
				{
					retVal += indentStr + "  <CreateInfo>" + Environment.NewLine;
					if (textStyle.IsShapeFilePointer)
					{
						// Only the file name is written for shape files; the mirror, width and
						// font fields are left out.
						retVal += indentStr + $"    <TextstyleTableRecord isShapeFilePointer=\"{(textStyle.IsShapeFilePointer ? "TRUE" : "FALSE")}\" fontOrShapeFile=\"{System.Security.SecurityElement.Escape(textStyle.StyleFileName)}\" />" + Environment.NewLine;
					}
					else
					{
						// Numbers are formatted with the invariant culture, so the decimal separator
						// is a period on every machine.
						retVal += indentStr + FormattableString.Invariant($"    <TextstyleTableRecord isShapeFilePointer=\"{(textStyle.IsShapeFilePointer ? "TRUE" : "FALSE")}\" fontOrShapeFile=\"{System.Security.SecurityElement.Escape(textStyle.StyleFileName)}\" isMirroredinX=\"{(textStyle.IsMirroredinX ? "TRUE" : "FALSE")}\" isMirroredinY=\"{(textStyle.IsMirroredinY ? "TRUE" : "FALSE")}\" isVertical=\"{(textStyle.IsVertical ? "TRUE" : "FALSE")}\" widthRatio=\"{textStyle.WidthRatio}\" >") + Environment.NewLine;
						retVal += indentStr + "      <SymbolTableNameRecord>" + System.Security.SecurityElement.Escape(textStyle.Name) + "</SymbolTableNameRecord>" + Environment.NewLine;
						retVal += indentStr + FormattableString.Invariant($"      <FixedTextHeight>{textStyle.TextSize}</FixedTextHeight>") + Environment.NewLine;
						retVal += indentStr + FormattableString.Invariant($"      <Obliquing>{textStyle.ObliquingAngle}</Obliquing>") + Environment.NewLine;
						retVal += indentStr + FormattableString.Invariant($"      <PriorTextHeight>{textStyle.PriorSize}</PriorTextHeight>") + Environment.NewLine;

						// The getter makes this non-null for non-shape styles, so FontXdata is
						// always written here, even when it holds only defaults.
						if (textStyle.FontXData != null)
						{
							// Three levels deeper than this element, which puts it inside
							// TextstyleTableRecord.
							retVal += textStyle.FontXData.AsToolsXml(indentLevel: indentLevel + 3);
						}

						retVal += indentStr + "    </TextstyleTableRecord>" + Environment.NewLine;
					}

					retVal += indentStr + "  </CreateInfo>" + Environment.NewLine;
				}
			}

			retVal += indentStr + "</Textstyle>" + Environment.NewLine;

			return retVal;
		}

		/// <summary>
		/// Has "Errors"
		/// </summary>
		[XmlIgnore]
		public bool HasErrors => false;

		/// <summary>
		/// Copy in object, በተለምዶ undo/redo
		/// </summary>
		[XmlIgnore]
		public PropertyTextStyle SaveCopy
		{
			get => _saveCopy;
			set => _saveCopy = value;
		}

		/// <summary>
		/// Convenience method to make a save copy
		/// </summary>
		public void MakeSaveCopy()
		{
			// The copy's FontXData is a separate instance, so later edits to this object do not
			// change the snapshot.
			SaveCopy = Clone(true);
		}

		/// <summary>
		/// Clone method creates deep copy
		/// </summary>
		/// <param name="makeSaveCopy"></param>
		/// <returns></returns>
		public PropertyTextStyle Clone(bool makeSaveCopy = false)
		{
			PropertyTextStyle retVal = new PropertyTextStyle();

			retVal.AssignFrom(this, makeSaveCopy);

			return retVal;
		}

		/// <summary>
		/// Assign in values from another object
		/// </summary>
		/// <param name="src"></param>
		/// <param name="makeSaveCopy"></param>
		public void AssignFrom(PropertyTextStyle src, bool makeSaveCopy = false)
		{
			// The flag is set on both source and target for the copy's duration; neither object
			// reads it in this class.
			IsAssigning = src.IsAssigning = true;

			// Name is copied first but every field is overwritten, so the order does not matter
			// except for FontXData below.
			Name = src.Name.StringCopy();

			IsOther = src.IsOther;
			StyleFileName = src.StyleFileName.StringCopy();
			IsShapeFilePointer = src.IsShapeFilePointer;
			IsMirroredinX = src.IsMirroredinX;
			IsMirroredinY = src.IsMirroredinY;
			IsVertical = src.IsVertical;
			WidthRatio = src.WidthRatio;
			ObliquingAngle = src.ObliquingAngle;
			PriorSize = src.PriorSize;
			TextSize = src.TextSize;

			// Reading src.FontXData can create an empty font instance on the source if it is a
			// non-shape style.
			FontXData = src.FontXData?.Clone(makeSaveCopy);

			IsAssigning = src.IsAssigning = false;
		}

		/// <summary>
		/// Only elements that are present overwrite fields; missing ones keep the current values,
		/// so this can merge into an existing object.
		/// </summary>
		public void AssignFrom(XElement data)
		{
			IsAssigning = true;
			if (data != null)
			{
				XElement basicPropsElement = data.Element("BasicPropInfo");
				if (basicPropsElement != null)
				{
					XElement propValElement = basicPropsElement.Element("PropValue");
					if (propValElement != null)
					{
						// The name from PropValue is a fallback; for non-shape styles
						// SymbolTableNameRecord below replaces it when present.
						Name = propValElement.GetStringAttribute("value", Name);
					}
				}

				XElement createInfoElement = data.Element("CreateInfo");
				if (createInfoElement != null)
				{
					XElement textStyleElement = createInfoElement.Element("TextstyleTableRecord");
					if (textStyleElement != null)
					{
						// This must be read before the branch below, which decides whether the
						// geometry and font fields are read at all.
						IsShapeFilePointer = textStyleElement.GetBoolAttribute("isShapeFilePointer", IsShapeFilePointer);
						StyleFileName = textStyleElement.GetStringAttribute("fontOrShapeFile", StyleFileName);

						if (!IsShapeFilePointer)
						{
							IsMirroredinX = textStyleElement.GetBoolAttribute("isMirroredinX", IsMirroredinX);
							IsMirroredinY = textStyleElement.GetBoolAttribute("isMirroredinY", IsMirroredinY);
							IsVertical = textStyleElement.GetBoolAttribute("isVertical", IsVertical);
							WidthRatio = textStyleElement.GetDoubleAttribute("widthRatio", WidthRatio);

							Name = textStyleElement.GetStringValue("SymbolTableNameRecord", Name);
							TextSize = textStyleElement.GetDoubleValue("FixedTextHeight", TextSize);
							ObliquingAngle = textStyleElement.GetDoubleValue("Obliquing", ObliquingAngle);
							PriorSize = textStyleElement.GetDoubleValue("PriorTextHeight", PriorSize);

							// The element name "FontXdata" matches what the font's AsToolsXml
							// writes, so written XML reads back.
							XElement fontElement = textStyleElement.Element("FontXdata");
							if (fontElement != null)
							{
								// A new instance replaces any earlier font data rather than
								// merging into it.
								FontXData = new PropertyTextStyleFontXData(fontElement);
							}
						}
					}
				}
			}

			IsAssigning = false;
		}

		/// <summary>
		/// In the process of assigning
		/// </summary>
		[XmlIgnore]
		private bool IsAssigning { get; set; }

		/// <summary>
		/// toString
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Keeps the runtime type name so log lines show which property kind they belong to.
			return base.ToString() + $": <{Name}>";
		}

		/// <summary>
		/// Compare the instance to a second instance for equivalency
		/// </summary>
		/// <param name="second"></param>
		/// <returns></returns>
		public bool Compare(PropertyTextStyle second)
		{
			// NOTE: Reference equality is done in non-static wrapper!
			if (second == null) { return false; }

			// IsOther is ignored, so an 'other' entry equals a normal one with the same settings.
			if ((Name != second.Name) ||
					(StyleFileName != second.StyleFileName) ||

					(IsShapeFilePointer != second.IsShapeFilePointer) ||
					(IsMirroredinX != second.IsMirroredinX) ||
					(IsMirroredinY != second.IsMirroredinY) ||
					(IsVertical != second.IsVertical) ||
					(!WidthRatio.Equals(second.WidthRatio)) ||
					(!ObliquingAngle.Equals(second.ObliquingAngle)) ||
					(!PriorSize.Equals(second.PriorSize)) ||
					(!TextSize.Equals(second.TextSize)) ||

					(FontXData != second.FontXData)
				)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// == equality wrapper
		/// </summary>
		/// <param name="first"></param>
		/// <param name="second"></param>
		/// <returns></returns>
		public static bool Equals(object first, object second)
		{
			if (first == null && second == null) { return true; }
			if (first == null) { return false; }
			if (second == null) { return false; }

			// The cast throws InvalidCastException if either argument is another type. This static
			// method hides object.Equals(object, object) for this class.
			return ((PropertyTextStyle)first).Compare((PropertyTextStyle)second);
		}

		/// <summary>
		/// Object.Equals override
		/// </summary>
		/// <param name="second"></param>
		/// <returns></returns>
		public override bool Equals(object second)
		{
			if (second == null) { return false; }
			return second is PropertyTextStyle && Compare((PropertyTextStyle)second);
		}

		/// <summary>
		/// == operator override
		/// </summary>
		/// <param name="first"></param>
		/// <param name="second"></param>
		/// <returns></returns>
		public static bool operator ==(PropertyTextStyle first, PropertyTextStyle second)
		{
			// Goes through the static Equals so that two nulls are equal without a null
			// dereference.
			return PropertyTextStyle.Equals(first, second);
		}

		/// <summary>
		/// != operator override
		/// </summary>
		/// <param name="first"></param>
		/// <param name="second"></param>
		/// <returns></returns>
		public static bool operator !=(PropertyTextStyle first, PropertyTextStyle second)
		{
			return !PropertyTextStyle.Equals(first, second);
		}

		/// <summary>
		/// GetHashCode override
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			unchecked
			{
				// Seed 21. Each field is XORed in and then multiplied by 3 inside an unchecked
				// block, so overflow wraps instead of throwing.
				int hash = 7 * 3;
				hash = (hash ^ Name?.GetHashCode()               ?? 0) * 3;
				hash = (hash ^ StyleFileName?.GetHashCode()      ?? 0) * 3;
				hash = (hash ^ IsShapeFilePointer.GetHashCode()  ) * 3;
				hash = (hash ^ IsMirroredinX.GetHashCode()       ) * 3;
				hash = (hash ^ IsMirroredinY.GetHashCode()       ) * 3;
				hash = (hash ^ IsVertical.GetHashCode()          ) * 3;
				hash = (hash ^ WidthRatio.GetHashCode()          ) * 3;
				hash = (hash ^ ObliquingAngle.GetHashCode()      ) * 3;
				hash = (hash ^ PriorSize.GetHashCode()           ) * 3;
				hash = (hash ^ TextSize.GetHashCode()            ) * 3;
				// IsOther is left out here as in Compare, so equal objects give equal hashes.
				hash = (hash ^ FontXData?.GetHashCode()          ?? 0);

				return hash;
			}
		}
		#endregion
	}

	/// <summary>
	/// Class with properties - text style font xdata
	/// </summary>
	public class PropertyTextStyleFontXData
	{
		private static ILog Log => LogHelper.Log();

		private PropertyTextStyleFontXData _saveCopy = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public PropertyTextStyleFontXData() { }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="data">Xml data</param>
		public PropertyTextStyleFontXData(XElement data)
		{
			// A null element leaves every field at its default.
			AssignFrom(data);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public PropertyTextStyleFontXData(bool isFontBold, bool isFontItalic, int characterSet, int pitchAndFamily, string typeFace)
		{
			IsFontBold = isFontBold;
			IsFontItalic = isFontItalic;
			CharacterSet = characterSet;
			PitchAndFamily = pitchAndFamily;
			TypeFace = typeFace;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="fontDescriptor"></param>
		public PropertyTextStyleFontXData(FontDescriptor fontDescriptor)
		{
			// Copies the descriptor values as they are; this class does no range checking.
			IsFontItalic = fontDescriptor.Italic;
			IsFontBold = fontDescriptor.Bold;
			CharacterSet = fontDescriptor.CharacterSet;
			PitchAndFamily = fontDescriptor.PitchAndFamily;
			TypeFace = fontDescriptor.TypeFace;
		}

		#region Properties

		/// <summary>
		/// IsFontBold
		/// </summary>
		[XmlAttribute("isFontBold")]
		public bool IsFontBold { get; set; }

		/// <summary>
		/// IsFontBold
		/// </summary>
		public bool ShouldSerializeIsFontBold()
		{
			return IsFontBold;
		}

		/// <summary>
		/// IsFontItalic
		/// </summary>
		[XmlAttribute("isFontItalic")]
		public bool IsFontItalic { get; set; }

		/// <summary>
		/// IsFontItalic
		/// </summary>
		public bool ShouldSerializeIsFontItalic()
		{
			return IsFontItalic;
		}

		/// <summary>
		/// CharacterSet
		/// </summary>
		[XmlAttribute("characterSet")]
		public int CharacterSet { get; set; }

		/// <summary>
		/// CharacterSet
		/// </summary>
		public bool ShouldSerializeCharacterSet()
		{
			// A character set of 0 is treated as unset and not serialized.
			return CharacterSet != default(int);
		}

		/// <summary>
		/// PitchAndFamily
		/// </summary>
		[XmlAttribute("pitchAndFamily")]
		public int PitchAndFamily { get; set; }

		/// <summary>
		/// PitchAndFamily
		/// </summary>
		public bool ShouldSerializePitchAndFamily()
		{
			return PitchAndFamily != default(int);
		}

		/// <summary>
		/// TypeFace
		/// </summary>
		[XmlAttribute("typeFace")]
		public string TypeFace { get; set; }

		/// <summary>
		/// TypeFace
		/// </summary>
		public bool ShouldSerializeTypeFace()
		{
			return !string.IsNullOrEmpty(TypeFace);
		}

		/* METHODS */

		/// <summary>
		/// Get value indicating there are attributes that should serialize
		/// </summary>
		[XmlIgnore]
		public bool CheckShouldSerialize
		{
			get
			{
				// True when any one field differs from its default. The owner uses this to skip
				// all-default font data.
				return ShouldSerializeIsFontBold() || ShouldSerializeIsFontItalic() || ShouldSerializeCharacterSet() || ShouldSerializePitchAndFamily() || ShouldSerializeTypeFace();
			}
		}

		/// <summary>
		/// Get the Xml-string for the font xdata
		/// </summary>
		/// <param name="indentLevel"></param>
		/// <returns></returns>
		public string AsToolsXml(int indentLevel = 0)
		{
			return AsToolsXml(this, indentLevel);
		}

		/// <summary>
		/// Get the Xml-string for the font xdata
		/// </summary>
		/// <param name="textStyleFontXData"></param>
		/// <param name="indentLevel"></param>
		/// <returns></returns>
		public static string AsToolsXml(PropertyTextStyleFontXData textStyleFontXData, int indentLevel = 0)
		{
			var indentStr = StringUtils.GenerateIndent(indentLevel);
			var retVal = string.Empty;

			// The attribute names written here (bold, italic, charSet) differ from the
			// XmlAttribute names used by serialization.
			retVal += indentStr + "<FontXdata";

			if (textStyleFontXData.ShouldSerializeTypeFace())
			{
				// Only the typeface is optional; bold, italic, charSet and pitchAndFamily are
				// always written.
				retVal += " typeFace=\"" + textStyleFontXData.TypeFace + "\"";
			}

			retVal += " bold=\"" + (textStyleFontXData.IsFontBold ? "TRUE" : "FALSE") + "\"";
			retVal += " italic=\"" + (textStyleFontXData.IsFontItalic ? "TRUE" : "FALSE") + "\"";
			retVal += $" charSet=\"{textStyleFontXData.CharacterSet}\"";
			retVal += $" pitchAndFamily=\"{textStyleFontXData.PitchAndFamily}\"";

			retVal += " />" + Environment.NewLine;

			return retVal;
		}

		/// <summary>
		/// Has "Errors"
		/// </summary>
		[XmlIgnore]
		public bool HasErrors => false;

		/// <summary>
		/// Copy in object, በተለምዶ undo/redo
		/// </summary>
		[XmlIgnore]
		public PropertyTextStyleFontXData SaveCopy
		{
			get => _saveCopy;
			set => _saveCopy = value;
		}

		/// <summary>
		/// Convenience method to make a save copy
		/// </summary>
		public void MakeSaveCopy()
		{
			SaveCopy = Clone(true);
		}

		/// <summary>
		/// Clone method creates deep copy
		/// </summary>
		/// <param name="makeSaveCopy"></param>
		/// <returns></returns>
		public PropertyTextStyleFontXData Clone(bool makeSaveCopy = false)
		{
			PropertyTextStyleFontXData retVal = new PropertyTextStyleFontXData();

			retVal.AssignFrom(this, makeSaveCopy);

			return retVal;
		}

		/// <summary>
		/// Assign in values from another object
		/// </summary>
		/// <param name="src"></param>
		/// <param name="makeSaveCopy"></param>
		public void AssignFrom(PropertyTextStyleFontXData src, bool makeSaveCopy = false)
		{
			// The flag is set on both source and target during the copy; this class does not read
			// it.
			IsAssigning = src.IsAssigning = true;

			IsFontBold = src.IsFontBold;
			IsFontItalic = src.IsFontItalic;
			CharacterSet = src.CharacterSet;
			PitchAndFamily = src.PitchAndFamily;
			// makeSaveCopy is accepted for a uniform signature but has no effect here.
			TypeFace = src.TypeFace.StringCopy();

			IsAssigning = src.IsAssigning = false;
		}

		public void AssignFrom(XElement data)
		{
			IsAssigning = true;
			if (data != null)
			{
				// Each attribute that is missing keeps the current value of its field.
				TypeFace = data.GetStringAttribute("typeFace", TypeFace);
				IsFontBold = data.GetBoolAttribute("bold", IsFontBold);
				IsFontItalic = data.GetBoolAttribute("italic", IsFontItalic);
				CharacterSet = data.GetIntAttribute("charSet", CharacterSet);
				PitchAndFamily = data.GetIntAttribute("pitchAndFamily", PitchAndFamily);
			}

			IsAssigning = false;
		}

		/// <summary>
		/// In the process of assigning
		/// </summary>
		[XmlIgnore]
		private bool IsAssigning { get; set; }

		/// <summary>
		/// toString
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return base.ToString() + $": <{TypeFace}>";
		}

		/// <summary>
		/// Compare the instance to a second instance for equivalency
		/// </summary>
		/// <param name="second"></param>
		/// <returns></returns>
		public bool Compare(PropertyTextStyleFontXData second)
		{
			// NOTE: Reference equality is done in non-static wrapper!
			if (second == null) { return false; }

			// The typeface is compared case-sensitively, and null equals only null.
			if ((IsFontBold != second.IsFontBold) ||
					(IsFontItalic != second.IsFontItalic) ||
					(CharacterSet != second.CharacterSet) ||
					(PitchAndFamily != second.PitchAndFamily) ||
					(TypeFace != second.TypeFace)
				)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// == equality wrapper
		/// </summary>
		/// <param name="first"></param>
		/// <param name="second"></param>
		/// <returns></returns>
		public static bool Equals(object first, object second)
		{
			if (first == null && second == null) { return true; }
			if (first == null) { return false; }
			if (second == null) { return false; }

			// The cast throws for arguments of another type.
			return ((PropertyTextStyleFontXData)first).Compare((PropertyTextStyleFontXData)second);
		}

		/// <summary>
		/// Object.Equals override
		/// </summary>
		/// <param name="second"></param>
		/// <returns></returns>
		public override bool Equals(object second)
		{
			if (second == null) { return false; }
			return second is PropertyTextStyleFontXData && Compare((PropertyTextStyleFontXData)second);
		}

		/// <summary>
		/// == operator override
		/// </summary>
		/// <param name="first"></param>
		/// <param name="second"></param>
		/// <returns></returns>
		public static bool operator ==(PropertyTextStyleFontXData first, PropertyTextStyleFontXData second)
		{
			return PropertyTextStyleFontXData.Equals(first, second);
		}

		/// <summary>
		/// != operator override
		/// </summary>
		/// <param name="first"></param>
		/// <param name="second"></param>
		/// <returns></returns>
		public static bool operator !=(PropertyTextStyleFontXData first, PropertyTextStyleFontXData second)
		{
			return !PropertyTextStyleFontXData.Equals(first, second);
		}

		/// <summary>
		/// GetHashCode override
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			unchecked
			{
				// Same seed-and-multiply scheme as the text style hash, over the same fields
				// Compare uses.
				int hash = 7 * 3;
				hash = (hash ^ IsFontBold.GetHashCode()    ) * 3;
				hash = (hash ^ IsFontItalic.GetHashCode()  ) * 3;
				hash = (hash ^ CharacterSet.GetHashCode()  ) * 3;
				hash = (hash ^ PitchAndFamily.GetHashCode()) * 3;
				hash = (hash ^ TypeFace?.GetHashCode()     ?? 0);

				return hash;
			}
		}
		#endregion
	}
}
