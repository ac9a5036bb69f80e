// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDGUIUtil): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;
using System.Collections.Specialized;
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

        /// <summary>
        /// Names of the styles of the working drawing, of the given type, that belong to one of the classes
        /// (with <paramref name="includeDerived"/>, also to a class derived from one of them); null without a drawing.
        /// </summary>
        public static void GetStylesForClassName(out StringCollection styleNames, StringCollection classNames, StyleType styleType, bool includeDerived)
        {
            styleNames = null;
            Database database = HostApplicationServices.WorkingDatabase;
            if (database == null)
            {
                return;
            }

            var project = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
            var tables = new List<DataObjects.PnPTable>();
            foreach (ProjectManager.Project part in project?.ProjectParts ?? Enumerable.Empty<ProjectManager.Project>())
            {
                var table = part.DataLinksManager?.GetPnPDatabase()?.Tables;
                if (table != null) tables.AddRange(table.Cast<DataObjects.PnPTable>());
            }

            styleNames = new StringCollection();
            foreach (Style style in database.Objects.OfType<Style>().Where(s => IsOfType(s, styleType)))
            {
                bool belongs = classNames.Cast<string>().Any(c => string.Equals(style.ClassName, c, System.StringComparison.OrdinalIgnoreCase)
                    || (includeDerived && tables.Any(t => string.Equals(t.Name, style.ClassName, System.StringComparison.OrdinalIgnoreCase) && t.IsKindOf(c))));
                if (belongs && !styleNames.Contains(style.Name)) styleNames.Add(style.Name);
            }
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
                case StyleType.GraphicalStyle:
                    return !(style is AnnotationStyle);
                default:
                    return true;
            }
        }
    }
}
