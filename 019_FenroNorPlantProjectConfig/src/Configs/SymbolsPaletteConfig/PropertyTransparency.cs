using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
	/// <summary>
	/// Property Transparency Class
	/// </summary>
	public class PropertyTransparency
	{
		/// <summary>
		/// Logger resolved on each access.
		/// </summary>
		private static ILog Log => LogHelper.Log();

		private PropertyTransparency _saveCopy = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public PropertyTransparency() { }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="data">Xml data</param>
		public PropertyTransparency(XElement data)
		{
			AssignFrom(data);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public PropertyTransparency(PropertyTransparencySlider.TransparencyMode mode, int transparency)
		{
			// The value is stored whatever the mode is; it is not limited to a range.
			Mode = mode;
			Transparency = transparency;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="transparency"></param>
		/// <param name="isFromLayer"></param>
		public PropertyTransparency(Autodesk.AutoCAD.Colors.Transparency transparency, bool isFromLayer = false)
		{
			// ByAlpha maps to Value. ByLayer maps to Layer unless the source is itself a layer,
			// where ByLayer cannot apply; anything else falls back to Block.
			Mode = transparency.IsByAlpha ? PropertyTransparencySlider.TransparencyMode.Value :
						 (transparency.IsByLayer && !isFromLayer) ? PropertyTransparencySlider.TransparencyMode.ByLayer : PropertyTransparencySlider.TransparencyMode.None;

			if (Mode == PropertyTransparencySlider.TransparencyMode.Value)
			{
				// The alpha is stored as it is and is not converted to a percent. In the non-Value
				// modes, Transparency stays 0.
				Transparency = (int)(transparency.Alpha);
			}
		}

		#region Properties

		/// <summary>
		/// Mode
		/// </summary>
		[XmlAttribute("mode")]
		public PropertyTransparencySlider.TransparencyMode Mode { get; set; } = PropertyTransparencySlider.TransparencyMode.None;

		/// <summary>
		/// ITransparency
		/// </summary>
		[XmlAttribute("percent")]
		public int Transparency { get; set; }

		/// <summary>
		/// ITransparency
		/// </summary>
		public bool ShouldSerializeITransparency()
		{
			// The name matches no property, so the serializer does not link this method to
			// Transparency.
			return Transparency != default;
		}

		/* METHODS */

		/// <summary>
		/// Get value indicating this instance has a viable value
		/// </summary>
		[XmlIgnore]
		public bool HasValue
		{
			get
			{
				// Block counts as "no value", so Block and an unset transparency are written the
				// same way.
				return Mode != PropertyTransparencySlider.TransparencyMode.None;
			}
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
		public PropertyTransparency SaveCopy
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
		public PropertyTransparency Clone(bool makeSaveCopy = false)
		{
			PropertyTransparency retVal = new PropertyTransparency();

			retVal.AssignFrom(this, makeSaveCopy);

			return retVal;
		}

		/// <summary>
		/// Assign in values from another object
		/// </summary>
		/// <param name="src"></param>
		/// <param name="makeSaveCopy"></param>
		public void AssignFrom(PropertyTransparency src, bool makeSaveCopy = false)
		{
			// The save copy and makeSaveCopy are not copied, because this class has no nested
			// objects.
			Mode = src.Mode;
			Transparency = src.Transparency;
		}

		public void AssignFrom(XElement data)
		{
			if (data != null)
			{
				XElement basicPropsElement = data.Element("BasicPropInfo");
				if (basicPropsElement != null)
				{
					XElement propValElement = basicPropsElement.Element("PropValue");
					if (propValElement != null)
					{
						XAttribute valueAttr = propValElement.Attribute("value");
						if (valueAttr != null)
						{
							// The leading underscore of the keywords that AsToolsXml writes
							// ("_ByLayer") is dropped before the match.
							var value = valueAttr.Value.TrimStart('_');

							// The match is exact and case-sensitive; "bylayer" falls through to the
							// numeric branch.
							if (value.Equals("ByLayer"))
							{
								Mode = PropertyTransparencySlider.TransparencyMode.ByLayer;
							}
							else if (value.Equals("ByBlock"))
							{
								Mode = PropertyTransparencySlider.TransparencyMode.None;
							}
							else
							{
								Mode = PropertyTransparencySlider.TransparencyMode.Value;
								// A non-numeric value makes Convert throw FormatException, and a
								// value too large throws OverflowException. Neither is caught
								// here.
								Transparency = System.Convert.ToInt32(value);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// toString
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Shows mode and number so log lines show both parts of the state.
			return $"{base.ToString()}: <{Mode}>, <{Transparency}>";
		}

		/// <summary>
		/// Get the Xml-string for the transparency
		/// </summary>
		/// <param name="indentLevel"></param>
		/// <returns></returns>
		public string AsToolsXml(int indentLevel = 0)
		{
			return AsToolsXml(this, indentLevel);
		}

		/// <summary>
		/// Get the Xml-string for the transparency
		/// </summary>
		/// <param name="transparency"></param>
		/// <param name="indentLevel"></param>
		/// <returns></returns>
		public static string AsToolsXml(PropertyTransparency transparency, int indentLevel = 0)
		{
			// Transparency is specified?
			bool hasValue = transparency != null && transparency.HasValue;

			var indentStr = StringUtils.GenerateIndent(indentLevel);
			var retVal = string.Empty;

			retVal += indentStr + "<Transparency>" + Environment.NewLine;
			retVal += indentStr + "  <BasicPropInfo>" + Environment.NewLine;

			if (hasValue)
			{
				// The number is written only in Value mode; Layer and Block are written as
				// underscore-prefixed keywords.
				var value = transparency.Mode == PropertyTransparencySlider.TransparencyMode.Value ? (object)transparency.Transparency :
					transparency.Mode       == PropertyTransparencySlider.TransparencyMode.ByLayer ? "_ByLayer" : "_ByBlock";

				retVal += indentStr + $"    <PropValue unspecified=\"{(hasValue ? "FALSE" : "TRUE")}\" valueType=\"1\" value=\"{value}\" />" + Environment.NewLine;
			}
			else
			{
				// Reached for null or Block, and still writes unspecified="FALSE" with no value
				// attribute.
				retVal += indentStr + "    <PropValue unspecified=\"FALSE\" valueType=\"1\" />" + Environment.NewLine;
			}

			retVal += indentStr + "  </BasicPropInfo>" + Environment.NewLine;
			retVal += indentStr + "</Transparency>" + Environment.NewLine;

			return retVal;
		}

		/// <summary>
		/// Compare the instance to a second instance for equivalency
		/// </summary>
		/// <param name="second"></param>
		/// <returns></returns>
		public bool Compare(PropertyTransparency second)
		{
			// NOTE: Reference equality is done in non-static wrapper!
			if (second == null) { return false; }

			// Transparency is compared in every mode, so two Layer instances with different stored
			// numbers are not equal.
			if (Mode != second.Mode || Transparency != second.Transparency) { return false; }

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

			// The cast throws InvalidCastException for arguments of another type.
			return ((PropertyTransparency)first).Compare((PropertyTransparency)second);
		}

		/// <summary>
		/// Object.Equals override
		/// </summary>
		/// <param name="second"></param>
		/// <returns></returns>
		public override bool Equals(object second)
		{
			if (second == null) { return false; }
			return second is PropertyTransparency && Compare((PropertyTransparency)second);
		}

		/// <summary>
		/// == operator override
		/// </summary>
		/// <param name="first"></param>
		/// <param name="second"></param>
		/// <returns></returns>
		public static bool operator ==(PropertyTransparency first, PropertyTransparency second)
		{
			return PropertyTransparency.Equals(first, second);
		}

		/// <summary>
		/// != operator override
		/// </summary>
		/// <param name="first"></param>
		/// <param name="second"></param>
		/// <returns></returns>
		public static bool operator !=(PropertyTransparency first, PropertyTransparency second)
		{
			return !PropertyTransparency.Equals(first, second);
		}

		/// <summary>
		/// GetHashCode override
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			unchecked
			{
				// The hash uses the same two fields as Compare, keeping equal objects on equal
				// hashes.
				int hash = 7 * 3;
				hash = (hash ^         Mode.GetHashCode() ) * 3;
				hash = (hash ^ Transparency.GetHashCode() );

				return hash;
			}
		}
		#endregion
	}
}
