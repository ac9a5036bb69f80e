/*
 * Declares a manager holding a list of calculation handlers. It adds one per configuration file
 * and removes or reloads single handlers or all of them.
 */
using System.Collections.Generic;

namespace FenroNor.PluginUtils.Calculations
{
    public interface ICalculationsManager
	{
        void RemoveHandler(ICalculationHandler handler);
		void ReloadHandler(ICalculationHandler handler);
		void ReloadHandler(ICalculationHandler handler, string configurationNewFilePath);
		ICalculationHandler AddNewConfiguration(string fullFileName);
		List<ICalculationHandler> ConfigurationHandlers { get; }
		void ReloadConfigurations(bool keepCollectionCheckedOut);
	}
}
