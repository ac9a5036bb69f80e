namespace FenroNor.PlantToolResources.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class PlantToolsResources {
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot remove item while multiple relationships are present.
        /// </summary>
        public static string MultipleRelationshipsForRemove_MainInstruction {
            get {
                return ResourceManager.GetString("MultipleRelationshipsForRemove_MainInstruction", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string NameColumn {
            get {
                return ResourceManager.GetString("NameColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        public static string NameDirectory {
            get {
                return ResourceManager.GetString("NameDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name..
        /// </summary>
        public static string NameDotted {
            get {
                return ResourceManager.GetString("NameDotted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        public static string NameField {
            get {
                return ResourceManager.GetString("NameField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image size preferences are set using the option button..
        /// </summary>
        public static string NameImageConfigDescription {
            get {
                return ResourceManager.GetString("NameImageConfigDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image sizes are not set in table properties configuration..
        /// </summary>
        public static string NameImageConfigTitle {
            get {
                return ResourceManager.GetString("NameImageConfigTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name of new Drawing.
        /// </summary>
        public static string NamePage_Description {
            get {
                return ResourceManager.GetString("NamePage_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NamePage.
        /// </summary>
        public static string NamePage_Name {
            get {
                return ResourceManager.GetString("NamePage_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string NamePage_Title {
            get {
                return ResourceManager.GetString("NamePage_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;left&gt; The following modules need to be updated for the current drawing to display correctly:
        ///&lt;Modules&gt;
        ///&lt;left /&gt;.
        /// </summary>
        public static string NecessaryModuleUpdates_Content {
            get {
                return ResourceManager.GetString("NecessaryModuleUpdates_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Module updates required.
        /// </summary>
        public static string NecessaryModuleUpdates_Header {
            get {
                return ResourceManager.GetString("NecessaryModuleUpdates_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network license.
        /// </summary>
        public static string NetworkLicense {
            get {
                return ResourceManager.GetString("NetworkLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activated.
        /// </summary>
        public static string NetworkLicenseActivated {
            get {
                return ResourceManager.GetString("NetworkLicenseActivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string NetworkLicenseDisabled {
            get {
                return ResourceManager.GetString("NetworkLicenseDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exported.
        /// </summary>
        public static string NetworkLicenseExported {
            get {
                return ResourceManager.GetString("NetworkLicenseExported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial number.
        /// </summary>
        public static string NetworkSerialNumber {
            get {
                return ResourceManager.GetString("NetworkSerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Same values in all objects&gt;.
        /// </summary>
        public static string Neutral_Value {
            get {
                return ResourceManager.GetString("Neutral_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Never option prevents a history file from being created, and a conversion log file cannot be viewed.
        ///
        ///To view the conversion log file, you must specify a setting other than Never..
        /// </summary>
        public static string NeverHistoryPromptText {
            get {
                return ResourceManager.GetString("NeverHistoryPromptText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap NewBmp {
            get {
                object obj = ResourceManager.GetObject("NewBmp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string NewColumn {
            get {
                return ResourceManager.GetString("NewColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New class name.
        /// </summary>
        public static string NewCustomClassName {
            get {
                return ResourceManager.GetString("NewCustomClassName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New custom command.
        /// </summary>
        public static string NewCustomCommandName {
            get {
                return ResourceManager.GetString("NewCustomCommandName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New custom object.
        /// </summary>
        public static string NewCustomObjectName {
            get {
                return ResourceManager.GetString("NewCustomObjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;New...&gt;.
        /// </summary>
        public static string NewDataSource {
            get {
                return ResourceManager.GetString("NewDataSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location for new drawing files:.
        /// </summary>
        public static string NewDwgFilesLocation {
            get {
                return ResourceManager.GetString("NewDwgFilesLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Newer version/revision:.
        /// </summary>
        public static string NewerVersionRevision_Colon {
            get {
                return ResourceManager.GetString("NewerVersionRevision_Colon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Newer Version/Revision.
        /// </summary>
        public static string NewerVersionRevisionColumn {
            get {
                return ResourceManager.GetString("NewerVersionRevisionColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap NewFolderImage {
            get {
                object obj = ResourceManager.GetObject("NewFolderImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap NewImage {
            get {
                object obj = ResourceManager.GetObject("NewImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap NewImg {
            get {
                object obj = ResourceManager.GetObject("NewImg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap NewMarker {
            get {
                object obj = ResourceManager.GetObject("NewMarker", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *&lt;New Property&gt;.
        /// </summary>
        public static string NewPropertyForm_DisplayName {
            get {
                return ResourceManager.GetString("NewPropertyForm_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *&lt;NewProperty&gt;.
        /// </summary>
        public static string NewPropertyForm_Name {
            get {
                return ResourceManager.GetString("NewPropertyForm_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The custom property will be displayed as read-only..
        /// </summary>
        public static string NewPropertyForm_ReadOnlyAttribute {
            get {
                return ResourceManager.GetString("NewPropertyForm_ReadOnlyAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create new User Defined Property.
        /// </summary>
        public static string NewPropertyForm_Title {
            get {
                return ResourceManager.GetString("NewPropertyForm_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The custom property will be hidden when displayed in the browser..
        /// </summary>
        public static string NewPropertyForm_VisibleAttribute {
            get {
                return ResourceManager.GetString("NewPropertyForm_VisibleAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blank Report.
        /// </summary>
        public static string NewRepForm_BlankReport {
            get {
                return ResourceManager.GetString("NewRepForm_BlankReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the report type you would like to create:.
        /// </summary>
        public static string NewRepForm_ChooseReportTypeLbl {
            get {
                return ResourceManager.GetString("NewRepForm_ChooseReportTypeLbl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report From Template.
        /// </summary>
        public static string NewRepForm_FromTemplateReport {
            get {
                return ResourceManager.GetString("NewRepForm_FromTemplateReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Plant Tools Report.
        /// </summary>
        public static string NewRepForm_Title {
            get {
                return ResourceManager.GetString("NewRepForm_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NewSLForm.
        /// </summary>
        public static string NewSLForm_Name {
            get {
                return ResourceManager.GetString("NewSLForm_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select locations.
        /// </summary>
        public static string NewSLForm_Title {
            get {
                return ResourceManager.GetString("NewSLForm_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description:.
        /// </summary>
        public static string NewSpec_Description_Label {
            get {
                return ResourceManager.GetString("NewSpec_Description_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spec &apos;{0}&apos; already exists..
        /// </summary>
        public static string NewSpec_Exists_Content {
            get {
                return ResourceManager.GetString("NewSpec_Exists_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spec already exists.
        /// </summary>
        public static string NewSpec_Exists_Header {
            get {
                return ResourceManager.GetString("NewSpec_Exists_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spec already exists.
        /// </summary>
        public static string NewSpec_Exists_Title {
            get {
                return ResourceManager.GetString("NewSpec_Exists_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New s&amp;pec creation failed. Existing spec details are modified to the input data..
        /// </summary>
        public static string NewSpec_Failed {
            get {
                return ResourceManager.GetString("NewSpec_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spec Name:.
        /// </summary>
        public static string NewSpec_Name_Label {
            get {
                return ResourceManager.GetString("NewSpec_Name_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Spec.
        /// </summary>
        public static string NewSpec_Titel {
            get {
                return ResourceManager.GetString("NewSpec_Titel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Text.
        /// </summary>
        public static string NewText {
            get {
                return ResourceManager.GetString("NewText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New version available.
        /// </summary>
        public static string NewVersionAvailable {
            get {
                return ResourceManager.GetString("NewVersionAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New version available.  Unsupported version.
        /// </summary>
        public static string NewVersionAvailableNoSupport {
            get {
                return ResourceManager.GetString("NewVersionAvailableNoSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap NewWarningBmp {
            get {
                object obj = ResourceManager.GetObject("NewWarningBmp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next revision:.
        /// </summary>
        public static string NextRevision_Colon {
            get {
                return ResourceManager.GetString("NextRevision_Colon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next version:.
        /// </summary>
        public static string NextVersion_Colon {
            get {
                return ResourceManager.GetString("NextVersion_Colon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next Version/Revision.
        /// </summary>
        public static string NextVersionRevisionColumn {
            get {
                return ResourceManager.GetString("NextVersionRevisionColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string NoBtn {
            get {
                return ResourceManager.GetString("NoBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File containing the {0} class display setup could not be found..
        /// </summary>
        public static string NoClassSetupFoundFormat {
            get {
                return ResourceManager.GetString("NoClassSetupFoundFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No xml file containing {0} display setup could be found. Ensure the file exists, is valid and can be read by Variable Content AddIn..
        /// </summary>
        public static string NoClassSetupFoundFormat_Content0 {
            get {
                return ResourceManager.GetString("NoClassSetupFoundFormat_Content0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please contact support and provide this error..
        /// </summary>
        public static string NoClassSetupFoundFormat_Content1 {
            get {
                return ResourceManager.GetString("NoClassSetupFoundFormat_Content1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File for {0} class display setup could not be found..
        /// </summary>
        public static string NoClassSetupFoundFormat_MainInstruction {
            get {
                return ResourceManager.GetString("NoClassSetupFoundFormat_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No dataset found.
        /// </summary>
        public static string NoDatasetFound {
            get {
                return ResourceManager.GetString("NoDatasetFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable Content AddIn could not find a valid dataset to use in transferring variables. Ensure Index dataset exists, is valid and can be read..
        /// </summary>
        public static string NoDatasetFound_Content0 {
            get {
                return ResourceManager.GetString("NoDatasetFound_Content0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Index data source is missing..
        /// </summary>
        public static string NoDatasetFound_MainInstruction {
            get {
                return ResourceManager.GetString("NoDatasetFound_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General Settings.
        /// </summary>
        public static string Node_GeneralSettings {
            get {
                return ResourceManager.GetString("Node_GeneralSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Drawing Properties.
        /// </summary>
        public static string Node_GeneralSettings_DrawingProperties {
            get {
                return ResourceManager.GetString("Node_GeneralSettings_DrawingProperties", resourceCulture);
            }
        }
        
        public static string Node_GeneralSettings_DrawingProperties_HelpSource {
            get {
                return ResourceManager.GetString("Node_GeneralSettings_DrawingProperties_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General Settings.
        /// </summary>
        public static string Node_GeneralSettings_HelpSource {
            get {
                return ResourceManager.GetString("Node_GeneralSettings_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Properties.
        /// </summary>
        public static string Node_GeneralSettings_ProjectProperties {
            get {
                return ResourceManager.GetString("Node_GeneralSettings_ProjectProperties", resourceCulture);
            }
        }

        public static string Node_GeneralSettings_ProjectProperties_HelpSource {
            get {
                return ResourceManager.GetString("Node_GeneralSettings_ProjectProperties_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document Linking.
        /// </summary>
        public static string Node_PlantToolsSettings_DocumentLinking {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_DocumentLinking", resourceCulture);
            }
        }
        
        public static string Node_PlantToolsSettings_DocumentLinking_HelpSource {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_DocumentLinking_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plant Tools.
        /// </summary>
        public static string Node_PlantToolsSettings_HelpSource {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Express Tools.
        /// </summary>
        public static string Node_PlantToolsSettings_PlantExpressTools {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_PlantExpressTools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bolt Calculation.
        /// </summary>
        public static string Node_PlantToolsSettings_PlantExpressTools_BoltCalculation {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_PlantExpressTools_BoltCalculation", resourceCulture);
            }
        }
        
        public static string Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_HelpSource {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        public static string Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Length {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Length", resourceCulture);
            }
        }
        
        public static string Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Length_HelpSource {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Length_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parts.
        /// </summary>
        public static string Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Parts {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Parts", resourceCulture);
            }
        }
        
        public static string Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Parts_HelpSource {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Parts_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup.
        /// </summary>
        public static string Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Setup {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Setup", resourceCulture);
            }
        }
        
        public static string Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Setup_HelpSource {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Setup_HelpSource", resourceCulture);
            }
        }
        
        public static string Node_PlantToolsSettings_PlantExpressTools_HelpSource {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_PlantExpressTools_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Queries.
        /// </summary>
        public static string Node_PlantToolsSettings_Queries {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_Queries", resourceCulture);
            }
        }
        
        public static string Node_PlantToolsSettings_Queries_HelpSource {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_Queries_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version/Revision.
        /// </summary>
        public static string Node_PlantToolsSettings_VersionRevision {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_VersionRevision", resourceCulture);
            }
        }
        
        public static string Node_PlantToolsSettings_VersionRevision_HelpSource {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_VersionRevision_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string Node_PlantToolsSettings_VersionRevision_Setup_General {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_VersionRevision_Setup_General", resourceCulture);
            }
        }
        
        public static string Node_PlantToolsSettings_VersionRevision_Setup_General_HelpSource {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_VersionRevision_Setup_General_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Revision Fields.
        /// </summary>
        public static string Node_PlantToolsSettings_VersionRevision_Setup_RevisionFields {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_VersionRevision_Setup_RevisionFields", resourceCulture);
            }
        }
        
        public static string Node_PlantToolsSettings_VersionRevision_Setup_RevisionFields_HelpSource {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_VersionRevision_Setup_RevisionFields_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Revision Table.
        /// </summary>
        public static string Node_PlantToolsSettings_VersionRevision_Setup_RevisionTable {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_VersionRevision_Setup_RevisionTable", resourceCulture);
            }
        }
        
        public static string Node_PlantToolsSettings_VersionRevision_Setup_RevisionTable_HelpSource {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettings_VersionRevision_Setup_RevisionTable_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plant Tools Settings.
        /// </summary>
        public static string Node_PlantToolsSettingss {
            get {
                return ResourceManager.GetString("Node_PlantToolsSettingss", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        public static string Node_Settings {
            get {
                return ResourceManager.GetString("Node_Settings", resourceCulture);
            }
        }
        
        public static string Node_Settings_HelpSource {
            get {
                return ResourceManager.GetString("Node_Settings_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No extension columns have been defined..
        /// </summary>
        public static string NoExtensionColumnsDefined {
            get {
                return ResourceManager.GetString("NoExtensionColumnsDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No links have been defined..
        /// </summary>
        public static string NoLinkDefineText_Content0 {
            get {
                return ResourceManager.GetString("NoLinkDefineText_Content0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No linked columns have been defined..
        /// </summary>
        public static string NoLinkedColumnsDefined {
            get {
                return ResourceManager.GetString("NoLinkedColumnsDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No mapped AutoCAD properties have been defined..
        /// </summary>
        public static string NoMappedAcadPropertiesDefined {
            get {
                return ResourceManager.GetString("NoMappedAcadPropertiesDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No mapped columns have been defined..
        /// </summary>
        public static string NoMappedColumnsDefined {
            get {
                return ResourceManager.GetString("NoMappedColumnsDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nominal Diameter File Not Found.
        /// </summary>
        public static string NominalDimeterFileNotFoundHeader {
            get {
                return ResourceManager.GetString("NominalDimeterFileNotFoundHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File containing nominal diameter values required for CAXA calculations was not found. The calculations was made without considering nominal diameters..
        /// </summary>
        public static string NominalDimeterFileNotFoundMessage {
            get {
                return ResourceManager.GetString("NominalDimeterFileNotFoundMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not spec-driven.
        /// </summary>
        public static string NonEngineeringItemsClassDisplayName {
            get {
                return ResourceManager.GetString("NonEngineeringItemsClassDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No network license present.
        /// </summary>
        public static string NoNetworkLicensePresent {
            get {
                return ResourceManager.GetString("NoNetworkLicensePresent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string NoNewVersionAvailable {
            get {
                return ResourceManager.GetString("NoNewVersionAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non-spec driven.
        /// </summary>
        public static string NonSpecDriven {
            get {
                return ResourceManager.GetString("NonSpecDriven", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non-Terminating Lines selected, command will terminate. Please select piping components no that are not engineering lines or leader lines.
        ///.
        /// </summary>
        public static string NonTerminatingLinesText {
            get {
                return ResourceManager.GetString("NonTerminatingLinesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection of P&amp;ID Drawing command Canceled.
        /// </summary>
        public static string NoPIdDwg_CommandCanceled {
            get {
                return ResourceManager.GetString("NoPIdDwg_CommandCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string NoPreviousVersionAvailable {
            get {
                return ResourceManager.GetString("NoPreviousVersionAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info: No Active Piping Specfication (.sdc) file is selected to update from.
        /// </summary>
        public static string NoSDCFile {
            get {
                return ResourceManager.GetString("NoSDCFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not available.
        /// </summary>
        public static string NotAvailable {
            get {
                return ResourceManager.GetString("NotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection Error.
        /// </summary>
        public static string Notification_ConnectionErrorHeader {
            get {
                return ResourceManager.GetString("Notification_ConnectionErrorHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Command should not be used to convert the drawing.
        ///There is changes made on drawing that requires project read only mode. Drawing is opened for edit. the command will be cancelled, please use Save As to convert the drawing to plant tools service..
        /// </summary>
        public static string Notification_ConversionDontNeed {
            get {
                return ResourceManager.GetString("Notification_ConversionDontNeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Command should not be used to convert the drawing.
        ///This drawing require project read only mode. Drawing is opened for edit. the command will be cancelled, please use Save As to convert the drawing to plant tools service..
        /// </summary>
        public static string Notification_ConversionProjectValidation {
            get {
                return ResourceManager.GetString("Notification_ConversionProjectValidation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to "(Not mapped)".
        /// </summary>
        public static string NotMapped {
            get {
                return ResourceManager.GetString("NotMapped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not specified area.
        /// </summary>
        public static string NotSpecifiedArea {
            get {
                return ResourceManager.GetString("NotSpecifiedArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No version available.
        /// </summary>
        public static string NoVersionAvailable {
            get {
                return ResourceManager.GetString("NoVersionAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Now.
        /// </summary>
        public static string NowText {
            get {
                return ResourceManager.GetString("NowText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class.
        /// </summary>
        public static string NPO_ClassHeader {
            get {
                return ResourceManager.GetString("NPO_ClassHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conditions.
        /// </summary>
        public static string NPO_ConditionsHeader {
            get {
                return ResourceManager.GetString("NPO_ConditionsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non Piping Object Class.
        /// </summary>
        public static string NPO_NPOClassHeader {
            get {
                return ResourceManager.GetString("NPO_NPOClassHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One per connection.
        /// </summary>
        public static string NPO_OneperConn_Header {
            get {
                return ResourceManager.GetString("NPO_OneperConn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose from creating a new P&amp;ID Drawing or select from a list of available drawings to find suitable NPO references..
        /// </summary>
        public static string NPOAddDrawingSelector_Description {
            get {
                return ResourceManager.GetString("NPOAddDrawingSelector_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select P&amp;ID Drawing Containing Non Piping Object.
        /// </summary>
        public static string NPOAddDrawingSelector_Header {
            get {
                return ResourceManager.GetString("NPOAddDrawingSelector_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select/New drawing:.
        /// </summary>
        public static string NPOAddDrawingSelector_SelectDrawing {
            get {
                return ResourceManager.GetString("NPOAddDrawingSelector_SelectDrawing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find NPO.
        /// </summary>
        public static string NPOAddDrawingSelector_Text {
            get {
                return ResourceManager.GetString("NPOAddDrawingSelector_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string NPOCondition_Cancel {
            get {
                return ResourceManager.GetString("NPOCondition_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;left&gt; Editing matching conditions based on custom property values.
        ///&lt;left /&gt;&lt;left /&gt;.
        /// </summary>
        public static string NPOCondition_Desc {
            get {
                return ResourceManager.GetString("NPOCondition_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3) Accepted expressions in Value are: &lt;left /&gt;[an asterisk followed by] &lt;left /&gt;[the wanted value] &lt;left /&gt;;[the wanted value]&lt;left /&gt; &lt;left /&gt;*[=]&lt;left /&gt; [the wanted value]&lt;left /&gt; &lt;left /&gt;*[&gt;=]&lt;left /&gt; [the wanted value]&lt;left /&gt; &lt;left /&gt;*[&lt;=]&lt;left /&gt; [the wanted value]&lt;left /&gt; &lt;left /&gt;*[!=]&lt;left /&gt; [the wanted value]&lt;left /&gt; &lt;left /&gt; &lt;left /&gt;Example: ;Group... .
        /// </summary>
        public static string NPOCondition_Info_AcceptedExpression {
            get {
                return ResourceManager.GetString("NPOCondition_Info_AcceptedExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 4) Use the NPO Rules Wizard to configure
        ///the exact property rule matches.
        ///This can be done in the NPO Setup pane of the
        ///drawing properties dialog.
        ///
        ///Operators &apos;=&apos; and &apos;!=&apos; need to be
        ///added to the symbology dataset
        ///manually..
        /// </summary>
        public static string NPOCondition_Info_OperatorsLike {
            get {
                return ResourceManager.GetString("NPOCondition_Info_OperatorsLike", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Condition.
        /// </summary>
        public static string NPOCondition_PageName {
            get {
                return ResourceManager.GetString("NPOCondition_PageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Condition:.
        /// </summary>
        public static string NPOConditionsForm_ConditionLbl {
            get {
                return ResourceManager.GetString("NPOConditionsForm_ConditionLbl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide Filter Examples.
        /// </summary>
        public static string NPOExample_HideFilterExamplesBtn {
            get {
                return ResourceManager.GetString("NPOExample_HideFilterExamplesBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Filter Examples.
        /// </summary>
        public static string NPOExample_ShowFilterExamplesBtn {
            get {
                return ResourceManager.GetString("NPOExample_ShowFilterExamplesBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rules:.
        /// </summary>
        public static string NPORulesLbl {
            get {
                return ResourceManager.GetString("NPORulesLbl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rules at ownerport:.
        /// </summary>
        public static string NPORulesOwnerPortLbl {
            get {
                return ResourceManager.GetString("NPORulesOwnerPortLbl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to As per the available list below, select the NPO Rule(s) required to help with the setup..
        /// </summary>
        public static string NPORulesWizard_Description {
            get {
                return ResourceManager.GetString("NPORulesWizard_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NPORulesWizard.
        /// </summary>
        public static string NPORulesWizard_PageName {
            get {
                return ResourceManager.GetString("NPORulesWizard_PageName", resourceCulture);
            }
        }

        public static string Nsdc_PnPIDComboDeleteBtnMsg {
            get {
                return ResourceManager.GetString("Nsdc_PnPIDComboDeleteBtnMsg", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap NullImage12x12 {
            get {
                object obj = ResourceManager.GetObject("NullImage12x12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string NullOrEmptyParameter {
            get {
                return ResourceManager.GetString("NullOrEmptyParameter", resourceCulture);
            }
        }

        public static string Numerical {
            get {
                return ResourceManager.GetString("Numerical", resourceCulture);
            }
        }

        public static string NwLicensesServerAddress {
            get {
                return ResourceManager.GetString("NwLicensesServerAddress", resourceCulture);
            }
        }

        public static string ObjectDoesNotExistAnymoreMessage_Content0 {
            get {
                return ResourceManager.GetString("ObjectDoesNotExistAnymoreMessage_Content0", resourceCulture);
            }
        }

        public static string ObjectDoesNotExistAnymoreMessage_Content1 {
            get {
                return ResourceManager.GetString("ObjectDoesNotExistAnymoreMessage_Content1", resourceCulture);
            }
        }

        public static string ObjectDoesNotExistAnymoreMessage_Main {
            get {
                return ResourceManager.GetString("ObjectDoesNotExistAnymoreMessage_Main", resourceCulture);
            }
        }

        public static string ObjectEditProperties_DialogTitle {
            get {
                return ResourceManager.GetString("ObjectEditProperties_DialogTitle", resourceCulture);
            }
        }

        public static string ObjectLocationInconsistent {
            get {
                return ResourceManager.GetString("ObjectLocationInconsistent", resourceCulture);
            }
        }

        public static string ObjectLocationP3D {
            get {
                return ResourceManager.GetString("ObjectLocationP3D", resourceCulture);
            }
        }

        public static string ObjectLocationPID {
            get {
                return ResourceManager.GetString("ObjectLocationPID", resourceCulture);
            }
        }

        public static string ObjectLocationPIDP3D {
            get {
                return ResourceManager.GetString("ObjectLocationPIDP3D", resourceCulture);
            }
        }

        public static string ObjectPlacer_ControlValveObjectPlacer_DefaultValveStyleRetieve_Failed {
            get {
                return ResourceManager.GetString("ObjectPlacer_ControlValveObjectPlacer_DefaultValveStyleRetieve_Failed", resourceCulture);
            }
        }

        public static string ObjectPlacer_ControlValveObjectPlacer_NoActuator {
            get {
                return ResourceManager.GetString("ObjectPlacer_ControlValveObjectPlacer_NoActuator", resourceCulture);
            }
        }

        public static string ObjectPlacer_ControlValveObjectPlacer_NoControlValve {
            get {
                return ResourceManager.GetString("ObjectPlacer_ControlValveObjectPlacer_NoControlValve", resourceCulture);
            }
        }

        public static string ObjectPlacer_ControlValveObjectPlacer_SetLastUsedActuatorType_Failed {
            get {
                return ResourceManager.GetString("ObjectPlacer_ControlValveObjectPlacer_SetLastUsedActuatorType_Failed", resourceCulture);
            }
        }

        public static string ObjectPlacer_ControlValveObjectPlacer_SetLastUsedBodyType_Failed {
            get {
                return ResourceManager.GetString("ObjectPlacer_ControlValveObjectPlacer_SetLastUsedBodyType_Failed", resourceCulture);
            }
        }

        public static string ObjectPlacer_DisableStyleTag_Default_Failed {
            get {
                return ResourceManager.GetString("ObjectPlacer_DisableStyleTag_Default_Failed", resourceCulture);
            }
        }

        public static string ObjectPlacer_DisableTag_Failed {
            get {
                return ResourceManager.GetString("ObjectPlacer_DisableTag_Failed", resourceCulture);
            }
        }

        public static string ObjectPlacer_ResetStyleTag_Default_Failed {
            get {
                return ResourceManager.GetString("ObjectPlacer_ResetStyleTag_Default_Failed", resourceCulture);
            }
        }

        public static string ObjectPlacer_ResetStyleTag_Failed {
            get {
                return ResourceManager.GetString("ObjectPlacer_ResetStyleTag_Failed", resourceCulture);
            }
        }

        public static string ObjectPnPIDHasChangedMessage_Content0 {
            get {
                return ResourceManager.GetString("ObjectPnPIDHasChangedMessage_Content0", resourceCulture);
            }
        }

        public static string ObjectPnPIDHasChangedMessage_Content1 {
            get {
                return ResourceManager.GetString("ObjectPnPIDHasChangedMessage_Content1", resourceCulture);
            }
        }

        public static string ObjectPnPIDHasChangedMessage_Main {
            get {
                return ResourceManager.GetString("ObjectPnPIDHasChangedMessage_Main", resourceCulture);
            }
        }

        public static string ObsoleteSymbols {
            get {
                return ResourceManager.GetString("ObsoleteSymbols", resourceCulture);
            }
        }

        public static string OdsVariablesForm_Help {
            get {
                return ResourceManager.GetString("OdsVariablesForm_Help", resourceCulture);
            }
        }

        public static string OdsVariablesForm_VarsDescription {
            get {
                return ResourceManager.GetString("OdsVariablesForm_VarsDescription", resourceCulture);
            }
        }

        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        public static string OKBtn {
            get {
                return ResourceManager.GetString("OKBtn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are fallowing stored part(s)/layout(s) in this Drawing will be considered as deleted:
        ///&lt;left /&gt;&lt;left /&gt;
        ///Part&lt;tab /&gt;Layout
        ///&lt;partList /&gt;
        ///&lt;left /&gt;&lt;left /&gt;Would you like to save changes?.
        /// </summary>
        public static string OnDrawingSave_CalculationsUpdate {
            get {
                return ResourceManager.GetString("OnDrawingSave_CalculationsUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within the updated list there are predefined lists which is in use. Changes in them are not considered..
        /// </summary>
        public static string OnDrawingSave_ListUpdatelbl {
            get {
                return ResourceManager.GetString("OnDrawingSave_ListUpdatelbl", resourceCulture);
            }
        }
       
        /// <summary>
        ///   Looks up a localized string similar to Are fallowing stored part(s)/layout(s) in BoltSetdwg for different projects/spec changes found:
        ///&lt;left /&gt;&lt;left /&gt;
        ///Part&lt;tab /&gt;Layout
        ///&lt;partList /&gt;
        ///&lt;left /&gt;&lt;left /&gt;They will be replaced by parts in this drawing. Would you still like to continue?.
        /// </summary>
        public static string OnDrawingSave_BoltCalculation {
            get {
                return ResourceManager.GetString("OnDrawingSave_BoltCalculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Lists with following changes?
        ///&lt;left /&gt;&lt;left /&gt;
        ///List&lt;tab /&gt;New&lt;tab /&gt;Removed
        ///&lt;tableRows /&gt;.
        /// </summary>
        public static string OnDrawingSave_SelectionListsUpdate {
            get {
                return ResourceManager.GetString("OnDrawingSave_SelectionListsUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Acquire&lt;tab /&gt;&lt;tab /&gt;%S
        ///Engineering line.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Leader line.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Line table.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Line table row.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Note line.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Note text.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Split node.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Table.&lt;tab /&gt;&lt;tab /&gt;%S
        ///.
        /// </summary>
        public static string OnDwgSave_AcqUpdate {
            get {
                return ResourceManager.GetString("OnDwgSave_AcqUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinatyes&lt;tab /&gt;&lt;tab /&gt;%S
        ///Border area.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Branch.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Engineering line.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Equipment.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Fitting.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Header.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Header slot.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Instrument.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Line table.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Line table row.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Loop.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Mechanical equipment.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Non-piping object.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Note line first point marker.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Note line second point marker.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Note text.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Split node.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Table.&lt;tab /&gt;&lt;tab /&gt;%S
        ///.
        /// </summary>
        public static string OnDwgSave_CoordUpdate {
            get {
                return ResourceManager.GetString("OnDwgSave_CoordUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line Annotation&lt;tab /&gt;&lt;tab /&gt;%S
        ///Branch.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Engineering line.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Header slot..
        /// </summary>
        public static string OnDwgSave_LineAnno {
            get {
                return ResourceManager.GetString("OnDwgSave_LineAnno", resourceCulture);
            }
        }

        public static string OnDwgSave_showResult {
            get {
                return ResourceManager.GetString("OnDwgSave_showResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Check.
        /// </summary>
        public static string OnDwgSave_TabText {
            get {
                return ResourceManager.GetString("OnDwgSave_TabText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tag/Number&lt;tab /&gt;&lt;tab /&gt;%S
        ///Branch.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Engineering line.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Fitting.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Instrument.&lt;tab /&gt;&lt;tab /&gt;%S
        ///Instrumentation line.&lt;tab /&gt;&lt;tab /&gt;%S
        ///.
        /// </summary>
        public static string OnDwgSave_TagUpdate {
            get {
                return ResourceManager.GetString("OnDwgSave_TagUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update&lt;tab /&gt;&lt;tab /&gt;%S
        ///Branch.
        ///Engineering line.
        ///Equipment.
        ///Exernal reference.
        ///Fitting.
        ///Header.
        ///Header slot.
        ///Instrument.
        ///Instrumentation line.
        ///Loop.
        ///Non-piping object.
        ///Note line.
        ///Note text.
        ///Split node.
        ///Table.
        ///.
        /// </summary>
        public static string OnDwgSave_Update {
            get {
                return ResourceManager.GetString("OnDwgSave_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Only Fields Used in Current Report Layout.
        /// </summary>
        public static string OnlyFieldsUsedInReportLayout {
            get {
                return ResourceManager.GetString("OnlyFieldsUsedInReportLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap OpacityTest_Dark {
            get {
                object obj = ResourceManager.GetObject("OpacityTest_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap OpacityTest_Light {
            get {
                object obj = ResourceManager.GetObject("OpacityTest_Light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activate Plant 3D Change Manager.
        /// </summary>
        public static string OPC_General_Activate {
            get {
                return ResourceManager.GetString("OPC_General_Activate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active Plant 3D Change Manager is enabled..
        /// </summary>
        public static string OPC_General_Dialogs {
            get {
                return ResourceManager.GetString("OPC_General_Dialogs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parts changed. Automatically run Synchronize Styles.
        /// </summary>
        public static string OPC_General_ExecuteSynchStyles {
            get {
                return ResourceManager.GetString("OPC_General_ExecuteSynchStyles", resourceCulture);
            }
        }
    }
}
