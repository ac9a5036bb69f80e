/*
 * Carries the kinds of settings change raised with a settings-changed event, built from either a
 * single change or a whole list.
 */
using System;
using System.Collections.Generic;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PDMSettings.Utils
{
	public class SettingsChangedEventArgs : EventArgs
	{
		private readonly List<SettingsChangeType> _changes;

		public SettingsChangedEventArgs(SettingsChangeType changeType)
		{
			_changes = new List<SettingsChangeType>{ changeType };
		}

		public SettingsChangedEventArgs(List<SettingsChangeType> changes)
		{
			// The caller's list is kept by reference, not copied, and Changes returns that same
			// list; null becomes an empty list.
			_changes = changes ?? new List<SettingsChangeType>();
		}

		public List<SettingsChangeType> Changes => _changes;
    }
}
