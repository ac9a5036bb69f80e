// Strings that FenroNor.PlantLinkCommon (021) reads and no designer file of the first commit declared.
namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string Results {
            get {
                return ResourceManager.GetString("Results", resourceCulture);
            }
        }
    }
}
