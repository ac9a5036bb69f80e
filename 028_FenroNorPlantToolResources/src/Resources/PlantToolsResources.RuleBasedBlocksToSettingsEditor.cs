/*
 * Serves localized text, bitmaps and an icon as static read-only properties that each pass their
 * own name as the lookup key to ResourceManager, together with resourceCulture, and return what
 * comes back. Nothing is stored at this level, so every read performs a fresh lookup, and a change
 * to resourceCulture takes effect on the next read of any property. Text entries come back through
 * GetString directly, while the three Bitmap properties and the Icon property go through GetObject
 * and a cast to the expected drawing type. The properties can be read in any order; the one rule
 * that ties them to the resource table is that each key literal must match an entry name exactly.
 */
namespace FenroNor.PlantToolResources.Resources;

public partial class PlantToolsResources {
    /// <summary>
    /// The key literal is identical to the property name, so renaming the property alone leaves the
    /// lookup unchanged, while renaming the literal alone breaks it. If the key is absent from the
    /// resources for resourceCulture, ResourceManager falls back through parent cultures, for
    /// example from a specific culture to its neutral parent and then to the invariant resources.
    /// If the key is missing at every level, GetString returns null rather than throwing, and
    /// callers receive that null.
    /// </summary>
    public static string RuleBasedBlocks_Priority => ResourceManager.GetString("RuleBasedBlocks_Priority", resourceCulture);

    /// <summary>
    /// The expression body runs on every get, so this layer caches nothing. ResourceManager keeps
    /// the resource sets it has already loaded, so repeated reads do not reload the resource data,
    /// but each read still performs a key lookup.
    /// </summary>
    public static string RuleBasedBlocks_SetupWindow_AllowEdit => ResourceManager.GetString("RuleBasedBlocks_SetupWindow_AllowEdit", resourceCulture);

    /// <summary>
    /// When resourceCulture is null, ResourceManager resolves the lookup against the current UI
    /// culture of the calling thread. The same property can then return different text on threads
    /// whose UI cultures differ.
    /// </summary>
    public static string RuleBasedBlocks_SetupWindow_Caption => ResourceManager.GetString("RuleBasedBlocks_SetupWindow_Caption", resourceCulture);

    public static string RuleBasedBlocks_SetupWindow_Conditions => ResourceManager.GetString("RuleBasedBlocks_SetupWindow_Conditions", resourceCulture);

    public static string RuleBasedBlocks_SetupWindow_ConfigurationTemplate => ResourceManager.GetString("RuleBasedBlocks_SetupWindow_ConfigurationTemplate", resourceCulture);

    /// <summary>
    /// Keys are matched by exact name, and case-sensitively unless IgnoreCase is set on the
    /// manager. A key such as this one and the PageProperty key further down therefore never
    /// resolve to each other's entry, even though they share a prefix.
    /// </summary>
    public static string RuleBasedBlocks_SetupWindow_DrawingProperty => ResourceManager.GetString("RuleBasedBlocks_SetupWindow_DrawingProperty", resourceCulture);

    public static string RuleBasedBlocks_SetupWindow_FieldColumn => ResourceManager.GetString("RuleBasedBlocks_SetupWindow_FieldColumn", resourceCulture);

    public static string RuleBasedBlocks_SetupWindow_HelpSource => ResourceManager.GetString("RuleBasedBlocks_SetupWindow_HelpSource", resourceCulture);

    /// <summary>
    /// The Page and PageProperty entries are separate keys. Reading one never reads or falls back
    /// to the other, so each needs its own entry in every culture that should translate it.
    /// </summary>
    public static string RuleBasedBlocks_SetupWindow_Page => ResourceManager.GetString("RuleBasedBlocks_SetupWindow_Page", resourceCulture);

    public static string RuleBasedBlocks_SetupWindow_PageProperty => ResourceManager.GetString("RuleBasedBlocks_SetupWindow_PageProperty", resourceCulture);

    public static string RuleBasedBlocks_SetupWindow_Paths => ResourceManager.GetString("RuleBasedBlocks_SetupWindow_Paths", resourceCulture);

    public static string RuleBasedBlocks_SetupWindow_ProjectCreationFile => ResourceManager.GetString("RuleBasedBlocks_SetupWindow_ProjectCreationFile", resourceCulture);

