/*
 * Links a data-import tab view to a model of the currently open plant project, creating the model
 * lazily and disposing of it when the project closes. The model is built on first activation, or
 * when a project opens while the tab is active. Project, model and settings events are each turned
 * into a DIUpdateReason for the view. Some settings changes also make the model rebuild its data
 * views. The constructor subscribes to global project and settings events and then creates the
 * view, passing this controller to it.
 */
using FenroNor.AcPlant;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.Utils;
using FenroNor.PlantToolLogger;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantDataManagerPlugin.DataImport
{
	internal class DIController : IController
	{
		/// <summary>
		/// Null while no project is open or before the first activation, so handlers check it
		/// before use.
		/// </summary>
		private DIProjectModel _prjModel;

		private readonly DIView _view;

		private bool _initialized;

		/// <summary>
		/// Tracks whether the tab is shown; it gates model creation on project open and view
		/// updates on data view changes.
		/// </summary>
		private bool _active;

		private static log4net.ILog Log => LogHelper.Log();

		public Control ViewControl => _view;

		public bool IsActive
		{
			// On the first activation the model is built without telling the view; on later
			// activations the active data view is refreshed. Deactivating only passes the flag on
			// to the view.
			set
			{
				_active = value;
				if (value)
				{
					if (!_initialized)
					{
						InitializeCurrentProjectModel(updateView: false);
					}
					else
					{
						_view.UpdateView(DIUpdateReason.ActiveDataViewChanged);
					}
				}
				_view.IsActive = value;
			}
		}

		internal IDIView View => _view;

		internal DIProjectModel ActiveProjectModel => _prjModel;

		public DIController()
		{
			Manager.Instance.SettingsChanged += OnInstance_SettingsChanged;
			ProjectManager.CurrentProjectClosing += OnProjectManager_CurrentProjectClosing;
			ProjectManager.ProjectOpened += OnProjectManager_ProjectOpened;
			_view = new DIView(this);
		}

		/// <summary>
		/// Does nothing once initialized. If no project is current, _prjModel stays null, and the
		/// view can still be updated to show that state.
		/// </summary>
		private void InitializeCurrentProjectModel(bool updateView)
		{
			if (!_initialized)
			{
				ProjectManager currentProject = ProjectManager.GetCurrentProject();
				if (currentProject != null)
				{
					_prjModel = new DIProjectModel(currentProject);
					ConnectCurrentProjectEvents();
				}
				if (updateView)
				{
					_view.UpdateView(DIUpdateReason.ActiveProjectChanged);
				}
				// Set only once a model is built, so a project opened while the tab was inactive or
				// before it was first shown is picked up at the next activation.
				_initialized = _prjModel != null;
			}
		}

		/// <summary>
		/// Handlers are detached before the cache is closed and the model disposed, so model events
		/// raised during teardown no longer reach the view. The view is told ActiveProjectChanged
		/// even if no model existed.
		/// </summary>
		private void UninitializeCurrentProjectModel()
		{
			if (_prjModel != null)
			{
				DisconnectCurrentProjectEvents();
				_prjModel.ChangesManager.CloseDataCache();
				_prjModel.Dispose();
				_prjModel = null;
			}
			_initialized = false;
			_view.UpdateView(DIUpdateReason.ActiveProjectChanged);
		}

		/// <summary>
		/// Keep these six subscriptions matched with DisconnectCurrentProjectEvents, or a handler
		/// stays attached.
		/// </summary>
		private void ConnectCurrentProjectEvents()
		{
			if (_prjModel != null)
			{
				_prjModel.ActivePartChanged += OnPrjModel_ActivePartChanged;
				_prjModel.ActiveDataViewChanged += OnPrjModel_ActiveDataViewChanged;
				_prjModel.ActiveNodeViewChanged += OnPrjModel_ActiveNodeViewChanged;
				_prjModel.SelectedDrawingsChanged += OnPrjModel_SelectedDrawingsChanged;
				_prjModel.DataCacheFilesChanged += OnPrjModel_DataCacheFilesChanged;
				_prjModel.CurrentDataCacheChanged += OnPrjModel_CurrentDataCacheChanged;
			}
		}

		private void DisconnectCurrentProjectEvents()
		{
			if (_prjModel != null)
			{
				_prjModel.ActivePartChanged -= OnPrjModel_ActivePartChanged;
				_prjModel.ActiveDataViewChanged -= OnPrjModel_ActiveDataViewChanged;
				_prjModel.ActiveNodeViewChanged -= OnPrjModel_ActiveNodeViewChanged;
				_prjModel.SelectedDrawingsChanged -= OnPrjModel_SelectedDrawingsChanged;
				_prjModel.DataCacheFilesChanged -= OnPrjModel_DataCacheFilesChanged;
				_prjModel.CurrentDataCacheChanged -= OnPrjModel_CurrentDataCacheChanged;
			}
		}

		/// <summary>
		/// An inactive tab defers model creation to its next activation. Exceptions are logged
		/// rather than rethrown into the event raiser.
		/// </summary>
		private void OnProjectManager_ProjectOpened(object sender, EventArgs e)
		{
			try
			{
				if (_active)
				{
					InitializeCurrentProjectModel(updateView: true);
				}
			}
			catch (Exception ex)
			{
				Log.Error("[OnProjectManager_ProjectOpened] - ex", ex);
			}
		}

		private void OnProjectManager_CurrentProjectClosing(object sender, EventArgs e)
		{
			try
			{
				UninitializeCurrentProjectModel();
			}
			catch (Exception ex)
			{
				Log.Error("[OnProjectManager_CurrentProjectClosing] - ex", ex);
			}
		}

		/// <summary>
		/// flag records whether any change needs the data views rebuilt. RefreshDataViews then runs
		/// at most once, after all changes are handled: Language plus PDM in one event gives one
		/// refresh.
		/// </summary>
		private void OnInstance_SettingsChanged(object sender, SettingsChangedEventArgs e)
		{
			bool flag = false;
			foreach (SettingsChangeType change in e.Changes)
			{
				switch (change)
				{
				case SettingsChangeType.Language:
					flag = true;
					_view.Localize();
					break;
				case SettingsChangeType.HighlightColor:
					_view.UpdateView(DIUpdateReason.HighlightColorChanged);
					break;
				case SettingsChangeType.ShowRevisionCloudsFlag:
					// Clouds follow the current setting on the model, but the view is updated even
					// when there is no model.
					if (_prjModel != null)
					{
						if (Manager.Instance.Settings.ViewOptions.ShowRevisionClouds)
						{
							_prjModel.ShowRevisionClouds();
						}
						else
						{
							_prjModel.HideRevisionClouds();
						}
					}
					_view.UpdateView(DIUpdateReason.ShowRevisionCloudsFlagChanged);
					break;
				case SettingsChangeType.ShowAllObjectsFlag:
					flag = true;
					_view.UpdateView(DIUpdateReason.ShowAllObjectsFlagChanged);
					break;
				case SettingsChangeType.ZoomFlag:
					_view.UpdateView(DIUpdateReason.ZoomFlagChanged);
					break;
				case SettingsChangeType.HideEmptyColumnsFlag:
					_view.UpdateView(DIUpdateReason.HideEmptyColumnsFlagChanged);
					break;
				case SettingsChangeType.FullReload:
				case SettingsChangeType.Other:
				case SettingsChangeType.PDM:
					flag = true;
					break;
				}
			}
			if (flag && _prjModel != null)
			{
				_prjModel.RefreshDataViews();
			}
		}

		private void OnPrjModel_ActivePartChanged(object sender, EventArgs e)
		{
			_view.UpdateView(DIUpdateReason.ActivePartChanged);
		}

		private void OnPrjModel_SelectedDrawingsChanged(object sender, EventArgs e)
		{
			_view.UpdateView(DIUpdateReason.SelectedDrawingsChanged);
		}

		private void OnPrjModel_ActiveNodeViewChanged(object sender, EventArgs e)
		{
			_view.UpdateView(DIUpdateReason.ActiveNodeViewChanged);
		}

		/// <summary>
		/// Unlike the other model handlers, this one skips the view while the tab is inactive,
		/// because activation refreshes it anyway.
		/// </summary>
		private void OnPrjModel_ActiveDataViewChanged(object sender, EventArgs e)
		{
			if (_active)
			{
				_view.UpdateView(DIUpdateReason.ActiveDataViewChanged);
			}
		}

		private void OnPrjModel_DataCacheFilesChanged(object sender, EventArgs e)
		{
			_view.UpdateView(DIUpdateReason.DataCacheFilesChanged);
		}

		private void OnPrjModel_CurrentDataCacheChanged(object sender, EventArgs e)
		{
			_view.UpdateView(DIUpdateReason.CurrentDataCacheChanged);
		}

		/// <summary>
		/// Errors are logged and echoed to the editor. If model teardown throws, _view.CleanUp is
		/// skipped.
		/// </summary>
		public void CleanUp()
		{
			try
			{
				UninitializeCurrentProjectModel();
				_view.CleanUp();
			}
			catch (Exception e)
			{
				Log.Error("[CleanUp] - ex", e);
				AcPlant.EditorHelper.WriteMessage("[PDM] Error when closing DataImport tab: " + e.Message);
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

		/// <summary>
		/// Passes straight to the view; the model's data views are not rebuilt here.
		/// </summary>
		public void RefreshData()
		{
			_view.RefreshData();
		}
	}
}
