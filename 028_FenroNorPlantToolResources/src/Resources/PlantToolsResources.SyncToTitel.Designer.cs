#pragma warning disable 1591

namespace FenroNor.PlantToolResources.Resources {
    using System.Drawing;
    
    
    public partial class PlantToolsResources {
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncModeSettings {
            get {
                return ResourceManager.GetString("SyncModeSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncObjectMappingSettings {
            get {
                return ResourceManager.GetString("SyncObjectMappingSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_AddCalcConfigChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_AddCalcConfigChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_AddCalcConfigFileChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_AddCalcConfigFileChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_AddLinkConfigChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_AddLinkConfigChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_AddListConfigFileChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_AddListConfigFileChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_AddRelTypesChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_AddRelTypesChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_AddSlcFileChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_AddSlcFileChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_ChkAddConfig_Text {
            get {
                return ResourceManager.GetString("SyncOptions_ChkAddConfig_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_ChkAddRel_Text {
            get {
                return ResourceManager.GetString("SyncOptions_ChkAddRel_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_ChkOverwriteConfig_Text {
            get {
                return ResourceManager.GetString("SyncOptions_ChkOverwriteConfig_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_ChkOverwriteDataSourceFile_Text {
            get {
                return ResourceManager.GetString("SyncOptions_ChkOverwriteDataSourceFile_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_ChkOverwritePipeSpec_Text {
            get {
                return ResourceManager.GetString("SyncOptions_ChkOverwritePipeSpec_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_ChkRemoveConfig_Text {
            get {
                return ResourceManager.GetString("SyncOptions_ChkRemoveConfig_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_ChkRemoveRel_Text {
            get {
                return ResourceManager.GetString("SyncOptions_ChkRemoveRel_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_ChkSync_Text {
            get {
                return ResourceManager.GetString("SyncOptions_ChkSync_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelAssemblySettings {
            get {
                return ResourceManager.GetString("SyncOptions_LabelAssemblySettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelAssignTagSettings {
            get {
                return ResourceManager.GetString("SyncOptions_LabelAssignTagSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelBoltCalculationSettings {
            get {
                return ResourceManager.GetString("SyncOptions_LabelBoltCalculationSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelCalcConfigFiles {
            get {
                return ResourceManager.GetString("SyncOptions_LabelCalcConfigFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelCalcConfigFiles1 {
            get {
                return ResourceManager.GetString("SyncOptions_LabelCalcConfigFiles1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelChangeLogSettings {
            get {
                return ResourceManager.GetString("SyncOptions_LabelChangeLogSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelCoordinatesSettings {
            get {
                return ResourceManager.GetString("SyncOptions_LabelCoordinatesSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelDwgExportSettings {
            get {
                return ResourceManager.GetString("SyncOptions_LabelDwgExportSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelFromToSettings {
            get {
                return ResourceManager.GetString("SyncOptions_LabelFromToSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelLinkConfigFiles {
            get {
                return ResourceManager.GetString("SyncOptions_LabelLinkConfigFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelListConfigFiles {
            get {
                return ResourceManager.GetString("SyncOptions_LabelListConfigFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelOpcSettings {
            get {
                return ResourceManager.GetString("SyncOptions_LabelOpcSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelPpmCategorySettings {
            get {
                return ResourceManager.GetString("SyncOptions_LabelPpmCategorySettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelPropertiesPalette {
            get {
                return ResourceManager.GetString("SyncOptions_LabelPropertiesPalette", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelPropertiesPaletteSettings {
            get {
                return ResourceManager.GetString("SyncOptions_LabelPropertiesPaletteSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelRelationshipTypes {
            get {
                return ResourceManager.GetString("SyncOptions_LabelRelationshipTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelRenumberSettings {
            get {
                return ResourceManager.GetString("SyncOptions_LabelRenumberSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelSlcFiles {
            get {
                return ResourceManager.GetString("SyncOptions_LabelSlcFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelSqlScriptFile {
            get {
                return ResourceManager.GetString("SyncOptions_LabelSqlScriptFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LabelSymbolsPaletteSettings {
            get {
                return ResourceManager.GetString("SyncOptions_LabelSymbolsPaletteSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LblLink_ConfigFiles_Text {
            get {
                return ResourceManager.GetString("SyncOptions_LblLink_ConfigFiles_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LblLink_Settings_Text {
            get {
                return ResourceManager.GetString("SyncOptions_LblLink_Settings_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LblRelTypes_Text {
            get {
                return ResourceManager.GetString("SyncOptions_LblRelTypes_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LblSpecDriven_ConfigFiles_Text {
            get {
                return ResourceManager.GetString("SyncOptions_LblSpecDriven_ConfigFiles_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LblSpecDriven_Settings_Text {
            get {
                return ResourceManager.GetString("SyncOptions_LblSpecDriven_Settings_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LblSpecDriven_TreeSettings_Text {
            get {
                return ResourceManager.GetString("SyncOptions_LblSpecDriven_TreeSettings_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_LblSqlScriptFile_Text {
            get {
                return ResourceManager.GetString("SyncOptions_LblSqlScriptFile_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_MainGroupBox_Text {
            get {
                return ResourceManager.GetString("SyncOptions_MainGroupBox_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_OverwriteCalcConfigChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_OverwriteCalcConfigChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_OverwriteCalcConfigFileChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_OverwriteCalcConfigFileChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_OverwriteLinkConfigChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_OverwriteLinkConfigChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_OverwriteLinkDataSourceChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_OverwriteLinkDataSourceChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_OverwriteListConfigFileChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_OverwriteListConfigFileChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_OverwriteSlcFileChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_OverwriteSlcFileChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_RemoveCalcConfigChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_RemoveCalcConfigChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_RemoveCalcConfigFileChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_RemoveCalcConfigFileChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_RemoveLinkConfigChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_RemoveLinkConfigChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_RemoveListConfigFileChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_RemoveListConfigFileChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_RemoveRelTypesChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_RemoveRelTypesChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_RemoveSlcFileChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_RemoveSlcFileChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncAssemblyChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncAssemblyChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncAssignTagChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncAssignTagChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncBoltCatalogChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncBoltCatalogChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncBoltSettingsChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncBoltSettingsChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncCategorySettingsChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncCategorySettingsChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncChangeLogChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncChangeLogChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncCoordinatesChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncCoordinatesChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncDwgExportChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncDwgExportChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncFromToChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncFromToChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncOpcChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncOpcChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncPropertiesPaletteChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncPropertiesPaletteChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncPropertiesPaletteChkBox1 {
            get {
                return ResourceManager.GetString("SyncOptions_SyncPropertiesPaletteChkBox1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncRenumberChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncRenumberChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncSelectionListSettingsChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncSelectionListSettingsChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncSqlScriptChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncSqlScriptChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncSymbolsCategoriesChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncSymbolsCategoriesChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncSymbolsCustomClassesChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncSymbolsCustomClassesChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncOptions_SyncSymbolsStateChkBox {
            get {
                return ResourceManager.GetString("SyncOptions_SyncSymbolsStateChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncP3DDWGDirectoryText {
            get {
                return ResourceManager.GetString("SyncP3DDWGDirectoryText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncPipeSegments {
            get {
                return ResourceManager.GetString("SyncPipeSegments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncPnIDObjectMappingText {
            get {
                return ResourceManager.GetString("SyncPnIDObjectMappingText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncProjectDrawingDirectory {
            get {
                return ResourceManager.GetString("SyncProjectDrawingDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncProjectDWTPath {
            get {
                return ResourceManager.GetString("SyncProjectDWTPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncProjectReportsPathText {
            get {
                return ResourceManager.GetString("SyncProjectReportsPathText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncProjectSymbolsStyleText {
            get {
                return ResourceManager.GetString("SyncProjectSymbolsStyleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncRelFilePathText {
            get {
                return ResourceManager.GetString("SyncRelFilePathText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncResultText {
            get {
                return ResourceManager.GetString("SyncResultText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncSpecSheetDirText {
            get {
                return ResourceManager.GetString("SyncSpecSheetDirText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncSpecUpdateSettingsText {
            get {
                return ResourceManager.GetString("SyncSpecUpdateSettingsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncStandoffDistanceText {
            get {
                return ResourceManager.GetString("SyncStandoffDistanceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncWaferBoltsText {
            get {
                return ResourceManager.GetString("SyncWaferBoltsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncWeldDotsText {
            get {
                return ResourceManager.GetString("SyncWeldDotsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string SyncWeldGapsText {
            get {
                return ResourceManager.GetString("SyncWeldGapsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Error_16x16 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Error_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Error_256x256 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Error_256x256", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Error_32x32 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Error_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Error_64x64 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Error_64x64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Information_16x16 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Information_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Information_256x256 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Information_256x256", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Information_32x32 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Information_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Information_64x64 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Information_64x64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Question_16x16 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Question_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Question_256x256 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Question_256x256", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Question_32x32 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Question_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Question_64x64 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Question_64x64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Warning_16x16 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Warning_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Warning_256x256 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Warning_256x256", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Warning_32x32 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Warning_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SysIcon_Warning_64x64 {
            get {
                object obj = ResourceManager.GetObject("SysIcon_Warning_64x64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TabDeleteButtonHighlightImage {
            get {
                object obj = ResourceManager.GetObject("TabDeleteButtonHighlightImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TabDeleteButtonImage {
            get {
                object obj = ResourceManager.GetObject("TabDeleteButtonImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TabDisableCheckedHighlightImage {
            get {
                object obj = ResourceManager.GetObject("TabDisableCheckedHighlightImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TabDisableCheckedImage {
            get {
                object obj = ResourceManager.GetObject("TabDisableCheckedImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TabDisableUncheckedHighlightImage {
            get {
                object obj = ResourceManager.GetObject("TabDisableUncheckedHighlightImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TabDisableUncheckedImage {
            get {
                object obj = ResourceManager.GetObject("TabDisableUncheckedImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TabDWGExport_Title {
            get {
                return ResourceManager.GetString("TabDWGExport_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Table {
            get {
                return ResourceManager.GetString("Table", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TableNotFound {
            get {
                return ResourceManager.GetString("TableNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tables {
            get {
                return ResourceManager.GetString("Tables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TabNameColon {
            get {
                return ResourceManager.GetString("TabNameColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tag {
            get {
                return ResourceManager.GetString("Tag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagAssign_Assign {
            get {
                return ResourceManager.GetString("TagAssign_Assign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagAssign_Class {
            get {
                return ResourceManager.GetString("TagAssign_Class", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagAssign_ClassName {
            get {
                return ResourceManager.GetString("TagAssign_ClassName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagAssign_DialogTitle {
            get {
                return ResourceManager.GetString("TagAssign_DialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagAssign_Drawing {
            get {
                return ResourceManager.GetString("TagAssign_Drawing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagAssign_ExistingTags {
            get {
                return ResourceManager.GetString("TagAssign_ExistingTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagAssign_Tag {
            get {
                return ResourceManager.GetString("TagAssign_Tag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagAssign_TagFormatName {
            get {
                return ResourceManager.GetString("TagAssign_TagFormatName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TagConflict {
            get {
                object obj = ResourceManager.GetObject("TagConflict", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagConflictsForm_ConflictingValueColumn {
            get {
                return ResourceManager.GetString("TagConflictsForm_ConflictingValueColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagConflictsForm_HeaderHint {
            get {
                return ResourceManager.GetString("TagConflictsForm_HeaderHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagConflictsForm_ObjectCountColumn {
            get {
                return ResourceManager.GetString("TagConflictsForm_ObjectCountColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagConflictsForm_PropertyColumn {
            get {
                return ResourceManager.GetString("TagConflictsForm_PropertyColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagConflictsForm_ResolvedValueColumn {
            get {
                return ResourceManager.GetString("TagConflictsForm_ResolvedValueColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagConflictsForm_Title {
            get {
                return ResourceManager.GetString("TagConflictsForm_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagConflictsPalette_HelpSource {
            get {
                return ResourceManager.GetString("TagConflictsPalette_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagConflictsTab_ExecuteOnLoad {
            get {
                return ResourceManager.GetString("TagConflictsTab_ExecuteOnLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagConflictsTab_GroupTitle {
            get {
                return ResourceManager.GetString("TagConflictsTab_GroupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagConflictsTab_ReloadDataCaches {
            get {
                return ResourceManager.GetString("TagConflictsTab_ReloadDataCaches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagConflictsTab_Title {
            get {
                return ResourceManager.GetString("TagConflictsTab_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TagEdit {
            get {
                object obj = ResourceManager.GetObject("TagEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TagEditBmp {
            get {
                object obj = ResourceManager.GetObject("TagEditBmp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagFormatColon {
            get {
                return ResourceManager.GetString("TagFormatColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagFormatNameText {
            get {
                return ResourceManager.GetString("TagFormatNameText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagFormatText {
            get {
                return ResourceManager.GetString("TagFormatText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TaggingPromptText {
            get {
                return ResourceManager.GetString("TaggingPromptText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagInUse {
            get {
                return ResourceManager.GetString("TagInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagNotAvailableInTarget {
            get {
                return ResourceManager.GetString("TagNotAvailableInTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TagNumericLowestAvailable {
            get {
                object obj = ResourceManager.GetObject("TagNumericLowestAvailable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TagNumericMaxPlus1 {
            get {
                object obj = ResourceManager.GetObject("TagNumericMaxPlus1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagPartEmptyExpression {
            get {
                return ResourceManager.GetString("TagPartEmptyExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagPartExpression {
            get {
                return ResourceManager.GetString("TagPartExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_ClassNameColumn_DisplayName {
            get {
                return ResourceManager.GetString("Tags_ClassNameColumn_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_DialogTitle {
            get {
                return ResourceManager.GetString("Tags_DialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_Drawing {
            get {
                return ResourceManager.GetString("Tags_Drawing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_ErrorDescriptionColumn_DisplayName {
            get {
                return ResourceManager.GetString("Tags_ErrorDescriptionColumn_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_NewTag {
            get {
                return ResourceManager.GetString("Tags_NewTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_NewTagColumn_DisplayName {
            get {
                return ResourceManager.GetString("Tags_NewTagColumn_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_NoTagsUpdated {
            get {
                return ResourceManager.GetString("Tags_NoTagsUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_OldTag {
            get {
                return ResourceManager.GetString("Tags_OldTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_PnPID {
            get {
                return ResourceManager.GetString("Tags_PnPID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_PreviousTagColumn_DisplayName {
            get {
                return ResourceManager.GetString("Tags_PreviousTagColumn_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_RowIdColumn_DisplayName {
            get {
                return ResourceManager.GetString("Tags_RowIdColumn_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_StatusConflictRemains {
            get {
                return ResourceManager.GetString("Tags_StatusConflictRemains", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_StatusUpdated {
            get {
                return ResourceManager.GetString("Tags_StatusUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_TagFormat {
            get {
                return ResourceManager.GetString("Tags_TagFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_UpdateResultMessage {
            get {
                return ResourceManager.GetString("Tags_UpdateResultMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tags_UpdatingTagsInDwg {
            get {
                return ResourceManager.GetString("Tags_UpdatingTagsInDwg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagsText {
            get {
                return ResourceManager.GetString("TagsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TagText {
            get {
                return ResourceManager.GetString("TagText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Target {
            get {
                return ResourceManager.GetString("Target", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Target_Csv {
            get {
                return ResourceManager.GetString("Target_Csv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Target_Docx {
            get {
                return ResourceManager.GetString("Target_Docx", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Target_Html {
            get {
                return ResourceManager.GetString("Target_Html", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Target_Image {
            get {
                return ResourceManager.GetString("Target_Image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Target_Mht {
            get {
                return ResourceManager.GetString("Target_Mht", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Target_Pdf {
            get {
                return ResourceManager.GetString("Target_Pdf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Target_Printer {
            get {
                return ResourceManager.GetString("Target_Printer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Target_Rtf {
            get {
                return ResourceManager.GetString("Target_Rtf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Target_Text {
            get {
                return ResourceManager.GetString("Target_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Target_Xls {
            get {
                return ResourceManager.GetString("Target_Xls", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Target_Xlsx {
            get {
                return ResourceManager.GetString("Target_Xlsx", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TargetValueText {
            get {
                return ResourceManager.GetString("TargetValueText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TemplateAdd {
            get {
                return ResourceManager.GetString("TemplateAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TemplateProject {
            get {
                return ResourceManager.GetString("TemplateProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TemplateRemove {
            get {
                return ResourceManager.GetString("TemplateRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TemplateRemoveAll {
            get {
                return ResourceManager.GetString("TemplateRemoveAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TitelBlk_Browse {
            get {
                return ResourceManager.GetString("TitelBlk_Browse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TitelBlk_Heightlbl {
            get {
                return ResourceManager.GetString("TitelBlk_Heightlbl", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