    public static string RuleBasedBlocks_SetupWindow_RulesPath => ResourceManager.GetString("RuleBasedBlocks_SetupWindow_RulesPath", resourceCulture);

    public static string RuleBasedBlocks_SetupWindow_RulesSetup => ResourceManager.GetString("RuleBasedBlocks_SetupWindow_RulesSetup", resourceCulture);

    public static string RuleBasedBlocks_SetupWindow_ValueColumn => ResourceManager.GetString("RuleBasedBlocks_SetupWindow_ValueColumn", resourceCulture);

    /// <summary>
    /// From here the keys drop the RuleBasedBlocks_ prefix. Shared prefixes are only a naming
    /// convention: no code groups, orders or validates these properties together, and each one
    /// stands alone.
    /// </summary>
    public static string RunAutoPipeForPLGMenuItem => ResourceManager.GetString("RunAutoPipeForPLGMenuItem", resourceCulture);

    public static string RunAutoPipeOnAllPLGsMenuItem => ResourceManager.GetString("RunAutoPipeOnAllPLGsMenuItem", resourceCulture);

    public static string RunInBackground => ResourceManager.GetString("RunInBackground", resourceCulture);

    public static string Save_Btn => ResourceManager.GetString("Save_Btn", resourceCulture);

    public static string SaveChangesContent => ResourceManager.GetString("SaveChangesContent", resourceCulture);

    public static string SaveChangesInstruction => ResourceManager.GetString("SaveChangesInstruction", resourceCulture);

    /// <summary>
    /// GetString throws InvalidOperationException when the entry under this key exists but holds a
    /// value that is not a string. A mistyped resource entry therefore fails when the property is
    /// read, not when the resources are loaded.
    /// </summary>
    public static string SaveDataError => ResourceManager.GetString("SaveDataError", resourceCulture);

    public static string SaveDrawingBeforeUpdateLink => ResourceManager.GetString("SaveDrawingBeforeUpdateLink", resourceCulture);

