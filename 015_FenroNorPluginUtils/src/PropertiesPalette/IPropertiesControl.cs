/*
 * Reports whether the cursor is over the data grid and accepts dropped grid rows.
 */
using System.Collections.Generic;

namespace FenroNor.PluginUtils.PropertiesPalette
{
	public interface IPropertiesControl
	{
		bool IsCursorOverDataGrid { get; }
		void DropRows(List<GridRow> propertyRows);
	}
}
