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
		public static event EventHandler<TagEditorMonitorEventArgs> TagDialogClosed;

		// row id -> names of the links whose update waits for the dialog to close
		private static readonly System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>> _objects =
			new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>>();

		/// <summary>
		/// Registers an object changed while the TagEditor is open, to be handed to
		/// <see cref="TagDialogClosed"/> with the links that wait for it.
		/// </summary>
		public static void RegisterObject(string linkName, int rowId)
		{
			if (!_objects.TryGetValue(rowId, out var linkNames))
			{
				_objects[rowId] = linkNames = new System.Collections.Generic.List<string>();
			}

			if (!linkNames.Contains(linkName))
			{
				linkNames.Add(linkName);
			}
		}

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
					TagDialogClosed.Invoke(null, new TagEditorMonitorEventArgs(new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>>(_objects)));
				}

				_objects.Clear();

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
