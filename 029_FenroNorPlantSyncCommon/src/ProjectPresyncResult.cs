/*
 * Holds the outcome of a presync run for one target project. The first constructor stores a list
 * of result trees, and the second stores an error description. Project-level HasChanges and
 * HasWarnings scan the top-level items, rely on each item's own recursive check, and return false
 * when there are no items. PresyncResultItems never returns null and gives an empty collection in
 * the error case.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace FenroNor.PlantSyncCommon
{
    public class ProjectPresyncResult
    {
        private readonly string _tgtProjectName;
        private List<PresyncResultItem> _presyncResultItems;
        private readonly string _errorDescription;

        #region -- Constructors --

        public ProjectPresyncResult(string srcProjectPath, string tgtProjectName, List<PresyncResultItem> results)
        {
            _tgtProjectName = tgtProjectName;
            _presyncResultItems = results;
            SourceProjectPath = srcProjectPath;
            // The target path is the directory part of the target project name, so
            // C:\Work\A\proj.xml gives C:\Work\A. A null or empty name gives an empty string
            // without calling Path.GetDirectoryName.
            TargetProjectPath = !string.IsNullOrEmpty(_tgtProjectName) ? Path.GetDirectoryName(_tgtProjectName) : string.Empty;
        }

        /// <summary>
        /// Error form: SourceProjectPath and TargetProjectPath stay null, and the item list stays
        /// null, so PresyncResultItems yields an empty collection.
        /// </summary>
        public ProjectPresyncResult(string tgtProjectName, string errorDescription)
        {
            _tgtProjectName = tgtProjectName;
            _errorDescription = errorDescription;
        }

        #endregion -- Constructors --

        #region -- Public Properties --

        public string SourceProjectPath { get; }

        public string TargetProjectPath { get; }

        public string TargetProjectName => _tgtProjectName;

        /// <summary>
        /// Each call returns a new read-only wrapper, and the fallback is a fresh empty collection.
        /// </summary>
        public ReadOnlyCollection<PresyncResultItem> PresyncResultItems => _presyncResultItems != null ? _presyncResultItems.AsReadOnly() : new ReadOnlyCollection<PresyncResultItem>(new List<PresyncResultItem>());

        //indicates that the presync cannot be done.
        public bool IsErrorState => !string.IsNullOrEmpty(_errorDescription);

        //indicates that there are out-of-sync configurations
        public bool HasChanges
        {
            get
            {
                // With no items, as in the error form, there are no changes.
                if (_presyncResultItems != null)
                {
                    foreach (var category in _presyncResultItems)
                    {
                        if (category.HasChanges)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        //indicates that there are categories with warnings.
        public bool HasWarnings
        {
            get
            {
                // Same scan as HasChanges, delegating to each tree's warning check.
                if (_presyncResultItems != null)
                {
                    foreach (var category in _presyncResultItems)
                    {
                        if (category.HasWarnings)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        //the description explaining why there is an error from presync.
        public string ErrorDescription => _errorDescription;

        #endregion -- Public Properties --
    }
}
