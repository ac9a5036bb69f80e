using System;
using System.Collections.Generic;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using log4net;

namespace FenroNor.PlantDataManagerPlugin
{
  /// <summary>
  /// The project's link configurations, read from the settings collection, as far as the data
  /// import needs them: which class properties a link ties together.
  /// </summary>
  internal class LinkConfigurationsManager
  {
    private readonly ProjectManager _prjMng;
    private readonly List<LinkConfiguration> _linkConfigs = new List<LinkConfiguration>();

    private static ILog Log
    {
      get { return PlantToolLogger.LogHelper.Log(); }
    }

    public LinkConfigurationsManager(ProjectManager prjMng)
    {
      _prjMng = prjMng;

      LoadLinkConfigurations();
    }

    /// <summary>
    /// Rereads the configurations from the settings collection, so edits take effect.
    /// </summary>
    internal void Refresh()
    {
      _linkConfigs.Clear();
      LoadLinkConfigurations();
    }

    /// <summary>
    /// Lists the other class properties that an enabled link on the object's class ties to the
    /// given one (its linked and mapped class columns), with the given property left out and no
    /// duplicates.
    /// </summary>
    internal List<string> GetLinkConfigUsedProperties(ProjectPartType partType, PlantObjectId plantObjectId, string property)
    {
      List<string> result = new List<string>();

      var projectPartManager = _prjMng.GetProjectPartManager(partType);
      if (projectPartManager == null)
      {
        return result;
      }

      foreach (LinkConfiguration linkConfig in _linkConfigs)
      {
        if (linkConfig.LinkDisabled || !linkConfig.UseInPDM || string.IsNullOrEmpty(linkConfig.ClassName)
            || !projectPartManager.IsObjectOfClassType(plantObjectId, linkConfig.ClassName))
        {
          continue;
        }

        List<string> columns = new List<string>();
        linkConfig.LinkedColumns?.ForEach(c => columns.Add(c.ClassColumn));
        linkConfig.MappedColumns?.ForEach(c => columns.Add(c.ClassColumn));
        if (!columns.Contains(property))
        {
          continue;
        }

        foreach (string column in columns)
        {
          if (!string.IsNullOrEmpty(column) && column != property && !result.Contains(column))
          {
            result.Add(column);
          }
        }
      }

      return result;
    }

    private void LoadLinkConfigurations()
    {
      LinkConfigurationCollection linkConfigCol = SettingsManager.Instance.LinkConfigurationCollection;
      if (linkConfigCol?.Collection == null)
      {
        return;
      }

      foreach (string linkConfigFile in linkConfigCol.Collection)
      {
        try
        {
          LinkConfiguration linkConfig = linkConfigCol[linkConfigFile];
          if (linkConfig != null)
          {
            _linkConfigs.Add(linkConfig);
          }
        }
        catch (Exception ex)
        {
          Log.Error(nameof(LoadLinkConfigurations), ex);
        }
      }
    }
  }
}
