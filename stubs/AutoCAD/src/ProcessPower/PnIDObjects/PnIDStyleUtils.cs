// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.Styles;

namespace Autodesk.ProcessPower.PnIDObjects
{
    /// <summary>Style helpers of P&amp;ID objects.</summary>
    public static class PnIDStyleUtils
    {
        /// <summary>Id of the style of that name (of any kind) in the working drawing, or ObjectId.Null.</summary>
        public static ObjectId GetStyleIdFromName(string styleName, bool ignoreCase)
        {
            Database database = HostApplicationServices.WorkingDatabase;
            if (database == null || string.IsNullOrEmpty(styleName))
            {
                return ObjectId.Null;
            }

            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            Style style = database.Objects.OfType<Style>().FirstOrDefault(s => string.Equals(s.Name, styleName, comparison));
            return style?.ObjectId ?? ObjectId.Null;
        }
    }
}
