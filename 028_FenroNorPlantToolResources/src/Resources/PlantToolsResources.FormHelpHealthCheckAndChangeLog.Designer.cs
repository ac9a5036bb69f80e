namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string PDMSettingsForm_autosaveIntervalEdit_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_autosaveIntervalEdit_ToolTip", resourceCulture);
            }
        }
        
        public static string PDMMainForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PDMMainForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PDMMainForm_freezePanesToolStripDropDownBtn_ToolTip {
            get {
                return ResourceManager.GetString("PDMMainForm_freezePanesToolStripDropDownBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string PDMMainForm_freezePanesToolStripMenuItem_ToolTip {
            get {
                return ResourceManager.GetString("PDMMainForm_freezePanesToolStripMenuItem_ToolTip", resourceCulture);
            }
        }
        
        public static string PDMMainForm_freezeFirstColumnToolStripMenuItem_ToolTip {
            get {
                return ResourceManager.GetString("PDMMainForm_freezeFirstColumnToolStripMenuItem_ToolTip", resourceCulture);
            }
        }
        
        public static string PDMTagConflictsPaletteControl_Page_HelpSource {
            get {
                return ResourceManager.GetString("PDMTagConflictsPaletteControl_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PDMMainForm_explorerDockPanel_HelpSource {
            get {
                return ResourceManager.GetString("PDMMainForm_explorerDockPanel_HelpSource", resourceCulture);
            }
        }
        
        public static string PDMMainForm_autoSaveStatusLabel_ToolTip {
            get {
                return ResourceManager.GetString("PDMMainForm_autoSaveStatusLabel_ToolTip", resourceCulture);
            }
        }
        
        public static string PDMMainForm_scanCancelBtn_ToolTip {
            get {
                return ResourceManager.GetString("PDMMainForm_scanCancelBtn_ToolTip", resourceCulture);
            }
        }
        
        public static string HealthCheck_PsdInconsistencies_Name {
            get {
                return ResourceManager.GetString("HealthCheck_PsdInconsistencies_Name", resourceCulture);
            }
        }
        
        public static string HealthCheck_PsdInconsistencies_Description {
            get {
                return ResourceManager.GetString("HealthCheck_PsdInconsistencies_Description", resourceCulture);
            }
        }
        
        public static string HealthCheck_PsdInconsistencies_Finding {
            get {
                return ResourceManager.GetString("HealthCheck_PsdInconsistencies_Finding", resourceCulture);
            }
        }
        
        public static string HealthCheck_PsdInconsistencies_Fix {
            get {
                return ResourceManager.GetString("HealthCheck_PsdInconsistencies_Fix", resourceCulture);
            }
        }
        
        public static string HealthCheck_PsdInconsistencies_FixManual {
            get {
                return ResourceManager.GetString("HealthCheck_PsdInconsistencies_FixManual", resourceCulture);
            }
        }
        
        public static string HealthCheck_PsdInconsistencies_RationaleDeleted {
            get {
                return ResourceManager.GetString("HealthCheck_PsdInconsistencies_RationaleDeleted", resourceCulture);
            }
        }
        
        public static string HealthCheck_PsdInconsistencies_RationaleMultiple {
            get {
                return ResourceManager.GetString("HealthCheck_PsdInconsistencies_RationaleMultiple", resourceCulture);
            }
        }
        
        public static string HealthCheck_PsdInconsistencies_RationaleTags {
            get {
                return ResourceManager.GetString("HealthCheck_PsdInconsistencies_RationaleTags", resourceCulture);
            }
        }
        
        public static string HealthCheck_PsdInconsistencies_RationaleProperties {
            get {
                return ResourceManager.GetString("HealthCheck_PsdInconsistencies_RationaleProperties", resourceCulture);
            }
        }
        
        public static string HealthCheck_PsdInconsistencies_MetricNone {
            get {
                return ResourceManager.GetString("HealthCheck_PsdInconsistencies_MetricNone", resourceCulture);
            }
        }
        
        public static string HealthCheck_Metric_PsdInconsistencies {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_PsdInconsistencies", resourceCulture);
            }
        }
        
        public static string Inconsistencies_CheckWholeProject {
            get {
                return ResourceManager.GetString("Inconsistencies_CheckWholeProject", resourceCulture);
            }
        }
        
        public static string Inconsistencies_HandOverChip {
            get {
                return ResourceManager.GetString("Inconsistencies_HandOverChip", resourceCulture);
            }
        }
        
        public static string Inconsistencies_HandOverChipStale {
            get {
                return ResourceManager.GetString("Inconsistencies_HandOverChipStale", resourceCulture);
            }
        }
        
        public static string Inconsistencies_HandOverDismiss {
            get {
                return ResourceManager.GetString("Inconsistencies_HandOverDismiss", resourceCulture);
            }
        }
        
        public static string Inconsistencies_HandOverNext {
            get {
                return ResourceManager.GetString("Inconsistencies_HandOverNext", resourceCulture);
            }
        }
        
        public static string Inconsistencies_HandOverPrevious {
            get {
                return ResourceManager.GetString("Inconsistencies_HandOverPrevious", resourceCulture);
            }
        }
        
        public static string HealthCheck_OpcPairs_Name {
            get {
                return ResourceManager.GetString("HealthCheck_OpcPairs_Name", resourceCulture);
            }
        }
        
        public static string HealthCheck_OpcPairs_Description {
            get {
                return ResourceManager.GetString("HealthCheck_OpcPairs_Description", resourceCulture);
            }
        }
        
        public static string HealthCheck_OpcPairs_MismatchFinding {
            get {
                return ResourceManager.GetString("HealthCheck_OpcPairs_MismatchFinding", resourceCulture);
            }
        }
        
        public static string HealthCheck_OpcPairs_MismatchRationale {
            get {
                return ResourceManager.GetString("HealthCheck_OpcPairs_MismatchRationale", resourceCulture);
            }
        }
        
        public static string HealthCheck_OpcPairs_MismatchFix {
            get {
                return ResourceManager.GetString("HealthCheck_OpcPairs_MismatchFix", resourceCulture);
            }
        }
        
        public static string HealthCheck_OpcPairs_MismatchBundle {
            get {
                return ResourceManager.GetString("HealthCheck_OpcPairs_MismatchBundle", resourceCulture);
            }
        }
        
        public static string HealthCheck_OpcPairs_OrphanFinding {
            get {
                return ResourceManager.GetString("HealthCheck_OpcPairs_OrphanFinding", resourceCulture);
            }
        }
        
        public static string HealthCheck_OpcPairs_OrphanRationale {
            get {
                return ResourceManager.GetString("HealthCheck_OpcPairs_OrphanRationale", resourceCulture);
            }
        }
        
        public static string HealthCheck_OpcPairs_OrphanFix {
            get {
                return ResourceManager.GetString("HealthCheck_OpcPairs_OrphanFix", resourceCulture);
            }
        }
        
        public static string HealthCheck_OpcPairs_OrphanBundle {
            get {
                return ResourceManager.GetString("HealthCheck_OpcPairs_OrphanBundle", resourceCulture);
            }
        }
        
        public static string HealthCheck_OpcPairs_MultipleFinding {
            get {
                return ResourceManager.GetString("HealthCheck_OpcPairs_MultipleFinding", resourceCulture);
            }
        }
        
        public static string HealthCheck_OpcPairs_MultipleRationale {
            get {
                return ResourceManager.GetString("HealthCheck_OpcPairs_MultipleRationale", resourceCulture);
            }
        }
        
        public static string HealthCheck_OpcPairs_MultipleFix {
            get {
                return ResourceManager.GetString("HealthCheck_OpcPairs_MultipleFix", resourceCulture);
            }
        }
        
        public static string HealthCheck_OpcPairs_MultipleBundle {
            get {
                return ResourceManager.GetString("HealthCheck_OpcPairs_MultipleBundle", resourceCulture);
            }
        }
        
        public static string HealthCheck_Metric_OpcPairs {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_OpcPairs", resourceCulture);
            }
        }
        
        public static string HealthCheck_Metric_OpcPairs_Detail {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_OpcPairs_Detail", resourceCulture);
            }
        }
        
        public static string HealthCheck_NetworkTracing_Name {
            get {
                return ResourceManager.GetString("HealthCheck_NetworkTracing_Name", resourceCulture);
            }
        }
        
        public static string HealthCheck_NetworkTracing_Description {
            get {
                return ResourceManager.GetString("HealthCheck_NetworkTracing_Description", resourceCulture);
            }
        }
        
        public static string HealthCheck_NetworkTracing_IsolatedFinding {
            get {
                return ResourceManager.GetString("HealthCheck_NetworkTracing_IsolatedFinding", resourceCulture);
            }
        }
        
        public static string HealthCheck_NetworkTracing_IsolatedRationale {
            get {
                return ResourceManager.GetString("HealthCheck_NetworkTracing_IsolatedRationale", resourceCulture);
            }
        }
        
        public static string HealthCheck_NetworkTracing_IsolatedFix {
            get {
                return ResourceManager.GetString("HealthCheck_NetworkTracing_IsolatedFix", resourceCulture);
            }
        }
        
        public static string HealthCheck_NetworkTracing_IsolatedBundle {
            get {
                return ResourceManager.GetString("HealthCheck_NetworkTracing_IsolatedBundle", resourceCulture);
            }
        }
        
        public static string HealthCheck_Metric_ConnectedLines {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_ConnectedLines", resourceCulture);
            }
        }
        
        public static string HealthCheck_Metric_ConnectedLines_Detail {
            get {
                return ResourceManager.GetString("HealthCheck_Metric_ConnectedLines_Detail", resourceCulture);
            }
        }
        
        public static string PDMUpdateTagsResultsForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PDMUpdateTagsResultsForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PLMainForm_bsiVersionInfo_ToolTip {
            get {
                return ResourceManager.GetString("PLMainForm_bsiVersionInfo_ToolTip", resourceCulture);
            }
        }
        
        public static string PBMainForm_statusVersionLabel_ToolTip {
            get {
                return ResourceManager.GetString("PBMainForm_statusVersionLabel_ToolTip", resourceCulture);
            }
        }
        
        public static string PBSettingsForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PBSettingsForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string MainDialog_Page_HelpSource {
            get {
                return ResourceManager.GetString("MainDialog_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PRMainForm_toolStripStatusLbl_ToolTip {
            get {
                return ResourceManager.GetString("PRMainForm_toolStripStatusLbl_ToolTip", resourceCulture);
            }
        }
        
        public static string PRSettingsForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PRSettingsForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PRVariablesInfoForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PRVariablesInfoForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PRReportConfigurationForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PRReportConfigurationForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PRNewReportForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PRNewReportForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PRQueryDefinitionForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PRQueryDefinitionForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PRQueryDataForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PRQueryDataForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PRExportResultsForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PRExportResultsForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PRPrePrintForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PRPrePrintForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PSMainForm_bsiVersionInfo_ToolTip {
            get {
                return ResourceManager.GetString("PSMainForm_bsiVersionInfo_ToolTip", resourceCulture);
            }
        }
        
        public static string PSSettingsForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PSSettingsForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PSPresyncForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PSPresyncForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PSSyncResultsForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PSSyncResultsForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PSSyncConfigurationForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PSSyncConfigurationForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PLSettingsForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PLSettingsForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PDMPSettingsForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PDMPSettingsForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PSDMainForm_bsiVersionInfo_ToolTip {
            get {
                return ResourceManager.GetString("PSDMainForm_bsiVersionInfo_ToolTip", resourceCulture);
            }
        }
        
        public static string PSDSettingsForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PSDSettingsForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PSDPartSelectionForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PSDPartSelectionForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PSDMultiPartSelectionForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PSDMultiPartSelectionForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PSDAttributeFlowTaskListForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PSDAttributeFlowTaskListForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PSDOperationResultForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PSDOperationResultForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PSDCPaletteSettingsEditor_Page_HelpSource {
            get {
                return ResourceManager.GetString("PSDCPaletteSettingsEditor_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PSDCClassSelectionForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PSDCClassSelectionForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PSDCDrawingOpenModeForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PSDCDrawingOpenModeForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PUCalculationsUserControl_bbiNewConfig_ToolTip {
            get {
                return ResourceManager.GetString("PUCalculationsUserControl_bbiNewConfig_ToolTip", resourceCulture);
            }
        }
        
        public static string PUCalculationsUserControl_bbiEditConfig_ToolTip {
            get {
                return ResourceManager.GetString("PUCalculationsUserControl_bbiEditConfig_ToolTip", resourceCulture);
            }
        }
        
        public static string PUCalculationsUserControl_bbiDeleteConfig_ToolTip {
            get {
                return ResourceManager.GetString("PUCalculationsUserControl_bbiDeleteConfig_ToolTip", resourceCulture);
            }
        }
        
        public static string PUCalculationsUserControl_bbiImportConfig_ToolTip {
            get {
                return ResourceManager.GetString("PUCalculationsUserControl_bbiImportConfig_ToolTip", resourceCulture);
            }
        }
        
        public static string PUCalculationsUserControl_bbiRefreshConfig_ToolTip {
            get {
                return ResourceManager.GetString("PUCalculationsUserControl_bbiRefreshConfig_ToolTip", resourceCulture);
            }
        }
        
        public static string PETCalculationsForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PETCalculationsForm_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PPSPlantProjectSetup_Page_HelpSource {
            get {
                return ResourceManager.GetString("PPSPlantProjectSetup_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string PSDInconsistenciesUserControl_bbiCheckWholeProject_ToolTip {
            get {
                return ResourceManager.GetString("PSDInconsistenciesUserControl_bbiCheckWholeProject_ToolTip", resourceCulture);
            }
        }
        
        public static string PPColSelectCollaborationProjectDialog_Page_HelpSource {
            get {
                return ResourceManager.GetString("PPColSelectCollaborationProjectDialog_Page_HelpSource", resourceCulture);
            }
        }
        
        public static string ChangeLog_Column_Action {
            get {
                return ResourceManager.GetString("ChangeLog_Column_Action", resourceCulture);
            }
        }
        
        public static string ChangeLog_Column_Entity {
            get {
                return ResourceManager.GetString("ChangeLog_Column_Entity", resourceCulture);
            }
        }
        
        public static string ChangeLog_Column_Scope {
            get {
                return ResourceManager.GetString("ChangeLog_Column_Scope", resourceCulture);
            }
        }
        
        public static string ChangeLog_Column_NewValue {
            get {
                return ResourceManager.GetString("ChangeLog_Column_NewValue", resourceCulture);
            }
        }
        
        public static string ChangeLog_Column_OldValue {
            get {
                return ResourceManager.GetString("ChangeLog_Column_OldValue", resourceCulture);
            }
        }
        
        public static string ChangeLog_Column_Tool {
            get {
                return ResourceManager.GetString("ChangeLog_Column_Tool", resourceCulture);
            }
        }
        
        public static string ChangeLog_Column_Trigger {
            get {
                return ResourceManager.GetString("ChangeLog_Column_Trigger", resourceCulture);
            }
        }
        
        public static string ChangeLog_CannotCheckOut_Content {
            get {
                return ResourceManager.GetString("ChangeLog_CannotCheckOut_Content", resourceCulture);
            }
        }
        
        public static string ChangeLog_CannotCheckOut_Header {
            get {
                return ResourceManager.GetString("ChangeLog_CannotCheckOut_Header", resourceCulture);
            }
        }
        
        public static string ChangeLog_ChangeNotLogged_Content {
            get {
                return ResourceManager.GetString("ChangeLog_ChangeNotLogged_Content", resourceCulture);
            }
        }
        
        public static string ChangeLog_ChangeNotLogged_Header {
            get {
                return ResourceManager.GetString("ChangeLog_ChangeNotLogged_Header", resourceCulture);
            }
        }
        
        public static string ChangeLog_View_Objects {
            get {
                return ResourceManager.GetString("ChangeLog_View_Objects", resourceCulture);
            }
        }
        
        public static string ChangeLog_View_Project {
            get {
                return ResourceManager.GetString("ChangeLog_View_Project", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogAutomatedWriters {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogAutomatedWriters", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_InfoBox_Text_V2 {
            get {
                return ResourceManager.GetString("ChangeLogSetup_InfoBox_Text_V2", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogDrawingProjectProperties {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogDrawingProjectProperties", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogOpenedClosed {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogOpenedClosed", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LoggingOn {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LoggingOn", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LoggingOff {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LoggingOff", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LoggingLabel {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LoggingLabel", resourceCulture);
            }
        }
        
        public static string ChangeLog_PP_Source {
            get {
                return ResourceManager.GetString("ChangeLog_PP_Source", resourceCulture);
            }
        }
        
        public static string SettingsForm_LogSyncedWithMaster_TT {
            get {
                return ResourceManager.GetString("SettingsForm_LogSyncedWithMaster_TT", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_IntroLine {
            get {
                return ResourceManager.GetString("ChangeLogSetup_IntroLine", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_SubLogWhen {
            get {
                return ResourceManager.GetString("ChangeLogSetup_SubLogWhen", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_SubAlsoLog {
            get {
                return ResourceManager.GetString("ChangeLogSetup_SubAlsoLog", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_SubKeepHistory {
            get {
                return ResourceManager.GetString("ChangeLogSetup_SubKeepHistory", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_SubPalette {
            get {
                return ResourceManager.GetString("ChangeLogSetup_SubPalette", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_SubPDM {
            get {
                return ResourceManager.GetString("ChangeLogSetup_SubPDM", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_SubPPM {
            get {
                return ResourceManager.GetString("ChangeLogSetup_SubPPM", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_SubSortOrder {
            get {
                return ResourceManager.GetString("ChangeLogSetup_SubSortOrder", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogOnSave_V2 {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogOnSave_V2", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogOnClose_V2 {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogOnClose_V2", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogOnVersion_V2 {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogOnVersion_V2", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogOnRevision_V2 {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogOnRevision_V2", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogManual_V2 {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogManual_V2", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_LogReadOnly_V2 {
            get {
                return ResourceManager.GetString("ChangeLogSetup_LogReadOnly_V2", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_ShowHistoryTab_V2 {
            get {
                return ResourceManager.GetString("ChangeLogSetup_ShowHistoryTab_V2", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_ShowHistoryToggle_V2 {
            get {
                return ResourceManager.GetString("ChangeLogSetup_ShowHistoryToggle_V2", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_ShowHistoryIcon_V2 {
            get {
                return ResourceManager.GetString("ChangeLogSetup_ShowHistoryIcon_V2", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_ShowHistoryIconDataGrid_V2 {
            get {
                return ResourceManager.GetString("ChangeLogSetup_ShowHistoryIconDataGrid_V2", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_OrderNewToOld_V2 {
            get {
                return ResourceManager.GetString("ChangeLogSetup_OrderNewToOld_V2", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_OrderOldToNew_V2 {
            get {
                return ResourceManager.GetString("ChangeLogSetup_OrderOldToNew_V2", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_ShowHistoryLabel {
            get {
                return ResourceManager.GetString("ChangeLogSetup_ShowHistoryLabel", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_GroupRecorded {
            get {
                return ResourceManager.GetString("ChangeLogSetup_GroupRecorded", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_GroupShown {
            get {
                return ResourceManager.GetString("ChangeLogSetup_GroupShown", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_ShowHistory_TT {
            get {
                return ResourceManager.GetString("ChangeLogSetup_ShowHistory_TT", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_Logging_TT {
            get {
                return ResourceManager.GetString("ChangeLogSetup_Logging_TT", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_ShowPPMTab {
            get {
                return ResourceManager.GetString("ChangeLogSetup_ShowPPMTab", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_ShowPPMTab_TT {
            get {
                return ResourceManager.GetString("ChangeLogSetup_ShowPPMTab_TT", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_ShowPPMIcons {
            get {
                return ResourceManager.GetString("ChangeLogSetup_ShowPPMIcons", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_ShowPPMIcons_TT {
            get {
                return ResourceManager.GetString("ChangeLogSetup_ShowPPMIcons_TT", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_RetentionMaxAge_TT {
            get {
                return ResourceManager.GetString("ChangeLogSetup_RetentionMaxAge_TT", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_RetentionMaxRows_TT {
            get {
                return ResourceManager.GetString("ChangeLogSetup_RetentionMaxRows_TT", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_RetentionMaxAge {
            get {
                return ResourceManager.GetString("ChangeLogSetup_RetentionMaxAge", resourceCulture);
            }
        }
        
        public static string ChangeLogSetup_RetentionMaxRows {
            get {
                return ResourceManager.GetString("ChangeLogSetup_RetentionMaxRows", resourceCulture);
            }
        }
    }
}
