// Strings and images that FenroNor.PlantProjectSetup (022) reads and no designer file of the first commit declared.
namespace FenroNor.PlantToolResources.Resources {
    public partial class PlantToolsResources {
        
        public static string Msg_AttributeFlow_DwgNotOpened_taskButtons0_line0 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgNotOpened_taskButtons0_line0", resourceCulture);
            }
        }
        
        public static string Msg_AttributeFlow_DwgNotOpened_taskButtons1_line0 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgNotOpened_taskButtons1_line0", resourceCulture);
            }
        }
        
        public static string Msg_AttributeFlow_DwgNotOpened_taskButtons2_line0 {
            get {
                return ResourceManager.GetString("Msg_AttributeFlow_DwgNotOpened_taskButtons2_line0", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Rename12x12 {
            get {
                object obj = ResourceManager.GetObject("Rename12x12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Rename12x12_Disabled {
            get {
                object obj = ResourceManager.GetObject("Rename12x12_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
