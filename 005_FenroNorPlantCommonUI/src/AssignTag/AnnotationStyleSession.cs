/*
 * Remembers, for the current process, the last annotation style chosen and the last Insert
 * checkbox state for each class name, with class names compared ignoring case. Both dictionaries
 * share one lock and belong to a single project key. EnsureProject wipes both of them when the key
 * differs from the stored one, so callers should call it before reading or writing. Getters return
 * null for an empty class name or for a class that was never set, and setters ignore empty input.
 */
using System;
using System.Collections.Generic;

namespace FenroNor.PlantCommonUI.AssignTag
{
    public static class AnnotationStyleSession
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<string, string> _lastUsedByClass =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static string _projectKey;
        public static void EnsureProject(string projectKey)
        {
            lock (_lock)
            {
                // The comparison is ordinal and ignores case. Two nulls count as equal, so
                // EnsureProject(null) keeps the data, including on the very first call.
                if (String.Equals(_projectKey, projectKey, StringComparison.OrdinalIgnoreCase))
                    return;

                _projectKey = projectKey;
                _lastUsedByClass.Clear();
                // This static field is initialized with the class, so it already exists on the
                // first call even though it is declared further down.
                _insertCheckedByClass.Clear();
            }
        }

        public static string GetLastUsed(string className)
        {
            if (String.IsNullOrEmpty(className)) return null;
            lock (_lock)
            {
                string v;
                return _lastUsedByClass.TryGetValue(className, out v) ? v : null;
            }
        }

        public static void SetLastUsed(string className, string annotationStyleName)
        {
            // An empty style name is ignored rather than stored, so an existing entry cannot be
            // cleared through this method.
            if (String.IsNullOrEmpty(className) || String.IsNullOrEmpty(annotationStyleName)) return;
            lock (_lock) { _lastUsedByClass[className] = annotationStyleName; }
        }

        // -- Insert checkbox state ---------------------------------------------
        // Session-only (lost on process restart).

        private static readonly Dictionary<string, bool> _insertCheckedByClass =
            new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Returns the last-used Insert checkbox value for the given class,
        /// or null if never set in this process.
        /// </summary>
        public static bool? GetInsertChecked(string className)
        {
            if (String.IsNullOrEmpty(className)) return null;
            lock (_lock) { bool v; return _insertCheckedByClass.TryGetValue(className, out v) ? (bool?)v : null; }
        }

        public static void SetInsertChecked(string className, bool insertChecked)
        {
            if (String.IsNullOrEmpty(className)) return;
            lock (_lock) { _insertCheckedByClass[className] = insertChecked; }
        }
    }
}
