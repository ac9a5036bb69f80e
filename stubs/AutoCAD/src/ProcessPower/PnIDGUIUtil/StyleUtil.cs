// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDGUIUtil): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.Styles;

namespace Autodesk.ProcessPower.PnIDGUIUtil
{
    /// <summary>Style helpers of the P&amp;ID editor.</summary>
    public static class StyleUtil
    {
        /// <summary>Id of the style of that name in the working drawing, or ObjectId.Null.</summary>
        public static ObjectId GetStyleIdFromName(string styleName, StyleType styleType)
        {
            Database database = HostApplicationServices.WorkingDatabase;
            if (database == null)
            {
                return ObjectId.Null;
            }

            Style style = database.Objects.OfType<Style>().FirstOrDefault(s => s.Name == styleName && IsOfType(s, styleType));
            return style?.ObjectId ?? ObjectId.Null;
        }

        private static bool IsOfType(Style style, StyleType styleType)
        {
            switch (styleType)
            {
                case StyleType.Asset:
                case StyleType.AssetStyle:
                    return style is AssetStyle;
                case StyleType.Annotation:
                    return style is AnnotationStyle;
                default:
                    return true;
            }
        }
    }
}
