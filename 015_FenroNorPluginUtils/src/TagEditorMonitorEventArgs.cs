using System;
using System.Collections.Generic;

namespace FenroNor.PluginUtils
{
	/// <summary>
	/// The objects registered with <see cref="TagEditorMonitor.RegisterObject"/> while the TagEditor
	/// was open: row id -> names of the links that wait for it.
	/// </summary>
	public class TagEditorMonitorEventArgs : EventArgs
	{
		public TagEditorMonitorEventArgs(Dictionary<int, List<string>> objects)
		{
			Objects = objects;
		}

		public Dictionary<int, List<string>> Objects { get; }
	}
}
