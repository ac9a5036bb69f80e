// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows.ToolPalette): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Drawing;
using System.Drawing.Imaging;

namespace Autodesk.AutoCAD.Windows.ToolPalette
{
    /// <summary>The image of a tool.</summary>
    public class Image
    {
        private readonly Bitmap _bitmap;

        internal Image(Bitmap bitmap)
        {
            _bitmap = bitmap;
        }

        public void ConvertTo(ImageType type, bool keepAlpha)
        {
        }

        public void Save(string fileName, ImageType type) => _bitmap.Save(fileName, ImageFormat.Png);
    }
}
