/*
 * Plain data classes passed between the tag-assignment dialogs and their callers: conflict
 * locations, extra tag formats aimed at a named property, property writes, dialog visibility
 * options, and class and property entries for picker UIs. They hold no logic, and every member is
 * an auto-property with no initializer.
 */
using FenroNor.ElriTor.Tag;

using System.Collections.Generic;

namespace FenroNor.PlantCommonUI.AssignTag
{
    public class TagConflictLocation
    {
        public string ClassName { get; set; }
        public string ClassDisplayName { get; set; }
        public string DrawingName { get; set; }
        public bool IsInOpenDrawing { get; set; }
    }

    public class AdditionalTagFormatInfo
    {
        public string DisplayName { get; set; }
        public string TargetPropertyName { get; set; }
        public TagFormat TagFormat { get; set; }
    }

    public class TagFormatPropertyWrite
    {
        public string PropertyName { get; set; }
        public string Value { get; set; }
        public string RelatedClassName { get; set; }
    }

    public class AssignTagDialogOptions
    {
        public bool HideExistingTagsButton { get; set; }
        public AssignTagGroupVisibility AdditionalPropertiesVisibility { get; set; }
        public AssignTagGroupVisibility AnnotationVisibility { get; set; }
        public bool AlwaysDeactivateInsert { get; set; }
    }

    /// <summary>Represents a class node in a class picker tree.</summary>
    public class PickerClassNode
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// Children make the picker tree recursive. The list is null until a caller sets it, so
        /// leaf handling must allow for null.
        /// </summary>
        public IReadOnlyList<PickerClassNode> Children { get; set; }
        public string RelatedClassRoot { get; set; }
    }

    /// <summary>Represents a single property row in a property picker.</summary>
    public class PickerPropertyDescriptor
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public bool IsInherited { get; set; }
    }
}
