/*
 * Saves and restores a form's position, size and extra named string values as one XML file per
 * prefix and form name, under the user's roaming application-data folder. SaveFormWorkspace writes
 * a workspace root holding fixed Location, Size and SurfaceMaterial property elements plus any
 * extra pairs. LoadFormWorkspace reads them back, applies Location only when it lies on a screen
 * and Size only when both dimensions are positive, and returns other names through the dictionary.
 * Errors while loading or saving are logged, not thrown.
 */
using FenroNor.PlantToolLogger;

using log4net;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace FenroNor.PlantCommonUI.AssignTag
{
    internal static class FormWorkspaceHelper
    {
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// This folder is shared by all workspace files, and GetFilePath appends
        /// "prefix.formName.xml" to it.
        /// </summary>
        private static readonly string WorkspaceDirectory = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "FenroNor", "PlantTools", "General", "WorkspaceManager");

        public static void LoadFormWorkspace(Form form, string prefix, string formName)
        {
            LoadFormWorkspace(form, prefix, formName, null, applyHeight: true);
        }

        /// <summary>
        /// A missing file or an empty root leaves the form unchanged. With applyHeight false the
        /// saved width is applied but the form's current height is kept. Unknown property names are
        /// copied into extraProperties and overwrite existing keys, while SurfaceMaterial is
        /// dropped.
        /// </summary>
        public static void LoadFormWorkspace(
            Form form,
            string prefix,
            string formName,
            IDictionary<string, string> extraProperties,
            bool applyHeight = true)
        {
            try
            {
                var filePath = GetFilePath(prefix, formName);
                if (!File.Exists(filePath)) return;

                var root = XDocument.Load(filePath).Root;
                if (root == null) return;

                foreach (var property in root.Elements("property"))
                {
                    var name = property.Attribute("name")?.Value;
                    var value = property.Value;
                    if (string.IsNullOrEmpty(name)) continue;

                    if (name == "Location")
                    {
                        var loc = ParseLocation(value);
                        // Only the top-left corner is tested. A form whose corner lies outside
                        // every working area keeps its StartPosition and default location.
                        if (IsOnScreen(loc))
                        {
                            // StartPosition must be Manual, or the assigned Location would be
                            // replaced when the form is shown.
                            form.StartPosition = FormStartPosition.Manual;
                            form.Location = loc;
                        }
                    }
                    else if (name == "Size")
                    {
                        var size = ParseSize(value);
                        // A zero from a missing or unparsable Width or Height leaves the form's
                        // size untouched.
                        if (size.Width > 0 && size.Height > 0)
                            form.Size = applyHeight ? size : new Size(size.Width, form.Height);
                    }
                    else if (name != "SurfaceMaterial" && extraProperties != null)
                    {
                        extraProperties[name] = value;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error($"LoadFormWorkspace({prefix}.{formName}): {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Reads the first Location property and skips the on-screen check. It returns null when
        /// the file is missing or unreadable or has no Location, but a malformed value yields (0,0)
        /// rather than null.
        /// </summary>
        public static Point? GetSavedLocation(string prefix, string formName)
        {
            try
            {
                var filePath = GetFilePath(prefix, formName);
                if (!File.Exists(filePath)) return null;
                var root = XDocument.Load(filePath).Root;
                if (root == null) return null;
                foreach (var prop in root.Elements("property"))
                {
                    if (prop.Attribute("name")?.Value == "Location")
                        return ParseLocation(prop.Value);
                }
            }
            catch { }
            return null;
        }

        public static void SaveFormWorkspace(Form form, string prefix, string formName)
        {
            SaveFormWorkspace(form, prefix, formName, null);
        }

        public static void SaveFormWorkspace(Form form, string prefix, string formName,
            IDictionary<string, string> extraProperties)
        {
            try
            {
                Directory.CreateDirectory(WorkspaceDirectory);

                // When the form is minimized or maximized, RestoreBounds gives its normal-state
                // rectangle, so a maximized form is saved at its restore size.
                var bounds = form.WindowState == FormWindowState.Normal
                    ? form.Bounds
                    : form.RestoreBounds;

                // Example: bounds at (100, 50) with size 800x600 write Location as
                // "@3,X=100@3,Y=50" and Size as "@3,Width=800@3,Height=600".
                var root = new XElement("workspace",
                    new XAttribute("name", "Compact"),
                    new XAttribute("version", "1.0"),
                    new XAttribute("application", formName),
                    new XElement("property",
                        new XAttribute("name", "Location"),
                        $"@3,X={bounds.X}@3,Y={bounds.Y}"),
                    new XElement("property",
                        new XAttribute("name", "Size"),
                        $"@3,Width={bounds.Width}@3,Height={bounds.Height}"),
                    new XElement("property",
                        new XAttribute("name", "SurfaceMaterial"),
                        "Default"));

                if (extraProperties != null)
                {
                    foreach (var kvp in extraProperties)
                    {
                        // Reserved names are skipped so that an extra pair cannot duplicate the
                        // fixed elements, and a null value is written as empty text.
                        if (string.IsNullOrEmpty(kvp.Key) || kvp.Key == "Location" || kvp.Key == "Size"
                            || kvp.Key == "SurfaceMaterial")
                            continue;
                        root.Add(new XElement("property",
                            new XAttribute("name", kvp.Key),
                            kvp.Value ?? string.Empty));
                    }
                }

                // Overwrites any existing file for this prefix and form name.
                new XDocument(root).Save(GetFilePath(prefix, formName));
            }
            catch (Exception ex)
            {
                Log.Error($"SaveFormWorkspace({prefix}.{formName}): {ex.Message}", ex);
            }
        }

        private static string GetFilePath(string prefix, string formName)
        {
            return Path.Combine(WorkspaceDirectory, prefix + "." + formName + ".xml");
        }

        private static Point ParseLocation(string value)
        {
            int x = 0, y = 0;
            try
            {
                // Splitting "@3,X=100@3,Y=50" on '@' gives "", "3,X=100" and "3,Y=50", and the
                // text after "X=" and "Y=" is parsed. A failed TryParse sets its coordinate to 0.
                foreach (var part in value.Split('@'))
                {
                    if (part.Contains("X=")) int.TryParse(part.Substring(part.IndexOf("X=") + 2), out x);
                    if (part.Contains("Y=")) int.TryParse(part.Substring(part.IndexOf("Y=") + 2), out y);
                }
            }
            catch { }
            return new Point(x, y);
        }

        private static Size ParseSize(string value)
        {
            int w = 0, h = 0;
            try
            {
                foreach (var part in value.Split('@'))
                {
                    // The offsets 6 and 7 are the lengths of "Width=" and "Height=", so
                    // "3,Width=800" yields 800.
                    if (part.Contains("Width=")) int.TryParse(part.Substring(part.IndexOf("Width=") + 6), out w);
                    if (part.Contains("Height=")) int.TryParse(part.Substring(part.IndexOf("Height=") + 7), out h);
                }
            }
            catch { }
            return new Size(w, h);
        }

        /// <summary>
        /// Returns true when any monitor's working area, which excludes taskbars, contains the
        /// point.
        /// </summary>
        private static bool IsOnScreen(Point location)
        {
            foreach (var screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.Contains(location)) return true;
            }
            return false;
        }
    }
}
