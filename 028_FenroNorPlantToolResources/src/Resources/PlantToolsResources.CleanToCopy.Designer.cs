namespace FenroNor.PlantToolResources.Resources
{
    public partial class PlantToolsResources
    {
        public static string CleanRevisionsTable_TaskDialog_Task_Content_NotNeededKeyMultiple
        {
            get
            {
                return ResourceManager.GetString("CleanRevisionsTable_TaskDialog_Task_Content_NotNeededKeyMultiple", resourceCulture);
            }
        }

        public static string CleanRevisionsTable_TaskDialog_Task_Content_NotNeededKeySingle
        {
            get
            {
                return ResourceManager.GetString("CleanRevisionsTable_TaskDialog_Task_Content_NotNeededKeySingle", resourceCulture);
            }
        }

        public static string CleanRevisionsTable_TaskDialog_Task_Hide
        {
            get
            {
                return ResourceManager.GetString("CleanRevisionsTable_TaskDialog_Task_Hide", resourceCulture);
            }
        }

        public static string CleanRevisionsTable_TaskDialog_Task_Remove
        {
            get
            {
                return ResourceManager.GetString("CleanRevisionsTable_TaskDialog_Task_Remove", resourceCulture);
            }
        }

        public static string CleanRevisionsTable_TaskDialog_Task_Restore
        {
            get
            {
                return ResourceManager.GetString("CleanRevisionsTable_TaskDialog_Task_Restore", resourceCulture);
            }
        }

        public static string ClearValue
        {
            get
            {
                return ResourceManager.GetString("ClearValue", resourceCulture);
            }
        }

        public static string ClearValue_ChangeExpression_ToolTip
        {
            get
            {
                return ResourceManager.GetString("ClearValue_ChangeExpression_ToolTip", resourceCulture);
            }
        }

        public static string ClearValue_ExpressionEditor_Title
        {
            get
            {
                return ResourceManager.GetString("ClearValue_ExpressionEditor_Title", resourceCulture);
            }
        }

        public static string ClearValue_SetExpression_ToolTip
        {
            get
            {
                return ResourceManager.GetString("ClearValue_SetExpression_ToolTip", resourceCulture);
            }
        }

        public static string ClearValue_ToolTip
        {
            get
            {
                return ResourceManager.GetString("ClearValue_ToolTip", resourceCulture);
            }
        }

        public static string Close
        {
            get
            {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }

        public static string Close_Btn
        {
            get
            {
                return ResourceManager.GetString("Close_Btn", resourceCulture);
            }
        }

        public static string CloseBtn
        {
            get
            {
                return ResourceManager.GetString("CloseBtn", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap CloseImage
        {
            get
            {
                object obj = ResourceManager.GetObject("CloseImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string CloseProjectAfterCreationOrUpdate
        {
            get
            {
                return ResourceManager.GetString("CloseProjectAfterCreationOrUpdate", resourceCulture);
            }
        }

        public static string CloseToolPalette
        {
            get
            {
                return ResourceManager.GetString("CloseToolPalette", resourceCulture);
            }
        }

        public static string ClosingDrawings
        {
            get
            {
                return ResourceManager.GetString("ClosingDrawings", resourceCulture);
            }
        }

        public static string ClosingProjectDrawingsHistoryPromptText
        {
            get
            {
                return ResourceManager.GetString("ClosingProjectDrawingsHistoryPromptText", resourceCulture);
            }
        }

        public static string CloudSupportingAutoCADVersionCheck_Instruction
        {
            get
            {
                return ResourceManager.GetString("CloudSupportingAutoCADVersionCheck_Instruction", resourceCulture);
            }
        }

        public static string CloudSupportingAutoCADVersionCheck_Message
        {
            get
            {
                return ResourceManager.GetString("CloudSupportingAutoCADVersionCheck_Message", resourceCulture);
            }
        }

        public static string Col_DwtFileName
        {
            get
            {
                return ResourceManager.GetString("Col_DwtFileName", resourceCulture);
            }
        }

        public static string Col_FileProperties
        {
            get
            {
                return ResourceManager.GetString("Col_FileProperties", resourceCulture);
            }
        }

        public static string Col_P3DProperties
        {
            get
            {
                return ResourceManager.GetString("Col_P3DProperties", resourceCulture);
            }
        }

        public static string Col_PageSize
        {
            get
            {
                return ResourceManager.GetString("Col_PageSize", resourceCulture);
            }
        }

        public static string CollaborationNotSupportedDialog_Content00
        {
            get
            {
                return ResourceManager.GetString("CollaborationNotSupportedDialog_Content00", resourceCulture);
            }
        }

        public static string CollaborationNotSupportedDialog_Content01
        {
            get
            {
                return ResourceManager.GetString("CollaborationNotSupportedDialog_Content01", resourceCulture);
            }
        }

        public static string CollaborationNotSupportedDialog_Content1
        {
            get
            {
                return ResourceManager.GetString("CollaborationNotSupportedDialog_Content1", resourceCulture);
            }
        }

        public static string CollaborationNotSupportedDialog_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("CollaborationNotSupportedDialog_MainInstruction", resourceCulture);
            }
        }

        public static string CollapseAll
        {
            get
            {
                return ResourceManager.GetString("CollapseAll", resourceCulture);
            }
        }

        public static string CollapseAllToolMenuItem
        {
            get
            {
                return ResourceManager.GetString("CollapseAllToolMenuItem", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap CollapseGroup
        {
            get
            {
                object obj = ResourceManager.GetObject("CollapseGroup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string CollapseToolMenuItem
        {
            get
            {
                return ResourceManager.GetString("CollapseToolMenuItem", resourceCulture);
            }
        }

        public static string CollapseTreeAllToolMenuItem
        {
            get
            {
                return ResourceManager.GetString("CollapseTreeAllToolMenuItem", resourceCulture);
            }
        }

        public static string CollectBoltDataWaitInfo_Header
        {
            get
            {
                return ResourceManager.GetString("CollectBoltDataWaitInfo_Header", resourceCulture);
            }
        }

        public static string CollectBoltDataWaitInfo_Message
        {
            get
            {
                return ResourceManager.GetString("CollectBoltDataWaitInfo_Message", resourceCulture);
            }
        }

        public static string CollectingLinegroups_Caption
        {
            get
            {
                return ResourceManager.GetString("CollectingLinegroups_Caption", resourceCulture);
            }
        }

        public static string CollectingLinegroups_Description
        {
            get
            {
                return ResourceManager.GetString("CollectingLinegroups_Description", resourceCulture);
            }
        }

        public static string Color
        {
            get
            {
                return ResourceManager.GetString("Color", resourceCulture);
            }
        }

        public static string Color_Blue
        {
            get
            {
                return ResourceManager.GetString("Color_Blue", resourceCulture);
            }
        }

        public static string Color_Cyan
        {
            get
            {
                return ResourceManager.GetString("Color_Cyan", resourceCulture);
            }
        }

        public static string Color_Green
        {
            get
            {
                return ResourceManager.GetString("Color_Green", resourceCulture);
            }
        }

        public static string Color_Magenta
        {
            get
            {
                return ResourceManager.GetString("Color_Magenta", resourceCulture);
            }
        }

        public static string Color_Red
        {
            get
            {
                return ResourceManager.GetString("Color_Red", resourceCulture);
            }
        }

        public static string Color_Select
        {
            get
            {
                return ResourceManager.GetString("Color_Select", resourceCulture);
            }
        }

        public static string Color_White
        {
            get
            {
                return ResourceManager.GetString("Color_White", resourceCulture);
            }
        }

        public static string Color_Yellow
        {
            get
            {
                return ResourceManager.GetString("Color_Yellow", resourceCulture);
            }
        }

        public static string Coloring_Colon
        {
            get
            {
                return ResourceManager.GetString("Coloring_Colon", resourceCulture);
            }
        }

        public static string ColorsForLinkStatus
        {
            get
            {
                return ResourceManager.GetString("ColorsForLinkStatus", resourceCulture);
            }
        }

        public static string ColorText
        {
            get
            {
                return ResourceManager.GetString("ColorText", resourceCulture);
            }
        }

        public static string Column
        {
            get
            {
                return ResourceManager.GetString("Column", resourceCulture);
            }
        }

        public static string Column_Field
        {
            get
            {
                return ResourceManager.GetString("Column_Field", resourceCulture);
            }
        }

        public static string Column_Filter
        {
            get
            {
                return ResourceManager.GetString("Column_Filter", resourceCulture);
            }
        }

        public static string Column_SortOrder
        {
            get
            {
                return ResourceManager.GetString("Column_SortOrder", resourceCulture);
            }
        }

        public static string ColumnNotFound
        {
            get
            {
                return ResourceManager.GetString("ColumnNotFound", resourceCulture);
            }
        }

        public static string ColumnOrderPage_Heading
        {
            get
            {
                return ResourceManager.GetString("ColumnOrderPage_Heading", resourceCulture);
            }
        }

        public static string ColumnOrer_Description
        {
            get
            {
                return ResourceManager.GetString("ColumnOrer_Description", resourceCulture);
            }
        }

        public static string Columnsorder
        {
            get
            {
                return ResourceManager.GetString("Columnsorder", resourceCulture);
            }
        }

        public static string CommitChanges
        {
            get
            {
                return ResourceManager.GetString("CommitChanges", resourceCulture);
            }
        }

        public static string Common_Image
        {
            get
            {
                return ResourceManager.GetString("Common_Image", resourceCulture);
            }
        }

        public static string Common_Spec
        {
            get
            {
                return ResourceManager.GetString("Common_Spec", resourceCulture);
            }
        }

        public static string CompareImpossibleNoPrevious
        {
            get
            {
                return ResourceManager.GetString("CompareImpossibleNoPrevious", resourceCulture);
            }
        }

        public static string CompareImpossibleNoVersion
        {
            get
            {
                return ResourceManager.GetString("CompareImpossibleNoVersion", resourceCulture);
            }
        }

        public static string CompareMode_Additions
        {
            get
            {
                return ResourceManager.GetString("CompareMode_Additions", resourceCulture);
            }
        }

        public static string CompareMode_Changes
        {
            get
            {
                return ResourceManager.GetString("CompareMode_Changes", resourceCulture);
            }
        }

        public static string CompareMode_Deletions
        {
            get
            {
                return ResourceManager.GetString("CompareMode_Deletions", resourceCulture);
            }
        }

        public static string CompareMode_NoChanges
        {
            get
            {
                return ResourceManager.GetString("CompareMode_NoChanges", resourceCulture);
            }
        }

        public static string CompareVersionsRevisions
        {
            get
            {
                return ResourceManager.GetString("CompareVersionsRevisions", resourceCulture);
            }
        }

        public static string CompoundJointsText
        {
            get
            {
                return ResourceManager.GetString("CompoundJointsText", resourceCulture);
            }
        }

        public static string Config_NoConfigChecked_Content0
        {
            get
            {
                return ResourceManager.GetString("Config_NoConfigChecked_Content0", resourceCulture);
            }
        }

        public static string Config_NoConfigChecked_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Config_NoConfigChecked_MainInstruction", resourceCulture);
            }
        }

        public static string Configs_ImportFiles
        {
            get
            {
                return ResourceManager.GetString("Configs_ImportFiles", resourceCulture);
            }
        }

        public static string ConfigurationError
        {
            get
            {
                return ResourceManager.GetString("ConfigurationError", resourceCulture);
            }
        }

        public static string ConfigurationExistsDialog_Content0_Line0
        {
            get
            {
                return ResourceManager.GetString("ConfigurationExistsDialog_Content0_Line0", resourceCulture);
            }
        }

        public static string ConfigurationExistsDialog_Content0_Line1
        {
            get
            {
                return ResourceManager.GetString("ConfigurationExistsDialog_Content0_Line1", resourceCulture);
            }
        }

        public static string ConfigurationExistsDialog_Main
        {
            get
            {
                return ResourceManager.GetString("ConfigurationExistsDialog_Main", resourceCulture);
            }
        }

        public static string ConfigurationFilesLabelPR
        {
            get
            {
                return ResourceManager.GetString("ConfigurationFilesLabelPR", resourceCulture);
            }
        }

        public static string ConfigurationName
        {
            get
            {
                return ResourceManager.GetString("ConfigurationName", resourceCulture);
            }
        }

        public static string ConfigurationNotFound
        {
            get
            {
                return ResourceManager.GetString("ConfigurationNotFound", resourceCulture);
            }
        }

        public static string ConfigurationType_NonSpecDriven
        {
            get
            {
                return ResourceManager.GetString("ConfigurationType_NonSpecDriven", resourceCulture);
            }
        }

        public static string ConfigurationType_NonSpecDriven_Description
        {
            get
            {
                return ResourceManager.GetString("ConfigurationType_NonSpecDriven_Description", resourceCulture);
            }
        }

        public static string ConfigurationType_SpecDriven
        {
            get
            {
                return ResourceManager.GetString("ConfigurationType_SpecDriven", resourceCulture);
            }
        }

        public static string ConfigurationType_SpecDriven_Description
        {
            get
            {
                return ResourceManager.GetString("ConfigurationType_SpecDriven_Description", resourceCulture);
            }
        }

        public static string Connect3dNozzleTo2dNozzle_SelectionMsg
        {
            get
            {
                return ResourceManager.GetString("Connect3dNozzleTo2dNozzle_SelectionMsg", resourceCulture);
            }
        }

        public static string ConnectionSetting_Invalid_Password
        {
            get
            {
                return ResourceManager.GetString("ConnectionSetting_Invalid_Password", resourceCulture);
            }
        }

        public static string ConnectionSetting_Invalid_ServerName
        {
            get
            {
                return ResourceManager.GetString("ConnectionSetting_Invalid_ServerName", resourceCulture);
            }
        }

        public static string ConnectionSetting_Invalid_UserName
        {
            get
            {
                return ResourceManager.GetString("ConnectionSetting_Invalid_UserName", resourceCulture);
            }
        }

        public static string ContextMenu_AddOwnedGNPO
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_AddOwnedGNPO", resourceCulture);
            }
        }

        public static string ContextMenu_AddOwnedNGNPO
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_AddOwnedNGNPO", resourceCulture);
            }
        }

        public static string ContextMenu_ChangeToDbValue
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_ChangeToDbValue", resourceCulture);
            }
        }

        public static string ContextMenu_ChangeToOldValue
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_ChangeToOldValue", resourceCulture);
            }
        }

        public static string ContextMenu_ChangeValue_EMPTY
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_ChangeValue_EMPTY", resourceCulture);
            }
        }

        public static string ContextMenu_ConvertToGraphical
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_ConvertToGraphical", resourceCulture);
            }
        }

        public static string ContextMenu_ConvertToNonGraphical
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_ConvertToNonGraphical", resourceCulture);
            }
        }

        public static string ContextMenu_DeleteNPO
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_DeleteNPO", resourceCulture);
            }
        }

        public static string ContextMenu_Ignore
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_Ignore", resourceCulture);
            }
        }

        public static string ContextMenu_OpenPropertiesPalette
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_OpenPropertiesPalette", resourceCulture);
            }
        }

        public static string ContextMenu_OpenRelationshipPanel
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_OpenRelationshipPanel", resourceCulture);
            }
        }

        public static string ContextMenu_OpenTagConflictsPanel
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_OpenTagConflictsPanel", resourceCulture);
            }
        }

        public static string ContextMenu_Restore
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_Restore", resourceCulture);
            }
        }

        public static string ContextMenu_RestoreLayers
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_RestoreLayers", resourceCulture);
            }
        }

        public static string ContextMenu_Zoom
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_Zoom", resourceCulture);
            }
        }

        public static string ContextMenu_ZoomLayer
        {
            get
            {
                return ResourceManager.GetString("ContextMenu_ZoomLayer", resourceCulture);
            }
        }

        public static string ContextMenuItem_LinkLineAnnoWithLeader
        {
            get
            {
                return ResourceManager.GetString("ContextMenuItem_LinkLineAnnoWithLeader", resourceCulture);
            }
        }

        public static string ContextMenuItem_LinkLineAnnoWithoutLeader
        {
            get
            {
                return ResourceManager.GetString("ContextMenuItem_LinkLineAnnoWithoutLeader", resourceCulture);
            }
        }

        public static string ContextMenuItem_ShowAllLinkLineAnno
        {
            get
            {
                return ResourceManager.GetString("ContextMenuItem_ShowAllLinkLineAnno", resourceCulture);
            }
        }

        public static string ContextMenuItem_ShowLinkSLINE
        {
            get
            {
                return ResourceManager.GetString("ContextMenuItem_ShowLinkSLINE", resourceCulture);
            }
        }

        public static string ContextMenuItem_UnlinkAllLineAnno
        {
            get
            {
                return ResourceManager.GetString("ContextMenuItem_UnlinkAllLineAnno", resourceCulture);
            }
        }

        public static string ContextMenuItem_UnLinkLineAnno
        {
            get
            {
                return ResourceManager.GetString("ContextMenuItem_UnLinkLineAnno", resourceCulture);
            }
        }

        public static string ContinueBtn
        {
            get
            {
                return ResourceManager.GetString("ContinueBtn", resourceCulture);
            }
        }

        public static string CoordinateBaseValueShowPrompt
        {
            get
            {
                return ResourceManager.GetString("CoordinateBaseValueShowPrompt", resourceCulture);
            }
        }

        public static string Coordinates
        {
            get
            {
                return ResourceManager.GetString("Coordinates", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_BasePoint_DelimiterMistake
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_BasePoint_DelimiterMistake", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_BasePoint_Empty
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_BasePoint_Empty", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_BasePoint_EmptyX
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_BasePoint_EmptyX", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_BasePoint_EmptyY
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_BasePoint_EmptyY", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_BasePoint_EmptyZ
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_BasePoint_EmptyZ", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_BasePoint_NotEnough
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_BasePoint_NotEnough", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_BasePoint_TooMany
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_BasePoint_TooMany", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_BasePoint_WrongX
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_BasePoint_WrongX", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_BasePoint_WrongY
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_BasePoint_WrongY", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_BasePoint_WrongZ
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_BasePoint_WrongZ", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_ExcludeDefinition_WrongCharsIncluded
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_ExcludeDefinition_WrongCharsIncluded", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_GridCell_DelimiterMistake
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_GridCell_DelimiterMistake", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_GridCell_Empty
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_GridCell_Empty", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_GridCell_EmptyX
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_GridCell_EmptyX", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_GridCell_EmptyY
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_GridCell_EmptyY", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_GridCell_EmptyZ
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_GridCell_EmptyZ", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_GridCell_NotEnough
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_GridCell_NotEnough", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_GridCell_TooMany
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_GridCell_TooMany", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_GridCell_WrongX
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_GridCell_WrongX", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_GridCell_WrongY
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_GridCell_WrongY", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_GridCell_WrongZ
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_GridCell_WrongZ", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_PropName_InvalidChars
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_PropName_InvalidChars", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_PropName_NumberAtStart
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_PropName_NumberAtStart", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_TagFormat_DelimiterMistake
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_TagFormat_DelimiterMistake", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_TagFormat_Empty
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_TagFormat_Empty", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_TagFormat_EmptyX
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_TagFormat_EmptyX", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_TagFormat_EmptyY
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_TagFormat_EmptyY", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_TagFormat_EmptyZ
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_TagFormat_EmptyZ", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_TagFormat_NotEnough
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_TagFormat_NotEnough", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_TagFormat_TooMany
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_TagFormat_TooMany", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_TagFormat_WrongX
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_TagFormat_WrongX", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_TagFormat_WrongY
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_TagFormat_WrongY", resourceCulture);
            }
        }

        public static string CoordinatesSettings_Validate_TagFormat_WrongZ
        {
            get
            {
                return ResourceManager.GetString("CoordinatesSettings_Validate_TagFormat_WrongZ", resourceCulture);
            }
        }

        public static string CoordSet_CoordAxis
        {
            get
            {
                return ResourceManager.GetString("CoordSet_CoordAxis", resourceCulture);
            }
        }

        public static string CoordSet_CoordAxisDescription
        {
            get
            {
                return ResourceManager.GetString("CoordSet_CoordAxisDescription", resourceCulture);
            }
        }

        public static string CoordSet_CoordAxisExcludeDescription
        {
            get
            {
                return ResourceManager.GetString("CoordSet_CoordAxisExcludeDescription", resourceCulture);
            }
        }

        public static string CoordSet_CoordAxisValue
        {
            get
            {
                return ResourceManager.GetString("CoordSet_CoordAxisValue", resourceCulture);
            }
        }

        public static string CoordSet_CoordBase
        {
            get
            {
                return ResourceManager.GetString("CoordSet_CoordBase", resourceCulture);
            }
        }

        public static string CoordSet_CoordBaseDescription
        {
            get
            {
                return ResourceManager.GetString("CoordSet_CoordBaseDescription", resourceCulture);
            }
        }

        public static string CoordSet_CoordBaseValue
        {
            get
            {
                return ResourceManager.GetString("CoordSet_CoordBaseValue", resourceCulture);
            }
        }

        public static string CoordSet_CoordGrid
        {
            get
            {
                return ResourceManager.GetString("CoordSet_CoordGrid", resourceCulture);
            }
        }

        public static string CoordSet_CoordGridDescription
        {
            get
            {
                return ResourceManager.GetString("CoordSet_CoordGridDescription", resourceCulture);
            }
        }

        public static string CoordSet_CoordGridValue
        {
            get
            {
                return ResourceManager.GetString("CoordSet_CoordGridValue", resourceCulture);
            }
        }

        public static string CoordSet_DwgCategory
        {
            get
            {
                return ResourceManager.GetString("CoordSet_DwgCategory", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap Copy12x12
        {
            get
            {
                object obj = ResourceManager.GetObject("Copy12x12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap Copy12x12_Disabled
        {
            get
            {
                object obj = ResourceManager.GetObject("Copy12x12_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string CopyCollaborationProjectDialog_Content
        {
            get
            {
                return ResourceManager.GetString("CopyCollaborationProjectDialog_Content", resourceCulture);
            }
        }

        public static string CopyCollaborationProjectDialog_Copy
        {
            get
            {
                return ResourceManager.GetString("CopyCollaborationProjectDialog_Copy", resourceCulture);
            }
        }

        public static string CopyCollaborationProjectDialog_ExpandedInfoLine0
        {
            get
            {
                return ResourceManager.GetString("CopyCollaborationProjectDialog_ExpandedInfoLine0", resourceCulture);
            }
        }

        public static string CopyCollaborationProjectDialog_ExpandedInfoLine1
        {
            get
            {
                return ResourceManager.GetString("CopyCollaborationProjectDialog_ExpandedInfoLine1", resourceCulture);
            }
        }

        public static string CopyCollaborationProjectDialog_ExpandedInfoLine2
        {
            get
            {
                return ResourceManager.GetString("CopyCollaborationProjectDialog_ExpandedInfoLine2", resourceCulture);
            }
        }

        public static string CopyCollaborationProjectDialog_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("CopyCollaborationProjectDialog_MainInstruction", resourceCulture);
            }
        }

        public static string CopyDrawingToProject_Select_Title
        {
            get
            {
                return ResourceManager.GetString("CopyDrawingToProject_Select_Title", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap CopyImage12x12
        {
            get
            {
                object obj = ResourceManager.GetObject("CopyImage12x12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string CopyLinkFileToProject_AlreadyExists
        {
            get
            {
                return ResourceManager.GetString("CopyLinkFileToProject_AlreadyExists", resourceCulture);
            }
        }

        public static string CopyLinkFileToProject_Error
        {
            get
            {
                return ResourceManager.GetString("CopyLinkFileToProject_Error", resourceCulture);
            }
        }

        public static string CopyLinkFileToProject_Select_Title_Copy
        {
            get
            {
                return ResourceManager.GetString("CopyLinkFileToProject_Select_Title_Copy", resourceCulture);
            }
        }

        public static string CopyLinkFileToProject_Select_Title_Link
        {
            get
            {
                return ResourceManager.GetString("CopyLinkFileToProject_Select_Title_Link", resourceCulture);
            }
        }

        public static string CopyP3DToPID
        {
            get
            {
                return ResourceManager.GetString("CopyP3DToPID", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap CopyPasteMode_Copy
        {
            get
            {
                object obj = ResourceManager.GetObject("CopyPasteMode_Copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string CopyPasteMode_Copy_Checkbox_Checked_Tooltip
        {
            get
            {
                return ResourceManager.GetString("CopyPasteMode_Copy_Checkbox_Checked_Tooltip", resourceCulture);
            }
        }

        public static string CopyPasteMode_Copy_Checkbox_UnChecked_Tooltip
        {
            get
            {
                return ResourceManager.GetString("CopyPasteMode_Copy_Checkbox_UnChecked_Tooltip", resourceCulture);
            }
        }

        public static string CopyPasteMode_Copy_DeSelectAll_Menuline
        {
            get
            {
                return ResourceManager.GetString("CopyPasteMode_Copy_DeSelectAll_Menuline", resourceCulture);
            }
        }

        public static string CopyPasteMode_Copy_InvertSelection_Menuline
        {
            get
            {
                return ResourceManager.GetString("CopyPasteMode_Copy_InvertSelection_Menuline", resourceCulture);
            }
        }

        public static string CopyPasteMode_Copy_MenuLine
        {
            get
            {
                return ResourceManager.GetString("CopyPasteMode_Copy_MenuLine", resourceCulture);
            }
        }

        public static string CopyPasteMode_Copy_MenuLine_Tooltip_Title
        {
            get
            {
                return ResourceManager.GetString("CopyPasteMode_Copy_MenuLine_Tooltip_Title", resourceCulture);
            }
        }

        public static string CopyPasteMode_Copy_MenuLine_Tooltip_Info
        {
            get
            {
                return ResourceManager.GetString("CopyPasteMode_Copy_MenuLine_Tooltip_Info", resourceCulture);
            }
        }

        public static string CopyPasteMode_Copy_SelectAll_Menuline
        {
            get
            {
                return ResourceManager.GetString("CopyPasteMode_Copy_SelectAll_Menuline", resourceCulture);
            }
        }

        public static string CopyPasteMode_Copy_Tooltip_Info
        {
            get
            {
                return ResourceManager.GetString("CopyPasteMode_Copy_Tooltip_Info", resourceCulture);
            }
        }

        public static string CopyPasteMode_Copy_Tooltip_Title
        {
            get
            {
                return ResourceManager.GetString("CopyPasteMode_Copy_Tooltip_Title", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap CopyPasteMode_Neutral
        {
            get
            {
                object obj = ResourceManager.GetObject("CopyPasteMode_Neutral", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string CopyPasteMode_Neutral_MenuLine
        {
            get
            {
                return ResourceManager.GetString("CopyPasteMode_Neutral_MenuLine", resourceCulture);
            }
        }
    }
}
