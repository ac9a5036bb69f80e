/*
 * Declares legend drawing helpers: name-to-value pairs from a DWG path, annotation styles per
 * class, start point and size limits, and configuration name validation.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace FenroNor.PluginUtils.Legend
{
	public interface IExpressToolsUtils
	{
		Dictionary<string, string> ExtractObjectsFromFile(string dwgFlePath);
		StringCollection GetAnnotationStyles(string className);
		string DefineStartpointInDrawing();
		string DefineMaxLengthAndHeight(bool isLength);
		string AssembleLegendConfigurationsFolderPath(out bool isProjectRelated);
		void ValidateLegendConfigName(string configName);
	}
}
