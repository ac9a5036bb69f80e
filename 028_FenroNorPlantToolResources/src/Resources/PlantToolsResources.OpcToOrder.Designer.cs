namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        /// <summary>
        ///   Looks up a localized string similar to Execute Synch Styles before Disconnecting.
        /// </summary>
        public static string OPC_General_ExecuteSynchStyles_OnDisconnect {
            get {
                return ResourceManager.GetString("OPC_General_ExecuteSynchStyles_OnDisconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep Line Group when Disconnecting.
        /// </summary>
        public static string OPC_General_KeepLineGroupWhenDisconnecting {
            get {
                return ResourceManager.GetString("OPC_General_KeepLineGroupWhenDisconnecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge All Segments when Connecting.
        /// </summary>
        public static string OPC_General_MergeAllWhenConnecting {
            get {
                return ResourceManager.GetString("OPC_General_MergeAllWhenConnecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not show a dialog when Merging Multiple Segments.
        /// </summary>
        public static string OPC_General_NoDialogIfMergingMultipleSegments {
            get {
                return ResourceManager.GetString("OPC_General_NoDialogIfMergingMultipleSegments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not show a dialog when Merging One Segment.
        /// </summary>
        public static string OPC_General_NoDialogIfMergingOneSegment {
            get {
                return ResourceManager.GetString("OPC_General_NoDialogIfMergingOneSegment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not show a dialog when Disconnecting.
        /// </summary>
        public static string OPC_General_NoDialogWhenDisconnecting {
            get {
                return ResourceManager.GetString("OPC_General_NoDialogWhenDisconnecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Off-Page Connector Palette.
        /// </summary>
        public static string OPC_General_OffPageConnectorPalette {
            get {
                return ResourceManager.GetString("OPC_General_OffPageConnectorPalette", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Off-Page Connectors.
        /// </summary>
        public static string OPC_General_OffPageConnectors {
            get {
                return ResourceManager.GetString("OPC_General_OffPageConnectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open OPC Manager on Startup.
        /// </summary>
        public static string OPC_General_OpenOnStartup {
            get {
                return ResourceManager.GetString("OPC_General_OpenOnStartup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        public static string OPC_General_Options {
            get {
                return ResourceManager.GetString("OPC_General_Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to P&amp;&amp;ID3D Settings.
        /// </summary>
        public static string OPC_General_P3DSettings {
            get {
                return ResourceManager.GetString("OPC_General_P3DSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connector Classes.
        /// </summary>
        public static string OPC_Settings_AttributeFlowTaskList {
            get {
                return ResourceManager.GetString("OPC_Settings_AttributeFlowTaskList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color.
        /// </summary>
        public static string OPC_Settings_Color {
            get {
                return ResourceManager.GetString("OPC_Settings_Color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color cannot be empty.
        /// </summary>
        public static string OPC_Settings_ColorsGrid_ErrorText {
            get {
                return ResourceManager.GetString("OPC_Settings_ColorsGrid_ErrorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        public static string OPC_Settings_Connected {
            get {
                return ResourceManager.GetString("OPC_Settings_Connected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected to other project.
        /// </summary>
        public static string OPC_Settings_ConnectedToOtherProject {
            get {
                return ResourceManager.GetString("OPC_Settings_ConnectedToOtherProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///
        ///Connected to other project.
        ///
        ///Inconsistent: {0}
        ///
        ///The connected OPC(s){1} be updated.
        ///
        ///Select OK to manually update the connected OPC(s){2}
        ///
        ///Cancel: 
        ///Select Cancel to break the connection(s).
        ///The states of the connected OPC(s){3} remain unchanged.
        ///.
        /// </summary>
        public static string OPC_Settings_ConnectedToOtherProjectWithInconsistencies {
            get {
                return ResourceManager.GetString("OPC_Settings_ConnectedToOtherProjectWithInconsistencies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connector Classes.
        /// </summary>
        public static string OPC_Settings_ConnectorClasses {
            get {
                return ResourceManager.GetString("OPC_Settings_ConnectorClasses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter (Press Enter to apply).
        /// </summary>
        public static string OPC_Settings_Filter {
            get {
                return ResourceManager.GetString("OPC_Settings_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Does the OPC cause a Flow Direction conflict?.
        /// </summary>
        public static string OPC_Settings_FlowDirectionConflict {
            get {
                return ResourceManager.GetString("OPC_Settings_FlowDirectionConflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inconsistencies.
        /// </summary>
        public static string OPC_Settings_Inconsistencies {
            get {
                return ResourceManager.GetString("OPC_Settings_Inconsistencies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping.
        /// </summary>
        public static string OPC_Settings_Map {
            get {
                return ResourceManager.GetString("OPC_Settings_Map", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping.
        /// </summary>
        public static string OPC_Settings_Mapping {
            get {
                return ResourceManager.GetString("OPC_Settings_Mapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string OPC_Settings_NodeText {
            get {
                return ResourceManager.GetString("OPC_Settings_NodeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to P&amp;&amp;ID Property.
        /// </summary>
        public static string OPC_Settings_PIDClass {
            get {
                return ResourceManager.GetString("OPC_Settings_PIDClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Propertyname.
        /// </summary>
        public static string OPC_Settings_PIDProperty {
            get {
                return ResourceManager.GetString("OPC_Settings_PIDProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rule.
        /// </summary>
        public static string OPC_Settings_Rule {
            get {
                return ResourceManager.GetString("OPC_Settings_Rule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string OPC_Settings_TreeListNode_General {
            get {
                return ResourceManager.GetString("OPC_Settings_TreeListNode_General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OPC_Settings_TreeListNode_General_HelpSource {
            get {
                return ResourceManager.GetString("OPC_Settings_TreeListNode_General_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping.
        /// </summary>
        public static string OPC_Settings_TreeListNode_Mapping {
            get {
                return ResourceManager.GetString("OPC_Settings_TreeListNode_Mapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OPC_Settings_TreeListNode_Mapping_HelpSource {
            get {
                return ResourceManager.GetString("OPC_Settings_TreeListNode_Mapping_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        public static string OPC_Settings_TreeListNode_Root {
            get {
                return ResourceManager.GetString("OPC_Settings_TreeListNode_Root", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unconnected.
        /// </summary>
        public static string OPC_Settings_Unconnected {
            get {
                return ResourceManager.GetString("OPC_Settings_Unconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown Flow Direction.
        /// </summary>
        public static string OPC_Settings_UnknownFlowDirection {
            get {
                return ResourceManager.GetString("OPC_Settings_UnknownFlowDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use for Inconsistencies.
        /// </summary>
        public static string OPC_Settings_UserForInconsistencies {
            get {
                return ResourceManager.GetString("OPC_Settings_UserForInconsistencies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [Cancel operation].
        /// </summary>
        public static string OPCManager_CancelOperation {
            get {
                return ResourceManager.GetString("OPCManager_CancelOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [Cancel]: Select Cancel to cancel the planned tasks. Nothing will happen to the involved drawings.
        ///.
        /// </summary>
        public static string OPCManager_CancelTasks {
            get {
                return ResourceManager.GetString("OPCManager_CancelTasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connecting....
        /// </summary>
        public static string OPCManager_Connecting {
            get {
                return ResourceManager.GetString("OPCManager_Connecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change State.
        /// </summary>
        public static string OPCManager_ContextMenu_ChangeState {
            get {
                return ResourceManager.GetString("OPCManager_ContextMenu_ChangeState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy All.
        /// </summary>
        public static string OPCManager_ContextMenu_CopyAll {
            get {
                return ResourceManager.GetString("OPCManager_ContextMenu_CopyAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy.
        /// </summary>
        public static string OPCManager_ContextMenu_CopySingle {
            get {
                return ResourceManager.GetString("OPCManager_ContextMenu_CopySingle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable coloring (does not save your settings).
        /// </summary>
        public static string OPCManager_DisableColoring_TT {
            get {
                return ResourceManager.GetString("OPCManager_DisableColoring_TT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable Preview.
        /// </summary>
        public static string OPCManager_DisablePreview {
            get {
                return ResourceManager.GetString("OPCManager_DisablePreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect.
        /// </summary>
        public static string OPCManager_Disconnect {
            get {
                return ResourceManager.GetString("OPCManager_Disconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are about to disconnect this Off-Page Connector from others.
        ///
        ///The line group assignment of the other Off-Page Connectors may be changed.
        ///.
        /// </summary>
        public static string OPCManager_DisconnectDialog_Content {
            get {
                return ResourceManager.GetString("OPCManager_DisconnectDialog_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linked line group.
        ///
        ///When disconnecting two Off-Page Connectors while changing the line group assignment of one Off-Page Connector or both Off-Page Connectors, a linked line group is created.
        ///
        ///Select the option „Keep line group when disconnecting“ to keep the current line group assignment of both Off-Page Connectors.
        ///.
        /// </summary>
        public static string OPCManager_DisconnectDialog_ExpandInfo {
            get {
                return ResourceManager.GetString("OPCManager_DisconnectDialog_ExpandInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Off-Page Connectors will be disconnected.
        /// </summary>
        public static string OPCManager_DisconnectDialog_MainInstruction {
            get {
                return ResourceManager.GetString("OPCManager_DisconnectDialog_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK: Disconnect Off-Page Connector and apply changes to other Off-Page Connectors..
        /// </summary>
        public static string OPCManager_DisconnectDialog_Option0 {
            get {
                return ResourceManager.GetString("OPCManager_DisconnectDialog_Option0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel: Return.
        /// </summary>
        public static string OPCManager_DisconnectDialog_Option1 {
            get {
                return ResourceManager.GetString("OPCManager_DisconnectDialog_Option1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep line group when disconnecting.
        /// </summary>
        public static string OPCManager_DisconnectDialog_Option2 {
            get {
                return ResourceManager.GetString("OPCManager_DisconnectDialog_Option2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnect Drawings.
        /// </summary>
        public static string OPCManager_DisconnectDialog_Task0_0 {
            get {
                return ResourceManager.GetString("OPCManager_DisconnectDialog_Task0_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select OK to disconnect Off-Page Connector &quot;{0}&quot; and apply changes to other Off-Page Connectors.
        ///
        ///Select this option to change the line group assignment location of Off-Page Connectors.
        ///
        ///Note: Changing line group assignment of OPCs can not be undone.
        ///.
        /// </summary>
        public static string OPCManager_DisconnectDialog_Task0_1 {
            get {
                return ResourceManager.GetString("OPCManager_DisconnectDialog_Task0_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string OPCManager_DisconnectDialog_Task1_0 {
            get {
                return ResourceManager.GetString("OPCManager_DisconnectDialog_Task1_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go back.
        /// </summary>
        public static string OPCManager_DisconnectDialog_Task1_1 {
            get {
                return ResourceManager.GetString("OPCManager_DisconnectDialog_Task1_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep Line Group when Disconnecting.
        /// </summary>
        public static string OPCManager_DisconnectDialog_Task2_0 {
            get {
                return ResourceManager.GetString("OPCManager_DisconnectDialog_Task2_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This sets the corresponding settings in the Options.
        ///
        ///Select this option to keep the line group assignment.
        ///
        ///Note: The line group assignment can not be changed when this option is selected.
        ///.
        /// </summary>
        public static string OPCManager_DisconnectDialog_Task2_1 {
            get {
                return ResourceManager.GetString("OPCManager_DisconnectDialog_Task2_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnecting....
        /// </summary>
        public static string OPCManager_Disconnecting {
            get {
                return ResourceManager.GetString("OPCManager_Disconnecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable coloring (does not save your settings).
        /// </summary>
        public static string OPCManager_EnableColoring_TT {
            get {
                return ResourceManager.GetString("OPCManager_EnableColoring_TT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Preview.
        /// </summary>
        public static string OPCManager_EnablePreview {
            get {
                return ResourceManager.GetString("OPCManager_EnablePreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to all properties configured in &quot;OPC Settings - Mapping&quot;.
        /// </summary>
        public static string OPCManager_ExecuteTasks_AllProperties {
            get {
                return ResourceManager.GetString("OPCManager_ExecuteTasks_AllProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;{0}&quot;.
        /// </summary>
        public static string OPCManager_ExecuteTasks_CurrentProperty {
            get {
                return ResourceManager.GetString("OPCManager_ExecuteTasks_CurrentProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connector Class.
        /// </summary>
        public static string OPCManager_Grid_Class {
            get {
                return ResourceManager.GetString("OPCManager_Grid_Class", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incoming PIDs.
        /// </summary>
        public static string OPCManager_Grid_Incoming {
            get {
                return ResourceManager.GetString("OPCManager_Grid_Incoming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outgoing PIDs.
        /// </summary>
        public static string OPCManager_Grid_Outgoing {
            get {
                return ResourceManager.GetString("OPCManager_Grid_Outgoing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property.
        /// </summary>
        public static string OPCManager_Grid_Property {
            get {
                return ResourceManager.GetString("OPCManager_Grid_Property", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OPCManager_HelpSource {
            get {
                return ResourceManager.GetString("OPCManager_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide Property in this row.
        /// </summary>
        public static string OPCManager_Hide {
            get {
                return ResourceManager.GetString("OPCManager_Hide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [Hide Drawings]: Select Hide Drawings to close all connected Desktop Drawings. Pending historical searches will be cancelled.
        ///.
        /// </summary>
        public static string OPCManager_HideDrawings {
            get {
                return ResourceManager.GetString("OPCManager_HideDrawings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide filtered rows.
        /// </summary>
        public static string OPCManager_HideFiltered {
            get {
                return ResourceManager.GetString("OPCManager_HideFiltered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incoming.
        /// </summary>
        public static string OPCManager_Incoming {
            get {
                return ResourceManager.GetString("OPCManager_Incoming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure to merge the selected Segments?.
        /// </summary>
        public static string OPCManager_MergeSegmentsDialog_Content {
            get {
                return ResourceManager.GetString("OPCManager_MergeSegmentsDialog_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By merging all selected Segments, all involved Off-Page Connectors will receive the same Line ID..
        /// </summary>
        public static string OPCManager_MergeSegmentsDialog_ExpandedInfo_Line0 {
            get {
                return ResourceManager.GetString("OPCManager_MergeSegmentsDialog_ExpandedInfo_Line0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To change this default setting, choose &quot;Do not show a dialog when Merging Multiple Segments&quot; in &quot;Options&quot;..
        /// </summary>
        public static string OPCManager_MergeSegmentsDialog_ExpandedInfo_Line1 {
            get {
                return ResourceManager.GetString("OPCManager_MergeSegmentsDialog_ExpandedInfo_Line1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WARNING: Changing the Line ID is under normal circumstances not recommended! Ensure this is the desired behavior..
        /// </summary>
        public static string OPCManager_MergeSegmentsDialog_ExpandedInfo_Line2 {
            get {
                return ResourceManager.GetString("OPCManager_MergeSegmentsDialog_ExpandedInfo_Line2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge Segments.
        /// </summary>
        public static string OPCManager_MergeSegmentsDialog_MainInstruction {
            get {
                return ResourceManager.GetString("OPCManager_MergeSegmentsDialog_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [Merge Segments and apply changes to Connected Off-Page Connectors].
        /// </summary>
        public static string OPCManager_MergeSegmentsDialog_TaskButton0_Line0 {
            get {
                return ResourceManager.GetString("OPCManager_MergeSegmentsDialog_TaskButton0_Line0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [OK]: Merge all selected Segments and apply changes to Off-Page Connectors the Touchdown connected to them..
        /// </summary>
        public static string OPCManager_MergeSegmentsDialog_TaskButton0_Line1 {
            get {
                return ResourceManager.GetString("OPCManager_MergeSegmentsDialog_TaskButton0_Line1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [Cancel].
        /// </summary>
        public static string OPCManager_MergeSegmentsDialog_TaskButton1_Line0 {
            get {
                return ResourceManager.GetString("OPCManager_MergeSegmentsDialog_TaskButton1_Line0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [Go back].
        /// </summary>
        public static string OPCManager_MergeSegmentsDialog_TaskButton1_Line1 {
            get {
                return ResourceManager.GetString("OPCManager_MergeSegmentsDialog_TaskButton1_Line1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Would you like to change the line id of the connected Off-Page Connector(s)?.
        /// </summary>
        public static string OPCManager_MergeSingleSegmentDialog_Content {
            get {
                return ResourceManager.GetString("OPCManager_MergeSingleSegmentDialog_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnected Segment.
        /// </summary>
        public static string OPCManager_MergeSingleSegmentDialog_MainInstruction {
            get {
                return ResourceManager.GetString("OPCManager_MergeSingleSegmentDialog_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Drawing.
        /// </summary>
        public static string OPCManager_NoDrawing {
            get {
                return ResourceManager.GetString("OPCManager_NoDrawing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note: A Flow Direction conflict occurs when the Off-Page Connectors&apos; Flow Directions are conflicting. At least one is pointing into the other.
        ///
        ///The color indicates which Flow Direction Rule prevents the Mapping. The Flow Direction Rule will be ignored, when the Property is emtpy..
        /// </summary>
        public static string OPCManager_NoPropagationWarning_Content0_0 {
            get {
                return ResourceManager.GetString("OPCManager_NoPropagationWarning_Content0_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to = Flow Direction Rule).
        /// </summary>
        public static string OPCManager_NoPropagationWarning_Content0_1 {
            get {
                return ResourceManager.GetString("OPCManager_NoPropagationWarning_Content0_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to , we found the P&amp;&amp;ID Properties &quot;{0}&quot;.
        ///
        ///By connecting this Off-Page Connector with &quot;{1}&quot;, its Properties would be synchronized.
        ///
        ///Attributes shown in the following color(s) are prevented from being mapped:
        ///{2}.
        /// </summary>
        public static string OPCManager_NoPropagationWarning_Content0_2 {
            get {
                return ResourceManager.GetString("OPCManager_NoPropagationWarning_Content0_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you do not wish to map any data, select OK and then cancel.
        ///
        ///The Off-Page Connectors will retain their original identities.
        ///
        ///(Note: However, Line Group assignment will be transferred to this pair.).
        /// </summary>
        public static string OPCManager_NoPropagationWarning_Content0_3 {
            get {
                return ResourceManager.GetString("OPCManager_NoPropagationWarning_Content0_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Flow Direction Rule {0}: Incompatible Flow Directions
        /// </summary>
        public static string OPCManager_NoPropagationWarning_Content0_4 {
            get {
                return ResourceManager.GetString("OPCManager_NoPropagationWarning_Content0_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Flow Direction Rule {0}: Unknown Flow Direction
        /// </summary>
        public static string OPCManager_NoPropagationWarning_Content0_5 {
            get {
                return ResourceManager.GetString("OPCManager_NoPropagationWarning_Content0_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ({0}: Many to Many
        /// </summary>
        public static string OPCManager_NoPropagationWarning_Content0_6 {
            get {
                return ResourceManager.GetString("OPCManager_NoPropagationWarning_Content0_6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map Off-Page Connector and update Properties?.
        /// </summary>
        public static string OPCManager_NoPropagationWarning_Content1_0 {
            get {
                return ResourceManager.GetString("OPCManager_NoPropagationWarning_Content1_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map &quot;{0}&quot; with &quot;{1}&quot;.
        ///
        ///We found data in your selected P&amp;&amp;ID Propert(y/ies). Do you want this Off-Page Connector to adopt its P&amp;&amp;ID Properties when you connect it?.
        /// </summary>
        public static string OPCManager_NoPropagationWarning_Content1_1 {
            get {
                return ResourceManager.GetString("OPCManager_NoPropagationWarning_Content1_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map Off-Page Connectors?.
        /// </summary>
        public static string OPCManager_NoPropagationWarning_Instruction {
            get {
                return ResourceManager.GetString("OPCManager_NoPropagationWarning_Instruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open P&amp;&amp;ID Drawing.
        /// </summary>
        public static string OPCManager_Open {
            get {
                return ResourceManager.GetString("OPCManager_Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open all connected P&amp;&amp;ID Drawings.
        /// </summary>
        public static string OPCManager_OpenAllConnectedDrawings {
            get {
                return ResourceManager.GetString("OPCManager_OpenAllConnectedDrawings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I&apos;m about to create {0} new desktop {1}. {2}{3}.
        /// </summary>
        public static string OPCManager_OpenDwgsDialog_Content_Line0 {
            get {
                return ResourceManager.GetString("OPCManager_OpenDwgsDialog_Content_Line0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I&apos;m about to create a new desktop {0}. {1}{2}.
        /// </summary>
        public static string OPCManager_OpenDwgsDialog_Content_Line1 {
            get {
                return ResourceManager.GetString("OPCManager_OpenDwgsDialog_Content_Line1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} desktop {1} will be opened.
        /// </summary>
        public static string OPCManager_OpenDwgsDialog_Expand_Line0 {
            get {
                return ResourceManager.GetString("OPCManager_OpenDwgsDialog_Expand_Line0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use &quot;Open Desktop Drawings&quot; to open multiple desktop {0}.
        /// </summary>
        public static string OPCManager_OpenDwgsDialog_Expand_Line1 {
            get {
                return ResourceManager.GetString("OPCManager_OpenDwgsDialog_Expand_Line1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Drawings also in P&amp;&amp;ID Software?.
        /// </summary>
        public static string OPCManager_OpenDwgsDialog_MainInstruction {
            get {
                return ResourceManager.GetString("OPCManager_OpenDwgsDialog_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open in P&amp;&amp;ID.
        /// </summary>
        public static string OPCManager_OpenDwgsDialog_Task0 {
            get {
                return ResourceManager.GetString("OPCManager_OpenDwgsDialog_Task0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not open the Drawing.
        /// </summary>
        public static string OPCManager_OpenDwgsDialog_Task1 {
            get {
                return ResourceManager.GetString("OPCManager_OpenDwgsDialog_Task1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening desktop Drawing....
        /// </summary>
        public static string OPCManager_OpeningDrawing {
            get {
                return ResourceManager.GetString("OPCManager_OpeningDrawing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening P&amp;&amp;ID Drawings....
        /// </summary>
        public static string OPCManager_OpeningDrawings {
            get {
                return ResourceManager.GetString("OPCManager_OpeningDrawings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open P&amp;&amp;ID Drawings read-only.
        /// </summary>
        public static string OPCManager_OpenReadOnly {
            get {
                return ResourceManager.GetString("OPCManager_OpenReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open P&amp;&amp;ID Drawings read-only and zoom.
        /// </summary>
        public static string OPCManager_OpenReadOnlyZoom {
            get {
                return ResourceManager.GetString("OPCManager_OpenReadOnlyZoom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open P&amp;&amp;ID Drawings with zoom.
        /// </summary>
        public static string OPCManager_OpenZoom {
            get {
                return ResourceManager.GetString("OPCManager_OpenZoom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outgoing.
        /// </summary>
        public static string OPCManager_Outgoing {
            get {
                return ResourceManager.GetString("OPCManager_Outgoing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AVEVA P&amp;&amp;ID - Off-Page Connector Manager.
        /// </summary>
        public static string OPCManager_PlantOPCManager {
            get {
                return ResourceManager.GetString("OPCManager_PlantOPCManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait....
        /// </summary>
        public static string OPCManager_PleaseWait {
            get {
                return ResourceManager.GetString("OPCManager_PleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh data.
        /// </summary>
        public static string OPCManager_Refresh {
            get {
                return ResourceManager.GetString("OPCManager_Refresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string OPCManager_ShowAll {
            get {
                return ResourceManager.GetString("OPCManager_ShowAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping of Off-Page Connectors of different Hookup classes is possible according to Options.
        ///
        ///A conflicting Property may be adopted by both Off-Page Connectors. If this happens, they are probably not suitable for Mapping. Select the link to learn more..
        /// </summary>
        public static string OPCManager_ShowAllConflicts {
            get {
                return ResourceManager.GetString("OPCManager_ShowAllConflicts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show all (unfiltered) rows.
        /// </summary>
        public static string OPCManager_ShowAllProperties {
            get {
                return ResourceManager.GetString("OPCManager_ShowAllProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Drawings.
        /// </summary>
        public static string OPCManager_ShowDrawings {
            get {
                return ResourceManager.GetString("OPCManager_ShowDrawings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show in Off-Page Connector Manager.
        /// </summary>
        public static string OPCManager_ShowInOPCManager {
            get {
                return ResourceManager.GetString("OPCManager_ShowInOPCManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Already connected.
        /// </summary>
        public static string OPCManager_Status_AlreadyConnected {
            get {
                return ResourceManager.GetString("OPCManager_Status_AlreadyConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Different Hookup classes.
        /// </summary>
        public static string OPCManager_Status_DifferentClasses {
            get {
                return ResourceManager.GetString("OPCManager_Status_DifferentClasses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Different Line Groups.
        /// </summary>
        public static string OPCManager_Status_DifferentLineGroup {
            get {
                return ResourceManager.GetString("OPCManager_Status_DifferentLineGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inconsistencies.
        /// </summary>
        public static string OPCManager_Status_Inconsistent {
            get {
                return ResourceManager.GetString("OPCManager_Status_Inconsistent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N:n not allowed.
        /// </summary>
        public static string OPCManager_Status_NToNRelationsNotAllowed {
            get {
                return ResourceManager.GetString("OPCManager_Status_NToNRelationsNotAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Off-Page Connectors.
        /// </summary>
        public static string OPCManager_Status_OffPageConnectors {
            get {
                return ResourceManager.GetString("OPCManager_Status_OffPageConnectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unconnected.
        /// </summary>
        public static string OPCManager_Status_Unconnected {
            get {
                return ResourceManager.GetString("OPCManager_Status_Unconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select OK to update the connected Off-Page Connectors.|Select Cancel to open the Off-Page Connector Manager..
        /// </summary>
        public static string OPCManager_UpdateOPCs {
            get {
                return ResourceManager.GetString("OPCManager_UpdateOPCs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update involved Off-Page Connectors.
        /// </summary>
        public static string OPCManager_UpdateOPCsInProject {
            get {
                return ResourceManager.GetString("OPCManager_UpdateOPCsInProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait till on-going Revert is complete.
        /// </summary>
        public static string OPCManager_WaitTillRevertIsComplete {
            get {
                return ResourceManager.GetString("OPCManager_WaitTillRevertIsComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait till ongoing save is complete.
        /// </summary>
        public static string OPCManager_WaitTillSaveIsComplete {
            get {
                return ResourceManager.GetString("OPCManager_WaitTillSaveIsComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show filtered rows.
        /// </summary>
        public static string OPCManagerShowFiltered {
            get {
                return ResourceManager.GetString("OPCManagerShowFiltered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap OPCRed16 {
            get {
                object obj = ResourceManager.GetObject("OPCRed16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap OPCRed16Dark {
            get {
                object obj = ResourceManager.GetObject("OPCRed16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping Direction.
        /// </summary>
        public static string OPCSettings_MappingDirection {
            get {
                return ResourceManager.GetString("OPCSettings_MappingDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag.
        /// </summary>
        public static string OPCSettings_MappingDirection_Drag {
            get {
                return ResourceManager.GetString("OPCSettings_MappingDirection_Drag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incoming.
        /// </summary>
        public static string OPCSettings_MappingDirection_Incoming {
            get {
                return ResourceManager.GetString("OPCSettings_MappingDirection_Incoming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string OPCSettings_MappingDirection_None {
            get {
                return ResourceManager.GetString("OPCSettings_MappingDirection_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outgoing.
        /// </summary>
        public static string OPCSettings_MappingDirection_Outgoing {
            get {
                return ResourceManager.GetString("OPCSettings_MappingDirection_Outgoing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite existing Attribute values if connected Off-Page Connector is not empty.
        /// </summary>
        public static string OPCSettings_OverrideIfEmpty {
            get {
                return ResourceManager.GetString("OPCSettings_OverrideIfEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap OPCUpdate {
            get {
                object obj = ResourceManager.GetObject("OPCUpdate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap OPCUpdate_dark {
            get {
                object obj = ResourceManager.GetObject("OPCUpdate_dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open.
        /// </summary>
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Open.
        /// </summary>
        public static string OpenBtn {
            get {
                return ResourceManager.GetString("OpenBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Data Source....
        /// </summary>
        public static string OpenDataSource {
            get {
                return ResourceManager.GetString("OpenDataSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Data Source Group....
        /// </summary>
        public static string OpenDataSourceGroup {
            get {
                return ResourceManager.GetString("OpenDataSourceGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot open drawing &apos;{0}&apos; because this drawing is open in another session..
        /// </summary>
        public static string OpenDrawing_DwgUsed {
            get {
                return ResourceManager.GetString("OpenDrawing_DwgUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot open AutoCAD.
        /// </summary>
        public static string OpenDrawing_DwgUsed1 {
            get {
                return ResourceManager.GetString("OpenDrawing_DwgUsed1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected Off-Page Connectors{0}&quot;{1}&quot;.
        /// </summary>
        public static string OpenDrawing_DwgUsed11 {
            get {
                return ResourceManager.GetString("OpenDrawing_DwgUsed11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close the drawing in other session and open it here? This might discard unsaved changes..
        /// </summary>
        public static string OpenDrawing_DwgUsed2 {
            get {
                return ResourceManager.GetString("OpenDrawing_DwgUsed2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drawings|*.dwg;*.dxf|All Files (*.*)|*.*.
        /// </summary>
        public static string OpenFileDialogAutocadGroupFilter {
            get {
                return ResourceManager.GetString("OpenFileDialogAutocadGroupFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Source Groups|*.odg|All Files (*.*)|*.*.
        /// </summary>
        public static string OpenFileDialogOdsGroupFilter {
            get {
                return ResourceManager.GetString("OpenFileDialogOdsGroupFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Source Files|*.ods|All Files (*.*)|*.*.
        /// </summary>
        public static string OpenFileDialogOdsLinkFilter {
            get {
                return ResourceManager.GetString("OpenFileDialogOdsLinkFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to P&amp;&amp;ID3D Projects|*.p3dproj|All Files (*.*)|*.*.
        /// </summary>
        public static string OpenFileDialogPID3DProjectFilter {
            get {
                return ResourceManager.GetString("OpenFileDialogPID3DProjectFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Projects|*.pidproj|All Files (*.*)|*.*.
        /// </summary>
        public static string OpenFileDialogProjectFilter {
            get {
                return ResourceManager.GetString("OpenFileDialogProjectFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQLite Databases|*.sqlite|All Files (*.*)|*.*.
        /// </summary>
        public static string OpenFileDialogSqliteFilter {
            get {
                return ResourceManager.GetString("OpenFileDialogSqliteFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Link Files|*.udl|All Files (*.*)|*.*.
        /// </summary>
        public static string OpenFileDialogUdlFilter {
            get {
                return ResourceManager.GetString("OpenFileDialogUdlFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to open all connected drawings when starting the project or your Default Project?.
        /// </summary>
        public static string OpeningProjectDrawingsHistoryPromptText {
            get {
                return ResourceManager.GetString("OpeningProjectDrawingsHistoryPromptText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Group....
        /// </summary>
        public static string OpenMruGroup {
            get {
                return ResourceManager.GetString("OpenMruGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Project....
        /// </summary>
        public static string OpenMruProject {
            get {
                return ResourceManager.GetString("OpenMruProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read-only.
        /// </summary>
        public static string OpenReadOnly {
            get {
                return ResourceManager.GetString("OpenReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Symbols Palette on startup.
        /// </summary>
        public static string OpenSymbolsPaletteOnStartup {
            get {
                return ResourceManager.GetString("OpenSymbolsPaletteOnStartup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap OpenTagWindow_16x16 {
            get {
                object obj = ResourceManager.GetObject("OpenTagWindow_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Text Editor....
        /// </summary>
        public static string OpenText {
            get {
                return ResourceManager.GetString("OpenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to equal.
        /// </summary>
        public static string Operator_Equal {
            get {
                return ResourceManager.GetString("Operator_Equal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to greater.
        /// </summary>
        public static string Operator_Greater {
            get {
                return ResourceManager.GetString("Operator_Greater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to greater or equal.
        /// </summary>
        public static string Operator_GreaterOrEqual {
            get {
                return ResourceManager.GetString("Operator_GreaterOrEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to less.
        /// </summary>
        public static string Operator_Less {
            get {
                return ResourceManager.GetString("Operator_Less", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to less or equal.
        /// </summary>
        public static string Operator_LessOrEqual {
            get {
                return ResourceManager.GetString("Operator_LessOrEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to not equal.
        /// </summary>
        public static string Operator_NotEqual {
            get {
                return ResourceManager.GetString("Operator_NotEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string OpposingFlangeDeleteBtnText {
            get {
                return ResourceManager.GetString("OpposingFlangeDeleteBtnText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opposing Flange.
        /// </summary>
        public static string OpposingFlangeHeaderText {
            get {
                return ResourceManager.GetString("OpposingFlangeHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flange gasket Sheet that is generated as an accessory..
        /// </summary>
        public static string OpposingFlanges_Description {
            get {
                return ResourceManager.GetString("OpposingFlanges_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FlangeEnd Type.
        /// </summary>
        public static string OpposingFlanges_FlangeEndType {
            get {
                return ResourceManager.GetString("OpposingFlanges_FlangeEndType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FL.
        /// </summary>
        public static string OpposingFlanges_FlangeEndType_FL {
            get {
                return ResourceManager.GetString("OpposingFlanges_FlangeEndType_FL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbol End Type.
        /// </summary>
        public static string OpposingFlanges_FlangeEndType_SymbolEndType {
            get {
                return ResourceManager.GetString("OpposingFlanges_FlangeEndType_SymbolEndType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opposing Flanges.
        /// </summary>
        public static string OpposingFlanges_PageName {
            get {
                return ResourceManager.GetString("OpposingFlanges_PageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options:.
        /// </summary>
        public static string OptionsWithColon {
            get {
                return ResourceManager.GetString("OptionsWithColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order.
        /// </summary>
        public static string Order {
            get {
                return ResourceManager.GetString("Order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Order_BLTR_Horizontal_16x16 {
            get {
                object obj = ResourceManager.GetObject("Order_BLTR_Horizontal_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Order_BLTR_Vertical_16x16 {
            get {
                object obj = ResourceManager.GetObject("Order_BLTR_Vertical_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Order_BRTL_Horizontal_16x16 {
            get {
                object obj = ResourceManager.GetObject("Order_BRTL_Horizontal_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Order_BRTL_Vertical_16x16 {
            get {
                object obj = ResourceManager.GetObject("Order_BRTL_Vertical_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Order_TLBR_Horizontal_16x16 {
            get {
                object obj = ResourceManager.GetObject("Order_TLBR_Horizontal_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Order_TLBR_Vertical_16x16 {
            get {
                object obj = ResourceManager.GetObject("Order_TLBR_Vertical_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Order_TRBL_Horizontal_16x16 {
            get {
                object obj = ResourceManager.GetObject("Order_TRBL_Horizontal_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
