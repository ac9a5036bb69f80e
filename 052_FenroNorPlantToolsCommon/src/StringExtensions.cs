using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// String helpers used when settings objects are copied, compared and shown.
    /// </summary>
    public static class StringExtensions
    {
        private const int EllipsedPathLength = 80;

        /// <summary>
        /// Returns an own copy of the string; null stays null.
        /// </summary>
        public static string StringCopy(this string value)
        {
            return value == null ? null : string.Copy(value);
        }

        /// <summary>Equal texts (two nulls are equal), optionally without case.</summary>
        public static bool StringCompare(this string value, string other, bool ignoreCase)
        {
            return string.Equals(value, other, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        }

        /// <summary>"true", "yes" and "1" (any case) are true; everything else is false.</summary>
        public static bool ToBooleanValue(this string value)
        {
            string text = value?.Trim();
            return string.Equals(text, "true", StringComparison.OrdinalIgnoreCase)
                || string.Equals(text, "yes", StringComparison.OrdinalIgnoreCase)
                || text == "1";
        }

        /// <summary>The SHA-256 hash of the UTF-8 text, as lower-case hex.</summary>
        public static string SHA256Hash(this string value)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty));
                var text = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    text.Append(b.ToString("x2"));
                }
                return text.ToString();
            }
        }

        /// <summary>
        /// The path relative to <paramref name="basePath"/> (e.g. "18_PnId\My.pnid") when it lies
        /// inside it; otherwise the path unchanged.
        /// </summary>
        public static string MakeRelativePath(this string path, string basePath)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(basePath))
            {
                return path;
            }
            string folder = basePath.TrimEnd('\\', '/');
            if (path.Length > folder.Length + 1
                && path.StartsWith(folder, StringComparison.OrdinalIgnoreCase)
                && (path[folder.Length] == '\\' || path[folder.Length] == '/'))
            {
                return path.Substring(folder.Length + 1);
            }
            return path;
        }

        /// <summary>
        /// The path relative to <paramref name="basePath"/>, shortened in the middle with "..." so
        /// that it fits a progress line beside <paramref name="message"/>.
        /// </summary>
        public static string GetEllipsedPath(this string path, string message, string basePath)
        {
            string shown = path.MakeRelativePath(basePath) ?? string.Empty;
            int maxLength = Math.Max(20, EllipsedPathLength - (message?.Length ?? 0));
            if (shown.Length <= maxLength)
            {
                return shown;
            }
            int head = (maxLength - 3) / 2;
            int tail = maxLength - 3 - head;
            return shown.Substring(0, head) + "..." + shown.Substring(shown.Length - tail);
        }

        /// <summary>Moves the file to the recycle bin where there is one, else deletes it.</summary>
        public static void FileRecycle(this string filePath)
        {
            if (!File.Exists(filePath))
            {
                return;
            }
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(filePath,
                    Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs,
                    Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);
            }
            else
            {
                File.Delete(filePath);
            }
        }
    }
}
