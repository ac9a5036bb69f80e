// Strings that FenroNor.MigrationTool (023) reads and no designer file of the first commit declared.
namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string RetryBtn {
            get {
                return ResourceManager.GetString("RetryBtn", resourceCulture);
            }
        }
    }
}
