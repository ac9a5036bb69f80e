namespace FenroNor.PlantToolResources.Resources {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class PlantToolsResources {
        
        /// <summary>
        ///   Looks up a localized string similar to You already have an opened file with this name. Close the document and try renaming again.
        /// </summary>
        public static string IDS_WRN_RENAME_FILE_OPEN {
            get {
                // The key passed to GetString must match the resource name exactly and is
                // case-sensitive by default. If no entry with this key is found for the culture or
                // its fallbacks, the property returns null rather than throwing, so callers that
                // format or display the text should expect null.
                return ResourceManager.GetString("IDS_WRN_RENAME_FILE_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You do not have write permissions to this file. Check your account permissions on the Vault server and try renaming again.
        /// </summary>
        public static string IDS_WRN_RENAME_FILE_READ_ONLY {
            get {
                // This message tells the user to check account permissions on the Vault server. It
                // is a separate entry from the open-file rename warning above, so the two texts
                // can be localized independently.
                return ResourceManager.GetString("IDS_WRN_RENAME_FILE_READ_ONLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specification already exists in the vault.
        /// </summary>
        public static string IDS_WRN_SPEC_ALREADY_EXISTS {
            get {
                // The lookup uses resourceCulture. When that field is null, ResourceManager falls
                // back to the current UI culture of the calling thread, so the text follows the
                // thread that reads it.
                return ResourceManager.GetString("IDS_WRN_SPEC_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The document was not saved to Vault because you opened it from a location other than the Vault workspace or because it is an older file version..
        /// </summary>
        public static string IDS_WRN_VAULT_CANNOT_COMPLETE_ACTION {
            get {
                // The stored text ends with two periods, and it is shown exactly as stored. The
                // lookup does not trim or normalize the returned string.
                return ResourceManager.GetString("IDS_WRN_VAULT_CANNOT_COMPLETE_ACTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File checked out by another user can&apos;t be saved to the Vault. Set the file to &quot;Read-only&quot; mode if you only need to view it..
        /// </summary>
        public static string IDS_WRN_VAULT_CHECKED_OUT {
            get {
                // The key spelling here must stay identical to the resource file entry. Renaming
                // only this property leaves the lookup working, but renaming only the key makes it
                // return null.
                return ResourceManager.GetString("IDS_WRN_VAULT_CHECKED_OUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Command is not available..
        /// </summary>
        public static string IDS_WRN_VAULT_COMMAND_NOT_AVAIALABLE {
            get {
                // The property name and the resource key are the same identifier, including its
                // current spelling. Both must change together, or the lookup returns null.
                return ResourceManager.GetString("IDS_WRN_VAULT_COMMAND_NOT_AVAIALABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are not signed in to the Vault Pro server. To connect to the Vault open your project in Workspace manager and sign in..
        /// </summary>
        public static string IDS_WRN_VAULT_NOT_SIGNIN {
            get {
                // This is the short form of the sign-in warning. The variants below repeat the
                // same first sentence and add what happens to the running command.
                return ResourceManager.GetString("IDS_WRN_VAULT_NOT_SIGNIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are not signed in to the Vault Pro server. To connect to the Vault open your project in Workspace manager and sign in..
        ///This command will be aborted..
        /// </summary>
        public static string IDS_WRN_VAULT_NOT_SIGNIN_MSG {
            get {
                // The stored value spans two lines, with the abort notice on the second line. Any
                // dialog that shows it must allow multi-line text, or the second sentence may be
                // cut off.
                return ResourceManager.GetString("IDS_WRN_VAULT_NOT_SIGNIN_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are not signed in to the Vault Pro server. To connect to the Vault open your project in Workspace manager and sign in..
        ///This command will be aborted, symbol folder will be recreated in the Symbols project folder..
        /// </summary>
        public static string IDS_WRN_VAULT_NOT_SIGNIN_MSG_RemoveFolder {
            get {
                // This is the sign-in warning used when the command also restores the symbol
                // folder. Its second line states that the folder is recreated, so use it only on
                // that path.
                return ResourceManager.GetString("IDS_WRN_VAULT_NOT_SIGNIN_MSG_RemoveFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The document was not saved to Vault..
        /// </summary>
        public static string IDS_WRN_VAULT_SAVE_FILE {
            get {
                // This is the general not-saved message. The more specific reason for a non-Vault
                // location or an older file version has its own entry above.
                return ResourceManager.GetString("IDS_WRN_VAULT_SAVE_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Abort save operation.
        /// </summary>
        public static string IDS_WRN_VAULT_SAVE_FILE_TASK_CANCEL {
            get {
                // This label, the message and the save label below are three separate entries.
                // They are read as one task dialog: the message, a cancel choice and a
                // confirm-overwrite choice.
                return ResourceManager.GetString("IDS_WRN_VAULT_SAVE_FILE_TASK_CANCEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving a document to Vault overwrites it. You won&apos;t be able to bring back the original document..
        /// </summary>
        public static string IDS_WRN_VAULT_SAVE_FILE_TASK_MSG {
            get {
                // The message warns that the overwrite cannot be undone. Pair it with both the
                // save and the cancel labels so the user always has a way to back out.
                return ResourceManager.GetString("IDS_WRN_VAULT_SAVE_FILE_TASK_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save document to Vault and overwrite it.
        /// </summary>
        public static string IDS_WRN_VAULT_SAVE_FILE_TASK_SAVE {
            get {
                // This is the confirming choice that goes with the overwrite warning above.
                return ResourceManager.GetString("IDS_WRN_VAULT_SAVE_FILE_TASK_SAVE", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap Image_Information_16x16 {
            get {
                // GetObject returns null when the entry is missing, and the cast then yields a
                // null Bitmap. If the stored object is not a Bitmap, the cast throws
                // InvalidCastException.
                object obj = ResourceManager.GetObject("Image_Information_16x16", resourceCulture);
                // This is an explicit cast, not an "as" cast, so a resource of the wrong type
                // fails here instead of silently becoming null.
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap Image_Warning_16x16 {
            get {
                // This follows the same lookup-and-cast rule as the information icon: missing
                // gives null, and the wrong stored type throws on the cast.
                object obj = ResourceManager.GetObject("Image_Warning_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image.
        /// </summary>
        public static string ImageColumn {
            get {
                // This is a column header text with no placeholders, so it can be shown as
                // returned without formatting.
                return ResourceManager.GetString("ImageColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External image file not valid: {0}.
        /// </summary>
        public static string ImageExternalColumnError {
            get {
                // {0} takes the offending file value. For example, formatting with "C:\img\a.xyz"
                // yields "External image file not valid: C:\img\a.xyz".
                return ResourceManager.GetString("ImageExternalColumnError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bitmap (.bmp).
        /// </summary>
        public static string ImageFormat_Bmp {
            get {
                // The ImageFormat_* entries are display labels only. Each one names the extension
                // in parentheses, but the text is not a file-dialog filter pattern.
                return ResourceManager.GetString("ImageFormat_Bmp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enhanced Meta File (.emf).
        /// </summary>
        public static string ImageFormat_Emf {
            get {
                // This is a display label for the EMF choice. Any mapping to an actual encoder or
                // format lives outside this lookup.
                return ResourceManager.GetString("ImageFormat_Emf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graphic Interchange Format (.gif).
        /// </summary>
        public static string ImageFormat_Gif {
            get {
                // This is a display label for the GIF choice and does not contain a filter
                // pattern.
                return ResourceManager.GetString("ImageFormat_Gif", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint Photographic Experts Group (.jpg).
        /// </summary>
        public static string ImageFormat_Jpg {
            get {
                // This is a display label for the JPEG choice. The extension shown is ".jpg" only.
                return ResourceManager.GetString("ImageFormat_Jpg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Portable Network Graphics (.png).
        /// </summary>
        public static string ImageFormat_Png {
            get {
                // This is a display label for the PNG choice.
                return ResourceManager.GetString("ImageFormat_Png", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tagged Image File Format (.tiff).
        /// </summary>
        public static string ImageFormat_Tiff {
            get {
                // This is a display label for the TIFF choice. The extension shown is ".tiff", the
                // four-letter form.
                return ResourceManager.GetString("ImageFormat_Tiff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows MetaFile (.wmf).
        /// </summary>
        public static string ImageFormat_Wmf {
            get {
                // This is a display label for the WMF choice.
                return ResourceManager.GetString("ImageFormat_Wmf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image Size.
        /// </summary>
        public static string ImageSize {
            get {
                // This is a plain caption with no placeholders.
                return ResourceManager.GetString("ImageSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export categories from P&amp;ID project to excel file.
        /// </summary>
        public static string ImExp_CategoryWizardPageDescr {
            get {
                // The stored value contains "&amp;" in the generated comment only. The actual
                // string holds a single "&", which matters if it is placed in a control that
                // treats "&" as a mnemonic marker.
                return ResourceManager.GetString("ImExp_CategoryWizardPageDescr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Categories.
        /// </summary>
        public static string ImExp_CategoryWizardPageName {
            get {
                // This is the short page name that goes with the category description above.
                return ResourceManager.GetString("ImExp_CategoryWizardPageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export classes and their properties from P&amp;ID project to excel file.
        /// </summary>
        public static string ImExp_Classes_ExportWizardPageDescr {
            get {
                // The export and import description entries for classes are separate keys, so each
                // direction can be worded on its own.
                return ResourceManager.GetString("ImExp_Classes_ExportWizardPageDescr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Classes and Properties.
        /// </summary>
        public static string ImExp_Classes_ExportWizardPageName {
            get {
                // The export and import page names for classes currently hold the same text under
                // two keys. Changing one does not change the other.
                return ResourceManager.GetString("ImExp_Classes_ExportWizardPageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import classes and their properties from excel file and apply them to P&amp;ID project.
        /// </summary>
        public static string ImExp_Classes_ImportWizardPageDescr {
            get {
                // This text describes the import direction, where values from the workbook are
                // applied to the project.
                return ResourceManager.GetString("ImExp_Classes_ImportWizardPageDescr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Classes and Properties.
        /// </summary>
        public static string ImExp_Classes_ImportWizardPageName {
            get {
                // This is the import page name. It is independent of the export page name above,
                // even though the texts match.
                return ResourceManager.GetString("ImExp_Classes_ImportWizardPageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select operation type.
        /// </summary>
        public static string ImExp_Classes_OperationTypeWizardPageDescr {
            get {
                // This text matches the symbols operation-type description, but the two are looked
                // up under different keys.
                return ResourceManager.GetString("ImExp_Classes_OperationTypeWizardPageDescr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation Type.
        /// </summary>
        public static string ImExp_Classes_OperationTypeWizardPageName {
            get {
                // This is the page name that goes with the operation-type description above.
                return ResourceManager.GetString("ImExp_Classes_OperationTypeWizardPageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection.
        /// </summary>
        public static string ImExp_ProjectSetup_ExportWizardPageName {
            get {
                // This is the page name for the project-setup export.
                return ResourceManager.GetString("ImExp_ProjectSetup_ExportWizardPageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import from Excel file the classes/properties and symbols/properties and reselect auto local.
        /// </summary>
        public static string ImExp_ProjectSetup_ImportWizardPageDescr {
            get {
                // The text is returned exactly as stored, with no trailing period.
                return ResourceManager.GetString("ImExp_ProjectSetup_ImportWizardPageDescr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export symbol folders and their properties from P&amp;ID project to excel file.
        /// </summary>
        public static string ImExp_Symbols_ExportWizardPageDescr {
            get {
                // The symbol export and import entries mirror the class entries, each under its
                // own key.
                return ResourceManager.GetString("ImExp_Symbols_ExportWizardPageDescr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbol Folders and Properties.
        /// </summary>
        public static string ImExp_Symbols_ExportWizardPageName {
            get {
                // This is the page name for symbol export.
                return ResourceManager.GetString("ImExp_Symbols_ExportWizardPageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import symbol folders and their properties from excel file and apply them to P&amp;ID project.
        /// </summary>
        public static string ImExp_Symbols_ImportWizardPageDescr {
            get {
                // This text describes the import direction for symbol folders.
                return ResourceManager.GetString("ImExp_Symbols_ImportWizardPageDescr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbol Folders and Properties.
        /// </summary>
        public static string ImExp_Symbols_ImportWizardPageName {
            get {
                // This is the page name for symbol import. It is kept separate from the export
                // page name, even though the texts match.
                return ResourceManager.GetString("ImExp_Symbols_ImportWizardPageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select operation type.
        /// </summary>
        public static string ImExp_Symbols_OperationTypeWizardPageDescr {
            get {
                // This is the same wording as the class operation-type description, under a
                // symbols-specific key.
                return ResourceManager.GetString("ImExp_Symbols_OperationTypeWizardPageDescr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation Type.
        /// </summary>
        public static string ImExp_Symbols_OperationTypeWizardPageName {
            get {
                // This is the page name for the symbols operation-type page.
                return ResourceManager.GetString("ImExp_Symbols_OperationTypeWizardPageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import/Export.
        /// </summary>
        public static string ImpExp {
            get {
                // This is the top-level caption for the import/export feature.
                return ResourceManager.GetString("ImpExp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid value with Expected Values property: {0}.
        /// </summary>
        public static string ImpExp_AcqInvalidValue {
            get {
                // {0} receives the invalid value. For example, "X9" yields "Invalid value with
                // Expected Values property: X9".
                return ResourceManager.GetString("ImpExp_AcqInvalidValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the properties to export to Excel file.
        /// </summary>
        public static string ImpExp_Classes_AllProperties {
            get {
                // Despite the key name, the text asks the user to select properties to export.
                return ResourceManager.GetString("ImpExp_Classes_AllProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the properties to import from Excel file.
        /// </summary>
        public static string ImpExp_Classes_SelectProperties {
            get {
                // This is the import-side prompt that matches the export prompt above.
                return ResourceManager.GetString("ImpExp_Classes_SelectProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Class Name cannot be empty in the worksheet {0}, at row {1}.
        /// </summary>
        public static string ImpExp_ClassNameEmpty {
            get {
                // This entry takes two arguments in a fixed order: {0} is the worksheet name and
                // {1} is the row. For example, ("Classes", 7) yields "...in the worksheet Classes,
                // at row 7".
                return ResourceManager.GetString("ImpExp_ClassNameEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The class or symbol {0} was not found in the project.
        /// </summary>
        public static string ImpExp_ClassNotFoundInProject {
            get {
                // {0} is a single name that may refer to either a class or a symbol.
                return ResourceManager.GetString("ImpExp_ClassNotFoundInProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to continue? If you select No, all data currently imported will be discarded..
        /// </summary>
        public static string ImpExp_ContinueImporting {
            get {
                // The No answer to this question discards everything imported so far, so callers
                // should ask it before committing any partial import.
                return ResourceManager.GetString("ImpExp_ContinueImporting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Separator.
        /// </summary>
        public static string ImpExp_CsvSeparator {
            get {
                // This is the label for the CSV separator option.
                return ResourceManager.GetString("ImpExp_CsvSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Orders.
        /// </summary>
        public static string ImpExp_DefaultSlectionListText {
            get {
                // The text is shown as stored.
                return ResourceManager.GetString("ImpExp_DefaultSlectionListText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discard All Imports/Exports.
        /// </summary>
        public static string ImpExp_DiscardAllImports {
            get {
                // This is the caption for the action that throws away all pending import/export
                // work.
                return ResourceManager.GetString("ImpExp_DiscardAllImports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The ID of the message is invalid. Cannot process empty value..
        /// </summary>
        public static string ImpExp_EmptyNotOk {
            get {
                // This text covers an empty message ID and has no placeholders.
                return ResourceManager.GetString("ImpExp_EmptyNotOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error Handling.
        /// </summary>
        public static string ImpExp_ErrorHandling {
            get {
                // This is a section caption with no placeholders.
                return ResourceManager.GetString("ImpExp_ErrorHandling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected PipeSpecs.
        /// </summary>
        public static string ImpExp_excludedPipeSpecText {
            get {
                // The text is shown as stored.
                return ResourceManager.GetString("ImpExp_excludedPipeSpecText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export to Excel.
        /// </summary>
        public static string ImpExp_Export {
            get {
                // This is the export command caption. The import counterpart is ImpExp_Import.
                return ResourceManager.GetString("ImpExp_Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filename to export.
        /// </summary>
        public static string ImpExp_ExportFileName {
            get {
                // This is the label for the export file name field.
                return ResourceManager.GetString("ImpExp_ExportFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expression.
        /// </summary>
        public static string ImpExp_ExpressionProperty {
            get {
                // This is the caption for the Expression property column.
                return ResourceManager.GetString("ImpExp_ExpressionProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extension.
        /// </summary>
        public static string ImpExp_ExtensionProperty {
            get {
                // This is the caption for the Extension property column.
                return ResourceManager.GetString("ImpExp_ExtensionProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to rename the symbol, name: {0}.
        /// </summary>
        public static string ImpExp_FailedToRenameSymbol {
            get {
                // {0} receives the symbol name.
                return ResourceManager.GetString("ImpExp_FailedToRenameSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to retrieve a symbol property, name: {0}.
        /// </summary>
        public static string ImpExp_FailedToRetrieveSymbolProperty {
            get {
                // {0} receives the property name.
                return ResourceManager.GetString("ImpExp_FailedToRetrieveSymbolProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to save the changes after a class/symbol import..
        /// </summary>
        public static string ImpExp_FailedToSaveImportChanges {
            get {
                // This message has no placeholders. It reports a failed save after the import has
                // already been applied in memory.
                return ResourceManager.GetString("ImpExp_FailedToSaveImportChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to set the property &apos;{0}&apos; default value in the class {1}.
        /// </summary>
        public static string ImpExp_FailedToSetPropertyDefaultValue {
            get {
                // The argument order is {0} for the property name and {1} for the class name. For
                // example, ("Size", "Pump") yields "...property 'Size' default value in the class
                // Pump".
                return ResourceManager.GetString("ImpExp_FailedToSetPropertyDefaultValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to set the property &apos;{0}&apos; display name in the class {1}.
        /// </summary>
        public static string ImpExp_FailedToSetPropertyDisplayName {
            get {
                // This follows the same order as the default-value message: property first, class
                // second.
                return ResourceManager.GetString("ImpExp_FailedToSetPropertyDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to set the ReadOnly flag on the property &apos;{0}&apos; in the class {1}.
        /// </summary>
        public static string ImpExp_FailedToSetReadOnlyFlag {
            get {
                // This follows the same order: property first, class second.
                return ResourceManager.GetString("ImpExp_FailedToSetReadOnlyFlag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to set a symbol value, source location: {0}.
        /// </summary>
        public static string ImpExp_FailedToSetSymbolProperty {
            get {
                // {0} is a source location, not a symbol name.
                return ResourceManager.GetString("ImpExp_FailedToSetSymbolProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to set the value {0} for the property &apos;{1}&apos; in the class {2}.
        /// </summary>
        public static string ImpExp_FailedToSetValue {
            get {
                // This entry takes three arguments, and the value comes first: {0} is the value,
                // {1} the property and {2} the class. For example, ("10", "Size", "Pump") yields
                // "Failed to set the value 10 for the property 'Size' in the class Pump".
                return ResourceManager.GetString("ImpExp_FailedToSetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to set the Visible flag on the property &apos;{0}&apos; in the class {1}.
        /// </summary>
        public static string ImpExp_FailedToSetVisibleFlag {
            get {
                // This follows the same order as the ReadOnly-flag message: property first, class
                // second.
                return ResourceManager.GetString("ImpExp_FailedToSetVisibleFlag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to validate the value {0} to set to the property &apos;{1}&apos; in the class {2}.
        /// </summary>
        public static string ImpExp_FailedToValidateValue {
            get {
                // This follows the same three-argument order as ImpExp_FailedToSetValue: value,
                // property, class.
                return ResourceManager.GetString("ImpExp_FailedToValidateValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import from Excel.
        /// </summary>
        public static string ImpExp_Import {
            get {
                // This is the import command caption that goes with ImpExp_Export.
                return ResourceManager.GetString("ImpExp_Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Error Handling.
        /// </summary>
        public static string ImpExp_ImportErrorHandlingHeader {
            get {
                // This is a header caption with no placeholders.
                return ResourceManager.GetString("ImpExp_ImportErrorHandlingHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must enter a property value of a non empty string..
        /// </summary>
        public static string ImpExp_InvalidEmptyValue {
            get {
                // These validation texts take no arguments, so they can be shown directly.
                return ResourceManager.GetString("ImpExp_InvalidEmptyValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must enter a property value of a numeric type..
        /// </summary>
        public static string ImpExp_InvalidNumericValue {
            get {
                // This is the message for a non-numeric value in a numeric property.
                return ResourceManager.GetString("ImpExp_InvalidNumericValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can not assign a selection list value with ordered list flag unchecked..
        /// </summary>
        public static string ImpExp_InvalidSelectionListValue {
            get {
                // This is the message for a selection list value when the ordered-list flag is
                // unchecked.
                return ResourceManager.GetString("ImpExp_InvalidSelectionListValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can not assign a symbol list value with Allow Other Values=true..
        /// </summary>
        public static string ImpExp_InvalidSymbolListValue {
            get {
                // This is the message for a symbol list value when Allow Other Values is true.
                return ResourceManager.GetString("ImpExp_InvalidSymbolListValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid symbol name. The symbol name must be a valid Windows file name..
        /// </summary>
        public static string ImpExp_InvalidSymbolName {
            get {
                // This is the message for a symbol name that is not a valid Windows file name.
                return ResourceManager.GetString("ImpExp_InvalidSymbolName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid symbol value. For a symbol list property the value must be one of the selection list values or one of the symbols available in the folder and the Allow other values flag must be checked..
        /// </summary>
        public static string ImpExp_InvalidSymbolValue {
            get {
                // This entry covers a symbol list that has values. The Bool and Numeric variants
                // below cover lists without values.
                return ResourceManager.GetString("ImpExp_InvalidSymbolValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid symbol value. For symbol list without values property the value must be &quot;True&quot; or &quot;False&quot;..
        /// </summary>
        public static string ImpExp_InvalidSymbolValue_Bool {
            get {
                // The quoted "True" and "False" are part of the displayed text.
                return ResourceManager.GetString("ImpExp_InvalidSymbolValue_Bool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid symbo value. For symbol list without values property the value must be a numeric value..
        /// </summary>
        public static string ImpExp_InvalidSymbolValue_Numeric {
            get {
                // This is the numeric counterpart of the Bool variant above.
                return ResourceManager.GetString("ImpExp_InvalidSymbolValue_Numeric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must enter a property value that conforms to the expression..
        /// </summary>
        public static string ImpExp_InvalidValue {
            get {
                // This is the message for a value that does not conform to the property's
                // expression.
                return ResourceManager.GetString("ImpExp_InvalidValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must enter one of the values from the selection list: {0}..
        /// </summary>
        public static string ImpExp_InvalidValueWithExpectedValues {
            get {
                // {0} receives the allowed values already joined into one string. The format call
                // does not join them.
                return ResourceManager.GetString("ImpExp_InvalidValueWithExpectedValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No values to import into the Project..
        /// </summary>
        public static string ImpExp_NoValuesToImport {
            get {
                // This message has no placeholders.
                return ResourceManager.GetString("ImpExp_NoValuesToImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        public static string ImpExp_Options {
            get {
                // This is a caption with no placeholders.
                return ResourceManager.GetString("ImpExp_Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pipe Specs Copy Error Handling.
        /// </summary>
        public static string ImpExp_PipeSpecCopyHeader {
            get {
                // This is the header for pipe spec copy errors.
                return ResourceManager.GetString("ImpExp_PipeSpecCopyHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot import to the specified Project file because it was in read-only mode..
        /// </summary>
        public static string ImpExp_ProjectReadOnly {
            get {
                // This message has no placeholders.
                return ResourceManager.GetString("ImpExp_ProjectReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Data.
        /// </summary>
        public static string ImpExp_ProjectSetup_AllData {
            get {
                // "All Data" and "Selected Data" are the two scope choices for project setup.
                return ResourceManager.GetString("ImpExp_ProjectSetup_AllData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Data.
        /// </summary>
        public static string ImpExp_ProjectSetup_SelectedData {
            get {
                // This is the narrower of the two scope choices.
                return ResourceManager.GetString("ImpExp_ProjectSetup_SelectedData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Property Name cannot be empty in the worksheemt {0}, at row {1}.
        /// </summary>
        public static string ImpExp_PropertyNameEmpty {
            get {
                // This takes the same arguments as ImpExp_ClassNameEmpty: {0} is the worksheet and
                // {1} is the row.
                return ResourceManager.GetString("ImpExp_PropertyNameEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The property {0} was not found in the class {1}.
        /// </summary>
        public static string ImpExp_PropertyNotFound {
            get {
                // The argument order is {0} for the property and {1} for the class, so ("Size",
                // "Pump") yields "The property Size was not found in the class Pump".
                return ResourceManager.GetString("ImpExp_PropertyNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localization missing: SelectFile.
        /// </summary>
        public static string ImpExp_SelectFile {
            get {
                // The lookup follows the same rule as every other entry: a missing key returns
                // null.
                return ResourceManager.GetString("ImpExp_SelectFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The symbol {0} was not found in the project.
        /// </summary>
        public static string ImpExp_SymbolNotFound {
            get {
                // {0} receives the symbol name.
                return ResourceManager.GetString("ImpExp_SymbolNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value for the property {0} of the class {1} is too long, its current length is {2} and the maximum length is {3}.
        /// </summary>
        public static string ImpExp_ValueTooLong {
            get {
                // This entry takes four ordered arguments: property, class, current length,
                // maximum length. For example, ("Tag", "Pump", 45, 32) yields "...property Tag of
                // the class Pump is too long, its current length is 45 and the maximum length is
                // 32".
                return ResourceManager.GetString("ImpExp_ValueTooLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Classes.
        /// </summary>
        public static string ImpExp_Wizard_Classes {
            get {
                // The ImpExp_Wizard_* entries are section captions with no placeholders.
                return ResourceManager.GetString("ImpExp_Wizard_Classes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class Properties.
        /// </summary>
        public static string ImpExp_Wizard_ClassProperties {
            get {
                // This is a section caption.
                return ResourceManager.GetString("ImpExp_Wizard_ClassProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel files (*.xlsx;*.xlsm)|*.xlsx;*.xlsm|All files (*.*)|*.*.
        /// </summary>
        public static string ImpExp_Wizard_ExcelFileFilter {
            get {
                // This is a file-dialog filter made of description|pattern pairs separated by "|",
                // so the number of segments must stay even. Here it is two pairs, and the first
                // pattern lists two extensions joined by ";".
                return ResourceManager.GetString("ImpExp_Wizard_ExcelFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Setup.
        /// </summary>
        public static string ImpExp_Wizard_ProjectSetup {
            get {
                // This is a section caption.
                return ResourceManager.GetString("ImpExp_Wizard_ProjectSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        public static string ImpExp_Wizard_Properties {
            get {
                // This is a section caption.
                return ResourceManager.GetString("ImpExp_Wizard_Properties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection Lists.
        /// </summary>
        public static string ImpExp_Wizard_SelectionLists {
            get {
                // This is a section caption.
                return ResourceManager.GetString("ImpExp_Wizard_SelectionLists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbols.
        /// </summary>
        public static string ImpExp_Wizard_Symbols {
            get {
                // This is a section caption.
                return ResourceManager.GetString("ImpExp_Wizard_Symbols", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Setup Wizard.
        /// </summary>
        public static string ImpExp_WizardName {
            get {
                // This is the wizard window title.
                return ResourceManager.GetString("ImpExp_WizardName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import a file with plant activation..
        /// </summary>
        public static string ImportActivationFileMenuText {
            get {
                // This is the menu text for importing an activation file.
                return ResourceManager.GetString("ImportActivationFileMenuText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string ImportBtn {
            get {
                // This is a button caption.
                return ResourceManager.GetString("ImportBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All files (*.*)|*.*.
        /// </summary>
        public static string ImportDataCache_AllFiles {
            get {
                // This is a single description|pattern pair, usable alone or appended to another
                // filter string with "|".
                return ResourceManager.GetString("ImportDataCache_AllFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The data cache file was found checked out by you and also by the user {0}..
        /// </summary>
        public static string ImportDataCache_BothExistContent {
            get {
                // {0} receives the other user's name. The current user is implied by the text.
                return ResourceManager.GetString("ImportDataCache_BothExistContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checked out by you.
        /// </summary>
        public static string ImportDataCache_ButtonCurrentUser {
            get {
                // These two button captions go with the BothExist message. The second one puts the
                // other user's name into {0}.
                return ResourceManager.GetString("ImportDataCache_ButtonCurrentUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checked out by {0}.
        /// </summary>
        public static string ImportDataCache_ButtonOriginalUser {
            get {
                // {0} receives the same user name that is passed to
                // ImportDataCache_BothExistContent.
                return ResourceManager.GetString("ImportDataCache_ButtonOriginalUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check-In failed..
        /// </summary>
        public static string ImportDataCache_CheckInFailed {
            get {
                // This message has no placeholders.
                return ResourceManager.GetString("ImportDataCache_CheckInFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Which data cache file do you want to import data from?.
        /// </summary>
        public static string ImportDataCache_ChoiceContent {
            get {
                // This question applies when both checkouts exist. The Single variant covers the
                // case of one other user.
                return ResourceManager.GetString("ImportDataCache_ChoiceContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The data cache file was found checked out by the user {0}. Please import data from the local file..
        /// </summary>
        public static string ImportDataCache_ChoiceContentSingle {
            get {
                // {0} receives the user who holds the checkout.
                return ResourceManager.GetString("ImportDataCache_ChoiceContentSingle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The local data cache file already contains data for the following configuration(s).
        ///
        ///Do you want to overwrite data for matching configurations?.
        /// </summary>
        public static string ImportDataCache_ExistsContent {
            get {
                // The stored text has a blank line between the statement and the question. The
                // matching configurations are not part of this string, so callers must show them
                // separately.
                return ResourceManager.GetString("ImportDataCache_ExistsContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zip Files (*.zip)|*.zip|All files (*.*)|*.*.
        /// </summary>
        public static string ImportDataCache_FileFilter {
            get {
                // This is two filter pairs, with Zip first, so the dialog opens on .zip files by
                // default.
                return ResourceManager.GetString("ImportDataCache_FileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a source data cache file.
        /// </summary>
        public static string ImportDataCache_Instruction {
            get {
                // This is the dialog instruction text.
                return ResourceManager.GetString("ImportDataCache_Instruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The data cache contained in the selected file is not valid for the current vault and/or project..
        /// </summary>
        public static string ImportDataCache_InvalidFilename {
            get {
                // This message has no placeholders.
                return ResourceManager.GetString("ImportDataCache_InvalidFilename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Im&amp;port data...
        /// </summary>
        public static string ImportDataCache_MenuCaption {
            get {
                // The "&" before "p" is stored in the text and can act as an access-key marker in
                // controls that support mnemonics.
                return ResourceManager.GetString("ImportDataCache_MenuCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tag.
        /// </summary>
        public static string ImportDataFormColumnTitle {
            get {
                // The three ImportDataForm* entries currently share the same text but are separate
                // keys.
                return ResourceManager.GetString("ImportDataFormColumnTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tag.
        /// </summary>
        public static string ImportDataFormGroupTitle {
            get {
                // This is a separate key from the column title, even though the text is the same.
                return ResourceManager.GetString("ImportDataFormGroupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tag.
        /// </summary>
        public static string ImportDataFormTitle {
            get {
                // This is a separate key from the column and group titles, even though the text is
                // the same.
                return ResourceManager.GetString("ImportDataFormTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap ImportFiles {
            get {
                // This follows the same rule as the other Bitmap properties: missing gives null,
                // and a non-Bitmap value throws on the cast.
                object obj = ResourceManager.GetObject("ImportFiles", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import &amp; Use.
        /// </summary>
        public static string ImportFromDlgTitle {
            get {
                // The "&" is part of the stored title text.
                return ResourceManager.GetString("ImportFromDlgTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occured opening the excel file {0}: {1}.
        /// </summary>
        public static string ImportFromExcel_IOException_Content00 {
            get {
                // {0} is the file path and {1} is the error text. For example, ("a.xlsx",
                // "locked") yields "An error occured opening the excel file a.xlsx: locked".
                return ResourceManager.GetString("ImportFromExcel_IOException_Content00", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected Excel file {0} is not valid..
        /// </summary>
        public static string ImportFromExcel_NotValid_Content00 {
            get {
                // This is the detail text with the file name in {0}. MainInstruction below is the
                // headline without a placeholder.
                return ResourceManager.GetString("ImportFromExcel_NotValid_Content00", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected Excel file is not valid..
        /// </summary>
        public static string ImportFromExcel_NotValid_MainInstruction {
            get {
                // This is the headline that goes with the detail text above.
                return ResourceManager.GetString("ImportFromExcel_NotValid_MainInstruction", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap ImportImage {
            get {
                // This follows the same cast rule as the other Bitmap properties.
                object obj = ResourceManager.GetObject("ImportImage", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import a file with new license..
        /// </summary>
        public static string ImportLicenseMenuText {
            get {
                // This is the menu text for importing a license file.
                return ResourceManager.GetString("ImportLicenseMenuText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparing to import...
        ///Please wait....
        /// </summary>
        public static string ImportProgress_Prepare {
            get {
                // The stored value is two lines, with the wait notice on the second line.
                return ResourceManager.GetString("ImportProgress_Prepare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Data from {0}...
        ///Please wait....
        /// </summary>
        public static string ImportProgress_UpdatingData {
            get {
                // {0} receives the source name, and the text is two lines.
                return ResourceManager.GetString("ImportProgress_UpdatingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was an error preparing or updating the local data cache file..
        /// </summary>
        public static string ImportResult_Error {
            get {
                // This message has no placeholders.
                return ResourceManager.GetString("ImportResult_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No data found for the current source configuration file {0} in the selected data cache file..
        /// </summary>
        public static string ImportResult_NoActiveFiles {
            get {
                // This entry and ImportResult_NoFiles currently hold the same text under separate
                // keys. Each takes {0} for the configuration file.
                return ResourceManager.GetString("ImportResult_NoActiveFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No data found for the current source configuration file {0} in the selected data cache file..
        /// </summary>
        public static string ImportResult_NoFiles {
            get {
                // {0} receives the configuration file.
                return ResourceManager.GetString("ImportResult_NoFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data has been imported from {0} for the source configuration files {1}..
        /// </summary>
        public static string ImportResult_Success {
            get {
                // {0} is the source and {1} is the configuration files. For example, ("cache.zip",
                // "A, B") yields "Data has been imported from cache.zip for the source
                // configuration files A, B.".
                return ResourceManager.GetString("ImportResult_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File {0} in syntax editor is not saved. You need to save your changes to save the Tagging definition into the decoding file or discard your changes to abort the process..
        /// </summary>
        public static string ImportValuesError {
            get {
                // {0} receives the unsaved file name.
                return ResourceManager.GetString("ImportValuesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Columns settings.
        /// </summary>
        public static string ImportViewsColumnSettings {
            get {
                // This is a caption with no placeholders.
                return ResourceManager.GetString("ImportViewsColumnSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include all child nodes until named item:.
        /// </summary>
        public static string IncludeAllChildNodes {
            get {
                // The trailing colon is part of the text, so a name field is expected to follow
                // it.
                return ResourceManager.GetString("IncludeAllChildNodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include child nodes (selected item only).
        /// </summary>
        public static string IncludeChildNodesSettings {
            get {
                // This is an option caption.
                return ResourceManager.GetString("IncludeChildNodesSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Included P&amp;P specifications.
        /// </summary>
        public static string IncludedTablesViews {
            get {
                // This is a caption with no placeholders.
                return ResourceManager.GetString("IncludedTablesViews", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inconsistencies.
        /// </summary>
        public static string Inconsistencies {
            get {
                // The InconsistenciesForm_* entries below are column headers. The Pid and P3d
                // groups hold matching texts under separate keys.
                return ResourceManager.GetString("Inconsistencies", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reason.
        /// </summary>
        public static string InconsistenciesForm_InconsistencyReason {
            get {
                // This is the column for the reason, filled from the InconsistencyReason_* texts.
                return ResourceManager.GetString("InconsistenciesForm_InconsistencyReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line&apos;s tag.
        /// </summary>
        public static string InconsistenciesForm_LineTag {
            get {
                // This is the column header for the line's tag.
                return ResourceManager.GetString("InconsistenciesForm_LineTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class.
        /// </summary>
        public static string InconsistenciesForm_P3dClass {
            get {
                // This header belongs to the 3D-side column group.
                return ResourceManager.GetString("InconsistenciesForm_P3dClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property.
        /// </summary>
        public static string InconsistenciesForm_P3dProperty {
            get {
                // This header belongs to the 3D-side column group.
                return ResourceManager.GetString("InconsistenciesForm_P3dProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tag.
        /// </summary>
        public static string InconsistenciesForm_P3dTag {
            get {
                // This header belongs to the 3D-side column group.
                return ResourceManager.GetString("InconsistenciesForm_P3dTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string InconsistenciesForm_P3dValue {
            get {
                // This header belongs to the 3D-side column group.
                return ResourceManager.GetString("InconsistenciesForm_P3dValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class.
        /// </summary>
        public static string InconsistenciesForm_PidClass {
            get {
                // This header belongs to the diagram-side column group.
                return ResourceManager.GetString("InconsistenciesForm_PidClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property.
        /// </summary>
        public static string InconsistenciesForm_PidProperty {
            get {
                // This header belongs to the diagram-side column group.
                return ResourceManager.GetString("InconsistenciesForm_PidProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tag.
        /// </summary>
        public static string InconsistenciesForm_PidTag {
            get {
                // This header belongs to the diagram-side column group.
                return ResourceManager.GetString("InconsistenciesForm_PidTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string InconsistenciesForm_PidValue {
            get {
                // This header belongs to the diagram-side column group.
                return ResourceManager.GetString("InconsistenciesForm_PidValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to P&amp;ID and PLANT 3D Inconsistencies:.
        /// </summary>
        public static string InconsistenciesPanelTitle {
            get {
                // This is the panel title, ending with a colon.
                return ResourceManager.GetString("InconsistenciesPanelTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show P&amp;ID and PLANT 3D Inconsistencies.
        /// </summary>
        public static string InconsistenciesToolBtn {
            get {
                // This is the tool button caption that opens the inconsistencies panel.
                return ResourceManager.GetString("InconsistenciesToolBtn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to P&amp;ID and PLANT 3D Inconsistencies Check in Progress....
        ///Please wait....
        /// </summary>
        public static string InconsistencyCheckProgressText {
            get {
                // This is two-line progress text.
                return ResourceManager.GetString("InconsistencyCheckProgressText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to P&amp;ID Object multiple links.
        /// </summary>
        public static string InconsistencyReason_P3DObjectMultipleLinked {
            get {
                // This is shown in the Reason column.
                return ResourceManager.GetString("InconsistencyReason_P3DObjectMultipleLinked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to P&amp;ID Object deleted.
        /// </summary>
        public static string InconsistencyReason_PidObjectDeleted {
            get {
                // This is shown in the Reason column.
                return ResourceManager.GetString("InconsistencyReason_PidObjectDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties value differ.
        /// </summary>
        public static string InconsistencyReason_PropertiesDiffer {
            get {
                // This is shown in the Reason column.
                return ResourceManager.GetString("InconsistencyReason_PropertiesDiffer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line{0] numbers diagram tags do not match.
        /// </summary>
        public static string InconsistencyReason_TagsDiffer {
            get {
                return ResourceManager.GetString("InconsistencyReason_TagsDiffer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bi-Directional Copy.
        /// </summary>
        public static string InconsistencyUpdateType_BiDirectionalCopy {
            get {
                // The InconsistencyUpdateType_* entries are the display names of the update
                // choices. Each key is looked up on its own, so the text shown is whatever is
                // stored under that key.
                return ResourceManager.GetString("InconsistencyUpdateType_BiDirectionalCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete 3D Object.
        /// </summary>
        public static string InconsistencyUpdateType_Delete3DObject {
            get {
                // This is the display name of an update choice.
                return ResourceManager.GetString("InconsistencyUpdateType_Delete3DObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Update.
        /// </summary>
        public static string InconsistencyUpdateType_NoUpdate {
            get {
                // This is the display name of an update choice.
                return ResourceManager.GetString("InconsistencyUpdateType_NoUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plant3D To P&amp;ID Copy.
        /// </summary>
        public static string InconsistencyUpdateType_P3DToPIDCopy {
            get {
                // Shown as stored under this key.
                return ResourceManager.GetString("InconsistencyUpdateType_P3DToPIDCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to P&amp;ID To Plant3D Copy.
        /// </summary>
        public static string InconsistencyUpdateType_PIDToP3DCopy {
            get {
                // Shown as stored under this key.
                return ResourceManager.GetString("InconsistencyUpdateType_PIDToP3DCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove PnID link from 3D object.
        /// </summary>
        public static string InconsistencyUpdateType_RemovePnPIDFromP3DObject {
            get {
                // This is the display name of an update choice.
                return ResourceManager.GetString("InconsistencyUpdateType_RemovePnPIDFromP3DObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increase.
        /// </summary>
        public static string Increase {
            get {
                // This is a caption with no placeholders.
                return ResourceManager.GetString("Increase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information.
        /// </summary>
        public static string Info {
            get {
                // This is a caption with no placeholders.
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PT: {0}
        ///P&amp;ID Decoder: {1}
        ///S3D Decoder: {2}.
        /// </summary>
        public static string Info_PTVersions {
            get {
                // This is a three-line string with ordered arguments: {0}, {1} and {2} go on
                // separate lines. All three must be supplied to string.Format, or it throws
                // FormatException.
                return ResourceManager.GetString("Info_PTVersions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _Info.
        /// </summary>
        public static string InfoMenuItem {
            get {
                // The leading underscore is stored in the text. This key and InfoMenuItemText
                // differ only by that character.
                return ResourceManager.GetString("InfoMenuItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        public static string InfoMenuItemText {
            get {
                // This is the same word without the underscore, for places that show plain text.
                return ResourceManager.GetString("InfoMenuItemText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line&apos;s value.
        /// </summary>
        public static string InPlaceEditing_Context_MenuLine {
            get {
                // This is a context menu caption.
                return ResourceManager.GetString("InPlaceEditing_Context_MenuLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _Insert.
        /// </summary>
        public static string Insert_Menu {
            get {
                // The leading underscore is stored in the text.
                return ResourceManager.GetString("Insert_Menu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert a automatic flange. (Alt+F).
        /// </summary>
        public static string Insert_Menu_AutoFlange_Tooltip {
            get {
                // The shortcut hint in parentheses is plain text. It does not bind the key.
                return ResourceManager.GetString("Insert_Menu_AutoFlange_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert a reducing component. Select a pipe line where to attach new reducer. (Alt+R).
        /// </summary>
        public static string Insert_Menu_Reducer_Enabled_Tooltip {
            get {
                // This is the tooltip for the enabled state, and the one below is for the disabled
                // state. Both mention Alt+R as text only.
                return ResourceManager.GetString("Insert_Menu_Reducer_Enabled_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reducing component is disable, select a pipe to attach it to (Alt+R) (single sloped pipe and horizontal or vertical pipe use slope Insert function).
        /// </summary>
        public static string Insert_Menu_Reducer_Tooltip {
            get {
                // This is the disabled-state tooltip that pairs with the enabled one above.
                return ResourceManager.GetString("Insert_Menu_Reducer_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert a tee section. Select a line where to attach new tee. (Alt+T).
        /// </summary>
        public static string Insert_Menu_Tee_Enabled_Tooltip {
            get {
                // The shortcut hint is plain text.
                return ResourceManager.GetString("Insert_Menu_Tee_Enabled_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The specification used is not compatible with the selected Construction Type, the inserted part may be incorrect. Do you want to select a different spec?.
        /// </summary>
        public static string InsertOnWrongLineDlg_Content {
            get {
                // This is the content of a task dialog. ExpandInfo, Instruction and the two Task
                // texts below complete it.
                return ResourceManager.GetString("InsertOnWrongLineDlg_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compatible specifications are ones having no wrap specified for the line and non empty values for requested size.
        /// </summary>
        public static string InsertOnWrongLineDlg_ExpandInfo {
            get {
                // This is the expandable detail text for the same dialog.
                return ResourceManager.GetString("InsertOnWrongLineDlg_ExpandInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attaching to line failed due to incompatible specification.
        /// </summary>
        public static string InsertOnWrongLineDlg_Instruction {
            get {
                // This is the headline for the same dialog.
                return ResourceManager.GetString("InsertOnWrongLineDlg_Instruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _Yes, select a different specification for this construction type.
        /// </summary>
        public static string InsertOnWrongLineDlg_Task0 {
            get {
                // The first task choice: pick a different spec. The leading underscore is stored
                // in the text.
                return ResourceManager.GetString("InsertOnWrongLineDlg_Task0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _No, use this specification.
        /// </summary>
        public static string InsertOnWrongLineDlg_Task1 {
            get {
                // The second task choice: keep the current spec.
                return ResourceManager.GetString("InsertOnWrongLineDlg_Task1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert Xref.
        /// </summary>
        public static string InsertXrefOption {
            get {
                // This is an option caption.
                return ResourceManager.GetString("InsertXrefOption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Install.
        /// </summary>
        public static string Install {
            get {
                // This is a button caption.
                return ResourceManager.GetString("Install", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the configuration file contains invalid characters for the legend name.
        /// </summary>
        public static string InvalidCharactersForLegendConfigurationName {
            get {
                // The text starts lower-case, so it reads as the tail of a longer sentence.
                return ResourceManager.GetString("InvalidCharactersForLegendConfigurationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the configuration file contains invalid character for the link name.
        /// </summary>
        public static string InvalidCharactersForLinkConfigurationName {
            get {
                // The text starts lower-case, like the legend variant above.
                return ResourceManager.GetString("InvalidCharactersForLinkConfigurationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to invalid layout definition file.
        /// </summary>
        public static string InvalidConfigFile {
            get {
                // The text starts lower-case and has no placeholders.
                return ResourceManager.GetString("InvalidConfigFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid project setup data cache file. Selected file does not contain all required data sets. Please select another file..
        /// </summary>
        public static string InvalidConfigurationFile {
            get {
                // This message has no placeholders.
                return ResourceManager.GetString("InvalidConfigurationFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The classes of the selected property definition contains not allowed items. Please update your changes to select compatible classes..
        /// </summary>
        public static string InvalidDefinedClasses {
            get {
                // This message has no placeholders.
                return ResourceManager.GetString("InvalidDefinedClasses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The group name entered contains characters that are not allowed in a property group name: {0}..
        /// </summary>
        public static string InvalidGroupName {
            get {
                // {0} receives the disallowed characters or the entered name, as the caller
                // supplies it.
                return ResourceManager.GetString("InvalidGroupName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid property setup data cache file. Setup definition in the file could not be read or is not valid. Please select another file..
        /// </summary>
        public static string InvalidPSDFile {
            get {
                // This message has no placeholders.
                return ResourceManager.GetString("InvalidPSDFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The tab name entered contains characters that are not allowed in a tab name: {0}..
        /// </summary>
        public static string InvalidTabName {
            get {
                // This takes the same kind of {0} argument as InvalidGroupName.
                return ResourceManager.GetString("InvalidTabName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to invalid configuration file.
        /// </summary>
        public static string InvalidXmlFile {
            get {
                // The text starts lower-case and has no placeholders.
                return ResourceManager.GetString("InvalidXmlFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internet Protocol address.
        /// </summary>
        public static string IPAddress {
            get {
                // This is a field caption.
                return ResourceManager.GetString("IPAddress", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap ISO_PCF_Export {
            get {
                // This follows the same lookup-and-cast rule as the other Bitmap properties.
                object obj = ResourceManager.GetObject("ISO_PCF_Export", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap ISO_Production {
            get {
                // This follows the same lookup-and-cast rule as the other Bitmap properties.
                object obj = ResourceManager.GetObject("ISO_Production", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap ISO_Quick {
            get {
                // This follows the same lookup-and-cast rule as the other Bitmap properties.
                object obj = ResourceManager.GetObject("ISO_Quick", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
