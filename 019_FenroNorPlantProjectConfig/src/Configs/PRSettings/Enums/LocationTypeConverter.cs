/*
 * Shows LocationType values as localized text from PlantToolsResources when converting to string;
 * a value outside the three cases becomes an empty string, and a null value or any other target
 * type falls back to EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectConfig.Configs.PRSettings.Enums
{
	public class LocationTypeConverter : EnumConverter
	{
		public LocationTypeConverter(Type enumType) : base(enumType)
		{
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value != null && destinationType == typeof(string))
			{
				LocationType tmp = (LocationType)value;
				switch (tmp)
				{
					case LocationType.General:
						return PlantToolsResources.Location_General;

					case LocationType.Project:
						return PlantToolsResources.Location_Project;

					case LocationType.Custom:
						return PlantToolsResources.Location_Custom;
				}

				return string.Empty;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
