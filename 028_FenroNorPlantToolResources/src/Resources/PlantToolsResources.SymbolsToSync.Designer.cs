namespace FenroNor.PlantToolResources.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class PlantToolsResources {
        
        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string SymbolsPalette_Category_NameChanged_Task_Reset {
            get {
                return ResourceManager.GetString("SymbolsPalette_Category_NameChanged_Task_Reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Classes.
        /// </summary>
        public static string SymbolsPalette_CategoryEdit_ClassesListBox_Title {
            get {
                return ResourceManager.GetString("SymbolsPalette_CategoryEdit_ClassesListBox_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Classes.
        /// </summary>
        public static string SymbolsPalette_CategoryEdit_ClassTree_Title {
            get {
                return ResourceManager.GetString("SymbolsPalette_CategoryEdit_ClassTree_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Functions.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Command.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions_Command {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_Command", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drawings.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions_Drawings {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_Drawings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arguments.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basepoint.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_Basepoint {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_Basepoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Explodable.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_Explode {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_Explode", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_REpeat {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_REpeat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotation.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_Rotate {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_Rotate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_Scale {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_Scale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_X {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_Y {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_Z {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_Drawings_Arg_Z", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display text.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions_Drawings_Command_Display {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_Drawings_Command_Display", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Images.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions_Images {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_Images", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display text.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions_Images_Command_Display {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_Images_Command_Display", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Predefined switch.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Content_Functions_PredefinedSwitch {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Content_Functions_PredefinedSwitch", resourceCulture);
            }
        }
        
        public static string SymbolsPalette_CustomFolder_IsBroken_Content {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_IsBroken_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder: {0}
        ///Location: {1}.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_IsBroken_Details {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_IsBroken_Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder has problems.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_IsBroken_MainInstruction {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_IsBroken_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Option {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Option", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide file extension.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Option_HideExtension {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Option_HideExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display all script files.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Option_ShowAllFiles {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Option_ShowAllFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display images.
        /// </summary>
        public static string SymbolsPalette_CustomFolder_Option_ShowThumbnail {
            get {
                return ResourceManager.GetString("SymbolsPalette_CustomFolder_Option_ShowThumbnail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Off.
        /// </summary>
        public static string SymbolsPalette_EditMode_Off {
            get {
                return ResourceManager.GetString("SymbolsPalette_EditMode_Off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit On.
        /// </summary>
        public static string SymbolsPalette_EditMode_On {
            get {
                return ResourceManager.GetString("SymbolsPalette_EditMode_On", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export images.
        /// </summary>
        public static string SymbolsPalette_ExportImages {
            get {
                return ResourceManager.GetString("SymbolsPalette_ExportImages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to export symbol image.
        /// </summary>
        public static string SymbolsPalette_FailedToExportSymbol {
            get {
                return ResourceManager.GetString("SymbolsPalette_FailedToExportSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Help.
        /// </summary>
        public static string SymbolsPalette_HelpSource {
            get {
                return ResourceManager.GetString("SymbolsPalette_HelpSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide class type.
        /// </summary>
        public static string SymbolsPalette_Hide_Class_Type {
            get {
                return ResourceManager.GetString("SymbolsPalette_Hide_Class_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide custom classes.
        /// </summary>
        public static string SymbolsPalette_Hide_Custom_Classes {
            get {
                return ResourceManager.GetString("SymbolsPalette_Hide_Custom_Classes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide hidden categories.
        /// </summary>
        public static string SymbolsPalette_Hide_Hidden_Categories {
            get {
                return ResourceManager.GetString("SymbolsPalette_Hide_Hidden_Categories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide hidden classes.
        /// </summary>
        public static string SymbolsPalette_Hide_Hidden_Classes {
            get {
                return ResourceManager.GetString("SymbolsPalette_Hide_Hidden_Classes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide hidden symbols.
        /// </summary>
        public static string SymbolsPalette_Hide_Hidden_Symbols {
            get {
                return ResourceManager.GetString("SymbolsPalette_Hide_Hidden_Symbols", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_OnlyGraphical_Symbols_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_OnlyGraphical_Symbols_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_OnlyGraphical_Symbols_Light {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_OnlyGraphical_Symbols_Light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display only graphical symbols.
        /// </summary>
        public static string SymbolsPalette_OnlyGraphical_Symbols_Tooltip {
            get {
                return ResourceManager.GetString("SymbolsPalette_OnlyGraphical_Symbols_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_OthersMenuImage_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_OthersMenuImage_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_OthersMenuImage_Light {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_OthersMenuImage_Light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Show_Class_Name_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Show_Class_Name_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Show_Class_Name_Light {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Show_Class_Name_Light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show class name.
        /// </summary>
        public static string SymbolsPalette_Show_Class_Name_Tooltip {
            get {
                return ResourceManager.GetString("SymbolsPalette_Show_Class_Name_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show class type.
        /// </summary>
        public static string SymbolsPalette_Show_Class_Type {
            get {
                return ResourceManager.GetString("SymbolsPalette_Show_Class_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show custom classes.
        /// </summary>
        public static string SymbolsPalette_Show_Custom_Classes {
            get {
                return ResourceManager.GetString("SymbolsPalette_Show_Custom_Classes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show hidden categories.
        /// </summary>
        public static string SymbolsPalette_Show_Hidden_Categories {
            get {
                return ResourceManager.GetString("SymbolsPalette_Show_Hidden_Categories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show hidden classes.
        /// </summary>
        public static string SymbolsPalette_Show_Hidden_Classes {
            get {
                return ResourceManager.GetString("SymbolsPalette_Show_Hidden_Classes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show hidden symbols.
        /// </summary>
        public static string SymbolsPalette_Show_Hidden_Symbols {
            get {
                return ResourceManager.GetString("SymbolsPalette_Show_Hidden_Symbols", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Show_Symbol_Name_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Show_Symbol_Name_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Show_Symbol_Name_Light {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Show_Symbol_Name_Light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show symbol name.
        /// </summary>
        public static string SymbolsPalette_Show_Symbol_Name_Tooltip {
            get {
                return ResourceManager.GetString("SymbolsPalette_Show_Symbol_Name_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Asc.
        /// </summary>
        public static string SymbolsPalette_Sort_Asc {
            get {
                return ResourceManager.GetString("SymbolsPalette_Sort_Asc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ascending.
        /// </summary>
        public static string SymbolsPalette_Sort_Ascending_Tooltip {
            get {
                return ResourceManager.GetString("SymbolsPalette_Sort_Ascending_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Desc.
        /// </summary>
        public static string SymbolsPalette_Sort_Desc {
            get {
                return ResourceManager.GetString("SymbolsPalette_Sort_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Descending.
        /// </summary>
        public static string SymbolsPalette_Sort_Descending_Tooltip {
            get {
                return ResourceManager.GetString("SymbolsPalette_Sort_Descending_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string SymbolsPalette_Sort_None {
            get {
                return ResourceManager.GetString("SymbolsPalette_Sort_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string SymbolsPalette_Sort_None_Tooltip {
            get {
                return ResourceManager.GetString("SymbolsPalette_Sort_None_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sorting mode.
        /// </summary>
        public static string SymbolsPalette_Sort_Tooltip {
            get {
                return ResourceManager.GetString("SymbolsPalette_Sort_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_SortMode_Ascending_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_SortMode_Ascending_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_SortMode_Ascending_Light {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_SortMode_Ascending_Light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_SortMode_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_SortMode_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_SortMode_Descending_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_SortMode_Descending_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_SortMode_Descending_Light {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_SortMode_Descending_Light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_SortMode_Light {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_SortMode_Light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Custom {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Custom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Custom_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Custom_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Custom_Hidden {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Custom_Hidden", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Custom_Hidden_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Custom_Hidden_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Folder {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Folder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Folder_Broken {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Folder_Broken", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Folder_Broken_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Folder_Broken_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Folder_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Folder_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Folder_Hidden {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Folder_Hidden", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Folder_Hidden_Broken {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Folder_Hidden_Broken", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Folder_Hidden_Broken_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Folder_Hidden_Broken_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Folder_Hidden_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Folder_Hidden_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Symbol {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Symbol", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Symbol_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Symbol_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Symbol_Hidden {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Symbol_Hidden", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_Tree_Symbol_Hidden_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_Tree_Symbol_Hidden_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_UserDefined_Display_Name_Dont_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_UserDefined_Display_Name_Dont_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_UserDefined_Display_Name_Dont_Light {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_UserDefined_Display_Name_Dont_Light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t use user-defined display name.
        /// </summary>
        public static string SymbolsPalette_UserDefined_Display_Name_Dont_Tooltip {
            get {
                return ResourceManager.GetString("SymbolsPalette_UserDefined_Display_Name_Dont_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_UserDefined_Display_Name_Use_Dark {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_UserDefined_Display_Name_Use_Dark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SymbolsPalette_UserDefined_Display_Name_Use_Light {
            get {
                object obj = ResourceManager.GetObject("SymbolsPalette_UserDefined_Display_Name_Use_Light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use user-defined display name.
        /// </summary>
        public static string SymbolsPalette_UserDefined_Display_Name_Use_Tooltip {
            get {
                return ResourceManager.GetString("SymbolsPalette_UserDefined_Display_Name_Use_Tooltip", resourceCulture);
            }
        }
        
        public static string SymbolText {
            get {
                return ResourceManager.GetString("SymbolText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database changes were not saved to the project DB.
        /// </summary>
        public static string SyncCommitWarning_Content0 {
            get {
                return ResourceManager.GetString("SyncCommitWarning_Content0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It is no longer possible to close the window with the &quot;COMMIT&quot; button. .
        /// </summary>
        public static string SyncCommitWarning_Content1 {
            get {
                return ResourceManager.GetString("SyncCommitWarning_Content1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving was not completed successfully.
        /// </summary>
        public static string SyncCommitWarning_MainInstruction {
            get {
                return ResourceManager.GetString("SyncCommitWarning_MainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compare.
        /// </summary>
        public static string SyncCompare {
            get {
                return ResourceManager.GetString("SyncCompare", resourceCulture);
            }
        }
        
        public static string SyncCompareApp {
            get {
                return ResourceManager.GetString("SyncCompareApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration.
        /// </summary>
        public static string SyncConfiguration {
            get {
                return ResourceManager.GetString("SyncConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current schemes.
        /// </summary>
        public static string SyncCurrentSchemesText {
            get {
                return ResourceManager.GetString("SyncCurrentSchemesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temp equipment database directory.
        /// </summary>
        public static string SyncEquipmentTempDirText {
            get {
                return ResourceManager.GetString("SyncEquipmentTempDirText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot add drawing category {0} to target database, because a drawing category with the same name but a different description already exists in target database..
        /// </summary>
        public static string SyncEx_CannotAddDrawingCategory {
            get {
                return ResourceManager.GetString("SyncEx_CannotAddDrawingCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot add history status {0} to target database, because a history status with the same name but a different description already exists in the target database..
        /// </summary>
        public static string SyncEx_CannotAddDrawingHistoryStatus {
            get {
                return ResourceManager.GetString("SyncEx_CannotAddDrawingHistoryStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot add drawing property {0} to target database. Reason: {1}.
        /// </summary>
        public static string SyncEx_CannotAddDrawingProperty {
            get {
                return ResourceManager.GetString("SyncEx_CannotAddDrawingProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot add file format {0} to target database, because a file format with the same name but a different description already exists in target database..
        /// </summary>
        public static string SyncEx_CannotAddFileFormat {
            get {
                return ResourceManager.GetString("SyncEx_CannotAddFileFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot add project category {0} to target database, because a project category with the same name but a different description already exists in target database..
        /// </summary>
        public static string SyncEx_CannotAddProjectCategory {
            get {
                return ResourceManager.GetString("SyncEx_CannotAddProjectCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot add project property {0} to target database. Reason: {1}.
        /// </summary>
        public static string SyncEx_CannotAddProjectProperty {
            get {
                return ResourceManager.GetString("SyncEx_CannotAddProjectProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot add report {0} to target database, because a report with the same name but a different description already exists in target database..
        /// </summary>
        public static string SyncEx_CannotAddReport {
            get {
                return ResourceManager.GetString("SyncEx_CannotAddReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot add selection list {0} to target database. Reason: {1}.
        /// </summary>
        public static string SyncEx_CannotAddSelectionList {
            get {
                return ResourceManager.GetString("SyncEx_CannotAddSelectionList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot add selection list entry {0},{1} to target database. Reason: {2}.
        /// </summary>
        public static string SyncEx_CannotAddSelectionListEntry {
            get {
                return ResourceManager.GetString("SyncEx_CannotAddSelectionListEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot copy files from source database &apos;{0}&apos; to target database &apos;{1}&apos;. Reason: {2}.
        /// </summary>
        public static string SyncEx_CannotCopySourceToTarget {
            get {
                return ResourceManager.GetString("SyncEx_CannotCopySourceToTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot create folder &apos;{0}&apos; in target project. Reason: {1}.
        /// </summary>
        public static string SyncEx_CannotCreateFolder {
            get {
                return ResourceManager.GetString("SyncEx_CannotCreateFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot delete exported file from temporary directory. Reason: {0}.
        /// </summary>
        public static string SyncEx_CannotDeleteImportExpFile {
            get {
                return ResourceManager.GetString("SyncEx_CannotDeleteImportExpFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot delete report {0} from target database. Reason: {1}.
        /// </summary>
        public static string SyncEx_CannotDeleteReport {
            get {
                return ResourceManager.GetString("SyncEx_CannotDeleteReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot move drawings from source database folder &apos;{0}&apos; to target database root folder. Skipping transfer process to the target database root folder..
        /// </summary>
        public static string SyncEx_CannotMoveDrawingToRoot {
            get {
                return ResourceManager.GetString("SyncEx_CannotMoveDrawingToRoot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot remove drawing category {0} from target database, because a drawing category {0} has some source modifications..
        /// </summary>
        public static string SyncEx_CannotRemoveDrawingCategory {
            get {
                return ResourceManager.GetString("SyncEx_CannotRemoveDrawingCategory", resourceCulture);
            }
        }
        
        public static string SyncEx_CannotRemoveDrawingProperty {
            get {
                return ResourceManager.GetString("SyncEx_CannotRemoveDrawingProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot remove file format {0} from target database, because a file format has some source modifications..
        /// </summary>
        public static string SyncEx_CannotRemoveFileFormat {
            get {
                return ResourceManager.GetString("SyncEx_CannotRemoveFileFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot remove project category {0} from target database, because a project category {0} has some source modifications..
        /// </summary>
        public static string SyncEx_CannotRemoveProjectCategory {
            get {
                return ResourceManager.GetString("SyncEx_CannotRemoveProjectCategory", resourceCulture);
            }
        }
        
        public static string SyncEx_CannotRemoveProjectProperty {
            get {
                return ResourceManager.GetString("SyncEx_CannotRemoveProjectProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot remove selection list {0} from target database. Reason: {1}.
        /// </summary>
        public static string SyncEx_CannotRemoveSelectionList {
            get {
                return ResourceManager.GetString("SyncEx_CannotRemoveSelectionList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot remove selection list entry {0},{1} from target database. Reason: {2}.
        /// </summary>
        public static string SyncEx_CannotRemoveSelectionListEntry {
            get {
                return ResourceManager.GetString("SyncEx_CannotRemoveSelectionListEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to open and check out &apos;{0}&apos;. Reason: {1}.
        /// </summary>
        public static string SyncEx_CannotCheckOutTargetProject {
            get {
                return ResourceManager.GetString("SyncEx_CannotCheckOutTargetProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to save changes in modified project &apos;{0}&apos; to target database &apos;{1}&apos; database. Reason: {2}.
        /// </summary>
        public static string SyncEx_CannotSaveModifiedTargetProject {
            get {
                return ResourceManager.GetString("SyncEx_CannotSaveModifiedTargetProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to set database validation state. Reason: {0}..
        /// </summary>
        public static string SyncEx_CannotSetValidationState {
            get {
                return ResourceManager.GetString("SyncEx_CannotSetValidationState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to save changes in {0} to target database {1}. Reason: {2}.
        /// </summary>
        public static string SyncEx_FailedToSaveDatabaseChanges {
            get {
                return ResourceManager.GetString("SyncEx_FailedToSaveDatabaseChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to save target database {0} changes to project symbol style. Reason: {1}.
        /// </summary>
        public static string SyncEx_FailedToSaveProjSymbolStyle {
            get {
                return ResourceManager.GetString("SyncEx_FailedToSaveProjSymbolStyle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to save specification substitution to target database &apos;{0}&apos;..
        /// </summary>
        public static string SyncEx_FailedToSaveSubstitutionPalettes {
            get {
                return ResourceManager.GetString("SyncEx_FailedToSaveSubstitutionPalettes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to save specification substitution to file &apos;{0}&apos;.
        /// </summary>
        public static string SyncEx_FailedToSaveSubstitutionPalettesToFile {
            get {
                return ResourceManager.GetString("SyncEx_FailedToSaveSubstitutionPalettesToFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source database &apos;{2}&apos; is not valid. Source database project version is {0} and the version in target database &apos;{1}&apos; is {3}. {4}..
        /// </summary>
        public static string SyncEx_InvalidProjectVersion {
            get {
                return ResourceManager.GetString("SyncEx_InvalidProjectVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export/Import setting file.
        /// </summary>
        public static string SyncExportImportSettingsPathText {
            get {
                return ResourceManager.GetString("SyncExportImportSettingsPathText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File location.
        /// </summary>
        public static string SyncFileLocationText {
            get {
                return ResourceManager.GetString("SyncFileLocationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize.
        /// </summary>
        public static string Synchronize {
            get {
                return ResourceManager.GetString("Synchronize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronizing databases.
        /// </summary>
        public static string SyncincgDatabases_Caption {
            get {
                return ResourceManager.GetString("SyncincgDatabases_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total database steps: {0}.
        /// </summary>
        public static string SyncincgDatabases_Description {
            get {
                return ResourceManager.GetString("SyncincgDatabases_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize: Bolt Length Standards.
        /// </summary>
        public static string SyncincgDatabases_Step_BoltLengthStandards {
            get {
                return ResourceManager.GetString("SyncincgDatabases_Step_BoltLengthStandards", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize: Bolt Parts.
        /// </summary>
        public static string SyncincgDatabases_Step_BoltParts {
            get {
                return ResourceManager.GetString("SyncincgDatabases_Step_BoltParts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize: Catalog Check In.
        /// </summary>
        public static string SyncincgDatabases_Step_CatalogCheckIn {
            get {
                return ResourceManager.GetString("SyncincgDatabases_Step_CatalogCheckIn", resourceCulture);
            }
        }
        
        public static string SyncincgDatabases_Step_EndConditions {
            get {
                return ResourceManager.GetString("SyncincgDatabases_Step_EndConditions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize: Joints.
        /// </summary>
        public static string SyncincgDatabases_Step_Joints {
            get {
                return ResourceManager.GetString("SyncincgDatabases_Step_Joints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize: Pipe Spec File.
        /// </summary>
        public static string SyncincgDatabases_Step_PipeSpecFile {
            get {
                return ResourceManager.GetString("SyncincgDatabases_Step_PipeSpecFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize: Pipe Specs.
        /// </summary>
        public static string SyncincgDatabases_Step_PipeSpecs {
            get {
                return ResourceManager.GetString("SyncincgDatabases_Step_PipeSpecs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize: PlantTables.
        /// </summary>
        public static string SyncincgDatabases_Step_PlantTables {
            get {
                return ResourceManager.GetString("SyncincgDatabases_Step_PlantTables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to save table with specifications..
        /// </summary>
        public static string BoltCalcSync_SpecUpdateFailedDialog_Main {
            get {
                return ResourceManager.GetString("BoltCalcSync_SpecUpdateFailedDialog_Main", resourceCulture);
            }
        }
        
        public static string BoltCalcSync_SpecUpdateFailedDialog_Content0 {
            get {
                return ResourceManager.GetString("BoltCalcSync_SpecUpdateFailedDialog_Content0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SyncItem {
            get {
                object obj = ResourceManager.GetObject("SyncItem", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SyncItemDisabled {
            get {
                object obj = ResourceManager.GetObject("SyncItemDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SyncItemDisabledWarning {
            get {
                object obj = ResourceManager.GetObject("SyncItemDisabledWarning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SyncItemError {
            get {
                object obj = ResourceManager.GetObject("SyncItemError", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SyncItemWarning {
            get {
                object obj = ResourceManager.GetObject("SyncItemWarning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer color settings.
        /// </summary>
        public static string SyncLayerColorSettingsText {
            get {
                return ResourceManager.GetString("SyncLayerColorSettingsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line crossing style.
        /// </summary>
        public static string SyncLineCrossingStyleText {
            get {
                return ResourceManager.GetString("SyncLineCrossingStyleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual gap symbol.
        /// </summary>
        public static string SyncManualGapSymbolText {
            get {
                return ResourceManager.GetString("SyncManualGapSymbolText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronization mode.
        /// </summary>
        public static string SyncMode {
            get {
                return ResourceManager.GetString("SyncMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Never.
        /// </summary>
        public static string SyncMode_Never {
            get {
                return ResourceManager.GetString("SyncMode_Never", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On drawing open.
        /// </summary>
        public static string SyncMode_OnDrawingOpen {
            get {
                return ResourceManager.GetString("SyncMode_OnDrawingOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On drawing save.
        /// </summary>
        public static string SyncMode_OnDrawingSave {
            get {
                return ResourceManager.GetString("SyncMode_OnDrawingSave", resourceCulture);
            }
        }
        
        public static string SyncMode_OnInterval {
            get {
                return ResourceManager.GetString("SyncMode_OnInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On CAD startup.
        /// </summary>
        public static string SyncMode_OnProjectLoad {
            get {
                return ResourceManager.GetString("SyncMode_OnProjectLoad", resourceCulture);
            }
        }
    }
}
