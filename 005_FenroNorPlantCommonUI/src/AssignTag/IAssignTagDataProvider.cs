using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor.Tag;

namespace FenroNor.PlantCommonUI.AssignTag;

/// <summary>
/// Supplies class-specific value lists for the AssignTagForm dialog.
/// </summary>
public interface IAssignTagDataProvider
{
    /// <summary>
    /// Class name (e.g. "Instrument", "Vessel").
    /// </summary>
    string ClassName { get; }

    /// <summary>
    /// Display caption for the class.
    /// </summary>
    string ClassDisplayName { get; }

    /// <summary>
    /// Unique project key.
    /// </summary>
    string ProjectKey { get; }


    /// <summary>
    /// Primary tag format for this class.
    /// </summary>
    TagFormat PrimaryTagFormat { get; }

    /// <summary>
    /// Name of the primary tag format.
    /// </summary>
    string PrimaryTagFormatName { get; }

    /// <summary>
    /// Additional tag formats available for this class.
    /// </summary>
    List<AdditionalTagFormatInfo> GetAdditionalTagFormats();

    /// <summary>
    /// Gets the current value of a property.
    /// </summary>
    string GetPropertyValue(string propertyName);

    /// <summary>
    /// Gets the current value of a property, disambiguating by related class.
    /// </summary>
    string GetPropertyValue(string propertyName, string relatedClassName);

    /// <summary>
    /// Gets the display name of a property.
    /// </summary>
    string GetPropertyDisplayName(string propertyName);

    /// <summary>
    /// Gets the display name of a property, disambiguating by related class.
    /// </summary>
    string GetPropertyDisplayName(string propertyName, string relatedClassName);

    /// <summary>
    /// Gets the name of the pick list associated with a property, disambiguating by related class.
    /// </summary>
    string GetPropertyPickListName(string propertyName, string relatedClassName);

    /// <summary>
    /// Gets the name of the pick list associated with a property.
    /// </summary>
    string GetPropertyPickListName(string propertyName);

    /// <summary>
    /// Gets the items of a pick list as Value/Display pairs.
    /// </summary>
    List<KeyValuePair<string, string>> GetPickListItems(string pickListName, string relatedClassName);

    /// <summary>
    /// Gets the items of a pick list as Value/Display pairs.
    /// </summary>
    List<KeyValuePair<string, string>> GetPickListItems(string pickListName);

    /// <summary>
    /// Resolves a related class name to its user-facing display name.
    /// </summary>
    string GetRelatedClassDisplayName(string relatedClassName);

    /// <summary>
    /// True when the currently selected entity has a resolvable instance of the
    /// named related class.
    /// </summary>
    bool TryResolveRelatedInstance(string relatedClassName);

    /// <summary>
    /// Restrict the picklist Value column to pick-list entries.
    /// </summary>
    bool RestrictValuesToPickList { get; }

    /// <summary>
    /// Filter the picklist dropdown as the user types.
    /// </summary>
    bool AutocompletePickList { get; }

    /// <summary>
    /// Maximum number of rows the picklist dropdown will show at once.
    /// </summary>
    int DropDownRows { get; }

    /// <summary>
    /// Whether the dialog should reuse its Existing Tags DataTable.
    /// </summary>
    bool ReuseExistingTagsCache { get; }

    /// <summary>
    /// Host-supplied option toggles.
    /// </summary>
    AssignTagDialogOptions DialogOptions { get; }

    /// <summary>
    /// Identifier for the class-scope of the Existing Tags cache entry.
    /// </summary>
    string ExistingTagsClassScopeKey { get; }

    /// <summary>
    /// Property-name overload for the selected class itself. The related-class overload below asks
    /// the same question of a property reached through that related class.
    /// </summary>
    bool IsPropertyNumeric(string propertyName);

    /// <summary>
    /// Same check, but the property is looked up on the instance of relatedClassName. Names alone
    /// can clash across classes, so the class must be passed.
    /// </summary>
    bool IsPropertyNumeric(string propertyName, string relatedClassName);

    /// <summary>
    /// A read-only property cannot take a value from the dialog. Writing it through
    /// SetPropertyValue is outside what the dialog offers.
    /// </summary>
    bool IsPropertyReadOnly(string propertyName);

    /// <summary>
    /// Related-class counterpart of the read-only check. Resolve the instance first with
    /// TryResolveRelatedInstance when it may be absent.
    /// </summary>
    bool IsPropertyReadOnly(string propertyName, string relatedClassName);

    /// <summary>
    /// True when the property takes part in acquisition, which makes GetAcquisitionMode and
    /// SetAcquisitionMode meaningful for it.
    /// </summary>
    bool IsAcquisitionProperty(string propertyName);

    /// <summary>
    /// Related-class counterpart of the acquisition check. Keep it paired with the matching
    /// GetAcquisitionMode and SetAcquisitionMode overloads.
    /// </summary>
    bool IsAcquisitionProperty(string propertyName, string relatedClassName);

