/*
 * Looks up a bolt part's values by property name. The indexer answers a fixed set of names itself,
 * using the accessor's own length and unit or the part's parent chain. Any other name is passed to
 * the part's own categorized property. When no length or unit is given, both fall back to
 * defaults: the length to a fixed value chosen by the parent's nominal unit, the unit to "mm".
 */
using System;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Utilities;
using Autodesk.AutoCAD.Runtime;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts
{
	public class BoltPartsPartPropertyAccessor : IPropertyAccessor
	{
		#region Fields
		private readonly BoltPartsPart _boltPartsPart;
		private string _lengthUnit;
		/// <summary>
		/// A negative value means no length was given, which makes the Length getter use its
		/// fallback.
		/// </summary>
		private double _length = -1;
		#endregion

		#region Con-/Destructor
		public BoltPartsPartPropertyAccessor(BoltPartsPart boltPartsPart, double length, string lengthUnit) 
		{
			_boltPartsPart = boltPartsPart;
			Length = length;
			LengthUnit = lengthUnit;
		}
		#endregion

		#region IPropertyAccessor Implementations
		public bool NullConvert { get; set; }
		#endregion

		#region IPropertyAccessor Implementations
		/// <summary>
		/// Returns null when the part has no property of that name.
		/// </summary>
		internal object GetValue(string propertyName)
		{
			object value = null;
			CategorizedPropertyObject po = _boltPartsPart[propertyName];

			if (po != null)
				value = po.ValueObject;

			return value;
		}

		private double Length
		{
			get
			{
				// Example: constructing with -1 when the parent's nominal unit is "in" yields
				// 12.75; any other unit yields 123.45.
				if (_length < 0)
				{
					if (_boltPartsPart.Parent.NominalUnit == "in")
						return 12.75;
					return 123.45;
				}
				// A length of zero or more is the length given to the constructor and is returned as is.
				return _length;
			}
			set
			{
				_length = value;
			}
		}

		public string LengthUnit
		{
			get
			{
				if (string.IsNullOrEmpty(_lengthUnit))
					return "mm";
				return _lengthUnit;
			}
			set
			{
				_lengthUnit = value;
			}
		}

		public object this[string propertyName] 
		{ 
			get
			{
				object value = null;

				switch(propertyName)
				{
					case "Length":
					{
						value = Length;
						break;
					}
					case "LengthAsDecimal":
					{
						value = Length.ToString();
						break;
					}
					case "LengthAsArchitectural":
					{
						// Length is taken to be in LengthUnit, so it is scaled to inches before it
						// is formatted in inches.
						double factor = Utilities.Utilities.GetLengthConversionFactor(LengthUnit, "in");
						value = Converter.DistanceToString(Length * factor, DistanceUnitFormat.Architectural, 6);
						break;
					}
					case "LengthAsInch":
					{
						double factor = Utilities.Utilities.GetLengthConversionFactor(LengthUnit, "in");
						value = Converter.DistanceToString(Length * factor, DistanceUnitFormat.Fractional, 6) + "\"";
						break;
					}
					case "FlangeStandard":
					{
						// FlangeStandard and IsLugSet are read from the object reached by
						// following Parent three times from the part.
						value = _boltPartsPart.Parent.Parent.Parent.FlangeStandard;
						break;
					}
					case "IsBolt":
					{
						value = _boltPartsPart.BoltParts.BoltCalculationSettings.BoltLengthStandards[_boltPartsPart.PartType].IsBoltClass;
						break;
					}
					case "IsLugSet":
					{
						value = _boltPartsPart.Parent.Parent.Parent.IsLugSet;
						break;
					}
					case "NominalDiameter":
					{
						value = _boltPartsPart.Parent.NominalDiameter;
						break;
					} 
					case "NominalUnit":
					{
						value = _boltPartsPart.Parent.NominalUnit;
						break;
					}
					case "NominalDiameterDisplay":
					{
						value = _boltPartsPart.Parent.NominalDiameterDisplay;
						break;
					}
					case "PressureClass":
					{
						value = _boltPartsPart.Parent.PressureClass;
						break;
					}
					default:
					{
						// Names not matched above go to the part itself, so an unknown name yields
						// null.
						value = GetValue(propertyName);
						break;
					}
				}
				return value;
			}
		}
		#endregion
	}
}
