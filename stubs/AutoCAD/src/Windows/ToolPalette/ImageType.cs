// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows.ToolPalette): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Windows.ToolPalette
{
    public enum ImageType
    {
        PNG = 0,
        Image_32 = 1,
        Image_64 = 2,
        Image_200 = 3,
        DimImage = 4,
    }
}
