/*
 * Shows a toolbar, a grid and a context menu for listing, creating, editing, importing, deleting
 * and enabling or disabling the calculation configurations of a plant project. SetCurrentProject
 * supplies the project and the calculations manager. The grid binds directly to the manager's
 * ConfigurationHandlers list, so most actions change that list or its handlers and then call
 * UpdateConfigList and UpdateConfigActions to rebind, reselect rows and refresh button states.
 * Configuration file names are also registered in the shared
 * SettingsManager.Instance.CalculationConfigurationCollection, whose remove marks UpdateConfigList
 * reads to drop stale handlers. Row colours, tooltips and the row indicator icon come from each
 * handler's status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using log4net;
using Resources = FenroNor.PlantToolResources.Resources.PlantToolsResources;

namespace FenroNor.PluginUtils.Calculations
{
  public class CalculationsUserControl : XtraUserControl
  {
    #region fields

    /// <summary>
    /// Project whose folder and databases are used to check files and resolve class definitions;
    /// set only by SetCurrentProject and may be null until then.
    /// </summary>
    private IPlantProject_ _project;
    /// <summary>
    /// Manager that owns the handler list bound to the grid; while it is null, UpdateConfigList
    /// leaves the grid empty and the new and delete actions return early.
    /// </summary>
    private ICalculationsManager _configsMng;
    /// <summary>
    /// Resolved through the helper on each access rather than stored in a field.
    /// </summary>
    private static ILog Log => PlantToolLogger.LogHelper.Log();
    /// <summary>
    /// Read once in the constructor; when true, rows whose configuration property type is
    /// PropertyType.Property cannot be edited from the toolbar or context menu.
    /// </summary>
    public bool IsInsideExe { get; }

    #endregion

    #region Construction / Destruction / Initialization

    public CalculationsUserControl()
    {
      // Removing before adding keeps exactly one subscription to the static language event, so
      // Localize runs once per language change.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
      IsInsideExe = AllModuleSettings.IsInsideExe;
      // InitializeComponent must run first, because every handler wiring and caption assignment
      // below uses the controls it creates.
      InitializeComponent();
      _gccConfig.SizeChanged -= OnConfig_SizeChanged;
      _gccConfig.SizeChanged += OnConfig_SizeChanged;
      _gcvConfig.MouseUp -= OnConfig_MouseUp;
      _gcvConfig.MouseUp += OnConfig_MouseUp;
      // Replaces the design-time placeholder captions with localized texts right after the
      // controls exist.
      Localize();
      SetVisualStyle();
    }

    #endregion

    #region Public

    /// <summary>
    /// Must be called before the actions can do anything, since the manager is only set here; it
    /// rebinds the grid and recomputes which buttons are enabled.
    /// </summary>
    public void SetCurrentProject(IPlantProject_ project, ICalculationsManager manager)
    {
      _project = project;
      _configsMng = manager;
      UpdateConfigList();
      UpdateConfigActions();
    }

    /// <summary>
    /// Switches only the new, edit, delete and import toolbar buttons; the refresh button and the
    /// context menu items are left unchanged.
    /// </summary>
    public void EnableFunctionality(bool enable)
    {
      _bbiNewConfig.Enabled = enable;
      _bbiEditConfig.Enabled = enable;
      _bbiDeleteConfig.Enabled = enable;
      _bbiImportConfig.Enabled = enable;
    }

    public void DisableFunctionality()
    {
      EnableFunctionality(false);
    }

    public void EnableFunctionality()
    {
      EnableFunctionality(true);
    }

    #endregion

    #region Localization

    /// <summary>
    /// Also runs on each language change, so every caption set here must come from resources for
    /// the UI to switch languages at runtime.
    /// </summary>
    public void Localize()
    {
      _bbiNewConfig.Caption = Resources.NewText;
      _bbiEditConfig.Caption = Resources.Edit;
      _bbiDeleteConfig.Caption = Resources.DeleteText;
      _bbiImportConfig.Caption = Resources.Configs_ImportFiles;
      _bbiRefreshConfig.Caption = Resources.Refresh;
      _bbiNewConfig_Menu.Caption = Resources.NewText;
      _bbiEditConfig_Menu.Caption = Resources.Edit;
      _bbiDeleteConfig_Menu.Caption = Resources.DeleteText;
      _bbiImportConfig_Menu.Caption = Resources.Configs_ImportFiles;
      _bbiRefreshConfig_Menu.Caption = Resources.Refresh;
      _bbiDisableConfig_Menu.Caption = Resources.Disable;
      _bbiEnableConfig_Menu.Caption = Resources.Enable;
      _bbiErrorDetails_Menu.Caption = Resources.ErrorDetails;
      _gvcModuleName.Caption = Resources.ModuleNameColumn;
      _gvcPropertyType.Caption = Resources.PropertyTypeColumn;
      _gvcClassName.Caption = Resources.Calculations_ClassName;
      _gvcPropertyName.Caption = Resources.Calculations_PropertyName;
      _gvcConfigStatus.Caption = Resources.StatusColumn;
      _gvcConfigDisabled.Caption = Resources.DisabledColumn;
    }

    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
      Localize();
    }

    #endregion

    #region Common Methods

    /// <summary>
    /// Rebinds the grid to the manager's handlers after pruning them, then selects the given
    /// handlers or, when none are given, the first row. A handler is removed when its settings path
    /// is non-blank and the file is missing from the project or marked for removal, or when its
    /// path was already seen. Example: two handlers with path "a.calc" keep only the first.
    /// </summary>
    private void UpdateConfigList(List<ICalculationHandler> selectHandler = null)
    {
      // Unbinding first makes the grid drop its old rows, including when the method returns early
      // for a missing manager.
      _gccConfig.DataSource = null;
      if (_configsMng == null) { return; }

      List<string> tmpSettingFullFileName = new List<string>();
      List<ICalculationHandler> removeHandlerList = new List<ICalculationHandler>();
      foreach (ICalculationHandler handler in _configsMng.ConfigurationHandlers)
      {
        string settingsFullFileName = handler.SettingsFullFileName;

        // A null project folder is passed through unchanged when no project is set.
        bool exists = new PTZipFileManager(_project?.ProjectFolder).FileExists(settingsFullFileName);

        // Blank paths skip the file checks but are still recorded below, so a second handler with
        // a blank path is removed as a repeat.
        if ((!string.IsNullOrWhiteSpace(settingsFullFileName)
             && (!exists
                 || SettingsManager.Instance.CalculationConfigurationCollection.ContainsForRemove(settingsFullFileName)))
            || tmpSettingFullFileName.Contains(settingsFullFileName))
        {
          removeHandlerList.Add(handler);
          continue;
        }
        // Resolving display names needs the project, so it is assigned to each kept configuration
        // before the lookup.
        handler.Configuration.Project = _project;
        // Called for its effect on the handler, whose ClassName and PropertyName feed the grid
        // columns.
        GetConfigurationDisplayInfo(handler, out var classLocalizedName, out var propertyLocalizedName, out var configDisabled);
        tmpSettingFullFileName.Add(settingsFullFileName);
      }

      bool isRemoved = false;
      // Removal is deferred to this loop because the handler list cannot be changed while the
      // first loop enumerates it.
      foreach (ICalculationHandler handler in removeHandlerList)
      {
        _configsMng.ConfigurationHandlers.Remove(handler);
        isRemoved = true;
      }

      if (isRemoved)
      {
        // After removals, the remaining Duplicate handlers may have lost their partner and need
        // their status recomputed.
        ReCheckStatus();
      }

      _gccConfig.DataSource = _configsMng.ConfigurationHandlers;
      _gcvConfig.OptionsView.ColumnAutoWidth = false;
      // A value of -1 lets best fit measure every row instead of a limited sample.
      _gcvConfig.OptionsView.BestFitMaxRowCount = -1;
      _gcvConfig.BestFitColumns();

      if (_gcvConfig.RowCount > 0)
      {
        int focusedViewHandler = -1;

        _gcvConfig.ClearSelection();
        if (selectHandler != null)
        {
          foreach (ICalculationHandler handler in selectHandler)
          {
            // Row handles are looked up after sorting, so the selection follows the handler
            // objects rather than list positions; the first handle found also gets focus.
            int sel = _gcvConfig.FindRow(handler);
            _gcvConfig.SelectRow(sel);
            if (focusedViewHandler == -1) { focusedViewHandler = sel; }
          }
        }
        else
        {
          _gcvConfig.SelectRow(0);
          focusedViewHandler = 0;
        }
        _gcvConfig.FocusedRowHandle = focusedViewHandler;
      }
    }

    /// <summary>
    /// Derives the localized class and property names for a handler and writes them onto the
    /// handler when the class definition is found. Property names come from the class definition
    /// first, then from the ExtraProperties enumeration, then from the raw configured name. With no
    /// configuration, the handler's Name is returned with a null property name.
    /// </summary>
    private void GetConfigurationDisplayInfo(ICalculationHandler handler, out string classLocalizedName,
      out string propertyLocalizedName, out bool configDisabled)
    {
      classLocalizedName = handler.Name;
      propertyLocalizedName = null;
      configDisabled = false;

      if ((handler.Configuration == null)) { return; }

      IClassDefinition configClass = GetConfigClassDefinition(handler);

      if (configClass != null)
      {
        handler.ClassName
          = classLocalizedName = configClass.LocalizedDisplayName;
        IClassPropertyDefinition classProp
          = configClass.GetProperty(handler.Configuration.PropertyName);
        if (classProp != null)
        {
          propertyLocalizedName = classProp.LocalizedDisplayName;
        }
        else
        {
          ExtraProperties? extraProp
            = ExtraPropertiesHandler.GetPropertyType(handler.Configuration.PropertyName);

          propertyLocalizedName = extraProp.HasValue
            ? extraProp.Value.DisplayName()
            : (propertyLocalizedName = handler.Configuration.PropertyName);
        }

        handler.PropertyName = propertyLocalizedName;
      }
      else
      {
        // Without a class definition, the raw configured names are returned and the handler's own
        // names are left as they were.
        classLocalizedName = handler.Configuration.ClassName;
        propertyLocalizedName = handler.Configuration.PropertyName;
      }

      #region Check for fix configuration

      // The class name "PnPDrawings" is replaced by its localized resource text and written back
      // to the handler.
      if (classLocalizedName.Equals("PnPDrawings"))
      {
        handler.ClassName = classLocalizedName = Resources.PnPDrawings_Localized;
      }
      #endregion

      configDisabled = handler.Configuration.Disabled;
    }

    /// <summary>
    /// Returns null when no class name is configured; instance classes are looked up in the
    /// P&amp;ID database and all other class types in the piping database, whose part or database
    /// may be null.
    /// </summary>
    private IClassDefinition GetConfigClassDefinition(ICalculationHandler handler)
    {
      if ((handler.Configuration == null) || 
          (string.IsNullOrEmpty(handler.Configuration.ClassName)))
      {
        return null;
      }

      return handler.Configuration.ClassType == PlantProjectConfig.Configs.CalculationConfig.Enums.ClassType.InstanceClass
        ? _project.PnIdProjectPart.Database.GetClassDefinition(handler.Configuration.ClassName)
        : _project.PipingProjectPart?.Database?.GetClassDefinition(handler.Configuration.ClassName);
    }

    #endregion

    #region Visual Style

    private void SetVisualStyle()
    {
      _bbiNewConfig.Glyph = Resources.NewImage;
      _bbiEditConfig.Glyph = Resources.EditImage;
      _bbiDeleteConfig.Glyph = Resources.DeleteImage;
      _bbiImportConfig.Glyph = Resources.ImportFiles;
      _bbiRefreshConfig.Glyph = Resources.RefreshGreen16x16;
      _bbiNewConfig_Menu.Glyph = Resources.NewImage;
      _bbiEditConfig_Menu.Glyph = Resources.EditImage;
      _bbiDeleteConfig_Menu.Glyph = Resources.DeleteImage;
      _bbiImportConfig_Menu.Glyph = Resources.ImportFiles;
      _bbiRefreshConfig_Menu.Glyph = Resources.RefreshGreen16x16;
      _bbiDisableConfig_Menu.Glyph = Resources.LampOff_16;
      _bbiEnableConfig_Menu.Glyph = Resources.LampOn_16;
    }

    #endregion

    #region I/O

    /// <summary>
    /// Returns the handler of the first selected row, or of the focused row when nothing is
    /// selected, or null when the chosen row handle is negative.
    /// </summary>
    private ICalculationHandler GetFirstSelectedConfig()
    {
      ICalculationHandler retVal = null;
      int[] selectedRows = _gcvConfig.GetSelectedRows();
      int focusedRow = -1;

      if (selectedRows.Length > 0)
      {
        focusedRow = selectedRows[0];
      }
      else
      {
        focusedRow = _gcvConfig.FocusedRowHandle;
      }

      if (focusedRow > -1)
      {
        retVal = (ICalculationHandler)_gcvConfig.GetRow(focusedRow);
      }

      return retVal;
    }

    private void OnNewConfig_Click(object sender, ItemClickEventArgs e)
    {
      HandleNewConfig();
    }

    /// <summary>
    /// Edits a brand-new configuration in the editor dialog; only on OK is it saved and added,
    /// after which the list is rebuilt with the new handler selected.
    /// </summary>
    private void HandleNewConfig()
    {
      try
      {
        if (_configsMng == null) { return; }

        CalculationConfiguration calcConfig = CalculationConfiguration.CreateNew();

        calcConfig.Project = _project;
        using (CalculationEditor dlg = new CalculationEditor(_project, _configsMng, calcConfig))
        {
          if (dlg.ShowDialog() != DialogResult.OK) { return; }

          List<ICalculationHandler> selectHandlers = new List<ICalculationHandler>();
          HandleNewConfig(calcConfig, ref selectHandlers);

          UpdateConfigList(selectHandlers);
          UpdateConfigActions();
        }
      }
      catch (Exception ex)
      {
        ShowError(ex);
      }
    }

    /// <summary>
    /// Saves the configuration so that its FileName is known, creates a manager handler for that
    /// file, registers the file in the settings collection and appends the handler to the selection
    /// list, creating the list when it is null. Errors are shown and logged here, so a failing file
    /// does not stop a caller that loops over several.
    /// </summary>
    private void HandleNewConfig(CalculationConfiguration config,
      ref List<ICalculationHandler> selectHandler)
    {
      try
      {
        if ((_configsMng == null) || (config == null)) { return; }

        config.Project = _project;
        config.Save(false);
        string newSettingFullFileName = config.FileName;


        ICalculationHandler newHandler = _configsMng.AddNewConfiguration(newSettingFullFileName);
        GetConfigurationDisplayInfo(newHandler, out var classLocalizedName, out var propertyLocalizedName,
          out var configDisabled);


        SettingsManager.Instance.CalculationConfigurationCollection.Add(newSettingFullFileName);
        if (selectHandler == null) { selectHandler = new List<ICalculationHandler>(); }
        selectHandler.Add(newHandler);
      }
      catch (Exception ex)
      {
        ShowError(ex);
      }
    }

    private void OnImportConfig_Click(object sender, ItemClickEventArgs e)
    {
      HandleImportConfig();
    }

    /// <summary>
    /// Imports ".calc" files chosen through the project zip manager. Each file whose name is
    /// already in the configuration collection is skipped with a notice; the others are copied next
    /// to the collection's settings file, registered, loaded by file name and added as new
    /// handlers. The finally block removes the temporary folder on every exit, including the early
    /// returns.
    /// </summary>
    private void HandleImportConfig()
    {
      string tempFolder = null;

      try
      {
        PTZipFileManager zipMng = new PTZipFileManager(_project?.ProjectFolder);
        DialogResult dlgRes = zipMng.ShowImportDialog(".calc",
          Resources.FileExtension_Calc_Description,
          @"PlantExpressTools\Calculations",
          out var zippedFiles, out tempFolder);
        if (dlgRes != DialogResult.OK)
        {
          return;
        }

        if (zippedFiles == null || zippedFiles.Length == 0)
        {
          return;
        }

        List<string> configFileNames = SettingsManager.Instance.CalculationConfigurationCollection.Collection;
        string unzippedFilesFolder =
          Path.GetDirectoryName(SettingsManager.Instance.CalculationConfigurationCollection.SettingsFullFileName);

        // Path.GetDirectoryName returns null for a root or empty path, and then nothing can be
        // imported.
        if (unzippedFilesFolder == null)
        {
          return;
        }

        List<ICalculationHandler> selectHandlerList = new List<ICalculationHandler>();
        foreach (string file in zippedFiles)
        {
          string fileName = Path.GetFileName(file);
          string settingFullFileName = Path.Combine(unzippedFilesFolder, fileName);

          // Repetidos
          if (configFileNames.Contains(fileName))
          {
            Dialogs.ShowConfigurationExistsDialog(fileName);
            continue;
          }

          zipMng.ImportFile(file, settingFullFileName);
          SettingsManager.Instance.CalculationConfigurationCollection.Add(settingFullFileName);
          CalculationConfiguration tmpConfig =
            SettingsManager.Instance.CalculationConfigurationCollection.LoadedCalculationConfigCollection[fileName];

          HandleNewConfig(tmpConfig, ref selectHandlerList);
        }

        UpdateConfigList(selectHandlerList);
        UpdateConfigActions();
      }
      finally
      {
        PTZipFileManager.CleanupTempFolder(ref tempFolder);
      }
    }

    private void OnDeleteConfig_Click(object sender, ItemClickEventArgs e)
    {
      HandleDeleteConfig();
    }

    /// <summary>
    /// Asks once for confirmation and then deletes every selected configuration before rebuilding
    /// the list.
    /// </summary>
    private void HandleDeleteConfig()
    {
      try
      {
        if (_configsMng == null) { return; }

        int[] selRows = _gcvConfig.GetSelectedRows();
        if (selRows.Length == 0) { return; }

        if (ShowYNQuestion(Resources.Calculations_DeleteConfirmation) == DialogResult.Yes)
        {
          // Handlers are collected before any deletion, since removing a handler from the bound
          // list shifts the grid's row handles.
          List<ICalculationHandler> selectHandlerList = new List<ICalculationHandler>();
          foreach (int rowHandler in selRows)
          {
            ICalculationHandler configHanlder = (ICalculationHandler)_gcvConfig.GetRow(rowHandler);
            selectHandlerList.Add(configHanlder);
          }

          foreach (ICalculationHandler configHanlder in selectHandlerList)
          {
            HandleDeleteConfig(configHanlder);
          }

          UpdateConfigList();
          UpdateConfigActions();
        }
      }
      catch (Exception ex)
      {
        // An exception rethrown by the per-handler deletion stops the loop and is shown here with
        // its message.
        ShowError(ex.Message, ex);
      }
    }

    /// <summary>
    /// Removes a handler from the settings collection and from the manager; exceptions are logged
    /// and rethrown to the caller. When the handler is a Duplicate, the group of Duplicates sharing
    /// its class type, class name and property name is found, the handler included.
    /// </summary>
    private void HandleDeleteConfig(ICalculationHandler handler)
    {
      try
      {
        if (_configsMng == null || handler == null ) { return; }

        string settingsFullFileName = handler.Configuration.SettingsFullFileName;

        if (handler.StatusDetails.Status == CalculationStatus.Duplicate)
        {
          List<ICalculationHandler> tmpHandlers = _configsMng.ConfigurationHandlers
            .Where(o => o.StatusDetails.Status == CalculationStatus.Duplicate &&
                        o.Configuration.ClassType == handler.Configuration.ClassType &&
                        o.Configuration.ClassName.Equals(handler.Configuration.ClassName) &&
                        o.Configuration.PropertyName.Equals(handler.Configuration.PropertyName))
            .ToList();

          // With one or two members the group is resolved by this deletion. Example: Duplicates A
          // and B, deleting A returns B to its previous status; with three or more nothing
          // changes, because at least two duplicates remain.
          if (tmpHandlers.Count > 0 && tmpHandlers.Count < 3)
          {
            foreach (ICalculationHandler tmpHandler in tmpHandlers)
            {
              if (tmpHandler != handler)
              {
                tmpHandler.ChangeStatus(tmpHandler.StatusDetails.PreviousStatus);
              }
            }
          }
        }

        SettingsManager.Instance.CalculationConfigurationCollection.Remove(settingsFullFileName);
        _configsMng.RemoveHandler(handler);
      }
      catch (Exception exception)
      {
        Log.Error(exception.Message, exception);
        throw;
      }
    }

    private void OnRefreshConfig_Click(object sender, ItemClickEventArgs e)
    {
      HandleRefreshEvent();
    }

    private void HandleRefreshEvent()
    {
      ReloadOnRefresh(true);
    }
    /// <summary>
    /// Reloads the configurations through the manager and rebuilds the list; the refresh buttons
    /// pass true, external callers default to false.
    /// </summary>
    public void ReloadOnRefresh(bool keepCollectionCheckedOut = false)
    {
      try
      {
        _configsMng.ReloadConfigurations(keepCollectionCheckedOut);
        UpdateConfigList();
        UpdateConfigActions();
      }
      catch (Exception ex)
      {
        ShowError(ex);
      }
    }

    private void OnEditConfig_Click(object sender, ItemClickEventArgs e)
    {
      HandleEditConfig();
    }

    private void OnConfig_DoubleClick(object sender, EventArgs e)
    {
      HandleEditConfig();
    }

    /// <summary>
    /// Edits a copy of the first selected configuration and, on OK, copies the changes back,
    /// resolves clashes, saves and reloads the handler. The configuration is registered in the
    /// collection first when missing. Inside the host application, configurations of
    /// PropertyType.Property are not opened.
    /// </summary>
    private void HandleEditConfig()
    {
      try
      {

        CalculationConfigurationCollection calcCfgCollection = SettingsManager.Instance.CalculationConfigurationCollection;

        ICalculationHandler handler = GetFirstSelectedConfig();
        if (handler != null)
        {
          if (!calcCfgCollection.ContainsSetting(handler.ConfigurationFileName))
          {
            calcCfgCollection.Add(handler.ConfigurationFileName);
          }

          CalculationConfiguration calcCfg
            = calcCfgCollection[Path.GetFileName(handler.ConfigurationFileName)];

          if (calcCfg != null)
          {
            if (!IsInsideExe || calcCfg.PropertyType != PropertyType.Property)
            {

              calcCfg.Project = _project;
              string oldSettingsFilePath = calcCfg.FileName;
              // The editor works on a clone, so cancelling the dialog leaves the stored
              // configuration untouched.
              CalculationConfiguration tmpCfg = calcCfg.Clone(false);


              using (CalculationEditor dlg = new CalculationEditor(_project, _configsMng, tmpCfg))
              {
                if (dlg.ShowDialog() != DialogResult.OK || tmpCfg == calcCfg)
                {
                  return;
                }

                calcCfg.AssignFrom(tmpCfg, false);
                // Looks for other handlers that now target the same class type, class name and
                // property; the user is asked per clash, and the first confirmed one is removed
                // from the manager, the collection and the bound list before the loop stops.
                foreach (ICalculationHandler tmpHdl in _configsMng.ConfigurationHandlers)
                {
                  if (tmpHdl != handler
                      && tmpHdl.Configuration.ClassType == calcCfg.ClassType
                      && tmpHdl.Configuration.ClassName == calcCfg.ClassName
                      && tmpHdl.Configuration.PropertyName == calcCfg.PropertyName)
                  {
                    if (ShowYNQuestion(Resources.Msg_CalculationAlreadyDefined) == DialogResult.Yes)
                    {
                      _configsMng.RemoveHandler(tmpHdl);
                      calcCfgCollection.Remove(tmpHdl.ConfigurationFileName);
                      RemoveFromHandlers(tmpHdl);

                      break;
                    }
                  }
                }

                // When the edit changed the file name, the old file is marked for removal, which
                // makes UpdateConfigList drop any handler still pointing at it.
                if (oldSettingsFilePath != calcCfg.FileName)
                {
                  calcCfgCollection.AddForRemove(oldSettingsFilePath);
                }

                calcCfg.Save(false);
                calcCfgCollection.Add(calcCfg.FileName);


                // The handler is reloaded from the saved file before the list is rebuilt with it
                // selected.
                _configsMng.ReloadHandler(handler, calcCfg.FileName);
                UpdateConfigList(new List<ICalculationHandler>() { handler });
                UpdateConfigActions();
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        ShowError(ex);
      }
    }

    private void OnDisableConfig_ItemClick(object sender, ItemClickEventArgs e)
    {
      HandleEnableDisableConfig(true);
    }

    private void OnEnableConfig_ItemClick(object sender, ItemClickEventArgs e)
    {
      HandleEnableDisableConfig(false);
    }

    /// <summary>
    /// Fires while the in-place checkbox of the Disabled column is toggled; it acts only when that
    /// column has focus on a valid data row, and applies the checked value to the first selected
    /// (or focused) handler.
    /// </summary>
    private void OnDisabledRepositoryItemCheckEdit_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        CheckEdit emulatedSender = sender as CheckEdit;

        if (emulatedSender != null &&
            _gcvConfig.FocusedColumn == _gvcConfigDisabled &&
            _gcvConfig.FocusedRowHandle >= 0)
        {
          ICalculationHandler handler = GetFirstSelectedConfig();

          if (handler == null) { return; }

          HandleEnableDisableConfig(handler, emulatedSender.Checked);
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Applies the given Disabled value to every selected row, or to the focused row when nothing
    /// is selected, then refreshes the grid so status and colours are redrawn.
    /// </summary>
    private void HandleEnableDisableConfig(bool forceDisable)
    {
      int[] selRows = _gcvConfig.GetSelectedRows();

      if (selRows.Length > 0)
      {
        foreach (int selRow in selRows)
        {
          HandleEnableDisableConfig(selRow, forceDisable);
        }
      }
      else
      {
        HandleEnableDisableConfig(_gcvConfig.FocusedRowHandle, forceDisable);
      }

      _gcvConfig.RefreshData();
    }

    /// <summary>
    /// Negative row handles and rows without a handler are ignored; errors are logged without a
    /// message to the user.
    /// </summary>
    private void HandleEnableDisableConfig(int rowHandle, bool forceDisable)
    {
      try
      {
        if (rowHandle > -1)
        {
          ICalculationHandler handler = (ICalculationHandler)_gcvConfig.GetRow(rowHandle);
          if (handler != null)
          {
            HandleEnableDisableConfig(handler, forceDisable);
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Stores the Disabled flag in the configuration, saves it and reloads the handler so its
    /// status follows the flag. PostEditor commits a pending in-place checkbox value before the
    /// current row is updated.
    /// </summary>
    private void HandleEnableDisableConfig(ICalculationHandler handler, bool forceDisable)
    {
      try
      {
        if (handler == null)
        {
          return;
        }

        CalculationConfiguration config = handler.Configuration;

        if (config == null) { return; }

        config.Project = _project;
        config.Disabled = forceDisable;
        config.Save(false);
        
        _configsMng.ReloadHandler(handler);
        if (_gcvConfig.PostEditor()) { _gcvConfig.UpdateCurrentRow(); }
      }
      catch (Exception ex)
      {
        ShowError(ex);
      }
    }

    /// <summary>
    /// With more than one row selected, a left click on the Disabled cell of a selected row applies
    /// the inverse of that cell's value to all selected rows. Example: the clicked cell shows
    /// false, so every selected configuration becomes disabled.
    /// </summary>
    private void OnConfig_MouseUp(object sender, MouseEventArgs e)
    {
      try
      {
        if (e.Button == MouseButtons.Left)
        {
          int[] selectedRows = _gcvConfig.GetSelectedRows();
          if (selectedRows != null && selectedRows.Length > 1)
          {
            GridHitInfo hit = _gcvConfig.CalcHitInfo(e.Location);
            if (hit != null)
            {
              if (hit.HitTest == GridHitTest.RowCell)
              {
                int rowHandle = hit.RowHandle;
                GridColumn column = hit.Column;
                if (_gcvConfig.IsRowSelected(rowHandle))
                {
                  if (column == _gvcConfigDisabled)
                  {
                    bool disabled = Convert.ToBoolean(_gcvConfig.GetRowCellValue(rowHandle, column));
                    HandleEnableDisableConfig(!disabled);
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception exception)
      {
        ShowError(exception);
      }
    }

    #endregion

    #region Configuration Element Context Menu

    #region Enable / Disable

    /// <summary>
    /// Sets context menu items from the selected rows. canEnable becomes true when any row is not
    /// disabled and shows the Disable item; canDisable becomes true when any row is disabled and
    /// shows the Enable item. Example: one enabled and one disabled row show both, and the loop
    /// stops at the second.
    /// </summary>
    private void OnConfig_BeforePopup(object sender, CancelEventArgs e)
    {
      int[] selectedRows = _gcvConfig.GetSelectedRows();

      bool isMultiSelect = selectedRows.Length > 1;
      bool canEnable = false;
      bool canDisable = false;
      ICalculationHandler handler = null;

      foreach (int rowHandle in selectedRows)
      {
        handler = (ICalculationHandler)_gcvConfig.GetRow(rowHandle);
        if (!canEnable)
        {
          canEnable = !handler.Disabled;
        }

        if (!canDisable)
        {
          canDisable = handler.Disabled;
        }

        if (canEnable && canDisable)
        {
          break;
        }
      }

      _bbiDisableConfig_Menu.Enabled = true;
      _bbiDisableConfig_Menu.Visibility = canEnable ? BarItemVisibility.Always : BarItemVisibility.Never;
      _bbiEnableConfig_Menu.Enabled = true;
      _bbiEnableConfig_Menu.Visibility = canDisable ? BarItemVisibility.Always : BarItemVisibility.Never;
      _bbiEditConfig_Menu.Enabled = true;
      _bbiEditConfig_Menu.Visibility = isMultiSelect ? BarItemVisibility.Never : BarItemVisibility.Always;
      // handler holds the last row examined by the loop, so this check and the error details check
      // below look only at that row.
      if (IsInsideExe && handler != null)
      {
        if (handler.ConfigurationPropertyType == PropertyType.Property)
        {
          _bbiDisableConfig_Menu.Enabled = false;
          _bbiEnableConfig_Menu.Enabled = false;
          _bbiEditConfig_Menu.Enabled = false;
        }
      }
      _bbiNewConfig_Menu.Visibility = BarItemVisibility.Always;
      _bbiDeleteConfig_Menu.Visibility = BarItemVisibility.Always;
      _bbiImportConfig_Menu.Visibility = BarItemVisibility.Always;
      _bbiRefreshConfig_Menu.Visibility = BarItemVisibility.Always;

      // Error details are offered only for a single row whose status is Fail.
      bool showErrorDetails = !isMultiSelect;
      if (showErrorDetails) showErrorDetails = handler != null && handler.StatusDetails.Status == CalculationStatus.Fail;
      _bbiErrorDetails_Menu.Visibility = showErrorDetails ? BarItemVisibility.Always : BarItemVisibility.Never;

    }

    /// <summary>
    /// Opens the custom menu only for clicks inside a data cell; the clicked row is focused first,
    /// and the grid-relative point is converted to screen coordinates.
    /// </summary>
    private void OnConfig_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
    {
      GridView grid = sender as GridView;
      GridHitInfo hit = grid.CalcHitInfo(e.Point);
      if (hit.InRowCell)
        {
        int rowHandle;
        grid.FocusedRowHandle = rowHandle = hit.RowHandle;
        GridColumn column = hit.Column;

        Point p = grid.GridControl.PointToScreen(e.Point);
        _pumConfig.ShowPopup(_barManager, p);
      }
    }

    #endregion

    /// <summary>
    /// For failed rows that carry an error, draws the indicator background without its image and
    /// centres the critical error icon in it. Example: an 18 pixel wide inner area and a 16 pixel
    /// icon give an offset of 1 pixel.
    /// </summary>
    private void OnConfig_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
    {
      try
      {
        if (e.Info.IsRowIndicator && _gcvConfig.IsValidRowHandle(e.RowHandle))
        {
          ICalculationHandler handler = (ICalculationHandler)_gcvConfig.GetRow(e.RowHandle);
          if (handler != null && handler.StatusDetails != null 
                              && handler.StatusDetails.Status == CalculationStatus.Fail 
                              && handler.StatusDetails.Error != null)
          {
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            Rectangle rect = e.Bounds;
            rect.Inflate(-1, -1);

            Image image = DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider.GetErrorIconInternal(
              DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);

            int x = rect.X + (rect.Width - image.Width) / 2;
            int y = rect.Y + (rect.Height - image.Height) / 2;

            e.Cache.DrawImageUnscaled(image, x, y);
            e.Handled = true;
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Reachable from the menu only when BeforePopup found a single failed row; it shows that row's
    /// error message.
    /// </summary>
    private void OnErrorDetails_ItemClick(object sender, ItemClickEventArgs e)
    {
      ICalculationHandler handler = GetFirstSelectedConfig();

      if (handler.StatusDetails.Status == CalculationStatus.Fail &&
          handler.StatusDetails.Error != null)
      {
        ShowError(handler.StatusDetails.Error.Message);
      }

    }
    #endregion

    #region Functionality

    #region Messages

    /// <summary>
    /// Shows the exception in the shared dialog under the Calculations title and logs it.
    /// </summary>
    private void ShowError(Exception ex)
    {
      GenericDialog.ShowError(301, this, Resources.Calculations, ex);
      Log.Error(ex.Message, ex);
    }

    #endregion

    /// <summary>
    /// Shows a plain message and logs it, with the exception when one is given.
    /// </summary>
    private void ShowError(string msg, Exception ex = null)
    {
      GenericDialog.ShowError(302, this, Resources.Calculations, msg);
      if (ex != null)
      {
        Log.Error(msg, ex);
      }
      else
      {
        Log.Error(msg);
      }
    }

    #region Tooltip

    /// <summary>
    /// Builds a rich tooltip for data cells showing the handler's class and property names and its
    /// settings path in italics, plus the error message in bold with an error icon when the status
    /// holds an error. Rows without a settings path get no tooltip.
    /// </summary>
    private void OnConfig_Tooltip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
      if (e.SelectedControl == _gccConfig)
      {
        ToolTipControlInfo info = null;
        var gridView = _gccConfig.GetViewAt(e.ControlMousePosition) as GridView;
        if (gridView != null)
        {
          GridHitInfo grdHit = gridView.CalcHitInfo(e.ControlMousePosition);

          if (grdHit.HitTest == GridHitTest.RowCell ||
              grdHit.HitTest == GridHitTest.RowCellButton)
          {
            ICalculationHandler handler = (ICalculationHandler)_gcvConfig.GetRow(grdHit.RowHandle);
            if (handler != null)
            {
              string fileFullName = handler.SettingsFullFileName;
              string fileInfo = null;

              if (handler.StatusDetails.Error != null) fileInfo = handler.StatusDetails.Error.Message;

              if (!string.IsNullOrWhiteSpace(fileFullName))
              {
                string classProp = handler.ClassName + " / " + handler.PropertyName;
                SuperToolTip stt = new SuperToolTip { AllowHtmlText = DefaultBoolean.True, FixedTooltipWidth = false };

                ToolTipTitleItem tti = new ToolTipTitleItem { Text = classProp };
                stt.Items.Add(tti);

                string classFileInfo = "<i>" + fileFullName + "</i>";

                ToolTipItem ttiClass = new ToolTipItem { Text = classFileInfo };
                stt.Items.Add(ttiClass);

                if (!string.IsNullOrWhiteSpace(fileInfo))
                {
                  ToolTipSeparatorItem separator = new ToolTipSeparatorItem();
                  stt.Items.Add(separator);

                  string fileProp = "<b>" + fileInfo + "</b>";
                  ToolTipItem tsFile = new ToolTipItem { Text = fileProp, ImageOptions = { Image = Resources.SysIcon_Error_16x16 } };
                  stt.Items.Add(tsFile);
                }

                // The object key combines hit area and row handle, so moving to another row shows
                // a new tooltip.
                info = new ToolTipControlInfo((grdHit.HitTest.ToString() + grdHit.RowHandle), fileFullName);
                info.ToolTipType = ToolTipType.SuperTip;
                info.SuperTip = stt;
              }
            }
          }
        }

        if (info != null)
        {
          e.Info = info;
        }
      }
    }

    /// <summary>
    /// Widens the rich tooltip to fit its text. Only items whose exact type is ToolTipItem are
    /// measured, and the width is the largest image width plus text width. Example: texts of 200
    /// and 150 pixels, the second with a 16 pixel icon, give 200 plus DistanceBetweenItems; the
    /// height is kept.
    /// </summary>
    private void OnConfig_Tooltip_CalcSize(object sender, ToolTipControllerCalcSizeEventArgs e)
    {
      if (e.ShowInfo.SuperTip == null)
      {
        return;
      }

      int imgWidth = 0;
      int imgHeight = 0;

      int txtWidth = 0;

      int resultWidth = 0;

      Graphics gr = this.CreateGraphics();

      foreach (var item in e.ShowInfo.SuperTip.Items)
      {
        if (item.GetType() == typeof(ToolTipItem))
        {
          ToolTipItem itemTT = (ToolTipItem)item;
          Image file = itemTT.Image;
          if (file != null)
          {
            imgWidth = file.Width;
            imgHeight += file.Height;
          }

          string text = itemTT.Text;
          if (text != null)
          {
            txtWidth = Convert.ToInt32(gr.MeasureString(text, e.ShowInfo.Appearance.Font).Width);
          }

          if (imgWidth + txtWidth > resultWidth)
          {
            resultWidth = imgWidth + txtWidth;
          }
        }
      }
      e.Size = new Size(resultWidth + e.ShowInfo.SuperTip.DistanceBetweenItems, e.Size.Height);
    }

    #endregion

    #region  Right panel buttons, context menu

    /// <summary>
    /// Edit is enabled only for exactly one selected row and, inside the host application, not for
    /// PropertyType.Property rows; Delete needs at least one selected row.
    /// </summary>
    private void UpdateConfigActions()
    {
      int[] indexes = _gcvConfig.GetSelectedRows();

      _bbiNewConfig.Enabled = _bbiNewConfig.Enabled = true;
      _bbiImportConfig.Enabled = true;

      _bbiEditConfig.Enabled = indexes.Length > 0 && indexes.Length == 1;
      if (IsInsideExe && _bbiEditConfig.Enabled)
      {
        if (((ICalculationHandler)_gcvConfig.GetRow(indexes[0])).ConfigurationPropertyType == PropertyType.Property)
        {
          _bbiEditConfig.Enabled = false;
        }
      }

      _bbiDeleteConfig.Enabled = indexes.Length > 0;
    }

    private DialogResult ShowYNQuestion(string msg)
    {
      return GenericDialog.ShowYNQuestion(303, this, Resources.Calculations, msg);
    }

    /// <summary>
    /// Removes a handler from the bound list only; null is ignored.
    /// </summary>
    private void RemoveFromHandlers(ICalculationHandler handler)
    {
      if (handler == null)
      {
        return;
      }

      _configsMng.ConfigurationHandlers.Remove(handler);
    }

    /// <summary>
    /// Recomputes Duplicate groups only when there are one or two Duplicate handlers in total; with
    /// three or more nothing changes.
    /// </summary>
    private void ReCheckStatus()
    {
      List<ICalculationHandler> tmpHandlers = _configsMng.ConfigurationHandlers
        .Where(o => o.StatusDetails.Status == CalculationStatus.Duplicate)
        .ToList();

      if (tmpHandlers.Count > 0 && tmpHandlers.Count < 3)
      {
        foreach (ICalculationHandler tmpHandler in tmpHandlers)
        {
          ReCheckStatus(tmpHandler);
        }
      }
    }

    /// <summary>
    /// Finds the Duplicates with the same class type, class name and property name as the handler,
    /// itself included. A group of one returns its member to its previous status; in a group of
    /// two, only the other member is returned.
    /// </summary>
    private void ReCheckStatus(ICalculationHandler handler)
    {
      if (handler.StatusDetails.Status == CalculationStatus.Duplicate)
      {
        List<ICalculationHandler> tmpHandlers = _configsMng.ConfigurationHandlers
          .Where(o => o.StatusDetails.Status == CalculationStatus.Duplicate &&
                      o.Configuration.ClassType == handler.Configuration.ClassType &&
                      o.Configuration.ClassName.Equals(handler.Configuration.ClassName) &&
                      o.Configuration.PropertyName.Equals(handler.Configuration.PropertyName))
          .ToList();

        if (tmpHandlers.Count > 0 && tmpHandlers.Count < 3)
        {
          foreach (ICalculationHandler tmpHandler in tmpHandlers)
          {
            if (tmpHandlers.Count == 1)
            {
              tmpHandler.ChangeStatus(tmpHandler.StatusDetails.PreviousStatus);
              continue;
            }
            else if (tmpHandler == handler) { continue; }

            tmpHandler.ChangeStatus(tmpHandler.StatusDetails.PreviousStatus);
          }
        }
      }
    }

    #endregion


    private void OnConfig_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
    {
      UpdateConfigActions();
    }

    private void OnConfig_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
    {
      UpdateConfigActions();
    }

    /// <summary>
    /// Only the Disabled column can open an editor; inside the host application the editor is also
    /// cancelled for rows whose property type is not PropertyType.Property.
    /// </summary>
    private void OnConfigs_ShowingEditor(object sender, CancelEventArgs e)
    {
      if (((GridView)sender).FocusedColumn != _gvcConfigDisabled)
      {
        e.Cancel = true;
      }
      else if (IsInsideExe)
      {
        ICalculationHandler handler = GetFirstSelectedConfig();
        e.Cancel = handler != null && handler.ConfigurationPropertyType != PropertyType.Property;
      }
    }

    /// <summary>
    /// Colours each row by status; a Duplicate whose settings path differs from its configuration
    /// file name, ignoring case, is drawn in the skin's version of magenta instead of the warning
    /// colour. An unknown status throws.
    /// </summary>
    private void OnConfigs_RowCellStyle(object sender, RowCellStyleEventArgs e)
    {
      ICalculationHandler handler = (ICalculationHandler)_gcvConfig.GetRow(e.RowHandle);

      if (handler != null)
      {
        CalculationConfiguration handlerConfig = handler.Configuration;

        Skin skin = CommonSkins.GetSkin(LookAndFeel);
        switch (handler.StatusDetails.Status)
        {
          case CalculationStatus.NotInitialized:
          case CalculationStatus.Success:
            e.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.Question;
            break;
          case CalculationStatus.Disabled:
            e.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.DisabledText;
            break;
          case CalculationStatus.Fail:
            e.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.Critical;
            break;
          case CalculationStatus.Duplicate:
            Color foreColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.Warning;

            if (!handlerConfig.SettingsFullFileName.Equals(handlerConfig.FileName, StringComparison.CurrentCultureIgnoreCase))
            {
              foreColor = skin.TranslateColor(Color.Magenta);
            }
            e.Appearance.ForeColor = foreColor;
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }
    }

    /// <summary>
    /// Re-fits all columns to their content on each resize, measuring every row.
    /// </summary>
    private void OnConfig_SizeChanged(object sender, EventArgs e)
    {
      _gcvConfig.OptionsView.ColumnAutoWidth = false;
      _gcvConfig.OptionsView.BestFitMaxRowCount = -1;
      _gcvConfig.BestFitColumns();
    }

    #endregion

    #region Designer

    private IContainer components;
    private TableLayoutPanel _tlpMain;
    private BarManager _barManager;
    private Bar _bar;
    private BarDockControl barDockControlTop;
    private BarDockControl barDockControlBottom;
    private BarDockControl barDockControlLeft;
    private BarDockControl barDockControlRight;
    private BarButtonItem _bbiNewConfig;
    private BarButtonItem _bbiEditConfig;
    private BarButtonItem _bbiDeleteConfig;
    private BarButtonItem _bbiImportConfig;
    private BarButtonItem _bbiRefreshConfig;
    private GridControl _gccConfig;
    private GridView _gcvConfig;
    private GridColumn _gvcModuleName;
    private GridColumn _gvcClassName;
    private GridColumn _gvcPropertyName;
    private GridColumn _gvcConfigStatus;
    private GridColumn _gvcConfigDisabled;
    private RepositoryItemCheckEdit _ricDisabled;
    private ToolTipController _ttcConfig;
    private BarButtonItem _bbiDisableConfig_Menu;
    private BarButtonItem _bbiEnableConfig_Menu;
    private PopupMenu _pumConfig;
    private BarButtonItem _bbiNewConfig_Menu;
    private BarButtonItem _bbiDeleteConfig_Menu;
    private BarButtonItem _bbiImportConfig_Menu;
    private BarButtonItem _bbiRefreshConfig_Menu;
    private BarButtonItem _bbiEditConfig_Menu;
    private BarButtonItem _bbiErrorDetails_Menu;
    private RepositoryItemMemoEdit _rcMemoEdit;
    private BarAndDockingController _barAndDockingController;
    private GridColumn _gvcPropertyType;

    /// <summary>
    /// Disposes the designer container, which owns the bar manager, tooltip controller, popup menu
    /// and docking controller.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout: a toolbar and a popup menu whose items share click handlers, and a grid
    /// sorted by category, class, property, status and property type. Only the Disabled column is
    /// editable in place. The "ResXX:" captions are placeholders that Localize replaces;
    /// SizeChanged and MouseUp are wired in the constructor instead.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      _tlpMain = new TableLayoutPanel();
      _gccConfig = new GridControl();
      _gcvConfig = new GridView();
      _gvcConfigStatus = new GridColumn();
      _rcMemoEdit = new RepositoryItemMemoEdit();
      _gvcModuleName = new GridColumn();
      _gvcClassName = new GridColumn();
      _gvcPropertyName = new GridColumn();
      _gvcConfigDisabled = new GridColumn();
      _ricDisabled = new RepositoryItemCheckEdit();
      _barManager = new BarManager(components);
      _bar = new Bar();
      _bbiNewConfig = new BarButtonItem();
      _bbiEditConfig = new BarButtonItem();
      _bbiDeleteConfig = new BarButtonItem();
      _bbiImportConfig = new BarButtonItem();
      _bbiRefreshConfig = new BarButtonItem();
      _barAndDockingController = new BarAndDockingController(components);
      barDockControlTop = new BarDockControl();
      barDockControlBottom = new BarDockControl();
      barDockControlLeft = new BarDockControl();
      barDockControlRight = new BarDockControl();
      _bbiDisableConfig_Menu = new BarButtonItem();
      _bbiEnableConfig_Menu = new BarButtonItem();
      _bbiNewConfig_Menu = new BarButtonItem();
      _bbiDeleteConfig_Menu = new BarButtonItem();
      _bbiImportConfig_Menu = new BarButtonItem();
      _bbiRefreshConfig_Menu = new BarButtonItem();
      _bbiEditConfig_Menu = new BarButtonItem();
      _bbiErrorDetails_Menu = new BarButtonItem();
      _ttcConfig = new ToolTipController(components);
      _pumConfig = new PopupMenu(components);
      _gvcPropertyType = new GridColumn();
      _tlpMain.SuspendLayout();
      ((ISupportInitialize)_gccConfig).BeginInit();
      ((ISupportInitialize)_gcvConfig).BeginInit();
      ((ISupportInitialize)_rcMemoEdit).BeginInit();
      ((ISupportInitialize)_ricDisabled).BeginInit();
      ((ISupportInitialize)_barManager).BeginInit();
      ((ISupportInitialize)_barAndDockingController).BeginInit();
      ((ISupportInitialize)_pumConfig).BeginInit();
      SuspendLayout();
      // 
      // _tlpMain
      // 
      _tlpMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tlpMain.ColumnCount = 1;
      _tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tlpMain.Controls.Add(_gccConfig, 0, 0);
      _tlpMain.Dock = DockStyle.Fill;
      _tlpMain.Location = new Point(0, 29);
      _tlpMain.Margin = new Padding(0);
      _tlpMain.Name = "_tlpMain";
      _tlpMain.RowCount = 1;
      _tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      _tlpMain.Size = new Size(523, 308);
      _tlpMain.TabIndex = 3;
      // 
      // _gccConfig
      // 
      _gccConfig.Dock = DockStyle.Fill;
      _gccConfig.Location = new Point(3, 3);
      _gccConfig.MainView = _gcvConfig;
      _gccConfig.MenuManager = _barManager;
      _gccConfig.Name = "_gccConfig";
      _gccConfig.RepositoryItems.AddRange(new RepositoryItem[] { _ricDisabled, _rcMemoEdit });
      _gccConfig.Size = new Size(517, 302);
      _gccConfig.TabIndex = 3;
      _gccConfig.ToolTipController = _ttcConfig;
      _gccConfig.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { _gcvConfig });
      // 
      // _gcvConfig
      // 
      _gcvConfig.AutoFillColumn = _gvcConfigStatus;
      _gcvConfig.Columns.AddRange(new GridColumn[] { _gvcModuleName, _gvcPropertyType, _gvcClassName, _gvcPropertyName, _gvcConfigStatus, _gvcConfigDisabled });
      _gcvConfig.FocusRectStyle = DrawFocusRectStyle.CellFocus;
      _gcvConfig.GridControl = _gccConfig;
      _gcvConfig.Name = "_gcvConfig";
      _gcvConfig.OptionsBehavior.AllowAddRows = DefaultBoolean.False;
      _gcvConfig.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
      _gcvConfig.OptionsBehavior.EditingMode = GridEditingMode.Inplace;
      _gcvConfig.OptionsDetail.EnableDetailToolTip = true;
      _gcvConfig.OptionsFind.AlwaysVisible = true;
      _gcvConfig.OptionsFind.SearchInPreview = true;
      _gcvConfig.OptionsFind.ShowFindButton = false;
      _gcvConfig.OptionsSelection.MultiSelect = true;
      _gcvConfig.OptionsView.BestFitMode = GridBestFitMode.Full;
      _gcvConfig.OptionsView.RowAutoHeight = true;
      _gcvConfig.OptionsView.ShowGroupPanel = false;
      _gcvConfig.SortInfo.AddRange(new GridColumnSortInfo[] {
        new GridColumnSortInfo(_gvcModuleName, DevExpress.Data.ColumnSortOrder.Ascending),
        new GridColumnSortInfo(_gvcClassName, DevExpress.Data.ColumnSortOrder.Ascending),
        new GridColumnSortInfo(_gvcPropertyName, DevExpress.Data.ColumnSortOrder.Ascending),
        new GridColumnSortInfo(_gvcConfigStatus, DevExpress.Data.ColumnSortOrder.Ascending),
        new GridColumnSortInfo(_gvcPropertyType, DevExpress.Data.ColumnSortOrder.Ascending)});
      _gcvConfig.CustomDrawRowIndicator += OnConfig_CustomDrawRowIndicator;
      _gcvConfig.RowCellStyle += OnConfigs_RowCellStyle;
      _gcvConfig.PopupMenuShowing += OnConfig_PopupMenuShowing;
      _gcvConfig.SelectionChanged += OnConfig_SelectionChanged;
      _gcvConfig.ShowingEditor += OnConfigs_ShowingEditor;
      _gcvConfig.FocusedRowChanged += OnConfig_FocusedRowChanged;
      _gcvConfig.DoubleClick += OnConfig_DoubleClick;
      // 
      // _gvcConfigStatus
      // 
      _gvcConfigStatus.Caption = "ResXX:State";
      _gvcConfigStatus.ColumnEdit = _rcMemoEdit;
      _gvcConfigStatus.FieldName = "Status";
      _gvcConfigStatus.Name = "_gvcConfigStatus";
      _gvcConfigStatus.OptionsColumn.AllowEdit = false;
      _gvcConfigStatus.OptionsColumn.AllowFocus = false;
      _gvcConfigStatus.OptionsColumn.ReadOnly = true;
      _gvcConfigStatus.OptionsColumn.ShowInExpressionEditor = false;
      _gvcConfigStatus.OptionsEditForm.UseEditorColRowSpan = false;
      _gvcConfigStatus.SortMode = ColumnSortMode.DisplayText;
      _gvcConfigStatus.Visible = true;
      _gvcConfigStatus.VisibleIndex = 4;
      // 
      // _rcMemoEdit
      // 
      _rcMemoEdit.AllowFocused = false;
      _rcMemoEdit.Name = "_rcMemoEdit";
      _rcMemoEdit.ReadOnly = true;
      _rcMemoEdit.WordWrap = false;
      // 
      // _gvcPropertyType
      // 
      _gvcPropertyType.Caption = "ResXX:Property Type";
      _gvcPropertyType.ColumnEdit = _rcMemoEdit;
      _gvcPropertyType.FieldName = "PropertyTypeName";
      _gvcPropertyType.Name = "_gvcPropertyType";
      _gvcPropertyType.OptionsColumn.AllowEdit = false;
      _gvcPropertyType.OptionsColumn.AllowFocus = false;
      _gvcPropertyType.OptionsColumn.ReadOnly = true;
      _gvcPropertyType.OptionsColumn.ShowInExpressionEditor = false;
      _gvcPropertyType.OptionsEditForm.UseEditorColRowSpan = false;
      _gvcPropertyType.SortMode = ColumnSortMode.DisplayText;
      _gvcPropertyType.Visible = true;
      _gvcPropertyType.VisibleIndex = 1;
      // 
      // _gvcModuleName
      // 
      _gvcModuleName.Caption = "ResXX:Category";
      _gvcModuleName.ColumnEdit = _rcMemoEdit;
      _gvcModuleName.FieldName = "ModuleName";
      _gvcModuleName.Name = "_gvcModuleName";
      _gvcModuleName.OptionsColumn.AllowEdit = false;
      _gvcModuleName.OptionsColumn.AllowFocus = false;
      _gvcModuleName.OptionsColumn.ReadOnly = true;
      _gvcModuleName.OptionsColumn.ShowInExpressionEditor = false;
      _gvcModuleName.OptionsEditForm.UseEditorColRowSpan = false;
      _gvcModuleName.SortMode = ColumnSortMode.DisplayText;
      _gvcModuleName.Visible = true;
      _gvcModuleName.VisibleIndex = 0;
      // 
      // _gvcClassName
      // 
      _gvcClassName.Caption = "ResXX:Class Name";
      _gvcClassName.ColumnEdit = _rcMemoEdit;
      _gvcClassName.FieldName = "ClassName";
      _gvcClassName.Name = "_gvcClassName";
      _gvcClassName.OptionsColumn.AllowEdit = false;
      _gvcClassName.OptionsColumn.AllowFocus = false;
      _gvcClassName.OptionsColumn.ReadOnly = true;
      _gvcClassName.OptionsColumn.ShowInExpressionEditor = false;
      _gvcClassName.OptionsEditForm.UseEditorColRowSpan = false;
      _gvcClassName.SortMode = ColumnSortMode.DisplayText;
      _gvcClassName.Visible = true;
      _gvcClassName.VisibleIndex = 2;
      // 
      // _gvcPropertyName
      // 
      _gvcPropertyName.Caption = "ResXX:Property Name";
      _gvcPropertyName.ColumnEdit = _rcMemoEdit;
      _gvcPropertyName.FieldName = "PropertyName";
      _gvcPropertyName.Name = "_gvcPropertyName";
      _gvcPropertyName.OptionsColumn.AllowEdit = false;
      _gvcPropertyName.OptionsColumn.AllowFocus = false;
      _gvcPropertyName.OptionsColumn.ReadOnly = true;
      _gvcPropertyName.OptionsColumn.ShowInExpressionEditor = false;
      _gvcPropertyName.OptionsEditForm.UseEditorColRowSpan = false;
      _gvcPropertyName.SortMode = ColumnSortMode.DisplayText;
      _gvcPropertyName.Visible = true;
      _gvcPropertyName.VisibleIndex = 3;
      // 
      // _gvcConfigDisabled
      // 
      _gvcConfigDisabled.Caption = "ResXX:Disable";
      _gvcConfigDisabled.ColumnEdit = _ricDisabled;
      _gvcConfigDisabled.FieldName = "Disabled";
      _gvcConfigDisabled.Name = "_gvcConfigDisabled";
      _gvcConfigDisabled.Visible = true;
      _gvcConfigDisabled.VisibleIndex = 5;
      // 
      // _ricDisabled
      // 
      _ricDisabled.AutoWidth = true;
      _ricDisabled.ContentAlignment = HorzAlignment.Center;
      _ricDisabled.Name = "_ricDisabled";
      _ricDisabled.CheckedChanged += OnDisabledRepositoryItemCheckEdit_CheckedChanged;
      // 
      // _barManager
      // 
      _barManager.AllowCustomization = false;
      _barManager.AllowHtmlText = true;
      _barManager.AllowMoveBarOnToolbar = false;
      _barManager.AllowQuickCustomization = false;
      _barManager.AllowShowToolbarsPopup = false;
      _barManager.Bars.AddRange(new Bar[] { _bar });
      _barManager.Controller = _barAndDockingController;
      _barManager.DockControls.Add(barDockControlTop);
      _barManager.DockControls.Add(barDockControlBottom);
      _barManager.DockControls.Add(barDockControlLeft);
      _barManager.DockControls.Add(barDockControlRight);
      _barManager.Form = this;
      _barManager.Items.AddRange(new BarItem[] {
        _bbiNewConfig,
        _bbiEditConfig,
        _bbiDeleteConfig,
        _bbiImportConfig,
        _bbiRefreshConfig,
        _bbiDisableConfig_Menu,
        _bbiEnableConfig_Menu,
        _bbiNewConfig_Menu,
        _bbiDeleteConfig_Menu,
        _bbiImportConfig_Menu,
        _bbiRefreshConfig_Menu,
        _bbiEditConfig_Menu,
        _bbiErrorDetails_Menu});
      _barManager.MaxItemId = 13;
      _barManager.OptionsLayout.AllowAddNewItems = false;
      // 
      // _bar
      // 
      _bar.BarName = "Tools";
      _bar.CanDockStyle = BarCanDockStyle.Top;
      _bar.DockCol = 0;
      _bar.DockRow = 0;
      _bar.DockStyle = BarDockStyle.Top;
      _bar.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
        new LinkPersistInfo(_bbiNewConfig),
        new LinkPersistInfo(_bbiEditConfig),
        new LinkPersistInfo(_bbiDeleteConfig),
        new LinkPersistInfo(_bbiImportConfig),
        new LinkPersistInfo(_bbiRefreshConfig)});
      _bar.OptionsBar.AllowQuickCustomization = false;
      _bar.OptionsBar.DisableClose = true;
      _bar.OptionsBar.DisableCustomization = true;
      _bar.OptionsBar.DrawBorder = false;
      _bar.OptionsBar.DrawDragBorder = false;
      _bar.OptionsBar.UseWholeRow = true;
      _bar.Text = "Tools";
      // 
      // _bbiNewConfig
      // 
      _bbiNewConfig.Caption = "ResXX:New...";
      _bbiNewConfig.Id = 0;
      _bbiNewConfig.Name = "_bbiNewConfig";
      _bbiNewConfig.PaintStyle = BarItemPaintStyle.CaptionGlyph;
      _bbiNewConfig.ItemClick += OnNewConfig_Click;
      // 
      // _bbiEditConfig
      // 
      _bbiEditConfig.Caption = "ResXX:Edit...";
      _bbiEditConfig.Id = 1;
      _bbiEditConfig.Name = "_bbiEditConfig";
      _bbiEditConfig.PaintStyle = BarItemPaintStyle.CaptionGlyph;
      _bbiEditConfig.ItemClick += OnEditConfig_Click;
      // 
      // _bbiDeleteConfig
      // 
      _bbiDeleteConfig.Caption = "ResXX:Delete";
      _bbiDeleteConfig.Id = 2;
      _bbiDeleteConfig.Name = "_bbiDeleteConfig";
      _bbiDeleteConfig.PaintStyle = BarItemPaintStyle.CaptionGlyph;
      _bbiDeleteConfig.ItemClick += OnDeleteConfig_Click;
      // 
      // _bbiImportConfig
      // 
      _bbiImportConfig.Caption = "ResXX:Import";
      _bbiImportConfig.Id = 3;
      _bbiImportConfig.Name = "_bbiImportConfig";
      _bbiImportConfig.PaintStyle = BarItemPaintStyle.CaptionGlyph;
      _bbiImportConfig.ItemClick += OnImportConfig_Click;
      // 
      // _bbiRefreshConfig
      // 
      _bbiRefreshConfig.Alignment = BarItemLinkAlignment.Right;
      _bbiRefreshConfig.Caption = "ResXX:Refresh";
      _bbiRefreshConfig.Id = 4;
      _bbiRefreshConfig.Name = "_bbiRefreshConfig";
      _bbiRefreshConfig.PaintStyle = BarItemPaintStyle.CaptionGlyph;
      _bbiRefreshConfig.ItemClick += OnRefreshConfig_Click;
      // 
      // barDockControlTop
      // 
      barDockControlTop.CausesValidation = false;
      barDockControlTop.Dock = DockStyle.Top;
      barDockControlTop.Location = new Point(0, 0);
      barDockControlTop.Manager = _barManager;
      barDockControlTop.Size = new Size(523, 29);
      // 
      // barDockControlBottom
      // 
      barDockControlBottom.CausesValidation = false;
      barDockControlBottom.Dock = DockStyle.Bottom;
      barDockControlBottom.Location = new Point(0, 337);
      barDockControlBottom.Manager = _barManager;
      barDockControlBottom.Size = new Size(523, 0);
      // 
      // barDockControlLeft
      // 
      barDockControlLeft.CausesValidation = false;
      barDockControlLeft.Dock = DockStyle.Left;
      barDockControlLeft.Location = new Point(0, 29);
      barDockControlLeft.Manager = _barManager;
      barDockControlLeft.Size = new Size(0, 308);
      // 
      // barDockControlRight
      // 
      barDockControlRight.CausesValidation = false;
      barDockControlRight.Dock = DockStyle.Right;
      barDockControlRight.Location = new Point(523, 29);
      barDockControlRight.Manager = _barManager;
      barDockControlRight.Size = new Size(0, 308);
      // 
      // _bbiDisableConfig_Menu
      // 
      _bbiDisableConfig_Menu.Caption = "ResXX:&Disable";
      _bbiDisableConfig_Menu.Id = 5;
      _bbiDisableConfig_Menu.Name = "_bbiDisableConfig_Menu";
      _bbiDisableConfig_Menu.ItemClick += OnDisableConfig_ItemClick;
      // 
      // _bbiEnableConfig_Menu
      // 
      _bbiEnableConfig_Menu.Caption = "ResXX:&Enable";
      _bbiEnableConfig_Menu.Id = 6;
      _bbiEnableConfig_Menu.Name = "_bbiEnableConfig_Menu";
      _bbiEnableConfig_Menu.ItemClick += OnEnableConfig_ItemClick;
      // 
      // _bbiNewConfig_Menu
      // 
      _bbiNewConfig_Menu.Caption = "ResXX:&New...";
      _bbiNewConfig_Menu.Id = 7;
      _bbiNewConfig_Menu.Name = "_bbiNewConfig_Menu";
      _bbiNewConfig_Menu.ItemClick += OnNewConfig_Click;
      // 
      // _bbiDeleteConfig_Menu
      // 
      _bbiDeleteConfig_Menu.Caption = "ResXX:&Delete";
      _bbiDeleteConfig_Menu.Id = 8;
      _bbiDeleteConfig_Menu.Name = "_bbiDeleteConfig_Menu";
      _bbiDeleteConfig_Menu.ItemClick += OnDeleteConfig_Click;
      // 
      // _bbiImportConfig_Menu
      // 
      _bbiImportConfig_Menu.Caption = "ResXX:&Import";
      _bbiImportConfig_Menu.Id = 9;
      _bbiImportConfig_Menu.Name = "_bbiImportConfig_Menu";
      _bbiImportConfig_Menu.ItemClick += OnImportConfig_Click;
      // 
      // _bbiRefreshConfig_Menu
      // 
      _bbiRefreshConfig_Menu.Caption = "ResXX:&Refresh";
      _bbiRefreshConfig_Menu.Id = 10;
      _bbiRefreshConfig_Menu.Name = "_bbiRefreshConfig_Menu";
      _bbiRefreshConfig_Menu.ItemClick += OnRefreshConfig_Click;
      // 
      // _bbiEditConfig_Menu
      // 
      _bbiEditConfig_Menu.Caption = "ResXX:&Edit...";
      _bbiEditConfig_Menu.Id = 11;
      _bbiEditConfig_Menu.Name = "_bbiEditConfig_Menu";
      _bbiEditConfig_Menu.ItemClick += OnEditConfig_Click;
      // 
      // _bbiErrorDetails_Menu
      // 
      _bbiErrorDetails_Menu.Caption = "ResXX:Error details...";
      _bbiErrorDetails_Menu.Id = 12;
      _bbiErrorDetails_Menu.Name = "_bbiErrorDetails_Menu";
      _bbiErrorDetails_Menu.ItemClick += OnErrorDetails_ItemClick;
      // 
      // _ttcConfig
      // 
      _ttcConfig.GetActiveObjectInfo += OnConfig_Tooltip_GetActiveObjectInfo;
      _ttcConfig.CalcSize += OnConfig_Tooltip_CalcSize;
      // 
      // _pumConfig
      // 
      _pumConfig.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
        new LinkPersistInfo(_bbiEnableConfig_Menu),
        new LinkPersistInfo(_bbiDisableConfig_Menu),
        new LinkPersistInfo(_bbiEditConfig_Menu, true),
        new LinkPersistInfo(_bbiDeleteConfig_Menu),
        new LinkPersistInfo(_bbiNewConfig_Menu, true),
        new LinkPersistInfo(_bbiImportConfig_Menu),
        new LinkPersistInfo(_bbiRefreshConfig_Menu, true),
        new LinkPersistInfo(_bbiErrorDetails_Menu, true)});
      _pumConfig.Manager = _barManager;
      _pumConfig.Name = "_pumConfig";
      _pumConfig.BeforePopup += OnConfig_BeforePopup;
      // 
      // CalculationsUserControl
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(_tlpMain);
      Controls.Add(barDockControlLeft);
      Controls.Add(barDockControlRight);
      Controls.Add(barDockControlBottom);
      Controls.Add(barDockControlTop);
      DoubleBuffered = true;
      MinimumSize = new Size(425, 250);
      Name = "CalculationsUserControl";
      Size = new Size(523, 337);
      _tlpMain.ResumeLayout(false);
      ((ISupportInitialize)_gccConfig).EndInit();
      ((ISupportInitialize)_gcvConfig).EndInit();
      ((ISupportInitialize)_rcMemoEdit).EndInit();
      ((ISupportInitialize)_ricDisabled).EndInit();
      ((ISupportInitialize)_barManager).EndInit();
      ((ISupportInitialize)_barAndDockingController).EndInit();
      ((ISupportInitialize)_pumConfig).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }

    #endregion
  }
}
