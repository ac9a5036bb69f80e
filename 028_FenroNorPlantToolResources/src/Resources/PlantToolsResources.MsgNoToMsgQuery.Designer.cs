namespace FenroNor.PlantToolResources.Resources
{
    public partial class PlantToolsResources
    {
        public static string Msg_NoAutoPipeSymbolDefined
        {
            get
            {
                return ResourceManager.GetString("Msg_NoAutoPipeSymbolDefined", resourceCulture);
            }
        }

        public static string Msg_NoBorrowedProductLicense
        {
            get
            {
                return ResourceManager.GetString("Msg_NoBorrowedProductLicense", resourceCulture);
            }
        }

        public static string Msg_NoBorrowedProductLicense_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NoBorrowedProductLicense_Content0", resourceCulture);
            }
        }

        public static string Msg_NoCalculationsInProject
        {
            get
            {
                return ResourceManager.GetString("Msg_NoCalculationsInProject", resourceCulture);
            }
        }

        public static string Msg_NoCatalogData
        {
            get
            {
                return ResourceManager.GetString("Msg_NoCatalogData", resourceCulture);
            }
        }

        public static string Msg_NoCatalogData_MappedFieldsCleared
        {
            get
            {
                return ResourceManager.GetString("Msg_NoCatalogData_MappedFieldsCleared", resourceCulture);
            }
        }

        public static string Msg_NoCatalogData_MappedFieldsCleared_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NoCatalogData_MappedFieldsCleared_Content0", resourceCulture);
            }
        }

        public static string Msg_NoCatalogDataFoundAndNoDefaultFlange
        {
            get
            {
                return ResourceManager.GetString("Msg_NoCatalogDataFoundAndNoDefaultFlange", resourceCulture);
            }
        }

        public static string Msg_NoCatalogDataWithQuery_MappedFieldsCleared
        {
            get
            {
                return ResourceManager.GetString("Msg_NoCatalogDataWithQuery_MappedFieldsCleared", resourceCulture);
            }
        }

        public static string Msg_NoCatalogDataWithQuery_MappedFieldsCleared_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NoCatalogDataWithQuery_MappedFieldsCleared_Content0", resourceCulture);
            }
        }

        public static string Msg_NoClashDetected_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NoClashDetected_Content0", resourceCulture);
            }
        }

        public static string Msg_NoClashDetected_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_NoClashDetected_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_NoClassesAddedToCategory
        {
            get
            {
                return ResourceManager.GetString("Msg_NoClassesAddedToCategory", resourceCulture);
            }
        }

        public static string Msg_NoColumnsToFreeze_Conten0
        {
            get
            {
                return ResourceManager.GetString("Msg_NoColumnsToFreeze_Conten0", resourceCulture);
            }
        }

        public static string Msg_NoColumnsToFreeze_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_NoColumnsToFreeze_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_NoCompareModeChecked_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NoCompareModeChecked_Content0", resourceCulture);
            }
        }

        public static string Msg_NoCompareModeChecked_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_NoCompareModeChecked_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_NoData
        {
            get
            {
                return ResourceManager.GetString("Msg_NoData", resourceCulture);
            }
        }

        public static string Msg_NoDrawingSelected_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NoDrawingSelected_Content0", resourceCulture);
            }
        }

        public static string Msg_NoInconsistencies
        {
            get
            {
                return ResourceManager.GetString("Msg_NoInconsistencies", resourceCulture);
            }
        }

        public static string Msg_NoLicenseAvailable
        {
            get
            {
                return ResourceManager.GetString("Msg_NoLicenseAvailable", resourceCulture);
            }
        }

        public static string Msg_NoLicenseAvailable_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NoLicenseAvailable_Content0", resourceCulture);
            }
        }

        public static string Msg_NoLicenseAvailable_Content1
        {
            get
            {
                return ResourceManager.GetString("Msg_NoLicenseAvailable_Content1", resourceCulture);
            }
        }

        public static string Msg_NoLicenseAvailableToBorrow
        {
            get
            {
                return ResourceManager.GetString("Msg_NoLicenseAvailableToBorrow", resourceCulture);
            }
        }

        public static string Msg_NoLinksInTheProject
        {
            get
            {
                return ResourceManager.GetString("Msg_NoLinksInTheProject", resourceCulture);
            }
        }

        public static string Msg_NoLinksInTheProject_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NoLinksInTheProject_Content0", resourceCulture);
            }
        }

        public static string Msg_NoListInProject
        {
            get
            {
                return ResourceManager.GetString("Msg_NoListInProject", resourceCulture);
            }
        }

        public static string Msg_NoMasterNwLicense
        {
            get
            {
                return ResourceManager.GetString("Msg_NoMasterNwLicense", resourceCulture);
            }
        }

        public static string Msg_NoOrphanNPOFound_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NoOrphanNPOFound_Content0", resourceCulture);
            }
        }

        public static string Msg_NoOrphanNPOFound_MainInstuction
        {
            get
            {
                return ResourceManager.GetString("Msg_NoOrphanNPOFound_MainInstuction", resourceCulture);
            }
        }

        public static string Msg_NoSortLevel
        {
            get
            {
                return ResourceManager.GetString("Msg_NoSortLevel", resourceCulture);
            }
        }

        public static string Msg_NoTagFormatAvailable
        {
            get
            {
                return ResourceManager.GetString("Msg_NoTagFormatAvailable", resourceCulture);
            }
        }

        public static string Msg_NoTagFormatAvailable_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NoTagFormatAvailable_Content0", resourceCulture);
            }
        }

        public static string Msg_NoTagFormatAvailable_MainInstuction
        {
            get
            {
                return ResourceManager.GetString("Msg_NoTagFormatAvailable_MainInstuction", resourceCulture);
            }
        }

        public static string Msg_NotASLINE
        {
            get
            {
                return ResourceManager.GetString("Msg_NotASLINE", resourceCulture);
            }
        }

        public static string Msg_NotFoundInDatabase_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NotFoundInDatabase_Content0", resourceCulture);
            }
        }

        public static string Msg_NotFoundInDatabase_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_NotFoundInDatabase_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_NotLineAnno
        {
            get
            {
                return ResourceManager.GetString("Msg_NotLineAnno", resourceCulture);
            }
        }

        public static string Msg_NotLinked
        {
            get
            {
                return ResourceManager.GetString("Msg_NotLinked", resourceCulture);
            }
        }

        public static string Msg_NotPlaced3DobjNotSupported
        {
            get
            {
                return ResourceManager.GetString("Msg_NotPlaced3DobjNotSupported", resourceCulture);
            }
        }

        public static string Msg_NotSupportedAutocadVersion_Content
        {
            get
            {
                return ResourceManager.GetString("Msg_NotSupportedAutocadVersion_Content", resourceCulture);
            }
        }

        public static string Msg_NotSupportedAutocadVersion_Main
        {
            get
            {
                return ResourceManager.GetString("Msg_NotSupportedAutocadVersion_Main", resourceCulture);
            }
        }

        public static string Msg_NotSupportedVersion_Description
        {
            get
            {
                return ResourceManager.GetString("Msg_NotSupportedVersion_Description", resourceCulture);
            }
        }

        public static string Msg_NotSupportedVersion_Header
        {
            get
            {
                return ResourceManager.GetString("Msg_NotSupportedVersion_Header", resourceCulture);
            }
        }

        public static string Msg_NotSupportedVersionForActivation
        {
            get
            {
                return ResourceManager.GetString("Msg_NotSupportedVersionForActivation", resourceCulture);
            }
        }

        public static string Msg_NotSupportedVersionForActivation_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NotSupportedVersionForActivation_Content0", resourceCulture);
            }
        }

        public static string Msg_NoValidLicenseAppDisabled_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NoValidLicenseAppDisabled_Content0", resourceCulture);
            }
        }

        public static string Msg_NoValidLicenseAppDisabled_Content1
        {
            get
            {
                return ResourceManager.GetString("Msg_NoValidLicenseAppDisabled_Content1", resourceCulture);
            }
        }

        public static string Msg_NoValidLicenseAppDisabled_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_NoValidLicenseAppDisabled_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_NozzleConfigAlreadyDefined
        {
            get
            {
                return ResourceManager.GetString("Msg_NozzleConfigAlreadyDefined", resourceCulture);
            }
        }

        public static string Msg_NPO_AddingAtProjectLevel
        {
            get
            {
                return ResourceManager.GetString("Msg_NPO_AddingAtProjectLevel", resourceCulture);
            }
        }

        public static string Msg_NPO_AddingAtProjectLevel_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NPO_AddingAtProjectLevel_Content0", resourceCulture);
            }
        }

        public static string Msg_NPO_ChangeOwnerConfirmation_Content0_Line0
        {
            get
            {
                return ResourceManager.GetString("Msg_NPO_ChangeOwnerConfirmation_Content0_Line0", resourceCulture);
            }
        }

        public static string Msg_NPO_ChangeOwnerConfirmation_Content0_Line1
        {
            get
            {
                return ResourceManager.GetString("Msg_NPO_ChangeOwnerConfirmation_Content0_Line1", resourceCulture);
            }
        }

        public static string Msg_NPO_ChangeOwnerConfirmation_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_NPO_ChangeOwnerConfirmation_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_NPO_FailedToCreateObjects_NoRelationshipTypeBetweenClasses
        {
            get
            {
                return ResourceManager.GetString("Msg_NPO_FailedToCreateObjects_NoRelationshipTypeBetweenClasses", resourceCulture);
            }
        }

        public static string Msg_NPO_FailToRelateObjects_NoRelationshipTypeBetweenClasses
        {
            get
            {
                return ResourceManager.GetString("Msg_NPO_FailToRelateObjects_NoRelationshipTypeBetweenClasses", resourceCulture);
            }
        }

        public static string Msg_NPO_Object_SubObjectsDeleteConfirmation
        {
            get
            {
                return ResourceManager.GetString("Msg_NPO_Object_SubObjectsDeleteConfirmation", resourceCulture);
            }
        }

        public static string Msg_NPO_ObjectDeleteConfirmation
        {
            get
            {
                return ResourceManager.GetString("Msg_NPO_ObjectDeleteConfirmation", resourceCulture);
            }
        }

        public static string Msg_NPO_Objects_SubObjectsDeleteConfirmation
        {
            get
            {
                return ResourceManager.GetString("Msg_NPO_Objects_SubObjectsDeleteConfirmation", resourceCulture);
            }
        }

        public static string Msg_NPO_ObjectsDeleteConfirmation
        {
            get
            {
                return ResourceManager.GetString("Msg_NPO_ObjectsDeleteConfirmation", resourceCulture);
            }
        }

        public static string Msg_NPO_ObjectsDeleteConfirmation_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_NPO_ObjectsDeleteConfirmation_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_NPO_SelectDrawing
        {
            get
            {
                return ResourceManager.GetString("Msg_NPO_SelectDrawing", resourceCulture);
            }
        }

        public static string Msg_NPOIsAssignedToAnotherDwg_Content0_Line0
        {
            get
            {
                return ResourceManager.GetString("Msg_NPOIsAssignedToAnotherDwg_Content0_Line0", resourceCulture);
            }
        }

        public static string Msg_NPOIsAssignedToAnotherDwg_Content0_Line1
        {
            get
            {
                return ResourceManager.GetString("Msg_NPOIsAssignedToAnotherDwg_Content0_Line1", resourceCulture);
            }
        }

        public static string Msg_NPOIsAssignedToAnotherDwg_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_NPOIsAssignedToAnotherDwg_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_NPOObjectsCannotBeInserted
        {
            get
            {
                return ResourceManager.GetString("Msg_NPOObjectsCannotBeInserted", resourceCulture);
            }
        }

        public static string Msg_NPOOwnerPort_NoSpecifiedInWizard
        {
            get
            {
                return ResourceManager.GetString("Msg_NPOOwnerPort_NoSpecifiedInWizard", resourceCulture);
            }
        }

        public static string Msg_NullorEmptyLineArguments_NotAccepted
        {
            get
            {
                return ResourceManager.GetString("Msg_NullorEmptyLineArguments_NotAccepted", resourceCulture);
            }
        }

        public static string Msg_NullOrEmptyParameter
        {
            get
            {
                return ResourceManager.GetString("Msg_NullOrEmptyParameter", resourceCulture);
            }
        }

        public static string Msg_NwActivationOK
        {
            get
            {
                return ResourceManager.GetString("Msg_NwActivationOK", resourceCulture);
            }
        }

        public static string Msg_NwLicenseLost
        {
            get
            {
                return ResourceManager.GetString("Msg_NwLicenseLost", resourceCulture);
            }
        }

        public static string Msg_NwLicenseLost_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_NwLicenseLost_Content0", resourceCulture);
            }
        }

        public static string Msg_NwLicenseLost_Content1
        {
            get
            {
                return ResourceManager.GetString("Msg_NwLicenseLost_Content1", resourceCulture);
            }
        }

        public static string Msg_NwLicenseLost_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_NwLicenseLost_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_NwLicenseNotActivated
        {
            get
            {
                return ResourceManager.GetString("Msg_NwLicenseNotActivated", resourceCulture);
            }
        }

        public static string Msg_NwLicenseServerInternalError
        {
            get
            {
                return ResourceManager.GetString("Msg_NwLicenseServerInternalError", resourceCulture);
            }
        }

        public static string Msg_NwLicensesServerUnreachable
        {
            get
            {
                return ResourceManager.GetString("Msg_NwLicensesServerUnreachable", resourceCulture);
            }
        }

        public static string Msg_NwLicenseUpdateSucceeded
        {
            get
            {
                return ResourceManager.GetString("Msg_NwLicenseUpdateSucceeded", resourceCulture);
            }
        }

        public static string Msg_Obj_NoCatalogDataAssigned
        {
            get
            {
                return ResourceManager.GetString("Msg_Obj_NoCatalogDataAssigned", resourceCulture);
            }
        }

        public static string Msg_Object_Invalid
        {
            get
            {
                return ResourceManager.GetString("Msg_Object_Invalid", resourceCulture);
            }
        }

        public static string Msg_ObjectDwgNotOpened
        {
            get
            {
                return ResourceManager.GetString("Msg_ObjectDwgNotOpened", resourceCulture);
            }
        }

        public static string Msg_ObjectLocatedInClosedDwg
        {
            get
            {
                return ResourceManager.GetString("Msg_ObjectLocatedInClosedDwg", resourceCulture);
            }
        }

        public static string Msg_ObjectLocatedInReadOnlyDwg
        {
            get
            {
                return ResourceManager.GetString("Msg_ObjectLocatedInReadOnlyDwg", resourceCulture);
            }
        }

        public static string Msg_ObjectNotVisibleInTree_Content0_Line0
        {
            get
            {
                return ResourceManager.GetString("Msg_ObjectNotVisibleInTree_Content0_Line0", resourceCulture);
            }
        }

        public static string Msg_ObjectNotVisibleInTree_Content0_Line1
        {
            get
            {
                return ResourceManager.GetString("Msg_ObjectNotVisibleInTree_Content0_Line1", resourceCulture);
            }
        }

        public static string Msg_ObjectNotVisibleInTree_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_ObjectNotVisibleInTree_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_ObjectsCannotBeRelated_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_ObjectsCannotBeRelated_Content0", resourceCulture);
            }
        }

        public static string Msg_ObjectsCannotBeRelated_Content1
        {
            get
            {
                return ResourceManager.GetString("Msg_ObjectsCannotBeRelated_Content1", resourceCulture);
            }
        }

        public static string Msg_ObjectsCannotBeRelated_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_ObjectsCannotBeRelated_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_ObjectWithNoLink
        {
            get
            {
                return ResourceManager.GetString("Msg_ObjectWithNoLink", resourceCulture);
            }
        }

        public static string Msg_OneOrphanNPOFound_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_OneOrphanNPOFound_Content0", resourceCulture);
            }
        }

        public static string Msg_OneOrphanNPOFound_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_OneOrphanNPOFound_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_OnlyEquipmentAndNozzleConfigSupported
        {
            get
            {
                return ResourceManager.GetString("Msg_OnlyEquipmentAndNozzleConfigSupported", resourceCulture);
            }
        }

        public static string Msg_OnlyEquipmentAndNozzleConfigSupported_Content0_Line0
        {
            get
            {
                return ResourceManager.GetString("Msg_OnlyEquipmentAndNozzleConfigSupported_Content0_Line0", resourceCulture);
            }
        }

        public static string Msg_OnlyEquipmentAndNozzleConfigSupported_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_OnlyEquipmentAndNozzleConfigSupported_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_OnlyOneEquipmentConfigAllowed
        {
            get
            {
                return ResourceManager.GetString("Msg_OnlyOneEquipmentConfigAllowed", resourceCulture);
            }
        }

        public static string Msg_OnlyOneNozzleConfigAllowed
        {
            get
            {
                return ResourceManager.GetString("Msg_OnlyOneNozzleConfigAllowed", resourceCulture);
            }
        }

        public static string Msg_OnlyOneSpecDrivenConfigAllowed
        {
            get
            {
                return ResourceManager.GetString("Msg_OnlyOneSpecDrivenConfigAllowed", resourceCulture);
            }
        }

        public static string Msg_OpenPermissionRequired
        {
            get
            {
                return ResourceManager.GetString("Msg_OpenPermissionRequired", resourceCulture);
            }
        }

        public static string Msg_OrphanNPOsFound_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_OrphanNPOsFound_Content0", resourceCulture);
            }
        }

        public static string Msg_OrphanNPOsFound_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_OrphanNPOsFound_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_P3D_ACPDatabaseCreation
        {
            get
            {
                return ResourceManager.GetString("Msg_P3D_ACPDatabaseCreation", resourceCulture);
            }
        }

        public static string Msg_P3D_ACPDatabaseCreation_RelTypes
        {
            get
            {
                return ResourceManager.GetString("Msg_P3D_ACPDatabaseCreation_RelTypes", resourceCulture);
            }
        }

        public static string Msg_P3D_FailedToCreateACPDatabase
        {
            get
            {
                return ResourceManager.GetString("Msg_P3D_FailedToCreateACPDatabase", resourceCulture);
            }
        }

        public static string Msg_P3DObjectHasNoCorrespondingPIDObject_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_P3DObjectHasNoCorrespondingPIDObject_Content0", resourceCulture);
            }
        }

        public static string Msg_P3DObjectHasNoCorrespondingPIDObject_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_P3DObjectHasNoCorrespondingPIDObject_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_PartFamilyClassPropertyNotSpecified
        {
            get
            {
                return ResourceManager.GetString("Msg_PartFamilyClassPropertyNotSpecified", resourceCulture);
            }
        }

        public static string Msg_PartFamilyIDField_ValueUnavailable
        {
            get
            {
                return ResourceManager.GetString("Msg_PartFamilyIDField_ValueUnavailable", resourceCulture);
            }
        }

        public static string Msg_PartFamilySpecPropertyNotSpecified
        {
            get
            {
                return ResourceManager.GetString("Msg_PartFamilySpecPropertyNotSpecified", resourceCulture);
            }
        }

        public static string Msg_PathNotFound
        {
            get
            {
                return ResourceManager.GetString("Msg_PathNotFound", resourceCulture);
            }
        }

        public static string Msg_PathTooLong
        {
            get
            {
                return ResourceManager.GetString("Msg_PathTooLong", resourceCulture);
            }
        }

        public static string Msg_PB_DrawingCheckOut_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_PB_DrawingCheckOut_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_PB_NoDrawingsCanBeCheckedOut_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_PB_NoDrawingsCanBeCheckedOut_Content0", resourceCulture);
            }
        }

        public static string Msg_PB_SomeDrawingsCannotBeCheckedOut_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_PB_SomeDrawingsCannotBeCheckedOut_Content0", resourceCulture);
            }
        }

        public static string Msg_PermisionReqToCreateDWGDirectory
        {
            get
            {
                return ResourceManager.GetString("Msg_PermisionReqToCreateDWGDirectory", resourceCulture);
            }
        }

        public static string Msg_PermisionReqToCreateEquipmentTempDir
        {
            get
            {
                return ResourceManager.GetString("Msg_PermisionReqToCreateEquipmentTempDir", resourceCulture);
            }
        }

        public static string Msg_PermisionReqToCreateImpExpPath
        {
            get
            {
                return ResourceManager.GetString("Msg_PermisionReqToCreateImpExpPath", resourceCulture);
            }
        }

        public static string Msg_PermisionReqToCreateRelatedFilesPath
        {
            get
            {
                return ResourceManager.GetString("Msg_PermisionReqToCreateRelatedFilesPath", resourceCulture);
            }
        }

        public static string Msg_PermisionReqToCreateReportsPath
        {
            get
            {
                return ResourceManager.GetString("Msg_PermisionReqToCreateReportsPath", resourceCulture);
            }
        }

        public static string Msg_PermisionReqToCreateSpecSheetsDirectory
        {
            get
            {
                return ResourceManager.GetString("Msg_PermisionReqToCreateSpecSheetsDirectory", resourceCulture);
            }
        }

        public static string Msg_PickStartPoint
        {
            get
            {
                return ResourceManager.GetString("Msg_PickStartPoint", resourceCulture);
            }
        }

        public static string Msg_PID_ACPDatabaseCreation
        {
            get
            {
                return ResourceManager.GetString("Msg_PID_ACPDatabaseCreation", resourceCulture);
            }
        }

        public static string Msg_PID_ACPDatabaseCreation_RelTypes
        {
            get
            {
                return ResourceManager.GetString("Msg_PID_ACPDatabaseCreation_RelTypes", resourceCulture);
            }
        }

        public static string Msg_PID_ACPDatabaseCreation_RelTypes_Content0_Line0
        {
            get
            {
                return ResourceManager.GetString("Msg_PID_ACPDatabaseCreation_RelTypes_Content0_Line0", resourceCulture);
            }
        }

        public static string Msg_PID_ACPDatabaseCreation_RelTypes_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_PID_ACPDatabaseCreation_RelTypes_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_PID_FailedToCreateACPDatabase
        {
            get
            {
                return ResourceManager.GetString("Msg_PID_FailedToCreateACPDatabase", resourceCulture);
            }
        }

        public static string Msg_PID_P3D_ACPDatabaseCreation_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_PID_P3D_ACPDatabaseCreation_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_PID_P3D_ACPDatabaseCreation_RelTypes_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_PID_P3D_ACPDatabaseCreation_RelTypes_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_PIDObjectHasNoCorrespondingP3DObject_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_PIDObjectHasNoCorrespondingP3DObject_Content0", resourceCulture);
            }
        }

        public static string Msg_PIDObjectHasNoCorrespondingP3DObject_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_PIDObjectHasNoCorrespondingP3DObject_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_PIDSymbolPropertyNotSpecified
        {
            get
            {
                return ResourceManager.GetString("Msg_PIDSymbolPropertyNotSpecified", resourceCulture);
            }
        }

        public static string Msg_PipeLineGroupCannotBePlaced
        {
            get
            {
                return ResourceManager.GetString("Msg_PipeLineGroupCannotBePlaced", resourceCulture);
            }
        }

        public static string Msg_PipeLineGroupId_invalid
        {
            get
            {
                return ResourceManager.GetString("Msg_PipeLineGroupId_invalid", resourceCulture);
            }
        }

        public static string Msg_PipeLineSegmentToPipe_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_PipeLineSegmentToPipe_Content0", resourceCulture);
            }
        }

        public static string Msg_PipeLineSegmentToPipe_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_PipeLineSegmentToPipe_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_PipingNotAvailable
        {
            get
            {
                return ResourceManager.GetString("Msg_PipingNotAvailable", resourceCulture);
            }
        }

        public static string Msg_PlantBatchHelp_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_PlantBatchHelp_Content0", resourceCulture);
            }
        }

        public static string Msg_PlantBatchHelp_Content1
        {
            get
            {
                return ResourceManager.GetString("Msg_PlantBatchHelp_Content1", resourceCulture);
            }
        }

        public static string Msg_PlantBatchHelp_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_PlantBatchHelp_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_PortEndTypePropertyNotSpecified
        {
            get
            {
                return ResourceManager.GetString("Msg_PortEndTypePropertyNotSpecified", resourceCulture);
            }
        }

        public static string Msg_PortPropertyNotSpecified
        {
            get
            {
                return ResourceManager.GetString("Msg_PortPropertyNotSpecified", resourceCulture);
            }
        }

        public static string Msg_PortSizePropertyNotSpecified
        {
            get
            {
                return ResourceManager.GetString("Msg_PortSizePropertyNotSpecified", resourceCulture);
            }
        }

        public static string Msg_PreBatchExecution_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_PreBatchExecution_Content0", resourceCulture);
            }
        }

        public static string MSG_PreparingToExport
        {
            get
            {
                return ResourceManager.GetString("MSG_PreparingToExport", resourceCulture);
            }
        }

        public static string Msg_PresyncFailed
        {
            get
            {
                return ResourceManager.GetString("Msg_PresyncFailed", resourceCulture);
            }
        }

        public static string Msg_PrimaryKeyColumnNotFound_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_PrimaryKeyColumnNotFound_Content0", resourceCulture);
            }
        }

        public static string Msg_PrimaryKeyColumnNotFound_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_PrimaryKeyColumnNotFound_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_PrintError
        {
            get
            {
                return ResourceManager.GetString("Msg_PrintError", resourceCulture);
            }
        }

        public static string Msg_ProductHasNoLicensesToBorrow
        {
            get
            {
                return ResourceManager.GetString("Msg_ProductHasNoLicensesToBorrow", resourceCulture);
            }
        }

        public static string Msg_ProductHasNoLicensesToBorrow_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_ProductHasNoLicensesToBorrow_Content0", resourceCulture);
            }
        }

        public static string Msg_ProductLicenseNotInitialized
        {
            get
            {
                return ResourceManager.GetString("Msg_ProductLicenseNotInitialized", resourceCulture);
            }
        }

        public static string Msg_ProductLicenseNotInitialized_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_ProductLicenseNotInitialized_Content0", resourceCulture);
            }
        }

        public static string Msg_ProductNotLicensed
        {
            get
            {
                return ResourceManager.GetString("Msg_ProductNotLicensed", resourceCulture);
            }
        }

        public static string Msg_ProductNotLicensed_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_ProductNotLicensed_Content0", resourceCulture);
            }
        }

        public static string Msg_ProductVersionNotLicensed
        {
            get
            {
                return ResourceManager.GetString("Msg_ProductVersionNotLicensed", resourceCulture);
            }
        }

        public static string Msg_ProductVersionNotLicensed0
        {
            get
            {
                return ResourceManager.GetString("Msg_ProductVersionNotLicensed0", resourceCulture);
            }
        }

        public static string Msg_ProjectFailedToLoad
        {
            get
            {
                return ResourceManager.GetString("Msg_ProjectFailedToLoad", resourceCulture);
            }
        }

        public static string Msg_ProjectPartInvalid
        {
            get
            {
                return ResourceManager.GetString("Msg_ProjectPartInvalid", resourceCulture);
            }
        }

        public static string Msg_ProjectVersionInvalid
        {
            get
            {
                return ResourceManager.GetString("Msg_ProjectVersionInvalid", resourceCulture);
            }
        }

        public static string Msg_ProxyAuthenticationRequired
        {
            get
            {
                return ResourceManager.GetString("Msg_ProxyAuthenticationRequired", resourceCulture);
            }
        }

        public static string Msg_ProxyAuthenticationRequired_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_ProxyAuthenticationRequired_Content0", resourceCulture);
            }
        }

        public static string Msg_ProxyAuthenticationRequired_Instruction
        {
            get
            {
                return ResourceManager.GetString("Msg_ProxyAuthenticationRequired_Instruction", resourceCulture);
            }
        }

        public static string Msg_PSDBusy_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_PSDBusy_Content0", resourceCulture);
            }
        }

        public static string Msg_PSDBusy_MainInstruction
        {
            get
            {
                return ResourceManager.GetString("Msg_PSDBusy_MainInstruction", resourceCulture);
            }
        }

        public static string Msg_QueryTableNoData
        {
            get
            {
                return ResourceManager.GetString("Msg_QueryTableNoData", resourceCulture);
            }
        }

        public static string Msg_QueryTableNoData_Content0
        {
            get
            {
                return ResourceManager.GetString("Msg_QueryTableNoData_Content0", resourceCulture);
            }
        }
    }
}
