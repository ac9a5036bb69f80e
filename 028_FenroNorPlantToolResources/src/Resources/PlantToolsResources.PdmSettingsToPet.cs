/*
 * Exposes part of the strongly typed resource accessors of the partial PlantToolsResources class.
 * Each static property passes its own fixed key, together with the shared resourceCulture field,
 * to the shared ResourceManager and returns the result without caching it or keeping any state.
 * Strings come from GetString; byte arrays and System.Drawing.Bitmap values come from GetObject
 * followed by a direct cast. Most tool groups have Description, HelpSource, HelpTopic and Name
 * strings plus four bitmaps with 16, 16Dark, 32 and 32Dark suffixes, and callers choose among
 * them. Properties can be read in any order, and each read makes a new call to ResourceManager.
 */
namespace FenroNor.PlantToolResources.Resources
{
    public partial class PlantToolsResources {
        
        /// <summary>
        /// Returns the localized tooltip text, or null when no culture in the fallback chain holds
        /// this key. ResourceManager.GetString throws InvalidOperationException only if the value
        /// stored under the key is not a string. It throws MissingManifestResourceException only if
        /// no resource set can be found at all.
        /// </summary>
        public static string PDMSettingsForm_openAssignTagOnNPOCreationChkBox_ToolTip {
            get {
                // resourceCulture is read on every call, so changing that shared field redirects
                // every accessor here at once. When it is null, ResourceManager uses the current
                // thread's CurrentUICulture, then falls back through parent cultures to the
                // neutral resources.
                return ResourceManager.GetString("PDMSettingsForm_openAssignTagOnNPOCreationChkBox_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// The quoted key, not the property name, decides which entry is found. Renaming the
        /// property leaves the lookup untouched. Editing the literal needs a matching entry in the
        /// resource file, or the getter starts returning null.
        /// </summary>
        public static string PDMSettingsForm_Page_HelpSource {
            get {
                return ResourceManager.GetString("PDMSettingsForm_Page_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// No value is cached in the property, so two reads separated by a change of
        /// resourceCulture, or of the thread's UI culture, can return different text.
        /// </summary>
        public static string PDMSettingsForm_purgeLocalDataCacheBox_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_purgeLocalDataCacheBox_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lookups are case-sensitive unless ResourceManager.IgnoreCase is set, so this long key
        /// has to match the resource entry character for character. A one-letter difference yields
        /// null, not an exception.
        /// </summary>
        public static string PDMSettingsForm_reloadOtherUsersDataCachesForTagConflictsChkBox_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_reloadOtherUsersDataCachesForTagConflictsChkBox_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Nothing is resolved at type initialization, so a missing or mistyped key shows up only
        /// when this getter is first read.
        /// </summary>
        public static string PDMSettingsForm_restrictValToSelListLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_restrictValToSelListLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter only fetches display text. It neither reads nor changes any setting, and the
        /// option the tooltip describes is not acted on here.
        /// </summary>
        public static string PDMSettingsForm_runSqlScriptsChkBox_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_runSqlScriptsChkBox_ToolTip", resourceCulture);
            }
        }
        
        public static string PDMSettingsForm_selListAutoCompleteLbl_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_selListAutoCompleteLbl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two ProjectLoad tooltip accessors differ only in their key literal. Adding another
        /// tooltip means repeating this GetString pattern with a key that also exists in the
        /// resource file.
        /// </summary>
        public static string PDMSettingsForm_updateCalculationsOnProjectLoadChkBox_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_updateCalculationsOnProjectLoadChkBox_ToolTip", resourceCulture);
            }
        }
        
        public static string PDMSettingsForm_updateLinkConfigurationsOnProjectLoadChkBox_ToolTip {
            get {
                return ResourceManager.GetString("PDMSettingsForm_updateLinkConfigurationsOnProjectLoadChkBox_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// HelpSource values are returned verbatim. This class neither validates them nor combines
        /// them with any path or base address, so their format is whatever the resource entry
        /// stores.
        /// </summary>
        public static string PDMUpdateTags_HelpSource {
            get {
                return ResourceManager.GetString("PDMUpdateTags_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// Every key shares one flat namespace in the resource file regardless of its prefix, so
        /// two accessors given the same literal would return the same value.
        /// </summary>
        public static string PendingPIDsText {
            get {
                return ResourceManager.GetString("PendingPIDsText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Binary entries go through GetObject and a cast, because GetString accepts only string
        /// values and would throw InvalidOperationException for a byte array.
        /// </summary>
        public static byte[] PET_BoltCalculation {
            get {
                // GetObject returns the entry untyped, or null when the key is missing from every
                // culture searched. The result is held in obj only so the next line can cast it.
                object obj = ResourceManager.GetObject("PET_BoltCalculation", resourceCulture);
                // This is an explicit cast rather than the as operator. A null obj becomes a null
                // array without error, but an entry stored as any other type raises
                // InvalidCastException here.
                return ((byte[])(obj));
            }
        }
        
        public static byte[] PET_Features {
            get {
                // The array's contents are opaque to this class, which never parses, measures or
                // checks them, so whatever bytes the resource holds reach the caller unchanged.
                object obj = ResourceManager.GetObject("PET_Features", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] PET_OffPageManager {
            get {
                // PET_OffPageManager exists both as this byte array and as the separate
                // _HelpSource string below. The two lookups share only a naming prefix and succeed
                // or fail independently.
                object obj = ResourceManager.GetObject("PET_OffPageManager", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static string PET_OffPageManager_HelpSource {
            get {
                return ResourceManager.GetString("PET_OffPageManager_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// Opens the PETAssemblies group of four strings followed by four bitmaps. Each member is
        /// an independent lookup, so a culture that localizes only some of them still resolves the
        /// rest from its fallback chain.
        /// </summary>
        public static string PETAssemblies_Description {
            get {
                return ResourceManager.GetString("PETAssemblies_Description", resourceCulture);
            }
        }
        
        public static string PETAssemblies_HelpSource {
            get {
                return ResourceManager.GetString("PETAssemblies_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// HelpTopic and HelpSource are separate keys. A caller needing both reads two properties,
        /// and either one may be null on its own.
        /// </summary>
        public static string PETAssemblies_HelpTopic {
            get {
                return ResourceManager.GetString("PETAssemblies_HelpTopic", resourceCulture);
            }
        }
        
        /// <summary>
        /// Name is a plain localized string. Nothing here keeps it unique across groups; it is
        /// whatever the resource file stores under this key.
        /// </summary>
        public static string PETAssemblies_Name {
            get {
                return ResourceManager.GetString("PETAssemblies_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETAssemblies16 {
            // When the key is missing, GetObject yields null and the cast passes that through, so
            // assigning this property to an image slot leaves the slot empty instead of failing.
            get {
                object obj = ResourceManager.GetObject("PETAssemblies16", resourceCulture);
                // The cast requires a System.Drawing.Bitmap. An entry stored as another type, such
                // as an Icon, fails here with InvalidCastException.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETAssemblies16Dark {
            // The Dark entry has its own key and its own fallback chain. Nothing in this getter
            // chooses between it and PETAssemblies16, so picking a theme variant is left to the
            // caller.
            get {
                object obj = ResourceManager.GetObject("PETAssemblies16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETAssemblies32 {
            // The 16 and 32 entries are distinct resources and no scaling happens here, so the
            // caller gets exactly the image stored under the requested key.
            get {
                object obj = ResourceManager.GetObject("PETAssemblies32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETAssemblies32Dark {
            get {
                // GetObject runs on every read, so code that fetches this bitmap repeatedly
                // performs a lookup each time. A caller wanting to reuse one instance has to store
                // the result itself.
                object obj = ResourceManager.GetObject("PETAssemblies32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The PETAssembliesAudit group follows the same four-string, four-bitmap layout as
        /// PETAssemblies. The two groups share no keys, so localizing one leaves the other
        /// unaffected.
        /// </summary>
        public static string PETAssembliesAudit_Description {
            get {
                return ResourceManager.GetString("PETAssembliesAudit_Description", resourceCulture);
            }
        }
        
        public static string PETAssembliesAudit_HelpSource {
            get {
                return ResourceManager.GetString("PETAssembliesAudit_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// A missing HelpTopic returns null instead of falling back to
        /// PETAssembliesAudit_HelpSource or any other key. Each accessor is tied to exactly one
        /// literal.
        /// </summary>
        public static string PETAssembliesAudit_HelpTopic {
            get {
                return ResourceManager.GetString("PETAssembliesAudit_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETAssembliesAudit_Name {
            get {
                return ResourceManager.GetString("PETAssembliesAudit_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETAssembliesAudit16 {
            get {
                object obj = ResourceManager.GetObject("PETAssembliesAudit16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETAssembliesAudit16Dark {
            get {
                // obj is a local, so concurrent reads on different threads share no state inside
                // this getter beyond ResourceManager and resourceCulture.
                object obj = ResourceManager.GetObject("PETAssembliesAudit16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETAssembliesAudit32 {
            get {
                object obj = ResourceManager.GetObject("PETAssembliesAudit32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETAssembliesAudit32Dark {
            get {
                object obj = ResourceManager.GetObject("PETAssembliesAudit32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Editor_HelpSource sits beside PETCalculations_HelpSource as a separate entry, so the two
        /// can hold different values and be localized separately.
        /// </summary>
        public static string PETCalculations_Editor_HelpSource {
            get {
                return ResourceManager.GetString("PETCalculations_Editor_HelpSource", resourceCulture);
            }
        }
        
        public static string PETCalculations_HelpSource {
            get {
                return ResourceManager.GetString("PETCalculations_HelpSource", resourceCulture);
            }
        }
        
        public static string PETCalculations_HelpTopic {
            get {
                return ResourceManager.GetString("PETCalculations_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETCalculations_Name {
            get {
                return ResourceManager.GetString("PETCalculations_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETCalculations16 {
            get {
                // None of the four PETCalculations bitmap properties takes a parameter, so a
                // run-time choice of size or theme has to be made by selecting among these
                // properties.
                object obj = ResourceManager.GetObject("PETCalculations16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETCalculations16Dark {
            get {
                object obj = ResourceManager.GetObject("PETCalculations16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETCalculations32 {
            get {
                object obj = ResourceManager.GetObject("PETCalculations32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETCalculations32Dark {
            get {
                object obj = ResourceManager.GetObject("PETCalculations32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The extra "Form" segment makes PETCalculationsForm_HelpSource an entry of its own,
        /// distinct from PETCalculations_HelpSource above.
        /// </summary>
        public static string PETCalculationsForm_HelpSource {
            get {
                return ResourceManager.GetString("PETCalculationsForm_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// Details and Info under PETCategorySettings_CheckedOut are fetched separately, so code
        /// that combines them must handle either being null independently.
        /// </summary>
        public static string PETCategorySettings_CheckedOut_Details {
            get {
                return ResourceManager.GetString("PETCategorySettings_CheckedOut_Details", resourceCulture);
            }
        }
        
        public static string PETCategorySettings_CheckedOut_Info {
            get {
                return ResourceManager.GetString("PETCategorySettings_CheckedOut_Info", resourceCulture);
            }
        }
        
        public static string PETCategorySettings_HelpSource {
            get {
                return ResourceManager.GetString("PETCategorySettings_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// PETCheckNozzles opens another full group. Its Description, HelpSource, HelpTopic and
        /// Name are independent GetString calls built from the group prefix plus a fixed suffix.
        /// </summary>
        public static string PETCheckNozzles_Description {
            get {
                return ResourceManager.GetString("PETCheckNozzles_Description", resourceCulture);
            }
        }
        
        public static string PETCheckNozzles_HelpSource {
            get {
                return ResourceManager.GetString("PETCheckNozzles_HelpSource", resourceCulture);
            }
        }
        
        public static string PETCheckNozzles_HelpTopic {
            get {
                return ResourceManager.GetString("PETCheckNozzles_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETCheckNozzles_Name {
            get {
                return ResourceManager.GetString("PETCheckNozzles_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETCheckNozzles16 {
            // A missing PETCheckNozzles16 entry returns null here. A caller that dereferences the
            // bitmap, for example to read its Width, would then throw NullReferenceException, so
            // the null check belongs on the caller's side.
            get {
                object obj = ResourceManager.GetObject("PETCheckNozzles16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETCheckNozzles16Dark {
            get {
                object obj = ResourceManager.GetObject("PETCheckNozzles16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETCheckNozzles32 {
            get {
                object obj = ResourceManager.GetObject("PETCheckNozzles32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETCheckNozzles32Dark {
            get {
                object obj = ResourceManager.GetObject("PETCheckNozzles32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The form-level HelpSource is a key separate from PETCheckNozzles_HelpSource, in the same
        /// way as the Calculations form entry.
        /// </summary>
        public static string PETCheckNozzlesForm_HelpSource {
            get {
                return ResourceManager.GetString("PETCheckNozzlesForm_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ClashDetection group adds a Title string beyond the usual four, each still read
        /// independently.
        /// </summary>
        public static string PETClashDetection_Description {
            get {
                return ResourceManager.GetString("PETClashDetection_Description", resourceCulture);
            }
        }
        
        public static string PETClashDetection_HelpSource {
            get {
                return ResourceManager.GetString("PETClashDetection_HelpSource", resourceCulture);
            }
        }
        
        public static string PETClashDetection_HelpTopic {
            get {
                return ResourceManager.GetString("PETClashDetection_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETClashDetection_Name {
            get {
                return ResourceManager.GetString("PETClashDetection_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title is fetched on its own and may be localized separately from PETClashDetection_Name,
        /// so the two can differ in a given culture.
        /// </summary>
        public static string PETClashDetection_Title {
            get {
                return ResourceManager.GetString("PETClashDetection_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETClashDetection16 {
            get {
                // An entry of the wrong type under this key fails only on the first read of this
                // specific property, not when the class is first used.
                object obj = ResourceManager.GetObject("PETClashDetection16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETClashDetection16Dark {
            get {
                object obj = ResourceManager.GetObject("PETClashDetection16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETClashDetection32 {
            get {
                object obj = ResourceManager.GetObject("PETClashDetection32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETClashDetection32Dark {
            get {
                object obj = ResourceManager.GetObject("PETClashDetection32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The PETCoordinates group repeats the full layout. Adding or removing a member means
        /// touching both this accessor list and the resource file, because neither is generated
        /// from the other at run time.
        /// </summary>
        public static string PETCoordinates_Description {
            get {
                return ResourceManager.GetString("PETCoordinates_Description", resourceCulture);
            }
        }
        
        public static string PETCoordinates_HelpSource {
            get {
                return ResourceManager.GetString("PETCoordinates_HelpSource", resourceCulture);
            }
        }
        
        public static string PETCoordinates_HelpTopic {
            get {
                return ResourceManager.GetString("PETCoordinates_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETCoordinates_Name {
            get {
                return ResourceManager.GetString("PETCoordinates_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETCoordinates16 {
            get {
                object obj = ResourceManager.GetObject("PETCoordinates16", resourceCulture);
                // The result is returned as the exact object handed back by ResourceManager, and
                // this class never disposes it.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETCoordinates16Dark {
            get {
                object obj = ResourceManager.GetObject("PETCoordinates16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETCoordinates32 {
            get {
                object obj = ResourceManager.GetObject("PETCoordinates32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETCoordinates32Dark {
            get {
                object obj = ResourceManager.GetObject("PETCoordinates32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// A lone HelpSource for a dialog, with no Name or bitmaps next to it. It is read the same
        /// way as the group HelpSource strings.
        /// </summary>
        public static string PETCreateRevisionDialog_HelpSource {
            get {
                return ResourceManager.GetString("PETCreateRevisionDialog_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// DWGExport forms its own group, and its Description string is independent of the bitmap
        /// accessors that follow.
        /// </summary>
        public static string PETDWGExport_Description {
            get {
                return ResourceManager.GetString("PETDWGExport_Description", resourceCulture);
            }
        }
        
        public static string PETDWGExport_HelpSource {
            get {
                return ResourceManager.GetString("PETDWGExport_HelpSource", resourceCulture);
            }
        }
        
        public static string PETDWGExport_HelpTopic {
            get {
                return ResourceManager.GetString("PETDWGExport_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETDWGExport_Name {
            get {
                return ResourceManager.GetString("PETDWGExport_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETDWGExport16 {
            get {
                // If resourceCulture names a culture whose satellite lacks this bitmap,
                // ResourceManager serves the neutral image instead of returning null. Null appears
                // only when no level holds the key.
                object obj = ResourceManager.GetObject("PETDWGExport16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETDWGExport16Dark {
            get {
                object obj = ResourceManager.GetObject("PETDWGExport16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETDWGExport32 {
            get {
                object obj = ResourceManager.GetObject("PETDWGExport32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETDWGExport32Dark {
            get {
                object obj = ResourceManager.GetObject("PETDWGExport32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The naming dialog's HelpSource stands apart from the PETDWGExport group, even though
        /// both share the DWG prefix in their keys.
        /// </summary>
        public static string PETDWGNamingDialog_HelpSource {
            get {
                return ResourceManager.GetString("PETDWGNamingDialog_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// EditCalculations is a group separate from PETCalculations. Similar prefixes do not share
        /// entries, so each group needs its own resource values.
        /// </summary>
        public static string PETEditCalculations_Description {
            get {
                return ResourceManager.GetString("PETEditCalculations_Description", resourceCulture);
            }
        }
        
        public static string PETEditCalculations_HelpSource {
            get {
                return ResourceManager.GetString("PETEditCalculations_HelpSource", resourceCulture);
            }
        }
        
        public static string PETEditCalculations_HelpTopic {
            get {
                return ResourceManager.GetString("PETEditCalculations_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETEditCalculations_Name {
            get {
                return ResourceManager.GetString("PETEditCalculations_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETEditCalculations16 {
            get {
                object obj = ResourceManager.GetObject("PETEditCalculations16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETEditCalculations16Dark {
            get {
                // The Dark lookup uses the same culture as every other accessor. A caller
                // switching themes does not need to change resourceCulture, only which property it
                // reads.
                object obj = ResourceManager.GetObject("PETEditCalculations16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETEditCalculations32 {
            get {
                object obj = ResourceManager.GetObject("PETEditCalculations32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETEditCalculations32Dark {
            get {
                object obj = ResourceManager.GetObject("PETEditCalculations32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETExistingTags16 {
            // ExistingTags has a single 16 accessor here, with no Dark or 32 counterpart beside
            // it.
            get {
                object obj = ResourceManager.GetObject("PETExistingTags16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// A form-level HelpSource with no group around it, returned as stored and possibly null.
        /// </summary>
        public static string PETFromToUpdateForm_HelpSource {
            get {
                return ResourceManager.GetString("PETFromToUpdateForm_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// ImportExport is another four-string, four-bitmap group. Each bitmap getter hands over
        /// the returned object without keeping a reference, so the caller decides how long the
        /// image lives.
        /// </summary>
        public static string PETImportExport_Description {
            get {
                return ResourceManager.GetString("PETImportExport_Description", resourceCulture);
            }
        }
        
        public static string PETImportExport_HelpSource {
            get {
                return ResourceManager.GetString("PETImportExport_HelpSource", resourceCulture);
            }
        }
        
        public static string PETImportExport_HelpTopic {
            get {
                return ResourceManager.GetString("PETImportExport_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETImportExport_Name {
            get {
                return ResourceManager.GetString("PETImportExport_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETImportExport16 {
            get {
                object obj = ResourceManager.GetObject("PETImportExport16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETImportExport16Dark {
            get {
                object obj = ResourceManager.GetObject("PETImportExport16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETImportExport32 {
            get {
                object obj = ResourceManager.GetObject("PETImportExport32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETImportExport32Dark {
            get {
                object obj = ResourceManager.GetObject("PETImportExport32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The wizard's HelpSource follows the single-string pattern: one GetString call, and null
        /// when the key is absent.
        /// </summary>
        public static string PETLegendConfigWizard_HelpSource {
            get {
                return ResourceManager.GetString("PETLegendConfigWizard_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// ListSettings, ListSettingsCreate and ListSettingsUpdate are three parallel groups with
        /// identical suffix sets. A change to one group's keys does not carry over to the others.
        /// </summary>
        public static string PETListSettings_Description {
            get {
                return ResourceManager.GetString("PETListSettings_Description", resourceCulture);
            }
        }
        
        public static string PETListSettings_HelpSource {
            get {
                return ResourceManager.GetString("PETListSettings_HelpSource", resourceCulture);
            }
        }
        
        public static string PETListSettings_HelpTopic {
            get {
                return ResourceManager.GetString("PETListSettings_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETListSettings_Name {
            get {
                return ResourceManager.GetString("PETListSettings_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETListSettings16 {
            get {
                // The 16 suffix is part of the literal key. Changing it here without renaming the
                // resource entry turns this property's result into null.
                object obj = ResourceManager.GetObject("PETListSettings16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETListSettings16Dark {
            get {
                object obj = ResourceManager.GetObject("PETListSettings16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETListSettings32 {
            get {
                object obj = ResourceManager.GetObject("PETListSettings32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETListSettings32Dark {
            get {
                object obj = ResourceManager.GetObject("PETListSettings32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// ListSettingsCreate keeps its own Description, HelpSource, HelpTopic and Name entries,
        /// which are not derived from the ListSettings ones.
        /// </summary>
        public static string PETListSettingsCreate_Description {
            get {
                return ResourceManager.GetString("PETListSettingsCreate_Description", resourceCulture);
            }
        }
        
        public static string PETListSettingsCreate_HelpSource {
            get {
                return ResourceManager.GetString("PETListSettingsCreate_HelpSource", resourceCulture);
            }
        }
        
        public static string PETListSettingsCreate_HelpTopic {
            get {
                return ResourceManager.GetString("PETListSettingsCreate_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETListSettingsCreate_Name {
            get {
                return ResourceManager.GetString("PETListSettingsCreate_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETListSettingsCreate16 {
            get {
                object obj = ResourceManager.GetObject("PETListSettingsCreate16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETListSettingsCreate16Dark {
            get {
                object obj = ResourceManager.GetObject("PETListSettingsCreate16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETListSettingsCreate32 {
            get {
                object obj = ResourceManager.GetObject("PETListSettingsCreate32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETListSettingsCreate32Dark {
            get {
                object obj = ResourceManager.GetObject("PETListSettingsCreate32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// ListSettingsUpdate mirrors ListSettingsCreate key for key, apart from the Update segment
        /// in each literal.
        /// </summary>
        public static string PETListSettingsUpdate_Description {
            get {
                return ResourceManager.GetString("PETListSettingsUpdate_Description", resourceCulture);
            }
        }
        
        public static string PETListSettingsUpdate_HelpSource {
            get {
                return ResourceManager.GetString("PETListSettingsUpdate_HelpSource", resourceCulture);
            }
        }
        
        public static string PETListSettingsUpdate_HelpTopic {
            get {
                return ResourceManager.GetString("PETListSettingsUpdate_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETListSettingsUpdate_Name {
            get {
                return ResourceManager.GetString("PETListSettingsUpdate_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETListSettingsUpdate16 {
            get {
                object obj = ResourceManager.GetObject("PETListSettingsUpdate16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETListSettingsUpdate16Dark {
            get {
                object obj = ResourceManager.GetObject("PETListSettingsUpdate16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETListSettingsUpdate32 {
            get {
                // Reading the 32 variant does not touch the 16 entry, so a project that supplies
                // only one size still resolves the other to null rather than to a substitute.
                object obj = ResourceManager.GetObject("PETListSettingsUpdate32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETListSettingsUpdate32Dark {
            get {
                object obj = ResourceManager.GetObject("PETListSettingsUpdate32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// A single dialog HelpSource string. The same GetString rules apply: null on a missing
        /// key, and an exception only for a value that is not a string.
        /// </summary>
        public static string PETLongTextEditorDlg_HelpSource {
            get {
                return ResourceManager.GetString("PETLongTextEditorDlg_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// The property name and the key literal are spelled identically. Changing the key text
        /// alone makes the getter return null unless the resource entry is renamed too.
        /// </summary>
        public static string PETMenuPlantClashDedection_Name {
            get {
                return ResourceManager.GetString("PETMenuPlantClashDedection_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numbered suffixes are part of the keys, and each of the four Express Tools names is
        /// looked up by its own property with no indexed access. Adding a fifth needs a new
        /// property and a new resource entry.
        /// </summary>
        public static string PETMenuPlantExpressTools1_Name {
            get {
                return ResourceManager.GetString("PETMenuPlantExpressTools1_Name", resourceCulture);
            }
        }
        
        public static string PETMenuPlantExpressTools2_Name {
            get {
                return ResourceManager.GetString("PETMenuPlantExpressTools2_Name", resourceCulture);
            }
        }
        
        public static string PETMenuPlantExpressTools3_Name {
            get {
                return ResourceManager.GetString("PETMenuPlantExpressTools3_Name", resourceCulture);
            }
        }
        
        public static string PETMenuPlantExpressTools4_Name {
            get {
                return ResourceManager.GetString("PETMenuPlantExpressTools4_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// Besides its bitmaps, the ObjectRenumbering group has Description, HelpSource and Name
        /// here, with no HelpTopic key next to them.
        /// </summary>
        public static string PETObjectRenumbering_Description {
            get {
                return ResourceManager.GetString("PETObjectRenumbering_Description", resourceCulture);
            }
        }
        
        public static string PETObjectRenumbering_HelpSource {
            get {
                return ResourceManager.GetString("PETObjectRenumbering_HelpSource", resourceCulture);
            }
        }
        
        public static string PETObjectRenumbering_Name {
            get {
                return ResourceManager.GetString("PETObjectRenumbering_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETObjectRenumbering16 {
            get {
                object obj = ResourceManager.GetObject("PETObjectRenumbering16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETObjectRenumbering16Dark {
            get {
                object obj = ResourceManager.GetObject("PETObjectRenumbering16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETObjectRenumbering32 {
            get {
                object obj = ResourceManager.GetObject("PETObjectRenumbering32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETObjectRenumbering32Dark {
            get {
                object obj = ResourceManager.GetObject("PETObjectRenumbering32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// OPCManager returns to the full four-string layout, each member keyed by the group prefix
        /// plus a fixed suffix.
        /// </summary>
        public static string PETOPCManager_Description {
            get {
                return ResourceManager.GetString("PETOPCManager_Description", resourceCulture);
            }
        }
        
        public static string PETOPCManager_HelpSource {
            get {
                return ResourceManager.GetString("PETOPCManager_HelpSource", resourceCulture);
            }
        }
        
        public static string PETOPCManager_HelpTopic {
            get {
                return ResourceManager.GetString("PETOPCManager_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETOPCManager_Name {
            get {
                return ResourceManager.GetString("PETOPCManager_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETOPCManager16 {
            get {
                // The cast runs even when obj is null, which is legal for a reference type. Only a
                // non-null object of the wrong type can make this line throw.
                object obj = ResourceManager.GetObject("PETOPCManager16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETOPCManager16Dark {
            get {
                object obj = ResourceManager.GetObject("PETOPCManager16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETOPCManager32 {
            get {
                object obj = ResourceManager.GetObject("PETOPCManager32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETOPCManager32Dark {
            get {
                object obj = ResourceManager.GetObject("PETOPCManager32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// PlantProjectSetup follows the same group layout. Its strings and bitmaps resolve
        /// independently, so one missing entry does not affect the rest.
        /// </summary>
        public static string PETPlantProjectSetup_Description {
            get {
                return ResourceManager.GetString("PETPlantProjectSetup_Description", resourceCulture);
            }
        }
        
        public static string PETPlantProjectSetup_HelpSource {
            get {
                return ResourceManager.GetString("PETPlantProjectSetup_HelpSource", resourceCulture);
            }
        }
        
        public static string PETPlantProjectSetup_HelpTopic {
            get {
                return ResourceManager.GetString("PETPlantProjectSetup_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETPlantProjectSetup_Name {
            get {
                return ResourceManager.GetString("PETPlantProjectSetup_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETPlantProjectSetup16 {
            get {
                object obj = ResourceManager.GetObject("PETPlantProjectSetup16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETPlantProjectSetup16Dark {
            get {
                object obj = ResourceManager.GetObject("PETPlantProjectSetup16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETPlantProjectSetup32 {
            get {
                // Whether this bitmap is found depends only on the key and the culture passed in.
                // The getter takes no size or theme argument and applies no transformation.
                object obj = ResourceManager.GetObject("PETPlantProjectSetup32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETPlantProjectSetup32Dark {
            get {
                object obj = ResourceManager.GetObject("PETPlantProjectSetup32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// ProjectManager repeats the full group of strings and images, each member tied to exactly
        /// one literal key.
        /// </summary>
        public static string PETProjectManager_Description {
            get {
                return ResourceManager.GetString("PETProjectManager_Description", resourceCulture);
            }
        }
        
        public static string PETProjectManager_HelpSource {
            get {
                return ResourceManager.GetString("PETProjectManager_HelpSource", resourceCulture);
            }
        }
        
        public static string PETProjectManager_HelpTopic {
            get {
                return ResourceManager.GetString("PETProjectManager_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETProjectManager_Name {
            get {
                return ResourceManager.GetString("PETProjectManager_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETProjectManager16 {
            get {
                object obj = ResourceManager.GetObject("PETProjectManager16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETProjectManager16Dark {
            get {
                // A thread whose CurrentUICulture differs from another's can get a different
                // localized image from the same property, but only while resourceCulture is null.
                object obj = ResourceManager.GetObject("PETProjectManager16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETProjectManager32 {
            get {
                object obj = ResourceManager.GetObject("PETProjectManager32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETProjectManager32Dark {
            get {
                object obj = ResourceManager.GetObject("PETProjectManager32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The PropertiesPalette group's four bitmap entries are four separate lookups, so reading
        /// all of them performs four GetObject calls.
        /// </summary>
        public static string PETPropertiesPalette_Description {
            get {
                return ResourceManager.GetString("PETPropertiesPalette_Description", resourceCulture);
            }
        }
        
        public static string PETPropertiesPalette_HelpSource {
            get {
                return ResourceManager.GetString("PETPropertiesPalette_HelpSource", resourceCulture);
            }
        }
        
        public static string PETPropertiesPalette_HelpTopic {
            get {
                return ResourceManager.GetString("PETPropertiesPalette_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETPropertiesPalette_Name {
            get {
                return ResourceManager.GetString("PETPropertiesPalette_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETPropertiesPalette16 {
            get {
                object obj = ResourceManager.GetObject("PETPropertiesPalette16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETPropertiesPalette16Dark {
            get {
                object obj = ResourceManager.GetObject("PETPropertiesPalette16Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETPropertiesPalette32 {
            get {
                object obj = ResourceManager.GetObject("PETPropertiesPalette32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETPropertiesPalette32Dark {
            get {
                object obj = ResourceManager.GetObject("PETPropertiesPalette32Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// RenameCopyProject has its own Description, HelpSource, HelpTopic and Name, which are not
        /// shared with the ProjectManager entries above.
        /// </summary>
        public static string PETRenameCopyProject_Description {
            get {
                return ResourceManager.GetString("PETRenameCopyProject_Description", resourceCulture);
            }
        }
        
        public static string PETRenameCopyProject_HelpSource {
            get {
                return ResourceManager.GetString("PETRenameCopyProject_HelpSource", resourceCulture);
            }
        }
        
        public static string PETRenameCopyProject_HelpTopic {
            get {
                return ResourceManager.GetString("PETRenameCopyProject_HelpTopic", resourceCulture);
            }
        }
        
        public static string PETRenameCopyProject_Name {
            get {
                return ResourceManager.GetString("PETRenameCopyProject_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETRenameCopyProject16 {
            get {
                object obj = ResourceManager.GetObject("PETRenameCopyProject16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PETRenameCopyProject16Dark {
            // This accessor shares resourceCulture with every getter above, so a culture switch
            // applies to this Dark bitmap as well.
            get {
                object obj = ResourceManager.GetObject("PETRenameCopyProject16Dark", resourceCulture);
                // A null return here means neither the selected culture nor any of its fallbacks
                // holds this key. A non-Bitmap entry throws InvalidCastException on this cast
                // instead.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
