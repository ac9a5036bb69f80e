using System;
using System.Diagnostics;
using System.IO;
using FenroNor.PlantToolsCommon;

namespace FenroNor.DataCacheLibrary
{
    /// <summary>
    /// Each lock file sits next to a cache file, with ".lock" appended to its path, and holds the
    /// text "user|processName|processId".
    /// </summary>
    public static class DataCacheLock
    {
        public const string LockExtension = ".lock";
        private const char Separator = '|';

        /// <summary>
        /// Checks if a data cache is in use by another process.
        /// </summary>
        /// <param name="lockFilePath">lock file belonging to the data cache</param>
        /// <param name="isCollaborationProject">only one user can own the cache of collaboration project</param>
        /// <returns>True, if the data cache is actively used by another process, or (in COL project) lock
        /// file doesn't exist</returns>
        public static bool IsDataCacheInUse(string lockFilePath, bool isCollaborationProject)
        {
            // In a collaboration project a cache may only be used while a lock exists, so a
            // missing lock file counts as in use.
            if (isCollaborationProject)
            {
                if (!File.Exists(lockFilePath))
                    return true;
                if (IsLockOwnedByCurrentProcess(lockFilePath))
                    return false;
                return IsLockActive(lockFilePath);
            }

            if (!File.Exists(lockFilePath))
                return false;
            // A lock written by this same process never blocks it.
            if (IsLockOwnedByCurrentProcess(lockFilePath))
                return false;
            if (IsLockActive(lockFilePath))
                return true;
            // The lock's process is no longer running. A lock left by another user still blocks.
            // Only a stale lock of the current user is deleted, which frees the cache.
            if (!IsLockedByCurrentUser(lockFilePath))
                return true;
            File.Delete(lockFilePath);
            return false;
        }

        public static void CreateLockFile(string filePath)
        {
            // Locks are only created for cache files that exist.
            if (!File.Exists(filePath))
                return;

            filePath = GetLockFilePath(filePath);
            if (filePath == null)
                return;

            // An existing lock is left untouched, whoever wrote it.
            if (File.Exists(filePath))
                // lock file for the same file may have already been created by other plant tool,
                // originally opened the project (another data cache file in folder was locked)
                return;

            string user = LockingInfo.Current.User;
            var process = Process.GetCurrentProcess();
            // For example, user "u1" in process "Acad" with id 1234 writes "u1|Acad|1234".
            File.WriteAllText(filePath, $"{user}{Separator}{process.ProcessName}{Separator}{process.Id}");
        }

        /// <summary>
        /// Returns name of the lock file owner.
        /// </summary>
        /// <param name="filePath">path to the lock file</param>
        public static string GetLockFileOwner(string filePath)
        {
            if (DoesLockFileExist(filePath))
            {
                string[] lockContent = ReadLockContent(filePath);
                if (lockContent.Length > 0)
                    return lockContent[0].Trim();
            }

            return string.Empty;
        }

        public static void ReleaseLocks(string cacheDirectory)
        {
            foreach (string file in GetLockFilesInDirectory(cacheDirectory))
                ReleaseLock(file);
        }

        /// <summary>
        /// The lock is deleted only if this process wrote it and, through DeleteLock, only if the
        /// current user owns it.
        /// </summary>
        public static void ReleaseLock(string filePath)
        {
            // Only delete if we actually own the lock.
            if (IsLockOwnedByCurrentProcess(filePath))
            {
                DeleteLock(filePath);
            }
        }

        public static void DeleteLock(string filePath)
        {
            if (IsLockedByCurrentUser(filePath))
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Gets the path of the lock file for the specified filename.
        /// </summary>
        /// <param name="fileName">project memory file name (maybe without directory path)</param>
        public static string GetLockFilePath(string fileName)
        {
            return fileName + LockExtension;
        }

        private static bool IsLockOwnedByCurrentProcess(string filePath)
        {
            string[] lockContent = ReadLockContent(filePath);
            // Empty or unreadable content, or fewer than three fields, is never treated as owned
            // by this process.
            if (lockContent.Length < 3)
                return false;

            string processName = lockContent[1].Trim();
            string processId = lockContent[2].Trim();
            var process = Process.GetCurrentProcess();
            return DoesProcessMatchNameAndId(process, processName, processId);
        }

        private static bool DoesLockFileExist(string filePath)
        {
            return File.Exists(filePath);
        }

        private static bool IsLockActive(string filePath)
        {
            if (!File.Exists(filePath))
                return false;

            var lockContent = ReadLockContent(filePath);
            // Only content with exactly three fields can be active. The name is compared ignoring
            // case and the id as text, against every running process.
            if (lockContent.Length == 3)
            {
                string processName = lockContent[1];
                string processId = lockContent[2];
                Process[] runningProcesses = Process.GetProcesses();
                foreach (Process process in runningProcesses)
                {
                    if (DoesProcessMatchNameAndId(process, processName, processId))
                        return true;
                }
            }

            return false;
        }

        private static bool IsLockedByCurrentUser(string filePath)
        {
            string lockFileOwner = GetLockFileOwner(filePath);
            string currentUser = LockingInfo.Current.User;
            return string.Equals(lockFileOwner, currentUser, StringComparison.OrdinalIgnoreCase);
        }

        private static bool DoesProcessMatchNameAndId(Process process, string processName, string processId)
        {
            // The id is compared first: reading the name of a process that has exited meanwhile
            // throws, and only the lock's own process needs its name read.
            return process.Id.ToString() == processId
                   && process.ProcessName.Equals(processName, StringComparison.OrdinalIgnoreCase);
        }

        private static string[] GetLockFilesInDirectory(string cacheDirectory)
        {
            if (!Directory.Exists(cacheDirectory))
                return Array.Empty<string>();

            return Directory.GetFiles(cacheDirectory, '*' + LockExtension);
        }

        private static string[] ReadLockContent(string filePath)
        {
            try
            {
                // An IOException, for example while another process holds the file, yields an
                // empty array. Callers then read the lock as neither owned nor active.
                return File.ReadAllText(filePath).Split(Separator);
            }
            catch (IOException)
            {
                return Array.Empty<string>();
            }
        }
    }
}
