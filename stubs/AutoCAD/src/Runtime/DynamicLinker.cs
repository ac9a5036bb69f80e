// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Globalization;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>The host's module loader; it knows the language of the product.</summary>
    public class DynamicLinker
    {
        /// <summary>Locale id of the product's language (that of the machine's culture).</summary>
        public int ProductLcid => CultureInfo.CurrentUICulture.LCID;
    }
}
