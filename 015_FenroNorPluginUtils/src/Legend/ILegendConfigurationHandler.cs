/*
 * Declares one legend configuration handler. It exposes its file, project flag, class type,
 * status, configuration, user settings, class display names and missing classes, and can be
 * initialized and reloaded.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using System;
using System.Collections.Generic;

namespace FenroNor.PluginUtils.Legend
{
	public interface ILegendConfigurationHandler : IDisposable
	{
		string LegendConfigFileName { get; }
		bool IsProjectRelated { get; }
		string Name { get; }
		ClassType? LegendConfigClassType { get; }
		DataLegendStatus LegendStatus { get; }
		LegendConfiguration LegendConfig { get; }
		LegendConfigUserSettings UserSettings { get; }
		Dictionary<string, string> ClassDisplayNames { get; }
		List<string> MissingClasses { get; }
		void Initialize();
		void ReloadLegendConfig();
	}
}
