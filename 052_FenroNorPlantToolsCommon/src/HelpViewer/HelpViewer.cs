using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantToolsCommon.HelpViewer
{
    /// <summary>
    /// Opens help pages: a web address as it is, a relative page from the help folder beside
    /// the assemblies (Help\&lt;language&gt;\), in the system's viewer for it.
    /// </summary>
    public static class HelpViewer
    {
        #region Constants

        private const string HelpFolderName = "Help";

        #endregion

        #region Fields

        private static ILog Log => LogHelper.Log();

        #endregion

        #region Public methods

        /// <summary>
        /// Opens <paramref name="url"/>: an absolute address or file as given, a relative page
        /// from the help folder.
        /// </summary>
        public static void ShowHelp(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }
            string target = ResolveHelpPath(url);
            Log.Info($"Show help <{target}>");
            Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
        }

        /// <summary>
        /// The help page of a dialog id, relative to the help folder ("Dialogs/Dialog_01234.htm").
        /// </summary>
        public static string GetDialogHelpPath(int dialogId)
        {
            return string.Format(CultureInfo.InvariantCulture, "Dialogs/Dialog_{0:00000}.htm", dialogId);
        }

        /// <summary>
        /// Turns a relative help page into the full path inside the help folder of the current
        /// UI language; absolute paths and web addresses stay as they are.
        /// </summary>
        public static string ResolveHelpPath(string url)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.IsFile || uri.Scheme.StartsWith("http", StringComparison.OrdinalIgnoreCase)))
            {
                return url;
            }
            if (Path.IsPathRooted(url))
            {
                return url;
            }
            string baseFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty;
            string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return Path.Combine(baseFolder, HelpFolderName, language, url.Replace('/', Path.DirectorySeparatorChar));
        }

        #endregion
    }
}
