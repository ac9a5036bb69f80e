/*
 * Drives the GNPO page for the PnId part of the current project. It owns a GNPOView, builds a
 * GNPOProjectPartModel when the page is active and a project is open, and disposes that model when
 * the project closes. The view reads the active model, data view and node through this controller.
 * Each change raised by the model or by the settings reaches the view as a GNPOUpdateReason. Only
 * PnId is supported, so every model-dependent getter returns null for any other active part type.
 * Opening a project while the page is inactive defers loading until IsActive is set true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenroNor.AcPlant.DataViews;
using FenroNor.PlantToolLogger;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Sort;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.Utils;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace FenroNor.PlantDataManagerPlugin.GNPO
{
   internal class GNPOController : IController
   {
      private static ILog Log => LogHelper.Log();

      private ProjectManager _currentProject;
      private GNPOProjectPartModel _pidModel;
      private readonly GNPOView _view;
      private ProjectPartType _activePartType;
      private bool _initialized;
      private bool _active;
      private readonly IController _diControler;

      /// <summary>
      /// The three subscriptions are made once per controller. The view is created last and
      /// receives this controller.
      /// </summary>
      public GNPOController( IController diControler )
      {
         Manager.Instance.SettingsChanged += OnInstance_SettingsChanged;
         ProjectManager.CurrentProjectClosing += OnProjectManager_CurrentProjectClosing;
         ProjectManager.ProjectOpened += OnProjectManager_ProjectOpened;
         _diControler = diControler;
         _view = new GNPOView( this );
      }

      public Control ViewControl => _view;

      /// <summary>
      /// Setting true loads the current project model if it is not loaded yet. Setting false only
      /// marks the page and the view inactive and keeps the model.
      /// </summary>
      public bool IsActive
      {
         set
         {
            _active = value;
            _view.IsActive = value;

            if (_active)
            {
               InitializeCurrentProjectModel();
            }
         }
      }

      /// <summary>
      /// Disposes the model and cleans up the view. Any exception is logged rather than passed to
      /// the caller.
      /// </summary>
      public void CleanUp()
      {
         try
         {
            UninitializeCurrentProjectModel();
            _view.CleanUp();
         }
         catch (Exception ex)
         {
            Log.Error( "[CleanUp] - ex", ex );
         }
      }

      public void RefreshData()
      {
         if (_pidModel != null)
         {
            // With no model loaded, this does nothing.
            _pidModel.RefreshDataViews( true );
         }
      }

      public void UpdateControlsSizes()
      {
         _view.UpdateControlsSizes();
      }

      public void UpdateColors()
      {
         _view.UpdateColors();
      }

      internal IGNPOView View => _view;

      internal bool IsActiveProjectValid
      {
         get
         {
            return _currentProject != null;
         }
      }

      internal ProjectPartType ActiveProjectPartType
      {
         get
         {
            return _activePartType;
         }
         set
         {
            // Assigning the current value raises no view update.
            if (_activePartType != value)
            {
               _activePartType = value;
               _view.UpdateView( GNPOUpdateReason.ActivePartChanged );
            }
         }
      }

      internal ViewHandler ActiveDataView
      {
         get
         {
            GNPOProjectPartModel model = ActiveProjectPartModel;
            if (model != null)
            {
               return model.ActiveDataView;
            }
            else
            {
               return null;
            }
         }
         set
         {
            // Without a model (the project closed or the palette hid) there is none to set.
            GNPOProjectPartModel model = this.ActiveProjectPartModel;
            if (model != null)
            {
               model.ActiveDataView = value;
            }
         }
      }

      /// <summary>
      /// Returns null when there is no active model or when that model has no active data view. The
      /// setter likewise ignores the value in either case.
      /// </summary>
      internal NodeViewTag ActiveNodeView
      {
         get
         {
            if (this.ActiveProjectPartModel != null)
            {
               if (this.ActiveProjectPartModel.ActiveDataView != null)
               {
                  return this.ActiveProjectPartModel.ActiveDataView.ActiveNodeView;
               }
               else
               {
                  return null;
               }
            }
            else
            {
               return null;
            }
         }
         set
         {
            GNPOProjectPartModel model = this.ActiveProjectPartModel;
            if (model != null && model.ActiveDataView != null)
            {
               model.ActiveDataView.ActiveNodeView = value;
            }
         }
      }

      internal List<ViewHandler> DataViews
      {
         get
         {
            GNPOProjectPartModel model = ActiveProjectPartModel;
            if (model != null)
            {
               return model.DataViews;
            }
            else
            {
               return null;
            }
         }
      }

      internal List<PnPProjectItem> ProjectItems
      {
         get
         {
            GNPOProjectPartModel model = ActiveProjectPartModel;
            if (model != null)
            {
               return model.ProjectItems;
            }
            else
            {
               return null;
            }
         }
      }

      /// <summary>
      /// Returns _pidModel only while the active part type is PnId. InitializeCurrentProjectModel
      /// sets that type when it builds the model. Any other type yields null, and so does every
      /// getter above that goes through this one.
      /// </summary>
      internal GNPOProjectPartModel ActiveProjectPartModel
      {
         get
         {
            if (this._activePartType == ProjectPartType.PnId)
            {
               return _pidModel;
            }
            else
            {
               return null;
            }
         }
      }

      /// <summary>
      /// PnId is the only part type this controller can show.
      /// </summary>
      internal bool IsPartTypeAvailable( ProjectPartType prjPartType )
      {
         return (prjPartType == ProjectPartType.PnId);
      }

      internal string GetProjectItemDisplayName( PnPProjectItem item )
      {
         GNPOProjectPartModel model = ActiveProjectPartModel;
         if (model != null)
         {
            return model.GetProjectItemDisplayName( item );
         }
         else
         {
            return null;
         }
      }

      /// <summary>
      /// If a project is open but has no PnId part manager, no model is built, yet _initialized
      /// still becomes true. Later calls then do nothing until the project closes and the model is
      /// uninitialized.
      /// </summary>
      private void InitializeCurrentProjectModel()
      {
         if (_initialized) return;

         // _initialized is set only when a project is open, so a later call loads a project that
         // opened in the meantime.
         _currentProject = ProjectManager.GetCurrentProject();
         if (_currentProject != null)
         {
            ProjectPartManager prjPidManager = _currentProject.GetProjectPartManager( ProjectPartType.PnId );
            if (prjPidManager != null)
            {
               _pidModel = new GNPOProjectPartModel( prjPidManager );
               ConnectCurrentProjectEvents();
               // The field is assigned directly rather than through the property, so no
               // ActivePartChanged update is raised. The single ActiveProjectChanged update below
               // covers it.
               _activePartType = ProjectPartType.PnId;
            }
         }

         _initialized = _currentProject != null;
         _view.UpdateView( GNPOUpdateReason.ActiveProjectChanged );
      }

      /// <summary>
      /// Handlers are detached before the model is disposed. The view is told the project changed
      /// even when there was no model to remove.
      /// </summary>
      private void UninitializeCurrentProjectModel()
      {
         if (_pidModel != null)
         {
            DisconnectCurrentProjectEvents();
            _pidModel.Dispose();
            _pidModel = null;
         }

         _currentProject = null;
         _initialized = false;
         _view.UpdateView( GNPOUpdateReason.ActiveProjectChanged );
      }

      private void ConnectCurrentProjectEvents()
      {
         if (_pidModel == null)
         {
            return;
         }
         _pidModel.ActiveDataViewChanged += OnPidModel_CurrentDataViewChanged;
         _pidModel.ActiveNodeViewChanged += OnPidModel_ActiveNodeViewChanged;
         _pidModel.SelectedDrawingsChanged += OnPidModel_SelectedDrawingsChanged;
      }

      private void DisconnectCurrentProjectEvents()
      {
         if (_pidModel == null)
         {
            return;
         }
         _pidModel.ActiveDataViewChanged -= OnPidModel_CurrentDataViewChanged;
         _pidModel.ActiveNodeViewChanged -= OnPidModel_ActiveNodeViewChanged;
         _pidModel.SelectedDrawingsChanged -= OnPidModel_SelectedDrawingsChanged;
      }

      /// <summary>
      /// Events from a model that is not the active one are ignored. A change of active data view
      /// also makes the controller given to the constructor refresh its data.
      /// </summary>
      private void OnPidModel_CurrentDataViewChanged( object sender, EventArgs e )
      {
         if (sender == this.ActiveProjectPartModel)
         {
            _view.UpdateView( GNPOUpdateReason.ActiveDataViewChanged );
            _diControler.RefreshData();
         }
      }

      private void OnPidModel_SelectedDrawingsChanged( object sender, EventArgs e )
      {
         if (sender == this.ActiveProjectPartModel)
         {
            _view.UpdateView( GNPOUpdateReason.SelectedDrawingsChanged );
         }
      }

      private void OnPidModel_ActiveNodeViewChanged( object sender, EventArgs e )
      {
         if (sender == this.ActiveProjectPartModel)
         {
            _view.UpdateView( GNPOUpdateReason.ActiveNodeViewChanged );
         }
      }

      /// <summary>
      /// While the page is inactive, loading waits for the next IsActive = true.
      /// </summary>
      private void OnProjectManager_ProjectOpened( object sender, EventArgs e )
      {
         if (_active)
         {
            this.InitializeCurrentProjectModel();
         }
      }

      /// <summary>
      /// Runs whatever the active state, so a closing project always drops the model.
      /// </summary>
      private void OnProjectManager_CurrentProjectClosing( object sender, EventArgs e )
      {
         this.UninitializeCurrentProjectModel();
         _initialized = false;
      }

      /// <summary>
      /// All changes in one event are handled in order, and change types without a case are
      /// ignored. A Language change refreshes the data views before relocalizing the view. A
      /// delimiter change refreshes only the active model's data.
      /// </summary>
      private void OnInstance_SettingsChanged( object sender, SettingsChangedEventArgs e )
      {
         foreach (var change in e.Changes)
         {
            switch (change)
            {
               case SettingsChangeType.Language:
                  if (_pidModel != null)
                  {
                     _pidModel.RefreshDataViews( true );
                  }
                  _view.Localize();
                  break;

               case SettingsChangeType.NPOColor:
                  _view.UpdateView( GNPOUpdateReason.NPOColorChanged );
                  break;

               case SettingsChangeType.DrawingNumberDelimiter:
                  if (this.ActiveProjectPartModel != null)
                  {
                     this.ActiveProjectPartModel.RefreshData();
                  }
                  break;
            }
         }
      }
   }
}
