namespace FenroNor.PlantToolResources.Resources {
    using System;
    
    public partial class PlantToolsResources {
        
        /// <summary>
        ///   Looks up a localized string similar to Configure.
        /// </summary>
        public static string UpdateTagsDialog_TaskButton0Line0 {
            get {
                return ResourceManager.GetString("UpdateTagsDialog_TaskButton0Line0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to update tags later..
        /// </summary>
        public static string UpdateTagsDialog_TaskButton0Line1 {
            get {
                return ResourceManager.GetString("UpdateTagsDialog_TaskButton0Line1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Later.
        /// </summary>
        public static string UpdateTagsDialog_TaskButton1Line0 {
            get {
                return ResourceManager.GetString("UpdateTagsDialog_TaskButton1Line0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel. Click to update tags later..
        /// </summary>
        public static string UpdateTagsDialog_TaskButton1Line1 {
            get {
                return ResourceManager.GetString("UpdateTagsDialog_TaskButton1Line1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating Database Properties.
        /// </summary>
        public static string UpdatingDatabaseProperties {
            get {
                return ResourceManager.GetString("UpdatingDatabaseProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating Database Properties...
        /// </summary>
        public static string UpdatingDatabasePropertiesProperties {
            get {
                return ResourceManager.GetString("UpdatingDatabasePropertiesProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating drawings tree state....
        /// </summary>
        public static string UpdatingDrawingsTreeState {
            get {
                return ResourceManager.GetString("UpdatingDrawingsTreeState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap UpImage {
            get {
                object obj = ResourceManager.GetObject("UpImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap UpImage16x16 {
            get {
                object obj = ResourceManager.GetObject("UpImage16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap UpLightTheme {
            get {
                object obj = ResourceManager.GetObject("UpLightTheme", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use colors to indicate differences in the report.
        /// </summary>
        public static string UseColorsToIndicateDifferencesInTheReport {
            get {
                return ResourceManager.GetString("UseColorsToIndicateDifferencesInTheReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep database values.
        /// </summary>
        public static string UseDatabaseColorText {
            get {
                return ResourceManager.GetString("UseDatabaseColorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep database values.
        /// </summary>
        public static string UseDatabaseLayerText {
            get {
                return ResourceManager.GetString("UseDatabaseLayerText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep database values.
        /// </summary>
        public static string UseDatabaseLinetypeScaleText {
            get {
                return ResourceManager.GetString("UseDatabaseLinetypeScaleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep database values.
        /// </summary>
        public static string UseDatabaseLinetypeText {
            get {
                return ResourceManager.GetString("UseDatabaseLinetypeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep database values.
        /// </summary>
        public static string UseDatabaseLineWeightText {
            get {
                return ResourceManager.GetString("UseDatabaseLineWeightText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep database values.
        /// </summary>
        public static string UseDatabasePlotStyleText {
            get {
                return ResourceManager.GetString("UseDatabasePlotStyleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        public static string UsedLicenses {
            get {
                return ResourceManager.GetString("UsedLicenses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use flow sort order.
        /// </summary>
        public static string UseFlowSortOrder {
            get {
                return ResourceManager.GetString("UseFlowSortOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use following credentials.
        /// </summary>
        public static string UseFollowingCredentials {
            get {
                return ResourceManager.GetString("UseFollowingCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use following proxy.
        /// </summary>
        public static string UseFollowingProxy {
            get {
                return ResourceManager.GetString("UseFollowingProxy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use in Assign Tag.
        /// </summary>
        public static string UseInAssignTag {
            get {
                return ResourceManager.GetString("UseInAssignTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use proxy server.
        /// </summary>
        public static string UseProxyServer {
            get {
                return ResourceManager.GetString("UseProxyServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use proxy settings from IE.
        /// </summary>
        public static string UseProxySettingsFromIE {
            get {
                return ResourceManager.GetString("UseProxySettingsFromIE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;You&gt;.
        /// </summary>
        public static string UserName_You {
            get {
                return ResourceManager.GetString("UserName_You", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Computer&gt;.
        /// </summary>
        public static string UserNameDotted {
            get {
                return ResourceManager.GetString("UserNameDotted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use target props.
        /// </summary>
        public static string UseTargetPropsText {
            get {
                return ResourceManager.GetString("UseTargetPropsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use weld gaps.
        /// </summary>
        public static string UseWeldGapsText {
            get {
                return ResourceManager.GetString("UseWeldGapsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use current Windows credentials.
        /// </summary>
        public static string UseWindowsCredentials {
            get {
                return ResourceManager.GetString("UseWindowsCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Using wildcards.
        /// </summary>
        public static string UsingWildcardsText {
            get {
                return ResourceManager.GetString("UsingWildcardsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2009.
        /// </summary>
        public static string V2009 {
            get {
                return ResourceManager.GetString("V2009", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2010.
        /// </summary>
        public static string V2010 {
            get {
                return ResourceManager.GetString("V2010", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2011.
        /// </summary>
        public static string V2011 {
            get {
                return ResourceManager.GetString("V2011", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2012.
        /// </summary>
        public static string V2012 {
            get {
                return ResourceManager.GetString("V2012", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2013.
        /// </summary>
        public static string V2013 {
            get {
                return ResourceManager.GetString("V2013", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2014.
        /// </summary>
        public static string V2014 {
            get {
                return ResourceManager.GetString("V2014", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2015.
        /// </summary>
        public static string V2015 {
            get {
                return ResourceManager.GetString("V2015", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2016.
        /// </summary>
        public static string V2016 {
            get {
                return ResourceManager.GetString("V2016", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2017.
        /// </summary>
        public static string V2017 {
            get {
                return ResourceManager.GetString("V2017", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2018.
        /// </summary>
        public static string V2018 {
            get {
                return ResourceManager.GetString("V2018", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2019.
        /// </summary>
        public static string V2019 {
            get {
                return ResourceManager.GetString("V2019", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2020.
        /// </summary>
        public static string V2020 {
            get {
                return ResourceManager.GetString("V2020", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2022.
        /// </summary>
        public static string V2022 {
            get {
                return ResourceManager.GetString("V2022", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2023.
        /// </summary>
        public static string V2023 {
            get {
                return ResourceManager.GetString("V2023", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2024.
        /// </summary>
        public static string V2024 {
            get {
                return ResourceManager.GetString("V2024", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2025.
        /// </summary>
        public static string V2025 {
            get {
                return ResourceManager.GetString("V2025", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2026.
        /// </summary>
        public static string V2026 {
            get {
                return ResourceManager.GetString("V2026", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V2027.
        /// </summary>
        public static string V2027 {
            get {
                return ResourceManager.GetString("V2027", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Validation {
            get {
                object obj = ResourceManager.GetObject("Validation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        public static string Validation_Property_Length {
            get {
                return ResourceManager.GetString("Validation_Property_Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number Starts.
        /// </summary>
        public static string Validation_Property_NumberStarts {
            get {
                return ResourceManager.GetString("Validation_Property_NumberStarts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbols.
        /// </summary>
        public static string Validation_Property_Symbols {
            get {
                return ResourceManager.GetString("Validation_Property_Symbols", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Validation_Settings {
            get {
                object obj = ResourceManager.GetObject("Validation_Settings", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Validation_Summary {
            get {
                object obj = ResourceManager.GetObject("Validation_Summary", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set project validation rules, including which properties to check and which values are expected..
        /// </summary>
        public static string ValidationForm_Description {
            get {
                return ResourceManager.GetString("ValidationForm_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation Settings.
        /// </summary>
        public static string ValidationForm_Title {
            get {
                return ResourceManager.GetString("ValidationForm_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation Settings.
        /// </summary>
        public static string ValidationSettingsText {
            get {
                return ResourceManager.GetString("ValidationSettingsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation state failed! Reason : {0}.
        /// </summary>
        public static string ValidationStateText {
            get {
                return ResourceManager.GetString("ValidationStateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click &apos;Cancel&apos; to use the existing value, or &apos;OK&apos; to remove the value.
        /// </summary>
        public static string ValueNotInValidRange_Content0 {
            get {
                return ResourceManager.GetString("ValueNotInValidRange_Content0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value for the Property {0} {3}, is out of the allowed range of [{1}..{2}].
        /// </summary>
        public static string ValueNotInValidRange_MainInstruction {
            get {
                return ResourceManager.GetString("ValueNotInValidRange_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Values:.
        /// </summary>
        public static string Values_Colon {
            get {
                return ResourceManager.GetString("Values_Colon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string ValueText {
            get {
                return ResourceManager.GetString("ValueText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {Date}.
        /// </summary>
        public static string Var_Date {
            get {
                return ResourceManager.GetString("Var_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {FileName}.
        /// </summary>
        public static string Var_FileName {
            get {
                return ResourceManager.GetString("Var_FileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {Proj_Name}.
        /// </summary>
        public static string Var_ProjName {
            get {
                return ResourceManager.GetString("Var_ProjName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {Proj_Path}.
        /// </summary>
        public static string Var_ProjPath {
            get {
                return ResourceManager.GetString("Var_ProjPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {SynConfigFile}.
        /// </summary>
        public static string Var_SynConfigFile {
            get {
                return ResourceManager.GetString("Var_SynConfigFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {Time}.
        /// </summary>
        public static string Var_Time {
            get {
                return ResourceManager.GetString("Var_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variables.
        /// </summary>
        public static string Variables {
            get {
                return ResourceManager.GetString("Variables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The values of these variables will depend on the project and they will be calculated during the execution. 
        ///The variables available for the user are:
        ///.
        /// </summary>
        public static string VariablesInfoForm_Help {
            get {
                return ResourceManager.GetString("VariablesInfoForm_Help", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Introduction
        ///
        ///.
        /// </summary>
        public static string VariablesInfoForm_HelpIntr {
            get {
                return ResourceManager.GetString("VariablesInfoForm_HelpIntr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Introduction
        ///
        ///
        ///If you have more than one configuration, you can add variables to the Revision for both Configuration level and AssetsLibrary level.
        ///
        ///By using variables, you will be able to use the actual data stored in the AssetsLibrary in the revision title. This will include the &lt;b&gt;Orginal versions/revisions&lt;/b&gt; made on the AssetsLibrary.
        ///
        ///Those Variables are automatically initialized and depending on the file that is being checked, it can also be added manually.
        ///
        ///For the AssetsLibrary only:
        ///By using AssetsLibra [rest of string was truncated]&quot;;.
        /// </summary>
        public static string VariablesInfoForm_Introduction {
            get {
                return ResourceManager.GetString("VariablesInfoForm_Introduction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value of this variable is NOT Tied to a specific Project. Instead, it is tied to the Plant Engineering Library. The Plant Engineering Library will have a MESClassID and a LibraryName. The value of this variable will return the MES Class ID of Plant Engineering Library.
        ///.
        /// </summary>
        public static string VariablesInfoForm_PnPGuidDescription {
            get {
                return ResourceManager.GetString("VariablesInfoForm_PnPGuidDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Returns the value from database for the specified (&lt;tag&gt;) {prefix}Project's tag{suffix}.
        ///.
        /// </summary>
        public static string VariablesInfoForm_TagDescription {
            get {
                return ResourceManager.GetString("VariablesInfoForm_TagDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variables Information.
        /// </summary>
        public static string VariablesInfoForm_Title {
            get {
                return ResourceManager.GetString("VariablesInfoForm_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {Date} 
        ///Date of the execution (For manual: today&apos;s date, for auto task the date when Revision time was set). 
        ///Please note that in the file name, it is advised to use {Time} variable as well, since two (2) markups could be added on the same day and/or on the same Revision.
        ///
        ///{FileName} 
        ///Full name of the file in the library.
        ///
        ///{Proj_Name} 
        ///Current project name.
        ///
        ///{Proj_Path} 
        ///Fully qualified server’s path of the current project.
        ///
        ///{SynConfigFile} 
        ///Full name of project configuration file with no extension.
        ///
        ///{Time} 
        ///Time of the execution (For manual: Current time, for auto ta [rest of string was truncated]&quot;;.
        /// </summary>
        public static string VariablesInfoForm_VarsDescription {
            get {
                return ResourceManager.GetString("VariablesInfoForm_VarsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to varies.
        /// </summary>
        public static string Varies {
            get {
                return ResourceManager.GetString("Varies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filename is a standard PDM 13.3 default.
        /// </summary>
        public static string VarsInfoBottomNotes {
            get {
                return ResourceManager.GetString("VarsInfoBottomNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Vault {
            get {
                object obj = ResourceManager.GetObject("Vault", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Always accept&gt;.
        /// </summary>
        public static string VerificationText {
            get {
                return ResourceManager.GetString("VerificationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VERSION.
        /// </summary>
        public static string Version_Key {
            get {
                return ResourceManager.GetString("Version_Key", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version&amp;Revision.
        /// </summary>
        public static string VersioningSlashRevisioning {
            get {
                return ResourceManager.GetString("VersioningSlashRevisioning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] VersionRevision_Features {
            get {
                object obj = ResourceManager.GetObject("VersionRevision_Features", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm source configuration '{0}' to import.
        /// </summary>
        public static string VersionRevision_ImportConfig_HelpSource {
            get {
                return ResourceManager.GetString("VersionRevision_ImportConfig_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select base class to import versions/revisions from and provide a mapping of properties and classes.
        /// </summary>
        public static string VersionRevision_ImportDialog_Description {
            get {
                return ResourceManager.GetString("VersionRevision_ImportDialog_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected file is not a valid base shema. Please select a valid base schema file.
        /// </summary>
        public static string VersionRevision_ImportDialog_Error_InvalidFile {
            get {
                return ResourceManager.GetString("VersionRevision_ImportDialog_Error_InvalidFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Xml Files (*.xml)|*.xml|All files (*.*)|*.*.
        /// </summary>
        public static string VersionRevision_ImportDialog_FileFilter {
            get {
                return ResourceManager.GetString("VersionRevision_ImportDialog_FileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Base Class to Import Configuration From.
        /// </summary>
        public static string VersionRevision_ImportDialog_Header {
            get {
                return ResourceManager.GetString("VersionRevision_ImportDialog_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} (Null Expression).
        /// </summary>
        public static string VersionRevision_ImportDialog_NullValuePrompt {
            get {
                return ResourceManager.GetString("VersionRevision_ImportDialog_NullValuePrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Versioning and Revisioning.
        /// </summary>
        public static string VersionRevision_ImportDialog_Title {
            get {
                return ResourceManager.GetString("VersionRevision_ImportDialog_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The default Version value is defined by the first Version which has no conditions..
        /// </summary>
        public static string VersionRevision_Selector_Tooltip_DefaultVersionValue {
            get {
                return ResourceManager.GetString("VersionRevision_Selector_Tooltip_DefaultVersionValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format Set.
        /// </summary>
        public static string VersionRevision_Selector_Tooltip_FormatSet {
            get {
                return ResourceManager.GetString("VersionRevision_Selector_Tooltip_FormatSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Will be set to {0}. Current Mode: {1}.
        /// </summary>
        public static string VersionRevision_Selector_Tooltip_SetTo_AutomaticManual {
            get {
                return ResourceManager.GetString("VersionRevision_Selector_Tooltip_SetTo_AutomaticManual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add new configuration.
        /// </summary>
        public static string VersionRevision_Setup_ConfigurationSelector_Add_ToolTip {
            get {
                return ResourceManager.GetString("VersionRevision_Setup_ConfigurationSelector_Add_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy current configuration.
        /// </summary>
        public static string VersionRevision_Setup_ConfigurationSelector_Copy_ToolTip {
            get {
                return ResourceManager.GetString("VersionRevision_Setup_ConfigurationSelector_Copy_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Configurations.
        /// </summary>
        public static string VersionRevision_Setup_ConfigurationSelector_Import_ToolTip {
            get {
                return ResourceManager.GetString("VersionRevision_Setup_ConfigurationSelector_Import_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Configuration.
        /// </summary>
        public static string VersionRevision_Setup_ConfigurationSelector_Label {
            get {
                return ResourceManager.GetString("VersionRevision_Setup_ConfigurationSelector_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove last configuration.
        /// </summary>
        public static string VersionRevision_Setup_ConfigurationSelector_Remove_One_ToolTip {
            get {
                return ResourceManager.GetString("VersionRevision_Setup_ConfigurationSelector_Remove_One_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove configuration &apos;{0}&apos;.
        /// </summary>
        public static string VersionRevision_Setup_ConfigurationSelector_Remove_Renamed_ToolTip {
            get {
                return ResourceManager.GetString("VersionRevision_Setup_ConfigurationSelector_Remove_Renamed_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove current configuration.
        /// </summary>
        public static string VersionRevision_Setup_ConfigurationSelector_Remove_ToolTip {
            get {
                return ResourceManager.GetString("VersionRevision_Setup_ConfigurationSelector_Remove_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename current configuration.
        /// </summary>
        public static string VersionRevision_Setup_ConfigurationSelector_Rename_ToolTip {
            get {
                return ResourceManager.GetString("VersionRevision_Setup_ConfigurationSelector_Rename_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected Revision Mode is not valid..
        /// </summary>
        public static string VersionRevisionGeneral_ErrorTooltip_InvalidRevisionMode {
            get {
                return ResourceManager.GetString("VersionRevisionGeneral_ErrorTooltip_InvalidRevisionMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected Version Mode is not valid..
        /// </summary>
        public static string VersionRevisionGeneral_ErrorTooltip_InvalidVersionMode {
            get {
                return ResourceManager.GetString("VersionRevisionGeneral_ErrorTooltip_InvalidVersionMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please provide a configuration name..
        /// </summary>
        public static string VersionRevisionGeneral_ErrorTooltip_NoName {
            get {
                return ResourceManager.GetString("VersionRevisionGeneral_ErrorTooltip_NoName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The configuration name should be unique..
        /// </summary>
        public static string VersionRevisionGeneral_ErrorTooltip_NoUniqueName {
            get {
                return ResourceManager.GetString("VersionRevisionGeneral_ErrorTooltip_NoUniqueName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to \t•Version -
        ///Version name.
        ///.
        /// </summary>
        public static string VersionRevisionGeneral_ErrorTooltip_NoVersionRevision1 {
            get {
                return ResourceManager.GetString("VersionRevisionGeneral_ErrorTooltip_NoVersionRevision1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///\t•Master - is a prefix and will precede the Version, making the final name “Master” + “Version name”. This setting is not necessary..
        /// </summary>
        public static string VersionRevisionGeneral_ErrorTooltip_NoVersionRevision2 {
            get {
                return ResourceManager.GetString("VersionRevisionGeneral_ErrorTooltip_NoVersionRevision2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///\t•Format Set – is the format that the Version will be set to. ( for example C$ will create A, B C etc). For more information on the various number set options, please refer to the Number Set functionality in the Vault Workgroup client..
        /// </summary>
        public static string VersionRevisionGeneral_ErrorTooltip_NoVersionRevision3 {
            get {
                return ResourceManager.GetString("VersionRevisionGeneral_ErrorTooltip_NoVersionRevision3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///\t•Mode - is the mode that the Version is triggered by. Mode options are Manual which will require the user to manually update versioning in Vault, or Automatic which will automatically update the version when a check in takes place and/or certain Vault property values are changed.
        ///
        ///.
        /// </summary>
        public static string VersionRevisionGeneral_ErrorTooltip_NoVersionRevision4 {
            get {
                return ResourceManager.GetString("VersionRevisionGeneral_ErrorTooltip_NoVersionRevision4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///\t•Revision - is basically the same as the name of the Master version, followed by the Revision format set name. If the Revision is “Rev”.. then 1st revision would be “Master Rev.A”. The 2nd would then Masterd “Master Rev.B”. 
        ///.
        /// </summary>
        public static string VersionRevisionGeneral_ErrorTooltip_NoVersionRevision5 {
            get {
                return ResourceManager.GetString("VersionRevisionGeneral_ErrorTooltip_NoVersionRevision5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///\t•Revision Format Set - is the format that the Revision will be set to. (for example A$.-1 will create A.1 B.1 C.1 etc). For more information on the various number set options, please refer to the Number Set functionality in the Vault Workgroup client..
        /// </summary>
        public static string VersionRevisionGeneral_ErrorTooltip_NoVersionRevision6 {
            get {
                return ResourceManager.GetString("VersionRevisionGeneral_ErrorTooltip_NoVersionRevision6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected Revision Master Version Default Value is not valid..
        /// </summary>
        public static string VersionRevisionGeneral_ErrorTooltip_RevisionMasterVersionDefault {
            get {
                return ResourceManager.GetString("VersionRevisionGeneral_ErrorTooltip_RevisionMasterVersionDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Versions.
        /// </summary>
        public static string Versions {
            get {
                return ResourceManager.GetString("Versions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Versions/Revisions.
        /// </summary>
        public static string VersionsSlashRevisions {
            get {
                return ResourceManager.GetString("VersionsSlashRevisions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}
        ///
        ///Press &apos;Cancel&apos; to ignore this error and continue or click on &apos;OK&apos; to close the program..
        /// </summary>
        public static string VetoCommand_Message {
            get {
                return ResourceManager.GetString("VetoCommand_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View.
        /// </summary>
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reporting Explorer.
        /// </summary>
        public static string View_PlantReporter {
            get {
                return ResourceManager.GetString("View_PlantReporter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *Drawing Resolve does not access the database in websafe mode.
        /// </summary>
        public static string View_PPDrawingData {
            get {
                return ResourceManager.GetString("View_PPDrawingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *Project Resolve does not access the database in websafe mode.
        /// </summary>
        public static string View_PPProjectData {
            get {
                return ResourceManager.GetString("View_PPProjectData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Views.
        /// </summary>
        public static string Views {
            get {
                return ResourceManager.GetString("Views", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View/s.
        /// </summary>
        public static string ViewText {
            get {
                return ResourceManager.GetString("ViewText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon VirtualFolderIcon {
            get {
                object obj = ResourceManager.GetObject("VirtualFolderIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visible.
        /// </summary>
        public static string VisibleText {
            get {
                return ResourceManager.GetString("VisibleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wafer Bolts.
        /// </summary>
        public static string WaferBoltsText {
            get {
                return ResourceManager.GetString("WaferBoltsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait....
        /// </summary>
        public static string WaitForm_PleaseWait {
            get {
                return ResourceManager.GetString("WaitForm_PleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap WarningBmp {
            get {
                object obj = ResourceManager.GetObject("WarningBmp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap WarningMarker {
            get {
                object obj = ResourceManager.GetObject("WarningMarker", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string WarningText {
            get {
                return ResourceManager.GetString("WarningText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weld Dots.
        /// </summary>
        public static string WeldDotsText {
            get {
                return ResourceManager.GetString("WeldDotsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weld Gaps.
        /// </summary>
        public static string WeldGapsText {
            get {
                return ResourceManager.GetString("WeldGapsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Finish.
        /// </summary>
        public static string Wizard_Finish {
            get {
                return ResourceManager.GetString("Wizard_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Next &gt;.
        /// </summary>
        public static string Wizard_Next {
            get {
                return ResourceManager.GetString("Wizard_Next", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt; &amp;Previous.
        /// </summary>
        public static string Wizard_Previous {
            get {
                return ResourceManager.GetString("Wizard_Previous", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wizard is not finished. Please try again..
        /// </summary>
        public static string WizardErrorMsg {
            get {
                return ResourceManager.GetString("WizardErrorMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDM 2013 Settings.
        /// </summary>
        public static string WizardName {
            get {
                return ResourceManager.GetString("WizardName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NPO Rules.
        /// </summary>
        public static string WizardPage_NPORules_Header {
            get {
                return ResourceManager.GetString("WizardPage_NPORules_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Use Item&apos;s Name as Prompt&gt;.
        /// </summary>
        public static string WorkHistoryPromptsText {
            get {
                return ResourceManager.GetString("WorkHistoryPromptsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select sheet from worksheet for importing or exporting data....
        /// </summary>
        public static string WorksheetSelector_DesciptionLbl {
            get {
                return ResourceManager.GetString("WorksheetSelector_DesciptionLbl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Classes.
        /// </summary>
        public static string WorksheetSelector_ImportClassesRadioBtn {
            get {
                return ResourceManager.GetString("WorksheetSelector_ImportClassesRadioBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Impot Properties.
        /// </summary>
        public static string WorksheetSelector_ImportPropertiesRadioBtn {
            get {
                return ResourceManager.GetString("WorksheetSelector_ImportPropertiesRadioBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Worksheet selected for import/export..
        /// </summary>
        public static string WorksheetSelector_NoSheetSelectesd {
            get {
                return ResourceManager.GetString("WorksheetSelector_NoSheetSelectesd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write Back.
        /// </summary>
        public static string WriteBack {
            get {
                return ResourceManager.GetString("WriteBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In order to control the lifecycle of associated XRefs, the assigned Lifecycle Definition must have a state named &apos;Bind Lock&apos;.
        /// </summary>
        public static string XRef_BindError_Content {
            get {
                return ResourceManager.GetString("XRef_BindError_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property value &apos;{0}&apos; not found in Lifecycle definitions used..
        /// </summary>
        public static string XRef_BindError_Main {
            get {
                return ResourceManager.GetString("XRef_BindError_Main", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string YesBtn {
            get {
                return ResourceManager.GetString("YesBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Before migrating the project to {0}, all files in the project&apos;s PDMF.zip file must be checked-in..
        /// </summary>
        public static string ZipFileCheckedOut_Content {
            get {
                return ResourceManager.GetString("ZipFileCheckedOut_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to migrate to {0} because one or more files in the project&apos;s PDMF.zip file are still checked-out..
        /// </summary>
        public static string ZipFileCheckedOut_MainInstruction {
            get {
                return ResourceManager.GetString("ZipFileCheckedOut_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In order to migrate this project to {0}, you must be the owner of the  &apos;{1}&apos; project&apos;s PDMF.zip file, exclusively lock all of its files, and perform a &apos;Refresh with Children&apos; on the project..
        /// </summary>
        public static string ZipFileLocked_Content {
            get {
                return ResourceManager.GetString("ZipFileLocked_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot migrate to {0} because the project&apos;s PDMF.zip file is being modified by another user..
        /// </summary>
        public static string ZipFileLocked_MainInstruction {
            get {
                return ResourceManager.GetString("ZipFileLocked_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cleaning up duplicate project folders.
        /// </summary>
        public static string ZipMigration_Phase_CleaningFolders {
            get {
                return ResourceManager.GetString("ZipMigration_Phase_CleaningFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading project zip data.
        /// </summary>
        public static string ZipMigration_Phase_DownloadingData {
            get {
                return ResourceManager.GetString("ZipMigration_Phase_DownloadingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing outdated zip file references.
        /// </summary>
        public static string ZipMigration_Phase_RemovingFiles {
            get {
                return ResourceManager.GetString("ZipMigration_Phase_RemovingFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating project zip.
        /// </summary>
        public static string ZipMigration_Phase_UpdatingZip {
            get {
                return ResourceManager.GetString("ZipMigration_Phase_UpdatingZip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RALLAFEN Tools {0} made significant changes to how design file and project files are managed..\n\nThe PDMF.zip files in the file must be migrated to allow file folders not affected by User Code. This migration assures that corruption that may have resulted from using earlier versions of the tools will be removed..\n\n Please be sure to run the Synchronizer Project Health Check after migration to insure your project is fully corrected..\n\nThis migration requires you be the owner of all PDMF.zip files of the project, and all PDMF.zip files must be checked-in. When using Professional V2.x, the migration also checks indicated that project files require migration..
        /// </summary>
        public static string ZipMigrationNotify_Content {
            get {
                return ResourceManager.GetString("ZipMigrationNotify_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}\n\nThe file reference method identified for this project does not require a migration. However, running the project through Synchronize Project Health Check is recommended..
        /// </summary>
        public static string ZipMigrationNotify_ContentAlreadyMigrated {
            get {
                return ResourceManager.GetString("ZipMigrationNotify_ContentAlreadyMigrated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Migrate This Project.
        /// </summary>
        public static string ZipMigrationNotify_Continue {
            get {
                return ResourceManager.GetString("ZipMigrationNotify_Continue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RALLAFEN Tools Major Version Migration.
        /// </summary>
        public static string ZipMigrationNotify_Title {
            get {
                return ResourceManager.GetString("ZipMigrationNotify_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ZoomBmp {
            get {
                object obj = ResourceManager.GetObject("ZoomBmp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] ZoomCursor {
            get {
                object obj = ResourceManager.GetObject("ZoomCursor", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom P³D.
        /// </summary>
        public static string ZoomP3D {
            get {
                return ResourceManager.GetString("ZoomP3D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom P&amp;ID.
        /// </summary>
        public static string ZoomPID {
            get {
                return ResourceManager.GetString("ZoomPID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checked Out by Someone Else.
        /// </summary>
        public static string PDMSettingsForm_greenStatusLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_greenStatusLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Out of Date.
        /// </summary>
        public static string PDMSettingsForm_yellowStatusLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_yellowStatusLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checked Out By Current User.
        /// </summary>
        public static string PDMSettingsForm_redStatusLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_redStatusLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other User Changed File.On Refresh if Current User Changed File.
        /// </summary>
        public static string PDMSettingsForm_otherUserChangedLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_otherUserChangedLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current User and Other User Changed File.On Getting the data will show either .Current User שDesigned to be used as a sign by the Owner that they can take a file that another user has checked out and is holding them up..
        /// </summary>
        public static string PDMSettingsForm_currentAndOtherUsersStatusLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_currentAndOtherUsersStatusLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assign color status to grid when new refresh.xml loaded via Reports>Change Refresh List (default = Yes).
        /// </summary>
        public static string PDMSettingsForm_saveChangesOptionsOnRefresh_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_saveChangesOptionsOnRefresh_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delimiter for multiple properties.
        /// </summary>
        public static string PDMSettingsForm_delimiterLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_delimiterLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delimiter for symbol in Empty Grid Recipe and Symbol Alias.
        /// </summary>
        public static string PDMSettingsForm_symbolDelimiterLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_symbolDelimiterLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to After this time period of inactivity, the AssetsLibrary will be saved..
        /// </summary>
        public static string PDMSettingsForm_autosaveIntervalLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_autosaveIntervalLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color for NGNPO in grid.
        /// </summary>
        public static string PDMSettingsForm_ngnpoLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_ngnpoLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color to assign to NGNPO grid entries.
        /// </summary>
        public static string PDMSettingsForm_ngnpoColorLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_ngnpoColorLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change color for NGNPO grid entries.
        /// </summary>
        public static string PDMSettingsForm_ngnpoColorBtn_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_ngnpoColorBtn_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color for GNPO in grid.
        /// </summary>
        public static string PDMSettingsForm_gnpoLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_gnpoLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color to assign to GNPO grid entries.
        /// </summary>
        public static string PDMSettingsForm_gnpoColorLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_gnpoColorLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change color for GNPO grid entries.
        /// </summary>
        public static string PDMSettingsForm_gnpoColorBtn_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_gnpoColorBtn_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Color for NGNPONI in Grid.
        /// </summary>
        public static string PDMSettingsForm_ngnpoNiLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_ngnpoNiLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Color to assign to NGNPONI grid entries.
        /// </summary>
        public static string PDMSettingsForm_ngnpoNiColorLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_ngnpoNiColorLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Change color for NGNPONI grid entries.
        /// </summary>
        public static string PDMSettingsForm_ngnpoNiColorBtn_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_ngnpoNiColorBtn_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Color for GNPONI in grid.
        /// </summary>
        public static string PDMSettingsForm_gnpoNiLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_gnpoNiLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Color to assign to GNPONI grid entries.
        /// </summary>
        public static string PDMSettingsForm_gnpoNiColorLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_gnpoNiColorLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change color for GNPONI grid entries.
        /// </summary>
        public static string PDMSettingsForm_gnpoNiColorBtn_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_gnpoNiColorBtn_ToolTip", resourceCulture);
            }
        }

        public static string HealthCheck_OverflowDetail {
            get { return ResourceManager.GetString("HealthCheck_OverflowDetail", resourceCulture); }
        }
        public static string HealthCheck_MoreObjectsAffected {
            get { return ResourceManager.GetString("HealthCheck_MoreObjectsAffected", resourceCulture); }
        }
        public static string HealthCheck_Scope_Project {
            get { return ResourceManager.GetString("HealthCheck_Scope_Project", resourceCulture); }
        }
        public static string HealthCheck_Scope_Owner {
            get { return ResourceManager.GetString("HealthCheck_Scope_Owner", resourceCulture); }
        }
        public static string HealthCheck_UnresolvedTagParts_Name {
            get { return ResourceManager.GetString("HealthCheck_UnresolvedTagParts_Name", resourceCulture); }
        }
        public static string HealthCheck_UnresolvedTagParts_Description {
            get { return ResourceManager.GetString("HealthCheck_UnresolvedTagParts_Description", resourceCulture); }
        }
        public static string HealthCheck_UnresolvedTagParts_Finding {
            get { return ResourceManager.GetString("HealthCheck_UnresolvedTagParts_Finding", resourceCulture); }
        }
        public static string HealthCheck_UnresolvedTagParts_Rationale {
            get { return ResourceManager.GetString("HealthCheck_UnresolvedTagParts_Rationale", resourceCulture); }
        }
        public static string HealthCheck_UnresolvedTagParts_Fix {
            get { return ResourceManager.GetString("HealthCheck_UnresolvedTagParts_Fix", resourceCulture); }
        }
    }
}
