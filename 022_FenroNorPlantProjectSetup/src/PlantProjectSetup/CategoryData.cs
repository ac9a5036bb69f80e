/*
 * Tracks one category of the property setup against a saved copy and pushes the pending state into
 * project parts. Edits set IsNew, IsDeleted, OrderId or IsPreviousMoved; HasChanges compares these
 * with SaveCopy and asks the property collection for its own changes. ApplyChanges is called once
 * per project part, with isLastPrj true on the final one. It adds or removes the category through
 * the Project API and lets the properties apply their changes; only on the last part does it clear
 * IsNew and refresh SaveCopy, so every part receives the same pending state. Equality rests on the
 * guid and the plain fields Clone copies, which makes a fresh copy equal until edited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// One project or drawing property category of the setup page, with its properties: its state
    /// against the saved copy (new, removed, moved) and the apply of that state to a project part.
    /// </summary>
    public class CategoryData : IEquatable<CategoryData>
    {
        private PropertyDataCollection _properties;

        public CategoryData()
        {
            // Assigned through the setter, so the empty collection is linked back to this category
            // from the start.
            Properties = new PropertyDataCollection();
        }

        /// <summary>
        /// Each instance gets a new guid; Clone passes it on, and both equality and the hash depend
        /// on it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid CategoryDataGuid { get; set; } = Guid.NewGuid();

        public int OrderId { get; set; } = -1;

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsRemovable { get; set; } = true;

        public bool IsNew { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsFreshAdded { get; set; }

        public bool IsPreviousMoved { get; set; }

        public CategoryData SaveCopy { get; set; }

        /// <summary>Index of the property last selected in this category, restored when it is shown again.</summary>
        public int LastSelectedChildItem { get; set; }

        public CategoryDataCollection ParentCategoryDataCollection { get; set; }

        public DataNodeCategory ParentDataNodeCategory => ParentCategoryDataCollection?.ParentDataNodeCategory;

        /// <summary>The category's properties; the collection points back at this category.</summary>
        public PropertyDataCollection Properties
        {
            get { return _properties; }
            set
            {
                _properties = value;
                if (value != null)
                {
                    // Replacing the collection links the new one back; the old collection keeps
                    // its ParentCategoryData.
                    value.ParentCategoryData = this;
                }
            }
        }

        public bool HasProperties => Properties != null && Properties.Count > 0;

        /// <summary>Moved only against a saved copy, and only when neither new nor removed.</summary>
        public bool IsMoved => SaveCopy != null && (OrderId != SaveCopy.OrderId || IsPreviousMoved) && !IsNew && !IsDeleted;

        /// <summary>New or removed (not both), renamed, moved, or with changed properties.</summary>
        public bool HasChanges
        {
            get
            {
                // A category both added and removed since the last apply counts as no change of
                // its own: IsNew true and IsDeleted true give false.
                bool has = IsNew != IsDeleted;
                if (!has && SaveCopy != null)
                {
                    // Here != is the overloaded operator, so this compares fields through Compare
                    // rather than references.
                    has = this != SaveCopy || IsMoved;
                }
                // Property changes of a removed category are ignored.
                return has || (!IsDeleted && Properties != null && Properties.HasChanges);
            }
        }

        public bool HasErrors => string.IsNullOrEmpty(Name) || (Properties != null && Properties.HasErrors);

        /// <summary>The copy keeps the guid, so it equals this category until something is edited.</summary>
        public CategoryData Clone()
        {
            // Properties, the state flags and SaveCopy are not copied, so a clone holds only the
            // fields Compare checks.
            return new CategoryData
            {
                CategoryDataGuid = CategoryDataGuid,
                OrderId = OrderId,
                Name = Name,
                DisplayName = DisplayName,
                IsReadOnly = IsReadOnly,
                IsRemovable = IsRemovable
            };
        }

        /// <summary>Creates the category in the project part unless it is there; checks it by reading it back.</summary>
        public void ApplyNewCategory(Project prj, bool isLastPrj, ref bool changesApplied)
        {
            DataNodeCategory node = ParentDataNodeCategory;
            if (node == null || prj == null)
            {
                // Without a data node or a project nothing can be applied, and the caller's flag
                // is cleared.
                changesApplied = false;
                return;
            }
            // When the category already exists, the caller's flag is left as passed in
            // (ApplyChanges passes true), so the category counts as applied.
            if (!CategoryExists(prj, node))
            {
                changesApplied = node.IsProjectCategory
                    ? prj.AddProjectCategory(new ProjectCategory(Name, DisplayName))
                    : prj.AddDrawingCategory(new DrawingCategory(Name, DisplayName));
                // The add result is trusted only if reading the metadata back finds the name.
                if (changesApplied && !CategoryExists(prj, node))
                {
                    changesApplied = false;
                }
            }
            // IsNew is cleared only after the last project part, so earlier parts still see the
            // category as new and add it too.
            if (changesApplied && isLastPrj)
            {
                IsNew = false;
            }
        }

        /// <summary>Removes the category from the project part; checks it is gone.</summary>
        public void ApplyDeleteCategory(Project prj, bool isLastPrj, ref bool changesApplied)
        {
            DataNodeCategory node = ParentDataNodeCategory;
            if (node == null || prj == null)
            {
                changesApplied = false;
                return;
            }
            // A category that is already gone leaves the flag as passed in; IsDeleted is not
            // cleared here.
            if (CategoryExists(prj, node))
            {
                changesApplied = node.IsProjectCategory
                    ? prj.RemoveProjectCategory(new ProjectCategory(Name, DisplayName))
                    : prj.RemoveDrawingCategory(new DrawingCategory(Name, DisplayName));
                if (changesApplied && CategoryExists(prj, node))
                {
                    changesApplied = false;
                }
            }
        }

        private bool CategoryExists(Project prj, DataNodeCategory node)
        {
            if (node.IsProjectCategory)
            {
                // Names match without case, so a category "Area" in the project matches "AREA"
                // here.
                return prj.GetProjectCategoryMetadata().Exists(c => string.Equals(c.Name, Name, StringComparison.OrdinalIgnoreCase));
            }
            return prj.GetDrawingCategoryMetadata().Exists(c => string.Equals(c.Name, Name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Applies what is pending: the new category with its properties, its removal, or its properties' changes.</summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool changesApplied = false;
            if (!HasChanges)
            {
                return false;
            }
            if (IsDeleted)
            {
                // A category that is both new and removed was never created, so nothing is
                // removed.
                if (!IsNew)
                {
                    bool applied = true;
                    ApplyDeleteCategory(prj, isLastPrj, ref applied);
                    changesApplied |= applied;
                }
            }
            else
            {
                if (IsNew)
                {
                    bool applied = true;
                    ApplyNewCategory(prj, isLastPrj, ref applied);
                    changesApplied |= applied;
                }
                if (Properties != null && Properties.HasChanges)
                {
                    changesApplied |= Properties.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave);
                }
                // Once the last part is done, the saved copy takes the current fields; with
                // IsPreviousMoved reset, IsMoved turns false because OrderId now equals the
                // copy's.
                if (changesApplied && isLastPrj)
                {
                    SaveCopy = Clone();
                    IsPreviousMoved = false;
                }
            }
            // The caller's project-wide flag is only ever set here, never cleared.
            prjDbChanges |= changesApplied;
            return changesApplied;
        }

        public override string ToString() => DisplayName ?? Name;

        public bool Compare(CategoryData second)
        {
            // The cast to object keeps the overloaded == from being called inside its own
            // comparison.
            return (object)second != null
                && CategoryDataGuid == second.CategoryDataGuid
                && OrderId == second.OrderId
                && Name == second.Name
                && DisplayName == second.DisplayName
                && IsReadOnly == second.IsReadOnly
                && IsRemovable == second.IsRemovable;
        }

        public bool Equals(CategoryData second) => Compare(second);

        public override bool Equals(object second) => Compare(second as CategoryData);

        /// <summary>
        /// ReferenceEquals covers two nulls; a null left side with a non-null right side gives
        /// false.
        /// </summary>
        public static bool operator ==(CategoryData first, CategoryData second) =>
            ReferenceEquals(first, second) || ((object)first != null && first.Compare(second));

        public static bool operator !=(CategoryData first, CategoryData second) => !(first == second);

        /// <summary>
        /// Hashing the guid alone stays consistent with Equals, since equal categories share the
        /// guid.
        /// </summary>
        public override int GetHashCode() => CategoryDataGuid.GetHashCode();
    }
}
