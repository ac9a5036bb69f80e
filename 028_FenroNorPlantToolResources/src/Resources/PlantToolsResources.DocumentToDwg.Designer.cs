namespace FenroNor.PlantToolResources.Resources {
    
    
    public partial class PlantToolsResources {
        
        public static string DocumentLinking_Remove_Task_RemoveFolder_Desc {
            get {
                return ResourceManager.GetString("DocumentLinking_Remove_Task_RemoveFolder_Desc", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Remove_Task_RemoveHyperlink_Desc {
            get {
                return ResourceManager.GetString("DocumentLinking_Remove_Task_RemoveHyperlink_Desc", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Remove_Task_RemoveReference_Desc {
            get {
                return ResourceManager.GetString("DocumentLinking_Remove_Task_RemoveReference_Desc", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Remove_Task_Unlink_Desc {
            get {
                return ResourceManager.GetString("DocumentLinking_Remove_Task_Unlink_Desc", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Remove_Task_Unlink_Header {
            get {
                return ResourceManager.GetString("DocumentLinking_Remove_Task_Unlink_Header", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Remove_TaskContent {
            get {
                return ResourceManager.GetString("DocumentLinking_Remove_TaskContent", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Remove_TaskContentMultiple {
            get {
                return ResourceManager.GetString("DocumentLinking_Remove_TaskContentMultiple", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Rename_Exists {
            get {
                return ResourceManager.GetString("DocumentLinking_Rename_Exists", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Rename_Failed {
            get {
                return ResourceManager.GetString("DocumentLinking_Rename_Failed", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Rename_InvalidName {
            get {
                return ResourceManager.GetString("DocumentLinking_Rename_InvalidName", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Report_Column_Folder {
            get {
                return ResourceManager.GetString("DocumentLinking_Report_Column_Folder", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Report_Column_InProject {
            get {
                return ResourceManager.GetString("DocumentLinking_Report_Column_InProject", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Report_Column_LinkedAt {
            get {
                return ResourceManager.GetString("DocumentLinking_Report_Column_LinkedAt", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Report_Column_LinkedBy {
            get {
                return ResourceManager.GetString("DocumentLinking_Report_Column_LinkedBy", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Report_Column_OwnerDrawing {
            get {
                return ResourceManager.GetString("DocumentLinking_Report_Column_OwnerDrawing", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Report_Column_OwnerType {
            get {
                return ResourceManager.GetString("DocumentLinking_Report_Column_OwnerType", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Report_Owner_Drawing {
            get {
                return ResourceManager.GetString("DocumentLinking_Report_Owner_Drawing", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Report_Owner_DrawingFolder {
            get {
                return ResourceManager.GetString("DocumentLinking_Report_Owner_DrawingFolder", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Report_Owner_Object {
            get {
                return ResourceManager.GetString("DocumentLinking_Report_Owner_Object", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Report_Owner_Project {
            get {
                return ResourceManager.GetString("DocumentLinking_Report_Owner_Project", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Report_Owner_RelatedFiles {
            get {
                return ResourceManager.GetString("DocumentLinking_Report_Owner_RelatedFiles", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Report_QueryType {
            get {
                return ResourceManager.GetString("DocumentLinking_Report_QueryType", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Report_Type_Document {
            get {
                return ResourceManager.GetString("DocumentLinking_Report_Type_Document", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Report_Type_Hyperlink {
            get {
                return ResourceManager.GetString("DocumentLinking_Report_Type_Hyperlink", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_AddDocumentsMode_Copy {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_AddDocumentsMode_Copy", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_AddDocumentsMode_Reference {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_AddDocumentsMode_Reference", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_AutoLinkReports {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_AutoLinkReports", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_CollisionAction_CopyOnlyNewFiles {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_CollisionAction_CopyOnlyNewFiles", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_CollisionAction_CreateLinks {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_CollisionAction_CreateLinks", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_CollisionAction_DoNotCopy {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_CollisionAction_DoNotCopy", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_CollisionAction_OverrideExisting {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_CollisionAction_OverrideExisting", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_CollisionAction_RenameNewFiles {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_CollisionAction_RenameNewFiles", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_DocumentLocation_Label {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_DocumentLocation_Label", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_DocumentLocation_ToolTip {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_DocumentLocation_ToolTip", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_DoNotAskAddDocumentsMode {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_DoNotAskAddDocumentsMode", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_DoNotAskCollisionAction {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_DoNotAskCollisionAction", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_DoNotShowTabInP3D {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_DoNotShowTabInP3D", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_DoNotShowTabInPDM {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_DoNotShowTabInPDM", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_DoNotShowTabInPR {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_DoNotShowTabInPR", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_Error_Empty {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_Error_Empty", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_FeatureDeactivated {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_FeatureDeactivated", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_FeatureDeactivated_ToolTip {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_FeatureDeactivated_ToolTip", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_Project_Group {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_Project_Group", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_RefreshVersionsOnTabSelect {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_RefreshVersionsOnTabSelect", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_ScanForOrphansOnOpen {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_ScanForOrphansOnOpen", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_TabName_Label {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_TabName_Label", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Setup_User_Group {
            get {
                return ResourceManager.GetString("DocumentLinking_Setup_User_Group", resourceCulture);
            }
        }
        
        public static string DocumentLinking_Store_LockedRetry {
            get {
                return ResourceManager.GetString("DocumentLinking_Store_LockedRetry", resourceCulture);
            }
        }
        
        public static string DoNotShowAgainUpdateSymbolsPathInfo_Content {
            get {
                return ResourceManager.GetString("DoNotShowAgainUpdateSymbolsPathInfo_Content", resourceCulture);
            }
        }
        
        public static string DoNotShowAgainUpdateSymbolsPathInfo_Instruction {
            get {
                return ResourceManager.GetString("DoNotShowAgainUpdateSymbolsPathInfo_Instruction", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap DownArrow {
            get {
                object obj = ResourceManager.GetObject("DownArrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DownArrowDisabled {
            get {
                object obj = ResourceManager.GetObject("DownArrowDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DownImage {
            get {
                object obj = ResourceManager.GetObject("DownImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DownImage16x16 {
            get {
                object obj = ResourceManager.GetObject("DownImage16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DownLightTheme {
            get {
                object obj = ResourceManager.GetObject("DownLightTheme", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Download_16x16 {
            get {
                object obj = ResourceManager.GetObject("Download_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Download_Progress_Downloaded {
            get {
                return ResourceManager.GetString("Download_Progress_Downloaded", resourceCulture);
            }
        }
        
        public static string Download_Progress_Downloading {
            get {
                return ResourceManager.GetString("Download_Progress_Downloading", resourceCulture);
            }
        }
        
        public static string Download_Progress_Header {
            get {
                return ResourceManager.GetString("Download_Progress_Header", resourceCulture);
            }
        }
        
        public static string Download_Progress_Header_Single {
            get {
                return ResourceManager.GetString("Download_Progress_Header_Single", resourceCulture);
            }
        }
        
        public static string DownloadCanceled {
            get {
                return ResourceManager.GetString("DownloadCanceled", resourceCulture);
            }
        }
        
        public static string DownloadCompletedLongMsg {
            get {
                return ResourceManager.GetString("DownloadCompletedLongMsg", resourceCulture);
            }
        }
        
        public static string DownloadCompletedShortMsg {
            get {
                return ResourceManager.GetString("DownloadCompletedShortMsg", resourceCulture);
            }
        }
        
        public static string DownloadError {
            get {
                return ResourceManager.GetString("DownloadError", resourceCulture);
            }
        }
        
        public static string DownloadErrorCode {
            get {
                return ResourceManager.GetString("DownloadErrorCode", resourceCulture);
            }
        }
        
        public static string DownloadErrorWithDetails {
            get {
                return ResourceManager.GetString("DownloadErrorWithDetails", resourceCulture);
            }
        }
        
        public static string DownloadingProgress {
            get {
                return ResourceManager.GetString("DownloadingProgress", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap DownloadUpdate_32 {
            get {
                object obj = ResourceManager.GetObject("DownloadUpdate_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DownloadUpdate_Required_16 {
            get {
                object obj = ResourceManager.GetObject("DownloadUpdate_Required_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DownloadUpdate_Required_32 {
            get {
                object obj = ResourceManager.GetObject("DownloadUpdate_Required_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DownloadUpdates_16 {
            get {
                object obj = ResourceManager.GetObject("DownloadUpdates_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Icon Drawing {
            get {
                object obj = ResourceManager.GetObject("Drawing", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string Drawing_Select_Filter {
            get {
                return ResourceManager.GetString("Drawing_Select_Filter", resourceCulture);
            }
        }
        
        public static string DrawingAndProject {
            get {
                return ResourceManager.GetString("DrawingAndProject", resourceCulture);
            }
        }
        
        public static string DrawingAndProject2 {
            get {
                return ResourceManager.GetString("DrawingAndProject2", resourceCulture);
            }
        }
        
        public static string DrawingCategAndPropText {
            get {
                return ResourceManager.GetString("DrawingCategAndPropText", resourceCulture);
            }
        }
        
        public static string DrawingCategsProps_Property {
            get {
                return ResourceManager.GetString("DrawingCategsProps_Property", resourceCulture);
            }
        }
        
        public static string DrawingData {
            get {
                return ResourceManager.GetString("DrawingData", resourceCulture);
            }
        }
        
        public static string DrawingDataAreaView {
            get {
                return ResourceManager.GetString("DrawingDataAreaView", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap DrawingDataImage {
            get {
                object obj = ResourceManager.GetObject("DrawingDataImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DrawingHistoryStatusText {
            get {
                return ResourceManager.GetString("DrawingHistoryStatusText", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon DrawingIcon {
            get {
                object obj = ResourceManager.GetObject("DrawingIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string DrawingIsCheckedOut_Content {
            get {
                return ResourceManager.GetString("DrawingIsCheckedOut_Content", resourceCulture);
            }
        }
        
        public static string DrawingIsCheckedOut_Instruction {
            get {
                return ResourceManager.GetString("DrawingIsCheckedOut_Instruction", resourceCulture);
            }
        }
        
        public static string DrawingIsNotCheckedOutDialog_Acquisitions_Content0Line0 {
            get {
                return ResourceManager.GetString("DrawingIsNotCheckedOutDialog_Acquisitions_Content0Line0", resourceCulture);
            }
        }
        
        public static string DrawingIsNotCheckedOutDialog_Assemblies_Content0Line0 {
            get {
                return ResourceManager.GetString("DrawingIsNotCheckedOutDialog_Assemblies_Content0Line0", resourceCulture);
            }
        }
        
        public static string DrawingIsNotCheckedOutDialog_Content0Line1 {
            get {
                return ResourceManager.GetString("DrawingIsNotCheckedOutDialog_Content0Line1", resourceCulture);
            }
        }
        
        public static string DrawingIsNotCheckedOutDialog_Content1 {
            get {
                return ResourceManager.GetString("DrawingIsNotCheckedOutDialog_Content1", resourceCulture);
            }
        }
        
        public static string DrawingIsNotCheckedOutDialog_Coordinates_Content0Line0 {
            get {
                return ResourceManager.GetString("DrawingIsNotCheckedOutDialog_Coordinates_Content0Line0", resourceCulture);
            }
        }
        
        public static string DrawingIsNotCheckedOutDialog_FromTo_Content0Line0 {
            get {
                return ResourceManager.GetString("DrawingIsNotCheckedOutDialog_FromTo_Content0Line0", resourceCulture);
            }
        }
        
        public static string DrawingIsNotCheckedOutDialog_LineAnnotations_Content0Line0 {
            get {
                return ResourceManager.GetString("DrawingIsNotCheckedOutDialog_LineAnnotations_Content0Line0", resourceCulture);
            }
        }
        
        public static string DrawingIsNotCheckedOutDialog_Lists_Content0Line0 {
            get {
                return ResourceManager.GetString("DrawingIsNotCheckedOutDialog_Lists_Content0Line0", resourceCulture);
            }
        }
        
        public static string DrawingIsNotCheckedOutDialog_MainInstruction {
            get {
                return ResourceManager.GetString("DrawingIsNotCheckedOutDialog_MainInstruction", resourceCulture);
            }
        }
        
        public static string DrawingIsNotCheckedOutDialog_Tags_Content0Line0 {
            get {
                return ResourceManager.GetString("DrawingIsNotCheckedOutDialog_Tags_Content0Line0", resourceCulture);
            }
        }
        
        public static string DrawingIsReadOnlyDialog_Acquisitions_Content0Line0 {
            get {
                return ResourceManager.GetString("DrawingIsReadOnlyDialog_Acquisitions_Content0Line0", resourceCulture);
            }
        }
        
        public static string DrawingIsReadOnlyDialog_Assemblies_Content0Line0 {
            get {
                return ResourceManager.GetString("DrawingIsReadOnlyDialog_Assemblies_Content0Line0", resourceCulture);
            }
        }
        
        public static string DrawingIsReadOnlyDialog_Content0Line1 {
            get {
                return ResourceManager.GetString("DrawingIsReadOnlyDialog_Content0Line1", resourceCulture);
            }
        }
        
        public static string DrawingIsReadOnlyDialog_Content1 {
            get {
                return ResourceManager.GetString("DrawingIsReadOnlyDialog_Content1", resourceCulture);
            }
        }
        
        public static string DrawingIsReadOnlyDialog_Coordinates_Content0Line0 {
            get {
                return ResourceManager.GetString("DrawingIsReadOnlyDialog_Coordinates_Content0Line0", resourceCulture);
            }
        }
        
        public static string DrawingIsReadOnlyDialog_FromTo_Content0Line0 {
            get {
                return ResourceManager.GetString("DrawingIsReadOnlyDialog_FromTo_Content0Line0", resourceCulture);
            }
        }
        
        public static string DrawingIsReadOnlyDialog_LineAnnotations_Content0Line0 {
            get {
                return ResourceManager.GetString("DrawingIsReadOnlyDialog_LineAnnotations_Content0Line0", resourceCulture);
            }
        }
        
        public static string DrawingIsReadOnlyDialog_Lists_Content0Line0 {
            get {
                return ResourceManager.GetString("DrawingIsReadOnlyDialog_Lists_Content0Line0", resourceCulture);
            }
        }
        
        public static string DrawingIsReadOnlyDialog_MainInstruction {
            get {
                return ResourceManager.GetString("DrawingIsReadOnlyDialog_MainInstruction", resourceCulture);
            }
        }
        
        public static string DrawingIsReadOnlyDialog_Tags_Content0Line0 {
            get {
                return ResourceManager.GetString("DrawingIsReadOnlyDialog_Tags_Content0Line0", resourceCulture);
            }
        }
        
        public static string DrawingPropertiesText {
            get {
                return ResourceManager.GetString("DrawingPropertiesText", resourceCulture);
            }
        }
        
        public static string DrawingRenamed_History {
            get {
                return ResourceManager.GetString("DrawingRenamed_History", resourceCulture);
            }
        }
        
        public static string Drawings {
            get {
                return ResourceManager.GetString("Drawings", resourceCulture);
            }
        }
        
        public static string DrawingSave_FromToUpdate {
            get {
                return ResourceManager.GetString("DrawingSave_FromToUpdate", resourceCulture);
            }
        }
        
        public static string DrawingsCheckIn {
            get {
                return ResourceManager.GetString("DrawingsCheckIn", resourceCulture);
            }
        }
        
        public static string DrawingsLabel {
            get {
                return ResourceManager.GetString("DrawingsLabel", resourceCulture);
            }
        }
        
        public static string DrawingsNotCheckedOutDialog_AcqsInDrawingsNotUpdated {
            get {
                return ResourceManager.GetString("DrawingsNotCheckedOutDialog_AcqsInDrawingsNotUpdated", resourceCulture);
            }
        }
        
        public static string DrawingsNotCheckedOutDialog_LogLocation {
            get {
                return ResourceManager.GetString("DrawingsNotCheckedOutDialog_LogLocation", resourceCulture);
            }
        }
        
        public static string DrawingsNotCheckedOutDialog_OPCPropertiesNotUpdated {
            get {
                return ResourceManager.GetString("DrawingsNotCheckedOutDialog_OPCPropertiesNotUpdated", resourceCulture);
            }
        }
        
        public static string DrawingsNotCheckedOutDialog_TagsInDrawingsNotUpdated {
            get {
                return ResourceManager.GetString("DrawingsNotCheckedOutDialog_TagsInDrawingsNotUpdated", resourceCulture);
            }
        }
        
        public static string DrawingsNotCheckedOutDialog_Title {
            get {
                return ResourceManager.GetString("DrawingsNotCheckedOutDialog_Title", resourceCulture);
            }
        }
        
        public static string DrawingsTreeView_ContextMenu_ButtonFilter_Tooltip {
            get {
                return ResourceManager.GetString("DrawingsTreeView_ContextMenu_ButtonFilter_Tooltip", resourceCulture);
            }
        }
        
        public static string DrawingsTreeView_ContextMenu_CollapseAll {
            get {
                return ResourceManager.GetString("DrawingsTreeView_ContextMenu_CollapseAll", resourceCulture);
            }
        }
        
        public static string DrawingsTreeView_ContextMenu_CollapseNode {
            get {
                return ResourceManager.GetString("DrawingsTreeView_ContextMenu_CollapseNode", resourceCulture);
            }
        }
        
        public static string DrawingsTreeView_ContextMenu_DeSelectAll {
            get {
                return ResourceManager.GetString("DrawingsTreeView_ContextMenu_DeSelectAll", resourceCulture);
            }
        }
        
        public static string DrawingsTreeView_ContextMenu_ExpandAll {
            get {
                return ResourceManager.GetString("DrawingsTreeView_ContextMenu_ExpandAll", resourceCulture);
            }
        }
        
        public static string DrawingsTreeView_ContextMenu_ExpandNode {
            get {
                return ResourceManager.GetString("DrawingsTreeView_ContextMenu_ExpandNode", resourceCulture);
            }
        }
        
        public static string DrawingsTreeView_ContextMenu_Filter {
            get {
                return ResourceManager.GetString("DrawingsTreeView_ContextMenu_Filter", resourceCulture);
            }
        }
        
        public static string DrawingsTreeView_ContextMenu_InvertSelection {
            get {
                return ResourceManager.GetString("DrawingsTreeView_ContextMenu_InvertSelection", resourceCulture);
            }
        }
        
        public static string DrawingsTreeView_ContextMenu_SelectAll {
            get {
                return ResourceManager.GetString("DrawingsTreeView_ContextMenu_SelectAll", resourceCulture);
            }
        }
        
        public static string DrawingsTreeView_ContextMenu_ShowPendingChanges {
            get {
                return ResourceManager.GetString("DrawingsTreeView_ContextMenu_ShowPendingChanges", resourceCulture);
            }
        }
        
        public static string DrawingTitle {
            get {
                return ResourceManager.GetString("DrawingTitle", resourceCulture);
            }
        }
        
        public static string DrawingType {
            get {
                return ResourceManager.GetString("DrawingType", resourceCulture);
            }
        }
        
        public static string DrawingTypes_Warning_Content0 {
            get {
                return ResourceManager.GetString("DrawingTypes_Warning_Content0", resourceCulture);
            }
        }
        
        public static string DrawingTypes_Warning_Content1 {
            get {
                return ResourceManager.GetString("DrawingTypes_Warning_Content1", resourceCulture);
            }
        }
        
        public static string DrawingTypes_Warning_MainInstruction {
            get {
                return ResourceManager.GetString("DrawingTypes_Warning_MainInstruction", resourceCulture);
            }
        }
        
        public static string DrawingTypes_Warning_MultipleType {
            get {
                return ResourceManager.GetString("DrawingTypes_Warning_MultipleType", resourceCulture);
            }
        }
        
        public static string DrawingTypes_Warning_OtherType {
            get {
                return ResourceManager.GetString("DrawingTypes_Warning_OtherType", resourceCulture);
            }
        }
        
        public static string DrawingVersion_2007_Option_Tooltip {
            get {
                return ResourceManager.GetString("DrawingVersion_2007_Option_Tooltip", resourceCulture);
            }
        }
        
        public static string DrawingVersion_2010_Option_Tooltip {
            get {
                return ResourceManager.GetString("DrawingVersion_2010_Option_Tooltip", resourceCulture);
            }
        }
        
        public static string DrawingVersion_2013_Option_Tooltip {
            get {
                return ResourceManager.GetString("DrawingVersion_2013_Option_Tooltip", resourceCulture);
            }
        }
        
        public static string DrawingVersion_2018_Option_Tooltip {
            get {
                return ResourceManager.GetString("DrawingVersion_2018_Option_Tooltip", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon DrawingWithCheckIcon {
            get {
                object obj = ResourceManager.GetObject("DrawingWithCheckIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon DrawingWithErrorIcon {
            get {
                object obj = ResourceManager.GetObject("DrawingWithErrorIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string DuplicateAcapPropMapping {
            get {
                return ResourceManager.GetString("DuplicateAcapPropMapping", resourceCulture);
            }
        }
        
        public static string DuplicateAlias {
            get {
                return ResourceManager.GetString("DuplicateAlias", resourceCulture);
            }
        }
        
        public static string DuplicateClassColumn {
            get {
                return ResourceManager.GetString("DuplicateClassColumn", resourceCulture);
            }
        }
        
        public static string DuplicateClassColumnInMappedFields {
            get {
                return ResourceManager.GetString("DuplicateClassColumnInMappedFields", resourceCulture);
            }
        }
        
        public static string DuplicateExtColumn {
            get {
                return ResourceManager.GetString("DuplicateExtColumn", resourceCulture);
            }
        }
        
        public static string DuplicateExtColumnInExtensionFields {
            get {
                return ResourceManager.GetString("DuplicateExtColumnInExtensionFields", resourceCulture);
            }
        }
        
        public static string DuplicateExtColumnInMappedFields {
            get {
                return ResourceManager.GetString("DuplicateExtColumnInMappedFields", resourceCulture);
            }
        }
        
        public static string DWFOutputSettingsText {
            get {
                return ResourceManager.GetString("DWFOutputSettingsText", resourceCulture);
            }
        }
        
        public static string DwgCatAndPropsLbl {
            get {
                return ResourceManager.GetString("DwgCatAndPropsLbl", resourceCulture);
            }
        }
        
        public static string DwgContext_Open {
            get {
                return ResourceManager.GetString("DwgContext_Open", resourceCulture);
            }
        }
        
        public static string DwgContext_OpenReadOnly {
            get {
                return ResourceManager.GetString("DwgContext_OpenReadOnly", resourceCulture);
            }
        }
        
        public static string DwgCreationTemplate {
            get {
                return ResourceManager.GetString("DwgCreationTemplate", resourceCulture);
            }
        }
        
        public static string DWGDirectoryText {
            get {
                return ResourceManager.GetString("DWGDirectoryText", resourceCulture);
            }
        }
        
        public static string DwgExport_BindError {
            get {
                return ResourceManager.GetString("DwgExport_BindError", resourceCulture);
            }
        }
        
        public static string DWGExport_FinalProblemReport_Line0 {
            get {
                return ResourceManager.GetString("DWGExport_FinalProblemReport_Line0", resourceCulture);
            }
        }
        
        public static string DWGExport_FinalProblemReport_Line1 {
            get {
                return ResourceManager.GetString("DWGExport_FinalProblemReport_Line1", resourceCulture);
            }
        }
        
        public static string DWGExport_purgeOption {
            get {
                return ResourceManager.GetString("DWGExport_purgeOption", resourceCulture);
            }
        }
        
        public static string DWGExport3DTabLbl {
            get {
                return ResourceManager.GetString("DWGExport3DTabLbl", resourceCulture);
            }
        }
        
        public static string DWGExportAllLbl {
            get {
                return ResourceManager.GetString("DWGExportAllLbl", resourceCulture);
            }
        }
        
        public static string DWGExportUI_EnterFilter {
            get {
                return ResourceManager.GetString("DWGExportUI_EnterFilter", resourceCulture);
            }
        }
        
        public static string DWGExportUI_Text {
            get {
                return ResourceManager.GetString("DWGExportUI_Text", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_CreateDescription {
            get {
                return ResourceManager.GetString("DWGNamingDialog_CreateDescription", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_Description {
            get {
                return ResourceManager.GetString("DWGNamingDialog_Description", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_DwgName_Duplicate {
            get {
                return ResourceManager.GetString("DWGNamingDialog_DwgName_Duplicate", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_DwgName_Duplicate_Category {
            get {
                return ResourceManager.GetString("DWGNamingDialog_DwgName_Duplicate_Category", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_DwgName_GroupBox_Text {
            get {
                return ResourceManager.GetString("DWGNamingDialog_DwgName_GroupBox_Text", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_DwgName_New {
            get {
                return ResourceManager.GetString("DWGNamingDialog_DwgName_New", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_DwgName_NotChanged {
            get {
                return ResourceManager.GetString("DWGNamingDialog_DwgName_NotChanged", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_DwgName_Override {
            get {
                return ResourceManager.GetString("DWGNamingDialog_DwgName_Override", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_DwgName_Text {
            get {
                return ResourceManager.GetString("DWGNamingDialog_DwgName_Text", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_DwgName_Validate_Empty {
            get {
                return ResourceManager.GetString("DWGNamingDialog_DwgName_Validate_Empty", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_DwgName_Validate_Invalid {
            get {
                return ResourceManager.GetString("DWGNamingDialog_DwgName_Validate_Invalid", resourceCulture);
            }
        }
        
        public static string DWGNamingDialog_DwgName_Validate_Invalid_OpenEditor {
            get {
                return ResourceManager.GetString("DWGNamingDialog_DwgName_Validate_Invalid_OpenEditor", resourceCulture);
            }
        }
    }
}
