using System;
using System.Windows.Forms;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.Utils;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantDataManagerPlugin.General
{
   /// <summary>
   /// Controller for the general page of the palette set: the current project it works on. Like
   /// the other pages it follows the settings and the project open/close events for its lifetime.
   /// </summary>
   internal class GeneralController : IController
   {
      private static ILog Log => LogHelper.Log();

      private readonly GeneralView _view;

      public GeneralController()
      {
         Manager.Instance.SettingsChanged += OnInstance_SettingsChanged;
         ProjectManager.CurrentProjectClosing += OnProjectManager_CurrentProjectClosing;
         ProjectManager.ProjectOpened += OnProjectManager_ProjectOpened;
         _view = new GeneralView( this );
      }

      public Control ViewControl => _view;

      public bool IsActive
      {
         set
         {
            _view.IsActive = value;
         }
      }

      internal IGeneralView View => _view;

      /// <summary>
      /// The project the page shows; null while no project is open or while it closes.
      /// </summary>
      internal ProjectManager CurrentProject { get; private set; } = ProjectManager.GetCurrentProject();

      public void CleanUp()
      {
         try
         {
            Manager.Instance.SettingsChanged -= OnInstance_SettingsChanged;
            ProjectManager.CurrentProjectClosing -= OnProjectManager_CurrentProjectClosing;
            ProjectManager.ProjectOpened -= OnProjectManager_ProjectOpened;
            CurrentProject = null;
            _view.UpdateView();
         }
         catch (Exception ex)
         {
            Log.Error( "[CleanUp] - ex", ex );
         }
      }

      public void RefreshData()
      {
         CurrentProject = ProjectManager.GetCurrentProject();
         _view.UpdateView();
      }

      public void UpdateControlsSizes()
      {
      }

      public void UpdateColors()
      {
         _view.UpdateColors();
      }

      private void OnProjectManager_ProjectOpened( object sender, EventArgs e )
      {
         RefreshData();
      }

      private void OnProjectManager_CurrentProjectClosing( object sender, EventArgs e )
      {
         CurrentProject = null;
         _view.UpdateView();
      }

      private void OnInstance_SettingsChanged( object sender, SettingsChangedEventArgs e )
      {
         foreach (var change in e.Changes)
         {
            if (change == SettingsChangeType.Language)
            {
               _view.Localize();
            }
         }
      }
   }
}
