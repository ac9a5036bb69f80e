using System;
using System.Diagnostics;
using DevExpress.UserSkins;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;
using log4net;
using FenroNor.PlantProjectConfig.Configs.PDMSettings;

namespace FenroNor.PlantDataManager
{
	/// <summary>
	/// This class is entry point for the <see cref="System.Windows.Forms.ApplicationContext"/> framework in order to host <see cref="MainForm"/>.
	/// </summary>
	public class AppMain : System.Windows.Forms.ApplicationContext
	{
		private static ILog Log => LogHelper.Log();

		/// <summary>
		/// Current application objects
		/// </summary>
		static public Process App
		{
			get;
			private set;
		}

		/// <summary>
		/// Current application identifier
		/// </summary>
		static public int AppId
		{
			get;
			private set;
		}


		/// <summary>
		/// Constructor of <see cref="AppMain"/> class.
		/// </summary>
		/// <param name="args">Program arguments</param>
		public AppMain(String[] args)
		{
			// Initial registration of the DevExpress User Skins
			BonusSkins.Register();

			// Keep application info
			App = Process.GetCurrentProcess();
			// AppId is used in the finally block to clean up only consoles and files belonging to
			// this process.
			AppId = App.Id;

			int returnValue = 0;
			try
			{
				// Concat all arguments
				string concatedParams = string.Empty;
				// Each argument is quoted for the log line, so empty arguments and ones with
				// spaces stay visible.
				foreach (var arg in args)
					concatedParams += (String.IsNullOrEmpty(concatedParams) ? string.Empty : " ") + "\"" + arg + "\"";

				// Start
				Log.Info("[PlantDataManager Desktop] ... start (" + (String.IsNullOrEmpty(concatedParams) ? string.Empty : ": " + concatedParams) + ")");

				// Start application object
				// NOTE: Instead of creating a new object in the same thread, we directly call the singleton instance.
				try { Manager.Instance.Initialize(); }
				catch (Exception e)
				{
					PlantToolsCommon.GenericDialog.ShowError(83, PlantToolResources.Resources.PlantToolsResources.ErrorText, e.Message, e);
					Log.Error(e.Message, e);
					returnValue = -2;
					// This return still runs the finally block, which exits the process with -2.
					return;
				}

				// Clean orphaned TrueView temp profile folders from previously crashed sessions
				CloudCliConsole.CleanOrphanedTempProfiles();

				Log.Info("[PlantDataManager Desktop] ... start");
				// Returns only when the application ends. If an exception is caught below,
				// returnValue stays at its last value, 0 unless already set.
				returnValue = (int)Manager.Instance.StartApplication(args); // N.B. blocking call
			}
			catch (Exception e)
			{
				Log.Fatal("[Base Initialize] - PlantDataManager Desktop ... error", e);
				PlantToolsCommon.GenericDialog.ShowError(84, PlantToolResources.Resources.PlantToolsResources.ErrorText, e.Message, e);
				Log.Error(e.Message, e);
			}
			finally
			{
				CloudCliConsole.TerminateObsoleteConsoles(AppId);
				CloudCliConsole.CleanTemporaryCloudCliFiles(AppId);
				CloudCliConsole.CleanOrphanedTempProfiles();
				Log.Info($"[PlantDataManager Desktop] ... ended: <{returnValue}>");
				// Log output is flushed before Environment.Exit ends the process, so this
				// constructor never returns normally.
				log4net.LogManager.Shutdown();
				Environment.Exit(returnValue);
			}
		}

	}
}
