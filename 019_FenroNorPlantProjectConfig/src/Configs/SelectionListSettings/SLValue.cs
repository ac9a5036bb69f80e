/*
 * A plain pair of a selection-list value and its optional description.
 */
namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings
{
	public class SLValue
	{
		public string Value { get; set; }
		public string Description { get; set; }
	}
}
