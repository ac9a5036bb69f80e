/*
 * Exposes localized text entries as static read-only string properties on the partial
 * PlantToolsResources class. Each property is a thin getter that passes one fixed key and the
 * shared resourceCulture value to ResourceManager.GetString. No property stores its result, so
 * every read is a new lookup and uses whatever resourceCulture holds at that moment. The
 * properties do not depend on one another and can be read in any order; a caller building a dialog
 * or message from several of them reads each one it needs. Each quoted key is spelled exactly like
 * its property name.
 */
namespace FenroNor.PlantToolResources.Resources {
    
    
    public partial class PlantToolsResources {
        
        /// <summary>
        /// The returned text is the raw resource entry, and nothing here substitutes arguments into
        /// it, so the caller fills in any values after the getter returns.
        /// </summary>
        public static string IDS_PROGRESS_DOWNLOAD_FORMAT_STRING {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_DOWNLOAD_FORMAT_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each read calls GetString again instead of reusing an earlier result, so two reads made
        /// before and after a change to resourceCulture can return text in two different languages.
        /// </summary>
        public static string IDS_PROGRESS_DOWNLOAD_MESSAGE {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_DOWNLOAD_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this title together with the message above takes two independent lookups;
        /// neither getter knows about the other, so a caller pairing them must read both itself.
        /// </summary>
        public static string IDS_PROGRESS_DOWNLOAD_TITLE {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_DOWNLOAD_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The quoted key is the only link to the stored entry: renaming the property leaves the
        /// lookup unchanged, while editing the quoted string makes the getter read a different
        /// entry.
        /// </summary>
        public static string IDS_PROGRESS_GET_ASSOC {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_GET_ASSOC", resourceCulture);
            }
        }
        
        /// <summary>
        /// This differs from IDS_PROGRESS_GET_ASSOC above only by its key suffix; the two
        /// properties read two separate entries and share no text.
        /// </summary>
        public static string IDS_PROGRESS_GET_ASSOC_FORMAT_STRING {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_GET_ASSOC_FORMAT_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the other progress entries, this getter takes no arguments, so it returns the same
        /// culture-dependent text whichever item is being refreshed.
        /// </summary>
        public static string IDS_PROGRESS_REFRESH_FORMAT_STRING {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_REFRESH_FORMAT_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        /// Because the property is static, it can be read without creating a PlantToolsResources
        /// instance; the culture comes from the class-level resourceCulture value, not from the
        /// caller.
        /// </summary>
        public static string IDS_PROGRESS_REMOVE_FORMAT_STRING {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_REMOVE_FORMAT_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        /// The name pairs with IDS_PROGRESS_GET_ASSOC_FORMAT_STRING, but the lookups are unrelated:
        /// changing one entry's text has no effect on what this property returns.
        /// </summary>
        public static string IDS_PROGRESS_SET_ASSOC_FORMAT_STRING {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_SET_ASSOC_FORMAT_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MSG suffix where its neighbours use FORMAT_STRING is just part of the key and
        /// changes nothing about how the getter behaves.
        /// </summary>
        public static string IDS_PROGRESS_UNDO_CHECKOUT_MSG {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_UNDO_CHECKOUT_MSG", resourceCulture);
            }
        }
        
        public static string IDS_PROGRESS_UNDO_FORMAT_STRING {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_UNDO_FORMAT_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        /// Whatever the resource manager returns for this key, including its result for an entry it
        /// cannot find, is returned directly, because the getter supplies no fallback text of its
        /// own.
        /// </summary>
        public static string IDS_PROGRESS_UPDATE_FORMAT_STRING {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_UPDATE_FORMAT_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key shares its prefix with the FORMAT_STRING entries but uses the same one-line
        /// lookup; the prefix groups keys by name only.
        /// </summary>
        public static string IDS_PROGRESS_UPDATING {
            get {
                return ResourceManager.GetString("IDS_PROGRESS_UPDATING", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lookup runs only inside the getter, so a property that nobody reads costs no
        /// resource access.
        /// </summary>
        public static string IDS_PROJECT_COMPRESSED {
            get {
                return ResourceManager.GetString("IDS_PROJECT_COMPRESSED", resourceCulture);
            }
        }
        
        /// <summary>
        /// The quoted key and the property name match character for character, the rule every
        /// getter here follows; keep them matched when adding or editing entries.
        /// </summary>
        public static string IDS_PROJECT_DETAILES_VAULT_FAILED {
            get {
                return ResourceManager.GetString("IDS_PROJECT_DETAILES_VAULT_FAILED", resourceCulture);
            }
        }
        
        public static string IDS_PROJECT_FILES_SIZE_IN_VAULT {
            get {
                return ResourceManager.GetString("IDS_PROJECT_FILES_SIZE_IN_VAULT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The message and the title for the same situation are stored under two keys, so each can
        /// be changed independently, and a caller needs both reads to show a complete message box.
        /// </summary>
        public static string IDS_PROJECT_LOCKED_MSG {
            get {
                return ResourceManager.GetString("IDS_PROJECT_LOCKED_MSG", resourceCulture);
            }
        }
        
        public static string IDS_PROJECT_LOCKED_TITLE {
            get {
                return ResourceManager.GetString("IDS_PROJECT_LOCKED_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// CONTENT0, CONTENT1, INSTRUCTION, TASK0, TASK1 and TASK1_INFO form one family by name.
        /// The digits are fixed parts of each key, so no numbered entry can be reached by computing
        /// an index through these properties.
        /// </summary>
        public static string IDS_PROJECTMISMATCHALERT_CONTENT0 {
            get {
                return ResourceManager.GetString("IDS_PROJECTMISMATCHALERT_CONTENT0", resourceCulture);
            }
        }
        
        public static string IDS_PROJECTMISMATCHALERT_CONTENT1 {
            get {
                return ResourceManager.GetString("IDS_PROJECTMISMATCHALERT_CONTENT1", resourceCulture);
            }
        }
        
        public static string IDS_PROJECTMISMATCHALERT_INSTRUCTION {
            get {
                return ResourceManager.GetString("IDS_PROJECTMISMATCHALERT_INSTRUCTION", resourceCulture);
            }
        }
        
        /// <summary>
        /// TASK0 and TASK1 are independent strings; reading TASK1 does not require TASK0 to have
        /// been read, and neither getter checks the other's value.
        /// </summary>
        public static string IDS_PROJECTMISMATCHALERT_TASK0 {
            get {
                return ResourceManager.GetString("IDS_PROJECTMISMATCHALERT_TASK0", resourceCulture);
            }
        }
        
        public static string IDS_PROJECTMISMATCHALERT_TASK1 {
            get {
                return ResourceManager.GetString("IDS_PROJECTMISMATCHALERT_TASK1", resourceCulture);
            }
        }
        
        /// <summary>
        /// This INFO key is formed by appending _INFO to IDS_PROJECTMISMATCHALERT_TASK1, but the
        /// lookup treats it as an unrelated name.
        /// </summary>
        public static string IDS_PROJECTMISMATCHALERT_TASK1_INFO {
            get {
                return ResourceManager.GetString("IDS_PROJECTMISMATCHALERT_TASK1_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        /// Unlike most keys here, this one mixes upper and lower case and is passed to GetString
        /// exactly as written, so the stored entry's name must match that casing unless the manager
        /// is set to ignore case.
        /// </summary>
        public static string IDS_ProjectReadOnly {
            get {
                return ResourceManager.GetString("IDS_ProjectReadOnly", resourceCulture);
            }
        }
        
        public static string IDS_ProjectReadOnlyDlgTitle {
            get {
                return ResourceManager.GetString("IDS_ProjectReadOnlyDlgTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Any number of dialogs can read this caption, and because each read is a fresh lookup,
        /// they all receive the same entry for the current culture.
        /// </summary>
        public static string IDS_PS_DLG_CAPTION_ERROR {
            get {
                return ResourceManager.GetString("IDS_PS_DLG_CAPTION_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        /// This returns localized text like every other property, so a caller that builds a
        /// file-system path from it gets a path that varies with resourceCulture.
        /// </summary>
        public static string IDS_PS_EQUIP_SNAPSHOTS_DIR {
            get {
                return ResourceManager.GetString("IDS_PS_EQUIP_SNAPSHOTS_DIR", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing 2 is part of the key, and this property reads only the entry named with
        /// that digit.
        /// </summary>
        public static string IDS_PS_FILE_NOT_FOUND2 {
            get {
                return ResourceManager.GetString("IDS_PS_FILE_NOT_FOUND2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The LOCKED and NOT_AVAILABLE pairs each split their text and title into two keys, which
        /// makes four independent lookups for two dialogs.
        /// </summary>
        public static string IDS_PS_SETTINGS_LOCKED_DLG_TEXT1 {
            get {
                return ResourceManager.GetString("IDS_PS_SETTINGS_LOCKED_DLG_TEXT1", resourceCulture);
            }
        }
        
        public static string IDS_PS_SETTINGS_LOCKED_DLG_TITLE {
            get {
                return ResourceManager.GetString("IDS_PS_SETTINGS_LOCKED_DLG_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_PS_SETTINGS_NOT_AVAILABLE_DLG_TEXT {
            get {
                return ResourceManager.GetString("IDS_PS_SETTINGS_NOT_AVAILABLE_DLG_TEXT", resourceCulture);
            }
        }
        
        public static string IDS_PS_SETTINGS_NOT_AVAILABLE_DLG_TITLE {
            get {
                return ResourceManager.GetString("IDS_PS_SETTINGS_NOT_AVAILABLE_DLG_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The title and the no-files text below are separate entries; a caller showing both makes
        /// two lookups, each at the culture current when it is read.
        /// </summary>
        public static string IDS_PUBLISH_DLG_TITLE {
            get {
                return ResourceManager.GetString("IDS_PUBLISH_DLG_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_PUBLISH_NO_FILES_FOUND {
            get {
                return ResourceManager.GetString("IDS_PUBLISH_NO_FILES_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        /// The IDS_RAQ_ properties through IDS_RAQ_PNIDKWRD share one prefix. Each is returned as
        /// plain text, and any comparison of these values with user input is done by the caller,
        /// not here.
        /// </summary>
        public static string IDS_RAQ_3DKWRD {
            get {
                return ResourceManager.GetString("IDS_RAQ_3DKWRD", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned string is exactly what is stored; the getter adds no punctuation, line
        /// break or other decoration.
        /// </summary>
        public static string IDS_RAQ_CMD_DONE {
            get {
                return ResourceManager.GetString("IDS_RAQ_CMD_DONE", resourceCulture);
            }
        }
        
        public static string IDS_RAQ_CMD_DWGKWRD {
            get {
                return ResourceManager.GetString("IDS_RAQ_CMD_DWGKWRD", resourceCulture);
            }
        }
        
        /// <summary>
        /// IDS_RAQ_CMD_NO_PROJECT and IDS_RAQ_CMD_NOT_PROJECT_DWG differ by a few characters in the
        /// key; swapping one literal for the other would return the other message, because each
        /// getter simply reads whichever key it is given.
        /// </summary>
        public static string IDS_RAQ_CMD_NO_PROJECT {
            get {
                return ResourceManager.GetString("IDS_RAQ_CMD_NO_PROJECT", resourceCulture);
            }
        }
        
        public static string IDS_RAQ_CMD_NOT_PROJECT_DWG {
            get {
                return ResourceManager.GetString("IDS_RAQ_CMD_NOT_PROJECT_DWG", resourceCulture);
            }
        }
        
        public static string IDS_RAQ_CMD_PRJKWRD {
            get {
                return ResourceManager.GetString("IDS_RAQ_CMD_PRJKWRD", resourceCulture);
            }
        }
        
        /// <summary>
        /// Both PROMPT entries are fetched on demand, so if resourceCulture changes between showing
        /// the first prompt and the second, the prompts can appear in different languages.
        /// </summary>
        public static string IDS_RAQ_CMD_PRJTYPE_PROMPT {
            get {
                return ResourceManager.GetString("IDS_RAQ_CMD_PRJTYPE_PROMPT", resourceCulture);
            }
        }
        
        public static string IDS_RAQ_CMD_SCOPE_PROMPT {
            get {
                return ResourceManager.GetString("IDS_RAQ_CMD_SCOPE_PROMPT", resourceCulture);
            }
        }
        
        public static string IDS_RAQ_CMD_WORKING {
            get {
                return ResourceManager.GetString("IDS_RAQ_CMD_WORKING", resourceCulture);
            }
        }
        
        /// <summary>
        /// A property's position in the class has no effect at run time; only its quoted key
        /// decides which entry is read.
        /// </summary>
        public static string IDS_RAQ_PNIDKWRD {
            get {
                return ResourceManager.GetString("IDS_RAQ_PNIDKWRD", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is another mixed-case key; what matters to the lookup is that the property name and
        /// the literal agree.
        /// </summary>
        public static string IDS_Refresh_DWG_Status {
            get {
                return ResourceManager.GetString("IDS_Refresh_DWG_Status", resourceCulture);
            }
        }
        
        /// <summary>
        /// The prefix resembles IDS_Refresh_DWG_Status, but the two keys differ, including in case,
        /// and return separate texts.
        /// </summary>
        public static string IDS_REFRESH_FROM_A360 {
            get {
                return ResourceManager.GetString("IDS_REFRESH_FROM_A360", resourceCulture);
            }
        }
        
        /// <summary>
        /// The save dialog title and prompt are read separately, and the getter inserts no file
        /// name, so a caller that shows one combines it with the returned text itself.
        /// </summary>
        public static string IDS_SAVE_DWG_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("IDS_SAVE_DWG_DIALOG_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_SAVE_DWG_PROMPT {
            get {
                return ResourceManager.GetString("IDS_SAVE_DWG_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The hint text is fetched each time it is read, so a control that stores the returned
        /// value keeps the old language until it reads the property again.
        /// </summary>
        public static string IDS_SEARCH_HINT {
            get {
                return ResourceManager.GetString("IDS_SEARCH_HINT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The moved, removed and renamed messages use three separate keys, and nothing here
        /// branches on file state, so choosing among them is up to the caller.
        /// </summary>
        public static string IDS_SERVER_FILE_MOVED_MESSAGE {
            get {
                return ResourceManager.GetString("IDS_SERVER_FILE_MOVED_MESSAGE", resourceCulture);
            }
        }
        
        public static string IDS_SERVER_FILE_REMOVED_MESSAGE {
            get {
                return ResourceManager.GetString("IDS_SERVER_FILE_REMOVED_MESSAGE", resourceCulture);
            }
        }
        
        public static string IDS_SERVER_FILE_RENAMED_MESSAGE {
            get {
                return ResourceManager.GetString("IDS_SERVER_FILE_RENAMED_MESSAGE", resourceCulture);
            }
        }
        
        public static string IDS_SHARE_PROJECT_IN_PROGRESS_TITLE {
            get {
                return ResourceManager.GetString("IDS_SHARE_PROJECT_IN_PROGRESS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SHOWVAULTFILECONFLICTDLG family has seven entries, CONTENT0, CONTENT1, INSTRUCTION,
        /// TASK0, TASK0_INFO, TASK1 and TASK1_INFO, each read on its own. Unlike the project
        /// mismatch family, it includes a TASK0_INFO key.
        /// </summary>
        public static string IDS_SHOWVAULTFILECONFLICTDLG_CONTENT0 {
            get {
                return ResourceManager.GetString("IDS_SHOWVAULTFILECONFLICTDLG_CONTENT0", resourceCulture);
            }
        }
        
        public static string IDS_SHOWVAULTFILECONFLICTDLG_CONTENT1 {
            get {
                return ResourceManager.GetString("IDS_SHOWVAULTFILECONFLICTDLG_CONTENT1", resourceCulture);
            }
        }
        
        public static string IDS_SHOWVAULTFILECONFLICTDLG_INSTRUCTION {
            get {
                return ResourceManager.GetString("IDS_SHOWVAULTFILECONFLICTDLG_INSTRUCTION", resourceCulture);
            }
        }
        
        public static string IDS_SHOWVAULTFILECONFLICTDLG_TASK0 {
            get {
                return ResourceManager.GetString("IDS_SHOWVAULTFILECONFLICTDLG_TASK0", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading TASK0_INFO does not fetch TASK0, so a caller that wants both must read each
        /// property.
        /// </summary>
        public static string IDS_SHOWVAULTFILECONFLICTDLG_TASK0_INFO {
            get {
                return ResourceManager.GetString("IDS_SHOWVAULTFILECONFLICTDLG_TASK0_INFO", resourceCulture);
            }
        }
        
        public static string IDS_SHOWVAULTFILECONFLICTDLG_TASK1 {
            get {
                return ResourceManager.GetString("IDS_SHOWVAULTFILECONFLICTDLG_TASK1", resourceCulture);
            }
        }
        
        public static string IDS_SHOWVAULTFILECONFLICTDLG_TASK1_INFO {
            get {
                return ResourceManager.GetString("IDS_SHOWVAULTFILECONFLICTDLG_TASK1_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        /// The bubble link, text and tooltip are three separate entries, so any one can be changed
        /// without affecting the other two.
        /// </summary>
        public static string IDS_SYNC_CONFLICTS_BUBBLE_LINK {
            get {
                return ResourceManager.GetString("IDS_SYNC_CONFLICTS_BUBBLE_LINK", resourceCulture);
            }
        }
        
        public static string IDS_SYNC_CONFLICTS_BUBBLE_TEXT {
            get {
                return ResourceManager.GetString("IDS_SYNC_CONFLICTS_BUBBLE_TEXT", resourceCulture);
            }
        }
        
        public static string IDS_SYNC_CONFLICTS_BUBBLE_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_SYNC_CONFLICTS_BUBBLE_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        /// The header text is independent of the bubble entries above, even though they share the
        /// SYNC_CONFLICTS prefix.
        /// </summary>
        public static string IDS_SYNC_CONFLICTS_HEADER {
            get {
                return ResourceManager.GetString("IDS_SYNC_CONFLICTS_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        /// All nine TAB_ properties, covering names, grouping labels and panel text, are plain
        /// lookups; mapping them onto interface elements happens where they are read.
        /// </summary>
        public static string IDS_TAB_ISO_GROUPING {
            get {
                return ResourceManager.GetString("IDS_TAB_ISO_GROUPING", resourceCulture);
            }
        }
        
        public static string IDS_TAB_ISO_NAME {
            get {
                return ResourceManager.GetString("IDS_TAB_ISO_NAME", resourceCulture);
            }
        }
        
        public static string IDS_TAB_ISO_PANEL1_TEXT {
            get {
                return ResourceManager.GetString("IDS_TAB_ISO_PANEL1_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        /// IDS_TAB_MAIN_NAME has two grouping entries after it, one more than the ISO and ORTHO
        /// tabs each have, but every one is still a separate key.
        /// </summary>
        public static string IDS_TAB_MAIN_NAME {
            get {
                return ResourceManager.GetString("IDS_TAB_MAIN_NAME", resourceCulture);
            }
        }
        
        public static string IDS_TAB_MAIN_PIPING_GROUPING {
            get {
                return ResourceManager.GetString("IDS_TAB_MAIN_PIPING_GROUPING", resourceCulture);
            }
        }
        
        public static string IDS_TAB_MAIN_PNID_GROUPING {
            get {
                return ResourceManager.GetString("IDS_TAB_MAIN_PNID_GROUPING", resourceCulture);
            }
        }
        
        public static string IDS_TAB_ORTHO_GROUPING {
            get {
                return ResourceManager.GetString("IDS_TAB_ORTHO_GROUPING", resourceCulture);
            }
        }
        
        public static string IDS_TAB_ORTHO_NAME {
            get {
                return ResourceManager.GetString("IDS_TAB_ORTHO_NAME", resourceCulture);
            }
        }
        
        public static string IDS_TAB_ORTHO_PANEL1_TEXT {
            get {
                return ResourceManager.GetString("IDS_TAB_ORTHO_PANEL1_TEXT", resourceCulture);
            }
        }
        
        public static string IDS_TAG_FORMAT_SETUP_DLG_TITLE {
            get {
                return ResourceManager.GetString("IDS_TAG_FORMAT_SETUP_DLG_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The IDS_TASK_UNDO_CHECKOUT_ entries that follow are split by DWG, FILE and SPEC in their
        /// keys. No getter accepts a kind or an index, so a caller picks the variant by choosing
        /// which property to read.
        /// </summary>
        public static string IDS_TASK_UNDO_CHECKOUT_CONTENT1 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_CONTENT1", resourceCulture);
            }
        }
        
        /// <summary>
        /// CONTENT_FILE1 and CONTENT_FILE2 are distinct from CONTENT1 and CONTENT2 below because
        /// the extra FILE or SPEC segment makes a separate key; for example,
        /// IDS_TASK_UNDO_CHECKOUT_DWG_CONTENT1 never returns the CONTENT_FILE1 text.
        /// </summary>
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_CONTENT_FILE1 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_CONTENT_FILE1", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_CONTENT_FILE2 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_CONTENT_FILE2", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_CONTENT_SPEC1 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_CONTENT_SPEC1", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_CONTENT_SPEC2 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_CONTENT_SPEC2", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_CONTENT1 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_CONTENT1", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_CONTENT2 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_CONTENT2", resourceCulture);
            }
        }
        
        /// <summary>
        /// FIRST and SECOND entries exist for both FILE and SPEC, giving four keys here; choosing
        /// first or second is left to whoever reads them.
        /// </summary>
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_FIRST_FILE {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_FIRST_FILE", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_FIRST_SPEC {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_FIRST_SPEC", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_SECOND_FILE {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_SECOND_FILE", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_SECOND_SPEC {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_SECOND_SPEC", resourceCulture);
            }
        }
        
        /// <summary>
        /// TASK0, TASK0_INFO, TASK1, TASK1_INFO and TASK1_INFO1 form the DWG task set; INFO1 is a
        /// separate key from INFO, and this code does not append one to the other.
        /// </summary>
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_TASK0 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_TASK0", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_TASK0_INFO {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_TASK0_INFO", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_TASK1 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_TASK1", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_TASK1_INFO {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_TASK1_INFO", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_TASK1_INFO1 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_TASK1_INFO1", resourceCulture);
            }
        }
        
        /// <summary>
        /// TITLE_FILE1, TITLE_FILE2, TITLE_SPEC1 and TITLE_SPEC2 are four independent title
        /// lookups, each with its trailing digit fixed in the literal.
        /// </summary>
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_TITLE_FILE1 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_TITLE_FILE1", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_TITLE_FILE2 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_TITLE_FILE2", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_TITLE_SPEC1 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_TITLE_SPEC1", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_TITLE_SPEC2 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_TITLE_SPEC2", resourceCulture);
            }
        }
        
        /// <summary>
        /// TITLE1_CONTENT0 and TITLE2_CONTENT0 sit beside a plain TITLE2 key; each of the three
        /// reads its own entry, and TITLE2 is not derived from the other two.
        /// </summary>
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_TITLE1_CONTENT0 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_TITLE1_CONTENT0", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_TITLE2 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_TITLE2", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_DWG_TITLE2_CONTENT0 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_DWG_TITLE2_CONTENT0", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FILE variant repeats the DWG task pattern under its own keys, so editing a DWG entry
        /// leaves the FILE text unchanged.
        /// </summary>
        public static string IDS_TASK_UNDO_CHECKOUT_FILE_TASK0 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_FILE_TASK0", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_FILE_TASK0_INFO {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_FILE_TASK0_INFO", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_FILE_TASK1 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_FILE_TASK1", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_FILE_TASK1_INFO {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_FILE_TASK1_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        /// INFO1 is again a standalone entry; with both INFO and INFO1 present, a caller that wants
        /// both pieces reads two properties.
        /// </summary>
        public static string IDS_TASK_UNDO_CHECKOUT_FILE_TASK1_INFO1 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_FILE_TASK1_INFO1", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_FILE_TITLE1_CONTENT0 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_FILE_TITLE1_CONTENT0", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_FILE_TITLE2_CONTENT0 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_FILE_TITLE2_CONTENT0", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SPEC entries follow the FILE set's naming, but each property looks up its own
        /// literal, independent of the FILE and DWG text.
        /// </summary>
        public static string IDS_TASK_UNDO_CHECKOUT_SPEC_TASK0_INFO {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_SPEC_TASK0_INFO", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_SPEC_TASK1 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_SPEC_TASK1", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_SPEC_TASK1_INFO {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_SPEC_TASK1_INFO", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_SPEC_TASK1_INFO1 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_SPEC_TASK1_INFO1", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_SPEC_TITLE1_CONTENT0 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_SPEC_TITLE1_CONTENT0", resourceCulture);
            }
        }
        
        public static string IDS_TASK_UNDO_CHECKOUT_SPEC_TITLE2_CONTENT0 {
            get {
                return ResourceManager.GetString("IDS_TASK_UNDO_CHECKOUT_SPEC_TITLE2_CONTENT0", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two IDS_TOOLTIP_DWG_ entries differ only in their key suffix, and the caller decides
        /// which tooltip to show.
        /// </summary>
        public static string IDS_TOOLTIP_DWG_NOT_PIPING {
            get {
                return ResourceManager.GetString("IDS_TOOLTIP_DWG_NOT_PIPING", resourceCulture);
            }
        }
        
        public static string IDS_TOOLTIP_DWG_NOT_PNID {
            get {
                return ResourceManager.GetString("IDS_TOOLTIP_DWG_NOT_PNID", resourceCulture);
            }
        }
        
        /// <summary>
        /// The label is returned as stored, so any comparison of it with saved data would depend on
        /// the current culture's text.
        /// </summary>
        public static string IDS_UNASSIGNED {
            get {
                return ResourceManager.GetString("IDS_UNASSIGNED", resourceCulture);
            }
        }
        
        public static string IDS_UNDO_CHECKOUT_TITLE {
            get {
                return ResourceManager.GetString("IDS_UNDO_CHECKOUT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The UNDOCHECKOUTDURINGOPENDRAWING family uses TASK0, TASK0_INFO, TASK1, TASK1_INFO and
        /// TASK1_INFO1, the same suffix pattern as the undo checkout task sets, and each is a
        /// separate entry.
        /// </summary>
        public static string IDS_UNDOCHECKOUTDURINGOPENDRAWING_TASK0 {
            get {
                return ResourceManager.GetString("IDS_UNDOCHECKOUTDURINGOPENDRAWING_TASK0", resourceCulture);
            }
        }
        
        public static string IDS_UNDOCHECKOUTDURINGOPENDRAWING_TASK0_INFO {
            get {
                return ResourceManager.GetString("IDS_UNDOCHECKOUTDURINGOPENDRAWING_TASK0_INFO", resourceCulture);
            }
        }
        
        public static string IDS_UNDOCHECKOUTDURINGOPENDRAWING_TASK1 {
            get {
                return ResourceManager.GetString("IDS_UNDOCHECKOUTDURINGOPENDRAWING_TASK1", resourceCulture);
            }
        }
        
        public static string IDS_UNDOCHECKOUTDURINGOPENDRAWING_TASK1_INFO {
            get {
                return ResourceManager.GetString("IDS_UNDOCHECKOUTDURINGOPENDRAWING_TASK1_INFO", resourceCulture);
            }
        }
        
        public static string IDS_UNDOCHECKOUTDURINGOPENDRAWING_TASK1_INFO1 {
            get {
                return ResourceManager.GetString("IDS_UNDOCHECKOUTDURINGOPENDRAWING_TASK1_INFO1", resourceCulture);
            }
        }
        
        /// <summary>
        /// This catch-all message is a normal lookup and carries no detail about whatever led a
        /// caller to show it.
        /// </summary>
        public static string IDS_UNKNOWN_MSG {
            get {
                return ResourceManager.GetString("IDS_UNKNOWN_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        /// The tooltip details and title for the up-to-date and update-view states are read
        /// independently, and the getters hold no state saying which one applies.
        /// </summary>
        public static string IDS_UP_TO_DATE_TOOLTIP_DETAILS {
            get {
                return ResourceManager.GetString("IDS_UP_TO_DATE_TOOLTIP_DETAILS", resourceCulture);
            }
        }
        
        public static string IDS_UPDATE_VIEW_TOOLTIP_DETAILS {
            get {
                return ResourceManager.GetString("IDS_UPDATE_VIEW_TOOLTIP_DETAILS", resourceCulture);
            }
        }
        
        public static string IDS_UPDATE_VIEW_TOOLTIP_TITLE {
            get {
                return ResourceManager.GetString("IDS_UPDATE_VIEW_TOOLTIP_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three ALLOW_SHARED_WS_TD entries split content, main text and title; as with the
        /// other dialog families, a caller reads each one it shows.
        /// </summary>
        public static string IDS_VAULT_ALLOW_SHARED_WS_TD_CONTENT {
            get {
                return ResourceManager.GetString("IDS_VAULT_ALLOW_SHARED_WS_TD_CONTENT", resourceCulture);
            }
        }
        
        public static string IDS_VAULT_ALLOW_SHARED_WS_TD_MAIN {
            get {
                return ResourceManager.GetString("IDS_VAULT_ALLOW_SHARED_WS_TD_MAIN", resourceCulture);
            }
        }
        
        public static string IDS_VAULT_ALLOW_SHARED_WS_TD_TITLE {
            get {
                return ResourceManager.GetString("IDS_VAULT_ALLOW_SHARED_WS_TD_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// BEFORE_VALIDATE supplies main content, main instruction and title as three keys, and
        /// none depends on another, so they can be read in any order.
        /// </summary>
        public static string IDS_VAULT_BEFORE_VALIDATE_MAIN_CONTENT {
            get {
                return ResourceManager.GetString("IDS_VAULT_BEFORE_VALIDATE_MAIN_CONTENT", resourceCulture);
            }
        }
        
        public static string IDS_VAULT_BEFORE_VALIDATE_MAIN_INSTRUCTION {
            get {
                return ResourceManager.GetString("IDS_VAULT_BEFORE_VALIDATE_MAIN_INSTRUCTION", resourceCulture);
            }
        }
        
        public static string IDS_VAULT_BEFORE_VALIDATE_TITLE {
            get {
                return ResourceManager.GetString("IDS_VAULT_BEFORE_VALIDATE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The cannot-open and cannot-sync messages are separate entries, so the property a caller
        /// reads decides which failure text appears.
        /// </summary>
        public static string IDS_VAULT_CANNOT_OPEN_DRAWING {
            get {
                return ResourceManager.GetString("IDS_VAULT_CANNOT_OPEN_DRAWING", resourceCulture);
            }
        }
        
        public static string IDS_VAULT_CANNOT_SYNC_DRAWING {
            get {
                return ResourceManager.GetString("IDS_VAULT_CANNOT_SYNC_DRAWING", resourceCulture);
            }
        }
        
        public static string IDS_VAULT_CHECKIN_ALL_TITLE {
            get {
                return ResourceManager.GetString("IDS_VAULT_CHECKIN_ALL_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The single and MULTIPLE forms are two keys, and this getter takes no count, so choosing
        /// between them by item count or any other rule is left to the caller.
        /// </summary>
        public static string IDS_VAULT_CHECKIN_IN_PROGRESS {
            get {
                return ResourceManager.GetString("IDS_VAULT_CHECKIN_IN_PROGRESS", resourceCulture);
            }
        }
        
        public static string IDS_VAULT_CHECKIN_IN_PROGRESS_MULTIPLE {
            get {
                return ResourceManager.GetString("IDS_VAULT_CHECKIN_IN_PROGRESS_MULTIPLE", resourceCulture);
            }
        }
        
        public static string IDS_VAULT_CHECKIN_TITLE {
            get {
                return ResourceManager.GetString("IDS_VAULT_CHECKIN_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_VAULT_CHECKOUT_TITLE {
            get {
                return ResourceManager.GetString("IDS_VAULT_CHECKOUT_TITLE", resourceCulture);
            }
        }
        
        public static string IDS_VAULT_COLLABORATION {
            get {
                return ResourceManager.GetString("IDS_VAULT_COLLABORATION", resourceCulture);
            }
        }
        
        /// <summary>
        /// This returns localized text, so a caller that uses it as a folder name gets a name that
        /// differs with resourceCulture.
        /// </summary>
        public static string IDS_VAULT_DEFAULT_FOLDER {
            get {
                return ResourceManager.GetString("IDS_VAULT_DEFAULT_FOLDER", resourceCulture);
            }
        }
        
        public static string IDS_VAULT_DEFAULT_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_VAULT_DEFAULT_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SECONDARY tooltip is a separate key from the primary one above, and each read
        /// returns only its own entry.
        /// </summary>
        public static string IDS_VAULT_DELETED_BY_SERVER_TOOLTIP {
            get {
                return ResourceManager.GetString("IDS_VAULT_DELETED_BY_SERVER_TOOLTIP", resourceCulture);
            }
        }
        
        public static string IDS_VAULT_DELETED_BY_SERVER_TOOLTIP_SECONDARY {
            get {
                return ResourceManager.GetString("IDS_VAULT_DELETED_BY_SERVER_TOOLTIP_SECONDARY", resourceCulture);
            }
        }
        
        public static string IDS_VAULT_DELETED_VAULT {
            get {
                return ResourceManager.GetString("IDS_VAULT_DELETED_VAULT", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter here, this one returns the GetString result directly, with no caching,
        /// fallback or formatting applied.
        /// </summary>
        public static string IDS_VAULT_ERR_PRJ_OUT_OF_SYNC_CAPTION {
            get {
                return ResourceManager.GetString("IDS_VAULT_ERR_PRJ_OUT_OF_SYNC_CAPTION", resourceCulture);
            }
        }
    }
}
