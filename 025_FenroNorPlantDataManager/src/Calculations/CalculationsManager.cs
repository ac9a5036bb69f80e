/*
 * Owns the calculation handlers of a project. It builds one handler per configuration file listed
 * in the settings' calculation collection and disposes handlers when they are removed or reloaded,
 * or when the manager is disposed. The constructor loads every configuration and shows one warning
 * when any handler reports a wrong plant project id. UpdateCalculationsInProject walks the
 * handlers and turns each handler's outcome into rows of an UpdateCalculationsResult; only
 * handlers whose script compiled successfully actually run. Handlers added through
 * AddNewConfiguration join the same list and are updated and disposed like the loaded ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PluginUtils.Calculations;
using log4net;

namespace FenroNor.PlantDataManager.Calculations;

internal class CalculationsManager : IDisposable, ICalculationsManager
{
    private static ILog Log => LogHelper.Log();

    #region Members

    /// <summary>
    /// Every handler in this list is disposed by RemoveHandler, RemoveConfigs or Dispose.
    /// ConfigurationHandlers returns this same list instance.
    /// </summary>
    private readonly List<ICalculationHandler> _calcHandlers = new List<ICalculationHandler>();
    #endregion

    #region properties

    public CalculationsManager(ProjectManager projectManager)
    {
        ProjectManager = projectManager;

        LoadConfigs();

        // This check runs after LoadConfigs so it sees every loaded handler. One warning covers
        // any number of affected handlers.
        var duplicateCalcs = _calcHandlers.Where(o => o.StatusDetails.Status == CalculationStatus.WrongPlantProjectId).ToList();
        if (duplicateCalcs is { Count: > 0 })
        {
            var title = PlantToolsResources.Calculation_Duplicate_Instruction;
            var content0 = PlantToolsResources.Calculation_Duplicate_Content0;
            var content1 = PlantToolsResources.Calculation_Duplicate_Content1;

            // The two content texts are passed as a single string, separated by a pipe.
            var msg = string.Join("|", new List<string>() { content0, content1 });
            GenericDialog.ShowWarning(1182, null, title, msg);
        }
    }

    public List<ICalculationHandler> ConfigurationHandlers => _calcHandlers;
    internal ProjectManager ProjectManager { get; }
    #endregion

    #region public methods

    public void RemoveHandler(ICalculationHandler handler)
    {
        // Only a handler that is in the list gets disposed; any other handler is left untouched.
        if (_calcHandlers.Contains(handler))
        {
            _calcHandlers.Remove(handler);
            handler.Dispose();
        }
    }

    /// <summary>
    /// Reloades the Configuration from the file from plantx folder
    /// </summary>
    /// <param name="handler"></param>
    public void ReloadHandler(ICalculationHandler handler)
    {
        handler.ReloadConfiguration();
    }

    /// <summary>
    /// Reloades the Configuration from the file from a given path
    /// </summary>
    /// <param name="handler"></param>
    /// <param name="configurationNewFilePath"></param>
    public void ReloadHandler(ICalculationHandler handler, string configurationNewFilePath)
    {
        handler.ReloadConfiguration(configurationNewFilePath);
    }

    /// <summary>
    /// Adds a new configuration to the list of loaded handlers 
    /// </summary>
    /// <param name="fullFileName"></param>
    public ICalculationHandler AddNewConfiguration(string fullFileName)
    {
        // Nothing is caught here, so an exception from the constructor reaches the caller and no
        // handler is added.
        var calcHandler = new CalculationHandler(this, fullFileName);
        _calcHandlers.Add(calcHandler);
        return calcHandler;
    }

    /// <summary>
    /// Removes existing and reloads all calculation configurations
    /// </summary>
    public void ReloadConfigurations(bool keepCollectionCheckedOut = false)
    {
        // Every existing handler is disposed before the files are read again, so references taken
        // earlier from ConfigurationHandlers point to disposed handlers.
        RemoveConfigs();
        LoadConfigs(keepCollectionCheckedOut);
    }

    /// <summary>
    /// Updates all loadad calculations and refreshes its value in project
    /// </summary>
    internal UpdateCalculationsResult UpdateCalculationsInProject()
    {
        UpdateCalculationsResult result = new UpdateCalculationsResult();

        // An empty list returns only a message and no rows.
        if (_calcHandlers.Count == 0)
        {
            result.Message = PlantToolsResources.Msg_NoCalculationsInProject;
            return result;
        }

        bool hasValidCalculation = false;
        foreach (var hdl in _calcHandlers)
        {
            string projectNameVer;
            string calculationName;
            var ver = string.Empty;
            var handler = (CalculationHandler)hdl;
            // The display info is fetched before the try, so the catch can label its row with the
            // same names.
            handler.GetConfigurationDisplayInfo(out projectNameVer, out calculationName, out ver);

            try
            {
                // Handlers with any other status add one row holding their status description; it
                // is flagged as an error unless it is a compilation warning.
                if (hdl.StatusDetails.Status == CalculationStatus.ScriptCompilationSuccess)    // only work with valid and compiled handlers
                {
                    hasValidCalculation = true;
                    List<(long objectIdInt, string text, string additionalInfo)> failedObjects = handler.UpdateCalculationsInProject();

                    // A null or empty list means every object updated, which gives one success
                    // row. Otherwise each failed object adds its own error row.
                    if (failedObjects == null || failedObjects.Count == 0)
                    {
                        result.AddResult(projectNameVer, calculationName, ver, PlantToolsResources.UpdateSucceeded, false);
                        continue;
                    }

                    foreach (var item in failedObjects)
                    {
                        long id = item.objectIdInt;
                        string strAnalysoData = item.text;
                        string info = item.additionalInfo;

                        // For example, id 42 with text X fills the resource format with 42 and X,
                        // and any non-empty additional info is appended on a new line.
                        string sError = string.Format(PlantToolsResources.Calculations_ObjectUpdateFailed, id, strAnalysoData);
                        if (!string.IsNullOrEmpty(info))
                            sError += $"\n{info}";
                        result.AddResult(projectNameVer, calculationName, ver, sError, true);
                    }
                }
                else
                {
                    result.AddResult(projectNameVer, calculationName, ver, hdl.StatusDetails.Description, hdl.StatusDetails.Status != CalculationStatus.ScriptCompilationWarning);
                }
            }
            catch (Exception ex)
            {
                // An exception from one handler becomes an error row for that handler, and the
                // loop goes on with the next one.
                string errorMsg = string.Format(PlantToolsResources.UpdateFailed, ex.Message);
                result.AddResult(projectNameVer, calculationName, ver, new Exception(errorMsg, ex));
            }
        }

        // For example, with one handler at a compilation warning and one that failed to compile,
        // both status rows are kept and this message is set as well.
        if (!hasValidCalculation)   // All existing calcs are not valid
        {
            result.Message = PlantToolsResources.Msg_NoActiveCalculationsInProject;
            return result;
        }

        return result;
    }
    #endregion

    #region helper

    private void LoadConfigs(bool keepCollectionCheckedOut = false)
    {
        if (SettingsManager.Instance.CalculationConfigurationCollection.Collection != null)
        {
            // The loop iterates over a copy because building handlers can change the collection,
            // as the note below says. Changing a list while enumerating it directly would throw.
            foreach (var fileName in new List<string>(SettingsManager.Instance.CalculationConfigurationCollection.Collection))
            {
                var fileNameFull = Path.Combine(CalculationConfigurationCollection.ProjectCalculationsSettingsFolder,
                    fileName);
                try
                {
                    var hdl = new CalculationHandler(this, fileNameFull);
                    // Handlers whose configuration comes back null are dropped. Exceptions are
                    // logged per file, so one bad file does not stop the rest.
                    if (hdl.Configuration != null)
                    {
                        _calcHandlers.Add(hdl);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(nameof(LoadConfigs), ex);
                }
            }
        }

        // LoadConfigs changed the CalculationConfigurationCollection --> it will be reloaded in plantx file --< overwrite it
        SettingsManager.Instance.CalculationConfigurationCollection.Save(false);
    }

    /// <summary>
    /// Removes all existing calculation configurations with dispose
    /// </summary>
    private void RemoveConfigs()
    {
        // The decrement and the increment cancel out, so i stays at 0. Each pass removes and
        // disposes the first handler until the list is empty.
        for (int i = 0; i < _calcHandlers.Count; i--, i++)
        {
            var hdl = _calcHandlers[i];
            _calcHandlers.Remove(hdl);
            hdl.Dispose();
        }
    }

    public void Dispose()
    {
        try
        {
            // An exception from any handler's Dispose is logged and not rethrown, so disposing the
            // manager never throws.
            foreach (var calcHandler in _calcHandlers)
            {
                calcHandler.Dispose();
            }
            _calcHandlers.Clear();

        }
        catch (Exception ex)
        {
            Log.Error("[Dispose] - ex", ex);
        }
    }

    #endregion
}