    /// <summary>
    /// Gets the current acquisition mode for a property.
    /// </summary>
    AcquisitionMode GetAcquisitionMode(string propertyName);

    /// <summary>
    /// Reads the acquisition mode of a property on the related-class instance. Use the same
    /// relatedClassName that is later passed to the setter, or the read and write address different
    /// settings.
    /// </summary>
    AcquisitionMode GetAcquisitionMode(string propertyName, string relatedClassName);

    /// <summary>
    /// Persists the acquisition mode setting for a property.
    /// </summary>
    void SetAcquisitionMode(string propertyName, AcquisitionMode mode);

    /// <summary>
    /// Persists the acquisition mode for the property as seen through the related class. The
    /// argument order differs from the two-argument overload: relatedClassName comes before mode.
    /// </summary>
    void SetAcquisitionMode(string propertyName, string relatedClassName, AcquisitionMode mode);

    /// <summary>
    /// Returns the list of property names configured to appear in the
    /// "Additional Properties" section of the dialog.
    /// </summary>
    List<string> GetAdditionalPropertyNames();

    /// <summary>
    /// Per-related-class counterpart of GetAdditionalPropertyNames. Each related class keeps its
    /// own list, so the two must not be merged by name.
    /// </summary>
    List<string> GetRelatedClassAdditionalPropertyNames(string relatedClassName);

    /// <summary>
    /// Returns the list of annotation style names applicable to this class.
    /// </summary>
    List<string> GetAnnotationStyleNames();

    /// <summary>
    /// Returns the Existing Tags DataTable for this provider context.
    /// </summary>
    DataTable GetExistingTagsTable(int mode);

    /// <summary>
    /// Progress-aware variant of <see cref="GetExistingTagsTable(int)"/>.
    /// </summary>
    DataTable GetExistingTagsTable(int mode,
        IProgress<(int current, int total)> progress,
        CancellationToken cancellationToken);

    /// <summary>
    /// Returns true when no other known plant object carries <paramref name="tagValue"/>.
    /// </summary>
    bool IsTagUnique(string tagValue);

    /// <summary>
    /// Format-aware variant of <see cref="IsTagUnique(string)"/>.
    /// </summary>
    bool IsTagUnique(string tagFormatName, string tagValue);

    /// <summary>
    /// True when the uniqueness data is available.
    /// </summary>
    bool IsUniquenessReady { get; }

    /// <summary>
    /// Prepares the uniqueness data, reporting progress.
    /// </summary>
    void EnsureUniquenessReady(Action<int, int> onProgress, CancellationToken cancellationToken);

    /// <summary>
    /// Returns the locations where <paramref name="tagValue"/> is already in use.
    /// </summary>
    List<TagConflictLocation> GetTagConflictLocations(string tagValue);

    /// <summary>
    /// Format-aware variant of <see cref="GetTagConflictLocations(string)"/>.
    /// </summary>
    List<TagConflictLocation> GetTagConflictLocations(string tagFormatName, string tagValue);

    /// <summary>
    /// Returns the anchor class of the given tag format for the given class.
    /// </summary>
    string GetTagFormatAnchorClass(string className, string tagFormatName);

    /// <summary>
    /// Returns the part numbers already used within the given anchor class scope.
    /// </summary>
    HashSet<int> GetUsedPartNumbersInScope(string numberPropertyName, string anchorClassName, IReadOnlyDictionary<string, string> otherPartFilters);

    /// <summary>
    /// Returns the part numbers already used for the given tag format part.
    /// </summary>
    HashSet<int> GetUsedPartNumbersGlobal(string tagFormatName, int partIndex, IReadOnlyDictionary<string, string> otherPartValues);

    /// <summary>
    /// Reads the last used value and increment of an auto-generation counter.
    /// </summary>
    bool TryGetAutogenCounter(string counterName, bool drawingScoped, out int lastUsed, out int increment);

    /// <summary>
    /// Stores the last used value of an auto-generation counter.
    /// </summary>
    void AdvanceAutogenCounter(string counterName, bool drawingScoped, int lastUsed);

    /// <summary>
    /// Returns the properties that can be added in edit mode.
    /// </summary>
    List<string> GetAvailablePropertiesForEditMode(List<string> currentAdditionalPropertyNames);

    /// <summary>
    /// Persists the list of additional property names.
    /// </summary>
    void SaveAdditionalPropertyNames(List<string> propertyNames);

    /// <summary>
    /// Sets the property value for this class's selected instance.
    /// </summary>
    void SetPropertyValue(string propertyName, string value);

    /// <summary>
    /// Sets the value of a property on the instance resolved from the given related class.
    /// </summary>
    void SetPropertyValue(string propertyName, string value, string relatedClassName);

    /// <summary>
    /// Batch counterpart to SetPropertyValue(propertyName, value).
    /// </summary>
    void SetPropertyValuesBatch(Dictionary<string, string> values, string primaryTagValue);

    /// <summary>
    /// Format-aware batch setter.
    /// </summary>
    void SetPropertyValuesBatch(IReadOnlyList<TagFormatPropertyWrite> writes, string primaryTagValue);

