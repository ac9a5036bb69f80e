/*
 * Manages the project's spec-driven link configurations and the external data sources they read
 * from. Construction migrates older configuration files and the settings storage, then loads one
 * ConfigHandler per configuration name found in the project settings. The handler list decides
 * which spec, equipment and nozzle link is active, and that active link drives catalog assignment,
 * auto-piping, zooming between P&ID and 3D objects, and spec data updates. Data sources are shared
 * by file path and reference-counted per registered user object. Every change to the handler list
 * is followed by AnalyzeLinksStatus, which sets palette visibility and notification balloons.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.XtraSplashScreen;
using log4net;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.Extensions;
using FenroNor.PluginUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven
{
  using PlantSpecDrivenCommon;

  /// <summary>
  /// Owns the list of link handlers and forwards their ObjectLocationChanged events as its own. It
  /// must be disposed to detach from those handlers and release the external data sources.
  /// </summary>
  internal class ConfigsManager : IDisposable, IConfigsManager
  {
    #region PRIVATE MEMBERS

    /// <summary>
    /// Guards the notification balloons so they appear once per enable cycle. AnalyzeLinksStatus
    /// sets it to its enable argument, and a call with false resets it.
    /// </summary>
    private bool _notificationMessagesHandled = false;
    /// <summary>
    /// Open data sources shared by all handlers. GetDataSource looks them up by file path.
    /// </summary>
    private readonly List<ExternalDataSource> _extDataSources = new List<ExternalDataSource>();
    /// <summary>
    /// Maps each data source to the objects currently using it. When a source's list becomes empty,
    /// UnregisterDataSourceUser disposes the source and drops it.
    /// </summary>
    private readonly Dictionary<ExternalDataSource, List<Object>> _extDataSourceUsers = new Dictionary<ExternalDataSource, List<Object>>();

    private static ILog Log
    {
      get
      {
        // Resolved on every access rather than cached in a field.
        return LogHelper.Log();
      }
    }
    #endregion

    #region CONSTRUCTOR
    public ConfigsManager( ProjectManager projectManager )
    {
      ProjectManager = projectManager;

      try
      {
        // Runs before LoadConfigs so that migrated equipment and nozzle configurations are present
        // when handlers are created. A failure is logged but does not stop construction.
        MigrateOldEquipmentAndNozzleConfigs.Migrate( LinkConfigurationsFolder );
      }
      catch( Exception ex )
      {
        Log.Error( "ConfigsManager - failed to migrate edc and ndc files", ex );
      }

      // Installed on the settings singleton before MigrateToZip and LoadConfigs, which may depend
      // on the collaboration helpers.
      SettingsManager.Instance.CollaborationUtils = new PlantProjectCollaboration.CollaborationUtils();
      SettingsManager.Instance.MiscUtils = new PlantProjectCollaboration.MiscUtils();

      SplashScreenManager migrationWaitForm = null;
      try
      {
        // The wait form is created lazily on the first progress report, so a migration that
        // reports nothing shows no dialog. Later reports only update the description text.
        CloudCliConsole.CliProgressHandler = description =>
        {
          if( migrationWaitForm == null )
          {
            migrationWaitForm = new SplashScreenManager( null, typeof( WaitFormDlg ), true, true );
            migrationWaitForm.ShowWaitForm();
            SplashScreenManagerExtension.SetWaitFormLocation( migrationWaitForm );
            migrationWaitForm.SetWaitFormCaption( PlantToolsResources.PT_WaitForm_PleaseWait );
          }
          migrationWaitForm.SetWaitFormDescription( description );
        };
        SettingsManager.Instance.MigrateToZip();
      }
      finally
      {
        // Always detaches the progress handler and closes the form, if one was created, even when
        // migration throws. Otherwise later CLI calls would keep updating a stale dialog.
        CloudCliConsole.CliProgressHandler = null;
        migrationWaitForm?.CloseWaitForm();
      }

      // Loads with error dialogs enabled (the default argument).
      LoadConfigs();
    }

    #endregion
    #region PUBLIC EVENTS

    public event EventHandler ConfigHandlersChanged;
    public event EventHandler<ObjectLocationEventArgs> ObjectLocationChanged;

    #endregion

    #region PUBLIC PROPERTIES

    /// <summary>
    /// Holds every loaded handler, including failed ones. Code that needs only working handlers
    /// filters on ConfigStatus.Status == Status.Success.
    /// </summary>
    public List<IConfigHandler> LinkHandlers { get; } = new List<IConfigHandler>();

    public String SpecSheetsFolder
    {
      get { return ProjectManager.SpecSheetsFolder; }
    }

    public String LinkConfigurationsFolder
    {
      get { return ProjectManager.ProjectPsdFolder; }
    }

    /// <summary>
    /// Checks if any config handler is active
    /// </summary>
    public Boolean HasActiveConfigs
    {
      // True as soon as one handler reports Status.Success. An empty list or all-failed handlers
      // give false.
      get
      {
        if( LinkHandlers.Count == 0 )
          return false;

        foreach( IConfigHandler handler in LinkHandlers )
        {
          if( handler.ConfigStatus.Status == Status.Success )
            return true;
        }

        return false;
      }
    }

    public Boolean HasActiveEquipmentConfig
    {
      get
      {
        return ( ActiveEquipmentConfigHandler != null );
      }
    }

    public Boolean HasActiveNozzleConfig
    {
      get
      {
        return ( ActiveNozzleConfigHandler != null );
      }
    }

    public Boolean HasActiveSpecConfig
    {
      get
      {
        return ( ActiveSpecConfigHandler != null );
      }
    }

    public String EquipmentConfigName
    {
      // Unlike ActiveEquipmentConfigHandler, this ignores the config status, so it can return the
      // name of a failed equipment link. It returns the first match in list order, or null when
      // there is none.
      get
      {
        if( LinkHandlers.Count == 0 )
          return null;

        foreach( IConfigHandler linkHandler in LinkHandlers )
        {
          if( linkHandler.IsEquipmentLink )
            return linkHandler.Name;
        }

        return null;
      }
    }

    public String NozzleConfigName
    {
      // Same as EquipmentConfigName but for nozzle links. The handler's status is not checked.
      get
      {
        if( LinkHandlers.Count == 0 )
          return null;

        foreach( IConfigHandler linkHandler in LinkHandlers )
        {
          if( linkHandler.IsNozzleLink )
            return linkHandler.Name;
        }

        return null;
      }
    }

    #endregion

    #region INTERNAL PROPERTIES

    internal ProjectManager ProjectManager { get; }

    internal Boolean IsBusy
    {
      // True while at least one handler reports being busy.
      get
      {
        if( LinkHandlers.Count == 0 )
          return false;

        foreach( IConfigHandler handler in LinkHandlers )
        {
          if( handler.IsBusy )
            return true;
        }

        return false;
      }
    }

    /// <summary>
    /// gets the active spec config handler
    /// </summary>
    internal IConfigHandler ActiveSpecConfigHandler
    {
      // Returns the first successful spec link in list order. If two spec links both succeed, the
      // earlier one wins. CanEnableConfig is what keeps a second one from being enabled.
      get
      {
        if( LinkHandlers.Count == 0 )
          return null;

        foreach( IConfigHandler handler in LinkHandlers )
        {
          if( handler.ConfigStatus.Status == Status.Success && handler.IsSpecLink )
            return handler;
        }

        return null;
      }
    }

    /// <summary>
    /// gets the active equipment config handler
    /// </summary>
    internal IConfigHandler ActiveEquipmentConfigHandler
    {
      // The first successful equipment link in list order, or null.
      get
      {
        if( LinkHandlers.Count == 0 )
          return null;

        foreach( IConfigHandler handler in LinkHandlers )
        {
          if( handler.ConfigStatus.Status == Status.Success && handler.IsEquipmentLink )
            return handler;
        }

        return null;
      }
    }

    /// <summary>
    /// gets the active nozzle config handler
    /// </summary>
    internal IConfigHandler ActiveNozzleConfigHandler
    {
      // The first successful nozzle link in list order, or null.
      get
      {
        if( LinkHandlers.Count == 0 )
          return null;

        foreach( IConfigHandler handler in LinkHandlers )
        {
          if( handler.ConfigStatus.Status == Status.Success && handler.IsNozzleLink )
            return handler;
        }

        return null;
      }
    }
    #endregion

    #region PUBLIC METHODS
    public void Dispose()
    {
      // Unsubscribes each handler before disposing it, so no location event from a disposed
      // handler reaches ObjectLocationChanged listeners.
      foreach( IConfigHandler handler in LinkHandlers )
      {
        handler.ObjectLocationChanged -= OnHandler_ObjectLocationChanged;
        handler.Dispose();
      }

      // analyze links and unload the spec driven palette
      AnalyzeLinksStatus( false );

      LinkHandlers.Clear();
      DisconnectExternalDataSources();
      // Resets the module-wide flag so the collaboration dialog can be shown again for the next
      // project.
      AllModuleSettings.IsCollaborationNotSupportedDialogShown = false;
    }

    public IConfigHandler AddNewConfig( ConfigurationType type, String fullFileName )
    {
      // The new handler is appended at the end of LinkHandlers. If another handler of the same
      // kind is already active, that one keeps precedence in the Active* lookups.
      IConfigHandler handler = new ConfigHandler( this, fullFileName );
      handler.ObjectLocationChanged += OnHandler_ObjectLocationChanged;
      LinkHandlers.Add( handler );
      RaiseLinkHandlersChangedEvent();
      AnalyzeLinksStatus( true );

      return handler;
    }

    /// <summary>
    /// Does nothing for a handler that is not in the list, so calling it twice is harmless.
    /// </summary>
    public void RemoveLinkHandler( IConfigHandler linkHandler )
    {
      if( !LinkHandlers.Contains( linkHandler ) )
        return;

      // Removed from the list before being disposed, so the following AnalyzeLinksStatus and event
      // listeners see the updated set.
      LinkHandlers.Remove( linkHandler );
      linkHandler.ObjectLocationChanged -= OnHandler_ObjectLocationChanged;
      linkHandler.Dispose();

      AnalyzeLinksStatus( true );
      RaiseLinkHandlersChangedEvent();
    }

    /// <summary>
    /// Returns the existing source for this path when there is one. Otherwise it creates an OLE DB
    /// source for Udl or an SQLite source for SQLite. In both cases it records the user.
    /// Registering the same user twice adds it only once, so one UnregisterDataSourceUser call is
    /// enough to release it.
    /// </summary>
    public ExternalDataSource GetDataSourceAndRegisterUser( Object user, String dataSourceFileName, DataSourceType dsType )
    {
      ExternalDataSource dataSource = GetDataSource( dataSourceFileName );
      // if not found already -> create new one
      if( dataSource == null )
      {
        ExternalDataSourceImp dataSourceImp = null;

        switch( dsType )
        {
          case DataSourceType.Udl:
            // For Udl, the file name is passed to the OLE DB implementation.
            dataSourceImp = new AcPlant.ExternalData.OleDbExternalDataSourceImp( dataSourceFileName );
            break;
          case DataSourceType.SQLite:
            dataSourceImp = new AcPlant.ExternalData.SQLiteExternalDataSourceImp( dataSourceFileName );
            break;
        }

        dataSource = new ExternalDataSource( dataSourceImp );
        _extDataSources.Add( dataSource );
      }

      // The user list exists only while a source has users. For a newly created source, the else
      // branch creates it with this first user.
      if( _extDataSourceUsers.ContainsKey( dataSource ) )
      {
        if( !_extDataSourceUsers[dataSource].Contains( user ) )
          _extDataSourceUsers[dataSource].Add( user );
      }
      else
      {
        List<object> users = new List<Object>() { user };
        _extDataSourceUsers.Add( dataSource, users );
      }

      return dataSource;
    }

    /// <summary>
    /// Reverse of GetDataSourceAndRegisterUser, matched by path. For example, with two users A and
    /// B on one file: unregistering A leaves the source open, and unregistering B then disposes it
    /// and drops it from both collections.
    /// </summary>
    public void UnregisterDataSourceUser( Object user, String udlFileName )
    {
      ExternalDataSource dataSource = GetDataSource( udlFileName );

      // An unknown path or a source with no user list is ignored.
      if( dataSource == null )
        return;

      if( !_extDataSourceUsers.ContainsKey( dataSource ) )
        return;

      if( _extDataSourceUsers[dataSource].Contains( user ) )
        _extDataSourceUsers[dataSource].Remove( user );

      if( _extDataSourceUsers[dataSource].Count == 0 )
      {
        _extDataSourceUsers.Remove( dataSource );
        _extDataSources.Remove( dataSource );
        dataSource.Dispose();
      }
    }

    /// <summary>
    /// Reloads the handler's current configuration in place; the handler object stays in the list.
    /// </summary>
    public void ReloadLinkHandler( IConfigHandler linkHandler )
    {
      linkHandler.ReloadLinkConfig();

      AnalyzeLinksStatus( true );
      RaiseLinkHandlersChangedEvent();
    }

    /// <summary>
    /// Points the existing handler at another configuration file, then refreshes the palette and
    /// notifies listeners like the other overload.
    /// </summary>
    public void ReloadLinkHandler( IConfigHandler linkHandler, String newConfigFileName )
    {
      linkHandler.ReloadLinkConfig( newConfigFileName );

      AnalyzeLinksStatus( true );
      RaiseLinkHandlersChangedEvent();
    }

    /// <summary>
    /// Disposes all handlers and every data source, then updates the palette (now hidden, since no
    /// handler succeeds) and raises the change event.
    /// </summary>
    public void RemoveLinkHandlers()
    {
      RemoveConfigs();

      AnalyzeLinksStatus( true );
      RaiseLinkHandlersChangedEvent();
    }

    /// <summary>
    /// AnalyzeLinksStatus is not called here because LoadConfigs already calls it after reading the
    /// handlers.
    /// </summary>
    public void ReloadLinkHandlers( Boolean showErrorMessage )
    {
      RemoveConfigs();
      LoadConfigs( showErrorMessage );

      RaiseLinkHandlersChangedEvent();
    }

    /// <summary>
    /// Enforces one active link per kind. A handler may be enabled only when no other handler with
    /// a different Name is already active for its kind. For example, if spec link "A" is active,
    /// spec link "B" is refused while "A" itself is allowed. A handler marked as several kinds must
    /// pass every check.
    /// </summary>
    public Boolean CanEnableConfig( IConfigHandler handler )
    {
      if( handler.IsSpecLink && ActiveSpecConfigHandler != null && ActiveSpecConfigHandler.Name != handler.Name )
        return false;

      if( handler.IsEquipmentLink && ActiveEquipmentConfigHandler != null && ActiveEquipmentConfigHandler.Name != handler.Name )
        return false;

      if( handler.IsNozzleLink && ActiveNozzleConfigHandler != null && ActiveNozzleConfigHandler.Name != handler.Name )
        return false;

      return true;
    }

    internal void AssignCatalogData( ObjectId objId, Boolean isNewObject, Boolean isUserInitiated, Boolean autoPipe )
    {
      // Does nothing when there is no successful spec link or its link is not a
      // SpecDrivenClassLink.
      SpecDrivenClassLink link = ActiveSpecConfigHandler?.BaseLink as SpecDrivenClassLink;
      if( link == null )
        return;

      link.AssignCatalogData( objId, isNewObject, isUserInitiated, autoPipe );
    }

    internal void AutoPipeGroup( Document doc, ObjectId objId, Boolean isUserInitiated )
    {
      // Same guard as AssignCatalogData: auto-piping needs the active spec class link.
      SpecDrivenClassLink link = ActiveSpecConfigHandler?.BaseLink as SpecDrivenClassLink;
      if( link == null )
        return;

      link.AutopipeGroup( doc, objId, isUserInitiated );
    }

    /// <summary>
    /// Finds the 3D objects linked to a P&amp;ID object and zooms to them. The object's class
    /// selects the handler: Equipment, then Nozzles, then PipeLines, then the spec link classes.
    /// With isMultiSegment, every linked 3D object is zoomed together; otherwise only the first is.
    /// </summary>
    internal void ZoomCorrespondingP3DObject( PlantObjectId pidObjId, Boolean isMultiSegment = false )
    {
      // Uses the application's current project manager rather than the ProjectManager property.
      ProjectManager projectManager = Manager.Instance.CurrentProjectManager;

      // Despite its name, this flag becomes true for any recognised class, spec objects included.
      // It separates "no configuration kind for this class" (dialog 873) from "kind known but no
      // active handler" (dialog 875).
      Boolean isEquipmentOrNozzle = false;
      Boolean isPipeLine = false;
      IConfigHandler handler = null;

      // Gets the active configuration for equipment
      if( projectManager.PidProjectPartManager.IsObjectOfType( pidObjId, "Equipment" ) )
      {
        isEquipmentOrNozzle = true;
        handler = ActiveEquipmentConfigHandler;
      }
      // Gets the active configuration for nozzle
      else if( projectManager.PidProjectPartManager.IsObjectOfType( pidObjId, "Nozzles" ) )
      {
        isEquipmentOrNozzle = true;
        handler = ActiveNozzleConfigHandler;
      }
      else
      {
        // Checks the PipeLine first (better performance)
        isPipeLine = projectManager.PidProjectPartManager.IsObjectOfType( pidObjId, "PipeLines" );
        Boolean isSpecObject = isPipeLine;
        if( !isSpecObject )
        {
          // A non-pipeline object counts as a spec object only if it is of a possible spec class
          // and the active spec link's configuration yields a non-empty class name for it. This
          // path therefore requires an active spec handler.
          foreach( String classId in SpecDrivenLinkConfiguration.PossibleSpecLinkClasses )
          {
            if( projectManager.PidProjectPartManager.IsObjectOfType( pidObjId, classId ) )
            {
              SpecDrivenClassLink specLink = ActiveSpecConfigHandler?.BaseLink as SpecDrivenClassLink;
              if( specLink != null && !String.IsNullOrEmpty( specLink.LinkConfig.GetValidClassName( projectManager.PidProjectPartManager.DataLinksManager, pidObjId ) ) )
              {
                isSpecObject = true;
                break;
              }
            }
          }
        }

        // Gets the active configuration for spec
        if( isSpecObject )
        {
          isEquipmentOrNozzle = true;
          handler = ActiveSpecConfigHandler;
        }
      }

      // The class matched no configuration kind, so the user gets a message naming the class
      // display name.
      if( !isEquipmentOrNozzle )
      {
        String classname = projectManager.PidProjectPartManager.GetObjectClassname( pidObjId );
        String classDisplayName = projectManager.PidProjectPartManager.GetClassDisplayName( classname );

        String mainInstruction = PlantToolsResources.Msg_ZoomCorrespondingObject_NoConfiguration_MainInstruction;
        String content0 = String.Format( PlantToolsResources.Msg_ZoomCorrespondingObject_NoConfiguration_Content0, classDisplayName );
        // Dialog text sections are joined with "|", as in the other GenericDialog calls in this
        // class.
        String msg = String.Join( "|", new List<String>()
        {
          content0,
        } );

        GenericDialog.ShowInfo( 873, mainInstruction, msg );
        return;
      }

      if( handler != null )
      {
        // isPipeLine is passed on, so the link can resolve pipelines differently from single
        // components.
        List<Int32> ids = handler.BaseLink.GetCorrespondingP3DObjects( pidObjId, isPipeLine );
        if( ids != null && ids.Count > 0 )
        {
          if( isMultiSegment )
          {
            // Groups the linked 3D object ids by the drawing that holds them, so all segments can
            // be zoomed in one call. For example, ids 10 and 11 both found in drawing 3 give {3:
            // [10, 11]}. Repeated pairs are added once.
            DataLinksManager dataLinkMgr = projectManager.PipingProjectPartManager.DataLinksManager;
            Dictionary<int, List<PlantObjectId>> objIds = null;
            foreach( int currP3dObjId in ids )
            {
              LinkedList<PpObjectId> ppIds = dataLinkMgr.FindAcPpObjectIds( currP3dObjId );

              foreach( PpObjectId o in ppIds )
              {
                int currDwgId = o.DwgId;

                if( objIds == null )
                  objIds = new Dictionary<int, List<PlantObjectId>>();

                List<PlantObjectId> currParts = null;

                if( objIds.ContainsKey( currDwgId ) )
                  currParts = objIds[currDwgId];
                else
                  objIds[currDwgId] = currParts = new List<PlantObjectId>();

                PlantObjectId partId = new PlantObjectId( currP3dObjId, PlantObjectType.Placed );

                if( !currParts.Contains( partId ) )
                  currParts.Add( partId );
              }
            }

            projectManager.ZoomObject( objIds, true, true, true );
          }
          else
          {
            // Without multi-segment mode, only the first linked object is zoomed.
            Int32 p3dObjId = ids[0];

            projectManager.ZoomObject( new PlantObjectId( p3dObjId, PlantObjectType.Placed ), true, true, true );
          }
          return;
        }

        {
          // Reached when the handler found no linked 3D objects (null or empty list).
          String mainInstruction = PlantToolsResources.Msg_PIDObjectHasNoCorrespondingP3DObject_MainInstruction;
          String content0 = String.Format( PlantToolsResources.Msg_PIDObjectHasNoCorrespondingP3DObject_Content0,
                                            projectManager.PidProjectPartManager.GetObjectDisplayName( pidObjId ) );

          String msg = String.Join( "|", new List<String>()
          {
             content0,
          } );

          GenericDialog.ShowInfo( 874, mainInstruction, msg );
        }
      }
      else
      {
        // The class is recognised, but no handler of its kind has Status.Success.
        String classname = projectManager.PidProjectPartManager.GetObjectClassname( pidObjId );
        String classDisplayName = projectManager.PidProjectPartManager.GetClassDisplayName( classname );

        String mainInstruction = PlantToolsResources.Msg_ZoomOntoP3DObject_NoActiveConfigurationForClass_MainInstruction;
        String content0 = String.Format( PlantToolsResources.Msg_ZoomOntoP3DObject_NoActiveConfigurationForClass_Content0, classDisplayName );
        String msg = String.Join( "|", new List<String>()
          {
            content0,
          } );

        GenericDialog.ShowInfo( 875, mainInstruction, msg );
      }
    }

    /// <summary>
    /// Reverse of ZoomCorrespondingP3DObject. The 3D object's class selects the equipment, nozzle
    /// or spec handler, and the linked P&amp;ID object is zoomed to if it is placed, or otherwise
    /// shown in the tree.
    /// </summary>
    internal void ZoomCorrespondingPIDObject( PlantObjectId p3dObjId )
    {
      ProjectManager projectManager = Manager.Instance.CurrentProjectManager;

      PipingProjectPartManager pipingProjectPartManager = projectManager.PipingProjectPartManager;

      // Without a piping project part there is nothing to resolve, so it returns without any
      // message.
      if( pipingProjectPartManager == null )
        return;

      // Normally the object itself. For a connector it is replaced by the connector's first
      // sub-part, since the spec link resolves parts rather than the connector.
      PlantObjectId queryId = p3dObjId;
      IConfigHandler handler = null;

      // check equipment type
      if( pipingProjectPartManager.IsObjectOfType( p3dObjId, "Equipment" ) )
      {
        handler = ActiveEquipmentConfigHandler;
      }
      // check nozzle
      else if( pipingProjectPartManager.IsObjectOfType( p3dObjId, "Nozzle" ) )
      {
        handler = ActiveNozzleConfigHandler;
      }
      // check pipeline type
      else if( pipingProjectPartManager.IsObjectOfType( p3dObjId, "PipeRunComponent" ) )
      {
        handler = ActiveSpecConfigHandler;
      }
      // check pipeline type
      else if( pipingProjectPartManager.IsObjectOfType( p3dObjId, "P3dConnector" ) )
      {
        // An unplaced connector, or one without sub ids, leaves handler null and falls through to
        // the no-active-configuration dialog (879).
        if( p3dObjId.IsPlaced )
        {
          List<Int32> connectorSubIds = pipingProjectPartManager.GetConnectorSubIds( (int)p3dObjId.RowId );
          if( connectorSubIds != null && connectorSubIds.Count > 0 )
          {
            handler = ActiveSpecConfigHandler;
            queryId = pipingProjectPartManager.DataLinksManager.RowIdToPlantObjectId( connectorSubIds[0] );
          }
        }
      }
      else
      {
        String classname = pipingProjectPartManager.GetObjectClassname( p3dObjId );
        String classDisplayName = pipingProjectPartManager.GetClassDisplayName( classname );

        String mainInstruction = PlantToolsResources.Msg_ZoomCorrespondingObject_NoConfiguration_MainInstruction;
        String content0 = String.Format( PlantToolsResources.Msg_ZoomCorrespondingObject_NoConfiguration_Content0, classDisplayName );
        String msg = String.Join( "|", new List<String>()
        {
          content0,
        } );

        GenericDialog.ShowInfo( 876, mainInstruction, msg );
        return;
      }

      if( handler != null )
      {
        PlantObjectId correspondingPidObjId = handler.BaseLink.GetCorrespondingPIDObject( queryId );

        // Three outcomes: a valid placed object is zoomed; a valid unplaced object gets info
        // dialog 877 and is then shown in the project tree; an invalid id gets dialog 878.
        if( correspondingPidObjId.IsValid )
        {
          if( correspondingPidObjId.IsPlaced )
          {
            projectManager.ZoomObject( correspondingPidObjId, false, true, true );
            return;
          }

          {
            String mainInstruction = PlantToolsResources.Msg_CorrespondingPIDSymbolIsNPO_MainInstruction;
            String content0 = String.Format( PlantToolsResources.Msg_CorrespondingPIDSymbolIsNPO_Content0,
                                              projectManager.PidProjectPartManager.GetObjectDisplayName( correspondingPidObjId ) );
            String msg = String.Join( "|", new List<String>()
            {
               content0,
            } );

            GenericDialog.ShowInfo( 877, mainInstruction, msg );
          }

          Manager.Instance.TreeController.ShowPIDNotPlacedObjectInTree( correspondingPidObjId );
        }
        else
        {
          String mainInstruction = PlantToolsResources.Msg_P3DObjectHasNoCorrespondingPIDObject_MainInstruction;
          String content0 = String.Format( PlantToolsResources.Msg_P3DObjectHasNoCorrespondingPIDObject_Content0,
                                            pipingProjectPartManager.GetObjectDisplayName( queryId ) );
          String msg = String.Join( "|", new List<String>()
          {
             content0,
          } );

          GenericDialog.ShowInfo( 878, mainInstruction, msg );
        }
      }
      else
      {
        // Uses queryId, which for a connector that could not be resolved is still the connector
        // itself.
        String classname = pipingProjectPartManager.GetObjectClassname( queryId );
        String classDisplayName = pipingProjectPartManager.GetClassDisplayName( classname );

        String mainInstruction = PlantToolsResources.Msg_ZoomOntoPIDObject_NoActiveConfigurationForClass_MainInstruction;
        String content0 = String.Format( PlantToolsResources.Msg_ZoomOntoPIDObject_NoActiveConfigurationForClass_Content0, classDisplayName );
        String msg = String.Join( "|", new List<String>()
          {
            content0,
          } );

        GenericDialog.ShowInfo( 879, mainInstruction, msg );
      }
    }

    /// <summary>
    /// Updates spec data in the active document only, after checking in order: an active spec class
    /// link, an open document, membership in the project's P&amp;ID part, and a writable document.
    /// The first check that fails throws a PSDException. Of these, only the read-only case is also
    /// logged.
    /// </summary>
    internal void UpdateSpecDataInActiveDrawing()
    {
      SpecDrivenClassLink link = null;
      IConfigHandler handler = ActiveSpecConfigHandler;

      if( handler != null )
        link = handler.BaseLink as SpecDrivenClassLink;

      if( link == null )
      {
        throw new PSDException( PlantToolsResources.Msg_NoActiveSpecConfigurationInProject, false );
      }

      Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
      if( doc == null )
      {
        throw new PSDException( PlantToolsResources.Msg_NoActiveDrawing, false );
      }

      if( !ProjectUtils.DoesDocumentBelongToCurrentProjectPnIdPart( doc ) )
      {
        throw new PSDException( PlantToolsResources.Msg_ActiveDocNotBelongToProjectPIDPart, false );
      }

      if( doc.IsReadOnly )
      {
        Log.Error( "ConfigsManager.UpdateSpecDataInActiveDrawing: " + PlantToolsResources.Msg_ActiveDrawingIsReadOnly );
        throw new PSDException( PlantToolsResources.Msg_ActiveDrawingIsReadOnly, false );
      }

      // The drawing result is wrapped in a project-part result so the same result form as the
      // project-wide update can display it.
      OperationDrawingResult result = link.UpdateSpecDataInDrawing( doc );

      OperationProjectPartResult opppInfo = new OperationProjectPartResult( ProjectPartType.Piping );
      opppInfo.AddDrawingInfo( result );

      using( OperationResultForm dlg = new OperationResultForm( new OperationResult( opppInfo ), PlantToolsResources.UpdateSpecDataResultForm_Title ) )
      {
        dlg.ShowDialog();
      }
    }

    /// <summary>
    /// Runs the spec data update over every P&amp;ID drawing in the project after a yes/no
    /// confirmation. Each drawing's outcome is collected into one result form. Drawings opened only
    /// for the update are closed afterwards; drawings the user already had open stay open.
    /// </summary>
    internal void UpdateSpecDataInProject()
    {
      SpecDrivenClassLink link = null;
      IConfigHandler handler = ActiveSpecConfigHandler;

      if( handler != null )
        link = handler.BaseLink as SpecDrivenClassLink;

      if( link == null )
      {
        Log.Error( "ConfigsManager.UpdateSpecDataInProject: " + PlantToolsResources.Msg_NoActiveSpecConfigurationInProject );
        throw new PSDException( PlantToolsResources.Msg_NoActiveSpecConfigurationInProject, false );
      }

      String mainInstruction = PlantToolsResources.UpdateSpecDataInProjectQuestion_MainInstruction;
      String content0_line0 = PlantToolsResources.UpdateSpecDataInProjectQuestion_Content0_Line0;
      String content0_line1 = PlantToolsResources.UpdateSpecDataInProjectQuestion_Content0_Line1;
      String content0 = String.Join( Environment.NewLine, new List<String>()
                    {
                     content0_line0,
                     content0_line1,
                    } );

      String msg = String.Join( "|", new List<String>()
                      {
                       content0,
                      } );

      // Answering No cancels before any drawing is touched.
      if( GenericDialog.ShowYNQuestion( 880, mainInstruction, msg ) == DialogResult.No )
        return;

      List<PnPProjectDrawing> drawingItems = ProjectManager.PidProjectPartManager.Project.GetPnPDrawingFiles();
      List<String> openDrawings = new List<String>();
      // Remembers which files were open before the update, so only drawings opened by this loop
      // get closed. Duplicate file names are stored once.
      foreach( Document doc in Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager )
      {
        if( !openDrawings.Contains( doc.Database.Filename ) )
          openDrawings.Add( doc.Database.Filename );
      }

      OperationProjectPartResult opppInfo = new OperationProjectPartResult( ProjectPartType.Piping );

      Boolean isCollaborationProject = PlantProjectConfig.SettingsManager.Instance.CollaborationUtils.IsCollaborationProject();

      foreach( PnPProjectDrawing pd in drawingItems )
      {
        if( isCollaborationProject )
        {
          // For collaboration projects, each drawing is downloaded and checked out first. A failed
          // checkout skips the drawing without adding a result, and the finally block still closes
          // the wait form before the continue takes effect.
          SplashScreenManager downloadWaitForm = new SplashScreenManager( null, typeof( WaitFormDlg ), true, true );
          try
          {
            downloadWaitForm.ShowWaitForm();
            SplashScreenManagerExtension.SetWaitFormLocation( downloadWaitForm );
            downloadWaitForm.SetWaitFormCaption( PlantToolsResources.PT_WaitForm_PleaseWait );
            downloadWaitForm.SetWaitFormDescription( String.Format( PlantToolsResources.DownloadingProgress, pd.Title ) );

            CollaborationUtils.Download( pd );
            downloadWaitForm.SetWaitFormDescription( PlantToolsResources.PlantCloud_Msg_CheckingOut );
            if( !CollaborationUtils.CheckOutDrawing( pd, true ) )
              continue;
          }
          finally
          {
            downloadWaitForm.CloseWaitForm();
          }
        }

        OperationDrawingResult drawingInfo = null;
        Document drawingDoc;
        try
        {
          Boolean fileVersionMismatchDetected = false;
          // An exception while opening becomes that drawing's result, so one bad file does not
          // stop the remaining drawings.
          drawingDoc = ProjectUtils.OpenDrawing( ProjectManager.PidProjectPartManager.Project, pd.Guid, pd.ResolvedFilePath, true, ref fileVersionMismatchDetected );
        }
        catch( Exception ex )
        {
          drawingInfo = new OperationDrawingResult( pd.Name, ex );
          drawingDoc = null;
        }
        if( drawingDoc != null )
        {
          // A drawing that opened read-only is reported as failed instead of updated.
          if( drawingDoc.IsReadOnly )
          {
            drawingInfo = new OperationDrawingResult( pd.Name, new Exception( PlantToolsResources.Msg_DrawingIsReadOnly ) );
          }
          else
          {
            drawingInfo = link.UpdateSpecDataInDrawing( drawingDoc );
          }
          // Compares the document name with the file names collected above. Read-only drawings are
          // closed without saving; updated ones are saved under their own name.
          if( !openDrawings.Contains( drawingDoc.Name ) )
          {
            if( drawingDoc.IsReadOnly )
              drawingDoc.CloseAndDiscard();
            else
              drawingDoc.CloseAndSave( drawingDoc.Name );
          }
        }

        opppInfo.AddDrawingInfo( drawingInfo );
      }

      using( OperationResultForm dlg = new OperationResultForm( new OperationResult( opppInfo ), PlantToolsResources.UpdateSpecDataResultForm_Title ) )
      {
        dlg.ShowDialog();
      }
    }

    #endregion

    #region PRIVATE METHODS

    /// <summary>
    /// Disposes every open data source, whatever users are still registered, and empties the list.
    /// Used on disposal and before reloading handlers.
    /// </summary>
    private void DisconnectExternalDataSources()
    {
      foreach( ExternalDataSource dataSource in _extDataSources )
      {
        dataSource.Dispose();
      }

      _extDataSources.Clear();
    }

    /// <summary>
    /// Builds a handler for each configuration name listed in the settings and collects a message
    /// line for every configuration that fails. It then updates the palette and, if
    /// showErrorMessage is set, reports the failures in one error dialog.
    /// </summary>
    private void LoadConfigs( Boolean showErrorMessage = true )
    {
      var sharedSettings = SettingsManager.Instance.PSDSharedSettings;
      // The static missing-columns list is replaced on every load, so entries from a previous load
      // do not carry over.
      MissingColumnsCheck = new List<string>();
      String invalidConfigsOutputMessage = String.Empty;

      String projectFolderPath = PlantApplication.CurrentProject.ProjectFolderPath;

      SpecDrivenLinkConfigurationCollection collection = SettingsManager.Instance.SpecDrivenLinkConfigurationCollection;
      if( collection.Collection != null && collection.Collection.Count > 0 )
      {
        foreach( String configName in collection.Collection )
        {
          ConfigHandler handler = null;
          try
          {
            String path = System.IO.Path.Combine( SpecDrivenLinkConfigurationCollection.SpecDrivenLinkConfigurationFolder, configName );
            // Configurations are stored in the project's zip storage. A listed name whose file is
            // not present there is skipped silently, with no error line.
            if( !new PTZipFileManager( projectFolderPath ).FileExists( path ) )
              continue;

            handler = new ConfigHandler( this, path );
            handler.ObjectLocationChanged += OnHandler_ObjectLocationChanged;
            // Failed handlers are still added, so they appear in LinkHandlers and count toward the
            // invalid-link balloon.
            LinkHandlers.Add( handler );

            if( handler.ConfigStatus.Status == Status.Fail )
            {
              invalidConfigsOutputMessage += String.Format( "* <b>{0}</b>: <i>{1}</i>", handler.Name, handler.ConfigStatus.Description ) + Environment.NewLine;
            }
          }
          catch( Exception ex )
          {
            // If the ConfigHandler constructor itself threw, handler is still null, so the line
            // uses the configuration name instead of the handler name.
            String currMsg = handler != null ? String.Format( "<b>{0}</b>: <i>{1}</i>", handler.Name, ex.Message ) : String.Format( "<b>{0}</b>: <i>{1}</i>", configName, ex.Message );
            invalidConfigsOutputMessage += currMsg + Environment.NewLine;
            Log.Debug( currMsg, ex );
          }
        }
      }

      Log.Debug( "LoadConfigs - count: " + LinkHandlers.Count );

      AnalyzeLinksStatus( true );

      if( String.IsNullOrWhiteSpace( invalidConfigsOutputMessage ) )
        return;

      // Each invalid entry ends with exactly one newline, so counting newlines gives the number of
      // failures. For example, two entries give 2 and select the plural text.
      Int32 numConfigs = Regex.Matches( invalidConfigsOutputMessage, Environment.NewLine ).Cast<Match>().Count();

      // OutputMessage based on settings
      if( showErrorMessage == true )
      {
        IWin32Window owner = null;
        string mainInstruction = PlantToolsResources.Msg_ConfigurationContainsErrors_Instruction;

        string content0 = numConfigs > 1 ? PlantToolsResources.Msg_ConfigurationContainsErrors_Content0_Multiple :
          PlantToolsResources.Msg_ConfigurationContainsErrors_Content0_Single;
        // A single space forms a blank spacer line between the intro text and the list of
        // failures.
        string content0_html = " ";
        string content0_html2 = invalidConfigsOutputMessage + Environment.NewLine;
        string content0_html3 = String.Join( Environment.NewLine, new List<String>()
      {
        content0,
        content0_html,
        content0_html2
      } );

        string content1_line0 = PlantToolsResources.Msg_ConfigurationContainsErrors_Content1_0;
        string content1_line1 = PlantToolsResources.Msg_ConfigurationContainsErrors_Content1_1;
        string content1 = String.Join( Environment.NewLine, new List<String>()
      {
        content1_line0,
        content1_line1,
      } );

        String msg = String.Join( "|", new List<String>()
      {
        content0_html3,
        content1
      } );

        // owner is null, so the dialog is shown without a specific parent window.
        GenericDialog.ShowError( 1156, owner, mainInstruction, msg );
      }
    }

    /// <summary>
    /// Updates the palette and balloon about the actual link status
    /// </summary>
    /// <param name="enable">
    /// false: resets the _notificationMessagesHandled and hides the palette
    /// true: sets the palette accordingly to the link status, displays the balloon
    /// </param>
    private void AnalyzeLinksStatus( Boolean enable = true )
    {
      Boolean havePaletteActiveSetting = false;
      // Only a call with enable true scans for a successful handler. With false, the palette
      // always ends up hidden and disabled.
      if( enable == true )
      {
        foreach( IConfigHandler handler in LinkHandlers )
        {
          if( handler.ConfigStatus.Status == Status.Success )
          {
            havePaletteActiveSetting = true;
            break;
          }
        }
      }
      else
      {
        _notificationMessagesHandled = false;
      }

      // update the palette visibility according to the manager settings
      if( havePaletteActiveSetting && Manager.Instance.Settings.ShowPSDPalette )
      {
        Manager.ShowPalette();
      }
      else
      {
        Manager.HidePalette();
      }

      // update the active state of the palette
      Manager.Instance.RaisePSDPaletteEnabledChangedEvent( havePaletteActiveSetting );

      // if the message has been shown, there is nothing to do
      if( !_notificationMessagesHandled )
      {
        if( !Manager.Instance.Settings.Notifications )
        {
          // no configs are found
          if( LinkHandlers.Count == 0 )
          {
            AcadUtils.ShowNotificationBalloon( PlantToolsResources.ApplicationPSD_Name,
                                               PlantToolsResources.ApplicationIconPSD,
                                               IconType.Warning,
                                               PlantToolsResources.ApplicationPSD_Name,
                                               PlantToolsResources.NoSDCFile );
          }
          // configs are found
          else if( LinkHandlers.Count > 0 )
          {
            Boolean containsInvalidLink = false;
            foreach( IConfigHandler handler in LinkHandlers )
            {
              if( handler.ConfigStatus.Status == Status.Fail )
              {
                containsInvalidLink = true;
                break;
              }
            }

            if( containsInvalidLink )
            {
              AcadUtils.ShowNotificationBalloon( PlantToolsResources.ApplicationPSD_Name,
                                                 PlantToolsResources.ApplicationIconPSD,
                                                 IconType.Warning,
                                                 PlantToolsResources.ApplicationPSD_Name,
                                                 PlantToolsResources.InvalidPSDFile );
            }
          }
        }
      }

      // After an enable=true call, later calls show no balloons until a call with false resets the
      // flag.
      _notificationMessagesHandled = enable;
    }

    private void RemoveConfigs()
    {
      // The decrement and increment cancel out, so index stays 0. Each pass removes and disposes
      // the current first handler until the list is empty. For example, three handlers are removed
      // in three passes, always at index 0.
      for( Int32 index = 0; index < LinkHandlers.Count; index-- , index++ )
      {
        IConfigHandler linkHandler = LinkHandlers[index];
        linkHandler.ObjectLocationChanged -= OnHandler_ObjectLocationChanged;
        LinkHandlers.Remove( linkHandler );
        linkHandler.Dispose();
      }

      // Data sources are dropped together with the handlers, so the next LoadConfigs opens them
      // again.
      DisconnectExternalDataSources();
    }

    private ExternalDataSource GetDataSource( String dataSourceFileName )
    {
      foreach( ExternalDataSource dataSource in _extDataSources )
      {
        // Paths are compared with PathHelper.AreFilePathsEqual rather than plain string equality.
        // The first match in list order is returned.
        if( PathHelper.AreFilePathsEqual( dataSource.Path, dataSourceFileName ) )
          return ( dataSource );
      }

      return ( null );
    }

    private void RaiseLinkHandlersChangedEvent()
    {
      ConfigHandlersChanged?.Invoke( this, EventArgs.Empty );
    }

    /// <summary>
    /// Re-raises a handler's location event with this manager as sender, so subscribers need only
    /// listen here.
    /// </summary>
    private void OnHandler_ObjectLocationChanged( Object sender, ObjectLocationEventArgs e )
    {
      ObjectLocationChanged?.Invoke( this, e );
    }

    #endregion

    /// <summary>
    /// Static, so one list is shared by every instance. LoadConfigs replaces it each time it runs.
    /// </summary>
    public static List<String> MissingColumnsCheck = new List<String>();
  }
}
