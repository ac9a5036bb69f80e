using System.Linq;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.ProcessPower.PartsRepository;
using log4net;
using FenroNor.PlantToolLogger;
using System.Globalization;

namespace FenroNor.PlantProjectConfig.Utilities
{
	/// <summary>
	/// Wraps a Plant nominal diameter together with its alternative size so both can be shown and
	/// keyed without going back to the parts API.
	/// </summary>
	public class NominalDiameterClass
	{
		private readonly double _nominalDiameter;
		private readonly string _nominalUnit;
		private string _nominalDiameterDisplay;
		private readonly NominalDiameter _plantNominalDiameter;
		private readonly double _alternativeNominalDiameter;
		private readonly string _alternativeNominalUnit;
		private string _alternativeNominalDiameterDisplay;
		private readonly NominalDiameter _alternativePlantNominalDiameter;
		private static ILog Log { get { return LogHelper.Log(); } }

		/// <summary>
		/// Constructor to create a NomialDiameterClass object
		/// </summary>
		/// <param name="nominalDiameter">Diameter value of the item</param>
		/// <param name="nominalUnit">Unit of this NominalDiameter class in "" (double quotes) or "inch" or "in" or "mm"</param>
		/// <param name="nominalDiameterDisplay">Instead of get the display strng each time from ToDisplayString, it's better to have this attribute string to store and save the object (if needed)
		/// Normally display string get displayed in nominal size value column (not nominal key value)</param>
		/// <param name="altNominalDiameter"></param>
		/// <param name="altNominalUnit"></param>
		/// <param name="altNominalDiameterDisplay"></param>
		public NominalDiameterClass(double nominalDiameter, string nominalUnit, string nominalDiameterDisplay,
			double altNominalDiameter = -1, string altNominalUnit = null, string altNominalDiameterDisplay = null)
		{
			_nominalDiameter = nominalDiameter;
			_nominalUnit = nominalUnit;
			_nominalDiameterDisplay = nominalDiameterDisplay;
			_plantNominalDiameter = new NominalDiameter(NominalUnit, NominalDiameter);
			// Any alternative value of zero or below, including the default -1, falls back to the
			// main value, so the alternative pair is never left empty.
			_alternativeNominalDiameter = altNominalDiameter > 0 ? altNominalDiameter : nominalDiameter;
			_alternativeNominalUnit = !string.IsNullOrWhiteSpace(altNominalUnit)
				? altNominalUnit : this._nominalUnit;
			// A blank alternative display falls back to the main display text, which may itself be
			// blank and is not regenerated here.
			_alternativeNominalDiameterDisplay = !string.IsNullOrWhiteSpace(altNominalDiameterDisplay) ? altNominalDiameterDisplay : nominalDiameterDisplay;
			_alternativePlantNominalDiameter = new NominalDiameter(_alternativeNominalUnit, _alternativeNominalDiameter);
		}

		/// <summary>
		/// Takes every value from the Plant object, so the alternative size comes from
		/// GetAlternativeND rather than from caller input.
		/// </summary>
		public NominalDiameterClass(NominalDiameter nominalDiameter)
		{
			_plantNominalDiameter = nominalDiameter;
			_nominalDiameter = nominalDiameter.Value;
			_nominalUnit = nominalDiameter.Units;
			_nominalDiameterDisplay = nominalDiameter.ToDisplayString(null);
			_alternativePlantNominalDiameter = nominalDiameter.GetAlternativeND(null);
			_alternativeNominalDiameter = _alternativePlantNominalDiameter.Value;
			_alternativeNominalUnit = _alternativePlantNominalDiameter.Units;
			_alternativeNominalDiameterDisplay = _alternativePlantNominalDiameter.ToDisplayString(null);
		}

		/// <summary>
		/// Standardized method to generate the Nominal Size Key used in the mapping.
		/// Returns format "in27" for a 27" nominal diameter.
		/// </summary>
		public string NominalDiameterKey
		{
			get
			{
				// The key is unit followed by the invariant-culture number, e.g. unit "in" and 2.5
				// give "in2.5", independent of the machine's decimal separator.
				return GenerateNominalKey(NominalDiameter, NominalUnit);
			}
		}

		/// <summary>
		/// To access the nominal diameter display string show on screen, if nominal diameter display string itself is empty, then convert the nominal diameter
		/// number value to string in format 1A as add " after number, create nominal size display string combine number and unit
		/// </summary>
		public string NominalDiameterDisplay
		{
			get
			{
				// The display text is built lazily once and then cached in the field, so a later
				// change of culture does not alter it.
				if (string.IsNullOrWhiteSpace(_nominalDiameterDisplay))
				{
					_nominalDiameterDisplay = NominalDiameter.ToString(CultureInfo.InvariantCulture);
					// Only the unit "in" gets fractional text with a trailing quote, e.g. 1.5
					// becomes 1-1/2"; every other unit keeps the plain invariant number.
					if (NominalUnit.Equals("in", System.StringComparison.CurrentCultureIgnoreCase))
					{
						_nominalDiameterDisplay = string.Format("{0}\"", 
							Autodesk.AutoCAD.Runtime.Converter.DistanceToString(NominalDiameter, Autodesk.AutoCAD.Runtime.DistanceUnitFormat.Fractional, 6));
					}
				}
				return _nominalDiameterDisplay;
			}
		}
		public double NominalDiameter
		{
			get
			{
				return _nominalDiameter;
			}
		}
		public string NominalUnit
		{
			get
			{
				return _nominalUnit;
			}
		}

		/// <summary>
		/// Helper method to generate the nominal size key from raw value and unit strings
		/// </summary>
		public static string GenerateNominalKey(double nominalSizeValue, string nominalSizeUnit)
		{
			// The value is not rounded, so 2.5 and 2.50000001 produce different keys.
			return string.Format("{0}{1}", nominalSizeUnit, nominalSizeValue.ToString(CultureInfo.InvariantCulture));
		}

		public NominalDiameter PlantNominalDiameter
		{
			get
			{
				return this._plantNominalDiameter;
			}
		}

		public double AlternativeNominalDiameter
		{
			get
			{
				return this._alternativeNominalDiameter;
			}
		}

		public string AlternativeNominalUnit
		{
			get
			{
				return this._alternativeNominalUnit;
			}
		}

		public string AlternativeNominalDiameterDisplay
		{
			get
			{
				return this._alternativeNominalDiameterDisplay;
			}
			set
			{
				this._alternativeNominalDiameterDisplay = value;
			}
		}
		public NominalDiameter AlternativePlantNominalDiameter
		{
			get
			{
				return this._alternativePlantNominalDiameter;
			}
		}

		public override string ToString()
		{
			return this.NominalDiameterDisplay;
		}

		public void DebugOutput()
		{
		}

		public static void NominalDiameter_DebugOutput(NominalDiameter nominalDiameter)
		{
		}
	}
}
