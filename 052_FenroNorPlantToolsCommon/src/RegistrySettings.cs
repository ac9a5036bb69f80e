using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Per-user settings kept in the registry (HKEY_CURRENT_USER): form positions and sizes,
    /// splitter positions and single values, one key per application and section:
    /// HKCU\&lt;basePath&gt;&lt;application&gt;\&lt;section&gt;.
    /// </summary>
    public static class RegistrySettings
    {
        #region Constants

        /// <summary>The default base path of all settings.</summary>
        public const string DefaultBasePath = "Software\\FenroNor\\PlantTools\\";

        private const string LeftValue = "Left";
        private const string TopValue = "Top";
        private const string WidthValue = "Width";
        private const string HeightValue = "Height";
        private const string WindowStateValue = "WindowState";
        private const string SplitterDistanceValue = "SplitterDistance";
        private const string FirstStartDoneValue = "FirstStartDone";

        #endregion

        #region Fields

        private static readonly Dictionary<string, bool> _firstStartResults = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Form settings

        /// <summary>
        /// Stores position, size and window state of a form under its alias.
        /// </summary>
        public static void SaveFormSettings(string application, string formAlias, Form form, string basePath = DefaultBasePath)
        {
            if (form == null)
            {
                return;
            }
            using (RegistryKey key = OpenKey(basePath, application, formAlias, true))
            {
                if (key == null)
                {
                    return;
                }
                Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
                key.SetValue(LeftValue, bounds.Left, RegistryValueKind.DWord);
                key.SetValue(TopValue, bounds.Top, RegistryValueKind.DWord);
                key.SetValue(WidthValue, bounds.Width, RegistryValueKind.DWord);
                key.SetValue(HeightValue, bounds.Height, RegistryValueKind.DWord);
                key.SetValue(WindowStateValue, form.WindowState == FormWindowState.Maximized ? (int)FormWindowState.Maximized : (int)FormWindowState.Normal, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Restores position, size and window state of a form stored under its alias. A position
        /// that lies on no screen any more is not restored. Returns false when nothing was stored.
        /// </summary>
        public static bool LoadFormSettings(string application, string formAlias, Form form, string basePath = DefaultBasePath)
        {
            if (form == null)
            {
                return false;
            }
            using (RegistryKey key = OpenKey(basePath, application, formAlias, false))
            {
                if (key == null || key.GetValue(WidthValue) == null)
                {
                    return false;
                }
                var bounds = new Rectangle(
                    Convert.ToInt32(key.GetValue(LeftValue, form.Left)),
                    Convert.ToInt32(key.GetValue(TopValue, form.Top)),
                    Convert.ToInt32(key.GetValue(WidthValue, form.Width)),
                    Convert.ToInt32(key.GetValue(HeightValue, form.Height)));
                if (IsOnAnyScreen(bounds))
                {
                    form.StartPosition = FormStartPosition.Manual;
                    form.Bounds = bounds;
                }
                else
                {
                    form.Size = bounds.Size;
                }
                if (Convert.ToInt32(key.GetValue(WindowStateValue, 0)) == (int)FormWindowState.Maximized)
                {
                    form.WindowState = FormWindowState.Maximized;
                }
                return true;
            }
        }

        /// <summary>
        /// Stores the splitter distance of a split container under the form alias and splitter name.
        /// </summary>
        public static void SaveSplitterSettings(string application, string formAlias, string splitterName, SplitContainer splitContainer)
        {
            if (splitContainer == null)
            {
                return;
            }
            SaveSetting(application, formAlias, splitterName + SplitterDistanceValue, splitContainer.SplitterDistance.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Restores the splitter distance stored by <see cref="SaveSplitterSettings"/>.
        /// </summary>
        public static bool LoadSplitterSettings(string application, string formAlias, string splitterName, SplitContainer splitContainer)
        {
            string value = LoadSetting(application, formAlias, splitterName + SplitterDistanceValue);
            if (splitContainer == null || !int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int distance))
            {
                return false;
            }
            try
            {
                splitContainer.SplitterDistance = distance;
                return true;
            }
            catch (Exception)
            {
                // The container is smaller than it was: keep its own distance.
                return false;
            }
        }

        #endregion

        #region Value settings

        /// <summary>Stores one value as text (an enum by its name).</summary>
        public static void SaveSetting(string application, string section, string name, object value)
        {
            using (RegistryKey key = OpenKey(DefaultBasePath, application, section, true))
            {
                if (value == null)
                {
                    key?.DeleteValue(name, false);
                }
                else
                {
                    key?.SetValue(name, Convert.ToString(value, CultureInfo.InvariantCulture), RegistryValueKind.String);
                }
            }
        }

        /// <summary>Reads one string value; null when there is none.</summary>
        public static string LoadSetting(string application, string section, string name)
        {
            using (RegistryKey key = OpenKey(DefaultBasePath, application, section, false))
            {
                return key?.GetValue(name)?.ToString();
            }
        }

        /// <summary>Stores one boolean value.</summary>
        public static void SaveBoolSetting(string application, string section, string name, bool value)
        {
            SaveSetting(application, section, name, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Reads one boolean value; <paramref name="entryFound"/> tells whether one was stored.</summary>
        public static bool LoadBoolSetting(string application, string section, string name, out bool entryFound)
        {
            string value = LoadSetting(application, section, name);
            entryFound = bool.TryParse(value, out bool result);
            return entryFound && result;
        }

        /// <summary>Stores one floating point value.</summary>
        public static void SaveDoubleSetting(string application, string section, string name, double value)
        {
            SaveSetting(application, section, name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>Reads one floating point value; <paramref name="entryFound"/> tells whether one was stored.</summary>
        public static double LoadDoubleSetting(string application, string section, string name, out bool entryFound)
        {
            string value = LoadSetting(application, section, name);
            entryFound = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double result);
            return entryFound ? result : 0.0;
        }

        #endregion

        #region First start

        /// <summary>
        /// True on the first start of the application for this user: the per-user copy of
        /// <paramref name="registryKey"/> (a full key name, e.g. "HKEY_LOCAL_MACHINE\Software\...")
        /// holds no first-start mark yet. The mark is then set; the answer stays the same for
        /// the rest of the process.
        /// </summary>
        public static bool CheckApplicationFirstStart(string registryKey)
        {
            lock (_firstStartResults)
            {
                if (_firstStartResults.TryGetValue(registryKey, out bool known))
                {
                    return known;
                }
                bool firstStart = true;
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(GetSubKeyPath(registryKey)))
                    {
                        firstStart = key.GetValue(FirstStartDoneValue) == null;
                        if (firstStart)
                        {
                            key.SetValue(FirstStartDoneValue, 1, RegistryValueKind.DWord);
                        }
                    }
                }
                catch (Exception)
                {
                    // No registry access: every start counts as a normal one.
                    firstStart = false;
                }
                _firstStartResults[registryKey] = firstStart;
                return firstStart;
            }
        }

        #endregion

        #region Private methods

        private static RegistryKey OpenKey(string basePath, string application, string section, bool writable)
        {
            string path = (basePath ?? DefaultBasePath).TrimEnd('\\') + "\\" + application;
            if (!string.IsNullOrEmpty(section))
            {
                path += "\\" + section;
            }
            try
            {
                return writable ? Registry.CurrentUser.CreateSubKey(path) : Registry.CurrentUser.OpenSubKey(path, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Strips the hive name from a full key name.</summary>
        private static string GetSubKeyPath(string registryKey)
        {
            int index = registryKey.IndexOf('\\');
            string hive = index < 0 ? registryKey : registryKey.Substring(0, index);
            return hive.StartsWith("HKEY_", StringComparison.OrdinalIgnoreCase) ? registryKey.Substring(index + 1) : registryKey;
        }

        private static bool IsOnAnyScreen(Rectangle bounds)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.IntersectsWith(bounds))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
