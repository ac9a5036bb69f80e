// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Specialized;

namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>Writes a value into an object through a format path such as "TargetObject.Tag".</summary>
    public class FormatToolsUtil
    {
        /// <summary>Sets the property the path names (after "TargetObject.") of the row.</summary>
        public void AssignProperty(string value, string formatPath, int rowId, DataLinksManager dataLinksManager)
        {
            string property = formatPath ?? string.Empty;
            int dot = property.LastIndexOf('.');
            if (dot >= 0)
                property = property.Substring(dot + 1);
            dataLinksManager.SetProperties(rowId, new StringCollection { property }, new StringCollection { value });
        }
    }
}