    /// <summary>
    /// Bitmap entries use GetObject, because GetString only returns string values. Culture fallback
    /// works the same way as for text, so a culture-specific image overrides the neutral one only
    /// where the table holds one.
    /// </summary>
    public static global::System.Drawing.Bitmap SaveImage {
        get {
            // GetObject hands back an untyped object. The cast on the next line is the only point
            // where the expected type is enforced.
            object obj = ResourceManager.GetObject("SaveImage", resourceCulture);
            // The explicit reference cast lets a null result pass through as null, which is what
            // happens when the key is missing everywhere. A stored value of any type other than
            // Bitmap throws InvalidCastException at the caller's read.
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }

    public static string ScaleFactorText => ResourceManager.GetString("ScaleFactorText", resourceCulture);

    public static string ScaleModeText => ResourceManager.GetString("ScaleModeText", resourceCulture);

    public static string ScaleOnInsertText => ResourceManager.GetString("ScaleOnInsertText", resourceCulture);

    public static string SchemesText => ResourceManager.GetString("SchemesText", resourceCulture);

    public static string SearchAllFieldsText => ResourceManager.GetString("SearchAllFieldsText", resourceCulture);

    /// <summary>
    /// Very short keys like this one still go through the full lookup and culture fallback. Nothing
    /// about the key length changes how it is resolved.
    /// </summary>
    public static string Second => ResourceManager.GetString("Second", resourceCulture);

    public static string SelecrUserForm_ChangeDateHeader => ResourceManager.GetString("SelecrUserForm_ChangeDateHeader", resourceCulture);

    public static string SelectBtn => ResourceManager.GetString("SelectBtn", resourceCulture);

    public static string SelectBtn_Renumbering_TooltipInfo => ResourceManager.GetString("SelectBtn_Renumbering_TooltipInfo", resourceCulture);

    public static string SelectBtn_Renumbering_TooltipTitle => ResourceManager.GetString("SelectBtn_Renumbering_TooltipTitle", resourceCulture);

    public static string SelectClassesForCategory => ResourceManager.GetString("SelectClassesForCategory", resourceCulture);

    /// <summary>
    /// This property and SelectColor30 below are separate resource entries whose key names differ
    /// only in their trailing digits. No code here derives one image from the other, so each must
    /// be present in the table on its own.
    /// </summary>
    public static global::System.Drawing.Bitmap SelectColor14 {
        get {
            object obj = ResourceManager.GetObject("SelectColor14", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }

    /// <summary>
    /// Same GetObject and cast pattern as SelectColor14. A missing entry yields null, and an entry
    /// of the wrong type throws InvalidCastException when the property is read.
    /// </summary>
    public static global::System.Drawing.Bitmap SelectColor30 {
        get {
            object obj = ResourceManager.GetObject("SelectColor30", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }

    /// <summary>
    /// From here the properties are plain string lookups again. Each one returns null when its key
    /// is missing at every culture level.
    /// </summary>
    public static string SelectDWGViewer => ResourceManager.GetString("SelectDWGViewer", resourceCulture);

    public static string SelectExportSettings => ResourceManager.GetString("SelectExportSettings", resourceCulture);

    public static string SelectFolderForActivationRequestFile => ResourceManager.GetString("SelectFolderForActivationRequestFile", resourceCulture);

    public static string SelectImageFile => ResourceManager.GetString("SelectImageFile", resourceCulture);

    public static string SelectionList => ResourceManager.GetString("SelectionList", resourceCulture);

    public static string SelectionListBehaviour => ResourceManager.GetString("SelectionListBehaviour", resourceCulture);

    public static string SelectionListInUse => ResourceManager.GetString("SelectionListInUse", resourceCulture);

    public static string SelectionListSettings_formDescription => ResourceManager.GetString("SelectionListSettings_formDescription", resourceCulture);

    public static string SelectionListSettings_FormHeader => ResourceManager.GetString("SelectionListSettings_FormHeader", resourceCulture);

    public static string SelectionListsText => ResourceManager.GetString("SelectionListsText", resourceCulture);

    public static string SelectProjectPartForm_Description => ResourceManager.GetString("SelectProjectPartForm_Description", resourceCulture);

    public static string SelectSymbolLbl => ResourceManager.GetString("SelectSymbolLbl", resourceCulture);

    public static string SelectUserForm_Accept => ResourceManager.GetString("SelectUserForm_Accept", resourceCulture);

    public static string SelectUserForm_Cancel => ResourceManager.GetString("SelectUserForm_Cancel", resourceCulture);

    public static string SelectUserForm_Description => ResourceManager.GetString("SelectUserForm_Description", resourceCulture);

    public static string SelectUserForm_NewValueHeader => ResourceManager.GetString("SelectUserForm_NewValueHeader", resourceCulture);

    public static string SelectUserForm_Title => ResourceManager.GetString("SelectUserForm_Title", resourceCulture);

    public static string SelectUserForm_UserHeader => ResourceManager.GetString("SelectUserForm_UserHeader", resourceCulture);

    /// <summary>
    /// The text stored under this key is returned as-is. Any punctuation or formatting it contains
    /// comes from the resource table, not from this code.
    /// </summary>
    public static string SelectVersionsRevisions_Colon => ResourceManager.GetString("SelectVersionsRevisions_Colon", resourceCulture);

    public static string SerialNumber => ResourceManager.GetString("SerialNumber", resourceCulture);

    public static string SerialNumberInfo => ResourceManager.GetString("SerialNumberInfo", resourceCulture);

    public static string SerialNumberLbl => ResourceManager.GetString("SerialNumberLbl", resourceCulture);

    public static string SerialNumberWasDisabled => ResourceManager.GetString("SerialNumberWasDisabled", resourceCulture);

    public static string SerialNumberWasExported => ResourceManager.GetString("SerialNumberWasExported", resourceCulture);

    public static string ServerAddress => ResourceManager.GetString("ServerAddress", resourceCulture);

    public static string ServerConnectionError => ResourceManager.GetString("ServerConnectionError", resourceCulture);

    /// <summary>
    /// Placeholders or formatting inside the stored text are not filled in here. This property only
    /// returns the raw string, and any formatting happens after the read.
    /// </summary>
    public static string ServerConnectionErrorWithDetails => ResourceManager.GetString("ServerConnectionErrorWithDetails", resourceCulture);

    public static string ServerURL => ResourceManager.GetString("ServerURL", resourceCulture);

    public static string SetAsOwned => ResourceManager.GetString("SetAsOwned", resourceCulture);

    public static string SetAsOwner => ResourceManager.GetString("SetAsOwner", resourceCulture);

    /// <summary>
    /// Each of the SetDrawingProperty_Error entries is looked up independently. Choosing which
    /// message to show, and supplying any values it needs, happens outside these properties.
    /// </summary>
    public static string SetDrawingProperty_Error_DwgNotInProject => ResourceManager.GetString("SetDrawingProperty_Error_DwgNotInProject", resourceCulture);

    public static string SetDrawingProperty_Error_DwgReadOnly => ResourceManager.GetString("SetDrawingProperty_Error_DwgReadOnly", resourceCulture);

    public static string SetDrawingProperty_Error_NoArguments => ResourceManager.GetString("SetDrawingProperty_Error_NoArguments", resourceCulture);

    public static string SetDrawingProperty_Error_NoClassObjectId => ResourceManager.GetString("SetDrawingProperty_Error_NoClassObjectId", resourceCulture);

    public static string SetDrawingProperty_Error_NoClassProperty => ResourceManager.GetString("SetDrawingProperty_Error_NoClassProperty", resourceCulture);

    public static string SetDrawingProperty_Error_NoClassTable => ResourceManager.GetString("SetDrawingProperty_Error_NoClassTable", resourceCulture);

    public static string SetDrawingProperty_Error_NoDrawingProject => ResourceManager.GetString("SetDrawingProperty_Error_NoDrawingProject", resourceCulture);

    public static string SetDrawingProperty_Error_NotAllowedToModify => ResourceManager.GetString("SetDrawingProperty_Error_NotAllowedToModify", resourceCulture);

    /// <summary>
    /// The NotAllowedToModify variants with the _IsInternal, _IsReadOnly and _IsSystem suffixes are
    /// distinct keys. Reading one never returns or falls back to the text of another, including the
    /// unsuffixed base key two lines above.
    /// </summary>
    public static string SetDrawingProperty_Error_NotAllowedToModify_IsInternal => ResourceManager.GetString("SetDrawingProperty_Error_NotAllowedToModify_IsInternal", resourceCulture);

    public static string SetDrawingProperty_Error_NotAllowedToModify_IsReadOnly => ResourceManager.GetString("SetDrawingProperty_Error_NotAllowedToModify_IsReadOnly", resourceCulture);

    public static string SetDrawingProperty_Error_NotAllowedToModify_IsSystem => ResourceManager.GetString("SetDrawingProperty_Error_NotAllowedToModify_IsSystem", resourceCulture);

    public static string SetDrawingProperty_Error_NotEnoughArguments => ResourceManager.GetString("SetDrawingProperty_Error_NotEnoughArguments", resourceCulture);

    public static string SetDrawingProperty_Error_PropertyNameNotSet => ResourceManager.GetString("SetDrawingProperty_Error_PropertyNameNotSet", resourceCulture);

    public static string SetDrawingProperty_Error_TextScrBase => ResourceManager.GetString("SetDrawingProperty_Error_TextScrBase", resourceCulture);

    /// <summary>
    /// The SetObjectProperty_Error keys form a separate set from the SetDrawingProperty_Error keys.
    /// Nothing here shares text between the two sets.
    /// </summary>
    public static string SetObjectProperty_Error_NoPartInCurrentDrawing => ResourceManager.GetString("SetObjectProperty_Error_NoPartInCurrentDrawing", resourceCulture);

    public static string SetObjectProperty_Error_NotEnoughArguments => ResourceManager.GetString("SetObjectProperty_Error_NotEnoughArguments", resourceCulture);

    public static string SetObjectProperty_Error_RowIdNotSet => ResourceManager.GetString("SetObjectProperty_Error_RowIdNotSet", resourceCulture);

    public static string SetPrioritizedBoltDefinitionPart => ResourceManager.GetString("SetPrioritizedBoltDefinitionPart", resourceCulture);

    /// <summary>
    /// This entry is cast to Icon, not Bitmap, so the stored resource must actually be an icon. If
    /// the table holds this key as a bitmap, the cast throws InvalidCastException when the property
    /// is read. The property name Settings is also a distinct key from every Settings_ key that
    /// follows, because matching is on the whole name, not on a prefix.
    /// </summary>
    public static global::System.Drawing.Icon Settings {
        get {
            object obj = ResourceManager.GetObject("Settings", resourceCulture);
            return ((global::System.Drawing.Icon)(obj));
        }
    }

    /// <summary>
    /// The Settings_Assemblies keys only return label and option text. None of these properties
    /// reads or writes any setting value.
    /// </summary>
    public static string Settings_Assemblies_AutomaticallyRelateSymbolsWithAssemblies => ResourceManager.GetString("Settings_Assemblies_AutomaticallyRelateSymbolsWithAssemblies", resourceCulture);

    public static string Settings_Assemblies_BorderChangedUpdateImmediately => ResourceManager.GetString("Settings_Assemblies_BorderChangedUpdateImmediately", resourceCulture);

    public static string Settings_Assemblies_Class => ResourceManager.GetString("Settings_Assemblies_Class", resourceCulture);

    public static string Settings_Assemblies_ClassProperty => ResourceManager.GetString("Settings_Assemblies_ClassProperty", resourceCulture);

    public static string Settings_Assemblies_CleanAssemblyPropertyValOnAssemblyDel => ResourceManager.GetString("Settings_Assemblies_CleanAssemblyPropertyValOnAssemblyDel", resourceCulture);

    public static string Settings_Assemblies_Custom_DefaultValue => ResourceManager.GetString("Settings_Assemblies_Custom_DefaultValue", resourceCulture);

    public static string Settings_Assemblies_Custom_DisplayName => ResourceManager.GetString("Settings_Assemblies_Custom_DisplayName", resourceCulture);

    public static string Settings_Assemblies_Custom_Properties_Label => ResourceManager.GetString("Settings_Assemblies_Custom_Properties_Label", resourceCulture);

    public static string Settings_Assemblies_Custom_Property => ResourceManager.GetString("Settings_Assemblies_Custom_Property", resourceCulture);

    public static string Settings_Assemblies_Custom_Tag_Description => ResourceManager.GetString("Settings_Assemblies_Custom_Tag_Description", resourceCulture);

    public static string Settings_Assemblies_Custom_Type => ResourceManager.GetString("Settings_Assemblies_Custom_Type", resourceCulture);

    public static string Settings_Assemblies_MapToClass => ResourceManager.GetString("Settings_Assemblies_MapToClass", resourceCulture);

    public static string Settings_Assemblies_Properties_Label => ResourceManager.GetString("Settings_Assemblies_Properties_Label", resourceCulture);

    public static string Settings_Assemblies_Properties_Label_Description => ResourceManager.GetString("Settings_Assemblies_Properties_Label_Description", resourceCulture);

    public static string Settings_Assemblies_Property => ResourceManager.GetString("Settings_Assemblies_Property", resourceCulture);

    public static string Settings_Assemblies_PropertyChangedUpdateImmediately => ResourceManager.GetString("Settings_Assemblies_PropertyChangedUpdateImmediately", resourceCulture);

    public static string Settings_Assemblies_RelateAssemblyWithAssembliesOnUpdate => ResourceManager.GetString("Settings_Assemblies_RelateAssemblyWithAssembliesOnUpdate", resourceCulture);

    public static string Settings_Assemblies_SelectionMode => ResourceManager.GetString("Settings_Assemblies_SelectionMode", resourceCulture);

    public static string Settings_Assemblies_UpdateAnnotationImmediately => ResourceManager.GetString("Settings_Assemblies_UpdateAnnotationImmediately", resourceCulture);

    public static string Settings_Assemblies_UpdateOnDrawingSave => ResourceManager.GetString("Settings_Assemblies_UpdateOnDrawingSave", resourceCulture);

    public static string Settings_Assemblies_UseEachAssemblyDefinition => ResourceManager.GetString("Settings_Assemblies_UseEachAssemblyDefinition", resourceCulture);

    public static string Settings_AssembliesNote => ResourceManager.GetString("Settings_AssembliesNote", resourceCulture);

    public static string Settings_CacheExistingTags => ResourceManager.GetString("Settings_CacheExistingTags", resourceCulture);

    public static string Settings_CategoryNameLbl => ResourceManager.GetString("Settings_CategoryNameLbl", resourceCulture);

    /// <summary>
    /// The Ignore, Literal and Numeric entries and the X, Y and Z entries are six independent keys.
    /// Nothing here maps them to one another or to any value.
    /// </summary>
    public static string Settings_CoordAxis_Tag_Ignore => ResourceManager.GetString("Settings_CoordAxis_Tag_Ignore", resourceCulture);

    public static string Settings_CoordAxis_Tag_Literal => ResourceManager.GetString("Settings_CoordAxis_Tag_Literal", resourceCulture);

    public static string Settings_CoordAxis_Tag_Numeric => ResourceManager.GetString("Settings_CoordAxis_Tag_Numeric", resourceCulture);

    public static string Settings_CoordAxis_Tag_X => ResourceManager.GetString("Settings_CoordAxis_Tag_X", resourceCulture);

    public static string Settings_CoordAxis_Tag_Y => ResourceManager.GetString("Settings_CoordAxis_Tag_Y", resourceCulture);

    public static string Settings_CoordAxis_Tag_Z => ResourceManager.GetString("Settings_CoordAxis_Tag_Z", resourceCulture);

    /// <summary>
    /// Settings_CoordAxis_Tags, its _Content and _Header variants, and
    /// Settings_CoordAxisExcludeTagsLbl are four different keys despite their similar names. Each
    /// needs its own translation.
    /// </summary>
    public static string Settings_CoordAxis_Tags => ResourceManager.GetString("Settings_CoordAxis_Tags", resourceCulture);

    public static string Settings_CoordAxis_Tags_Content => ResourceManager.GetString("Settings_CoordAxis_Tags_Content", resourceCulture);

    public static string Settings_CoordAxis_Tags_Header => ResourceManager.GetString("Settings_CoordAxis_Tags_Header", resourceCulture);

    public static string Settings_CoordAxisExcludeTagsLbl => ResourceManager.GetString("Settings_CoordAxisExcludeTagsLbl", resourceCulture);

    public static string Settings_CoordAxisLbl => ResourceManager.GetString("Settings_CoordAxisLbl", resourceCulture);

    public static string Settings_CoordBasePointLbl => ResourceManager.GetString("Settings_CoordBasePointLbl", resourceCulture);

    public static string Settings_CoordGridDistanceLbl => ResourceManager.GetString("Settings_CoordGridDistanceLbl", resourceCulture);

    public static string Settings_Coordinates_StoreCoordinatesMode => ResourceManager.GetString("Settings_Coordinates_StoreCoordinatesMode", resourceCulture);

    public static string Settings_CoordUpdateDefinitinsInCurrentDrawing => ResourceManager.GetString("Settings_CoordUpdateDefinitinsInCurrentDrawing", resourceCulture);

    /// <summary>
    /// Each Settings_FromTo entry below is looked up on its own. How the returned texts are
    /// combined, for example with the text from the Separator key, is left to the caller.
    /// </summary>
    public static string Settings_FromTo_ComponentConnectionValue => ResourceManager.GetString("Settings_FromTo_ComponentConnectionValue", resourceCulture);

    public static string Settings_FromTo_DialogPreferences => ResourceManager.GetString("Settings_FromTo_DialogPreferences", resourceCulture);

    public static string Settings_FromTo_EquipmentConnectionValue => ResourceManager.GetString("Settings_FromTo_EquipmentConnectionValue", resourceCulture);

    public static string Settings_FromTo_IncludeSLGAndSLS => ResourceManager.GetString("Settings_FromTo_IncludeSLGAndSLS", resourceCulture);

    public static string Settings_FromTo_PipeLineGroups => ResourceManager.GetString("Settings_FromTo_PipeLineGroups", resourceCulture);

    public static string Settings_FromTo_PipeLineGroupsFromTagName => ResourceManager.GetString("Settings_FromTo_PipeLineGroupsFromTagName", resourceCulture);

    public static string Settings_FromTo_PipeLineGroupsToTagName => ResourceManager.GetString("Settings_FromTo_PipeLineGroupsToTagName", resourceCulture);

    public static string Settings_FromTo_PipeLineSegments => ResourceManager.GetString("Settings_FromTo_PipeLineSegments", resourceCulture);

    public static string Settings_FromTo_PipeLineSegmentsFromPnPIdName => ResourceManager.GetString("Settings_FromTo_PipeLineSegmentsFromPnPIdName", resourceCulture);

    public static string Settings_FromTo_PipeLineSegmentsFromTagName => ResourceManager.GetString("Settings_FromTo_PipeLineSegmentsFromTagName", resourceCulture);

    public static string Settings_FromTo_PipeLineSegmentsToPnPIdName => ResourceManager.GetString("Settings_FromTo_PipeLineSegmentsToPnPIdName", resourceCulture);

    public static string Settings_FromTo_PipeLineSegmentsToTagName => ResourceManager.GetString("Settings_FromTo_PipeLineSegmentsToTagName", resourceCulture);

    public static string Settings_FromTo_ShowPropertyUpdateDialog => ResourceManager.GetString("Settings_FromTo_ShowPropertyUpdateDialog", resourceCulture);

    public static string Settings_FromTo_ShowPropertyUpdateDialogDefault => ResourceManager.GetString("Settings_FromTo_ShowPropertyUpdateDialogDefault", resourceCulture);

    /// <summary>
    /// This property returns whatever text is stored under the Separator key, or null when the key
    /// is missing everywhere. A caller that joins values with it should expect that null.
    /// </summary>
    public static string Settings_FromTo_Separator => ResourceManager.GetString("Settings_FromTo_Separator", resourceCulture);

    public static string Settings_FromTo_ValueComposition => ResourceManager.GetString("Settings_FromTo_ValueComposition", resourceCulture);

    public static string Settings_FromTo_ValueContent_BothTags => ResourceManager.GetString("Settings_FromTo_ValueContent_BothTags", resourceCulture);

    public static string Settings_FromTo_ValueContent_ComponentTagOnly => ResourceManager.GetString("Settings_FromTo_ValueContent_ComponentTagOnly", resourceCulture);

    public static string Settings_FromTo_ValueContent_EquipmentTagOnly => ResourceManager.GetString("Settings_FromTo_ValueContent_EquipmentTagOnly", resourceCulture);

    public static string Settings_FromTo_ValueContent_LineTagOnly => ResourceManager.GetString("Settings_FromTo_ValueContent_LineTagOnly", resourceCulture);

    public static string Settings_FromTo_ValueContent_NozzleTagOnly => ResourceManager.GetString("Settings_FromTo_ValueContent_NozzleTagOnly", resourceCulture);

    public static string Settings_Miscellaneous => ResourceManager.GetString("Settings_Miscellaneous", resourceCulture);

    public static string Settings_Miscellaneous_IgnoreMoveCommand => ResourceManager.GetString("Settings_Miscellaneous_IgnoreMoveCommand", resourceCulture);

    public static string Settings_NormalDesigner => ResourceManager.GetString("Settings_NormalDesigner", resourceCulture);

    public static string Settings_PipeSpecs_HeaderText => ResourceManager.GetString("Settings_PipeSpecs_HeaderText", resourceCulture);

    public static string Settings_ProjectTopDirectoryBrowserDescription => ResourceManager.GetString("Settings_ProjectTopDirectoryBrowserDescription", resourceCulture);

    public static string Settings_RibbonDesigner => ResourceManager.GetString("Settings_RibbonDesigner", resourceCulture);

    public static string SettingsBtn => ResourceManager.GetString("SettingsBtn", resourceCulture);

    /// <summary>
    /// Content0, Content1 and Main are three independent lookups. Nothing here concatenates or
    /// orders them, so a caller that needs all three must read each property.
    /// </summary>
    public static string SettingsCannotBeCheckedOut_Content0 => ResourceManager.GetString("SettingsCannotBeCheckedOut_Content0", resourceCulture);

    public static string SettingsCannotBeCheckedOut_Content1 => ResourceManager.GetString("SettingsCannotBeCheckedOut_Content1", resourceCulture);

    public static string SettingsCannotBeCheckedOut_Main => ResourceManager.GetString("SettingsCannotBeCheckedOut_Main", resourceCulture);

    public static string SettingsControl_DescriptionColumn => ResourceManager.GetString("SettingsControl_DescriptionColumn", resourceCulture);

    public static string SettingsControl_SelectSheet => ResourceManager.GetString("SettingsControl_SelectSheet", resourceCulture);

    public static string SettingsControl_ValueColumn => ResourceManager.GetString("SettingsControl_ValueColumn", resourceCulture);

    /// <summary>
    /// The line1 entries with the _PET and _PPS suffixes are alternative keys, and no code here
    /// chooses between them. The caller decides which to read, and each one falls back on its own
    /// culture chain.
    /// </summary>
    public static string SettingsDialog_Locked_line0 => ResourceManager.GetString("SettingsDialog_Locked_line0", resourceCulture);

    public static string SettingsDialog_Locked_line1_PET => ResourceManager.GetString("SettingsDialog_Locked_line1_PET", resourceCulture);

    public static string SettingsDialog_Locked_line1_PPS => ResourceManager.GetString("SettingsDialog_Locked_line1_PPS", resourceCulture);

    public static string SettingsDialog_Locked_main => ResourceManager.GetString("SettingsDialog_Locked_main", resourceCulture);

    public static string SettingsDialog_Locked_open => ResourceManager.GetString("SettingsDialog_Locked_open", resourceCulture);

    /// <summary>
    /// The SettingsEditor keys follow the same pattern as the others: exact-name lookup through
    /// resourceCulture, with null when the key is absent at every culture level.
    /// </summary>
    public static string SettingsEditor_AddCategory_NewDefault => ResourceManager.GetString("SettingsEditor_AddCategory_NewDefault", resourceCulture);

    public static string SettingsEditor_AddCategoryBtn_ToolTip => ResourceManager.GetString("SettingsEditor_AddCategoryBtn_ToolTip", resourceCulture);

    public static string SettingsEditor_CatTypeLbl_Text => ResourceManager.GetString("SettingsEditor_CatTypeLbl_Text", resourceCulture);

    public static string SettingsEditor_DeleteCategoryBtn_ToolTip => ResourceManager.GetString("SettingsEditor_DeleteCategoryBtn_ToolTip", resourceCulture);

    public static string SettingsEditor_DocBackupPathLbl_Text => ResourceManager.GetString("SettingsEditor_DocBackupPathLbl_Text", resourceCulture);

    /// <summary>
    /// The NullText entry is returned as ordinary text. The same missing-key behaviour applies to
    /// it, so it can be null as well.
    /// </summary>
    public static string SettingsEditor_DocBackupPathTextEdit_Properties_NullText => ResourceManager.GetString("SettingsEditor_DocBackupPathTextEdit_Properties_NullText", resourceCulture);

    public static string SettingsEditor_DocBackupPathTextEditSelectBtn_Description => ResourceManager.GetString("SettingsEditor_DocBackupPathTextEditSelectBtn_Description", resourceCulture);

    public static string SettingsEditor_DocDetailsChkBox_Properties_Caption => ResourceManager.GetString("SettingsEditor_DocDetailsChkBox_Properties_Caption", resourceCulture);

    public static string SettingsEditor_DocPathLbl_Text => ResourceManager.GetString("SettingsEditor_DocPathLbl_Text", resourceCulture);

    public static string SettingsEditor_DocPathSubfolderUse_Properties_Caption => ResourceManager.GetString("SettingsEditor_DocPathSubfolderUse_Properties_Caption", resourceCulture);

    public static string SettingsEditor_DocPathTextEditSelectBtn_Description => ResourceManager.GetString("SettingsEditor_DocPathTextEditSelectBtn_Description", resourceCulture);

    /// <summary>
    /// The four DocPathTextEditTooltip entries are read one at a time. Any composition of them into
    /// a single tooltip happens after these reads.
    /// </summary>
    public static string SettingsEditor_DocPathTextEditTooltip_AppData => ResourceManager.GetString("SettingsEditor_DocPathTextEditTooltip_AppData", resourceCulture);

    public static string SettingsEditor_DocPathTextEditTooltip_Example => ResourceManager.GetString("SettingsEditor_DocPathTextEditTooltip_Example", resourceCulture);

    public static string SettingsEditor_DocPathTextEditTooltip_Name => ResourceManager.GetString("SettingsEditor_DocPathTextEditTooltip_Name", resourceCulture);

    public static string SettingsEditor_DocPathTextEditTooltip_Path => ResourceManager.GetString("SettingsEditor_DocPathTextEditTooltip_Path", resourceCulture);

    /// <summary>
    /// Like every string property in this class, this one reads the key on each access and returns
    /// null when the key is missing from every culture in the fallback chain.
    /// </summary>
    public static string SettingsEditor_DocPathTextEditTooltip_SharedCatalogFolder => ResourceManager.GetString("SettingsEditor_DocPathTextEditTooltip_SharedCatalogFolder", resourceCulture);
}
