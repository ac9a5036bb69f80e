using System;
using System.IO;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// File system path helpers.
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// Creates the folder (and its parents) if it does not exist yet. An empty path is left alone.
        /// </summary>
        public static void AssurePathExist(string path)
        {
            if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Drops the last component of a path (file or folder name) and returns its parent folder;
        /// a path without separator gives an empty string.
        /// </summary>
        public static string RemoveLastComponent(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            string trimmed = path.TrimEnd('\\', '/');
            int index = trimmed.LastIndexOfAny(new[] { '\\', '/' });
            return index < 0 ? string.Empty : trimmed.Substring(0, index);
        }

        /// <summary>The start of a network (UNC) path.</summary>
        public const string NetworkStartPath = @"\\";

        /// <summary>True when both name the same file (full paths compared without case).</summary>
        public static bool AreFilePathsEqual(string first, string second)
        {
            if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(second))
            {
                return string.IsNullOrEmpty(first) && string.IsNullOrEmpty(second);
            }
            return string.Equals(Normalize(first), Normalize(second), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>True when both name the same folder (trailing separators ignored).</summary>
        public static bool ArePathsEqual(string first, string second)
        {
            return AreFilePathsEqual(first, second);
        }

        /// <summary>True when <paramref name="path"/> is <paramref name="startPath"/> or lies below it.</summary>
        public static bool CheckStartsWithPath(string path, string startPath)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(startPath))
            {
                return false;
            }
            string normalizedPath = Normalize(path);
            string normalizedStart = Normalize(startPath);
            return normalizedPath.Equals(normalizedStart, StringComparison.OrdinalIgnoreCase)
                   || normalizedPath.StartsWith(normalizedStart + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Replaces the leading <paramref name="oldFirstPart"/> of <paramref name="path"/> by
        /// <paramref name="newFirstPart"/> (e.g. moves a drawing path from one project folder to another).
        /// </summary>
        public static string ReplacePathFirstPart(string path, string oldFirstPart, string newFirstPart)
        {
            if (!CheckStartsWithPath(path, oldFirstPart))
            {
                return path;
            }
            string rest = Normalize(path).Substring(Normalize(oldFirstPart).Length).TrimStart(Path.DirectorySeparatorChar);
            return rest.Length == 0 ? newFirstPart : Path.Combine(newFirstPart, rest);
        }

        /// <summary>The last two components of a path ("Projects\\Plant1"); empty when it has fewer.</summary>
        public static string GetLastTwoComponents(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            string[] parts = path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length < 2 ? string.Empty : parts[parts.Length - 2] + Path.DirectorySeparatorChar + parts[parts.Length - 1];
        }

        private static string Normalize(string path)
        {
            string full = Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar));
            return full.Length > 1 ? full.TrimEnd(Path.DirectorySeparatorChar) : full;
        }
    }
}
