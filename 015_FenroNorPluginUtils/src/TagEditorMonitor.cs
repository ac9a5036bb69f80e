using System;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;

namespace FenroNor.PluginUtils
{
	/// <summary>
	/// Contains a way to monitor when the TagEditor is open (only one being open is supported)
	/// </summary>
	public static class TagEditorMonitor
	{
		private static Form _form;

		private static log4net.ILog Log => LogHelper.Log();

		/// <summary>
		/// Occurs when the TagEditor is closed.
		/// </summary>
		public static event EventHandler TagDialogClosed;

		/// <summary>
		/// Determines whether tag editor is open.
		/// </summary>
		/// <returns>
		///   <c>true</c> if the tag editor is open; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsTagEditorOpen()
		{
			// Matched by the full type name string, so a rename of that type stops detection.
			const string tagDialog = "Autodesk.ProcessPower.PnPCommonUIMgdCs.TaggingDlg";
			foreach (Form form in Application.OpenForms)
			{
				if (form.GetType().ToString() == tagDialog)
				{
					// Resubscribes only for a different dialog instance, so repeated polling never
					// adds a second handler.
					if (_form != form)
					{
						// unsubscribe, if we are connected
						if (_form != null)
						{
							try
							{
								_form.FormClosed -= OnForm_FormClosed;
							}
							catch (Exception)
							{
							}
						}

						// Only one dialog is tracked. TagDialogClosed fires only for a dialog that
						// IsTagEditorOpen has already found.
						_form = form;
						Log.Debug("[IsTagEditorOpen] - connecting to form closed");
						_form.FormClosed += OnForm_FormClosed;
					}
					return true;
				}
			}

			return false;
		}

		private static void OnForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				Log.Debug("[OnForm_FormClosed]");
				if (TagDialogClosed != null)
				{
					Log.Debug("[OnForm_FormClosed] - trigger event");
					TagDialogClosed.Invoke(null, EventArgs.Empty);
				}

				// Cleared so that the next poll attaches to a newly opened dialog. The event is
				// raised with a null sender.
				_form = null;
			}
			catch (Exception ex)
			{
				Log.Error("[OnForm_FormClosed] - ex", ex);
			}
		}
	}
}
