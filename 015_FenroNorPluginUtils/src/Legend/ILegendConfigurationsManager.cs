/*
 * Declares a manager of legend handlers. It adds one per file with a project flag, removes or
 * reloads one or all, and returns the current config path with an out flag.
 */
using System.Collections.Generic;

namespace FenroNor.PluginUtils.Legend
{
    public interface ILegendConfigurationsManager
	{
        void RemoveLegendHandler(ILegendConfigurationHandler legendHandler);
		void ReloadLegendHandler(ILegendConfigurationHandler legendHandler);
		ILegendConfigurationHandler AddNewLegendConfig(string fullFileName, bool isProjectRelated);
		IEnumerable<ILegendConfigurationHandler> LegendConfigurationHandlers { get; }
		string GetCurrentLegendConfigPath(out bool isProjectRelated);
		void ReloadLegendConfigs();
	}
}
