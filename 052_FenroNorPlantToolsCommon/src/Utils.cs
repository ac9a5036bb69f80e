using System;
using System.IO;
using System.Threading;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// General file helpers.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Waits until the file exists and can be opened exclusively (e.g. after a copy), at most
        /// <paramref name="timeoutMs"/> milliseconds. Returns whether the file became available.
        /// </summary>
        public static bool WaitForFile(string fileName, int timeoutMs = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (true)
            {
                try
                {
                    using (new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        return true;
                    }
                }
                catch (IOException)
                {
                    if (DateTime.Now >= end)
                    {
                        return false;
                    }
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// The value of <paramref name="key"/> in a connection string (key=value pairs, e.g. a
        /// sign-in URL); null when the key is not there.
        /// </summary>
        public static string TryGetConnectionStringValue(this System.Data.Common.DbConnectionStringBuilder builder, string key)
        {
            return builder != null && builder.TryGetValue(key, out object value) ? value?.ToString() : null;
        }

        /// <summary>
        /// Whether two values are equal: both empty (null, DBNull or ""), both numbers of equal
        /// value, or equal texts (ignoring case).
        /// </summary>
        /// <summary>
        /// <see cref="AreEqual(object, object)"/> for a value of a class property of
        /// <paramref name="type"/>: the values are compared as texts or numbers, whatever the type.
        /// </summary>
        public static bool AreEqual(object left, object right, Type type) => AreEqual(left, right);

        /// <summary>
        /// The text of an external value for a class property (of <paramref name="type"/>): empty for
        /// null and DBNull, else the value in the invariant culture.
        /// </summary>
        public static string ExternalValueToString(this object value, Type type = null) =>
            value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);

        public static bool AreEqual(object left, object right)
        {
            string leftText = left == null || left == DBNull.Value ? string.Empty : Convert.ToString(left, System.Globalization.CultureInfo.InvariantCulture);
            string rightText = right == null || right == DBNull.Value ? string.Empty : Convert.ToString(right, System.Globalization.CultureInfo.InvariantCulture);
            if (double.TryParse(leftText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double leftNumber)
                && double.TryParse(rightText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double rightNumber))
            {
                return leftNumber == rightNumber;
            }
            return string.Equals(leftText, rightText, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// How the project in <paramref name="projectFolder"/> is shared: its DocumentServer.slnk (the
        /// link to the document server of a project under document management) names a
        /// CloudDocumentService (ACCCloud) or a VaultDocumentServer (Vault); no link is a local project.
        /// </summary>
        public static FenroNor.AcPlant.ProjectCollaborationType GetProjectCollaborationType(string projectFolder)
        {
            string link = string.IsNullOrEmpty(projectFolder) ? null : Path.Combine(projectFolder, "DocumentServer.slnk");
            if (link == null || !File.Exists(link))
            {
                return FenroNor.AcPlant.ProjectCollaborationType.None;
            }

            string text = File.ReadAllText(link);
            if (text.IndexOf("<VaultDocumentServer", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return FenroNor.AcPlant.ProjectCollaborationType.Vault;
            }

            return text.IndexOf("<CloudDocumentService", StringComparison.OrdinalIgnoreCase) >= 0
                ? FenroNor.AcPlant.ProjectCollaborationType.ACCCloud
                : FenroNor.AcPlant.ProjectCollaborationType.None;
        }

        /// <summary>Whether the project in the folder is kept on a document server (cloud or Vault).</summary>
        public static bool IsCollaborationProject(this string projectFolder) =>
            GetProjectCollaborationType(projectFolder) != FenroNor.AcPlant.ProjectCollaborationType.None;

        public static bool IsVaultProject(string projectFolder) =>
            GetProjectCollaborationType(projectFolder) == FenroNor.AcPlant.ProjectCollaborationType.Vault;

        /// <summary>Copies a file, creating the target folder when it is missing.</summary>
        public static void FileCopy(string sourceFilePath, string destinationFilePath, bool overwrite)
        {
            string folder = Path.GetDirectoryName(destinationFilePath);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }

            File.Copy(sourceFilePath, destinationFilePath, overwrite);
        }

        /// <summary>
        /// Wait forms shown without an owner are centred on the screen that holds the calling
        /// program's active window (the primary screen when it has none).
        /// </summary>
        public static void InitDefaultWaitFormLocation()
        {
            System.Windows.Forms.Form active = System.Windows.Forms.Form.ActiveForm;
            Extensions.SplashScreenManagerExtension.DefaultWaitFormLocationRectangle =
                (active != null ? System.Windows.Forms.Screen.FromControl(active) : System.Windows.Forms.Screen.PrimaryScreen).WorkingArea;
        }
}
}
