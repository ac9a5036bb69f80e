/*
 * Lets callers read and set a grid cell property's value and acquisition mode, with read-only and
 * tag checks.
 */
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PropertiesPalette
{
	public interface IDataGridCellAccessor
	{
		AcquisitionMode GetPropertyAcquisitionMode();
		string GetPropertyValue();
		void SetPropertyAcquisitionMode(AcquisitionMode mode);
		void SetPropertyValue(object value);
		bool IsPropertyReadOnly();
		bool IsPropertyTag();
	}
}
