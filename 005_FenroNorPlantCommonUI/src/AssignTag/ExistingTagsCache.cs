using System;
using System.Collections.Generic;
using System.Data;

namespace FenroNor.PlantCommonUI.AssignTag
{
    /// <summary>
    /// Session-scoped cache for Existing Tags query result tables.
    /// Cleared when the active project key changes.
    /// </summary>
    public static class ExistingTagsCache
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<string, DataTable> _cache =
            new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);

        private static string _projectKey;

        // -- Project key ------------------------------------------------------

        /// <summary>
        /// Sets the active project key. Clears the cache when the key changes
        /// or when no key is given.
        /// </summary>
        public static void EnsureProject(string projectKey)
        {
            lock (_lock)
            {
                if (String.IsNullOrEmpty(projectKey))
                {
                    _projectKey = projectKey;
                    _cache.Clear();
                    return;
                }

                if (String.Equals(_projectKey, projectKey, StringComparison.OrdinalIgnoreCase))
                    return;

                _projectKey = projectKey;
                _cache.Clear();
            }
        }

        // -- Key helpers ------------------------------------------------------

        public static string MakeKey(int mode, string className)
        {
            // Mode 0 results depend on the class, so the class name is part of the key ("0|Pump").
            // Any other mode has one entry per mode ("3").
            return mode == 0
                ? "0|" + (className ?? String.Empty)
                : mode.ToString();
        }

        // -- Lookup / store ---------------------------------------------------

        public static bool TryGet(string key, out DataTable table)
        {
            table = null;
            if (String.IsNullOrEmpty(key)) return false;
            lock (_lock)
                return _cache.TryGetValue(key, out table) && table != null;
        }

        /// <summary>
        /// Replacing an entry clears and disposes the old table. Callers must not keep using a
        /// table after storing another one under the same key. Storing the same instance again
        /// leaves it untouched.
        /// </summary>
        public static void Store(string key, DataTable table)
        {
            if (String.IsNullOrEmpty(key) || table == null) return;
            lock (_lock)
            {
                // Dispose the table being replaced.
                DataTable old;
                if (_cache.TryGetValue(key, out old) && !ReferenceEquals(old, table))
                {
                    try { old.Clear(); old.Dispose(); } catch { }
                }
                _cache[key] = table;
            }
        }

        // -- Invalidation -----------------------------------------------------

        public static void Invalidate()
        {
            // Unlike Store, this drops the tables without disposing them.
            lock (_lock) { _cache.Clear(); }
        }
    }
}
