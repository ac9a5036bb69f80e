namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string RevisionInfoControl_m_lbCreateDateTime_Text {
            get {
                return ResourceManager.GetString("RevisionInfoControl_m_lbCreateDateTime_Text", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_m_lbCreateDescription_Text {
            get {
                return ResourceManager.GetString("RevisionInfoControl_m_lbCreateDescription_Text", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_m_lbRevisionInfo_Label_Text {
            get {
                return ResourceManager.GetString("RevisionInfoControl_m_lbRevisionInfo_Label_Text", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_m_lbRevisionNext_Text {
            get {
                return ResourceManager.GetString("RevisionInfoControl_m_lbRevisionNext_Text", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_m_lbRevisionPrev_Text {
            get {
                return ResourceManager.GetString("RevisionInfoControl_m_lbRevisionPrev_Text", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_m_lbVersionNext_Text {
            get {
                return ResourceManager.GetString("RevisionInfoControl_m_lbVersionNext_Text", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_m_lbVersionPrev_Text {
            get {
                return ResourceManager.GetString("RevisionInfoControl_m_lbVersionPrev_Text", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_m_teCreateBy_ErrorText {
            get {
                return ResourceManager.GetString("RevisionInfoControl_m_teCreateBy_ErrorText", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_m_teCreateBy_Properties_NullText {
            get {
                return ResourceManager.GetString("RevisionInfoControl_m_teCreateBy_Properties_NullText", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_m_teCreateDescription_ErrorText {
            get {
                return ResourceManager.GetString("RevisionInfoControl_m_teCreateDescription_ErrorText", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_m_teCreateDescription_Properties_NullText {
            get {
                return ResourceManager.GetString("RevisionInfoControl_m_teCreateDescription_Properties_NullText", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_m_teRevisionNext_Properties_NullText {
            get {
                return ResourceManager.GetString("RevisionInfoControl_m_teRevisionNext_Properties_NullText", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_m_teVersionNext_Properties_NullText {
            get {
                return ResourceManager.GetString("RevisionInfoControl_m_teVersionNext_Properties_NullText", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_NullStr {
            get {
                return ResourceManager.GetString("RevisionInfoControl_NullStr", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_Revision_DuplicateError {
            get {
                return ResourceManager.GetString("RevisionInfoControl_Revision_DuplicateError", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_revisionNullTooltip {
            get {
                return ResourceManager.GetString("RevisionInfoControl_revisionNullTooltip", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_revisionVariousTooltip {
            get {
                return ResourceManager.GetString("RevisionInfoControl_revisionVariousTooltip", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_VariousStr {
            get {
                return ResourceManager.GetString("RevisionInfoControl_VariousStr", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_Version_DuplicateError1 {
            get {
                return ResourceManager.GetString("RevisionInfoControl_Version_DuplicateError1", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_Version_DuplicateError2 {
            get {
                return ResourceManager.GetString("RevisionInfoControl_Version_DuplicateError2", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_versionNullTooltip {
            get {
                return ResourceManager.GetString("RevisionInfoControl_versionNullTooltip", resourceCulture);
            }
        }
        
        public static string RevisionInfoControl_versionVariousTooltip {
            get {
                return ResourceManager.GetString("RevisionInfoControl_versionVariousTooltip", resourceCulture);
            }
        }
        
        public static string RevisionInformation {
            get {
                return ResourceManager.GetString("RevisionInformation", resourceCulture);
            }
        }
        
        public static string Revisions {
            get {
                return ResourceManager.GetString("Revisions", resourceCulture);
            }
        }
        
        public static string RevisionsTable_PTStatus_Removed {
            get {
                return ResourceManager.GetString("RevisionsTable_PTStatus_Removed", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_Description_ChangeDescription {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_Description_ChangeDescription", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_Description_DateTime {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_Description_DateTime", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_Description_Guid {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_Description_Guid", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_Description_ParentGuid {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_Description_ParentGuid", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_Description_PCName {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_Description_PCName", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_Description_PnPDrawingGuid {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_Description_PnPDrawingGuid", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_Description_ProjectType {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_Description_ProjectType", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_Description_PTStatus {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_Description_PTStatus", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_Description_RCFName {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_Description_RCFName", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_Description_UserName {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_Description_UserName", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_Description_VersionNumber {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_Description_VersionNumber", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_Description_VersionType {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_Description_VersionType", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_DisplayName_ChangeDescription {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_DisplayName_ChangeDescription", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_DisplayName_DateTime {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_DisplayName_DateTime", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_DisplayName_Guid {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_DisplayName_Guid", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_DisplayName_ParentGuid {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_DisplayName_ParentGuid", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_DisplayName_PCName {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_DisplayName_PCName", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_DisplayName_PnPDrawingGuid {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_DisplayName_PnPDrawingGuid", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_DisplayName_ProjectType {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_DisplayName_ProjectType", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_DisplayName_PTStatus {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_DisplayName_PTStatus", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_DisplayName_RCFName {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_DisplayName_RCFName", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_DisplayName_UserName {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_DisplayName_UserName", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_DisplayName_VersionNumber {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_DisplayName_VersionNumber", resourceCulture);
            }
        }
        
        public static string RevisionsTableColumns_DisplayName_VersionType {
            get {
                return ResourceManager.GetString("RevisionsTableColumns_DisplayName_VersionType", resourceCulture);
            }
        }
        
        public static string RevisionTable_Area {
            get {
                return ResourceManager.GetString("RevisionTable_Area", resourceCulture);
            }
        }
        
        public static string RevisionTable_ConfigName {
            get {
                return ResourceManager.GetString("RevisionTable_ConfigName", resourceCulture);
            }
        }
        
        public static string RevisionTable_ConfigName_Caption {
            get {
                return ResourceManager.GetString("RevisionTable_ConfigName_Caption", resourceCulture);
            }
        }
        
        public static string RevisionTable_ConfigName_Prompt {
            get {
                return ResourceManager.GetString("RevisionTable_ConfigName_Prompt", resourceCulture);
            }
        }
        
        public static string RevisionTable_ConfigName_RemoveContent {
            get {
                return ResourceManager.GetString("RevisionTable_ConfigName_RemoveContent", resourceCulture);
            }
        }
        
        public static string RevisionTable_ConfigName_RemoveTitle {
            get {
                return ResourceManager.GetString("RevisionTable_ConfigName_RemoveTitle", resourceCulture);
            }
        }
        
        public static string RevisionTable_ConfigSelector_Add_ToolTip {
            get {
                return ResourceManager.GetString("RevisionTable_ConfigSelector_Add_ToolTip", resourceCulture);
            }
        }
        
        public static string RevisionTable_ConfigSelector_Copy_ToolTip {
            get {
                return ResourceManager.GetString("RevisionTable_ConfigSelector_Copy_ToolTip", resourceCulture);
            }
        }
        
        public static string RevisionTable_ConfigSelector_Import_ToolTip {
            get {
                return ResourceManager.GetString("RevisionTable_ConfigSelector_Import_ToolTip", resourceCulture);
            }
        }
        
        public static string RevisionTable_ConfigSelector_Remove_One_ToolTip {
            get {
                return ResourceManager.GetString("RevisionTable_ConfigSelector_Remove_One_ToolTip", resourceCulture);
            }
        }
        
        public static string RevisionTable_ConfigSelector_Remove_ToolTip {
            get {
                return ResourceManager.GetString("RevisionTable_ConfigSelector_Remove_ToolTip", resourceCulture);
            }
        }
        
        public static string RevisionTable_ConfigSelector_Rename_ToolTip {
            get {
                return ResourceManager.GetString("RevisionTable_ConfigSelector_Rename_ToolTip", resourceCulture);
            }
        }
        
        public static string RevisionTable_DrawingProperty {
            get {
                return ResourceManager.GetString("RevisionTable_DrawingProperty", resourceCulture);
            }
        }
        
        public static string RevisionTable_FirstRevision {
            get {
                return ResourceManager.GetString("RevisionTable_FirstRevision", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSize {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSize", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSize_Caption {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSize_Caption", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSize_Edit_ToolTip {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSize_Edit_ToolTip", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSize_Height {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSize_Height", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSize_Imperial {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSize_Imperial", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSize_Metric {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSize_Metric", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSize_Name {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSize_Name", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSize_Prompt {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSize_Prompt", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSize_RemoveContent {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSize_RemoveContent", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSize_RemoveExpandedInfo {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSize_RemoveExpandedInfo", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSize_RemoveQuestion {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSize_RemoveQuestion", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSize_RemoveTitle {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSize_RemoveTitle", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSize_Unit {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSize_Unit", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSize_Width {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSize_Width", resourceCulture);
            }
        }
        
        public static string RevisionTable_FrameSizeDefaults {
            get {
                return ResourceManager.GetString("RevisionTable_FrameSizeDefaults", resourceCulture);
            }
        }
        
        public static string RevisionTable_FromBlock {
            get {
                return ResourceManager.GetString("RevisionTable_FromBlock", resourceCulture);
            }
        }
        
        public static string RevisionTable_FromDrawing {
            get {
                return ResourceManager.GetString("RevisionTable_FromDrawing", resourceCulture);
            }
        }
        
        public static string RevisionTable_Gap {
            get {
                return ResourceManager.GetString("RevisionTable_Gap", resourceCulture);
            }
        }
        
        public static string RevisionTable_Header {
            get {
                return ResourceManager.GetString("RevisionTable_Header", resourceCulture);
            }
        }
        
        public static string RevisionTable_Import_FileFilter {
            get {
                return ResourceManager.GetString("RevisionTable_Import_FileFilter", resourceCulture);
            }
        }
        
        public static string RevisionTable_IncludeVersions {
            get {
                return ResourceManager.GetString("RevisionTable_IncludeVersions", resourceCulture);
            }
        }
        
        public static string RevisionTable_RevertOrder {
            get {
                return ResourceManager.GetString("RevisionTable_RevertOrder", resourceCulture);
            }
        }
        
        public static string RevisionTable_Insertion {
            get {
                return ResourceManager.GetString("RevisionTable_Insertion", resourceCulture);
            }
        }
        
        public static string RevisionTable_Mapping_AttributeName {
            get {
                return ResourceManager.GetString("RevisionTable_Mapping_AttributeName", resourceCulture);
            }
        }
        
        public static string RevisionTable_Mapping_PropertyName {
            get {
                return ResourceManager.GetString("RevisionTable_Mapping_PropertyName", resourceCulture);
            }
        }
        
        public static string RevisionTable_MaxHeight {
            get {
                return ResourceManager.GetString("RevisionTable_MaxHeight", resourceCulture);
            }
        }
        
        public static string RevisionTable_MaxLength {
            get {
                return ResourceManager.GetString("RevisionTable_MaxLength", resourceCulture);
            }
        }
        
        public static string RevisionTable_MaxRows {
            get {
                return ResourceManager.GetString("RevisionTable_MaxRows", resourceCulture);
            }
        }
        
        public static string RevisionTable_MinRows {
            get {
                return ResourceManager.GetString("RevisionTable_MinRows", resourceCulture);
            }
        }
        
        public static string RevisionTable_ModelSpace {
            get {
                return ResourceManager.GetString("RevisionTable_ModelSpace", resourceCulture);
            }
        }
        
        public static string RevisionTable_None {
            get {
                return ResourceManager.GetString("RevisionTable_None", resourceCulture);
            }
        }
        
        public static string RevisionTable_Options {
            get {
                return ResourceManager.GetString("RevisionTable_Options", resourceCulture);
            }
        }
        
        public static string RevisionTable_Orientation {
            get {
                return ResourceManager.GetString("RevisionTable_Orientation", resourceCulture);
            }
        }
        
        public static string RevisionTable_Orientation_BLTR_Horizontal {
            get {
                return ResourceManager.GetString("RevisionTable_Orientation_BLTR_Horizontal", resourceCulture);
            }
        }
        
        public static string RevisionTable_Orientation_BLTR_Vertical {
            get {
                return ResourceManager.GetString("RevisionTable_Orientation_BLTR_Vertical", resourceCulture);
            }
        }
        
        public static string RevisionTable_Orientation_BRTL_Horizontal {
            get {
                return ResourceManager.GetString("RevisionTable_Orientation_BRTL_Horizontal", resourceCulture);
            }
        }
        
        public static string RevisionTable_Orientation_BRTL_Vertical {
            get {
                return ResourceManager.GetString("RevisionTable_Orientation_BRTL_Vertical", resourceCulture);
            }
        }
        
        public static string RevisionTable_Orientation_TLBR_Horizontal {
            get {
                return ResourceManager.GetString("RevisionTable_Orientation_TLBR_Horizontal", resourceCulture);
            }
        }
        
        public static string RevisionTable_Orientation_TLBR_Vertical {
            get {
                return ResourceManager.GetString("RevisionTable_Orientation_TLBR_Vertical", resourceCulture);
            }
        }
        
        public static string RevisionTable_Orientation_TRBL_Horizontal {
            get {
                return ResourceManager.GetString("RevisionTable_Orientation_TRBL_Horizontal", resourceCulture);
            }
        }
        
        public static string RevisionTable_Orientation_TRBL_Vertical {
            get {
                return ResourceManager.GetString("RevisionTable_Orientation_TRBL_Vertical", resourceCulture);
            }
        }
        
        public static string RevisionTable_PaperSpace {
            get {
                return ResourceManager.GetString("RevisionTable_PaperSpace", resourceCulture);
            }
        }
        
        public static string RevisionTable_PropertyAttributeMapping {
            get {
                return ResourceManager.GetString("RevisionTable_PropertyAttributeMapping", resourceCulture);
            }
        }
        
        public static string RevisionTable_RepeatTitleBlock {
            get {
                return ResourceManager.GetString("RevisionTable_RepeatTitleBlock", resourceCulture);
            }
        }
        
        public static string RevisionTable_Rolling {
            get {
                return ResourceManager.GetString("RevisionTable_Rolling", resourceCulture);
            }
        }
        
        public static string RevisionTable_Scope {
            get {
                return ResourceManager.GetString("RevisionTable_Scope", resourceCulture);
            }
        }
        
        public static string RevisionTable_Select {
            get {
                return ResourceManager.GetString("RevisionTable_Select", resourceCulture);
            }
        }
        
        public static string RevisionTable_SelectBlockName {
            get {
                return ResourceManager.GetString("RevisionTable_SelectBlockName", resourceCulture);
            }
        }
        
        public static string RevisionTable_StartPoint {
            get {
                return ResourceManager.GetString("RevisionTable_StartPoint", resourceCulture);
            }
        }
        
        public static string RevisionTable_TableRow {
            get {
                return ResourceManager.GetString("RevisionTable_TableRow", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_MenuItem_Caption {
            get {
                return ResourceManager.GetString("RevisionTable_Update_MenuItem_Caption", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_MenuItem_Hint {
            get {
                return ResourceManager.GetString("RevisionTable_Update_MenuItem_Hint", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_NoConfig_Content {
            get {
                return ResourceManager.GetString("RevisionTable_Update_NoConfig_Content", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_NoConfig_Main {
            get {
                return ResourceManager.GetString("RevisionTable_Update_NoConfig_Main", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_NoDrawings_Content {
            get {
                return ResourceManager.GetString("RevisionTable_Update_NoDrawings_Content", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_NoDrawings_Main {
            get {
                return ResourceManager.GetString("RevisionTable_Update_NoDrawings_Main", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_Progress_Caption {
            get {
                return ResourceManager.GetString("RevisionTable_Update_Progress_Caption", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_Progress_Description {
            get {
                return ResourceManager.GetString("RevisionTable_Update_Progress_Description", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_Reason_CannotOpen {
            get {
                return ResourceManager.GetString("RevisionTable_Update_Reason_CannotOpen", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_Reason_Failed {
            get {
                return ResourceManager.GetString("RevisionTable_Update_Reason_Failed", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_Reason_Generic {
            get {
                return ResourceManager.GetString("RevisionTable_Update_Reason_Generic", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_Reason_NoLayout {
            get {
                return ResourceManager.GetString("RevisionTable_Update_Reason_NoLayout", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_Reason_NoSize {
            get {
                return ResourceManager.GetString("RevisionTable_Update_Reason_NoSize", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_Reason_NoSource {
            get {
                return ResourceManager.GetString("RevisionTable_Update_Reason_NoSource", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_Reason_NotAssigned {
            get {
                return ResourceManager.GetString("RevisionTable_Update_Reason_NotAssigned", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_Skip_Line {
            get {
                return ResourceManager.GetString("RevisionTable_Update_Skip_Line", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_Summary_AllOk {
            get {
                return ResourceManager.GetString("RevisionTable_Update_Summary_AllOk", resourceCulture);
            }
        }
        
        public static string RevisionTable_Update_Summary_Main {
            get {
                return ResourceManager.GetString("RevisionTable_Update_Summary_Main", resourceCulture);
            }
        }
        
        public static string RevisionTable_UpdateOnDrawingSave {
            get {
                return ResourceManager.GetString("RevisionTable_UpdateOnDrawingSave", resourceCulture);
            }
        }
        
        public static string Revisons_Date {
            get {
                return ResourceManager.GetString("Revisons_Date", resourceCulture);
            }
        }
        
        public static string Revisons_Description {
            get {
                return ResourceManager.GetString("Revisons_Description", resourceCulture);
            }
        }
        
        public static string Revisons_Number {
            get {
                return ResourceManager.GetString("Revisons_Number", resourceCulture);
            }
        }
        
        public static string Revisons_Revisons {
            get {
                return ResourceManager.GetString("Revisons_Revisons", resourceCulture);
            }
        }
        
        public static string Revisons_Type {
            get {
                return ResourceManager.GetString("Revisons_Type", resourceCulture);
            }
        }
        
        public static string Revisons_User {
            get {
                return ResourceManager.GetString("Revisons_User", resourceCulture);
            }
        }
        
        public static string Revisons_Version {
            get {
                return ResourceManager.GetString("Revisons_Version", resourceCulture);
            }
        }
        
        public static string RotateOnInsertText {
            get {
                return ResourceManager.GetString("RotateOnInsertText", resourceCulture);
            }
        }
        
        public static string RoundUpToNearestText {
            get {
                return ResourceManager.GetString("RoundUpToNearestText", resourceCulture);
            }
        }
        
        public static string Route_Menu {
            get {
                return ResourceManager.GetString("Route_Menu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RowMarkerBlue16 {
            get {
                object obj = ResourceManager.GetObject("RowMarkerBlue16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RowMarkerGreen16 {
            get {
                object obj = ResourceManager.GetObject("RowMarkerGreen16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RowMarkerRed16 {
            get {
                object obj = ResourceManager.GetObject("RowMarkerRed16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RuleBasedBlocks_DwgsPath {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_DwgsPath", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Errors_ColumnNotFound {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Errors_ColumnNotFound", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Errors_DrawingIDPropertyNotSelected {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Errors_DrawingIDPropertyNotSelected", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Errors_DuplicateItem {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Errors_DuplicateItem", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Errors_FieldColumnNotSelected {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Errors_FieldColumnNotSelected", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Errors_FileNotFound {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Errors_FileNotFound", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Errors_InvalidFile {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Errors_InvalidFile", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Errors_InvalidName {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Errors_InvalidName", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Errors_InvalidValue {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Errors_InvalidValue", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Errors_NoConfigurationFound {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Errors_NoConfigurationFound", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Errors_NotDefinedInRulesFile {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Errors_NotDefinedInRulesFile", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Errors_PathNotFound {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Errors_PathNotFound", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Errors_ValueColumnNotSelected {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Errors_ValueColumnNotSelected", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Explode {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Explode", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_InsertionWindow_Add {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_InsertionWindow_Add", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_InsertionWindow_Cancel {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_InsertionWindow_Cancel", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_InsertionWindow_ConfigurationFile {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_InsertionWindow_ConfigurationFile", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_InsertionWindow_Details {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_InsertionWindow_Details", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_InsertionWindow_Drawings {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_InsertionWindow_Drawings", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_InsertionWindow_Insert {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_InsertionWindow_Insert", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_InsertionWindow_Pages {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_InsertionWindow_Pages", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_InsertionWindow_Paths {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_InsertionWindow_Paths", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_InsertionWindow_Remove {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_InsertionWindow_Remove", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_InsertionWindow_Replace {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_InsertionWindow_Replace", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_InsertionWindow_ReportIssue {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_InsertionWindow_ReportIssue", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_InsertionWindow_RulesFile {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_InsertionWindow_RulesFile", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_InsertionWindow_TT_Insert {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_InsertionWindow_TT_Insert", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Messages_SaveChangesLong {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Messages_SaveChangesLong", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_Messages_SaveChangesShort {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_Messages_SaveChangesShort", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_OffsetX {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_OffsetX", resourceCulture);
            }
        }
        
        public static string RuleBasedBlocks_OffsetY {
            get {
                return ResourceManager.GetString("RuleBasedBlocks_OffsetY", resourceCulture);
            }
        }
    }
}
