/*
 * Keeps a property node's categories in list order, and gives each category added through Add or
 * Insert this collection as its parent. The change and error flags are worked out from the items:
 * an error is any category that is not deleted and has errors, or two such categories whose names
 * match when case is ignored. ApplyChanges passes each changed category to its own ApplyChanges
 * for one project. Only on the last project does it drop the deleted categories, renumber OrderId
 * and take a fresh SaveCopy of each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>The categories of a project or drawing property node, in their order.</summary>
    public class CategoryDataCollection : ICollection<CategoryData>
    {
        private readonly List<CategoryData> _collection = new List<CategoryData>();

        public DataNodeCategory ParentDataNodeCategory { get; set; }

        /// <summary>
        /// The match is exact and case-sensitive, unlike the name check in HasErrors; the result is
        /// null when no category has the name.
        /// </summary>
        public CategoryData this[string name] => _collection.FirstOrDefault(c => c.Name == name);

        public CategoryData this[int index] => _collection[index];

        public int Count => _collection.Count;

        public bool IsReadOnly => false;

        public bool HasChanges => _collection.Any(c => c.HasChanges);

        /// <summary>
        /// Example: live categories "Pipe" and "PIPE" fall into one group of 2, so this is true.
        /// Deleted categories are left out, and null names group as the empty string, so two
        /// unnamed live categories also count.
        /// </summary>
        public bool HasErrors => _collection.Any(c => !c.IsDeleted && c.HasErrors)
            || _collection.Where(c => !c.IsDeleted).GroupBy(c => c.Name ?? string.Empty, StringComparer.OrdinalIgnoreCase).Any(g => g.Count() > 1);

        public bool HasDeleted => _collection.Any(c => c.IsDeleted);

        /// <summary>Adds a category (not twice); it takes this collection as its parent.</summary>
        public void Add(CategoryData item)
        {
            // A null item throws the same ArgumentException as a duplicate.
            if (item == null || _collection.Contains(item))
            {
                throw new ArgumentException("Duplicate item");
            }
            item.ParentCategoryDataCollection = this;
            _collection.Add(item);
        }

        /// <summary>
        /// Sets the parent as Add does; index must lie in 0..Count.
        /// </summary>
        public void Insert(int index, CategoryData item)
        {
            item.ParentCategoryDataCollection = this;
            _collection.Insert(index, item);
        }

        public bool Remove(CategoryData item) => _collection.Remove(item);

        public void Clear() => _collection.Clear();

        public bool Contains(CategoryData item) => _collection.Contains(item);

        public void CopyTo(CategoryData[] array, int arrayIndex) => _collection.CopyTo(array, arrayIndex);

        /// <summary>
        /// Returns a new list, so changes to it leave this collection untouched.
        /// </summary>
        public List<CategoryData> ToList() => _collection.ToList();

        /// <summary>Applies every changed category to the project part; true when something was applied.</summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool applied = false;
            var removed = new List<CategoryData>();
            // Loops over a snapshot, so a change to _collection during a category's apply can't
            // break the enumeration.
            foreach (CategoryData category in _collection.ToList())
            {
                if (category.HasChanges)
                {
                    bool categoryApplied = category.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave);
                    applied |= categoryApplied;
                    // A deleted category is queued for removal once its apply reports success, or
                    // when it is flagged IsNew.
                    if (category.IsDeleted && (categoryApplied || category.IsNew))
                    {
                        removed.Add(category);
                    }
                }
            }
            // Example: removing the second of three categories leaves OrderIds 0 and 1, and each
            // SaveCopy becomes the baseline for the next change check.
            if (isLastPrj)
            {
                // Removed categories are gone from the project now.
                removed.ForEach(c => _collection.Remove(c));
                for (int i = 0; i < _collection.Count; i++)
                {
                    _collection[i].OrderId = i;
                    _collection[i].SaveCopy = _collection[i].Clone();
                }
            }
            return applied;
        }

        public IEnumerator<CategoryData> GetEnumerator() => _collection.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
