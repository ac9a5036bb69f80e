/*
 * Loads calculation configurations and answers which properties are tied together by calculations.
 * Each CalculationHandler wraps one configuration file and records any load failure instead of
 * throwing it. A handler with a failure reports IsValid as false and returns null for its members.
 * CalculationsManager builds one handler per file listed in the settings, and builds them again on
 * Refresh. For a given object and property, GetUsedProperties gathers the other properties that
 * take part in the same calculations.
 */
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Utilities;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using FenroNor.ElriTor;

namespace FenroNor.PlantDataManagerPlugin
{
  internal class CalculationHandler
  {
    private readonly CalculationConfiguration _calcConfig;
    private readonly Exception _loadError;

    /// <summary>
    /// A failure in Load is stored rather than thrown, so a bad file still produces a handler, one
    /// that reports IsValid as false.
    /// </summary>
    public CalculationHandler(string calcConfigFile)
    {
      try
      {
        _calcConfig = CalculationConfiguration.Load(calcConfigFile, true);
      }
      catch (Exception ex)
      {
        _loadError = ex;
      }
    }

    /// <summary>
    /// Valid only when the file loaded, is not disabled, and names both a class and a target
    /// property.
    /// </summary>
    public bool IsValid
    {
      get
      {
        if (_loadError == null && _calcConfig != null)
        {
          if (_calcConfig.Disabled)
          {
            return false;
          }

          if (string.IsNullOrEmpty(_calcConfig.ClassName) || string.IsNullOrEmpty(_calcConfig.PropertyName))
          {
            return false;
          }

          return true;
        }

        return false;
      }
    }

    public string ClassName
    {
      get
      {
        if (_loadError == null && _calcConfig != null)
        {
          return _calcConfig.ClassName;
        }

        return null;
      }
    }

    public string PropertyName
    {
      get
      {
        if (_loadError == null && _calcConfig != null)
        {
          return _calcConfig.PropertyName;
        }

        return null;
      }
    }

    public List<string> UsedClassProperties
    {
      get
      {
        if (_loadError == null && _calcConfig != null)
        {
          return _calcConfig.UsedClassProperties;
        }

        return null;
      }
    }

    public ProjectPartType ProjectPartType
    {
      get
      {
        if (_calcConfig != null && IsValid)
        {
          if (_calcConfig.ClassType == FenroNor.PlantProjectConfig.Configs.CalculationConfig.Enums.ClassType.LineClass)
          {
            return ProjectPartType.Piping;
          }
          else if (_calcConfig.ClassType == FenroNor.PlantProjectConfig.Configs.CalculationConfig.Enums.ClassType.InstanceClass)
          {
            return ProjectPartType.Piping;
          }
        }

        // Class types other than pipe and equipment, as well as invalid handlers, map to Unknown,
        // which matches no real part type in GetUsedProperties.
        return ProjectPartType.Unknown;
      }
    }

    /// <summary>
    /// False for invalid handlers or when the configuration lists no used properties, whatever
    /// propertyName is.
    /// </summary>
    public bool IsPropertyUsedInExpression(string propertyName)
    {
      return IsValid
             && _calcConfig != null
             && _calcConfig.UsedClassProperties != null
             && _calcConfig.UsedClassProperties.Contains(propertyName);
    }
  }

  internal class CalculationsManager
  {
    private readonly ProjectManager _prjMng;
    private readonly List<CalculationHandler> _calcHandlers = new List<CalculationHandler>();

    private static ILog Log
    {
      get { return PlantToolLogger.LogHelper.Log(); }
    }

    public CalculationsManager(ProjectManager prjMng)
    {
      _prjMng = prjMng;

      LoadCalculations();
    }

    internal ProjectManager ProjectManager => _prjMng;

    internal void Refresh()
    {
      _calcHandlers.Clear();
      LoadCalculations();
    }

    /// <summary>
    /// Returns an empty list when the part type has no manager. For example, a handler with
    /// PropertyName "Total" and UsedClassProperties "A" and "B" gives "Total" and "B" when queried
    /// for "A", and gives "A" and "B" when queried for "Total". The queried property itself is
    /// never included, and names repeated across handlers appear once.
    /// </summary>
    internal List<string> GetUsedProperties(ProjectPartType partType, PlantObjectId plantObjectId, string property)
    {
      List<string> result = new List<string>();

      var projectPartManager = _prjMng.GetProjectPartManager(partType);
      if (projectPartManager != null)
      {
        foreach (CalculationHandler ch in _calcHandlers)
        {
          // The part type is compared first, so handlers that map to Unknown never match a real
          // part type.
          if (ch.IsValid && partType == ch.ProjectPartType)
          {
            if (projectPartManager.IsObjectOfClassType(plantObjectId, ch.ClassName))
            {
              if (ch.IsPropertyUsedInExpression(property) || property == ch.PropertyName)
              {
                if (ch.PropertyName != property && !result.Contains(ch.PropertyName))
                {
                  result.Add(ch.PropertyName);
                }

                if (ch.UsedClassProperties != null)
                {
                  foreach (string upn in ch.UsedClassProperties)
                  {
                    if (upn != property && !result.Contains(upn))
                    {
                      result.Add(upn);
                    }
                  }
                }
              }
            }
          }
        }
      }

      return result;
    }

    private void LoadCalculations()
    {
      // File names from the settings are resolved against the project calculations folder. A file
      // that fails to load still adds a handler, because the handler keeps the error itself.
      CalculationConfigurationCollection calcConfigCol = SettingsManager.Instance.CalculationConfigurationCollection;
      if (calcConfigCol.Collection != null)
      {
        foreach (var calcFile in calcConfigCol.Collection)
        {
          string calcConfigFile = Path.Combine(CalculationConfigurationCollection.ProjectCalculationsSettingsFolder, calcFile);
          try
          {
            CalculationHandler ch = new CalculationHandler(calcConfigFile);
            _calcHandlers.Add(ch);

          }
          catch (Exception ex)
          {
            Log.Error(nameof(LoadCalculations), ex);
          }
        }
      }
    }

    private string GetCurrentCalculationsPath()
    {
      // get the current ACPlantTools config path
      return CalculationsUtils.AssembleConfigurationsFolderPath(_prjMng.ProjectFolder);
    }
  }
}
