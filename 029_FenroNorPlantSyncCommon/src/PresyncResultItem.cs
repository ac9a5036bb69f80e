/*
 * Builds a tree of presync result entries in which each node either wraps one sync category or
 * groups child nodes. A node with a category answers HasChanges and HasWarnings from that category
 * alone and ignores its children. A node without a category checks its children recursively and
 * stops at the first true. Error state and description come only from the node's own category, so
 * a group node does not surface a child's error.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FenroNor.PlantSyncCommon
{
    public class PresyncResultItem
    {
        private readonly string _displayName;
        private SyncCategoryBase _syncCategoryBase;
        private List<PresyncResultItem> _children = new List<PresyncResultItem>();

        #region -- Constructor --

        public PresyncResultItem(string displayName, SyncCategoryBase syncCategoryBase)
        {
            _displayName = displayName;
            _syncCategoryBase = syncCategoryBase;
        }

        #endregion -- Constructor --

        #region -- Public Properties --

        /// <summary>
        /// AsReadOnly wraps the live list, so children added later through AddChild appear in a
        /// collection that was already returned.
        /// </summary>
        public ReadOnlyCollection<PresyncResultItem> Children => _children.AsReadOnly();

        public string DisplayName => _displayName;

        public SyncCategoryBase SyncCategoryBase => _syncCategoryBase;

        public bool HasChanges
        {
            get
            {
                // A category takes precedence, and children are not consulted once one is set.
                if (_syncCategoryBase != null)
                {
                    return _syncCategoryBase.HasChanges;
                }
                foreach (var child in _children)
                {
                    if (child.HasChanges)
                    {
                        return true;
                    }
                }
                // A group node with no children reports no changes.
                return false;
            }
        }

        //catagory may have warnings.
        public bool HasWarnings
        {
            get
            {
                if (_syncCategoryBase != null)
                {
                    return _syncCategoryBase.HasWarnings;
                }
                foreach (var child in _children)
                {
                    if (child.HasWarnings)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsErrorState => _syncCategoryBase != null && _syncCategoryBase.IsException;

        /// <summary>
        /// Empty string when no category is set, or when the category has no presync exception.
        /// </summary>
        public string ErrorDescription => _syncCategoryBase != null ? _syncCategoryBase.ExceptionMessage : string.Empty;

        #endregion -- Public Properties --

        #region -- Public Methods --

        public void AddChild(PresyncResultItem child)
        {
            _children.Add(child);
        }

        #endregion -- Public Methods --
    }
}
