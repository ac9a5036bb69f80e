// Strings that FenroNor.PlantSyncCommon (029) reads and no designer file of the first commit declared.
namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string RemovePropertiesNotInSourceText {
            get {
                return ResourceManager.GetString("RemovePropertiesNotInSourceText", resourceCulture);
            }
        }
        
        public static string RemoveSchemeNotInSourceText {
            get {
                return ResourceManager.GetString("RemoveSchemeNotInSourceText", resourceCulture);
            }
        }
        
        public static string RemoveSpecSheetsText {
            get {
                return ResourceManager.GetString("RemoveSpecSheetsText", resourceCulture);
            }
        }
        
        public static string RemoveSymbolsLinesNotInSourceText {
            get {
                return ResourceManager.GetString("RemoveSymbolsLinesNotInSourceText", resourceCulture);
            }
        }
        
        public static string RemoveTagsNotInSourceText {
            get {
                return ResourceManager.GetString("RemoveTagsNotInSourceText", resourceCulture);
            }
        }
    }
}
