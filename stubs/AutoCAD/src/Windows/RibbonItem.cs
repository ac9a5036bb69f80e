// Stand-in for the CAD host's ribbon API (Autodesk.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.Windows
{
    /// <summary>An item on a ribbon panel.</summary>
    public class RibbonItem
    {
        public string Id { get; set; }

        public string Text { get; set; }

        public bool ShowText { get; set; } = true;

        public bool ShowImage { get; set; } = true;

        public string Description { get; set; }

        public object ToolTip { get; set; }

        public string KeyTip { get; set; }

        public bool IsEnabled { get; set; } = true;

        public bool IsVisible { get; set; } = true;

        public RibbonItemSize Size { get; set; } = RibbonItemSize.Standard;

        /// <summary>Small (16 pixel) image.</summary>
        public object Image { get; set; }

        /// <summary>Large (32 pixel) image.</summary>
        public object LargeImage { get; set; }

        /// <summary>Any value the plug-in keeps with the item.</summary>
        public object Tag { get; set; }
    }
}
