// Strings that FenroNor.PlantDataManagerPlugin (049) reads and no designer file of the first commit declared.
namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string Msg_ActiveDocNotBelongToProject {
            get {
                return ResourceManager.GetString("Msg_ActiveDocNotBelongToProject", resourceCulture);
            }
        }
        
        public static string Msg_ClassDoesNotExistInProject {
            get {
                return ResourceManager.GetString("Msg_ClassDoesNotExistInProject", resourceCulture);
            }
        }
        
        public static string Msg_ClassDoesNotHaveGraphicalStyleDefined {
            get {
                return ResourceManager.GetString("Msg_ClassDoesNotHaveGraphicalStyleDefined", resourceCulture);
            }
        }
        
        public static string Msg_ActuatorHasNoOwnerControlValve {
            get {
                return ResourceManager.GetString("Msg_ActuatorHasNoOwnerControlValve", resourceCulture);
            }
        }
        
        public static string Msg_ActuatorWillBePlacedWithTheOwnerControlValve {
            get {
                return ResourceManager.GetString("Msg_ActuatorWillBePlacedWithTheOwnerControlValve", resourceCulture);
            }
        }
    }
}
