/*
 * Declares a manager of link configuration handlers. It adds one from a LinkConfiguration and
 * removes, reloads or updates handlers. It also gets or creates external data sources by file
 * name, registering and unregistering user objects on each.
 */
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using System.Collections.Generic;

namespace FenroNor.PluginUtils.PlantLink
{
	public interface ILinkConfigurationsManager
	{
		void RemoveLinkHandler(ILinkConfigurationHandler linkHandler);
		void ReloadLinkHandler(ILinkConfigurationHandler linkHandler);
		ILinkConfigurationHandler AddNewLinkConfig(LinkConfiguration linkConfig);
		List<ILinkConfigurationHandler> LinkConfigurationHandlers { get; }
		string GetCurrentLinkConfigPath();
		ExternalDataSource GetOrCreateExternalDataSourceAndRegisterUser(object user, string dataSourceFileName, DataSourceType dataSourceType);
		void UnregisterUserFromExternalDataSource(object user, string dataSourceFileName);
		void ReloadLinkHandlers();
		void UpdateLinkConfigurationHandlers();
		/// <summary>
		/// The three Raise methods each take the affected handler, for delete, update and add
		/// respectively.
		/// </summary>
		void RaiseDeleteHandler(ILinkConfigurationHandler linkHandler);
		void RaiseUpdateHandler(ILinkConfigurationHandler linkHandler);
		void RaiseAddHandler(ILinkConfigurationHandler linkHandler);
	}
}
