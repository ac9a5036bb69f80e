/*
 * Exposes named message texts as static read-only string properties, each a one-line getter that
 * passes its own key to the class's shared ResourceManager together with resourceCulture and
 * returns whatever text the lookup finds. No getter holds any state of its own. Every read does a
 * fresh lookup, so a change to resourceCulture is seen by the next read of any property. Many keys
 * share a stem and differ only in a suffix such as MainInstruction, Content0 or Line1. The getters
 * fetch each of those parts separately and never join them; any caller that shows them together
 * has to combine the parts itself.
 */
namespace FenroNor.PlantToolResources.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class PlantToolsResources {
        
        /// <summary>
        /// Like every getter below, this one returns the stored text exactly as it is, with no
        /// trimming and no formatting. If the entry holds placeholders, the caller has to fill them
        /// in, for example with string.Format.
        /// </summary>
        public static string Msg_ConfigurationContainsErrors_Instruction {
            get {
                // GetString looks the key up in the culture given by resourceCulture. When that
                // culture is null, it uses the thread's CurrentUICulture instead. If the culture
                // has no entry, the lookup falls back through parent cultures to the neutral
                // resources. For example, with the UI culture set to de-AT and only a de entry
                // present, the de text is returned.
                return ResourceManager.GetString("Msg_ConfigurationContainsErrors_Instruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Content0 part is a separate resource entry from the MainContruction part just below.
        /// Reading one does not load or check the other, so either can be found while the other
        /// comes back null.
        /// </summary>
        public static string Msg_ConnectEquipmentToEquipment_Content0 {
            get {
                return ResourceManager.GetString("Msg_ConnectEquipmentToEquipment_Content0", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is spelled MainContruction here, not MainInstruction as with other stems. Lookup
        /// matches the resource name exactly, so the property name, the literal and the entry in
        /// the resource file have to stay identical.
        /// </summary>
        public static string Msg_ConnectEquipmentToEquipment_MainContruction {
            get {
                return ResourceManager.GetString("Msg_ConnectEquipmentToEquipment_MainContruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// This pair repeats the Content0 / MainContruction layout of the equipment-to-equipment
        /// pair above, under the ConnectNozzleToNozzle stem. The two stems are independent entries,
        /// and nothing here shares text between them.
        /// </summary>
        public static string Msg_ConnectNozzleToNozzle_Content0 {
            get {
                return ResourceManager.GetString("Msg_ConnectNozzleToNozzle_Content0", resourceCulture);
            }
        }
        
        /// <summary>
        /// Because the literal is passed as written, renaming this property with a refactoring tool
        /// does not change the key. The string literal has to be updated as well, or lookups will
        /// stop finding the entry.
        /// </summary>
        public static string Msg_ConnectNozzleToNozzle_MainContruction {
            get {
                return ResourceManager.GetString("Msg_ConnectNozzleToNozzle_MainContruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// A key with no matching entry in any culture makes GetString return null rather than
        /// throw. A caller that concatenates or formats the result should expect null when the
        /// resource file and this key drift apart.
        /// </summary>
        public static string Msg_ControlValveAlreadyOwnsAGraphicalActuator {
            get {
                return ResourceManager.GetString("Msg_ControlValveAlreadyOwnsAGraphicalActuator", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each getter reads one key and does no validation of its own. Whatever text the resource
        /// file holds for this key, including an empty string, is passed straight through to the
        /// caller.
        /// </summary>
        public static string Msg_ControlValveBodyClassNameInvalid {
            get {
                return ResourceManager.GetString("Msg_ControlValveBodyClassNameInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        /// GetString throws MissingManifestResourceException only when no usable resource set
        /// exists at all, not even the neutral one. A single absent key gives null, as noted above.
        /// </summary>
        public static string Msg_ControlValveHasNoActuatorAttached {
            get {
                return ResourceManager.GetString("Msg_ControlValveHasNoActuatorAttached", resourceCulture);
            }
        }
        
        /// <summary>
        /// This stem comes with only a MainInstruction part; no Content entries for it are read
        /// anywhere in this file.
        /// </summary>
        public static string Msg_CoordinateCreateProperties_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_CoordinateCreateProperties_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// Content0 and MainInstruction below share the CorrespondingPIDSymbolIsNPO stem.
        /// Translations are looked up per key, so one part can exist in a culture while the other
        /// falls back to neutral text.
        /// </summary>
        public static string Msg_CorrespondingPIDSymbolIsNPO_Content0 {
            get {
                return ResourceManager.GetString("Msg_CorrespondingPIDSymbolIsNPO_Content0", resourceCulture);
            }
        }
        
        public static string Msg_CorrespondingPIDSymbolIsNPO_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_CorrespondingPIDSymbolIsNPO_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The bare key Msg_CouldNotOpenDwg is a separate entry from the suffixed keys that follow
        /// it. Reading this property does not return or combine the Content0_Line0, Content0_Line1
        /// or MainInstruction texts.
        /// </summary>
        public static string Msg_CouldNotOpenDwg {
            get {
                return ResourceManager.GetString("Msg_CouldNotOpenDwg", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Content0_Line0 and Content0_Line1 keys are numbered lines under one content part.
        /// Each getter fetches only its own line; the code adds no separator or newline, so the
        /// caller decides how the lines are joined.
        /// </summary>
        public static string Msg_CouldNotOpenDwg_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_CouldNotOpenDwg_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_CouldNotOpenDwg_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_CouldNotOpenDwg_Content0_Line1", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MainInstruction text is fetched independently of the bare Msg_CouldNotOpenDwg key
        /// above, even though the two share a prefix.
        /// </summary>
        public static string Msg_CouldNotOpenDwg_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_CouldNotOpenDwg_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Retry stem follows the same Line0 / Line1 / MainInstruction layout as the entries
        /// above. Lookups happen only when a property is read, so a missing entry shows up when the
        /// message is built, not when the program starts.
        /// </summary>
        public static string Msg_CouldNotOpenInWriteMode_Retry_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_CouldNotOpenInWriteMode_Retry_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_CouldNotOpenInWriteMode_Retry_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_CouldNotOpenInWriteMode_Retry_Content0_Line1", resourceCulture);
            }
        }
        
        public static string Msg_CouldNotOpenInWriteMode_Retry_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_CouldNotOpenInWriteMode_Retry_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the contraction Couldnt exactly as written. Resource names are matched as
        /// exact strings, so the resource entry has to use this same spelling.
        /// </summary>
        public static string Msg_CouldntDeduceClassName {
            get {
                return ResourceManager.GetString("Msg_CouldntDeduceClassName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading the property twice gives two lookups. ResourceManager caches the resource sets
        /// it loads, so a repeated read is cheap, but the property itself stores nothing.
        /// </summary>
        public static string Msg_CreateEquipmentConfigFirst {
            get {
                return ResourceManager.GetString("Msg_CreateEquipmentConfigFirst", resourceCulture);
            }
        }
        
        /// <summary>
        /// The bare DbConnectFailed key and the three Long keys below are four separate entries,
        /// and no getter here builds one message out of them.
        /// </summary>
        public static string Msg_DbConnectFailed {
            get {
                return ResourceManager.GetString("Msg_DbConnectFailed", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numbers 1 to 3 in the Long keys follow this spelling with no separator before the
        /// digit, unlike the Content0_Line0 style. The literal passed in each getter matches its
        /// property name exactly, so that is the spelling the resource file must use.
        /// </summary>
        public static string Msg_DbConnectFailed_Long1 {
            get {
                return ResourceManager.GetString("Msg_DbConnectFailed_Long1", resourceCulture);
            }
        }
        
        public static string Msg_DbConnectFailed_Long2 {
            get {
                return ResourceManager.GetString("Msg_DbConnectFailed_Long2", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last of the numbered Long entries read by this class. Each one falls back to
        /// neutral text on its own if the current culture lacks it.
        /// </summary>
        public static string Msg_DbConnectFailed_Long3 {
            get {
                return ResourceManager.GetString("Msg_DbConnectFailed_Long3", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DeactivatePurgeMsg stem has two content parts. Content0 is split into Line0 and
        /// Line1, while Content1 below is a single entry, so its text is fetched in one piece.
        /// </summary>
        public static string Msg_DeactivatePurgeMsg_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_DeactivatePurgeMsg_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_DeactivatePurgeMsg_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_DeactivatePurgeMsg_Content0_Line1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Content1 has no Line suffix, so it is a single entry rather than a set of lines.
        /// </summary>
        public static string Msg_DeactivatePurgeMsg_Content1 {
            get {
                return ResourceManager.GetString("Msg_DeactivatePurgeMsg_Content1", resourceCulture);
            }
        }
        
        public static string Msg_DeactivatePurgeMsg_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_DeactivatePurgeMsg_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lowercase a in Deletedannotations is part of the key. ResourceManager matches names
        /// case-sensitively unless its IgnoreCase flag is set, so case differences between the key
        /// and the file entry would make the lookup return null.
        /// </summary>
        public static string Msg_Deletedannotations {
            get {
                return ResourceManager.GetString("Msg_Deletedannotations", resourceCulture);
            }
        }
        
        /// <summary>
        /// Three keys use the DeletePermissionRequired stem: this bare one plus Content0 and
        /// MainInstruction. Each getter reads exactly one of them.
        /// </summary>
        public static string Msg_DeletePermissionRequired {
            get {
                return ResourceManager.GetString("Msg_DeletePermissionRequired", resourceCulture);
            }
        }
        
        public static string Msg_DeletePermissionRequired_Content0 {
            get {
                return ResourceManager.GetString("Msg_DeletePermissionRequired_Content0", resourceCulture);
            }
        }
        
        public static string Msg_DeletePermissionRequired_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_DeletePermissionRequired_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is returned for whatever culture is in effect at the moment the property is
        /// read. A dialog built before a UI culture switch keeps the older text unless it reads the
        /// property again.
        /// </summary>
        public static string Msg_DocInEditModeOpenReadOnly {
            get {
                return ResourceManager.GetString("Msg_DocInEditModeOpenReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Content0_Line0 and Content0_Line1 keys below divide one content block into two
        /// separately translated lines under the DocLockedAndOpenedInReadOnlyMode stem.
        /// </summary>
        public static string Msg_DocLockedAndOpenedInReadOnlyMode_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_DocLockedAndOpenedInReadOnlyMode_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_DocLockedAndOpenedInReadOnlyMode_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_DocLockedAndOpenedInReadOnlyMode_Content0_Line1", resourceCulture);
            }
        }
        
        public static string Msg_DocLockedAndOpenedInReadOnlyMode_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_DocLockedAndOpenedInReadOnlyMode_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// Single-key messages such as this one have no companion parts. The whole text comes from
        /// this one entry.
        /// </summary>
        public static string Msg_DrawingCouldNotBeOpenedInReadOnlyMode {
            get {
                return ResourceManager.GetString("Msg_DrawingCouldNotBeOpenedInReadOnlyMode", resourceCulture);
            }
        }
        
        /// <summary>
        /// The bare key and the Content0 key below are looked up separately. A caller that needs
        /// both parts reads two properties.
        /// </summary>
        public static string Msg_DrawingDoesNotBelongToCurrentProject {
            get {
                return ResourceManager.GetString("Msg_DrawingDoesNotBelongToCurrentProject", resourceCulture);
            }
        }
        
        public static string Msg_DrawingDoesNotBelongToCurrentProject_Content0 {
            get {
                return ResourceManager.GetString("Msg_DrawingDoesNotBelongToCurrentProject_Content0", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lowercase f in Drawingfor is matched exactly as written, under the same
        /// case-sensitive lookup that applies to every key in this class.
        /// </summary>
        public static string Msg_DrawingforObjectNotFoundInProj {
            get {
                return ResourceManager.GetString("Msg_DrawingforObjectNotFoundInProj", resourceCulture);
            }
        }
        
        public static string Msg_DrawingIsReadOnly {
            get {
                return ResourceManager.GetString("Msg_DrawingIsReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DrawingLoadFailed stem has only Content0 and MainInstruction entries, read by this
        /// getter and the next.
        /// </summary>
        public static string Msg_DrawingLoadFailed_Content0 {
            get {
                return ResourceManager.GetString("Msg_DrawingLoadFailed_Content0", resourceCulture);
            }
        }
        
        public static string Msg_DrawingLoadFailed_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_DrawingLoadFailed_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lowercase p in Notpartof3D belongs to the key. Changing the case in either the code
        /// or the resource file breaks the match.
        /// </summary>
        public static string Msg_DrawingNotpartof3D {
            get {
                return ResourceManager.GetString("Msg_DrawingNotpartof3D", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only a MainInstruction part is read for the DrawingsNotFound stem. No Content key for it
        /// appears among these getters.
        /// </summary>
        public static string Msg_DrawingsNotFound_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_DrawingsNotFound_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The bare DrawingsWillBeOpened key and its MainInstruction variant are distinct entries,
        /// and their texts may differ in any culture.
        /// </summary>
        public static string Msg_DrawingsWillBeOpened {
            get {
                return ResourceManager.GetString("Msg_DrawingsWillBeOpened", resourceCulture);
            }
        }
        
        public static string Msg_DrawingsWillBeOpened_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_DrawingsWillBeOpened_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DuplicateBatchConfigName parts follow the usual Content0 then MainInstruction
        /// pairing, each resolved on its own.
        /// </summary>
        public static string Msg_DuplicateBatchConfigName_Content0 {
            get {
                return ResourceManager.GetString("Msg_DuplicateBatchConfigName_Content0", resourceCulture);
            }
        }
        
        public static string Msg_DuplicateBatchConfigName_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_DuplicateBatchConfigName_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// DwgConvertErrorContent1 to 3 put the part number straight after Content with no
        /// underscore, unlike the Content0 keys elsewhere. The literals match the property names,
        /// so the resource file must use this form.
        /// </summary>
        public static string Msg_DwgConvertErrorContent1 {
            get {
                return ResourceManager.GetString("Msg_DwgConvertErrorContent1", resourceCulture);
            }
        }
        
        public static string Msg_DwgConvertErrorContent2 {
            get {
                return ResourceManager.GetString("Msg_DwgConvertErrorContent2", resourceCulture);
            }
        }
        
        public static string Msg_DwgConvertErrorContent3 {
            get {
                return ResourceManager.GetString("Msg_DwgConvertErrorContent3", resourceCulture);
            }
        }
        
        /// <summary>
        /// DwgFileNotFound mixes two naming forms. Content0, Content1 and MainInstruction use
        /// underscores, while DwgFileNotFoundContent2 and 3 further down do not. Each getter asks
        /// for its literal exactly as written, so both forms must exist in the resource file.
        /// </summary>
        public static string Msg_DwgFileNotFound {
            get {
                return ResourceManager.GetString("Msg_DwgFileNotFound", resourceCulture);
            }
        }
        
        public static string Msg_DwgFileNotFound_Content0 {
            get {
                return ResourceManager.GetString("Msg_DwgFileNotFound_Content0", resourceCulture);
            }
        }
        
        public static string Msg_DwgFileNotFound_Content1 {
            get {
                return ResourceManager.GetString("Msg_DwgFileNotFound_Content1", resourceCulture);
            }
        }
        
        public static string Msg_DwgFileNotFound_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_DwgFileNotFound_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has no underscore before Content2, unlike the Content0 and Content1 keys of the
        /// same stem above. A lookup under the underscore form would not find it.
        /// </summary>
        public static string Msg_DwgFileNotFoundContent2 {
            get {
                return ResourceManager.GetString("Msg_DwgFileNotFoundContent2", resourceCulture);
            }
        }
        
        public static string Msg_DwgFileNotFoundContent3 {
            get {
                return ResourceManager.GetString("Msg_DwgFileNotFoundContent3", resourceCulture);
            }
        }
        
        /// <summary>
        /// The TryWriteMode stem again splits Content0 into Line0 and Line1 beside a
        /// MainInstruction entry. All three are independent lookups.
        /// </summary>
        public static string Msg_DwgInReadOnlyMode_TryWriteMode_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_DwgInReadOnlyMode_TryWriteMode_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_DwgInReadOnlyMode_TryWriteMode_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_DwgInReadOnlyMode_TryWriteMode_Content0_Line1", resourceCulture);
            }
        }
        
        public static string Msg_DwgInReadOnlyMode_TryWriteMode_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_DwgInReadOnlyMode_TryWriteMode_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DwgNotFoundInProject parts are fetched one by one, so a caller can show the main
        /// instruction even if the content entry is missing and comes back null.
        /// </summary>
        public static string Msg_DwgNotFoundInProject_Content0 {
            get {
                return ResourceManager.GetString("Msg_DwgNotFoundInProject_Content0", resourceCulture);
            }
        }
        
        public static string Msg_DwgNotFoundInProject_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_DwgNotFoundInProject_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Autocad spelling in the key is matched exactly as written. The Content0 and
        /// MainInstruction parts of this stem are read by separate getters.
        /// </summary>
        public static string Msg_EmptyAutocadGroup_Content0 {
            get {
                return ResourceManager.GetString("Msg_EmptyAutocadGroup_Content0", resourceCulture);
            }
        }
        
        public static string Msg_EmptyAutocadGroup_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_EmptyAutocadGroup_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The EmptyConfigName, EmptyCustomPath and similar Empty stems that follow each supply
        /// their own text. No getter shares or reuses another getter's text.
        /// </summary>
        public static string Msg_EmptyConfigName_Content0 {
            get {
                return ResourceManager.GetString("Msg_EmptyConfigName_Content0", resourceCulture);
            }
        }
        
        public static string Msg_EmptyConfigName_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_EmptyConfigName_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_EmptyCustomPath_Content0 {
            get {
                return ResourceManager.GetString("Msg_EmptyCustomPath_Content0", resourceCulture);
            }
        }
        
        public static string Msg_EmptyCustomPath_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_EmptyCustomPath_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Empty keys from here on are single entries with no suffixed parts. Each property
        /// maps to one key of the same name.
        /// </summary>
        public static string Msg_EmptyField {
            get {
                return ResourceManager.GetString("Msg_EmptyField", resourceCulture);
            }
        }
        
        public static string Msg_EmptyLicenseServerAddress {
            get {
                return ResourceManager.GetString("Msg_EmptyLicenseServerAddress", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like all these getters, this one can return null for a key that is absent in every
        /// culture, so a null check belongs at the call site.
        /// </summary>
        public static string Msg_EmptyListNotAccepted {
            get {
                return ResourceManager.GetString("Msg_EmptyListNotAccepted", resourceCulture);
            }
        }
        
        public static string Msg_EmptyNameForLinkConfigurationNotValid {
            get {
                return ResourceManager.GetString("Msg_EmptyNameForLinkConfigurationNotValid", resourceCulture);
            }
        }
        
        public static string Msg_EmptyOtherDataSources {
            get {
                return ResourceManager.GetString("Msg_EmptyOtherDataSources", resourceCulture);
            }
        }
        
        public static string Msg_EmptyReportName {
            get {
                return ResourceManager.GetString("Msg_EmptyReportName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each of these validation texts is read in the culture active at the moment of access,
        /// not in the culture that was active when the class was first used.
        /// </summary>
        public static string Msg_EmptySerialNumber {
            get {
                return ResourceManager.GetString("Msg_EmptySerialNumber", resourceCulture);
            }
        }
        
        public static string Msg_EmptyVersionRevisionNumber {
            get {
                return ResourceManager.GetString("Msg_EmptyVersionRevisionNumber", resourceCulture);
            }
        }
        
        public static string Msg_EmptyVersionRevisionType {
            get {
                return ResourceManager.GetString("Msg_EmptyVersionRevisionType", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text is returned verbatim. Any line breaks or placeholders in the stored entry reach the
        /// caller unchanged.
        /// </summary>
        public static string Msg_EquipmentConfigAlreadyDefined {
            get {
                return ResourceManager.GetString("Msg_EquipmentConfigAlreadyDefined", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ErrorDeleteConfigFile pair follows the Content0 / MainInstruction layout, and each
        /// part resolves its culture on its own.
        /// </summary>
        public static string Msg_ErrorDeleteConfigFile_Content0 {
            get {
                return ResourceManager.GetString("Msg_ErrorDeleteConfigFile_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ErrorDeleteConfigFile_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ErrorDeleteConfigFile_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The single-entry keys ErrorDuringFileDelete and ErrorDuringFileSaving are independent
        /// lookups with no shared text.
        /// </summary>
        public static string Msg_ErrorDuringFileDelete {
            get {
                return ResourceManager.GetString("Msg_ErrorDuringFileDelete", resourceCulture);
            }
        }
        
        public static string Msg_ErrorDuringFileSaving {
            get {
                return ResourceManager.GetString("Msg_ErrorDuringFileSaving", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ExcelTagNotAutomaticallyCalculated stem has the most parts here: two content blocks,
        /// each split into Line0 and Line1, plus MainInstruction. That makes five separate lookups
        /// for a caller that needs all of them.
        /// </summary>
        public static string Msg_ExcelTagNotAutomaticallyCalculated_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_ExcelTagNotAutomaticallyCalculated_Content0_Line0", resourceCulture);
            }
        }
        
        public static string Msg_ExcelTagNotAutomaticallyCalculated_Content0_Line1 {
            get {
                return ResourceManager.GetString("Msg_ExcelTagNotAutomaticallyCalculated_Content0_Line1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Content1_Line0 starts the second content block. Its numbering restarts at Line0, because
        /// line numbers count within each content part.
        /// </summary>
        public static string Msg_ExcelTagNotAutomaticallyCalculated_Content1_Line0 {
            get {
                return ResourceManager.GetString("Msg_ExcelTagNotAutomaticallyCalculated_Content1_Line0", resourceCulture);
            }
        }
        
        public static string Msg_ExcelTagNotAutomaticallyCalculated_Content1_Line1 {
            get {
                return ResourceManager.GetString("Msg_ExcelTagNotAutomaticallyCalculated_Content1_Line1", resourceCulture);
            }
        }
        
        public static string Msg_ExcelTagNotAutomaticallyCalculated_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ExcelTagNotAutomaticallyCalculated_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ExecutableNotAvailable keys read by this class are Content0_Line0, Content0_Line2,
        /// Content1 and MainInstruction. Each getter asks only for its own literal.
        /// </summary>
        public static string Msg_ExecutableNotAvailable_Content0_Line0 {
            get {
                return ResourceManager.GetString("Msg_ExecutableNotAvailable_Content0_Line0", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter requests Content0_Line2 exactly as written. Lookup does not search by
        /// neighbouring numbers, so only an entry with this exact name is returned.
        /// </summary>
        public static string Msg_ExecutableNotAvailable_Content0_Line2 {
            get {
                return ResourceManager.GetString("Msg_ExecutableNotAvailable_Content0_Line2", resourceCulture);
            }
        }
        
        public static string Msg_ExecutableNotAvailable_Content1 {
            get {
                return ResourceManager.GetString("Msg_ExecutableNotAvailable_Content1", resourceCulture);
            }
        }
        
        public static string Msg_ExecutableNotAvailable_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ExecutableNotAvailable_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// Existing-item stems such as ExistingConfigName and ExistingDescription each pair a
        /// Content0 entry with a MainInstruction entry, read separately.
        /// </summary>
        public static string Msg_ExistingConfigName_Content0 {
            get {
                return ResourceManager.GetString("Msg_ExistingConfigName_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ExistingConfigName_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ExistingConfigName_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_ExistingDescription_Content0 {
            get {
                return ResourceManager.GetString("Msg_ExistingDescription_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ExistingDescription_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ExistingDescription_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// Single entry, read without any companion Content or MainInstruction parts.
        /// </summary>
        public static string Msg_ExistingFlangeGetDeleted {
            get {
                return ResourceManager.GetString("Msg_ExistingFlangeGetDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ExistingProjectInTargetList pair resolves its two keys independently. With a partial
        /// translation, one part can come back localized and the other in neutral text.
        /// </summary>
        public static string Msg_ExistingProjectInTargetList_Content0 {
            get {
                return ResourceManager.GetString("Msg_ExistingProjectInTargetList_Content0", resourceCulture);
            }
        }
        
        public static string Msg_ExistingProjectInTargetList_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ExistingProjectInTargetList_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_ExistingReportConfigName {
            get {
                return ResourceManager.GetString("Msg_ExistingReportConfigName", resourceCulture);
            }
        }
        
        /// <summary>
        /// This bare key and the Expired, OneDay and Today variants below are four separate
        /// entries. Each getter returns only its own text and contains no check of which variant
        /// applies.
        /// </summary>
        public static string Msg_ExpirationDateUserNotification {
            get {
                return ResourceManager.GetString("Msg_ExpirationDateUserNotification", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter does no date work at all. It returns the Expired text whenever it is read,
        /// whatever state the caller is in.
        /// </summary>
        public static string Msg_ExpirationDateUserNotification_Expired {
            get {
                return ResourceManager.GetString("Msg_ExpirationDateUserNotification_Expired", resourceCulture);
            }
        }
        
        public static string Msg_ExpirationDateUserNotification_OneDay {
            get {
                return ResourceManager.GetString("Msg_ExpirationDateUserNotification_OneDay", resourceCulture);
            }
        }
        
        public static string Msg_ExpirationDateUserNotification_Today {
            get {
                return ResourceManager.GetString("Msg_ExpirationDateUserNotification_Today", resourceCulture);
            }
        }
        
        /// <summary>
        /// ExpirationWarning is a separate key from the ExpirationDateUserNotification set above
        /// and is not read through any of those properties.
        /// </summary>
        public static string Msg_ExpirationWarning {
            get {
                return ResourceManager.GetString("Msg_ExpirationWarning", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Export_ keys put an underscore between Export and the rest of the name. Other export
        /// keys such as Msg_ExportError do not, and each literal must match its resource entry
        /// exactly.
        /// </summary>
        public static string Msg_Export_InvalidPath {
            get {
                return ResourceManager.GetString("Msg_Export_InvalidPath", resourceCulture);
            }
        }
        
        public static string Msg_Export_NoDWGFromTreeSelected {
            get {
                return ResourceManager.GetString("Msg_Export_NoDWGFromTreeSelected", resourceCulture);
            }
        }
        
        public static string Msg_Export_PathSame {
            get {
                return ResourceManager.GetString("Msg_Export_PathSame", resourceCulture);
            }
        }
        
        public static string Msg_Export_SelectPath {
            get {
                return ResourceManager.GetString("Msg_Export_SelectPath", resourceCulture);
            }
        }
        
        /// <summary>
        /// The prefix here is uppercase MSG_, not Msg_. Lookup is case-sensitive by default, so
        /// this key will not find an entry stored as Msg_ExportComplete.
        /// </summary>
        public static string MSG_ExportComplete {
            get {
                return ResourceManager.GetString("MSG_ExportComplete", resourceCulture);
            }
        }
        
        public static string Msg_ExportError {
            get {
                return ResourceManager.GetString("Msg_ExportError", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is another uppercase MSG_ key. Its case must match the resource file just as the
        /// Msg_ keys must.
        /// </summary>
        public static string MSG_Exporting {
            get {
                return ResourceManager.GetString("MSG_Exporting", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ExportSucceeded content keys end in Content with no number and differ only by a
        /// middle part. The code picks none of them automatically; the caller reads the property
        /// that fits the case.
        /// </summary>
        public static string Msg_ExportSucceeded_ClassesProperties_Content {
            get {
                return ResourceManager.GetString("Msg_ExportSucceeded_ClassesProperties_Content", resourceCulture);
            }
        }
        
        /// <summary>
        /// ExportSucceeded_MainInstruction is shared by name among the ClassesProperties,
        /// SelectionLists and SymbolProperties content keys around it. Only one entry under this
        /// key exists, and every read returns that same text.
        /// </summary>
        public static string Msg_ExportSucceeded_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_ExportSucceeded_MainInstruction", resourceCulture);
            }
        }
        
        public static string Msg_ExportSucceeded_SelectionLists_Content {
            get {
                return ResourceManager.GetString("Msg_ExportSucceeded_SelectionLists_Content", resourceCulture);
            }
        }
        
        public static string Msg_ExportSucceeded_SymbolProperties_Content {
            get {
                return ResourceManager.GetString("Msg_ExportSucceeded_SymbolProperties_Content", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the spelling Successfull with a double l. Because lookup is exact, the
        /// resource entry has to carry the same spelling.
        /// </summary>
        public static string Msg_ExportSuccessfull {
            get {
                return ResourceManager.GetString("Msg_ExportSuccessfull", resourceCulture);
            }
        }
        
        public static string Msg_ExportWithBorrowedLicensesNotAllowed {
            get {
                return ResourceManager.GetString("Msg_ExportWithBorrowedLicensesNotAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys with a reason after the underscore, such as OutOfRentalPeriod, are separate entries
        /// from the bare key of the same stem. Reading one never returns the other's text.
        /// </summary>
        public static string Msg_FailedToActivateLicense_OutOfRentalPeriod {
            get {
                return ResourceManager.GetString("Msg_FailedToActivateLicense_OutOfRentalPeriod", resourceCulture);
            }
        }
        
        public static string Msg_FailedToAddClass {
            get {
                return ResourceManager.GetString("Msg_FailedToAddClass", resourceCulture);
            }
        }
        
        /// <summary>
        /// The AlreadyDefined variant is looked up by its own full name. It does not fall back to
        /// Msg_FailedToAddClass when missing; it gives null instead.
        /// </summary>
        public static string Msg_FailedToAddClass_AlreadyDefined {
            get {
                return ResourceManager.GetString("Msg_FailedToAddClass_AlreadyDefined", resourceCulture);
            }
        }
        
        public static string Msg_FailedToAddClassProperty {
            get {
                return ResourceManager.GetString("Msg_FailedToAddClassProperty", resourceCulture);
            }
        }
        
        public static string Msg_FailedToAddDwgCategory {
            get {
                return ResourceManager.GetString("Msg_FailedToAddDwgCategory", resourceCulture);
            }
        }
        
        public static string Msg_FailedToAddDwgProperty {
            get {
                return ResourceManager.GetString("Msg_FailedToAddDwgProperty", resourceCulture);
            }
        }
        
        public static string Msg_FailedToAddProperty {
            get {
                return ResourceManager.GetString("Msg_FailedToAddProperty", resourceCulture);
            }
        }
        
        /// <summary>
        /// Long composite keys like this one are still plain strings to the lookup. The whole name
        /// must match an entry exactly, with no partial or prefix matching.
        /// </summary>
        public static string Msg_FailedToAddProperty_ColumnExistsInDerivedClass {
            get {
                return ResourceManager.GetString("Msg_FailedToAddProperty_ColumnExistsInDerivedClass", resourceCulture);
            }
        }
        
        public static string Msg_FailedToAssignCatalogData {
            get {
                return ResourceManager.GetString("Msg_FailedToAssignCatalogData", resourceCulture);
            }
        }
        
        public static string Msg_FailedToBorrowLicense {
            get {
                return ResourceManager.GetString("Msg_FailedToBorrowLicense", resourceCulture);
            }
        }
        
        /// <summary>
        /// The WithDetails key is a distinct entry from Msg_FailedToBorrowLicense above. Any detail
        /// text the caller adds is its own work, since the getter formats nothing.
        /// </summary>
        public static string Msg_FailedToBorrowLicenseWithDetails {
            get {
                return ResourceManager.GetString("Msg_FailedToBorrowLicenseWithDetails", resourceCulture);
            }
        }
        
        public static string Msg_FailedToCopyAnnotation {
            get {
                return ResourceManager.GetString("Msg_FailedToCopyAnnotation", resourceCulture);
            }
        }
        
        public static string Msg_FailedToCopyAnnotation_InvalidName {
            get {
                return ResourceManager.GetString("Msg_FailedToCopyAnnotation_InvalidName", resourceCulture);
            }
        }
        
        public static string Msg_FailedToCopySymbol {
            get {
                return ResourceManager.GetString("Msg_FailedToCopySymbol", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two FailedToCopySymbol variants, InvalidBlockName and InvalidName, are looked up
        /// independently of the bare FailedToCopySymbol key.
        /// </summary>
        public static string Msg_FailedToCopySymbol_InvalidBlockName {
            get {
                return ResourceManager.GetString("Msg_FailedToCopySymbol_InvalidBlockName", resourceCulture);
            }
        }
        
        public static string Msg_FailedToCopySymbol_InvalidName {
            get {
                return ResourceManager.GetString("Msg_FailedToCopySymbol_InvalidName", resourceCulture);
            }
        }
        
        public static string Msg_FailedToCreateClass {
            get {
                return ResourceManager.GetString("Msg_FailedToCreateClass", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with the other suffixed failure keys, the ProjectReadOnly variant is a separate entry
        /// with its own translations.
        /// </summary>
        public static string Msg_FailedToCreateClass_ProjectReadOnly {
            get {
                return ResourceManager.GetString("Msg_FailedToCreateClass_ProjectReadOnly", resourceCulture);
            }
        }
        
        public static string Msg_FailedToCreateDWGDirectory {
            get {
                return ResourceManager.GetString("Msg_FailedToCreateDWGDirectory", resourceCulture);
            }
        }
        
        public static string Msg_FailedToCreateEquipmentTempDir {
            get {
                return ResourceManager.GetString("Msg_FailedToCreateEquipmentTempDir", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys in this FailedToCreate group each name one target. Every one of them is a
        /// single-entry lookup with no suffixed parts.
        /// </summary>
        public static string Msg_FailedToCreateImpExpPath {
            get {
                return ResourceManager.GetString("Msg_FailedToCreateImpExpPath", resourceCulture);
            }
        }
        
        public static string Msg_FailedToCreateNewFolder {
            get {
                return ResourceManager.GetString("Msg_FailedToCreateNewFolder", resourceCulture);
            }
        }
        
        public static string Msg_FailedToCreateRelatedFilesPath {
            get {
                return ResourceManager.GetString("Msg_FailedToCreateRelatedFilesPath", resourceCulture);
            }
        }
        
        public static string Msg_FailedToCreateReportsPath {
            get {
                return ResourceManager.GetString("Msg_FailedToCreateReportsPath", resourceCulture);
            }
        }
        
        public static string Msg_FailedToCreateSpecSheetsDirectory {
            get {
                return ResourceManager.GetString("Msg_FailedToCreateSpecSheetsDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is looked up only when this property is read, so nothing is fetched until a
        /// caller needs it.
        /// </summary>
        public static string Msg_FailedToCreateToolForPlacingObject {
            get {
                return ResourceManager.GetString("Msg_FailedToCreateToolForPlacingObject", resourceCulture);
            }
        }
        
        public static string Msg_FailedToDeleteObj {
            get {
                return ResourceManager.GetString("Msg_FailedToDeleteObj", resourceCulture);
            }
        }
        
        public static string Msg_FailedToDetectClashes {
            get {
                return ResourceManager.GetString("Msg_FailedToDetectClashes", resourceCulture);
            }
        }
        
        public static string Msg_FailedToDetermineCatalogData {
            get {
                return ResourceManager.GetString("Msg_FailedToDetermineCatalogData", resourceCulture);
            }
        }
        
        public static string Msg_FailedToDetermineFlangeInsertPosition {
            get {
                return ResourceManager.GetString("Msg_FailedToDetermineFlangeInsertPosition", resourceCulture);
            }
        }
        
        public static string Msg_FailedToDetermineSideForFlange {
            get {
                return ResourceManager.GetString("Msg_FailedToDetermineSideForFlange", resourceCulture);
            }
        }
        
        /// <summary>
        /// Uppercase MSG_ again. This key and Msg_FailedToExportLicense below differ in prefix case
        /// and are matched as distinct names.
        /// </summary>
        public static string MSG_FailedToExport {
            get {
                return ResourceManager.GetString("MSG_FailedToExport", resourceCulture);
            }
        }
        
        public static string Msg_FailedToExportLicense {
            get {
                return ResourceManager.GetString("Msg_FailedToExportLicense", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Content0 part of FailedToExportLicense is fetched separately from the bare key just
        /// above it.
        /// </summary>
        public static string Msg_FailedToExportLicense_Content0 {
            get {
                return ResourceManager.GetString("Msg_FailedToExportLicense_Content0", resourceCulture);
            }
        }
        
        public static string Msg_FailedToGenerateActivationRequestFile {
            get {
                return ResourceManager.GetString("Msg_FailedToGenerateActivationRequestFile", resourceCulture);
            }
        }
        
        public static string Msg_FailedToGenerateViewData {
            get {
                return ResourceManager.GetString("Msg_FailedToGenerateViewData", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_FailedToImport uses the uppercase prefix and is independent of the
        /// Msg_FailedToImport keys that follow.
        /// </summary>
        public static string MSG_FailedToImport {
            get {
                return ResourceManager.GetString("MSG_FailedToImport", resourceCulture);
            }
        }
        
        public static string Msg_FailedToImportActivationFile {
            get {
                return ResourceManager.GetString("Msg_FailedToImportActivationFile", resourceCulture);
            }
        }
        
        public static string Msg_FailedToImportLicense {
            get {
                return ResourceManager.GetString("Msg_FailedToImportLicense", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Content0_Add, Instruction and SN variants below are three more separate entries
        /// under the FailedToImportLicense stem, each read by its own getter.
        /// </summary>
        public static string Msg_FailedToImportLicense_Content0_Add {
            get {
                return ResourceManager.GetString("Msg_FailedToImportLicense_Content0_Add", resourceCulture);
            }
        }
        
        public static string Msg_FailedToImportLicense_Instruction {
            get {
                return ResourceManager.GetString("Msg_FailedToImportLicense_Instruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// SN is part of the key exactly as written. It is matched literally and not expanded.
        /// </summary>
        public static string Msg_FailedToImportLicenseSN {
            get {
                return ResourceManager.GetString("Msg_FailedToImportLicenseSN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FailedToJumpToNewlyCreatedObject stem uses the Content0 / MainInstruction layout,
        /// with each part resolved on its own.
        /// </summary>
        public static string Msg_FailedToJumpToNewlyCreatedObject_Content0 {
            get {
                return ResourceManager.GetString("Msg_FailedToJumpToNewlyCreatedObject_Content0", resourceCulture);
            }
        }
        
        public static string Msg_FailedToJumpToNewlyCreatedObject_MainInstruction {
            get {
                return ResourceManager.GetString("Msg_FailedToJumpToNewlyCreatedObject_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// Single-entry failure texts such as this one resolve through the same culture fallback as
        /// every other key in the class.
        /// </summary>
        public static string Msg_FailedToLoadImage {
            get {
                return ResourceManager.GetString("Msg_FailedToLoadImage", resourceCulture);
            }
        }
        
        public static string Msg_FailedToLoadProject {
            get {
                return ResourceManager.GetString("Msg_FailedToLoadProject", resourceCulture);
            }
        }
        
        public static string Msg_FailedToLoadProjectData {
            get {
                return ResourceManager.GetString("Msg_FailedToLoadProjectData", resourceCulture);
            }
        }
        
        public static string Msg_FailedToLoadSymbols {
            get {
                return ResourceManager.GetString("Msg_FailedToLoadSymbols", resourceCulture);
            }
        }
        
        public static string Msg_FailedToLoadSymbolsPalette {
            get {
                return ResourceManager.GetString("Msg_FailedToLoadSymbolsPalette", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is returned as stored. Any file name or other detail has to be added by the
        /// caller.
        /// </summary>
        public static string Msg_FailedToOpenFile {
            get {
                return ResourceManager.GetString("Msg_FailedToOpenFile", resourceCulture);
            }
        }
        
        public static string Msg_FailedToReadProjectVersion {
            get {
                return ResourceManager.GetString("Msg_FailedToReadProjectVersion", resourceCulture);
            }
        }
        
        /// <summary>
        /// ACPDb is matched exactly, including its capitals, under the default case-sensitive
        /// lookup.
        /// </summary>
        public static string Msg_FailedToRejectChangesToACPDb {
            get {
                return ResourceManager.GetString("Msg_FailedToRejectChangesToACPDb", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last getter in this part of the class and follows the same pattern: a single
        /// key, the shared resourceCulture, and null when no entry exists in any culture.
        /// </summary>
        public static string Msg_FailedToRemoveCatalogData {
            get {
                return ResourceManager.GetString("Msg_FailedToRemoveCatalogData", resourceCulture);
            }
        }
    }
}
