namespace FenroNor.PlantToolResources.Resources {
    using System;
    
    
    public partial class PlantToolsResources {
        
        /// <summary>
        ///   Looks up a localized string similar to ISO settings.
        /// </summary>
        public static string IsoSettings {
            get {
                return ResourceManager.GetString("IsoSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please note that this tab is not supported when using Plant 3D 2022.0 and later. Current version: {0}.
        /// </summary>
        public static string IsoSettings_Details {
            get {
                return ResourceManager.GetString("IsoSettings_Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add or replace ISO Style - Supports 3CBorders, A3BorderPrint, A3_Landscape, A4_Landscape, A4_Portrait, ANSI_A_Portrait, ANSI_B_Landscape.
        /// </summary>
        public static string ISOSyncOptions_AddIsoStyleChkBox {
            get {
                return ResourceManager.GetString("ISOSyncOptions_AddIsoStyleChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ISO Styles: 申.
        /// </summary>
        public static string ISOSyncOptions_LabelIsoStyles {
            get {
                return ResourceManager.GetString("ISOSyncOptions_LabelIsoStyles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ISO Support Files: 申.
        /// </summary>
        public static string ISOSyncOptions_LabelIsoSupportFiles {
            get {
                return ResourceManager.GetString("ISOSyncOptions_LabelIsoSupportFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ISO Settings.
        /// </summary>
        public static string ISOSyncOptions_MainGroupBox_Text {
            get {
                return ResourceManager.GetString("ISOSyncOptions_MainGroupBox_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite Bolt Size Mappings.
        /// </summary>
        public static string ISOSyncOptions_OverwriteBoltSizeMappingsChkBox {
            get {
                return ResourceManager.GetString("ISOSyncOptions_OverwriteBoltSizeMappingsChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite ISO Skey Acad Block Map.
        /// </summary>
        public static string ISOSyncOptions_OverwriteIsoSkeyAcadBlockMapChkBox {
            get {
                return ResourceManager.GetString("ISOSyncOptions_OverwriteIsoSkeyAcadBlockMapChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite ISO Style.
        /// </summary>
        public static string ISOSyncOptions_OverwriteIsoStyleChkBox {
            get {
                return ResourceManager.GetString("ISOSyncOptions_OverwriteIsoStyleChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite ISO Symbol Styles.
        /// </summary>
        public static string ISOSyncOptions_OverwriteIsoSymbolStylesChkBox {
            get {
                return ResourceManager.GetString("ISOSyncOptions_OverwriteIsoSymbolStylesChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite Plant3D ISO Symbols.
        /// </summary>
        public static string ISOSyncOptions_OverwritePlant3dIsoSymbolsChkBox {
            get {
                return ResourceManager.GetString("ISOSyncOptions_OverwritePlant3dIsoSymbolsChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite Property Translation Mapping.
        /// </summary>
        public static string ISOSyncOptions_OverwritePropertyTranslationMappingChkBox {
            get {
                return ResourceManager.GetString("ISOSyncOptions_OverwritePropertyTranslationMappingChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove ISO Style - Supports 3CBorders, A3BorderPrint, A3_Landscape, A4_Landscape, A4_Portrait, ANSI_A_Portrait, ANSI_B_Landscape.
        /// </summary>
        public static string ISOSyncOptions_RemoveIsoStyleChkBox {
            get {
                return ResourceManager.GetString("ISOSyncOptions_RemoveIsoStyleChkBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ready for Import.
        /// </summary>
        public static string IsReadyForImport {
            get {
                return ResourceManager.GetString("IsReadyForImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint settings.
        /// </summary>
        public static string JointSettingsText {
            get {
                return ResourceManager.GetString("JointSettingsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint.
        /// </summary>
        public static string JointText {
            get {
                return ResourceManager.GetString("JointText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join Type.
        /// </summary>
        public static string JoinTypeText {
            get {
                return ResourceManager.GetString("JoinTypeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep.
        /// </summary>
        public static string KeepBtn {
            get {
                return ResourceManager.GetString("KeepBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep project folder structure.
        /// </summary>
        public static string KeepFolderStructureExport {
            get {
                return ResourceManager.GetString("KeepFolderStructureExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep solid edges that does not belong to any entity.
        /// </summary>
        public static string KeepSolidCheck {
            get {
                return ResourceManager.GetString("KeepSolidCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep Xref.
        /// </summary>
        public static string KeepXrefOption {
            get {
                return ResourceManager.GetString("KeepXrefOption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key.
        /// </summary>
        public static string KeyOptionColumn {
            get {
                return ResourceManager.GetString("KeyOptionColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If a symbol in your project has had this style applied, it can be found under the Autodesk Plant3D menu item &apos;Obsolete&apos;.
        /// </summary>
        public static string Label_ObsoleteSymbolForm {
            get {
                return ResourceManager.GetString("Label_ObsoleteSymbolForm", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap LampOff_16 {
            get {
                object obj = ResourceManager.GetObject("LampOff_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LampOff_32 {
            get {
                object obj = ResourceManager.GetObject("LampOff_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LampOn_16 {
            get {
                object obj = ResourceManager.GetObject("LampOn_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LampOn_32 {
            get {
                object obj = ResourceManager.GetObject("LampOn_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language.
        /// </summary>
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use AutoCAD&apos;s English dictionary.
        /// </summary>
        public static string Language_Acad {
            get {
                return ResourceManager.GetString("Language_Acad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If limits are set to exceed AutoCAD&apos;s English dictionary, a custom dictionary will be used to override these.
        /// </summary>
        public static string Language_Acad_ToolTip {
            get {
                return ResourceManager.GetString("Language_Acad_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Brazilian Portuguese.
        /// </summary>
        public static string Language_Brazilian_Portuguese {
            get {
                return ResourceManager.GetString("Language_Brazilian_Portuguese", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Czech.
        /// </summary>
        public static string Language_Czech {
            get {
                return ResourceManager.GetString("Language_Czech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to English.
        /// </summary>
        public static string Language_English {
            get {
                return ResourceManager.GetString("Language_English", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to French.
        /// </summary>
        public static string Language_French {
            get {
                return ResourceManager.GetString("Language_French", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to German.
        /// </summary>
        public static string Language_German {
            get {
                return ResourceManager.GetString("Language_German", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hungarian.
        /// </summary>
        public static string Language_Hungarian {
            get {
                return ResourceManager.GetString("Language_Hungarian", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Italian.
        /// </summary>
        public static string Language_Italian {
            get {
                return ResourceManager.GetString("Language_Italian", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Japanese.
        /// </summary>
        public static string Language_Japanese {
            get {
                return ResourceManager.GetString("Language_Japanese", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Korean.
        /// </summary>
        public static string Language_Korean {
            get {
                return ResourceManager.GetString("Language_Korean", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polish.
        /// </summary>
        public static string Language_Polish {
            get {
                return ResourceManager.GetString("Language_Polish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Russian.
        /// </summary>
        public static string Language_Rusian {
            get {
                return ResourceManager.GetString("Language_Rusian", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simplified Chinese.
        /// </summary>
        public static string Language_Simplified_Chinese {
            get {
                return ResourceManager.GetString("Language_Simplified_Chinese", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spanish.
        /// </summary>
        public static string Language_Spanish {
            get {
                return ResourceManager.GetString("Language_Spanish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Traditional Chinese.
        /// </summary>
        public static string Language_Traditional_Chinese {
            get {
                return ResourceManager.GetString("Language_Traditional_Chinese", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last saved:.
        /// </summary>
        public static string Last_Saved {
            get {
                return ResourceManager.GetString("Last_Saved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Version Revision.
        /// </summary>
        public static string LastVersionRevisionColumn {
            get {
                return ResourceManager.GetString("LastVersionRevisionColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Later.
        /// </summary>
        public static string LaterText {
            get {
                return ResourceManager.GetString("LaterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer.
        /// </summary>
        public static string Layer {
            get {
                return ResourceManager.GetString("Layer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layers &amp; Colors.
        /// </summary>
        public static string LayerAndColorAssignText {
            get {
                return ResourceManager.GetString("LayerAndColorAssignText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer and color settings.
        /// </summary>
        public static string LayerAndColorSettingsText {
            get {
                return ResourceManager.GetString("LayerAndColorSettingsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer.
        /// </summary>
        public static string LayerText {
            get {
                return ResourceManager.GetString("LayerText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tables.
        /// </summary>
        public static string LBL_Tables {
            get {
                return ResourceManager.GetString("LBL_Tables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Views.
        /// </summary>
        public static string LBL_Views {
            get {
                return ResourceManager.GetString("LBL_Views", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legend.
        /// </summary>
        public static string Legend_WizardName {
            get {
                return ResourceManager.GetString("Legend_WizardName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model space.
        /// </summary>
        public static string LegendArea_ModelSpace {
            get {
                return ResourceManager.GetString("LegendArea_ModelSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paper space.
        /// </summary>
        public static string LegendArea_PaperSpace {
            get {
                return ResourceManager.GetString("LegendArea_PaperSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Space:.
        /// </summary>
        public static string LegendArea_SpacelblText {
            get {
                return ResourceManager.GetString("LegendArea_SpacelblText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Area:.
        /// </summary>
        public static string LegendAreaPage_AreaLableText {
            get {
                return ResourceManager.GetString("LegendAreaPage_AreaLableText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Continue from list.
        /// </summary>
        public static string LegendAreaPage_ContinuefromlistText {
            get {
                return ResourceManager.GetString("LegendAreaPage_ContinuefromlistText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List next to.
        /// </summary>
        public static string LegendAreaPage_listText {
            get {
                return ResourceManager.GetString("LegendAreaPage_listText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max height:.
        /// </summary>
        public static string LegendAreaPage_MaxHeightText {
            get {
                return ResourceManager.GetString("LegendAreaPage_MaxHeightText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max length:.
        /// </summary>
        public static string LegendAreaPage_MaxLengthText {
            get {
                return ResourceManager.GetString("LegendAreaPage_MaxLengthText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset X:.
        /// </summary>
        public static string LegendAreaPage_OffsetXText {
            get {
                return ResourceManager.GetString("LegendAreaPage_OffsetXText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset Y:.
        /// </summary>
        public static string LegendAreaPage_OffsetYText {
            get {
                return ResourceManager.GetString("LegendAreaPage_OffsetYText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start pt:.
        /// </summary>
        public static string LegendAreaPage_StartptLableText {
            get {
                return ResourceManager.GetString("LegendAreaPage_StartptLableText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Define the area for the legend inside the drawing.
        /// </summary>
        public static string LegendAreaPageDescription {
            get {
                return ResourceManager.GetString("LegendAreaPageDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legend Area.
        /// </summary>
        public static string LegendAreaPageName {
            get {
                return ResourceManager.GetString("LegendAreaPageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A legend configuration with the preferred name already exists in the project.
        /// </summary>
        public static string LegendConfigNameAlreadyUsed {
            get {
                return ResourceManager.GetString("LegendConfigNameAlreadyUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legend configuration.
        /// </summary>
        public static string LegendConfiguration {
            get {
                return ResourceManager.GetString("LegendConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to create a legend configuration with the preferred name in the project.
        /// </summary>
        public static string LegendConfigurationHandlerFaulty {
            get {
                return ResourceManager.GetString("LegendConfigurationHandlerFaulty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legend configurations.
        /// </summary>
        public static string LegendConfigurations {
            get {
                return ResourceManager.GetString("LegendConfigurations", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap LegendOrientation_1 {
            get {
                object obj = ResourceManager.GetObject("LegendOrientation_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LegendOrientation_2 {
            get {
                object obj = ResourceManager.GetObject("LegendOrientation_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LegendOrientation_3 {
            get {
                object obj = ResourceManager.GetObject("LegendOrientation_3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LegendOrientation_4 {
            get {
                object obj = ResourceManager.GetObject("LegendOrientation_4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LegendOrientation_5 {
            get {
                object obj = ResourceManager.GetObject("LegendOrientation_5", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LegendOrientation_6 {
            get {
                object obj = ResourceManager.GetObject("LegendOrientation_6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LegendOrientation_7 {
            get {
                object obj = ResourceManager.GetObject("LegendOrientation_7", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LegendOrientation_8 {
            get {
                object obj = ResourceManager.GetObject("LegendOrientation_8", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the orientation of the legend entries inside the drawing.  At least one orientation must be selected.
        /// </summary>
        public static string LegendOrientationPageDescription {
            get {
                return ResourceManager.GetString("LegendOrientationPageDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legend Area Break.
        /// </summary>
        public static string LegendOrientationPageName {
            get {
                return ResourceManager.GetString("LegendOrientationPageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        public static string LegendStatus_Active {
            get {
                return ResourceManager.GetString("LegendStatus_Active", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string LegendStatus_Disabled {
            get {
                return ResourceManager.GetString("LegendStatus_Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A legend configuration with this name already exists.
        /// </summary>
        public static string LegendStatus_Duplicate {
            get {
                return ResourceManager.GetString("LegendStatus_Duplicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed.
        /// </summary>
        public static string LegendStatus_Failed {
            get {
                return ResourceManager.GetString("LegendStatus_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not initialized.
        /// </summary>
        public static string LegendStatus_NotInitialized {
            get {
                return ResourceManager.GetString("LegendStatus_NotInitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General sorting:.
        /// </summary>
        public static string LegendWizard_GeneralSorting {
            get {
                return ResourceManager.GetString("LegendWizard_GeneralSorting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License.
        /// </summary>
        public static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activate.
        /// </summary>
        public static string LicenseActivate {
            get {
                return ResourceManager.GetString("LicenseActivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensed product.
        /// </summary>
        public static string LicensedApp {
            get {
                return ResourceManager.GetString("LicensedApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License details:.
        /// </summary>
        public static string LicenseDetails {
            get {
                return ResourceManager.GetString("LicenseDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string LicenseExport {
            get {
                return ResourceManager.GetString("LicenseExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        public static string LicenseImport {
            get {
                return ResourceManager.GetString("LicenseImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License not available.
        /// </summary>
        public static string LicensesServiceUnreachable {
            get {
                return ResourceManager.GetString("LicensesServiceUnreachable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A new version of the licensing service was detected. Create a backup of the Settings.xml and the license certificate file before performing the update. A complete reinstallation is required to steam the functionality.  Please consult the vendor for more information..
        /// </summary>
        public static string LicenseUpdateInformation_Content {
            get {
                return ResourceManager.GetString("LicenseUpdateInformation_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Update Information.
        /// </summary>
        public static string LicenseUpdateInformation_MainInstruction {
            get {
                return ResourceManager.GetString("LicenseUpdateInformation_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensing.
        /// </summary>
        public static string Licensing {
            get {
                return ResourceManager.GetString("Licensing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensing.
        /// </summary>
        public static string LicensingLbl {
            get {
                return ResourceManager.GetString("LicensingLbl", resourceCulture);
            }
        }
        
        public static string LightThemeImage {
            get {
                return ResourceManager.GetString("LightThemeImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line Break.
        /// </summary>
        public static string LineBreak {
            get {
                return ResourceManager.GetString("LineBreak", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Break line when crossing an object in a layer assigned in the LineStyle-Break settings.
        /// </summary>
        public static string LineCrossingStyleText {
            get {
                return ResourceManager.GetString("LineCrossingStyleText", resourceCulture);
            }
        }
        
        public static string LinesDark {
            get {
                return ResourceManager.GetString("LinesDark", resourceCulture);
            }
        }
        
        public static string LinesDark2020 {
            get {
                return ResourceManager.GetString("LinesDark2020", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lines Settings.
        /// </summary>
        public static string LineSettingsText {
            get {
                return ResourceManager.GetString("LineSettingsText", resourceCulture);
            }
        }
        
        public static string LinesLight {
            get {
                return ResourceManager.GetString("LinesLight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lines.
        /// </summary>
        public static string LinesText {
            get {
                return ResourceManager.GetString("LinesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;?xml version=&quot;1.0&quot; encoding=&quot;utf-16&quot;?&gt;
        ///&lt;!--
        ///   W5D.Net / Property configuration file
        ///
        ///   PropertyOwningObjects
        ///   Item Object owns the properties
        ///   Valid parameters are
        ///            Object   == Acad object that owns the property
        ///            TranslatePropertyOwner == True if ownerobject should mapped to an acad type
        ///
        ///   PropertyGroup:
        ///   Categories of properties. Acad have es the following categories (Summary,Contents,Object)
        ///   valid parameters are:
        ///         Name == Name of a propert [lo...
        /// </summary>
        public static string LineToolXml {
            get {
                return ResourceManager.GetString("LineToolXml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linetype.
        /// </summary>
        public static string Linetype {
            get {
                return ResourceManager.GetString("Linetype", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load linetypes....
        /// </summary>
        public static string LinetypeLoadMenuItem {
            get {
                return ResourceManager.GetString("LinetypeLoadMenuItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linetype scale.
        /// </summary>
        public static string LinetypeScale {
            get {
                return ResourceManager.GetString("LinetypeScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linetype scale:.
        /// </summary>
        public static string LinetypeScaleText {
            get {
                return ResourceManager.GetString("LinetypeScaleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line type.
        /// </summary>
        public static string LineTypeText {
            get {
                return ResourceManager.GetString("LineTypeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lineweight.
        /// </summary>
        public static string Lineweight {
            get {
                return ResourceManager.GetString("Lineweight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line weight.
        /// </summary>
        public static string LineWeightText {
            get {
                return ResourceManager.GetString("LineWeightText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link with 3D object.
        /// </summary>
        public static string Link_with_3D_object {
            get {
                return ResourceManager.GetString("Link_with_3D_object", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External Data.
        /// </summary>
        public static string LinkConfigExternalData {
            get {
                return ResourceManager.GetString("LinkConfigExternalData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A link configuration with the preferred name already exists in the project.
        /// </summary>
        public static string LinkConfigNameAlreadyUsed {
            get {
                return ResourceManager.GetString("LinkConfigNameAlreadyUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was one or more link configuration data connectivity parse errors, valid elements have been copied.
        /// </summary>
        public static string LinkConfigsLoadedWithErrors {
            get {
                return ResourceManager.GetString("LinkConfigsLoadedWithErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The link configurations data has been moved to a new ProjectFolder\Support\Cache\...\DataLinks.xml.
        /// </summary>
        public static string LinkConfigsNewLocationNotification_Content0_Line0 {
            get {
                return ResourceManager.GetString("LinkConfigsNewLocationNotification_Content0_Line0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use the LinkConfigurations command to import your old link settings to new link configurations.
        /// </summary>
        public static string LinkConfigsNewLocationNotification_Content0_Line1 {
            get {
                return ResourceManager.GetString("LinkConfigsNewLocationNotification_Content0_Line1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link configurations data source location change detected.
        /// </summary>
        public static string LinkConfigsNewLocationNotification_MainInstruction {
            get {
                return ResourceManager.GetString("LinkConfigsNewLocationNotification_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder that the old link configurations data file belonged to have been deleted.
        /// </summary>
        public static string LinkConfigsNewLocationNotification_OldFolderDeleted_Content0_Line0 {
            get {
                return ResourceManager.GetString("LinkConfigsNewLocationNotification_OldFolderDeleted_Content0_Line0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link configuration.
        /// </summary>
        public static string LinkConfiguration {
            get {
                return ResourceManager.GetString("LinkConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link configurations.
        /// </summary>
        public static string LinkConfigurations {
            get {
                return ResourceManager.GetString("LinkConfigurations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link configurations....
        /// </summary>
        public static string LinkConfigurationsMenu {
            get {
                return ResourceManager.GetString("LinkConfigurationsMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link is set to read/write data bi-directionally to Vault and needs to be configured there.
        /// </summary>
        public static string LinkDisabledInPDM {
            get {
                return ResourceManager.GetString("LinkDisabledInPDM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close loaded Dwg.
        /// </summary>
        public static string LinkDwgProperty_CloseLoadedDwg {
            get {
                return ResourceManager.GetString("LinkDwgProperty_CloseLoadedDwg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom loaded Dwg.
        /// </summary>
        public static string LinkDwgProperty_ZoomLoadedDwg {
            get {
                return ResourceManager.GetString("LinkDwgProperty_ZoomLoadedDwg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link Drawing Property Updates.
        /// </summary>
        public static string LinkDwgPropertyUpdates {
            get {
                return ResourceManager.GetString("LinkDwgPropertyUpdates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Define conditions for displaying or hiding text and field codes..
        /// </summary>
        public static string LinkedFieldsPage_ComplexConditions {
            get {
                return ResourceManager.GetString("LinkedFieldsPage_ComplexConditions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Condition.
        /// </summary>
        public static string LinkedFieldsPage_ConditionColumn {
            get {
                return ResourceManager.GetString("LinkedFieldsPage_ConditionColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set up linked fields according to your requirements..
        /// </summary>
        public static string LinkedFieldsPage_Description {
            get {
                return ResourceManager.GetString("LinkedFieldsPage_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linked Fields.
        /// </summary>
        public static string LinkedFieldsPage_LinkedFields {
            get {
                return ResourceManager.GetString("LinkedFieldsPage_LinkedFields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link expression.
        /// </summary>
        public static string LinkedFieldsPage_LinkExpression {
            get {
                return ResourceManager.GetString("LinkedFieldsPage_LinkExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show only data sets that can be used with the selected object..
        /// </summary>
        public static string LinkedFieldsPage_ShowOnlySuitableDataSets {
            get {
                return ResourceManager.GetString("LinkedFieldsPage_ShowOnlySuitableDataSets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Where possible, only data sets that can be used will be presented in the dropdown for the link expression..
        /// </summary>
        public static string LinkedFieldsPage_ShowOnlySuitableDataSets_Tooltip {
            get {
                return ResourceManager.GetString("LinkedFieldsPage_ShowOnlySuitableDataSets_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show configuration warning for empty data sets.
        /// </summary>
        public static string LinkedFieldsPage_ShowWarningChk {
            get {
                return ResourceManager.GetString("LinkedFieldsPage_ShowWarningChk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Define simple conditions for displaying or hiding text and field codes..
        /// </summary>
        public static string LinkedFieldsPage_SimpleConditions {
            get {
                return ResourceManager.GetString("LinkedFieldsPage_SimpleConditions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linked Fields.
        /// </summary>
        public static string LinkedFieldsPage_Title {
            get {
                return ResourceManager.GetString("LinkedFieldsPage_Title", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap LinkedPropertyImage {
            get {
                object obj = ResourceManager.GetObject("LinkedPropertyImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linked.
        /// </summary>
        public static string LinkedText {
            get {
                return ResourceManager.GetString("LinkedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link file settings.
        /// </summary>
        public static string LinkFileSettingsText {
            get {
                return ResourceManager.GetString("LinkFileSettingsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link file.
        /// </summary>
        public static string LinkFileText {
            get {
                return ResourceManager.GetString("LinkFileText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link.
        /// </summary>
        public static string LinkSettings {
            get {
                return ResourceManager.GetString("LinkSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link settings.
        /// </summary>
        public static string LinkSettingsText {
            get {
                return ResourceManager.GetString("LinkSettingsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        public static string LinkStatus_Active {
            get {
                return ResourceManager.GetString("LinkStatus_Active", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string LinkStatus_Disabled {
            get {
                return ResourceManager.GetString("LinkStatus_Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed.
        /// </summary>
        public static string LinkStatus_Failed {
            get {
                return ResourceManager.GetString("LinkStatus_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not initialized.
        /// </summary>
        public static string LinkStatus_NotInitialized {
            get {
                return ResourceManager.GetString("LinkStatus_NotInitialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AutoCAD properties link type.
        /// </summary>
        public static string LinkType_Acad {
            get {
                return ResourceManager.GetString("LinkType_Acad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drawing properties link type.
        /// </summary>
        public static string LinkType_Dwg {
            get {
                return ResourceManager.GetString("LinkType_Dwg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project properties link type.
        /// </summary>
        public static string LinkType_Extend {
            get {
                return ResourceManager.GetString("LinkType_Extend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown link type encountered.
        /// </summary>
        public static string LinkType_Unknown {
            get {
                return ResourceManager.GetString("LinkType_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only displaying properties link type.
        /// </summary>
        public static string LinkType_Update {
            get {
                return ResourceManager.GetString("LinkType_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AutoCAD properties.
        /// </summary>
        public static string LinkTypePage_AcadPropertiesLinkType {
            get {
                return ResourceManager.GetString("LinkTypePage_AcadPropertiesLinkType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A read only link type where properties owned by AutoCAD drawings objects.
        /// </summary>
        public static string LinkTypePage_AcadPropertiesLinkTypeDescription {
            get {
                return ResourceManager.GetString("LinkTypePage_AcadPropertiesLinkTypeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select which link type to use for the project or symbol.
        /// </summary>
        public static string LinkTypePage_Description {
            get {
                return ResourceManager.GetString("LinkTypePage_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DWG properties.
        /// </summary>
        public static string LinkTypePage_DrawingPropertiesLinkType {
            get {
                return ResourceManager.GetString("LinkTypePage_DrawingPropertiesLinkType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A read only link type where properties owned by drawing this symbol was generated from.
        /// </summary>
        public static string LinkTypePage_DrawingPropertiesLinkTypeDescription {
            get {
                return ResourceManager.GetString("LinkTypePage_DrawingPropertiesLinkTypeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extension properties.
        /// </summary>
        public static string LinkTypePage_ExtensionLinkType {
            get {
                return ResourceManager.GetString("LinkTypePage_ExtensionLinkType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A read only link type where properties owned by the project.
        /// </summary>
        public static string LinkTypePage_ExtensionLinkTypeDescription {
            get {
                return ResourceManager.GetString("LinkTypePage_ExtensionLinkTypeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source properties.
        /// </summary>
        public static string LinkTypePage_SourceLinkType {
            get {
                return ResourceManager.GetString("LinkTypePage_SourceLinkType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A read and write link type where the sourcefile contains the properties.
        /// </summary>
        public static string LinkTypePage_SourceLinkTypeDescription {
            get {
                return ResourceManager.GetString("LinkTypePage_SourceLinkTypeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link Type.
        /// </summary>
        public static string LinkTypePage_Title {
            get {
                return ResourceManager.GetString("LinkTypePage_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is an unsupported link type the encountered link will only be used for showing properties.
        /// </summary>
        public static string LinkTypePage_UnknownPropertiesLinkTypeDescription {
            get {
                return ResourceManager.GetString("LinkTypePage_UnknownPropertiesLinkTypeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When moving a 3D object to a 2D legend area, in the PID drawing, when using No Source properties on Insert. Delete all properties in the symbol, not from source..
        /// </summary>
        public static string LinkTypeWizardPage_Desc {
            get {
                return ResourceManager.GetString("LinkTypeWizardPage_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Source properties on Insert (Not in Vault enabled Plant 3D project).
        /// </summary>
        public static string LinkTypeWizardPage_NSDCOption {
            get {
                return ResourceManager.GetString("LinkTypeWizardPage_NSDCOption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source drawings properties on Insert.
        /// </summary>
        public static string LinkTypeWizardPage_SDCOption {
            get {
                return ResourceManager.GetString("LinkTypeWizardPage_SDCOption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link Type.
        /// </summary>
        public static string LinkTypeWizardPage_Title {
            get {
                return ResourceManager.GetString("LinkTypeWizardPage_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link property updates failed.
        /// </summary>
        public static string LinkUpdateFailed {
            get {
                return ResourceManager.GetString("LinkUpdateFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link property updates.
        /// </summary>
        public static string LinkUpdates {
            get {
                return ResourceManager.GetString("LinkUpdates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link property updates succeeded.
        /// </summary>
        public static string LinkUpdateSucceeded {
            get {
                return ResourceManager.GetString("LinkUpdateSucceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link.
        /// </summary>
        public static string LinkWizardName {
            get {
                return ResourceManager.GetString("LinkWizardName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List View.
        /// </summary>
        public static string List_View {
            get {
                return ResourceManager.GetString("List_View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List from drawing....
        /// </summary>
        public static string ListAreaPage_DefineInDwgText {
            get {
                return ResourceManager.GetString("ListAreaPage_DefineInDwgText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List Settings.
        /// </summary>
        public static string ListSettingPageText {
            get {
                return ResourceManager.GetString("ListSettingPageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom path:.
        /// </summary>
        public static string ListSettings_CustomPath {
            get {
                return ResourceManager.GetString("ListSettings_CustomPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LCLs are defined in AutoCAD legend drawings that are saved in the Drawings subfolder in the project manager..
        /// </summary>
        public static string ListSettings_LCLLabel {
            get {
                return ResourceManager.GetString("ListSettings_LCLLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LCL update failed.
        /// </summary>
        public static string ListUpdateFailed {
            get {
                return ResourceManager.GetString("ListUpdateFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LCL update succeeded.
        /// </summary>
        public static string ListUpdateSucceeded {
            get {
                return ResourceManager.GetString("ListUpdateSucceeded", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap ListViewDarkTheme {
            get {
                object obj = ResourceManager.GetObject("ListViewDarkTheme", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ListViewLightTheme {
            get {
                object obj = ResourceManager.GetObject("ListViewLightTheme", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading project....
        /// </summary>
        public static string LoadingProject {
            get {
                return ResourceManager.GetString("LoadingProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading symbols....
        /// </summary>
        public static string LoadingSymbols {
            get {
                return ResourceManager.GetString("LoadingSymbols", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Project Settings Manager was not available. The legend configuration will not be available for this project.
        /// </summary>
        public static string LoadLegendConfig_InvalidProjectDataLegendsMngr {
            get {
                return ResourceManager.GetString("LoadLegendConfig_InvalidProjectDataLegendsMngr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project database to load legend configurations from was invalid..
        /// </summary>
        public static string LoadLegendConfig_InvalidProjectDb {
            get {
                return ResourceManager.GetString("LoadLegendConfig_InvalidProjectDb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project to load legend configurations from was invalid..
        /// </summary>
        public static string LoadLegendConfig_InvalidProjectPart {
            get {
                return ResourceManager.GetString("LoadLegendConfig_InvalidProjectPart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait while loading project....
        /// </summary>
        public static string LoadProjectText {
            get {
                return ResourceManager.GetString("LoadProjectText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Link Type for DwgProperties.
        /// </summary>
        public static string Locate_Select_Title {
            get {
                return ResourceManager.GetString("Locate_Select_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locating service. Please wait....
        /// </summary>
        public static string LocatingService {
            get {
                return ResourceManager.GetString("LocatingService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom location.
        /// </summary>
        public static string Location_Custom {
            get {
                return ResourceManager.GetString("Location_Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General setting.
        /// </summary>
        public static string Location_General {
            get {
                return ResourceManager.GetString("Location_General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project setting.
        /// </summary>
        public static string Location_Project {
            get {
                return ResourceManager.GetString("Location_Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location of ACAD:.
        /// </summary>
        public static string LocationOfACAD {
            get {
                return ResourceManager.GetString("LocationOfACAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location of DWT files:.
        /// </summary>
        public static string LocationOfDWTFiles {
            get {
                return ResourceManager.GetString("LocationOfDWTFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location of Project template files:.
        /// </summary>
        public static string LocationOfProjectTemplate {
            get {
                return ResourceManager.GetString("LocationOfProjectTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location of Project test data files:.
        /// </summary>
        public static string LocationOfProjectTestData {
            get {
                return ResourceManager.GetString("LocationOfProjectTestData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loding Bolt Catalog Nominal Diameters.
        /// </summary>
        public static string Loding_BoltCatalogNominalDiameters_Caption {
            get {
                return ResourceManager.GetString("Loding_BoltCatalogNominalDiameters_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loding Imperial Nominal Diameters.
        /// </summary>
        public static string Loding_ImperialNominalDiameters_Caption {
            get {
                return ResourceManager.GetString("Loding_ImperialNominalDiameters_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loding Metric Nominal Diameters (DN).
        /// </summary>
        public static string Loding_MetricNominalDiameters_Caption {
            get {
                return ResourceManager.GetString("Loding_MetricNominalDiameters_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loding Nominal Diameters.
        /// </summary>
        public static string Loding_NominalDiameters_Caption {
            get {
                return ResourceManager.GetString("Loding_NominalDiameters_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loding Reference Catalog Nominal Diameters.
        /// </summary>
        public static string Loding_ReferenceCatalogNominalDiameters_Caption {
            get {
                return ResourceManager.GetString("Loding_ReferenceCatalogNominalDiameters_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logging.
        /// </summary>
        public static string Logging {
            get {
                return ResourceManager.GetString("Logging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow empty values.
        /// </summary>
        public static string LookupSettings__AllowNullValue_Text {
            get {
                return ResourceManager.GetString("LookupSettings__AllowNullValue_Text", resourceCulture);
            }
        }
    }
}
