namespace FenroNor.PlantToolResources.Resources {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Von der StronglyTypedResourceBuilder-Klasse
    // über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die RESX-Datei und führen Sie dann ResGen
    // erneut mit der Option /str aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class PlantToolsResources {

        public static global::System.Drawing.Bitmap PETRenameCopyProject32 {
            get {
                object obj = ResourceManager.GetObject("PETRenameCopyProject32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETRenameCopyProject32Dark {
            get {
                object obj = ResourceManager.GetObject("PETRenameCopyProject32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Admin ähnelt.
        /// </summary>
        public static string PETRibbonPanelAdmin {
            get {
                return ResourceManager.GetString("PETRibbonPanelAdmin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CAD ähnelt.
        /// </summary>
        public static string PETRibbonPanelCAD {
            get {
                return ResourceManager.GetString("PETRibbonPanelCAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Settings ähnelt.
        /// </summary>
        public static string PETRibbonPanelSettings {
            get {
                return ResourceManager.GetString("PETRibbonPanelSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update ähnelt.
        /// </summary>
        public static string PETRibbonPanelUpdate {
            get {
                return ResourceManager.GetString("PETRibbonPanelUpdate", resourceCulture);
            }
        }
        
        public static string PETRuleBasedBlockInsertion_HelpSource {
            get {
                return ResourceManager.GetString("PETRuleBasedBlockInsertion_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please enter check-in notes! ähnelt.
        /// </summary>
        public static string PETSelectCheckIn_Editor_CheckInNotes {
            get {
                return ResourceManager.GetString("PETSelectCheckIn_Editor_CheckInNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete project files, which are currently not checked out ähnelt.
        /// </summary>
        public static string PETSelectCheckIn_Editor_CleanupCachedFiles {
            get {
                return ResourceManager.GetString("PETSelectCheckIn_Editor_CleanupCachedFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filesize ähnelt.
        /// </summary>
        public static string PETSelectCheckIn_Editor_Column_FileSize {
            get {
                return ResourceManager.GetString("PETSelectCheckIn_Editor_Column_FileSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string PETSelectCheckIn_Editor_Column_Name {
            get {
                return ResourceManager.GetString("PETSelectCheckIn_Editor_Column_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Path ähnelt.
        /// </summary>
        public static string PETSelectCheckIn_Editor_Column_Path {
            get {
                return ResourceManager.GetString("PETSelectCheckIn_Editor_Column_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Check-in multiple project files with the same notes ähnelt.
        /// </summary>
        public static string PETSelectCheckIn_Editor_Description {
            get {
                return ResourceManager.GetString("PETSelectCheckIn_Editor_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Check-in selected ähnelt.
        /// </summary>
        public static string PETSelectCheckIn_Editor_Header {
            get {
                return ResourceManager.GetString("PETSelectCheckIn_Editor_Header", resourceCulture);
            }
        }
        
        public static string PETSelectCheckIn_Editor_HelpSource {
            get {
                return ResourceManager.GetString("PETSelectCheckIn_Editor_HelpSource", resourceCulture);
            }
        }
        
        public static string PETSelectCheckIn_Editor_HelpSource1 {
            get {
                return ResourceManager.GetString("PETSelectCheckIn_Editor_HelpSource1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keep project files ähnelt.
        /// </summary>
        public static string PETSelectCheckIn_Editor_KeepOpen {
            get {
                return ResourceManager.GetString("PETSelectCheckIn_Editor_KeepOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Check-in all project files without closing them ähnelt.
        /// </summary>
        public static string PETSelectCheckIn_Editor_KeepOpen_Info {
            get {
                return ResourceManager.GetString("PETSelectCheckIn_Editor_KeepOpen_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please select and check-in! ähnelt.
        /// </summary>
        public static string PETSelectCheckIn_Editor_SelectedInfo {
            get {
                return ResourceManager.GetString("PETSelectCheckIn_Editor_SelectedInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Check-in ähnelt.
        /// </summary>
        public static string PETSelectCheckIn_Editor_Title {
            get {
                return ResourceManager.GetString("PETSelectCheckIn_Editor_Title", resourceCulture);
            }
        }
        
        public static string PETSelectDownloadOrCheckOut_Editor_HelpSource {
            get {
                return ResourceManager.GetString("PETSelectDownloadOrCheckOut_Editor_HelpSource", resourceCulture);
            }
        }
        
        public static string PETSelectionList_HelpSource {
            get {
                return ResourceManager.GetString("PETSelectionList_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetLabelledObjects ähnelt.
        /// </summary>
        public static string PETSelectionList_HelpTopic {
            get {
                return ResourceManager.GetString("PETSelectionList_HelpTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Selection ähnelt.
        /// </summary>
        public static string PETSelectionList_Name {
            get {
                return ResourceManager.GetString("PETSelectionList_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSelectionList16 {
            get {
                object obj = ResourceManager.GetObject("PETSelectionList16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSelectionList16Dark {
            get {
                object obj = ResourceManager.GetObject("PETSelectionList16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSelectionList32 {
            get {
                object obj = ResourceManager.GetObject("PETSelectionList32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSelectionList32Dark {
            get {
                object obj = ResourceManager.GetObject("PETSelectionList32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string PETSelectionListSetting_HelpSource {
            get {
                return ResourceManager.GetString("PETSelectionListSetting_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Some of the project files are currently checked out by other users. If you undo check-out for the selected project files you will likely lose changes made by someone else! ähnelt.
        /// </summary>
        public static string PETSelectUndoCheckOut_CheckedOutByOtherInfo_Multiple {
            get {
                return ResourceManager.GetString("PETSelectUndoCheckOut_CheckedOutByOtherInfo_Multiple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The project file is currently checked out by someone else! If you undo check-out for the selected project file you will likely lose changes made by someone else! ähnelt.
        /// </summary>
        public static string PETSelectUndoCheckOut_CheckedOutByOtherInfo_Single {
            get {
                return ResourceManager.GetString("PETSelectUndoCheckOut_CheckedOutByOtherInfo_Single", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete project files, which are currently not checked out ähnelt.
        /// </summary>
        public static string PETSelectUndoCheckOut_Editor_CleanupCachedFiles {
            get {
                return ResourceManager.GetString("PETSelectUndoCheckOut_Editor_CleanupCachedFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Checkout by ähnelt.
        /// </summary>
        public static string PETSelectUndoCheckOut_Editor_Column_CheckedOutBy {
            get {
                return ResourceManager.GetString("PETSelectUndoCheckOut_Editor_Column_CheckedOutBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string PETSelectUndoCheckOut_Editor_Column_Name {
            get {
                return ResourceManager.GetString("PETSelectUndoCheckOut_Editor_Column_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Path ähnelt.
        /// </summary>
        public static string PETSelectUndoCheckOut_Editor_Column_Path {
            get {
                return ResourceManager.GetString("PETSelectUndoCheckOut_Editor_Column_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Undo check out of multiple project files ähnelt.
        /// </summary>
        public static string PETSelectUndoCheckOut_Editor_Description {
            get {
                return ResourceManager.GetString("PETSelectUndoCheckOut_Editor_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please save ALL open AutoCAD drawings before continuing to undo check out! ähnelt.
        /// </summary>
        public static string PETSelectUndoCheckOut_Editor_DrawingClosed_Info {
            get {
                return ResourceManager.GetString("PETSelectUndoCheckOut_Editor_DrawingClosed_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Undo check out of selected ähnelt.
        /// </summary>
        public static string PETSelectUndoCheckOut_Editor_Header {
            get {
                return ResourceManager.GetString("PETSelectUndoCheckOut_Editor_Header", resourceCulture);
            }
        }
        
        public static string PETSelectUndoCheckOut_Editor_HelpSource {
            get {
                return ResourceManager.GetString("PETSelectUndoCheckOut_Editor_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Undo check out ähnelt.
        /// </summary>
        public static string PETSelectUndoCheckOut_Editor_Title {
            get {
                return ResourceManager.GetString("PETSelectUndoCheckOut_Editor_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Edit PlantTools settings ähnelt.
        /// </summary>
        public static string PETSettings_Description {
            get {
                return ResourceManager.GetString("PETSettings_Description", resourceCulture);
            }
        }
        
        public static string PETSettings_HelpSource {
            get {
                return ResourceManager.GetString("PETSettings_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Settings ähnelt.
        /// </summary>
        public static string PETSettings_HelpTopic {
            get {
                return ResourceManager.GetString("PETSettings_HelpTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Settings ähnelt.
        /// </summary>
        public static string PETSettings_Name {
            get {
                return ResourceManager.GetString("PETSettings_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSettings16 {
            get {
                object obj = ResourceManager.GetObject("PETSettings16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSettings16Dark {
            get {
                object obj = ResourceManager.GetObject("PETSettings16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSettings32 {
            get {
                object obj = ResourceManager.GetObject("PETSettings32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSettings32Dark {
            get {
                object obj = ResourceManager.GetObject("PETSettings32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die View all Sheets of all PNID drawings in Excel (*.slimportfile format). ähnelt.
        /// </summary>
        public static string PETSLImport_Description {
            get {
                return ResourceManager.GetString("PETSLImport_Description", resourceCulture);
            }
        }
        
        public static string PETSLImport_HelpSource {
            get {
                return ResourceManager.GetString("PETSLImport_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetLabelledObjects ähnelt.
        /// </summary>
        public static string PETSLImport_HelpTopic {
            get {
                return ResourceManager.GetString("PETSLImport_HelpTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die View PnID drawings in Excel ähnelt.
        /// </summary>
        public static string PETSLImport_Name {
            get {
                return ResourceManager.GetString("PETSLImport_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSLImport16 {
            get {
                object obj = ResourceManager.GetObject("PETSLImport16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSLImport16Dark {
            get {
                object obj = ResourceManager.GetObject("PETSLImport16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSLImport32 {
            get {
                object obj = ResourceManager.GetObject("PETSLImport32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSLImport32Dark {
            get {
                object obj = ResourceManager.GetObject("PETSLImport32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Edit PID import settings ähnelt.
        /// </summary>
        public static string PETSLImportSettings_Description {
            get {
                return ResourceManager.GetString("PETSLImportSettings_Description", resourceCulture);
            }
        }
        
        public static string PETSLImportSettings_HelpSource {
            get {
                return ResourceManager.GetString("PETSLImportSettings_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Settings ähnelt.
        /// </summary>
        public static string PETSLImportSettings_HelpTopic {
            get {
                return ResourceManager.GetString("PETSLImportSettings_HelpTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PID import settings ähnelt.
        /// </summary>
        public static string PETSLImportSettings_Name {
            get {
                return ResourceManager.GetString("PETSLImportSettings_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSLImportSettings16 {
            get {
                object obj = ResourceManager.GetObject("PETSLImportSettings16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSLImportSettings16Dark {
            get {
                object obj = ResourceManager.GetObject("PETSLImportSettings16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSLImportSettings32 {
            get {
                object obj = ResourceManager.GetObject("PETSLImportSettings32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSLImportSettings32Dark {
            get {
                object obj = ResourceManager.GetObject("PETSLImportSettings32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add from PID to Tool Palette ähnelt.
        /// </summary>
        public static string PETSymbolsPalette_AddFromToolPalette {
            get {
                return ResourceManager.GetString("PETSymbolsPalette_AddFromToolPalette", resourceCulture);
            }
        }
        
        public static string PETSymbolsPalette_CategoryEdit_HelpSource {
            get {
                return ResourceManager.GetString("PETSymbolsPalette_CategoryEdit_HelpSource", resourceCulture);
            }
        }
        
        public static string PETSymbolsPalette_CustomFolderEdit_HelpSource {
            get {
                return ResourceManager.GetString("PETSymbolsPalette_CustomFolderEdit_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Build and edit the Tool Palette from custom, category or PID drawings ähnelt.
        /// </summary>
        public static string PETSymbolsPalette_Description {
            get {
                return ResourceManager.GetString("PETSymbolsPalette_Description", resourceCulture);
            }
        }
        
        public static string PETSymbolsPalette_HelpSource {
            get {
                return ResourceManager.GetString("PETSymbolsPalette_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SymbolPalette ähnelt.
        /// </summary>
        public static string PETSymbolsPalette_HelpTopic {
            get {
                return ResourceManager.GetString("PETSymbolsPalette_HelpTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Symbols Palette ähnelt.
        /// </summary>
        public static string PETSymbolsPalette_Name {
            get {
                return ResourceManager.GetString("PETSymbolsPalette_Name", resourceCulture);
            }
        }
        
        public static string PETSymbolsPalette_Symbol_PropertyEdit_HelpSource {
            get {
                return ResourceManager.GetString("PETSymbolsPalette_Symbol_PropertyEdit_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSymbolsPalette16 {
            get {
                object obj = ResourceManager.GetObject("PETSymbolsPalette16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSymbolsPalette16Dark {
            get {
                object obj = ResourceManager.GetObject("PETSymbolsPalette16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSymbolsPalette32 {
            get {
                object obj = ResourceManager.GetObject("PETSymbolsPalette32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETSymbolsPalette32Dark {
            get {
                object obj = ResourceManager.GetObject("PETSymbolsPalette32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETTagConflictsPanel16 {
            get {
                object obj = ResourceManager.GetObject("PETTagConflictsPanel16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update drawings in AutoCAD with AcquisitionsData from the SmartPlant DataBase ähnelt.
        /// </summary>
        public static string PETUpdateAcqDrawing_Description {
            get {
                return ResourceManager.GetString("PETUpdateAcqDrawing_Description", resourceCulture);
            }
        }
        
        public static string PETUpdateAcqDrawing_HelpSource {
            get {
                return ResourceManager.GetString("PETUpdateAcqDrawing_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetLabelledObjects ähnelt.
        /// </summary>
        public static string PETUpdateAcqDrawing_HelpTopic {
            get {
                return ResourceManager.GetString("PETUpdateAcqDrawing_HelpTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update Acquisition Data in Drawing ähnelt.
        /// </summary>
        public static string PETUpdateAcqDrawing_Name {
            get {
                return ResourceManager.GetString("PETUpdateAcqDrawing_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateAcqDrawing16 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateAcqDrawing16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateAcqDrawing16Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateAcqDrawing16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateAcqDrawing32 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateAcqDrawing32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateAcqDrawing32Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateAcqDrawing32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update AcquisitionData for all (unsaved) AutoCAD drawings of selected Project in SmartPlant DataBase ähnelt.
        /// </summary>
        public static string PETUpdateAcqProject_Description {
            get {
                return ResourceManager.GetString("PETUpdateAcqProject_Description", resourceCulture);
            }
        }
        
        public static string PETUpdateAcqProject_HelpSource {
            get {
                return ResourceManager.GetString("PETUpdateAcqProject_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetLabelledObjects ähnelt.
        /// </summary>
        public static string PETUpdateAcqProject_HelpTopic {
            get {
                return ResourceManager.GetString("PETUpdateAcqProject_HelpTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update PID Acquisition Data in Project# ähnelt.
        /// </summary>
        public static string PETUpdateAcqProject_Name {
            get {
                return ResourceManager.GetString("PETUpdateAcqProject_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateAcqProject16 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateAcqProject16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateAcqProject16Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateAcqProject16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateAcqProject32 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateAcqProject32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateAcqProject32Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateAcqProject32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string PETUpdateAcquisitionsForm_HelpSource {
            get {
                return ResourceManager.GetString("PETUpdateAcquisitionsForm_HelpSource", resourceCulture);
            }
        }
        
        public static string PETUpdateAnnotations_Description {
            get {
                return ResourceManager.GetString("PETUpdateAnnotations_Description", resourceCulture);
            }
        }
        
        public static string PETUpdateAnnotations_HelpSource {
            get {
                return ResourceManager.GetString("PETUpdateAnnotations_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetLabelledObjects ähnelt.
        /// </summary>
        public static string PETUpdateAnnotations_HelpTopic {
            get {
                return ResourceManager.GetString("PETUpdateAnnotations_HelpTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update Annotations ähnelt.
        /// </summary>
        public static string PETUpdateAnnotations_Name {
            get {
                return ResourceManager.GetString("PETUpdateAnnotations_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateAnnotations16 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateAnnotations16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateAnnotations16Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateAnnotations16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateAnnotations32 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateAnnotations32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateAnnotations32Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateAnnotations32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update calculations sheets ähnelt.
        /// </summary>
        public static string PETUpdateCalculationsDrawing_Description {
            get {
                return ResourceManager.GetString("PETUpdateCalculationsDrawing_Description", resourceCulture);
            }
        }
        
        public static string PETUpdateCalculationsDrawing_HelpSource {
            get {
                return ResourceManager.GetString("PETUpdateCalculationsDrawing_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetLabelledObjects ähnelt.
        /// </summary>
        public static string PETUpdateCalculationsDrawing_HelpTopic {
            get {
                return ResourceManager.GetString("PETUpdateCalculationsDrawing_HelpTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update Calculations ähnelt.
        /// </summary>
        public static string PETUpdateCalculationsDrawing_Name {
            get {
                return ResourceManager.GetString("PETUpdateCalculationsDrawing_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateCalculationsDrawing16 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateCalculationsDrawing16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateCalculationsDrawing16Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateCalculationsDrawing16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateCalculationsDrawing32 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateCalculationsDrawing32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateCalculationsDrawing32Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateCalculationsDrawing32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This routine updates the FromTo titleblock property sets. ähnelt.
        /// </summary>
        public static string PETUpdateFromToDrawing_Description {
            get {
                return ResourceManager.GetString("PETUpdateFromToDrawing_Description", resourceCulture);
            }
        }
        
        public static string PETUpdateFromToDrawing_HelpSource {
            get {
                return ResourceManager.GetString("PETUpdateFromToDrawing_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetLabelledObjects ähnelt.
        /// </summary>
        public static string PETUpdateFromToDrawing_HelpTopic {
            get {
                return ResourceManager.GetString("PETUpdateFromToDrawing_HelpTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update FromTo Links ähnelt.
        /// </summary>
        public static string PETUpdateFromToDrawing_Name {
            get {
                return ResourceManager.GetString("PETUpdateFromToDrawing_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateFromToDrawing16 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateFromToDrawing16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateFromToDrawing16Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateFromToDrawing16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateFromToDrawing32 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateFromToDrawing32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateFromToDrawing32Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateFromToDrawing32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update FromTo Links in AutoCAD drawings ähnelt.
        /// </summary>
        public static string PETUpdateFromToProject_Description {
            get {
                return ResourceManager.GetString("PETUpdateFromToProject_Description", resourceCulture);
            }
        }
        
        public static string PETUpdateFromToProject_HelpSource {
            get {
                return ResourceManager.GetString("PETUpdateFromToProject_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetLabelledObjects ähnelt.
        /// </summary>
        public static string PETUpdateFromToProject_HelpTopic {
            get {
                return ResourceManager.GetString("PETUpdateFromToProject_HelpTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update FromTo Links in Project# ähnelt.
        /// </summary>
        public static string PETUpdateFromToProject_Name {
            get {
                return ResourceManager.GetString("PETUpdateFromToProject_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateFromToProject16 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateFromToProject16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateFromToProject16Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateFromToProject16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateFromToProject32 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateFromToProject32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateFromToProject32Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateFromToProject32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateListInDrawing16 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateListInDrawing16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateListInDrawing16Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateListInDrawing16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateListInDrawing32 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateListInDrawing32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateListInDrawing32Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateListInDrawing32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string PETUpdateTagsDrawing_Description {
            get {
                return ResourceManager.GetString("PETUpdateTagsDrawing_Description", resourceCulture);
            }
        }
        
        public static string PETUpdateTagsDrawing_HelpSource {
            get {
                return ResourceManager.GetString("PETUpdateTagsDrawing_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetLabelledObjects ähnelt.
        /// </summary>
        public static string PETUpdateTagsDrawing_HelpTopic {
            get {
                return ResourceManager.GetString("PETUpdateTagsDrawing_HelpTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update Tags ähnelt.
        /// </summary>
        public static string PETUpdateTagsDrawing_Name {
            get {
                return ResourceManager.GetString("PETUpdateTagsDrawing_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateTagsDrawing16 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateTagsDrawing16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateTagsDrawing16Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateTagsDrawing16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateTagsDrawing32 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateTagsDrawing32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateTagsDrawing32Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateTagsDrawing32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string PETUpdateTagsForm_HelpSource {
            get {
                return ResourceManager.GetString("PETUpdateTagsForm_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update TAGs in all AutoCAD drawings of selected Project that are not saved or checked out by someone else ähnelt.
        /// </summary>
        public static string PETUpdateTagsProject_Description {
            get {
                return ResourceManager.GetString("PETUpdateTagsProject_Description", resourceCulture);
            }
        }
        
        public static string PETUpdateTagsProject_HelpSource {
            get {
                return ResourceManager.GetString("PETUpdateTagsProject_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GetLabelledObjects ähnelt.
        /// </summary>
        public static string PETUpdateTagsProject_HelpTopic {
            get {
                return ResourceManager.GetString("PETUpdateTagsProject_HelpTopic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Update PID TAGs in Project# ähnelt.
        /// </summary>
        public static string PETUpdateTagsProject_Name {
            get {
                return ResourceManager.GetString("PETUpdateTagsProject_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateTagsProject16 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateTagsProject16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateTagsProject16Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateTagsProject16Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateTagsProject32 {
            get {
                object obj = ResourceManager.GetObject("PETUpdateTagsProject32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        public static global::System.Drawing.Bitmap PETUpdateTagsProject32Dark {
            get {
                object obj = ResourceManager.GetObject("PETUpdateTagsProject32Dark", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PID ähnelt.
        /// </summary>
        public static string PID {
            get {
                return ResourceManager.GetString("PID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die (Plant 3D) ähnelt.
        /// </summary>
        public static string PID_Plant3D {
            get {
                return ResourceManager.GetString("PID_Plant3D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PID to Plant 3D (Steelwire Plant 3D) ähnelt.
        /// </summary>
        public static string PID_Plant3Dv2 {
            get {
                return ResourceManager.GetString("PID_Plant3Dv2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PIDClazzes[[Class]][[PnIDPart]][[ProcessInstrument]] ähnelt.
        /// </summary>
        public static string PIDClasses {
            get {
                return ResourceManager.GetString("PIDClasses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die (Objects) ähnelt.
        /// </summary>
        public static string PIDClassesText {
            get {
                return ResourceManager.GetString("PIDClassesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mapping für PID-Klassifikation ähnelt.
        /// </summary>
        public static string PIDClassGridHeader {
            get {
                return ResourceManager.GetString("PIDClassGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SymboleZeichnungen ähnelt.
        /// </summary>
        public static string PIDDrawings {
            get {
                return ResourceManager.GetString("PIDDrawings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einstellungen SLDrawingManager ähnelt.
        /// </summary>
        public static string PIDDwgSettings {
            get {
                return ResourceManager.GetString("PIDDwgSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Icon ähnlich (Symbol).
        /// </summary>
        public static global::System.Drawing.Icon PidErrorIcon {
            get {
                object obj = ResourceManager.GetObject("PidErrorIcon", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Icon ähnlich (Symbol).
        /// </summary>
        public static global::System.Drawing.Icon PidIcon {
            get {
                object obj = ResourceManager.GetObject("PidIcon", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mapping von PID-Symbolen ähnelt.
        /// </summary>
        public static string PIDMapGridHeader {
            get {
                return ResourceManager.GetString("PIDMapGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PID ähnelt.
        /// </summary>
        public static string PidMenu {
            get {
                return ResourceManager.GetString("PidMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die (Objects) ähnelt.
        /// </summary>
        public static string PIDObjectsText {
            get {
                return ResourceManager.GetString("PIDObjectsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mapping von Objekten ähnelt.
        /// </summary>
        public static string PIDP3D_MappingDGVLbl {
            get {
                return ResourceManager.GetString("PIDP3D_MappingDGVLbl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Konvertierung von Beziehungen wird dringend empfohlen. Durch diesen Schritt wird das Plant 3D-Modell in AutoCAD-Plant 3D erstellt, sodass das P&amp;ID-Modell mit dem Plant 3D-Modell übereinstimmt und Änderungen dynamisch verbunden werden können. Beachten Sie, dass immer davon ausgegangen wird, dass die P&amp;ID-Zeichnungen die Quelle der Wahrheit sind. ähnelt.
        /// </summary>
        public static string PIDP3DRelationship_Desc {
            get {
                return ResourceManager.GetString("PIDP3DRelationship_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zuordnung ähnelt.
        /// </summary>
        public static string PIDP3DRelationship_PageName {
            get {
                return ResourceManager.GetString("PIDP3DRelationship_PageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PID &amp; ähnelt.
        /// </summary>
        public static string PIDPnPID_Property {
            get {
                return ResourceManager.GetString("PIDPnPID_Property", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eigenschaften ähnelt.
        /// </summary>
        public static string PIDPropertyGridHeader {
            get {
                return ResourceManager.GetString("PIDPropertyGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die pidSymbolColumnLbl_AutoPipeWizard ähnelt.
        /// </summary>
        public static string pidSymbolColumnLbl_AutoPipeWizard {
            get {
                return ResourceManager.GetString("pidSymbolColumnLbl_AutoPipeWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Konvertieren in ähnelt.
        /// </summary>
        public static string PIDUpdateTypeGridHeader {
            get {
                return ResourceManager.GetString("PIDUpdateTypeGridHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wird für AutoPipe verwendet ähnelt.
        /// </summary>
        public static string PIDuseForInconsistencyGridHeader {
            get {
                return ResourceManager.GetString("PIDuseForInconsistencyGridHeader", resourceCulture);
            }
        }
    }
}
