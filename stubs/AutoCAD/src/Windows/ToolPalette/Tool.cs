// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows.ToolPalette): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Drawing;
using System.Xml.Linq;

namespace Autodesk.AutoCAD.Windows.ToolPalette
{
    /// <summary>A tool of the tool palettes. The stand-in shows no palettes: running a tool draws nothing, and its image is blank.</summary>
    public class Tool : CatalogItem
    {
        internal Tool(XElement xml)
            : base(xml)
        {
        }

        /// <summary>Runs the tool at the point of the window (nothing to place without graphics).</summary>
        public void Execute(int flag, Window window, Point point, int keyState)
        {
        }

#if NETFRAMEWORK
        /// <summary>Runs the tool in the window that the caller hands on as a WinForms window (a host window).</summary>
        public void Execute(int flag, System.Windows.Forms.IWin32Window window, Point point, int keyState) => Execute(flag, window as Window, point, keyState);

        public Image GetImage(Size size, bool darkTheme) => new Image(new Bitmap(size.Width, size.Height));
#endif
    }
}
