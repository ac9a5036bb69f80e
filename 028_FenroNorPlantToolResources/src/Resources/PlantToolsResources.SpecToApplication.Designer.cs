namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string _Spec_ShowInViewer_MenuItem_Caption {
            get {
                return ResourceManager.GetString("_Spec_ShowInViewer_MenuItem_Caption", resourceCulture);
            }
        }
        
        public static string _Spec_UpdateSettings_MenuItem_Caption {
            get {
                return ResourceManager.GetString("_Spec_UpdateSettings_MenuItem_Caption", resourceCulture);
            }
        }
        
        public static string _UnLockLine_MenuItem_Caption {
            get {
                return ResourceManager.GetString("_UnLockLine_MenuItem_Caption", resourceCulture);
            }
        }
        
        public static string _UnLockLine_MenuItem_Hint {
            get {
                return ResourceManager.GetString("_UnLockLine_MenuItem_Hint", resourceCulture);
            }
        }
        
        public static string _Validate_MenuItem_Caption {
            get {
                return ResourceManager.GetString("_Validate_MenuItem_Caption", resourceCulture);
            }
        }
        
        public static string _Validate_MenuItem_Hint {
            get {
                return ResourceManager.GetString("_Validate_MenuItem_Hint", resourceCulture);
            }
        }
        
        public static string _workHistoryTabPage_Caption {
            get {
                return ResourceManager.GetString("_workHistoryTabPage_Caption", resourceCulture);
            }
        }
        
        public static string AcadException {
            get {
                return ResourceManager.GetString("AcadException", resourceCulture);
            }
        }
        
        public static string AcadProps_DefaultValue_ClassSymbol {
            get {
                return ResourceManager.GetString("AcadProps_DefaultValue_ClassSymbol", resourceCulture);
            }
        }
        
        public static string AcadProps_DefaultValue_None {
            get {
                return ResourceManager.GetString("AcadProps_DefaultValue_None", resourceCulture);
            }
        }
        
        public static string AcceptAllChanges {
            get {
                return ResourceManager.GetString("AcceptAllChanges", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap AcceptAllChangesImg {
            get {
                object obj = ResourceManager.GetObject("AcceptAllChangesImg", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AcceptChange {
            get {
                return ResourceManager.GetString("AcceptChange", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap AcceptChangeImg {
            get {
                object obj = ResourceManager.GetObject("AcceptChangeImg", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AcceptedCharactersForPropertyName {
            get {
                return ResourceManager.GetString("AcceptedCharactersForPropertyName", resourceCulture);
            }
        }
        
        public static string AcObjectProperty {
            get {
                return ResourceManager.GetString("AcObjectProperty", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap ACPRelationshipTypes {
            get {
                object obj = ResourceManager.GetObject("ACPRelationshipTypes", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AcProperty_ColorIndex {
            get {
                return ResourceManager.GetString("AcProperty_ColorIndex", resourceCulture);
            }
        }
        
        public static string AcProperty_ColorRgb {
            get {
                return ResourceManager.GetString("AcProperty_ColorRgb", resourceCulture);
            }
        }
        
        public static string AcProperty_HyperlinkText {
            get {
                return ResourceManager.GetString("AcProperty_HyperlinkText", resourceCulture);
            }
        }
        
        public static string AcProperty_HyperlinkUrl {
            get {
                return ResourceManager.GetString("AcProperty_HyperlinkUrl", resourceCulture);
            }
        }
        
        public static string AcProperty_Layer {
            get {
                return ResourceManager.GetString("AcProperty_Layer", resourceCulture);
            }
        }
        
        public static string AcProperty_Layer_IsFrozen {
            get {
                return ResourceManager.GetString("AcProperty_Layer_IsFrozen", resourceCulture);
            }
        }
        
        public static string AcProperty_Layer_IsHidden {
            get {
                return ResourceManager.GetString("AcProperty_Layer_IsHidden", resourceCulture);
            }
        }
        
        public static string AcProperty_Layer_IsLocked {
            get {
                return ResourceManager.GetString("AcProperty_Layer_IsLocked", resourceCulture);
            }
        }
        
        public static string AcProperty_Layer_IsOff {
            get {
                return ResourceManager.GetString("AcProperty_Layer_IsOff", resourceCulture);
            }
        }
        
        public static string AcProperty_Layer_IsVisible {
            get {
                return ResourceManager.GetString("AcProperty_Layer_IsVisible", resourceCulture);
            }
        }
        
        public static string AcProperty_Linetype {
            get {
                return ResourceManager.GetString("AcProperty_Linetype", resourceCulture);
            }
        }
        
        public static string AcProperty_LineTypeScale {
            get {
                return ResourceManager.GetString("AcProperty_LineTypeScale", resourceCulture);
            }
        }
        
        public static string AcProperty_Lineweight {
            get {
                return ResourceManager.GetString("AcProperty_Lineweight", resourceCulture);
            }
        }
        
        public static string AcProperty_None {
            get {
                return ResourceManager.GetString("AcProperty_None", resourceCulture);
            }
        }
        
        public static string AcProperty_ScaleX {
            get {
                return ResourceManager.GetString("AcProperty_ScaleX", resourceCulture);
            }
        }
        
        public static string AcProperty_ScaleY {
            get {
                return ResourceManager.GetString("AcProperty_ScaleY", resourceCulture);
            }
        }
        
        public static string AcProperty_ScaleZ {
            get {
                return ResourceManager.GetString("AcProperty_ScaleZ", resourceCulture);
            }
        }
        
        public static string AcProperty_SlineType {
            get {
                return ResourceManager.GetString("AcProperty_SlineType", resourceCulture);
            }
        }
        
        public static string AcProperty_Transparency {
            get {
                return ResourceManager.GetString("AcProperty_Transparency", resourceCulture);
            }
        }
        
        public static string Acq_checkNozzleDialogCloseButton {
            get {
                return ResourceManager.GetString("Acq_checkNozzleDialogCloseButton", resourceCulture);
            }
        }
        
        public static string Acq_checkNozzleDialogDescriptionHeader {
            get {
                return ResourceManager.GetString("Acq_checkNozzleDialogDescriptionHeader", resourceCulture);
            }
        }
        
        public static string Acq_checkNozzleDialogNozzleSizeHeader {
            get {
                return ResourceManager.GetString("Acq_checkNozzleDialogNozzleSizeHeader", resourceCulture);
            }
        }
        
        public static string Acq_checkNozzleDialogPipeSizeHeader {
            get {
                return ResourceManager.GetString("Acq_checkNozzleDialogPipeSizeHeader", resourceCulture);
            }
        }
        
        public static string Acq_checkNozzleDialogTitle {
            get {
                return ResourceManager.GetString("Acq_checkNozzleDialogTitle", resourceCulture);
            }
        }
        
        public static string Acq_ClassNameColumn_DisplayName {
            get {
                return ResourceManager.GetString("Acq_ClassNameColumn_DisplayName", resourceCulture);
            }
        }
        
        public static string Acq_DialogTitle {
            get {
                return ResourceManager.GetString("Acq_DialogTitle", resourceCulture);
            }
        }
        
        public static string Acq_ErrorDescriptionColumn_DisplayName {
            get {
                return ResourceManager.GetString("Acq_ErrorDescriptionColumn_DisplayName", resourceCulture);
            }
        }
        
        public static string Acq_RowIdColumn_DisplayName {
            get {
                return ResourceManager.GetString("Acq_RowIdColumn_DisplayName", resourceCulture);
            }
        }
        
        public static string Acq_UpdatingAcqInDwg {
            get {
                return ResourceManager.GetString("Acq_UpdatingAcqInDwg", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap AcqAcquire {
            get {
                object obj = ResourceManager.GetObject("AcqAcquire", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AcqAcquireBmp {
            get {
                object obj = ResourceManager.GetObject("AcqAcquireBmp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AcqAcquireDisabledBmp {
            get {
                object obj = ResourceManager.GetObject("AcqAcquireDisabledBmp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AcqMenu_Acquire {
            get {
                return ResourceManager.GetString("AcqMenu_Acquire", resourceCulture);
            }
        }
        
        public static string AcqMenu_Override {
            get {
                return ResourceManager.GetString("AcqMenu_Override", resourceCulture);
            }
        }
        
        public static string AcqMode_Acquire {
            get {
                return ResourceManager.GetString("AcqMode_Acquire", resourceCulture);
            }
        }
        
        public static string AcqMode_Override {
            get {
                return ResourceManager.GetString("AcqMode_Override", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap AcqOverride {
            get {
                object obj = ResourceManager.GetObject("AcqOverride", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AcqOverrideBmp {
            get {
                object obj = ResourceManager.GetObject("AcqOverrideBmp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AcqOverrideDisabledBmp {
            get {
                object obj = ResourceManager.GetObject("AcqOverrideDisabledBmp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Acquired {
            get {
                return ResourceManager.GetString("Acquired", resourceCulture);
            }
        }
        
        public static string AcquiredLicenses {
            get {
                return ResourceManager.GetString("AcquiredLicenses", resourceCulture);
            }
        }
        
        public static string AcquireMode {
            get {
                return ResourceManager.GetString("AcquireMode", resourceCulture);
            }
        }
        
        public static string AcquireModeFormat {
            get {
                return ResourceManager.GetString("AcquireModeFormat", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap AcquiringMode_Icon_16x16 {
            get {
                object obj = ResourceManager.GetObject("AcquiringMode_Icon_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AcquisitionPropertyImage {
            get {
                object obj = ResourceManager.GetObject("AcquisitionPropertyImage", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AcqVariousBmp {
            get {
                object obj = ResourceManager.GetObject("AcqVariousBmp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AcqVariousDisabledBmp {
            get {
                object obj = ResourceManager.GetObject("AcqVariousDisabledBmp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ActivateBtn {
            get {
                return ResourceManager.GetString("ActivateBtn", resourceCulture);
            }
        }
        
        public static string ActivateMenuText {
            get {
                return ResourceManager.GetString("ActivateMenuText", resourceCulture);
            }
        }
        
        public static string ActivateVersionsSlashRevisions {
            get {
                return ResourceManager.GetString("ActivateVersionsSlashRevisions", resourceCulture);
            }
        }
        
        public static string Activation {
            get {
                return ResourceManager.GetString("Activation", resourceCulture);
            }
        }
        
        public static string ActiveNode {
            get {
                return ResourceManager.GetString("ActiveNode", resourceCulture);
            }
        }
        
        public static string ActualValueText {
            get {
                return ResourceManager.GetString("ActualValueText", resourceCulture);
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string AddAllProjectsText {
            get {
                return ResourceManager.GetString("AddAllProjectsText", resourceCulture);
            }
        }
        
        public static string AddCollaborationProjectText {
            get {
                return ResourceManager.GetString("AddCollaborationProjectText", resourceCulture);
            }
        }
        
        public static string AddVaultProjectText {
            get {
                return ResourceManager.GetString("AddVaultProjectText", resourceCulture);
            }
        }
        
        public static string AddCustomObjectFromToolPalette {
            get {
                return ResourceManager.GetString("AddCustomObjectFromToolPalette", resourceCulture);
            }
        }
        
        public static string AddDataSource {
            get {
                return ResourceManager.GetString("AddDataSource", resourceCulture);
            }
        }
        
        public static string AddedObjects {
            get {
                return ResourceManager.GetString("AddedObjects", resourceCulture);
            }
        }
        
        public static string AddFolderLink {
            get {
                return ResourceManager.GetString("AddFolderLink", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap AddGNPOBmp {
            get {
                object obj = ResourceManager.GetObject("AddGNPOBmp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AddGroup {
            get {
                return ResourceManager.GetString("AddGroup", resourceCulture);
            }
        }
        
        public static string AddGroupForm_Text {
            get {
                return ResourceManager.GetString("AddGroupForm_Text", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap AddImage12x12 {
            get {
                object obj = ResourceManager.GetObject("AddImage12x12", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AddImage16x16 {
            get {
                object obj = ResourceManager.GetObject("AddImage16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AdditionalProperties {
            get {
                return ResourceManager.GetString("AdditionalProperties", resourceCulture);
            }
        }
        
        public static string AdditionalSettings {
            get {
                return ResourceManager.GetString("AdditionalSettings", resourceCulture);
            }
        }
        
        public static string AdditionalTagFormats {
            get {
                return ResourceManager.GetString("AdditionalTagFormats", resourceCulture);
            }
        }
        
        public static string AddLevel {
            get {
                return ResourceManager.GetString("AddLevel", resourceCulture);
            }
        }
        
        public static string AddMissingAnnotationsText {
            get {
                return ResourceManager.GetString("AddMissingAnnotationsText", resourceCulture);
            }
        }
        
        public static string AddMissingClassesText {
            get {
                return ResourceManager.GetString("AddMissingClassesText", resourceCulture);
            }
        }
        
        public static string AddMissingDwgHistStatusText {
            get {
                return ResourceManager.GetString("AddMissingDwgHistStatusText", resourceCulture);
            }
        }
        
        public static string AddMissingDwgPropCategsText {
            get {
                return ResourceManager.GetString("AddMissingDwgPropCategsText", resourceCulture);
            }
        }
        
        public static string AddMissingExpImpText {
            get {
                return ResourceManager.GetString("AddMissingExpImpText", resourceCulture);
            }
        }
        
        public static string AddMissingFileFormats {
            get {
                return ResourceManager.GetString("AddMissingFileFormats", resourceCulture);
            }
        }
        
        public static string AddMissingFoldersText {
            get {
                return ResourceManager.GetString("AddMissingFoldersText", resourceCulture);
            }
        }
        
        public static string AddMissingJointSettingsText {
            get {
                return ResourceManager.GetString("AddMissingJointSettingsText", resourceCulture);
            }
        }
        
        public static string AddMissingListsValuesText {
            get {
                return ResourceManager.GetString("AddMissingListsValuesText", resourceCulture);
            }
        }
        
        public static string AddMissingProjectPropCategsText {
            get {
                return ResourceManager.GetString("AddMissingProjectPropCategsText", resourceCulture);
            }
        }
        
        public static string AddMissingPropertiesText {
            get {
                return ResourceManager.GetString("AddMissingPropertiesText", resourceCulture);
            }
        }
        
        public static string AddMissingReportsText {
            get {
                return ResourceManager.GetString("AddMissingReportsText", resourceCulture);
            }
        }
        
        public static string AddMissingSchemesText {
            get {
                return ResourceManager.GetString("AddMissingSchemesText", resourceCulture);
            }
        }
        
        public static string AddMissingSpecSheetsText {
            get {
                return ResourceManager.GetString("AddMissingSpecSheetsText", resourceCulture);
            }
        }
        
        public static string AddMissingSymbolLinesText {
            get {
                return ResourceManager.GetString("AddMissingSymbolLinesText", resourceCulture);
            }
        }
        
        public static string AddMissingTagsText {
            get {
                return ResourceManager.GetString("AddMissingTagsText", resourceCulture);
            }
        }
        
        public static string AddMissingViewsText {
            get {
                return ResourceManager.GetString("AddMissingViewsText", resourceCulture);
            }
        }
        
        public static string AddNewCustomObject {
            get {
                return ResourceManager.GetString("AddNewCustomObject", resourceCulture);
            }
        }
        
        public static string AddNewCustomObject_Command {
            get {
                return ResourceManager.GetString("AddNewCustomObject_Command", resourceCulture);
            }
        }
        
        public static string AddNewCustomObject_Hyperlink {
            get {
                return ResourceManager.GetString("AddNewCustomObject_Hyperlink", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap AddNGNPOBmp {
            get {
                object obj = ResourceManager.GetObject("AddNGNPOBmp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AddNPOBtn {
            get {
                return ResourceManager.GetString("AddNPOBtn", resourceCulture);
            }
        }
        
        public static string AddNPOForm_Add {
            get {
                return ResourceManager.GetString("AddNPOForm_Add", resourceCulture);
            }
        }
        
        public static string AddNPOForm_AddAndClose {
            get {
                return ResourceManager.GetString("AddNPOForm_AddAndClose", resourceCulture);
            }
        }
        
        public static string AddNPOForm_Count {
            get {
                return ResourceManager.GetString("AddNPOForm_Count", resourceCulture);
            }
        }
        
        public static string AddNPOForm_JumpToNewlyCreatedObjects {
            get {
                return ResourceManager.GetString("AddNPOForm_JumpToNewlyCreatedObjects", resourceCulture);
            }
        }
        
        public static string AddNPOForm_Owner {
            get {
                return ResourceManager.GetString("AddNPOForm_Owner", resourceCulture);
            }
        }
        
        public static string AddNPOForm_SelectClass {
            get {
                return ResourceManager.GetString("AddNPOForm_SelectClass", resourceCulture);
            }
        }
        
        public static string AddNPOForm_Title_G {
            get {
                return ResourceManager.GetString("AddNPOForm_Title_G", resourceCulture);
            }
        }
        
        public static string AddNPOForm_Title_NG {
            get {
                return ResourceManager.GetString("AddNPOForm_Title_NG", resourceCulture);
            }
        }
        
        public static string AddProject {
            get {
                return ResourceManager.GetString("AddProject", resourceCulture);
            }
        }
        
        public static string AddProjectText {
            get {
                return ResourceManager.GetString("AddProjectText", resourceCulture);
            }
        }
        
        public static string AddRecentlyUsedProjectText {
            get {
                return ResourceManager.GetString("AddRecentlyUsedProjectText", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap AddTabs {
            get {
                object obj = ResourceManager.GetObject("AddTabs", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AFCannotCheckOutDialog_Content0Line1 {
            get {
                return ResourceManager.GetString("AFCannotCheckOutDialog_Content0Line1", resourceCulture);
            }
        }
        
        public static string AFCannotCheckOutDialog_Content0Line2 {
            get {
                return ResourceManager.GetString("AFCannotCheckOutDialog_Content0Line2", resourceCulture);
            }
        }
        
        public static string AFCannotCheckOutDialog_Content1Line0 {
            get {
                return ResourceManager.GetString("AFCannotCheckOutDialog_Content1Line0", resourceCulture);
            }
        }
        
        public static string AFCannotCheckOutDialog_Content1Line1 {
            get {
                return ResourceManager.GetString("AFCannotCheckOutDialog_Content1Line1", resourceCulture);
            }
        }
        
        public static string AFCannotCheckOutDialog_Retry {
            get {
                return ResourceManager.GetString("AFCannotCheckOutDialog_Retry", resourceCulture);
            }
        }
        
        public static string AFNotCheckedOut {
            get {
                return ResourceManager.GetString("AFNotCheckedOut", resourceCulture);
            }
        }
        
        public static string AFTaskList_NotRun {
            get {
                return ResourceManager.GetString("AFTaskList_NotRun", resourceCulture);
            }
        }
        
        public static string AFTaskList_Run {
            get {
                return ResourceManager.GetString("AFTaskList_Run", resourceCulture);
            }
        }
        
        public static string Alias {
            get {
                return ResourceManager.GetString("Alias", resourceCulture);
            }
        }
        
        public static string AliasNameUsedInClassOrDerivedClasses {
            get {
                return ResourceManager.GetString("AliasNameUsedInClassOrDerivedClasses", resourceCulture);
            }
        }
        
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        public static string AllEntitiesText {
            get {
                return ResourceManager.GetString("AllEntitiesText", resourceCulture);
            }
        }
        
        public static string AllFieldsUsedInReportQuery {
            get {
                return ResourceManager.GetString("AllFieldsUsedInReportQuery", resourceCulture);
            }
        }
        
        public static string AllFiles {
            get {
                return ResourceManager.GetString("AllFiles", resourceCulture);
            }
        }
        
        public static string AllImageFiles {
            get {
                return ResourceManager.GetString("AllImageFiles", resourceCulture);
            }
        }
        
        public static string AllowSQLScriptsInReports {
            get {
                return ResourceManager.GetString("AllowSQLScriptsInReports", resourceCulture);
            }
        }
        
        public static string AllowUpdateLoops {
            get {
                return ResourceManager.GetString("AllowUpdateLoops", resourceCulture);
            }
        }
        
        public static string AllToolMenu {
            get {
                return ResourceManager.GetString("AllToolMenu", resourceCulture);
            }
        }
        
        public static string Alphabetical {
            get {
                return ResourceManager.GetString("Alphabetical", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap Animation {
            get {
                object obj = ResourceManager.GetObject("Animation", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AnnotationAutoInsertOptionsText {
            get {
                return ResourceManager.GetString("AnnotationAutoInsertOptionsText", resourceCulture);
            }
        }
        
        public static string AnnotationInUse {
            get {
                return ResourceManager.GetString("AnnotationInUse", resourceCulture);
            }
        }
        
        public static string AnnotationNotAvailableInTarget {
            get {
                return ResourceManager.GetString("AnnotationNotAvailableInTarget", resourceCulture);
            }
        }
        
        public static string AnnotationsText {
            get {
                return ResourceManager.GetString("AnnotationsText", resourceCulture);
            }
        }
        
        public static string AnnotationStyleNameText {
            get {
                return ResourceManager.GetString("AnnotationStyleNameText", resourceCulture);
            }
        }
        
        public static string AnnotationText {
            get {
                return ResourceManager.GetString("AnnotationText", resourceCulture);
            }
        }
        
        public static string ApparentConnectionText {
            get {
                return ResourceManager.GetString("ApparentConnectionText", resourceCulture);
            }
        }
        
        public static string Application {
            get {
                return ResourceManager.GetString("Application", resourceCulture);
            }
        }
        
        public static string ApplicationALM_MinVersion {
            get {
                return ResourceManager.GetString("ApplicationALM_MinVersion", resourceCulture);
            }
        }
        
        public static string ApplicationALM_Name {
            get {
                return ResourceManager.GetString("ApplicationALM_Name", resourceCulture);
            }
        }
        
        public static string ApplicationALS_Name {
            get {
                return ResourceManager.GetString("ApplicationALS_Name", resourceCulture);
            }
        }
        
        public static string ApplicationDescription {
            get {
                return ResourceManager.GetString("ApplicationDescription", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon ApplicationIconALM {
            get {
                object obj = ResourceManager.GetObject("ApplicationIconALM", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ApplicationIconLM {
            get {
                object obj = ResourceManager.GetObject("ApplicationIconLM", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ApplicationIconMT {
            get {
                object obj = ResourceManager.GetObject("ApplicationIconMT", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ApplicationIconPB {
            get {
                object obj = ResourceManager.GetObject("ApplicationIconPB", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ApplicationIconPC {
            get {
                object obj = ResourceManager.GetObject("ApplicationIconPC", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ApplicationIconPCC {
            get {
                object obj = ResourceManager.GetObject("ApplicationIconPCC", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ApplicationIconPCD {
            get {
                object obj = ResourceManager.GetObject("ApplicationIconPCD", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ApplicationIconPDM {
            get {
                object obj = ResourceManager.GetObject("ApplicationIconPDM", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ApplicationIconPET {
            get {
                object obj = ResourceManager.GetObject("ApplicationIconPET", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ApplicationIconPL {
            get {
                object obj = ResourceManager.GetObject("ApplicationIconPL", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ApplicationIconPR {
            get {
                object obj = ResourceManager.GetObject("ApplicationIconPR", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ApplicationIconPS {
            get {
                object obj = ResourceManager.GetObject("ApplicationIconPS", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon ApplicationIconPSD {
            get {
                object obj = ResourceManager.GetObject("ApplicationIconPSD", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static string ApplicationLM_About {
            get {
                return ResourceManager.GetString("ApplicationLM_About", resourceCulture);
            }
        }
        
        public static string ApplicationLM_Description {
            get {
                return ResourceManager.GetString("ApplicationLM_Description", resourceCulture);
            }
        }
        
        public static string ApplicationLM_Name {
            get {
                return ResourceManager.GetString("ApplicationLM_Name", resourceCulture);
            }
        }
        
        public static string ApplicationMT_Description {
            get {
                return ResourceManager.GetString("ApplicationMT_Description", resourceCulture);
            }
        }
        
        public static string ApplicationMT_Name {
            get {
                return ResourceManager.GetString("ApplicationMT_Name", resourceCulture);
            }
        }
        
        public static string ApplicationName {
            get {
                return ResourceManager.GetString("ApplicationName", resourceCulture);
            }
        }
        
        public static string ApplicationPB_MinVersion {
            get {
                return ResourceManager.GetString("ApplicationPB_MinVersion", resourceCulture);
            }
        }
        
        public static string ApplicationPB_Name {
            get {
                return ResourceManager.GetString("ApplicationPB_Name", resourceCulture);
            }
        }
        
        public static string ApplicationPC_Description {
            get {
                return ResourceManager.GetString("ApplicationPC_Description", resourceCulture);
            }
        }
        
        public static string ApplicationPC_MinVersion {
            get {
                return ResourceManager.GetString("ApplicationPC_MinVersion", resourceCulture);
            }
        }
        
        public static string ApplicationPC_Name {
            get {
                return ResourceManager.GetString("ApplicationPC_Name", resourceCulture);
            }
        }
        
        public static string ApplicationPCD_Description {
            get {
                return ResourceManager.GetString("ApplicationPCD_Description", resourceCulture);
            }
        }
        
        public static string ApplicationPCD_MinVersion {
            get {
                return ResourceManager.GetString("ApplicationPCD_MinVersion", resourceCulture);
            }
        }
        
        public static string ApplicationPCD_Name {
            get {
                return ResourceManager.GetString("ApplicationPCD_Name", resourceCulture);
            }
        }
        
        public static string ApplicationPDM_About {
            get {
                return ResourceManager.GetString("ApplicationPDM_About", resourceCulture);
            }
        }
        
        public static string ApplicationPDM_Description {
            get {
                return ResourceManager.GetString("ApplicationPDM_Description", resourceCulture);
            }
        }
        
        public static string ApplicationPDM_MinVersion {
            get {
                return ResourceManager.GetString("ApplicationPDM_MinVersion", resourceCulture);
            }
        }
        
        public static string ApplicationPDM_Name {
            get {
                return ResourceManager.GetString("ApplicationPDM_Name", resourceCulture);
            }
        }
        
        public static string ApplicationPDM_Plg_About {
            get {
                return ResourceManager.GetString("ApplicationPDM_Plg_About", resourceCulture);
            }
        }
        
        public static string ApplicationPDM_Plg_Name {
            get {
                return ResourceManager.GetString("ApplicationPDM_Plg_Name", resourceCulture);
            }
        }
        
        public static string ApplicationPET_About {
            get {
                return ResourceManager.GetString("ApplicationPET_About", resourceCulture);
            }
        }
        
        public static string ApplicationPET_Description {
            get {
                return ResourceManager.GetString("ApplicationPET_Description", resourceCulture);
            }
        }
        
        public static string ApplicationPET_MinVersion {
            get {
                return ResourceManager.GetString("ApplicationPET_MinVersion", resourceCulture);
            }
        }
        
        public static string ApplicationPET_Name {
            get {
                return ResourceManager.GetString("ApplicationPET_Name", resourceCulture);
            }
        }
        
        public static string ApplicationPL_About {
            get {
                return ResourceManager.GetString("ApplicationPL_About", resourceCulture);
            }
        }
        
        public static string ApplicationPL_Description {
            get {
                return ResourceManager.GetString("ApplicationPL_Description", resourceCulture);
            }
        }
        
        public static string ApplicationPL_MinVersion {
            get {
                return ResourceManager.GetString("ApplicationPL_MinVersion", resourceCulture);
            }
        }
        
        public static string ApplicationPL_Name {
            get {
                return ResourceManager.GetString("ApplicationPL_Name", resourceCulture);
            }
        }
        
        public static string ApplicationPR_About {
            get {
                return ResourceManager.GetString("ApplicationPR_About", resourceCulture);
            }
        }
        
        public static string ApplicationPR_Description {
            get {
                return ResourceManager.GetString("ApplicationPR_Description", resourceCulture);
            }
        }
        
        public static string ApplicationPR_MinVersion {
            get {
                return ResourceManager.GetString("ApplicationPR_MinVersion", resourceCulture);
            }
        }
        
        public static string ApplicationPR_Name {
            get {
                return ResourceManager.GetString("ApplicationPR_Name", resourceCulture);
            }
        }
        
        public static string ApplicationPS_About {
            get {
                return ResourceManager.GetString("ApplicationPS_About", resourceCulture);
            }
        }
        
        public static string ApplicationPS_Description {
            get {
                return ResourceManager.GetString("ApplicationPS_Description", resourceCulture);
            }
        }
        
        public static string ApplicationPS_MinVersion {
            get {
                return ResourceManager.GetString("ApplicationPS_MinVersion", resourceCulture);
            }
        }
        
        public static string ApplicationPS_Name {
            get {
                return ResourceManager.GetString("ApplicationPS_Name", resourceCulture);
            }
        }
        
        public static string ApplicationPSD_About {
            get {
                return ResourceManager.GetString("ApplicationPSD_About", resourceCulture);
            }
        }
        
        public static string ApplicationPSD_Description {
            get {
                return ResourceManager.GetString("ApplicationPSD_Description", resourceCulture);
            }
        }
        
        public static string ApplicationPSD_MinVersion {
            get {
                return ResourceManager.GetString("ApplicationPSD_MinVersion", resourceCulture);
            }
        }
    }
}
