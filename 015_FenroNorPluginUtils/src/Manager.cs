/*
 * Lazily created singleton that subscribes to the project-close event when it is built. On close
 * it drops the instance and unsubscribes, so the next access to Instance builds a new one with a
 * new subscription.
 */
using System;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.PlantInstance;

namespace FenroNor.PluginUtils
{
	internal sealed class Manager
	{
		private static Manager _instance;

		private static log4net.ILog Log => LogHelper.Log();

		private Manager()
		{
			PlantApplication.CurrentProjectToBeClosedEvent += OnPlantApplication_CurrentProjectToBeClosedEvent;
		}

		internal static Manager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new Manager();
				}

				return _instance;
			}
		}

		private void OnPlantApplication_CurrentProjectToBeClosedEvent()
		{
			try
			{
				_instance = null;
				PlantApplication.CurrentProjectToBeClosedEvent -= OnPlantApplication_CurrentProjectToBeClosedEvent;
			}
			catch (Exception ex)
			{
                Log.Error(ex.Message, ex);
			}
        }
	}
}