    /// <summary>
    /// Returns the name of this class's default annotation style.
    /// </summary>
    string GetClassDefaultAnnotationStyleName();

    /// <summary>
    /// Gets the auto-insert mode for the given annotation style for this class.
    /// </summary>
    AnnotationAutoInsertMode GetAnnotationAutoInsertMode(string annotationStyleName);

    /// <summary>
    /// Returns the host-specific annotation-style picker surface.
    /// </summary>
    AnnotationStylePreviewBase CreateAnnotationStylePreview();

    /// <summary>
    /// Applies the selected annotation style.
    /// </summary>
    void ApplyAnnotation(string annotationStyleName);

    // ───── Picker surface (Tag Settings dialog) ─────

    /// <summary>
    /// Active project type.
    /// </summary>
    PickerProjectType ProjectType { get; }

    /// <summary>
    /// Returns the class tree for the chosen project type as a forest of root nodes.
    /// </summary>
    IReadOnlyList<PickerClassNode> GetPickerClassTree(PickerProjectType projectType);

    /// <summary>
    /// Returns the names of <c>leafClassName</c> and its related classes.
    /// </summary>
    IReadOnlyList<string> GetRelatedClassNames(string leafClassName, PickerProjectType projectType);

    /// <summary>
    /// Returns the subtree below the class identified by <paramref name="className"/>.
    /// </summary>
    PickerClassNode GetPickerClassSubtree(string className, PickerProjectType projectType);

    /// <summary>
    /// Lists the properties of <paramref name="className"/> offered in the picker.
    /// </summary>
    IReadOnlyList<PickerPropertyDescriptor> GetPickerPropertiesForClass(string className, PickerProjectType projectType);

    /// <summary>
    /// Property names related to tag formats for <paramref name="className"/>.
    /// </summary>
    IReadOnlyCollection<string> GetTagFormatRelatedPropertyNames(string className, PickerProjectType projectType);

    /// <summary>
    /// Target property names for tag writes on <paramref name="className"/>.
    /// </summary>
    IReadOnlyCollection<string> GetTagTargetPropertyNames(string className, PickerProjectType projectType);

    /// <summary>
    /// Returns the checkbox state of <paramref name="propertyName"/> on
    /// <paramref name="className"/>.
    /// </summary>
    PickerPropertyState GetPickerPropertyState(
        string className,
        string propertyName,
        PickerProjectType projectType,
        string relatedClassName = null);

    /// <summary>
    /// Persists <paramref name="propertyName"/>'s state on
    /// <paramref name="className"/>.
    /// </summary>
    void SetPickerPropertyState(
        string className,
        string propertyName,
        PickerPropertyState state,
        PickerProjectType projectType,
        bool propagateToDescendants,
        string relatedClassName = null);

    /// <summary>
    /// Returns the additional tag-format name persisted on
    /// <paramref name="propertyName"/> under <paramref name="className"/>.
    /// </summary>
    string GetPickerPropertyAdditionalTagFormat(
        string className,
        string propertyName,
        PickerProjectType projectType,
        string relatedClassName = null);

    /// <summary>
    /// Persists the additional-tag-format name on
    /// <paramref name="propertyName"/>.
    /// </summary>
    void SetPickerPropertyAdditionalTagFormat(
        string className,
        string propertyName,
        string formatName,
        PickerProjectType projectType,
        string relatedClassName = null);

    /// <summary>
    /// Names of the tag formats available on <paramref name="className"/>.
    /// </summary>
    IReadOnlyList<string> GetPickerTagFormatNamesForClass(string className, PickerProjectType projectType);

    /// <summary>
    /// Name of the class's primary tag format.
    /// </summary>
    string GetPickerClassPrimaryTagFormatName(string className, PickerProjectType projectType);

    /// <summary>
    /// Returns the class in the leaf class's ancestor chain on which
    /// <paramref name="propertyName"/> is selected.
    /// </summary>
    string FindPickerPropertySelectedClass(
        string leafClassName,
        string propertyName,
        PickerProjectType projectType);

    /// <summary>
    /// Ordered list of property names that the dialog should surface for
    /// <paramref name="className"/>.
    /// </summary>
    IReadOnlyList<string> GetPickerClassPropertyOrder(
        string className,
        PickerProjectType projectType,
        string relatedClassName = null);

    /// <summary>
    /// Moves <paramref name="propertyName"/> by one row in the per-class order.
    /// <paramref name="direction"/> is <c>-1</c> for Up and <c>+1</c> for Down.
    /// </summary>
    void MovePickerProperty(
        string className,
        string propertyName,
        int direction,
        PickerProjectType projectType,
        string relatedClassName = null);

    /// <summary>
    /// Starts the picker session.
    /// </summary>
    void BeginPickerSession();

    /// <summary>
    /// Ends the picker session and persists changes.
    /// </summary>
    void CommitPickerSession();

    /// <summary>
    /// Ends the picker session without writing.
    /// </summary>
    void RollbackPickerSession();
}
